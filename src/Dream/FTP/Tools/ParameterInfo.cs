/*
 * Holds one parameter as an id string and a name string, both freely settable with no checks;
 * instances are grouped by ParameterInfoCollection, which adds nothing to List of ParameterInfo.
 */
namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.Tools
{
    /// <summary>
    /// パラメータ情報クラスです。
    /// </summary>
    /// <remarks>FTPParameterMaster</remarks>
    public class ParameterInfo
    {
        private string ftpParameterId;
        private string ftpParameterName;

        public string FtpParameterId
        {
            get
            {
                return ftpParameterId;
            }
            set
            {
                ftpParameterId = value;
            }
        }
        public string FtpParameterName
        {
            get
            {
                return ftpParameterName;
            }
            set
            {
                ftpParameterName = value;
            }
        }
    }
}
