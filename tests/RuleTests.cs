/*
 * Checks behaviour that needs no server: parsing FTP reply lines, mapping between server and local
 * paths, comparing a server modification time with a local one, listing local folders for display
 * and upload, logger filtering and output targets, and status-code text. Logging settings are
 * shared static state, so each test gets a fresh temp folder and a new facade LogInfo with console
 * writing off.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using AllaDex.Soft.Development.dream_tools.Dream.FTP;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.File;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.Tools;
using AllaDex.Soft.Development.dream_tools.Dream.Log;

namespace AllaDex.Soft.Development.dream_tools.Tests
{
    /// <summary>
    /// 応答コード、パス変換、日時比較、ローカルファイル一覧、ログ、ステータス文字列の規則
    /// </summary>
    public class RuleTests : IDisposable
    {
        private readonly string dir = FtpServer.NewTempDir();

        public RuleTests()
        {
            FTPFacade.LogInfo(new LogInfo());
            FTPFacade.LogInfo().IsConsoleWrite = false;
        }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Feeds one raw reply line, ending in CRLF, into an FTPResponse as if it had been read
        /// from the control connection.
        /// </summary>
        private static FTPResponse Response(string reply)
        {
            FTPResponse response = new FTPResponse();
            response.setResponse(reply);
            return response;
        }

        [Fact]
        public void ReplyCodes()
        {
            // A 150 preliminary reply counts as success and a 550 does not. The code and the
            // message after the space are split apart with the line ending removed, and a reply
            // without a numeric code fails.
            Assert.True(Response("150 Opening data connection.\r\n").checkCommand());
            FTPResponse refused = Response("550 No such file or directory.\r\n");
            Assert.False(refused.checkCommand());
            Assert.Equal(550, refused.StatusCode);
            Assert.Equal("No such file or directory.", refused.Msg);
            Assert.False(Response("abc not a code\r\n").checkCommand());
        }

        [Fact]
        public void ServerPathIntoLocalPath()
        {
            // The server work directory prefix is dropped and the rest is appended to the local
            // folder. For example, "/www/tree" under "/www" becomes "/tree", giving
            // "/tmp/loc/tree"; separators are normalized because Windows paths use backslashes.
            Assert.Equal("/tmp/loc/tree", Utility.convertServerIntoLocalPath("/tree", "/tmp/loc", "/").Replace("\\", "/"));
            Assert.Equal("/tmp/loc/tree", Utility.convertServerIntoLocalPath("/www/tree", "/tmp/loc", "/www").Replace("\\", "/"));
            Assert.Equal("/tree/a.txt", Utility.convertLocalIntoServerPath("/tmp/loc/tree/a.txt", "/tmp/loc", "/"));
        }

        [Fact]
        public void ServerTimeInJstComparedWithLocalTime()
        {
            //サーバのMDTMはUTC、ローカルはJST
            DateTime jst = new DateTime(2026, 1, 1, 9, 0, 0);
            // Midnight UTC in the MDTM reply is 09:00 local time, so equal times give 0. A local
            // file one second later gives 1, one second earlier gives -1, and a non-success reply
            // gives 2.
            Assert.Equal(0, Utility.fileLastUpdateCompareTo(Response("213 20260101000000\r\n"), jst));
            Assert.Equal(1, Utility.fileLastUpdateCompareTo(Response("213 20260101000000\r\n"), jst.AddSeconds(1)));
            Assert.Equal(-1, Utility.fileLastUpdateCompareTo(Response("213 20260101000000\r\n"), jst.AddSeconds(-1)));
            Assert.Equal(2, Utility.fileLastUpdateCompareTo(Response("550 No such file.\r\n"), jst));
        }

        [Fact]
        public void LocalListsForDisplayAndUpload()
        {
            Directory.CreateDirectory(Path.Combine(dir, "zdir"));
            FtpServer.Write(dir, "b.txt", "bb");
            FtpServer.Write(dir, "adir/sub/c.txt", "c");
            string a = FtpServer.Write(dir, "a.txt", "a");

            // Folders come first, then files, each group in name order; FileSize is the byte
            // count, 2 for "bb".
            Assert.Equal(new[] { "adir", "zdir", "a.txt", "b.txt" },
                         FTPFacade.getLocalDirectoryWithFilesList(dir).Select(l => l.FileName));
            Assert.Equal(2, FTPFacade.getLocalDirectoryWithFilesList(dir).Single(l => l.FileName == "b.txt").FileSize);

            LocalFileInfoCollection tree = FTPFacade.getLocalUpdateDirectoriesWithFiles(Path.Combine(dir, "adir"));
            // The upload tree lists the start folder itself, then walks depth first, and each
            // entry records the folder that contains it.
            Assert.Equal(new[] { "adir/", "sub/", "c.txt" }, tree.Select(l => l.FileName + (l.IsDirectory ? "/" : "")));
            Assert.Equal(Path.Combine(dir, "adir", "sub"), tree[2].LocalDirectoryPath);

            // A value equal to its key marks a file, and an empty value marks a folder; a path
            // that does not exist appears in neither result.
            Hashtable paths = new Hashtable();
            paths[a] = a;
            paths[Path.Combine(dir, "adir")] = "";
            paths[Path.Combine(dir, "none")] = "";
            UploadDirectoriesFilesCollection chosen = FTPFacade.getLocalFiles(ref paths);
            Assert.Equal(new[] { "a.txt" }, chosen.LocalFiles.Select(l => l.FileName));
            Assert.Equal(new[] { Path.Combine(dir, "adir") }, chosen.LocalDirectories);
        }

        [Fact]
        public void LogByLevelToFileConsoleAndOutputControl()
        {
            LogInfo log = FTPFacade.LogInfo();
            log.LogDirectory = dir;
            log.LogOutputLevel = Logger.LOG_LEVEL_WARN;
            // Log lines go to one file per month, named after the current year and month.
            string file = Path.Combine(dir, "FTPLog_" + DateTime.Now.ToString("yyyy_MM"));

            // With the WARN threshold, ERROR is written together with the method name label, while
            // INFO is dropped.
            Logger.Log("Cls", "Method", Logger.LOG_LEVEL_ERROR, "error logged", true);
            Logger.Log("Cls", "Method", Logger.LOG_LEVEL_INFO, "info dropped", true);
            string text = File.ReadAllText(file);
            Assert.Contains("error logged", text);
            Assert.Contains("メソッド名[Method]", text);
            Assert.DoesNotContain("info dropped", text);

            //複数のスレッドから同時に書いても、どの行も失われない
            System.Threading.Tasks.Parallel.For(0, 1000, i => Logger.Log("Cls", "Method", Logger.LOG_LEVEL_ERROR, "parallel " + i, true));
            // Lines are matched by their start, so a line that another thread had split or merged
            // would not be counted.
            Assert.Equal(1000, File.ReadAllLines(file).Count(l => l.StartsWith("parallel ")));

            StringWriter console = new StringWriter();
            TextWriter original = Console.Out;
            // Console.Out is swapped for a StringWriter to capture what the logger prints, and it
            // is restored before asserting.
            Console.SetOut(console);
            log.IsConsoleWrite = true;
            log.LogOutputLevel = Logger.LOG_LEVEL_DEBUG;
            Logger.Log("Cls", "Method", Logger.LOG_LEVEL_INFO, "to console", false);
            Console.SetOut(original);
            Assert.Contains("to console", console.ToString());

            TextBox output = new TextBox();
            Logger.setOutputControl(output, true);
            log.IsFTPCommunicationOutput = true;
            // FTP traffic is echoed to the output control one line at a time, with the argument of
            // PASS masked, and it still reaches the log file.
            Logger.Log("Cls", "Method", Logger.LOG_LEVEL_FTP, "220 ready", false);
            Logger.Log("Cls", "Method", Logger.LOG_LEVEL_FTP, ">PASS secret", false);
            // Detaching the control resets the shared logger state for later tests.
            Logger.setOutputControl(null, true);
            Assert.Equal("220 ready\r\n>PASS [*****]\r\n", output.Text);
            Assert.Contains("220 ready", File.ReadAllText(file));
        }

        [Fact]
        public void StatusCodeText()
        {
            FTPStatusCodeCorreList list = new FTPStatusCodeCorreList();
            // Unknown codes map to an empty string rather than throwing.
            Assert.StartsWith("Not logged in.", list.StatusCodeCorreMsg(530));
            Assert.Equal("", list.StatusCodeCorreMsg(999));
        }
    }
}
