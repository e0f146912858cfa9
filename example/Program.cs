/*
 * Reads FTP connection settings and local paths from the command line, hands them to FTPCommand,
 * runs the upload, and returns 0 on success or 1 on bad usage or failure.
 */
using System;

using AllaDex.Soft.Development.dream_tools.Dream.FTP;

namespace AllaDex.Soft.Development.dream_tools.Example
{
    /// <summary>
    /// エクスプローラのコマンドの代わりに、FTPCommandで選択したパスをアップロードする例
    /// </summary>
    class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // Seven settings come first, so at least one local path is required; for example, nine
            // arguments register two paths.
            if (args.Length < 8)
            {
                Console.WriteLine("usage: dream_tools_example.exe host port user password serverWorkPath localWorkPath isMirroring(true|false) localPath...");
                return 1;
            }

            // args[6] goes through bool.Parse, which throws unless the value is true or false.
            FTPCommand.FTPSetting(args[0], args[2], args[3], args[4], args[5], bool.Parse(args[6]), 10000);
            // FTPSetting is not given args[1], so the port is set on FTPFacade.FtpInfo() here;
            // int.Parse throws on a non-numeric value.
            FTPFacade.FtpInfo().ServerPort = int.Parse(args[1]);
            for (int i = 7; i < args.Length; i++)
            {
                FTPCommand.AddLocalFilePath(args[i]);
            }

            //転送画面を表示してアップロードする
            bool result = FTPCommand.Upload();
            Console.WriteLine("upload: " + (result ? "succeeded" : "failed"));
            return result ? 0 : 1;
        }
    }
}
