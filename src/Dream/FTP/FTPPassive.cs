/*
 * Runs FTP work in passive mode on top of FTPClient: it logs in, lists server directories,
 * creates, renames and deletes entries, and moves files in both directions. Every data transfer
 * first calls getPasvSocket to open a fresh data socket, then hands that socket by ref to one of
 * the base class Exec*Command methods. Listings come from parsing UNIX-style LIST lines, and
 * recursive listings and mirroring are built on top of them. mirrorUpdate compares local files
 * against server listings it caches, sends what is missing or newer through UploadFiles, and then
 * deletes server entries that have no local counterpart. Cancellation is a bool passed by ref,
 * read between items and shared by nested calls.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using AllaDex.Soft.Development.dream_tools.Dream.Log;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.File;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.Tools;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{
    /// <summary>
    /// パッシブモードのデータ通信でFTPの操作を行うクラス
    /// </summary>
    public class FTPPassive : FTPClient
    {
        /// <summary>UNIX形式のLIST応答の1行(種別、パーミッション、サイズ、日時、名前)</summary>
        private static Regex listLineRegex = new Regex(@"^([\-dl])([\-rwx]{9})\s+\d+\s+\S+\s+\S+\s+(\d+)\s+(\w{3}\s+\d{1,2}\s+(?:\d{1,2}:\d{2}|\d{4}))\s(.+)$");

        public FTPPassive(FTPInfo info) : base(info)
        {
        }

        #region 接続とパッシブ通信

        /// <summary>
        /// サーバに接続してログインする
        /// </summary>
        /// <returns>ログインできたかどうか</returns>
        public override bool FtpLogin()
        {
            // Each step runs only if the one before it succeeded, so USER is never sent on a
            // failed connection and PASS is never sent after a rejected user name.
            if (!this.FTPConnection() || !this.ExecFTPCommand("USER " + fInfo.UserName).checkCommand())
            {
                return false;
            }

            if (!this.ExecFTPCommand("PASS " + fInfo.Password).checkCommand())
            {
                return false;
            }

            //データの転送形式 1:バイナリ それ以外:アスキー
            return this.ExecFTPCommand(fInfo.DataType == 1 ? "TYPE I" : "TYPE A").checkCommand();
        }

        /// <summary>
        /// PASVコマンドを送り、サーバが示したデータ通信用のポートに接続する
        /// </summary>
        /// <returns>データ通信用ソケット(失敗時はnull)</returns>
        private Socket getPasvSocket()
        {
            // The socket is declared outside the try so the catch block can close it when Connect
            // throws after the socket was created.
            Socket socket = null;
            try
            {
                FTPResponse response = this.ExecFTPCommand("PASV");
                // The regex finds the six comma-separated numbers in a reply such as "227 Entering
                // Passive Mode (10,0,0,5,19,137)": four address parts followed by two port bytes.
                Match m = Regex.Match(response.Msg, @"(\d+),(\d+),(\d+),(\d+),(\d+),(\d+)");
                // Both the reply code and the number pattern must pass, otherwise no socket is
                // created.
                if (!response.checkCommand() || !m.Success)
                {
                    return null;
                }

                String ip = m.Groups[1].Value + "." + m.Groups[2].Value + "." + m.Groups[3].Value + "." + m.Groups[4].Value;
                // The port is the high byte times 256 plus the low byte, so 19,137 gives
                // 19*256+137 = 5001.
                int port = int.Parse(m.Groups[5].Value) * 256 + int.Parse(m.Groups[6].Value);

                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // The data socket uses the same timeout setting as the rest of the client, and
                // Socket reads both timeouts in milliseconds.
                socket.ReceiveTimeout = fInfo.TimeSpan;
                socket.SendTimeout = fInfo.TimeSpan;
                // A malformed address, an unparsable port or a refused connection throws, and the
                // catch below turns it into a null result.
                socket.Connect(IPAddress.Parse(ip), port);
                return socket;
            }
            catch (Exception e)
            {
                // Callers only see null, so the logged exception is the only record of why the
                // data connection failed.
                Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                 MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_ERROR, e, false);
                if (socket != null)
                {
                    socket.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// パッシブ接続でコマンドを実行する(デバッグ用)
        /// </summary>
        /// <param name="str">データ通信を伴うFTPコマンド</param>
        public void PasvTest(String str)
        {
            // The socket is passed by ref, so ExecPasvCommand takes over responsibility for it.
            Socket socket = this.getPasvSocket();
            if (socket != null)
            {
                this.ExecPasvCommand(str, ref socket);
            }
        }

        #endregion

        #region サーバのファイル一覧

        /// <summary>
        /// サーバのディレクトリ直下のファイルとディレクトリのリストを返す
        /// </summary>
        /// <param name="path">サーバのディレクトリ</param>
        /// <returns>ファイルリスト</returns>
        public ServerFileInfoCollection getServerList(String path)
        {
            // Every failure path returns this empty list, so callers cannot tell an empty
            // directory from a listing that failed.
            ServerFileInfoCollection list = new ServerFileInfoCollection();

            Socket socket = this.getPasvSocket();
            if (socket == null)
            {
                return list;
            }

            // A null reader means the LIST command failed, so the socket that was already opened
            // is closed here.
            StreamReader reader = this.ExecPasvCommandReader("LIST " + path, ref socket);
            if (reader == null)
            {
                socket.Close();
                return list;
            }

            String line;
            // Reading continues until the server closes the data connection.
            while ((line = reader.ReadLine()) != null)
            {
                ServerFileInfo sfi = parseListLine(line, path);
                // Lines the regex rejects, such as a leading "total" line, come back as null and
                // are skipped, and "." and ".." are dropped so recursive walks do not revisit a
                // directory.
                if (sfi != null && !sfi.FileName.Equals(".") && !sfi.FileName.Equals(".."))
                {
                    list.Add(sfi);
                }
            }

            // CloseReader receives both the socket and the reader, so neither is closed separately
            // here.
            this.CloseReader(ref socket, ref reader);
            return list;
        }

        /// <summary>
        /// LIST応答の1行をファイル情報にする
        /// </summary>
        /// <param name="line">LIST応答の1行</param>
        /// <param name="path">一覧を取得したディレクトリ</param>
        /// <returns>ファイル情報(ファイルの行でなければnull)</returns>
        private static ServerFileInfo parseListLine(String line, String path)
        {
            // For "drwxr-xr-x 2 u g 4096 Jan  5 12:34 docs" the groups are "d", "rwxr-xr-x",
            // "4096", "Jan  5 12:34" and "docs"; a line whose type is "l" is kept as a
            // non-directory.
            Match m = listLineRegex.Match(line);
            if (!m.Success)
            {
                return null;
            }

            ServerFileInfo sfi = new ServerFileInfo();
            sfi.IsDirectory = m.Groups[1].Value.Equals("d");
            sfi.StrPermission = m.Groups[2].Value;
            sfi.Permission = Utility.getPermission(sfi.StrPermission);
            sfi.FileSize = long.Parse(m.Groups[3].Value);
            //「MMM dd HH:mm」(年の無い直近の日時)と「MMM dd  yyyy」の二つの形式
            String date = Regex.Replace(m.Groups[4].Value, @"\s+", " ");
            // The whitespace is already collapsed, so "Jan  5  2020" is now "Jan 5 2020". Because
            // the regex only allows a time or a four-digit year here, a missing colon means the
            // year form.
            if (!date.Contains(":"))
            {
                // The invariant culture lets English month abbreviations parse on any system
                // locale. An impossible date throws FormatException, and this method does not
                // catch it.
                sfi.LastUpdateDate = DateTime.ParseExact(date, "MMM d yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None);
            }
            else
            {
                //年の無い日時は未来にならない直近の年のもの(今年に無い2月29日なら前のうるう年)
                DateTime now = DateTime.Now;
                // If none of the candidate years parses within the limit, LastUpdateDate keeps
                // whatever value ServerFileInfo starts with.
                DateTime lastUpdate;
                // The loop tries this year and the seven before it. That span always contains a
                // February 29, because leap years are never more than eight years apart.
                for (int year = now.Year; year > now.Year - 8; year--)
                {
                    // A time up to one day later than the local clock still counts as this year.
                    // Anything later falls back a year, so "Dec 31 12:00" listed in early January
                    // gets last year's date.
                    if (DateTime.TryParseExact(year + " " + date, "yyyy MMM d H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out lastUpdate)
                        && lastUpdate <= now.AddDays(1))
                    {
                        sfi.LastUpdateDate = lastUpdate;
                        break;
                    }
                }
            }
            sfi.FileName = m.Groups[5].Value;
            // The directory is stored exactly as the caller passed it, with no normalisation.
            sfi.ServerDirectoryPath = path;
            return sfi;
        }

        /// <summary>
        /// サーバのディレクトリ配下のすべてのファイルを返す
        /// </summary>
        /// <param name="path">サーバのディレクトリ</param>
        /// <param name="cancelFlag">キャンセルフラグ</param>
        /// <param name="isDirectoryInclude">ディレクトリも含めるか(中身の後に並べる)</param>
        /// <returns>ファイルリスト</returns>
        public ServerFileInfoCollection getServerAllDirFile(String path, ref bool cancelFlag, bool isDirectoryInclude)
        {
            // The walk is depth-first. Without isDirectoryInclude only files are returned; with
            // it, each directory entry follows everything beneath it.
            ServerFileInfoCollection list = new ServerFileInfoCollection();

            foreach (ServerFileInfo sfi in this.getServerList(path))
            {
                if (cancelFlag)
                {
                    // The partial list is returned. Because the flag is shared by ref, every outer
                    // level also returns at its next check, and none of them adds its own
                    // directory entry.
                    return list;
                }

                if (sfi.IsDirectory)
                {
                    // The subdirectory's full path is built from the parent path and the entry
                    // name, and it becomes the next call's path argument.
                    list.AddRange(this.getServerAllDirFile(Utility.serverPathConvert(path, sfi.FileName), ref cancelFlag, isDirectoryInclude));
                }
                else
                {
                    list.Add(sfi);
                }
            }

            if (isDirectoryInclude)
            {
                //ディレクトリ自身は中身を削除した後に削除できるよう最後に置く
                String dirPath = path.TrimEnd('/');
                // For "/a/b/" the trimmed path is "/a/b" and pos is 2, giving FileName "b" and
                // parent "/a". For "/b", pos is 0 and the parent becomes "/".
                int pos = dirPath.LastIndexOf("/");
                ServerFileInfo dir = new ServerFileInfo();
                dir.IsDirectory = true;
                dir.FileName = dirPath.Substring(pos + 1);
                // A parent of "/" is used when the last slash is the first character, or when
                // there is no slash at all.
                dir.ServerDirectoryPath = pos > 0 ? dirPath.Substring(0, pos) : "/";
                list.Add(dir);
            }

            return list;
        }

        #endregion

        #region サーバのファイル操作

        /// <summary>
        /// サーバのファイルまたはディレクトリを削除する
        /// </summary>
        /// <param name="sfi">削除するファイル情報</param>
        /// <returns>削除できたかどうか</returns>
        public bool DeleteDirFile(ServerFileInfo sfi)
        {
            // A directory is removed with RMD, which FTP servers refuse while the directory still
            // has contents, so callers delete its contents first; getServerAllDirFile's ordering
            // provides that.
            String path = Utility.serverPathConvert(sfi.ServerDirectoryPath, sfi.FileName);
            return this.ExecFTPCommand((sfi.IsDirectory ? "RMD " : "DELE ") + path).checkCommand();
        }

        /// <summary>
        /// ディレクトリを作成する
        /// </summary>
        public FTPResponse mkd(String path)
        {
            return this.ExecFTPCommand("MKD " + path);
        }

        /// <summary>
        /// 名前を変更する
        /// </summary>
        public FTPResponse renameTo(String sourcePath, String destPath)
        {
            // RNTO is sent only after RNFR is accepted. On failure the RNFR response is returned,
            // so the caller can see which step failed.
            FTPResponse response = this.ExecFTPCommand("RNFR " + sourcePath);
            if (!response.checkCommand())
            {
                return response;
            }
            return this.ExecFTPCommand("RNTO " + destPath);
        }

        /// <summary>
        /// パーミッションを変更する
        /// </summary>
        public FTPResponse chmod(String path, String permission)
        {
            // The mode comes before the path, for example "SITE CHMOD 644 /f.txt".
            return this.ExecFTPCommand("SITE CHMOD " + permission + " " + path);
        }

        /// <summary>
        /// サーバにディレクトリが存在するかどうか(作業ディレクトリはそのまま)
        /// </summary>
        public bool existsDir(String path)
        {
            // CWD serves as the existence test. The previous directory is restored only on
            // success, because a refused CWD leaves the working directory unchanged; the result of
            // restoring it is not checked.
            String workDirectory = this.ServerWorkDirectory;
            bool exists = this.ExecFTPCommand("CWD " + path).checkCommand();
            if (exists)
            {
                this.ExecFTPCommand("CWD " + workDirectory);
            }
            return exists;
        }

        #endregion

        #region 転送

        /// <summary>
        /// 転送画面に処理中のファイルを表示する
        /// </summary>
        private static void setTransferFile(FrmTransferProgress f, int count, int total, ServerFileInfo sfi)
        {
            // The count is 1-based against the list size, for example "3/10".
            f.setFileCount(count + "/" + total);
            f.setFileName(sfi.FileName);
            f.setServerPath(sfi.ServerDirectoryPath);
        }

        /// <summary>
        /// ファイルをアップロードし、ディレクトリは無ければ作成する
        /// </summary>
        /// <param name="ftc">転送ファイルリスト</param>
        /// <param name="f">FTP転送画面クラス</param>
        /// <param name="cancelFlag">キャンセルフラグ</param>
        /// <returns>アップロード結果(キャンセル時はtrue)</returns>
        public bool UploadFiles(ref FTPTransferFileInfoCollection ftc, ref FrmTransferProgress f, ref bool cancelFlag)
        {
            f.setStatus("アップロード中・・・");
            f.setProgressBarStyle(ProgressBarStyle.Blocks);
            f.setProgressMaximum(100);

            int count = 0;
            // Files are sent with STOR without creating parent directories, so a directory entry
            // has to come before the files inside it in ftc.
            foreach (FTPTransferFileInfo fti in ftc)
            {
                if (cancelFlag)
                {
                    // Cancelling counts as success. Files already sent stay on the server.
                    return true;
                }

                ServerFileInfo sfi = fti.ServerFile;
                setTransferFile(f, ++count, ftc.Count, sfi);

                if (sfi.IsDirectory)
                {
                    // For a directory entry the directory's own path is held in
                    // ServerDirectoryPath, the same key mirrorUpdate uses. An existing directory
                    // is left alone, and a failed MKD stops the whole upload.
                    if (!this.existsDir(sfi.ServerDirectoryPath) && !this.mkd(sfi.ServerDirectoryPath).checkCommand())
                    {
                        return false;
                    }
                    continue;
                }

                // Each file gets its own passive data connection.
                Socket socket = this.getPasvSocket();
                if (socket == null)
                {
                    return false;
                }
                // The local path is joined with a backslash, and a missing local file throws from
                // the FileStream constructor.
                FileStream stream = new FileStream(fti.LocalFile.LocalDirectoryPath + "\\" + fti.LocalFile.FileName, FileMode.Open, FileAccess.Read);
                FTPResponse response = this.ExecUploadCommand("STOR " + Utility.serverPathConvert(sfi.ServerDirectoryPath, sfi.FileName), ref socket, ref stream, ref f);
                stream.Close();
                // Both checks on the response must pass. The first file that fails stops the loop,
                // and the files before it stay uploaded.
                if (!response.checkCommand() || !response.checkAfterCommand())
                {
                    return false;
                }
            }

            f.setStatus("アップロード終了");
            return true;
        }

        /// <summary>
        /// サーバのファイルをダウンロードする
        /// </summary>
        /// <param name="ftc">転送ファイルリスト</param>
        /// <param name="f">FTP転送画面クラス</param>
        /// <param name="cancelFlag">キャンセルフラグ</param>
        /// <returns>ダウンロード結果(キャンセル時はtrue)</returns>
        public bool DownloadFiles(ref FTPTransferFileInfoCollection ftc, ref FrmTransferProgress f, ref bool cancelFlag)
        {
            f.setStatus("ダウンロード中・・・");
            f.setProgressBarStyle(ProgressBarStyle.Blocks);
            f.setProgressMaximum(100);

            int count = 0;
            foreach (FTPTransferFileInfo fti in ftc)
            {
                if (cancelFlag)
                {
                    return true;
                }

                setTransferFile(f, ++count, ftc.Count, fti.ServerFile);
                // The first failed download stops the loop, and files already written locally are
                // kept.
                if (!this.downloadFile(fti, f))
                {
                    return false;
                }
            }

            f.setStatus("ダウンロード終了");
            return true;
        }

        /// <summary>
        /// テンポラリにファイルをダウンロードする
        /// </summary>
        /// <param name="ftc">転送ファイルリスト</param>
        /// <returns>ダウンロード結果</returns>
        public bool TempDownloadFile(ref FTPTransferFileInfoCollection ftc)
        {
            // This runs without a progress form and without a cancel check, and it stops at the
            // first failure.
            foreach (FTPTransferFileInfo fti in ftc)
            {
                if (!this.downloadFile(fti, null))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 1ファイルをダウンロードする(転送画面が無ければテンポラリ用の受信)
        /// </summary>
        private bool downloadFile(FTPTransferFileInfo fti, FrmTransferProgress f)
        {
            // The socket is opened before any local change, so a failed PASV leaves no empty file
            // behind.
            Socket socket = this.getPasvSocket();
            if (socket == null)
            {
                return false;
            }

            // CreateDirectory does nothing if the folder already exists, and FileMode.Create
            // truncates an existing local file before the transfer begins.
            Directory.CreateDirectory(fti.LocalFile.LocalDirectoryPath);
            FileStream stream = new FileStream(fti.LocalFile.LocalDirectoryPath + "\\" + fti.LocalFile.FileName, FileMode.Create);
            String command = "RETR " + Utility.serverPathConvert(fti.ServerFile.ServerDirectoryPath, fti.ServerFile.FileName);
            // A null form selects the temporary download path, which reports no progress.
            FTPResponse response = f == null ? this.ExecTempDownloadCommand(command, ref socket, ref stream)
                                             : this.ExecDownloadCommand(command, ref socket, ref stream, ref f);
            stream.Close();
            return response.checkCommand() && response.checkAfterCommand();
        }

        #endregion

        #region ミラーリング

        /// <summary>
        /// 選択したローカルのファイルとフォルダにサーバを合わせる
        /// (無いまたは古いファイルを送り、無いフォルダを作り、選択フォルダ内でローカルに無いものを削除する)
        /// </summary>
        /// <param name="localFiles">更新対象ファイルリスト</param>
        /// <param name="f">FTP転送画面クラス</param>
        /// <param name="cancelFlag">キャンセルフラグ</param>
        /// <returns>更新結果(キャンセル時はtrue)</returns>
        public bool mirrorUpdate(ref UploadDirectoriesFilesCollection localFiles, ref FrmTransferProgress f, ref bool cancelFlag)
        {
            f.setStatus("サーバのファイルと比較中・・・");
            // A marquee bar is shown because the number of items to compare is not yet known.
            f.setProgressBarStyle(ProgressBarStyle.Marquee);

            // Selected files are used as they are, while each selected folder is expanded into the
            // files under it.
            LocalFileInfoCollection lfic = new LocalFileInfoCollection();
            lfic.AddRange(localFiles.LocalFiles);
            foreach (String dirPath in localFiles.LocalDirectories)
            {
                lfic.AddRange(LocalFileProcess.makeLocalFiles(dirPath));
            }

            // All local entries are converted to server-side paths relative to the two work
            // directories. The cancel flag is passed along here as well.
            FTPTransferFileInfoCollection all = Utility.getTransFileInfoCollection(lfic, fInfo.LocalWorkDirectoryPath, fInfo.ServerWorkDirectoryPath, ref cancelFlag);
            FTPTransferFileInfoCollection sendList = new FTPTransferFileInfoCollection();
            // The deletion list is carried on sendList, but UploadFiles does not consume it; the
            // loop at the end of this method does.
            sendList.DeleteDirectoriesOrFiles = new FTPDeleteTransferFileInfoCollection();
            UploadCompareInfoCollection compareList = new UploadCompareInfoCollection();

            //ローカルに存在するもののサーバパス
            Hashtable localPaths = new Hashtable();
            // Directories are keyed by ServerDirectoryPath and files by their joined full path.
            // Only the keys are used later, to find which server entries still exist locally.
            foreach (FTPTransferFileInfo fti in all)
            {
                ServerFileInfo sfi = fti.ServerFile;
                localPaths[sfi.IsDirectory ? sfi.ServerDirectoryPath : Utility.serverPathConvert(sfi.ServerDirectoryPath, sfi.FileName)] = fti;
            }

            foreach (FTPTransferFileInfo fti in all)
            {
                if (cancelFlag)
                {
                    return true;
                }

                ServerFileInfo sfi = fti.ServerFile;
                if (sfi.IsDirectory)
                {
                    // A directory missing on the server is queued so UploadFiles will create it
                    // with MKD. Its listing is then cached as empty, so nothing under it is marked
                    // for deletion.
                    bool exists = this.existsDir(sfi.ServerDirectoryPath);
                    if (!exists)
                    {
                        sendList.Add(fti);
                    }

                    //選択フォルダ内でローカルに無いものは削除対象
                    foreach (ServerFileInfo server in this.getUploadCompareInfo(ref compareList, sfi.ServerDirectoryPath, exists).ServerList.Values)
                    {
                        // Server entries are matched against localPaths by exact string key.
                        String serverPath = Utility.serverPathConvert(server.ServerDirectoryPath, server.FileName);
                        if (localPaths.ContainsKey(serverPath))
                        {
                            continue;
                        }

                        ServerFileInfoCollection deletes = new ServerFileInfoCollection();
                        if (server.IsDirectory)
                        {
                            // A server directory with no local counterpart is expanded into its
                            // whole subtree with the directory itself last, so RMD runs only after
                            // its contents are deleted.
                            deletes = this.getServerAllDirFile(serverPath, ref cancelFlag, true);
                        }
                        else
                        {
                            deletes.Add(server);
                        }

                        foreach (ServerFileInfo delete in deletes)
                        {
                            FTPDeleteTransferFIleInfo dfi = new FTPDeleteTransferFIleInfo();
                            dfi.ServerFile = delete;
                            sendList.DeleteDirectoriesOrFiles.Add(dfi);
                        }
                    }
                }
                else if (!this.getUploadCompareInfo(ref compareList, sfi.ServerDirectoryPath, true).ServerList.ContainsKey(sfi.FileName))
                {
                    //サーバに無いファイル
                    sendList.Add(fti);
                }
                else
                {
                    //サーバより新しいファイル(1)と日時が取れないファイル(2)を送る
                    FTPResponse response = this.ExecFTPCommand("MDTM " + Utility.serverPathConvert(sfi.ServerDirectoryPath, sfi.FileName));
                    // Any other result from the comparison leaves the file unsent.
                    int compare = Utility.fileLastUpdateCompareTo(response, fti.LocalFile.LastUpdateDate);
                    if (compare == 1 || compare == 2)
                    {
                        sendList.Add(fti);
                    }
                }
            }

            // Deletion starts only after every upload succeeded. The return gives false when an
            // upload failed and true when cancelled.
            if (!this.UploadFiles(ref sendList, ref f, ref cancelFlag) || cancelFlag)
            {
                return cancelFlag;
            }

            f.setStatus("ローカルに無いサーバのファイルを削除中・・・");
            // Deletions run in the order they were collected, which keeps each directory after its
            // contents.
            foreach (FTPDeleteTransferFIleInfo dfi in sendList.DeleteDirectoriesOrFiles)
            {
                if (cancelFlag)
                {
                    return true;
                }
                // The first refused delete stops the loop, and entries already deleted stay gone.
                if (!this.DeleteDirFile(dfi.ServerFile))
                {
                    return false;
                }
            }

            f.setStatus("ミラーリング終了");
            return true;
        }

        /// <summary>
        /// サーバのディレクトリの一覧(ファイル名をキーとする)を返す。一度取得したものはリストから返す
        /// </summary>
        /// <param name="compareList">取得済みの一覧</param>
        /// <param name="path">サーバのディレクトリ</param>
        /// <param name="exists">サーバにディレクトリがあるか(無ければ空の一覧)</param>
        private UploadCompareInfo getUploadCompareInfo(ref UploadCompareInfoCollection compareList, String path, bool exists)
        {
            // A cached entry is found with Utility.ServerPathCompare rather than plain string
            // equality, and the search is a linear scan of the list built during this mirror run.
            foreach (UploadCompareInfo info in compareList)
            {
                if (Utility.ServerPathCompare(info.Key, path))
                {
                    return info;
                }
            }

            UploadCompareInfo newInfo = new UploadCompareInfo();
            newInfo.Key = path;
            newInfo.ServerList = new Hashtable();
            // A path first requested with exists false is cached with an empty map, and later
            // calls for that path return the empty map even when exists is true. Duplicate names
            // keep the last entry.
            if (exists)
            {
                foreach (ServerFileInfo sfi in this.getServerList(path))
                {
                    newInfo.ServerList[sfi.FileName] = sfi;
                }
            }
            compareList.Add(newInfo);
            return newInfo;
        }

        #endregion
    }
}
