/*
 * Pairs one server file entry with its local counterpart for a transfer; both start null and
 * either may be left unset.
 */
namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.File
{
    public class FTPTransferFileInfo
    {

        private ServerFileInfo sfi;
        private LocalFileInfo lfi;

        //リモートのファイルの情報
        public ServerFileInfo ServerFile
        {
            get { return sfi; }
            set { sfi = value; }
        }

        //ローカルのファイルの情報
        public LocalFileInfo LocalFile
        {
            get { return lfi; }
            set { lfi = value; }
        }


    }
}
