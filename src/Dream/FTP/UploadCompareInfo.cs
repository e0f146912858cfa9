/*
 * Pairs a string key with a Hashtable server list and has no logic of its own;
 * UploadCompareInfoCollection is a bare List of such pairs.
 */
using System.Collections.Generic;
using System.Collections;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.Tools;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{
    /// <summary>
    /// sub-set of string(file path) and file byets list(file list)
    /// </summary>
    class UploadCompareInfo
    {
        /// <summary>
        /// Null until assigned; the property hands out this same table, so changes made through it
        /// are seen by every holder.
        /// </summary>
        private Hashtable serverList;
        private string key;

        public Hashtable ServerList
        {
            get
            {
                return serverList;
            }
            set
            {
                serverList = value;
            }
        }

        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }
    }

    class UploadCompareInfoCollection : List<UploadCompareInfo>
    {
    }
}
