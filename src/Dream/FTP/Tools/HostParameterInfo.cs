/*
 * Groups three sections of the FTP configuration INI file into one holder: FTP connection, log and
 * parameter settings. The constructor fills each section with a new default instance, so all three
 * properties are non-null right after construction. Each setter replaces a whole section object
 * with the given reference.
 */
using AllaDex.Soft.Development.dream_tools.Dream.Log;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.Tools
{
    /// <summary>
    /// FTPConfigINIファイルのパラメータを記持しておくクラス
    /// </summary>
    public class HostParameterInfo
    {
        /// <summary>
        /// FTPConfigINIファイルのFTPセクションを記持しておくクラス
        /// </summary>
        private FTPInfo ftpInfo;

        /// <summary>
        /// FTPConfigINIファイルのFTPセクションを記持しておくクラス
        /// </summary>
        public FTPInfo FtpInfo
        {
            get
            {
                return ftpInfo;
            }
            set
            {
                // The reference is stored as is, without a null check, so assigning null here
                // makes later reads of FtpInfo return null.
                ftpInfo = value;
            }
        }

        /// <summary>
        /// FTPConfigINIファイルのLogセクションを記持しておくクラス
        /// </summary>
        private LogInfo logInfo;

        /// <summary>
        /// FTPConfigINIファイルのLogセクションを記持しておくクラス
        /// </summary>
        public LogInfo LogInfo
        {
            get
            {
                return logInfo;
            }
            set
            {
                logInfo = value;
            }
        }

        /// <summary>
        /// FTPConfigINIファイルのParameterセクションを記持しておくクラス
        /// </summary>
        private ParameterInfo parameterInfo;

        /// <summary>
        /// FTPConfigINIファイルのParameterセクションを記持しておくクラス
        /// </summary>
        public ParameterInfo ParameterInfo
        {
            get
            {
                return parameterInfo;
            }
            set
            {
                parameterInfo = value;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public HostParameterInfo()
        {
            // Creating all three sections up front lets callers read or fill a section's members
            // without first checking it for null.
            this.ftpInfo = new FTPInfo();
            this.logInfo = new LogInfo();
            this.parameterInfo = new ParameterInfo();
        }
    }
}
