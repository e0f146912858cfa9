/*
 * Routes log messages by level. The Log overloads drop anything below LogInfo's output level
 * except LOG_LEVEL_FTP, which always passes. FTP-level messages are shown on the control given to
 * setOutputControl, and are also written to file when IsFTPCommunicationOutput is on. Other levels
 * go to the monthly log file, to the console when IsConsoleWrite is on, and from WARN upward to a
 * message box unless suppressed. Each file write opens the file, writes one entry and closes it
 * again under fileLock.
 */
using System;
using AllaDex.Soft.Development.dream_tools.Dream.FTP;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;

namespace AllaDex.Soft.Development.dream_tools.Dream.Log
{
	/// <summary>
	/// FTPの動作ログを出力するクラス
	/// </summary>
	public class Logger
	{
		#region デリゲート
		private delegate void SetText(string msg);
		#endregion

		#region 定数
		public const int LOG_LEVEL_DEBUG = 0;
		public const int LOG_LEVEL_INFO = 1;
		public const int LOG_LEVEL_WARN = 2;
		public const int LOG_LEVEL_ERROR = 3;
		public const int LOG_LEVEL_FATAL = 4;
		public const int LOG_LEVEL_FTP = 999;
		#endregion

		#region メンバ
		/// <summary>
		/// Until setOutputControl is called, LOG_LEVEL_FTP messages are discarded, including their
		/// file copy.
		/// </summary>
		private static Control outputControl = null;	//出力先コントロールオブジェクト
		private static bool isAppend = true;	//追記フラグ
		/// <summary>
		/// Opened by setOutputFile and released by closeOutputFile around each entry, never kept
		/// between calls.
		/// </summary>
		private static FileStream fStream = null;	//出力ファイル
		private static StreamWriter sWriter = null;	//ファイルライター
		private static readonly object fileLock = new object();	//ファイル出力の排他(複数スレッドからのログ)

		#endregion

		#region メソッド

		/// <summary>
		/// 出力先となるコントロールを設定する
		/// </summary>
		/// <param name="control">コントロールオブジェクト</param>
		/// <param name="Append">追記するかどうか</param>
		public static void setOutputControl(Control control, bool Append)
		{
			Logger.outputControl = control;
			Logger.isAppend = Append;
		}

		/// <summary>
		/// 出力先となるファイルを設定する
		/// </summary>
		private static void setOutputFile()
		{
			// A null directory means no file output; sWriter stays null as closeOutputFile last
			// left it.
			if (FTPFacade.LogInfo().LogDirectory == null)
			{
				return;
			}

			if (Directory.Exists(FTPFacade.LogInfo().LogDirectory))
			{
				//---------------------------------------------------------------------------
				//  指定されたログディレクトリが存在する
				//---------------------------------------------------------------------------
				if (fStream != null)
				{
					fStream.Dispose();
					fStream = null;
				}
				// The name is FTPLog_ followed by the four-digit year, an underscore and the
				// two-digit month, with no extension, giving one file per calendar month.
				// FileMode.Append creates the file if it is missing and writes at its end.
				fStream = new FileStream(FTPFacade.LogInfo().LogDirectory + "\\" + "FTPLog_" + DateTime.Now.ToString("yyyy_MM"), FileMode.Append);
			}
			else
			{
				//---------------------------------------------------------------------------
				//  指定されたログディレクトリが存在しない
				//---------------------------------------------------------------------------
				try
				{
					//再作成する
					Directory.CreateDirectory(FTPFacade.LogInfo().LogDirectory);
					if (fStream != null)
					{
						fStream.Dispose();
						fStream = null;
					}
					fStream = new FileStream(FTPFacade.LogInfo().LogDirectory + "\\" + "FTPLog_" + DateTime.Now.ToString("yyyy_MM"), FileMode.Append);
				}
				catch (Exception)
				{
					// If the directory cannot be created, the user is told and this entry is not
					// written to file; the next log call tries again.
					MessageBox.Show("指定されたログディレクトリの作成に失敗しました\nディレクトリの位置を変えてください", "確認", MessageBoxButtons.OK, MessageBoxIcon.Error);
					fStream = null;
				}
			}

			if (fStream != null)
			{
				sWriter = new StreamWriter(fStream);
			}
			else
			{
				sWriter = null;
			}
		}

		/// <summary>
		/// 出力したファイルを閉じる
		/// </summary>
		private static void closeOutputFile()
		{
			if (sWriter != null)
			{
				sWriter.Flush();
				// Closing the StreamWriter also closes the FileStream under it, so fStream only
				// needs its reference cleared.
				sWriter.Close();
				sWriter = null;
				fStream = null;
			}
		}

		/// <summary>
		/// ログを記録する
		/// </summary>
		/// <param name="className">クラス名</param>
		/// <param name="methodName">メソッド名</param>
		/// <param name="logLevel">ログレベル</param>
		/// <param name="ex">エラー情報</param>
		/// <param name="noMessagebox">メッセージボックス表示なしフラグ</param>
		public static void Log(string className, string methodName, int logLevel, System.Exception ex, bool noMessagebox = false)
		{
			//ログレベル999だけはFTP専用として設定画面でOFFに出来ないようにする
			if (logLevel == LOG_LEVEL_FTP || FTPFacade.LogInfo().LogOutputLevel <= logLevel)
			{
				// The file and console copy carry the class, method, message and stack trace,
				// while a message box shows only the exception message.
				string msg = ("クラス名[" + className + "]　メソッド名[" + methodName + "]" + "\n") + ex.Message + "\n" + ex.StackTrace;
				if (logLevel == LOG_LEVEL_FTP)
				{
					//直接コントロールにレスポンスを表示する
					OutputControl(ex.Message);
				}
				else
				{
					//ファイル出力、コンソール出力(レベル依存)、メッセージボックス(レベル依存)
					FileWithConsoleWrite(ex.Message, msg, logLevel, noMessagebox);
				}
			}
		}

		/// <summary>
		/// ログを記録する
		/// </summary>
		/// <param name="className">クラス名</param>
		/// <param name="methodName">メソッド名</param>
		/// <param name="logLevel">ログレベル</param>
		/// <param name="msg">出力文字列</param>
		/// <param name="noMessagebox">メッセージボックス表示なしフラグ</param>
		public static void Log(string className, string methodName, int logLevel, string msg, bool noMessagebox = false)
		{
			// Runs before the level check. Any message containing upper-case PASS anywhere is
			// replaced as a whole by the masked line, both on the control and in the file.
			if(Regex.IsMatch(msg, "PASS"))
			{
				msg = ">PASS [*****]";
			}

			//ログレベル999だけはFTP専用として設定画面でOFFに出来ないようにする
			if (logLevel == LOG_LEVEL_FTP || FTPFacade.LogInfo().LogOutputLevel <= logLevel)
			{
				string msg2 = ("クラス名[" + className + "]　メソッド名[" + methodName + "]" + "\n") + msg;
				if(logLevel == LOG_LEVEL_FTP)
				{
					//直接コントロールにレスポンスを表示する
					OutputControl(msg);
				}
				else
				{
					//ファイル出力、コンソール出力(レベル依存)、メッセージボックス(レベル依存)
					FileWithConsoleWrite(msg, msg2, logLevel, noMessagebox);
				}
			}
		}

		/// <summary>
		/// ファイル出力、コンソール出力(レベル依存)、メッセージボックス(レベル依存)。
		/// </summary>
		/// <param name="msgboxMsg">メッセージボックス表示</param>
		/// <param name="msg">コンソールへの表示</param>
		/// <param name="level">メッセージボックス表示を許可するかどうか</param>
		/// <param name="noMessagebox">メッセージボックスなしフラグ</param>
		private static void FileWithConsoleWrite(string msgboxMsg,string msg, int level, bool noMessagebox)
		{
			lock (fileLock)
			{
				setOutputFile();
				if (sWriter != null)
				{
					sWriter.WriteLine(msg);
				}
				if (FTPFacade.LogInfo().IsConsoleWrite)
				{
					Console.WriteLine(msg);
					// A box also needs console output on. For example, an ERROR with noMessagebox
					// false shows one when IsConsoleWrite is true and none when it is false, and
					// INFO never does.
					if (level >= Logger.LOG_LEVEL_WARN && !noMessagebox)
					{
						MessageBox.Show(msgboxMsg);
					}
				}
				closeOutputFile();
			}
		}

		/// <summary>
		/// クラスのメンバである出力先コントロールに出力する
		/// </summary>
		/// <param name="msg">出力文字列</param>
		private static void OutputControl(string msg) {
			if(outputControl != null){
				// Calls from a worker thread are posted to the UI thread with BeginInvoke without
				// waiting, so the file copy below can be written before the text appears.
				if(outputControl.InvokeRequired){
					SetText DG = new SetText(setText);
					outputControl.BeginInvoke(DG, new object[] { msg });
				} else {
					setText(msg);
				}
				if(FTPFacade.LogInfo().IsFTPCommunicationOutput)
				{
					//FTP通信記録がONの場合
					lock (fileLock)
					{
						Logger.setOutputFile();
						if (Logger.sWriter != null)
						{
							Logger.sWriter.WriteLine(msg);
						}
						Logger.closeOutputFile();
					}
				}
			}
		}

		/// <summary>
		/// コントロールに文字列を設定する 
		/// </summary>
		/// <param name="msg">出力文字列</param>
		private static void setText(string msg)
		{
			// In append mode a line is added with CRLF; a TextBox uses AppendText, while other
			// controls rebuild their whole Text. Without append, each message replaces the
			// previous one.
			if (isAppend)
			{
				if (outputControl is TextBox)
				{
					((TextBox)outputControl).AppendText(msg + "\r\n");
				}
				else
				{
					outputControl.Text = outputControl.Text + msg + "\r\n";
				}
			} else {
				outputControl.Text = msg;
			}
		}
		#endregion
	}
}
