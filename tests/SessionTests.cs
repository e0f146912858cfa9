/*
 * Runs FTPFacade and FTPPassive against a live local FTP server. xUnit builds a new instance for
 * every test, so each test gets its own FtpServer with empty server and local folders, and Dispose
 * logs out and removes them. Tests put files directly into the served folder or the local folder
 * and drive login, listing, transfer, mirroring, deletion and raw commands through the facade.
 * They then check the result on disk or in the returned objects.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using AllaDex.Soft.Development.dream_tools.Dream.FTP;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.File;
using AllaDex.Soft.Development.dream_tools.Dream.Log;

namespace AllaDex.Soft.Development.dream_tools.Tests
{
    /// <summary>
    /// FTPFacadeとFTPPassiveのジョブを実際のFTPサーバに対して確かめる
    /// </summary>
    public class SessionTests : IDisposable
    {
        /// <summary>
        /// Constructing the server also repoints the facade settings, so every test starts logged
        /// out with fresh settings.
        /// </summary>
        private readonly FtpServer server = new FtpServer();

        public void Dispose() { server.Dispose(); }

        /// <summary>
        /// Passing true makes the listing bypass the pool; Single throws unless exactly one entry
        /// has the name.
        /// </summary>
        private static ServerFileInfo Entry(string path, string name)
        {
            return FTPFacade.getServerList(path, true).Single(s => s.FileName == name);
        }

        [Fact]
        public void LoginIsLoginLogout()
        {
            // isLogin reports false before Login and again after Logout.
            Assert.False(FTPFacade.isLogin());
            Assert.True(FTPFacade.Login());
            Assert.True(FTPFacade.isLogin());
            FTPFacade.Logout();
            Assert.False(FTPFacade.isLogin());
        }

        [Fact]
        public void RefusedPasswordDoesNotLogIn()
        {
            FTPFacade.FtpInfo().Password = "wrong";
            // An FTPPassive built straight from the facade settings returns false from FtpLogin
            // when the server refuses the password, and its connection is released afterwards.
            FTPPassive pasv = new FTPPassive(FTPFacade.FtpInfo());
            Assert.False(pasv.FtpLogin());
            pasv.releaseFTPConnection();
        }

        [Fact]
        public void ServerListUsesPoolOnlyWhenPoolingAndNotUpdating()
        {
            FtpServer.Write(server.Root, "a.txt", "a");
            FTPFacade.FtpInfo().IsServerInfoPooling = true;
            Assert.True(FTPFacade.Login());
            // With pooling on, the first listing is cached, so the file added next stays unseen
            // until true forces an update or ResetCache clears the pool. With pooling off, every
            // call lists again.
            Assert.Single(FTPFacade.getServerList("/"));

            FtpServer.Write(server.Root, "b.txt", "b");
            Assert.Single(FTPFacade.getServerList("/"));
            Assert.Equal(2, FTPFacade.getServerList("/", true).Count);

            FtpServer.Write(server.Root, "c.txt", "c");
            FTPFacade.ResetCache();
            Assert.Equal(3, FTPFacade.getServerList("/").Count);

            FTPFacade.FtpInfo().IsServerInfoPooling = false;
            FtpServer.Write(server.Root, "d.txt", "d");
            Assert.Equal(4, FTPFacade.getServerList("/").Count);
        }

        [Fact]
        public void ServerListParsesUnixListing()
        {
            Directory.CreateDirectory(Path.Combine(server.Root, "sub"));
            FtpServer.Write(server.Root, "a name with spaces.txt", "12345");
            string old = FtpServer.Write(server.Root, "old.txt", "");
            File.SetLastWriteTimeUtc(old, new DateTime(2020, 1, 5, 0, 0, 0, DateTimeKind.Utc));
            Assert.True(FTPFacade.Login());

            ServerFileInfoCollection list = FTPFacade.getServerList("/");
            // The folder and both files are listed. The name with spaces comes back whole, and its
            // permission string rw-r--r-- is also given as the number 644.
            Assert.Equal(3, list.Count);
            Assert.True(list.Single(s => s.FileName == "sub").IsDirectory);
            ServerFileInfo spaced = list.Single(s => s.FileName == "a name with spaces.txt");
            Assert.False(spaced.IsDirectory);
            Assert.Equal(5, spaced.FileSize);
            Assert.Equal("rw-r--r--", spaced.StrPermission);
            Assert.Equal(644, spaced.Permission);
            Assert.Equal("/", spaced.ServerDirectoryPath);
            // A file written today carries today's date. The file stamped in an earlier year is
            // expected at that date with no time part.
            Assert.Equal(DateTime.UtcNow.Date, spaced.LastUpdateDate.Date);
            Assert.Equal(new DateTime(2020, 1, 5), list.Single(s => s.FileName == "old.txt").LastUpdateDate);
        }

        [Fact]
        public void ServerWorkDirectory()
        {
            Directory.CreateDirectory(Path.Combine(server.Root, "a 257 b"));
            Assert.True(FTPFacade.Login());
            // Login leaves the work directory at the root. 257 is also the code of the PWD reply,
            // which is why the folder name below includes it.
            Assert.Equal("/", FTPFacade.getServerWorkDirectory());
            //空白や「257」を含むフォルダ名もそのまま返す
            FTPFacade.FTPCommand("CWD /a 257 b");
            Assert.Equal("/a 257 b", FTPFacade.getServerWorkDirectory());
        }

        [Fact]
        public void UploadFilesAndFolders()
        {
            string a = FtpServer.Write(server.Local, "a.txt", "A");
            FtpServer.Write(server.Local, "tree/b.txt", "B");
            FtpServer.Write(server.Local, "tree/sub/c.txt", "C");
            Hashtable paths = new Hashtable();
            paths[a] = a;
            paths[Path.Combine(server.Local, "tree")] = "";
            Assert.True(FTPFacade.Login());

            // getLocalFiles splits the chosen paths into files and folders. UpdateFiles then sends
            // them relative to the server work directory "/", recreating the folder tree.
            UploadDirectoriesFilesCollection files = FTPFacade.getLocalFiles(ref paths);
            bool cancel = false;
            Assert.True(FTPFacade.UpdateFiles(ref files, new FrmTransferProgress(), ref cancel));

            Assert.Equal("A", File.ReadAllText(Path.Combine(server.Root, "a.txt")));
            Assert.Equal("B", File.ReadAllText(Path.Combine(server.Root, "tree/b.txt")));
            Assert.Equal("C", File.ReadAllText(Path.Combine(server.Root, "tree/sub/c.txt")));
        }

        [Fact]
        public void MirrorSendsNewerDeletesMissingSkipsUnchanged()
        {
            // The server copy of changed.txt and the local copy of keep.txt are both made older,
            // so only changed.txt is newer on the local side.
            DateTime old = new DateTime(2020, 1, 1);
            File.SetLastWriteTime(FtpServer.Write(server.Root, "tree/changed.txt", "server"), old);
            FtpServer.Write(server.Root, "tree/keep.txt", "server");
            FtpServer.Write(server.Root, "tree/gone.txt", "server");
            FtpServer.Write(server.Root, "tree/olddir/x.txt", "server");
            File.SetLastWriteTime(FtpServer.Write(server.Local, "tree/keep.txt", "local"), old);
            FtpServer.Write(server.Local, "tree/changed.txt", "local");
            FtpServer.Write(server.Local, "tree/new/n.txt", "local");
            // With mirroring on, uploading the tree sends newer and new local files and skips
            // files whose local copy is older. It also deletes server files and folders that are
            // missing locally.
            FTPFacade.FtpInfo().IsMirroring = true;
            Assert.True(FTPFacade.Login());

            UploadDirectoriesFilesCollection files = new UploadDirectoriesFilesCollection();
            files.LocalFiles = new LocalFileInfoCollection();
            files.LocalDirectories = new System.Collections.Generic.List<string> { Path.Combine(server.Local, "tree") };
            bool cancel = false;
            Assert.True(FTPFacade.UpdateFiles(ref files, new FrmTransferProgress(), ref cancel));

            string tree = Path.Combine(server.Root, "tree");
            Assert.Equal("local", File.ReadAllText(Path.Combine(tree, "changed.txt")));
            Assert.Equal("server", File.ReadAllText(Path.Combine(tree, "keep.txt")));
            Assert.Equal("local", File.ReadAllText(Path.Combine(tree, "new/n.txt")));
            Assert.False(File.Exists(Path.Combine(tree, "gone.txt")));
            Assert.False(Directory.Exists(Path.Combine(tree, "olddir")));
        }

        [Fact]
        public void LostSessionLogsInAgainOrMirrorFails()
        {
            FtpServer.Write(server.Root, "a.txt", "A");
            string b = FtpServer.Write(server.Local, "b.txt", "B");
            Assert.True(FTPFacade.Login());

            //サーバが制御接続を閉じても、ログインし直して続ける
            FTPFacade.FTPCommand("QUIT");
            // The QUIT above makes the server drop the control connection. isLogin staying true
            // and a forced listing of the one file show that the session is usable again.
            Assert.True(FTPFacade.isLogin());
            Assert.Single(FTPFacade.getServerList("/", true));

            //ログインし直せなければ、ミラーリングは失敗を返す
            FTPFacade.FTPCommand("QUIT");
            // The wrong password stops the next reconnect, so the mirrored upload returns false
            // and b.txt never reaches the server.
            FTPFacade.FtpInfo().Password = "wrong";
            FTPFacade.FtpInfo().IsMirroring = true;
            UploadDirectoriesFilesCollection files = new UploadDirectoriesFilesCollection();
            files.LocalFiles = FTPFacade.getLocalUpdateDirectoriesWithFiles(b);
            files.LocalDirectories = new System.Collections.Generic.List<string>();
            bool cancel = false;
            Assert.False(FTPFacade.UpdateFiles(ref files, new FrmTransferProgress(), ref cancel));
            Assert.False(File.Exists(Path.Combine(server.Root, "b.txt")));
        }

        [Fact]
        public void DownloadFolderTreeWithRootWorkFolder()
        {
            FtpServer.Write(server.Root, "tree/b.txt", "B");
            FtpServer.Write(server.Root, "tree/sub/c.txt", "C");
            FtpServer.Write(server.Root, "other.txt", "O");
            Assert.True(FTPFacade.Login());

            ServerFileInfoCollection chosen = new ServerFileInfoCollection();
            chosen.Add(Entry("/", "tree"));
            bool cancel = false;
            // Downloading a chosen folder copies its whole tree into the local work folder and
            // nothing beside it.
            Assert.True(FTPFacade.DownloadFiles(chosen, new FrmTransferProgress(), ref cancel));

            Assert.Equal("B", File.ReadAllText(Path.Combine(server.Local, "tree/b.txt")));
            Assert.Equal("C", File.ReadAllText(Path.Combine(server.Local, "tree/sub/c.txt")));
            Assert.False(File.Exists(Path.Combine(server.Local, "other.txt")));
        }

        [Fact]
        public void TempDownloadFileAndMissingFile()
        {
            FtpServer.Write(server.Root, "a.txt", "A");
            string temp = FtpServer.NewTempDir();
            Assert.True(FTPFacade.Login());

            Assert.True(FTPFacade.TempDownloadFile(temp, "/", "a.txt"));
            Assert.Equal("A", File.ReadAllText(Path.Combine(temp, "a.txt")));

            //無いファイルは待たずに失敗し、セッションはそのまま使える
            DateTime start = DateTime.Now;
            // A missing file fails fast, well within five seconds, and leaves the session at the
            // root.
            Assert.False(FTPFacade.TempDownloadFile(temp, "/", "missing.txt"));
            Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(5));
            Assert.Equal("/", FTPFacade.getServerWorkDirectory());
            Directory.Delete(temp, true);
        }

        [Fact]
        public void DeleteFilesAndFolderTree()
        {
            FtpServer.Write(server.Root, "f.txt", "F");
            FtpServer.Write(server.Root, "tree/b.txt", "B");
            FtpServer.Write(server.Root, "tree/sub/deep/c.txt", "C");
            FtpServer.Write(server.Root, "keep.txt", "K");
            Assert.True(FTPFacade.Login());

            ServerFileInfoCollection chosen = new ServerFileInfoCollection();
            chosen.Add(Entry("/", "f.txt"));
            chosen.Add(Entry("/", "tree"));
            bool cancel = false;
            // Deleting a file and a folder also removes the folder's nested contents, leaving only
            // keep.txt.
            Assert.True(FTPFacade.DeleteDirectoriesFiles(chosen, new FrmTransferProgress(), ref cancel));

            Assert.Equal(new[] { "keep.txt" }, Directory.GetFileSystemEntries(server.Root).Select(Path.GetFileName));
        }

        [Fact]
        public void MakeDirRenameChangeModeExists()
        {
            FtpServer.Write(server.Root, "f.txt", "F");
            Assert.True(FTPFacade.Login());

            Assert.True(FTPFacade.MakeDir("/made").checkCommand());
            Assert.True(FTPFacade.existsServerDir("/made"));
            Assert.False(FTPFacade.existsServerDir("/none"));
            // existsServerDir must leave the work directory at "/" after probing.
            Assert.Equal("/", FTPFacade.getServerWorkDirectory());

            Assert.True(FTPFacade.RenameTo("/f.txt", "/made/g.txt").checkCommand());
            Assert.True(File.Exists(Path.Combine(server.Root, "made/g.txt")));
            // Renaming a missing file yields a failed reply rather than an exception.
            Assert.False(FTPFacade.RenameTo("/none.txt", "/x.txt").checkCommand());

            Assert.True(FTPFacade.ChangeMode("/made/g.txt", "600").checkCommand());
            // Mode 600 shows up in the next listing as rw-------.
            Assert.Equal("rw-------", Entry("/made", "g.txt").StrPermission);
        }

        [Fact]
        public void RawAndPassiveCommandsReachTheOutputControl()
        {
            FtpServer.Write(server.Root, "listed.txt", "L");
            TextBox output = new TextBox();
            // The output control is shared logger state, so it is detached in finally even when an
            // assertion fails.
            Logger.setOutputControl(output, true);
            try
            {
                Assert.True(FTPFacade.Login());
                FTPFacade.FTPCommand("SYST");
                Assert.Contains("215", output.Text);
                //複数行の応答の後も応答がずれない
                FTPFacade.FTPCommand("FEAT");
                // A PWD straight after FEAT checks that every line of the multi-line reply was
                // consumed.
                Assert.Equal("/", FTPFacade.getServerWorkDirectory());
                // PASVTest runs the command over a passive data connection, so both the listing
                // and the 226 completion reply show up in the output.
                FTPFacade.PASVTest("LIST /");
                Assert.Contains("listed.txt", output.Text);
                Assert.Contains("226", output.Text);
            }
            finally
            {
                Logger.setOutputControl(null, true);
            }
        }
    }
}
