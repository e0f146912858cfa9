/*
 * Holds the settings that Logger reads through FTPFacade.LogInfo() on each log call.
 */
namespace AllaDex.Soft.Development.dream_tools.Dream.Log
{
	/// <summary>
	/// ログ情報
	/// </summary>
	public class LogInfo
	{
		#region メンバ
		private string logDirectory;
		private bool isConsoleWrite = true;
		private bool isFTPCommunicationOutput;
		/// <summary>
		/// With the defaults, levels below LOG_LEVEL_ERROR (3) are dropped, console output and
		/// warning boxes are on, FTP traffic is not written to file, and the null directory turns
		/// file output off.
		/// </summary>
		private int logOutputLevel = Logger.LOG_LEVEL_ERROR;
		#endregion

		#region プロパティ
		/// <summary>
		/// ログ出力ディレクトリ
		/// </summary>
		public string LogDirectory
		{
			get { return logDirectory; }
			set { logDirectory = value; }
		}
		/// <summary>
		/// コンソールに書き込むかどうか
		/// </summary>
		public bool IsConsoleWrite
		{
			get { return isConsoleWrite; }
			set { isConsoleWrite = value; }
		}
		/// <summary>
		/// FTP通信に関するやり取りを記録するかどうか
		/// </summary>
		public bool IsFTPCommunicationOutput
		{
			get { return isFTPCommunicationOutput; }
			set { isFTPCommunicationOutput = value; }
		}
		/// <summary>
		/// ログの出力レベル
		/// </summary>
		public int LogOutputLevel {
			get { return logOutputLevel; }
			set { logOutputLevel = value; }
		}
		#endregion
	}
}
