/*
 * Static helpers that map paths between a local root folder and a server root directory, build
 * transfer lists pairing local and server entries, convert between rwx permission strings and
 * digit integers, and compare a server timestamp with a local one. Both getTransFileInfoCollection
 * overloads run each entry through the path converters, so the converters' root rules apply to
 * them too. Only fileLastUpdateCompareTo reads the shared zone field.
 */
using System;
using AllaDex.Soft.Development.dream_tools.Dream.Log;
using System.Reflection;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.File;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.Tools;
using System.Text.RegularExpressions;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.Tools
{
    public class Utility
    {
        /// <summary>
        /// Fixed nine-hour offset with no adjustment rules, so conversions never apply daylight
        /// saving.
        /// </summary>
        private static TimeZoneInfo jstZoneInfo = TimeZoneInfo.CreateCustomTimeZone("Tokyo Standard Time", new TimeSpan(9, 0, 0), "Tokyo Standard Time", "Tokyo Standard Time");

        /// <summary>
        /// Joins with exactly one slash: "/pub" and "a.txt" give "/pub/a.txt". For an empty
        /// dirPath, LastIndexOf returns -1, which equals Length - 1, so the name comes back alone.
        /// </summary>
        public static string serverPathConvert(string dirPath, string fileName)
        {
            if (dirPath.LastIndexOf("/") == dirPath.Length - 1)
            {
                return dirPath + fileName;
            }
            else
            {
                return dirPath + "/" + fileName;
            }
        }

        /// <summary>
        /// After one trailing slash is dropped from each path, equal means the same segment count
        /// and ordinal, case-sensitive segment matches. "/a/b/" equals "/a/b", but "/a//b" has an
        /// extra empty segment.
        /// </summary>
        public static bool ServerPathCompare(string serverPath1, string serverPath2)
        {
            bool flg = true;

            if (serverPath1.EndsWith("/"))
            {
                serverPath1 = serverPath1.Substring(0, serverPath1.Length - 1);
            }
            if (serverPath2.EndsWith("/"))
            {
                serverPath2 = serverPath2.Substring(0, serverPath2.Length - 1);
            }

            string[] dirName1 = serverPath1.Split("/".ToCharArray());
            string[] dirName2 = serverPath2.Split("/".ToCharArray());
            if (dirName1.Length == dirName2.Length)
            {
                for (int i = 0; i < dirName1.Length; i++)
                {
                    //文字列が同じでなければNG
                    if (!dirName1[i].Equals(dirName2[i]))
                    {
                        flg = false;
                        break;
                    }
                }
            }
            else
            {
                flg = false;
            }
            return flg;
        }

        /// <summary>
        /// Both local paths are made absolute first, so relative input still contains the root text
        /// that Replace looks for.
        /// </summary>
        public static string convertLocalIntoServerPath(string localPath, string localRootPath, string serverRootPath)
        {
            localRootPath = System.IO.Path.GetFullPath(localRootPath);
            localPath = System.IO.Path.GetFullPath(localPath);

            // On an empty root, Substring(Length - 1) throws ArgumentOutOfRangeException, so both
            // roots must be non-empty. Only one trailing separator is removed.
            string strLocalSlash = localRootPath.Substring(localRootPath.Length - 1);
            string strServertSlash = serverRootPath.Substring(serverRootPath.Length - 1);

            //フォルダの文字列の最後にスラッシュがあったら除去する
            if (strLocalSlash.Equals("\\"))
            {
                localRootPath = localRootPath.Substring(0, localRootPath.Length - 1);
            }
            if (strServertSlash.Equals("/"))
            {
                serverRootPath = serverRootPath.Substring(0, serverRootPath.Length - 1);
            }

            // Replaces every case-sensitive occurrence of the root. With root C:\site\, path
            // C:\site\img\a.png and server root "/www/", this gives /www\img\a.png and then
            // /www/img/a.png. With server root "/", the root becomes empty and the result is
            // /img/a.png.
            string retPath = localPath.Replace(localRootPath, serverRootPath);
            retPath = retPath.Replace("\\", "/");
            retPath = retPath.Replace("//", "/");
            return retPath;
        }

        /// <summary>
        /// Tests whether localPath is the root itself or lies beneath it, using a regex built from
        /// the absolute root. The trim and the ([\\/]|$) tail make C:\data match C:\data and
        /// C:\data\x, but not C:\data2\x.
        /// </summary>
        public static bool isMatchLocalPath(string localPath, string localRootPath)
        {
            string[] patternChars = { @"+", @".", @"{", @"}", @"(", @")", @"[", @"]", @"^", "$" };

            localRootPath = System.IO.Path.GetFullPath(localRootPath).TrimEnd('\\', '/');
            localPath = System.IO.Path.GetFullPath(localPath);

            // Backslashes are escaped first, because every later escape inserts a backslash that
            // this step would otherwise double.
            localRootPath = localRootPath.Replace("\\", @"\\");
            foreach (string patternChar in patternChars)
            {
                localRootPath = localRootPath.Replace(patternChar, @"\" + patternChar);
            }
            
            //ルートフォルダそのものか、その配下のパスだけ(名前が同じで始まる隣のフォルダは除く)
            if (Regex.IsMatch(localPath, "^" + localRootPath + @"([\\/]|$)"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Drops serverRootPath.Length characters from the front of serverPath without checking
        /// that they match the root, and appends the rest to the local root. With "/www/img",
        /// server root "/www/" and local root C:\site\, this gives C:\site/img and then
        /// C:\site\img.
        /// </summary>
        public static string convertServerIntoLocalPath(string serverPath, string localRootPath, string serverRootPath)
        {

            string strLocalSlash = localRootPath.Substring(localRootPath.Length - 1);
            string strServertSlash = serverRootPath.Substring(serverRootPath.Length - 1);

            //フォルダの文字列の最後にスラッシュがあったら除去する
            if (strLocalSlash.Equals("\\"))
            {
                localRootPath = localRootPath.Substring(0, localRootPath.Length - 1);
            }
            if (strServertSlash.Equals("/"))
            {
                serverRootPath = serverRootPath.Substring(0, serverRootPath.Length - 1);
            }

            string retPath = localRootPath + serverPath.Substring(serverRootPath.Length);
            retPath = retPath.Replace("/", "\\");

            return retPath;
        }

        /// <summary>
        /// Returns null for a null collection and an empty collection when there is nothing to
        /// pair. Otherwise each local entry is paired with a new server entry.
        /// </summary>
        public static FTPTransferFileInfoCollection getTransFileInfoCollection(LocalFileInfoCollection lfic, string localRootPath, string serverRootPath, ref bool cancelFlag)
        {
            if (lfic == null)
            {
                return null;
            }
            if (lfic.Count == 0)
            {
                return new FTPTransferFileInfoCollection();
            }
            FTPTransferFileInfoCollection fticRet = new FTPTransferFileInfoCollection();

            foreach (LocalFileInfo lfi in lfic)
            {
                // The flag is read through the ref before each entry. A set flag throws away the
                // entries built so far and returns an empty collection.
                if (cancelFlag)
                {
                    return new FTPTransferFileInfoCollection();
                }
                FTPTransferFileInfo fti = new FTPTransferFileInfo();
                ServerFileInfo sfi = new ServerFileInfo();
                if (lfi.IsDirectory)
                {
                    sfi.IsDirectory = true;
                    // For a directory, the converted path includes its own name, so
                    // ServerDirectoryPath names the directory itself. Files get their parent
                    // directory instead, and only files get a size.
                    sfi.ServerDirectoryPath = convertLocalIntoServerPath(lfi.LocalDirectoryPath + "\\" + lfi.FileName, localRootPath, serverRootPath);
                    sfi.FileName = lfi.FileName;
                    Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_DEBUG, "転送用パス（ディレクトリ版）作成：" + lfi.LocalDirectoryPath + "\\" + lfi.FileName + "\n" + "リプレイスローカルパス：" + localRootPath + "\n" + "リプレイスサーバパス：" + serverRootPath, false);
                }
                else
                {
                    //ディレクトリ名取得
                    sfi.IsDirectory = false;
                    sfi.ServerDirectoryPath = convertLocalIntoServerPath(lfi.LocalDirectoryPath, localRootPath, serverRootPath);
                    sfi.FileName = lfi.FileName;
                    sfi.FileSize = lfi.FileSize;
                    Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_DEBUG, "転送用パス（ファイル版）作成：" + lfi.LocalDirectoryPath + "\\" + lfi.FileName + "\n" + "リプレイスローカルパス：" + localRootPath + "\n" + "リプレイスサーバパス：" + serverRootPath, false);
                }
                fti.LocalFile = lfi;
                fti.ServerFile = sfi;
                fticRet.Add(fti);
            }
            return fticRet;
        }

        /// <summary>
        /// Mirrors the local overload through convertServerIntoLocalPath, with no cancel check and
        /// no logging.
        /// </summary>
        public static FTPTransferFileInfoCollection getTransFileInfoCollection(ServerFileInfoCollection sfic, string localRootPath, string serverRootPath)
        {
            if (sfic == null)
            {
                return null;
            }
            if (sfic.Count == 0)
            {
                return new FTPTransferFileInfoCollection();
            }
            FTPTransferFileInfoCollection fticRet = new FTPTransferFileInfoCollection();

            foreach (ServerFileInfo sfi in sfic)
            {
                FTPTransferFileInfo fti = new FTPTransferFileInfo();
                LocalFileInfo lfi = new LocalFileInfo();
                if (sfi.IsDirectory)
                {
                    lfi.IsDirectory = true;
                    lfi.LocalDirectoryPath = convertServerIntoLocalPath(sfi.ServerDirectoryPath, localRootPath, serverRootPath);
                    lfi.FileName = sfi.FileName;
                }
                else
                {
                    //ディレクトリ名取得
                    lfi.IsDirectory = false;
                    lfi.LocalDirectoryPath = convertServerIntoLocalPath(sfi.ServerDirectoryPath, localRootPath, serverRootPath);
                    lfi.FileName = sfi.FileName;
                    lfi.FileSize = sfi.FileSize;
                }
                fti.LocalFile = lfi;
                fti.ServerFile = sfi;
                fticRet.Add(fti);
            }
            return fticRet;
        }

        public static double ToRoundDown(double dValue, int iDigits)
        {
            double dCoef = System.Math.Pow(10, iDigits);

            // Truncates toward zero: 1.239 with 2 digits gives 1.23, and -1.239 gives -1.23
            // through Ceiling. A negative iDigits truncates left of the point, so 1234 with -1
            // gives 1230.
            return dValue > 0 ? System.Math.Floor(dValue * dCoef) / dCoef : System.Math.Ceiling(dValue * dCoef) / dCoef;
        }

        /// <summary>
        /// Maps each decimal digit to an rwx triplet, so 755 gives rwxr-xr-x. Leading zeros are
        /// lost, so 55 gives six characters, and 8, 9 or a minus sign add nothing.
        /// </summary>
        public static string getStrPermission(int permission)
        {
            string strIntPermission = permission.ToString();
            string strPermission = "";

            foreach (char c in strIntPermission.ToCharArray())
            {
                switch (c)
                {
                    case '0':
                        strPermission += "---";
                        break;

                    case '1':
                        strPermission += "--x";
                        break;

                    case '2':
                        strPermission += "-w-";
                        break;

                    case '3':
                        strPermission += "-wx";
                        break;

                    case '4':
                        strPermission += "r--";
                        break;

                    case '5':
                        strPermission += "r-x";
                        break;

                    case '6':
                        strPermission += "rw-";
                        break;

                    case '7':
                        strPermission += "rwx";
                        break;
                }
            }
            return strPermission;
        }

        /// <summary>
        /// Letters become bit values and each group of three is summed. rwxr-xr-x becomes
        /// 421401401, then 7, 5 and 5, so the result is 755. A leading zero is lost, so ---r--r--
        /// returns 44.
        /// </summary>
        public static int getPermission(string strPer)
        {
            string retPer = strPer.Replace("r", "4");
            retPer = retPer.Replace("w", "2");
            retPer = retPer.Replace("x", "1");
            retPer = retPer.Replace("-", "0");
            string[] retArr = new string[3];
            // Input shorter than nine characters throws ArgumentOutOfRangeException. Any other
            // character in the first nine, such as a type letter, makes int.Parse throw
            // FormatException.
            retArr[0] = retPer.Substring(0, 3);
            retArr[1] = retPer.Substring(3, 3);
            retArr[2] = retPer.Substring(6, 3);

            string retStr = "";
            int retInt = 0;
            foreach (string str in retArr)
            {
                retInt = 0;
                foreach (char c in str.ToCharArray())
                {
                    retInt += int.Parse(c.ToString());
                }
                retStr += retInt.ToString();
            }
            return int.Parse(retStr);
        }

        /// <summary>
        /// Returns 1 when the server time is earlier, -1 when it is later, 0 when they are equal,
        /// and 2 when anything throws, such as a missing or malformed message.
        /// </summary>
        public static int fileLastUpdateCompareTo(FTPResponse res, DateTime localFile)
        {
            try
            {
                DateTime st = DateTime.ParseExact(res.Msg, "yyyyMMddHHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.NoCurrentDateDefault);
                // The parsed time is treated as UTC and shifted nine hours, so 00:00:00 becomes
                // 09:00:00. localFile is used as given, with no zone conversion.
                DateTime jstDt = System.TimeZoneInfo.ConvertTimeFromUtc(st, jstZoneInfo);
                string fileLastUpdate = jstDt.ToString("yyyyMMddHHmmss");
                string localFileLastUpdate = localFile.ToString("yyyyMMddHHmmss");
                // Both sides share the 14-digit pattern, so differences under one second count as
                // equal.
                if (long.Parse(fileLastUpdate) < long.Parse(localFileLastUpdate))
                {
                    return 1;
                }
                else if (long.Parse(fileLastUpdate) > long.Parse(localFileLastUpdate))
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            catch
            {
                return 2;
            }
        }
    }
}
