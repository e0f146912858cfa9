/*
 * Holds pairs of a server file entry and a local file entry. The collection adds nothing to List,
 * and both properties store and return whatever is assigned, null by default.
 */
using System.Collections.Generic;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.File;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.File
{
    public class FTPDeleteTransferFileInfoCollection : List<FTPDeleteTransferFIleInfo>
    {
        public FTPDeleteTransferFileInfoCollection()
        {
        }
    }

    public class FTPDeleteTransferFIleInfo
    {
        private ServerFileInfo sfi;
        private LocalFileInfo lfi;

        public ServerFileInfo ServerFile 
        {
            get { return sfi; }
            set { sfi = value; }
        }
        
        public LocalFileInfo LocalFile 
        {
            get { return lfi; }
            set { lfi = value; }
        }
    }
}
