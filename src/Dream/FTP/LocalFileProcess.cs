using System;
using System.IO;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.File;
using AllaDex.Soft.Development.dream_tools.Dream.Log;
using System.Reflection;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{
    /// <summary>
    /// Builds LocalFileInfo lists from the local file system. Each method returns an empty
    /// collection instead of throwing when the path is missing or reading fails, so an empty folder
    /// and an error give the same result.
    /// </summary>
    public class LocalFileProcess
    {
        /// <summary>
        /// ローカルディレクトリの指定に基づいて、ファイルリストを作成して返す。
        /// </summary>
        public static LocalFileInfoCollection getLocalDirectoryWithFileList(string path)
        {
            try
            {
                // A missing path, or a path that names a file, takes the else branch and yields an
                // empty list.
                if (System.IO.Directory.Exists(path))
                {
                    LocalFileInfoCollection files = new LocalFileInfoCollection();
                    LocalFileInfoCollection dirs = new LocalFileInfoCollection();
                    LocalFileInfoCollection wkTotals = new LocalFileInfoCollection();

                    DirectoryInfo di = new DirectoryInfo(path);

                    // Only the immediate children are read; subfolders are not descended into.
                    // Folders get size 0, and every entry gets the given path unchanged as
                    // LocalDirectoryPath.
                    foreach (DirectoryInfo dirInfo in di.GetDirectories())
                    {
                        LocalFileInfo info = new LocalFileInfo();

                        info.FileName = dirInfo.Name;
                        info.FileSize = 0;
                        info.IsDirectory = true;
                        info.LastUpdateDate = dirInfo.LastWriteTime;
                        info.LocalDirectoryPath = path;

                        dirs.Add(info);
                    }
                    foreach (FileInfo fileInfo in di.GetFiles())
                    {
                        LocalFileInfo info = new LocalFileInfo();

                        info.FileName = fileInfo.Name;
                        info.FileSize = fileInfo.Length;
                        info.IsDirectory = false;
                        info.LastUpdateDate = fileInfo.LastWriteTime;
                        info.LocalDirectoryPath = path;

                        files.Add(info);
                    }

                    if (dirs.Count > 0)
                    {
                        dirs.Sort(delegate(LocalFileInfo f1, LocalFileInfo f2)
                        {
                            return string.Compare(f1.FileName, f2.FileName);
                        });
                    }
                    if (files.Count > 0)
                    {
                        files.Sort(delegate(LocalFileInfo f1, LocalFileInfo f2)
                        {
                            return string.Compare(f1.FileName, f2.FileName);
                        });
                    }

                    // Result order is all folders first, then all files. Each group is sorted by
                    // name with culture-sensitive string.Compare. Example: folder "b" and files
                    // "c.txt" and "a.txt" give b, a.txt, c.txt.
                    foreach (LocalFileInfo dir in dirs)
                    {
                        wkTotals.Add(dir);
                    }
                    foreach (LocalFileInfo file in files)
                    {
                        wkTotals.Add(file);
                    }

                    return wkTotals;

                }
                else
                {
                    Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_ERROR, "フォルダを指定してください");
                    return new LocalFileInfoCollection();
                }
            }
            catch(Exception exp)
            {
                // Any I/O failure, such as access denied on the folder, is logged as fatal and
                // turned into an empty list.
                Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_FATAL, exp.Message);
                return new LocalFileInfoCollection();
            }
            
        }


        /// <summary>
        /// 指定したパスがファイルの場合はファイル１件を返し、
        /// フォルダの場合はフォルダ、サブフォルダ内の全ファイルを返す。
        /// </summary>
        /// <param name="path">ローカルパス</param>
        public static LocalFileInfoCollection makeLocalFiles(string path)
        {
            LocalFileInfoCollection infos = new LocalFileInfoCollection();
            // A path to a file gives exactly one entry, whose LocalDirectoryPath is the containing
            // folder and not the path itself.
            if (System.IO.File.Exists(path))
            {
                LocalFileInfo info = new LocalFileInfo();

                FileInfo fileInfo = new FileInfo(path);

                info.FileName = fileInfo.Name;
                info.FileSize = fileInfo.Length;
                info.IsDirectory = false;
                info.LastUpdateDate = fileInfo.LastWriteTime;
                info.LocalDirectoryPath = fileInfo.DirectoryName;

                infos.Add(info);
            }
            else if (System.IO.Directory.Exists(path))
            {

                try
                {
                    // The whole subtree is listed up front. If any subfolder cannot be enumerated
                    // this throws, and the catch below discards everything, so a partial tree is
                    // never returned.
                    string[] directoryList = Directory.GetDirectories(path, "*", SearchOption.AllDirectories);


                    //最初のフォルダからファイルを取得
                    foreach (LocalFileInfo info in getLocalFileList(path))
                    {
                        infos.Add(info);
                    }

                    // Each folder gives its own entry followed by its files, starting with the
                    // root folder itself. Subfolders follow in the order GetDirectories returns
                    // them and are not sorted here. Example: root "a" with "x.txt" and subfolder
                    // "a\b" with "y.txt" give a, x.txt, b, y.txt.
                    foreach (string dir in directoryList)
                    {
                        // getLocalFileList handles its own errors, so a folder that cannot be read
                        // contributes no entries, not even its own, while the other folders are
                        // still added.
                        foreach (LocalFileInfo info in getLocalFileList(dir))
                        {
                            infos.Add(info);
                        }
                    }
                }
                catch(Exception ex)
                {
                    Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_ERROR, ex.Message + "\n上記のため処理を停止しました");
                    return new LocalFileInfoCollection();
                }
            }
            else
            {
                Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_ERROR, "指定されたパスに、ファイルもフォルダも存在しませんでした。");
                return new LocalFileInfoCollection();
            }
            return infos;
        }


        /// <summary>
        /// 指定したディレクトリのなかにあるディレクトリ / ファイルを返す
        /// </summary>
        private static LocalFileInfoCollection getLocalFileList(string path)
        {
            // Returns the folder itself as the first entry, then its files sorted by name.
            // Subfolders are not included, so makeLocalFiles gets exactly one folder entry per
            // level.
            try
            {
                if (System.IO.Directory.Exists(path))
                {
                    LocalFileInfoCollection filesList = new LocalFileInfoCollection();
                    LocalFileInfoCollection wkList = new LocalFileInfoCollection();
                    DirectoryInfo di = new DirectoryInfo(path);

                    //フォルダ
                    LocalFileInfo dirInfo = new LocalFileInfo();

                    dirInfo.FileName = di.Name;
                    dirInfo.FileSize = 0;
                    dirInfo.IsDirectory = true;
                    dirInfo.LastUpdateDate = di.LastWriteTime;
                    // The folder entry points at its parent, so the parent path joined with
                    // FileName gives back the folder's path. For a drive root Parent is null, so
                    // this throws and the catch returns an empty list.
                    dirInfo.LocalDirectoryPath = di.Parent.FullName;

                    filesList.Add(dirInfo);

                    foreach (FileInfo fileInfo in di.GetFiles())
                    {
                        LocalFileInfo info = new LocalFileInfo();

                        info.FileName = fileInfo.Name;
                        info.FileSize = fileInfo.Length;
                        info.IsDirectory = false;
                        info.LastUpdateDate = fileInfo.LastWriteTime;
                        // Files keep the path exactly as passed in, while the folder entry above
                        // uses the resolved parent path. The two may therefore differ in form, for
                        // example relative versus full.
                        info.LocalDirectoryPath = path;

                        wkList.Add(info);
                    }

                    if (wkList.Count > 0)
                    {
                        wkList.Sort(delegate(LocalFileInfo f1, LocalFileInfo f2)
                        {
                            return string.Compare(f1.FileName, f2.FileName);
                        });
                    }

                    foreach (LocalFileInfo file in wkList)
                    {
                        filesList.Add(file);
                    }

                    return filesList;

                }
                else
                {
                    Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_ERROR, "フォルダを指定してください");

                    return new LocalFileInfoCollection();

                }
            }
            catch(Exception exp)
            {
                Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_ERROR, exp);
                return new LocalFileInfoCollection();
            }
        }
    }
}
