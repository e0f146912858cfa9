/*
 * Gathers local file paths into a static table, stores FTP connection and log settings through
 * FTPFacade, then uploads the gathered paths in one login session. FTPSetting should run before
 * AddLocalFilePath, because the path filter compares against the local work directory that
 * FTPSetting stores. Upload logs in, hands the table to
 * FrmTransferProgress.UploadCommandLocalFiles, logs out, and then empties the table whether or not
 * the upload succeeded.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.Tools;
using AllaDex.Soft.Development.dream_tools.Dream.Log;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{
    public class FTPCommand
    {
        /// <summary>
        /// Set of pending paths, each stored as both key and value; it is static, so every caller
        /// shares it until Clear replaces it.
        /// </summary>
        private static Hashtable hTable = new Hashtable();

        /// <summary>
        /// エクスプローラから実行時、コマンド実行時のローカルパスを登録する
        /// </summary>
        /// <param name="path"></param>
        public static void AddLocalFilePath(string path)
        {
            // A path is kept only if it matches the configured local work directory and is not
            // already present; the ContainsKey check stops Hashtable.Add from throwing on a
            // repeated path.
            if (Utility.isMatchLocalPath(path, FTPFacade.FtpInfo().LocalWorkDirectoryPath) &&
                 !hTable.ContainsKey(path))
            {
                hTable.Add(path, path);
            }
        }

        public static void FTPSetting(
            string ipOrHostName
          , string userName
          , string password
          , string serverWorkPath
          , string localWorkPath
          , bool isMirroring
          , int timeSpan)
        {
            FTPFacade.FtpInfo().HostNameOrIp = ipOrHostName;
            FTPFacade.FtpInfo().UserName = userName;
            FTPFacade.FtpInfo().Password = password;
            FTPFacade.FtpInfo().ServerWorkDirectoryPath = serverWorkPath;
            FTPFacade.FtpInfo().LocalWorkDirectoryPath = localWorkPath;
            FTPFacade.FtpInfo().IsMirroring = isMirroring;
            FTPFacade.FtpInfo().TimeSpan = timeSpan;

            //ログ情報
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            FTPFacade.LogInfo().LogDirectory = path;
            FTPFacade.LogInfo().LogOutputLevel = Logger.LOG_LEVEL_WARN;
        }

        public static void Clear()
        {
            hTable = new Hashtable();
        }

        public static bool Upload()
        {
            bool result = false;
            if (FTPFacade.Login())
            {
                // Passed by ref, so the callee may swap in a different table.
                result = FrmTransferProgress.UploadCommandLocalFiles(ref hTable);
                FTPFacade.Logout();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("ログインに失敗しました", "ログイン失敗", MessageBoxButtons.OK, MessageBoxIcon.Information);
                result = false;
            }
            Clear();

            return result;

        }
    }
}
