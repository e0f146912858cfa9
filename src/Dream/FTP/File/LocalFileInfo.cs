/*
 * Holds the details of one local file or directory: whether it is a directory, its name, size,
 * last update time and containing local path. Each value is a get/set property over a private
 * field, with no validation or defaults beyond the field types.
 */
using System;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.File
{
    public class LocalFileInfo
    {

        private Boolean isDirectory; //ディレクトリか
        private String fileName; //ファイル名
        private long fileSize; //ファイルサイズ
        private DateTime lastUpdateDate; //最終日時
        /// <summary>
        /// Stored separately from FileName, and nothing here joins the two or checks either for
        /// null.
        /// </summary>
        private String localDirectoryPath; //ローカル上のパス

        public Boolean IsDirectory
        {
            get { return isDirectory; }
            set { isDirectory = value; }
        }

        public String FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// Int64 and the field's long are the same type, so no conversion happens.
        /// </summary>
        public Int64 FileSize
        {
            get { return fileSize; }
            set { fileSize = value; }
        }

        public DateTime LastUpdateDate
        {
            get { return lastUpdateDate; }
            set { lastUpdateDate = value; }
        }

        public String LocalDirectoryPath
        {
            get { return localDirectoryPath; }
            set { localDirectoryPath = value; }
        }


    }

}
