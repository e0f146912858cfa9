/*
 * Holds one shared FTP session behind static methods, keeping the connection settings, the log
 * settings, an FTPPassive object and a per-path cache of server listings in static fields. Login
 * must run after the settings are set, because it builds a new FTPPassive from the current
 * FTPInfo; the other server calls then forward to that object. Listing calls read or fill the
 * cache according to the pooling setting. Upload, download and delete first expand selected
 * directories into flat file lists, then hand them to FTPPassive with a progress form and a shared
 * cancel flag. Logger reads the log settings through LogInfo().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

using AllaDex.Soft.Development.dream_tools.Dream.Log;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.File;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.Tools;
using System.IO;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{
	/// <summary>
	/// FTP通信クラス
	/// </summary>
	public class FTPFacade
	{
		#region メンバ

		/// <summary>FTP情報</summary>
		private static Hashtable serverInfoTable = new Hashtable();
		/// <summary>
		/// Login passes the current instance to a new FTPPassive, while listing and transfer
		/// methods read it again through FtpInfo() at each call.
		/// </summary>
		private static FTPInfo ftpInfo = new FTPInfo();
		/// <summary>
		/// Logger reads this on every log call, and the default instance means those reads find
		/// settings even before any are applied.
		/// </summary>
		private static LogInfo logInfo = new LogInfo();
		/// <summary>
		/// Null before Login and after Logout. It stays non-null but unconnected after a failed
		/// login, which is the state the retry branches below test for.
		/// </summary>
		private static FTPPassive pasv = null;

		#endregion

		#region メソッド

		#region アクセサメソッド ------------------------------------------------------

		/// <summary>
		/// FTP情報を設定する
		/// </summary>
		/// <param name="info">FTP情報</param>
		public static void FtpInfo(FTPInfo info) { ftpInfo = info; }

		/// <summary>
		/// FTP情報を取得する
		/// </summary>
		/// <returns>FTP情報</returns>
		public static FTPInfo FtpInfo() { return ftpInfo; }

		/// <summary>
		/// ログ情報を設定する
		/// </summary>
		/// <param name="info">ログ情報</param>
		public static void LogInfo(LogInfo info) { logInfo = info; }

		/// <summary>
		/// ログ情報を取得する
		/// </summary>
		/// <returns>ログ情報</returns>
		public static LogInfo LogInfo() { return logInfo; }

		#endregion

		/// <summary>
		/// ログインする
		/// </summary>
		/// <returns>ログインの結果</returns>
		public static bool Login()
		{
			// Releases any earlier connection and empties the cache first, so listings from a
			// previous server or account are not served after a new login.
			Logout();
			serverInfoTable.Clear();
			pasv = new FTPPassive(ftpInfo);
			if (pasv.FtpLogin())
			{

			}
			else
			{
				// On failure pasv is left in place, unconnected, so later calls that find it
				// non-null can retry FtpLogin with the same settings.
				MessageBox.Show("ログインに失敗しました。\n設定を見直してください", "ログイン失敗", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}

		/// <summary>
		/// FTPサーバからログアウトする
		/// </summary>
		public static void Logout()
		{
			// Only a connected session is released; an unconnected pasv from a failed login is
			// kept.
			if (isLogin())
			{
				pasv.releaseFTPConnection();
				//FTPメインストリーム破棄
				pasv = null;
			}
		}

		/// <summary>
		/// ログイン中かどうか取得する
		/// </summary>
		/// <returns>ログイン確認結果</returns>
		public static bool isLogin()
		{
			if (pasv != null && pasv.FTPConnected())
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// FTPサーバのファイルリストを返す(以下、起動ディレクトリにて使用)
		/// </summary>
		/// <param name="path">ディレクトリ</param>
		/// <param name="isUpdateFlag">更新フラグ</param>
		/// <returns>ファイルリスト</returns>
		public static ServerFileInfoCollection getServerList(string path, bool isUpdateFlag = false)
		{
			//---------------------------------------------------------------------------
			//  既にログイン処理が完了している
			//---------------------------------------------------------------------------
			if (isLogin())
			{
				// The update flag forces a fresh listing whatever the pooling setting.
				// Hashtable.Add throws on an existing key, so the old entry is removed first.
				if (isUpdateFlag)
				{
					//isUpdateFlag = trueのときは、初期値のみ設定表示ファイルのプールを利用し、
					//           それ以降は常に更新をかける
					if (serverInfoTable.ContainsKey(path))
					{
						serverInfoTable.Remove(path);
					}
					serverInfoTable.Add(path, pasv.getServerList(path));
				}
				else
				{
					//プールするような設定ならば
					if (ftpInfo.IsServerInfoPooling)
					{
						//キャッシュからデータを返す
						if (serverInfoTable.ContainsKey(path))
						{
							// With pooling on, a cached path returns the stored collection without
							// contacting the server. A second call for the same path gets the same
							// collection object as the first.
							return (ServerFileInfoCollection)serverInfoTable[path];
						}
						else
						{
							serverInfoTable.Add(path, pasv.getServerList(path));
						}
					}
					//プールするような設定ではなかったら
					else
					{
						//常に更新をかける
						if (serverInfoTable.ContainsKey(path))
						{
							serverInfoTable.Remove(path);
						}
						serverInfoTable.Add(path, pasv.getServerList(path));
					}
				}
				// Every connected case ends here, reading back the entry that was just stored or
				// kept.
				return (ServerFileInfoCollection)serverInfoTable[path];
			}
			//---------------------------------------------------------------------------
			//  FTPパッシブオブジェクトが存在し、ログイン処理がまだ未完了の場合
			//---------------------------------------------------------------------------
			else if (pasv != null)
			{
				//もしファイルサーバのデータが残っていたら破棄する
				serverInfoTable.Clear();
				//再ログインする
				if (pasv.FtpLogin())
				{
					// Reached after a successful reconnection. The cache was emptied just before,
					// so even with pooling on the first call fetches from the server.
					if (isUpdateFlag)
					{
						//isUpdateFlag = trueのときは、初期値のみ設定表示ファイルのプールを利用し、
						//           それ以降は常に更新をかける
						if (serverInfoTable.ContainsKey(path))
						{
							serverInfoTable.Remove(path);
						}
						serverInfoTable.Add(path, pasv.getServerList(path));
					}
					else
					{
						//プールするような設定ならば
						if (ftpInfo.IsServerInfoPooling)
						{
							//キャッシュからデータを返す
							if (serverInfoTable.ContainsKey(path))
							{
								return (ServerFileInfoCollection)serverInfoTable[path];
							}
							else
							{
								serverInfoTable.Add(path, pasv.getServerList(path));
							}
						}
						//プールするような設定ではなかったら
						else
						{
							//常に更新をかける
							if (serverInfoTable.ContainsKey(path))
							{
								serverInfoTable.Remove(path);
							}
							serverInfoTable.Add(path, pasv.getServerList(path));
						}
					}
					return (ServerFileInfoCollection)serverInfoTable[path];
				}
				//ログイン失敗
				else
				{
					// A failed reconnection yields an empty collection rather than null, so
					// callers can iterate the result without a check.
					return new ServerFileInfoCollection();
				}
			}
			//---------------------------------------------------------------------------
			//  FTPパッシブオブジェクトが存在しない場合(ここへはこない予定)
			//---------------------------------------------------------------------------
			else
			{
				// With no FTPPassive at all, before any Login or after Logout, an empty collection
				// is returned too.
				return new ServerFileInfoCollection();
			}
		}

		/// <summary>
		/// FTPサーバの作業ディレクトリを返す
		/// </summary>
		/// <returns>作業ディレクトリ</returns>
		public static string getServerWorkDirectory() { return pasv.ServerWorkDirectory; }

		/// <summary>
		/// ローカルディレクトリ直下のディレクトリとファイルのリストを返す
		/// </summary>
		/// <param name="path">ディレクトリ</param>
		/// <returns>ファイルリスト</returns>
		public static LocalFileInfoCollection getLocalDirectoryWithFilesList(string path)
		{
			return LocalFileProcess.getLocalDirectoryWithFileList(path);
		}

		/// <summary>
		/// 更新のためのローカルファイルを生成して返す
		/// </summary>
		/// <param name="path">ディレクトリパス</param>
		/// <returns>更新用ファイルリスト</returns>
		public static LocalFileInfoCollection getLocalUpdateDirectoriesWithFiles(string path)
		{
			return LocalFileProcess.makeLocalFiles(path);
		}

		/// <summary>
		/// ハッシュに登録された更新対象ファイルを取得する
		/// </summary>
		/// <param name="hPath">ハッシュテーブル（対象とするファイルまたはディレクトリのパスが登録されている）</param>
		/// <returns>更新対象ディレクトリとファイルリスト</returns>
		public static UploadDirectoriesFilesCollection getLocalFiles(ref Hashtable hPath)
		{
			// Splits the keys of hPath into existing files, which are expanded at once through
			// makeLocalFiles and merged into one list, and existing directories, which are kept as
			// paths for UpdateFiles to expand later. Keys that are neither a file nor a directory
			// on disk are skipped, and the values of hPath are never read.
			UploadDirectoriesFilesCollection udfc = new UploadDirectoriesFilesCollection();
			LocalFileInfoCollection lfitmp = new LocalFileInfoCollection();
			List<string> directoriesPath = new List<string>();

			foreach (string it in hPath.Keys)
			{
				// Fully qualified because inside this namespace the name File refers to the
				// FTP.File namespace.
				if (System.IO.File.Exists(it))
				{
					LocalFileInfoCollection tmpCollection = getLocalUpdateDirectoriesWithFiles(it);
					foreach (LocalFileInfo lfi in tmpCollection)
					{
						lfitmp.Add(lfi);
					}
				}
				else if (Directory.Exists(it))  //ディレクトリの場合
				{
					directoriesPath.Add(it);
				}
			}
			udfc.LocalDirectories = directoriesPath;
			udfc.LocalFiles = lfitmp;

			return udfc;
		}

		/// <summary>
		/// ローカルからファイルをアップロードする
		/// </summary>
		/// <param name="localFiles">更新対象フィ―ルリスト</param>
		/// <param name="f">FTP転送画面クラス</param>
		/// <param name="cancelFlag">キャンセルフラグ</param>
		/// <returns>更新結果</returns>
		public static bool UpdateFiles(ref UploadDirectoriesFilesCollection localFiles, FrmTransferProgress f, ref bool cancelFlag)
		{
			// The connected and unconnected branches run identical steps, and neither retries the
			// login. The method returns false only when no FTPPassive exists.
			if (isLogin())
			{
				// Mirroring passes the whole selection, with directories unexpanded, to
				// mirrorUpdate and skips the flattening below.
				if (FtpInfo().IsMirroring)
				{
					return pasv.mirrorUpdate(ref localFiles, ref f, ref cancelFlag);
				}

				// Directories kept by getLocalFiles are expanded here and appended after the
				// single files, so one flat list reaches the path conversion.
				LocalFileInfoCollection lficFlat = localFiles.LocalFiles;

				foreach (string tmpPath in localFiles.LocalDirectories)
				{
					lficFlat.AddRange(getLocalUpdateDirectoriesWithFiles(tmpPath));
				}

				// Paths are mapped between the local and server work directories. The cancel flag
				// is passed by reference, so a cancel during this step stops the upload before any
				// transfer.
				FTPTransferFileInfoCollection ftpCollection = Utility.getTransFileInfoCollection(lficFlat, FtpInfo().LocalWorkDirectoryPath, FtpInfo().ServerWorkDirectoryPath, ref cancelFlag);
				if (cancelFlag)
				{
					// A cancel returns true, the same value as a finished upload.
					return true;
				}
				return pasv.UploadFiles(ref ftpCollection, ref f, ref cancelFlag);
			}
			else if (pasv != null)
			{
				if (FtpInfo().IsMirroring)
				{
					return pasv.mirrorUpdate(ref localFiles, ref f, ref cancelFlag);
				}
				LocalFileInfoCollection lficFlat = localFiles.LocalFiles;
				foreach (string tmpPath in localFiles.LocalDirectories)
				{
					lficFlat.AddRange(getLocalUpdateDirectoriesWithFiles(tmpPath));
				}

				FTPTransferFileInfoCollection ftpCollection = Utility.getTransFileInfoCollection(lficFlat, FtpInfo().LocalWorkDirectoryPath, FtpInfo().ServerWorkDirectoryPath, ref cancelFlag);
				if (cancelFlag)
				{
					return true;
				}
				return pasv.UploadFiles(ref ftpCollection, ref f, ref cancelFlag);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 指定したディレクトリやファイルを削除する
		/// </summary>
		/// <param name="sfic">選択されたディレクトリやファイルのリスト</param>
		/// <param name="f">FTP転送画面クラス</param>
		/// <param name="cancelFlag">キャンセルフラグ</param>
		/// <returns>ディレクトリやファイルの削除結果</returns>
		public static bool DeleteDirectoriesFiles(ServerFileInfoCollection sfic, FrmTransferProgress f, ref bool cancelFlag)
		{

			// Stays false until a delete call succeeds, so an empty selection returns false.
			bool returnCode;

			if (isLogin())
			{
				returnCode = false;
				try
				{
					// The first pass only counts files so the progress bar gets a fixed maximum:
					// plain files selected directly, plus every non-directory entry in each
					// selected directory's recursive listing. For example, one selected file and
					// one directory holding two files give a total of 3.
					f.setStatus("削除するファイルを計算中・・・");
					f.setProgressBarStyle(ProgressBarStyle.Marquee);

					int deleteFileTotalCount = 0;
					ServerFileInfoCollection NoChildren = new ServerFileInfoCollection();
					List<ServerFileInfoCollection> ChildDirectories = new List<ServerFileInfoCollection>();
					foreach (ServerFileInfo i in sfic)
					{
						if (!i.IsDirectory)
						{
							deleteFileTotalCount++;
							NoChildren.Add(i);
						}
					}
					if (cancelFlag)
					{
						return true;
					}
					foreach (ServerFileInfo i in sfic)
					{
						if (cancelFlag)
						{
							return true;
						}
						if (i.IsDirectory)
						{
							// True is passed here for deletion, while DownloadFiles passes false
							// to the same call. The listing is stored so the second pass deletes
							// in this same order.
							ServerFileInfoCollection tmp = pasv.getServerAllDirFile(Utility.serverPathConvert(i.ServerDirectoryPath, i.FileName), ref cancelFlag, true);
							if (cancelFlag)
							{
								return true;
							}
							foreach (ServerFileInfo j in tmp)
							{
								if (cancelFlag)
								{
									return true;
								}
								if (!j.IsDirectory)
								{
									deleteFileTotalCount++;
								}
							}
							ChildDirectories.Add(tmp);
						}
					}

					if (sfic.Count > 0)
					{
						Stopwatch tim = new Stopwatch();
						tim.Start();

						f.setStatus("サーバファイルおよびディレクトリを削除中・・・");
						f.setProgressBarStyle(ProgressBarStyle.Blocks);
						f.setProgressMaximum(deleteFileTotalCount);

						int deleteCount = 0;

						// Directly selected files are deleted before any directory contents.
						foreach (ServerFileInfo Delfi in NoChildren)
						{
							if (cancelFlag)
							{
								return true;
							}
							f.setFileCount(++deleteCount + "/" + deleteFileTotalCount);
							f.setFileName(Delfi.FileName);
							f.setServerPath(Delfi.ServerDirectoryPath);
							returnCode = pasv.DeleteDirFile(Delfi);
							f.setProgressIncrement(deleteCount);
							// The first failed delete stops the run with false and leaves later
							// entries in place.
							if (!returnCode)
							{
								return false;
							}
						}
						foreach (ServerFileInfoCollection l in ChildDirectories)
						{
							foreach (ServerFileInfo Delfi in l)
							{
								// Only files advance the shown count. Directory entries are still
								// deleted in listing order, and the bar is set again to the
								// current file count after each one.
								if (!Delfi.IsDirectory)
								{
									if (cancelFlag)
									{
										return true;
									}
									f.setFileCount(++deleteCount + "/" + deleteFileTotalCount);
									f.setFileName(Delfi.FileName);
									f.setServerPath(Delfi.ServerDirectoryPath);
								}
								returnCode = pasv.DeleteDirFile(Delfi);
								f.setProgressIncrement(deleteCount);
								if (!returnCode)
								{
									return false;
								}
							}
						}

						tim.Stop();
						// ElapsedTicks divided by Stopwatch.Frequency gives seconds. Logging at
						// LOG_LEVEL_FTP sends the message to Logger's output control whatever the
						// configured level.
						double sTime = (double)tim.ElapsedTicks / Stopwatch.Frequency;
						Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_FTP, "削除が完了しました" + sTime.ToString(), false);
						f.setStatus("削除終了:　所要時間：" + Utility.ToRoundDown(sTime, 3).ToString() + "秒");
					}
				}
				catch (Exception ex)
				{
					// Any exception from the form or server calls is logged at error level, which
					// may also raise a message box depending on LogInfo, and the method reports
					// false.
					Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Logger.LOG_LEVEL_ERROR, ex.Message, false);
					return false;
				}
				return returnCode;
			}
			else
			{
				// Unlike getServerList, no reconnection is tried here.
				return false;
			}
		}

		/// <summary>
		/// サーバのファイルやディレクトリをローカルにダウンロードする
		/// </summary>
		/// <param name="sfic">選択されたディレクトリやファイルのリスト</param>
		/// <param name="f">FTP転送画面クラス</param>
		/// <param name="cancelFlag">キャンセルフラグ</param>
		/// <returns>ファイルのダウンロード結果</returns>
		public static bool DownloadFiles(ServerFileInfoCollection sfic, FrmTransferProgress f, ref bool cancelFlag)
		{
			// Selected directories are replaced by their recursive listing and files are kept as
			// they are. A cancel after any entry returns true before anything is downloaded.
			ServerFileInfoCollection tmpSFIC = new ServerFileInfoCollection();

			foreach (ServerFileInfo sfi in sfic)
			{
				if (sfi.IsDirectory)
				{
					tmpSFIC.AddRange(pasv.getServerAllDirFile(Utility.serverPathConvert(sfi.ServerDirectoryPath, sfi.FileName), ref cancelFlag, false));
				}
				else
				{
					tmpSFIC.Add(sfi);
				}
				if (cancelFlag)
				{
					return true;
				}
			}

			FTPTransferFileInfoCollection ftpCollection = Utility.getTransFileInfoCollection(tmpSFIC, FtpInfo().LocalWorkDirectoryPath, FtpInfo().ServerWorkDirectoryPath);
			return pasv.DownloadFiles(ref ftpCollection, ref f, ref cancelFlag);
		}

		/// <summary>
		/// テンポラリのファイルを取得する
		/// </summary>
		/// <param name="tempPath">テンポラリ保存先ディレクトリ</param>
		/// <param name="serverPath">ファイルパス</param>
		/// <param name="serverFileName">ファイル名</param>
		/// <returns>テンポラリファイルをダウンロードできたかのフラグ</returns>
		public static bool TempDownloadFile(string tempPath, string serverPath, string serverFileName)
		{
			// Wraps one named server file in a one-entry collection so the same conversion can be
			// reused, with tempPath taking the place of the local work directory.
			ServerFileInfoCollection tmpSFIC = new ServerFileInfoCollection();
			ServerFileInfo sfi = new ServerFileInfo();
			sfi.FileName = serverFileName;
			sfi.ServerDirectoryPath = serverPath;
			sfi.IsDirectory = false;
			tmpSFIC.Add(sfi);
			FTPTransferFileInfoCollection ftpCollection = Utility.getTransFileInfoCollection(tmpSFIC, tempPath, FtpInfo().ServerWorkDirectoryPath);
			return pasv.TempDownloadFile(ref ftpCollection);
		}

		/// <summary>
		/// 任意ディレクトリを作成する
		/// </summary>
		/// <param name="path">作成先ディレクトリ</param>
		/// <returns>FTPレスポンス</returns>
		public static FTPResponse MakeDir(string path)
		{
			// Forwards straight to FTPPassive without touching the listing cache, so a pooled
			// listing of the parent stays as stored until ResetCache or an update-flag call.
			return pasv.mkd(path);
		}

		/// <summary>
		/// リネーム処理を行う
		/// </summary>
		/// <param name="sourcePath">変更前パス</param>
		/// <param name="destPath">変更後パス</param>
		/// <returns>FTPレスポンス</returns>
		public static FTPResponse RenameTo(string sourcePath, string destPath)
		{
			return pasv.renameTo(sourcePath, destPath);
		}

		/// <summary>
		/// パーミッション変更処理を行う
		/// </summary>
		/// <param name="path">変更先パス</param>
		/// <returns>FTPレスポンス</returns>
		public static FTPResponse ChangeMode(string path, string permission)
		{
			return pasv.chmod(path, permission);
		}

		/// <summary>
		/// サーバファイルリストのキャッシュをリセットする
		/// </summary>
		public static void ResetCache()
		{
			// Empties every cached listing, so the next getServerList for any path goes to the
			// server.
			serverInfoTable.Clear();
		}

		/// <summary>
		/// ディレクトリが存在するかどうかを確認する
		/// </summary>
		/// <param name="path">パス</param>
		/// <returns>存在確認結果</returns>
		public static bool existsServerDir(string path)
		{
			return pasv.existsDir(path);
		}

		/// <summary>
		/// パッシブオブジェクトにFTPコマンドを送る。※できるだけ使用しないように(デバック用)
		/// </summary>
		/// <param name="str">FTP仕様コマンド</param>
		public static void FTPCommand(string str)
		{
			// If the session is unconnected but pasv exists, FtpLogin is retried and the command
			// is sent whatever its result. With no pasv, the command is dropped.
			if (isLogin())
			{
				pasv.Command(str);
			}
			else
			{
				if (pasv != null)
				{
					pasv.FtpLogin();
					pasv.Command(str);
				}
			}
		}

		/// <summary>
		/// パッシブオブジェクトにFTPコマンドを送る。※できるだけ使用しないように(デバッグ用)
		/// </summary>
		/// <param name="str">拡張子文字列</param>
		public static void PASVTest(string str)
		{
			// Follows the same reconnection rule as FTPCommand, passing the string to PasvTest.
			if (isLogin())
			{
				pasv.PasvTest(str);
			}
			else
			{
				if (pasv != null)
				{
					pasv.FtpLogin();
					pasv.PasvTest(str);
				}
			}
		}
		#endregion
	}
}
