using System;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.File
{
    /// <summary>
    /// Describes one entry from a server listing: name, size, permissions, last update, the
    /// directory it sits in, and its match status against the local side.
    /// </summary>
    public class ServerFileInfo
    {

        private Boolean isDirectory; //ディレクトリか
        private String fileName; //ファイル名
        private long fileSize; //ファイルサイズ
        /// <summary>
        /// The permission is held both as text and as a number; nothing in this class keeps the two
        /// consistent, so whoever fills one must fill the other.
        /// </summary>
        private String strPermission; //パーミッション文字列
        private int permission; //パーミッション数値
        private DateTime lastUpdateDate; //最終日時
        private String serverDirectoryPath; //サーバ上のパス
        /// <summary>
        /// A plain int rather than an enum, so any value is accepted; code reading it should handle
        /// values outside 0–2.
        /// </summary>
        private int status; //フォルダに含まれるファイルがローカルと合致しているかとうか O:不明  1:不一致  2:一致　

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

        public Int64 FileSize
        {
            get { return fileSize; }
            set { fileSize = value; }
        }

        public String StrPermission
        {
            get { return strPermission; }
            set { strPermission = value; }
        }

        public Int32 Permission
        {
            get { return permission; }
            set { permission = value; }
        }

        public DateTime LastUpdateDate
        {
            get { return lastUpdateDate; }
            set { lastUpdateDate = value; }
        }

        public String ServerDirectoryPath
        {
            get { return serverDirectoryPath; }
            set { serverDirectoryPath = value; }
        }

        public Int32 Status
        {
            get { return status; }
            set { status = value; }
        }


    }

}
