/*
 * A list of transfer pairs for one upload or download run, plus a separately held delete
 * collection that stays null until assigned.
 */
using System.Collections.Generic;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.File
{
    /// <summary>
    /// FTPのアップまたダウンロードの一連の流れの中にあるファイル情報を持つ
    /// </summary>
    public class FTPTransferFileInfoCollection : List<FTPTransferFileInfo>
    {

        //臨時削除対象のＦＴＰデータが入る
        private FTPDeleteTransferFileInfoCollection deleteDirectoriesOrFiles;


        public FTPDeleteTransferFileInfoCollection DeleteDirectoriesOrFiles
        {
            get { return deleteDirectoriesOrFiles; }
            set { deleteDirectoriesOrFiles = value; }
        }




    }
}
