/*
 * xUnit tests that run the folder, permission and progress forms and the explorer upload command
 * against an FtpServer fixture, under Xvfb. Each test opens the form, fills in its controls and
 * clicks through it, then checks the files in the fixture's local and server folders. Blocking
 * dialog calls are paired with a delegate given to FtpServer.OnForm, and the returned thread is
 * joined afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

using AllaDex.Soft.Development.dream_tools.Dream.FTP;

namespace AllaDex.Soft.Development.dream_tools.Tests
{
    /// <summary>
    /// 画面(フォルダ操作、属性変更、転送画面)とエクスプローラ用コマンドのテスト(Xvfb上)
    /// </summary>
    public class FormTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own fixture, which
        /// Dispose shuts down afterwards.
        /// </summary>
        private readonly FtpServer server = new FtpServer();

        public void Dispose() { server.Dispose(); }

        /// <summary>
        /// The form is shown modelessly, so its fields can be set and button1 clicked in code. The
        /// text box must already hold oldName, and the method returns the DialogResult the click
        /// leaves behind.
        /// </summary>
        private static DialogResult RunFolderTools(int mode, string oldName, string newName)
        {
            using (FrmFolderTools f = new FrmFolderTools())
            {
                f.ShowMode = mode;
                f.IsDirectory = true;
                f.FileOrFolderName = oldName;
                f.Show();
                Assert.Equal(oldName, FtpServer.Find(f, "textBox1").Text);
                FtpServer.Find(f, "textBox1").Text = newName;
                ((Button)FtpServer.Find(f, "button1")).PerformClick();
                return f.DialogResult;
            }
        }

        [Fact]
        public void FolderToolsMakeAndRenameLocalAndServer()
        {
            // Login comes first because modes 2 and 3 act on the server.
            Assert.True(FTPFacade.Login());

            // The asserts show modes 0 and 1 making and renaming folders in server.Local, while
            // modes 2 and 3 do the same in server.Root.
            Assert.Equal(DialogResult.Yes, RunFolderTools(0, "", "made"));
            Assert.True(Directory.Exists(Path.Combine(server.Local, "made")));
            Assert.Equal(DialogResult.Yes, RunFolderTools(1, "made", "renamed"));
            Assert.True(Directory.Exists(Path.Combine(server.Local, "renamed")));
            Assert.False(Directory.Exists(Path.Combine(server.Local, "made")));

            Assert.Equal(DialogResult.Yes, RunFolderTools(2, "", "smade"));
            Assert.True(Directory.Exists(Path.Combine(server.Root, "smade")));
            Assert.Equal(DialogResult.Yes, RunFolderTools(3, "smade", "srenamed"));
            Assert.True(Directory.Exists(Path.Combine(server.Root, "srenamed")));
            Assert.False(Directory.Exists(Path.Combine(server.Root, "smade")));
        }

        [Fact]
        public void ChangePermissionDialogChangesServerMode()
        {
            FtpServer.Write(server.Root, "f.txt", "F");
            Assert.True(FTPFacade.Login());

            // The delegate stores the text shown in the permission box, and the test reads it only
            // after Join.
            string shown = null;
            Thread th = FtpServer.OnForm<Form>(delegate(Form f)
            {
                shown = FtpServer.Find(f, "txtPermission").Text;
                ((CheckBox)FtpServer.Find(f, "chkGroup2")).Checked = true;
                ((Button)FtpServer.Find(f, "btnOK")).PerformClick();
            });
            // Checking chkGroup2 adds group write to 644, which gives 664 and the listing
            // "rw-rw-r--".
            Assert.True(FrmChangePermission.changePermission("/f.txt", 644));
            th.Join();

            Assert.Equal("644", shown);
            Assert.Equal("rw-rw-r--", FTPFacade.getServerList("/", true).Single(s => s.FileName == "f.txt").StrPermission);
        }

        [Fact]
        public void ProgressSettersFromAnotherThread()
        {
            using (FrmTransferProgress f = new FrmTransferProgress())
            {
                f.Show();
                // Dividing 10 by a size of 0 in double arithmetic gives infinity before the int
                // cast, which mimics the progress that FTPClient computes for an empty file.
                long size = 0, total = 10;
                Thread th = new Thread(delegate()
                {
                    f.setStatus("status");
                    f.setFileCount("1/2");
                    f.setFileName("name.txt");
                    f.setServerPath("/dir");
                    f.setTransferVolume("volume");
                    f.setProgressMaximum(50);
                    f.setProgressBarStyle(ProgressBarStyle.Continuous);
                    //FTPClientがサイズ0で割った進捗
                    f.setProgressIncrement((int)(((double)total / (double)size) * 100));
                    f.setProgressIncrement(30);
                });
                // The UI message queue is pumped every 10 ms until the worker finishes, so setters
                // called from the worker that wait on the form's thread can complete.
                th.Start();
                while (!th.Join(10))
                {
                    Application.DoEvents();
                }

                Assert.Equal("status", FtpServer.Find(f, "lblStatus").Text);
                Assert.Equal("1/2", FtpServer.Find(f, "lblFileCount").Text);
                Assert.Equal("name.txt", FtpServer.Find(f, "lblFileName").Text);
                Assert.Equal("/dir", FtpServer.Find(f, "lblServerPath").Text);
                Assert.Equal("volume", FtpServer.Find(f, "lblTransferVolume").Text);
                ProgressBar bar = (ProgressBar)FtpServer.Find(f, "progressBar1");
                Assert.Equal(50, bar.Maximum);
                // The Value of 30 expected after both increments requires that the infinite
                // increment left the bar at zero.
                Assert.Equal(30, bar.Value);
                Assert.Equal(ProgressBarStyle.Continuous, bar.Style);
            }
        }

        [Fact]
        public void CancelStopsUploadShort()
        {
            Hashtable paths = new Hashtable();
            for (int i = 0; i < 20; i++)
            {
                // Twenty files of 1<<21 = 2,097,152 characters each, with each path used as both
                // key and value, give the cancel click time to land mid-upload.
                string path = FtpServer.Write(server.Local, "big" + i + ".bin", new string('x', 1 << 21));
                paths[path] = path;
            }
            Assert.True(FTPFacade.Login());

            Thread th = FtpServer.OnForm<FrmTransferProgress>(delegate(FrmTransferProgress f)
            {
                ((Button)FtpServer.Find(f, "btnCancel")).PerformClick();
            });
            // Cancelling still returns true, and fewer than twenty files reaching the server shows
            // the loop stopped early.
            Assert.True(FrmTransferProgress.UploadCommandLocalFiles(ref paths));
            th.Join();

            Assert.True(Directory.GetFiles(server.Root).Length < 20);
        }

        [Fact]
        public void ExplorerCommandUploadsRegisteredPaths()
        {
            string a = FtpServer.Write(server.Local, "a.txt", "A");
            FtpServer.Write(server.Local, "tree/b.txt", "B");
            // Setting the port separately points the client at the fixture's port, and console
            // logging is turned off.
            FTPCommand.FTPSetting("127.0.0.1", FtpServer.User, FtpServer.Password, "/", server.Local, false, 10000);
            FTPFacade.FtpInfo().ServerPort = server.Port;
            FTPFacade.LogInfo().IsConsoleWrite = false;

            FTPCommand.AddLocalFilePath(a);
            FTPCommand.AddLocalFilePath(Path.Combine(server.Local, "tree"));
            // A path outside the local work folder is registered, but the assert below requires
            // that nothing named d.txt reaches the server.
            FTPCommand.AddLocalFilePath("/elsewhere/c.txt");
            //作業フォルダと同じ名前で始まる隣のフォルダは対象外
            string sibling = FtpServer.Write(server.Local + "2", "d.txt", "D");
            FTPCommand.AddLocalFilePath(sibling);
            bool uploaded = FTPCommand.Upload();
            // The sibling folder is removed before the asserts, so a failing assert does not leave
            // it behind.
            Directory.Delete(server.Local + "2", true);
            Assert.True(uploaded);
            Assert.Empty(Directory.GetFiles(server.Root, "d.txt", SearchOption.AllDirectories));

            Assert.Equal("A", File.ReadAllText(Path.Combine(server.Root, "a.txt")));
            Assert.Equal("B", File.ReadAllText(Path.Combine(server.Root, "tree/b.txt")));
            // A successful Upload is expected to end with the client logged out.
            Assert.False(FTPFacade.isLogin());
        }
    }
}
