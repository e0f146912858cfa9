/*
 * Carries the FTP connection and directory settings as plain fields behind get/set properties.
 * Defaults are "/" for the server root, the current user's desktop for the local root, port 21, a
 * timeout of 10000 and data type 1; the host, credentials, work paths and both flags start null or
 * false. Setters store values as given, with no checks. FrmFolderTools reads the shared instance
 * through FTPFacade.FtpInfo() and builds its local and server paths from the two work directory
 * properties.
 */
using System;


namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{

    /// <summary>
    /// 設定クラスのもとになるクラスFTP設定情報の密輸としての役割も果たす
    /// 設定ファイルの値を上げるのが遅いので、ある程度の設定情報チェッカーとしての仕事も兼ねる
    /// お宝へのパスが変わった時とかに使うかも
    /// </summary>
    public class FTPInfo
    {
        private String hostNameOrIp; //FQDNまたはIP

        private String serverRootDirectory = "/"; //お宝直下へのパス　
        /// <summary>
        /// Resolved once, when the instance is constructed, so a later change to the desktop
        /// location is not picked up by an existing instance.
        /// </summary>
        private String localRootDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop); //サーバデータを置くローカル上のルートディレクトリ
        /// <summary>
        /// FrmFolderTools passes this with a typed name to Tools.Utility.serverPathConvert to build
        /// the targets for server-side create and rename.
        /// </summary>
        private String serverWorkDirectoryPath; //ツールからはtakara_rootからの相対パスで設定してもらう    
        /// <summary>
        /// FrmFolderTools joins this, a backslash and a name to get local paths; it stays null
        /// until assigned.
        /// </summary>
        private String localWorkDirectoryPath; //上に同じ

        private String userName; // ユーザ名
        private String password; // パスワード


        private int serverPort = 21; //FTPのポート
        /// <summary>
        /// Only stored here; nothing in this class uses it or checks its range.
        /// </summary>
        private int timeSpan = 10000; //FTPの通信タイムアウト
        private int dataType = 1; //FTPのデータの送信形式デフォルトがバイナリ

        //画面起動時、validationChackで上がってくる小ディレクトリ配下のデータをすべて取得すればミラーリング可能
        //ファイル単位での反映ができるので、大量のデータをミラーリングする場合はこっち
        private Boolean isMirroring; 


        //Takaraディレクトリ配下の情報がかなり多い場合は取得しないように
        //validationChackでのセグメントをもって判断
        private Boolean isServerInfoPooling; 




        //FTPサーバのネットワーク上の位置　FQDN or IP
        public String HostNameOrIp
        {
            get { return hostNameOrIp; }
            set { hostNameOrIp = value; }
        }

        //サーバのお宝へのルートディレクトリ　UNIXベースのパス（"/リモートルート/お宝"のようにドライブレターを必要とする場合は　間にURLエンコードの文字を挟む
        public String ServerRootDirectory
        {
            get { return serverRootDirectory; }
            set { serverRootDirectory = value; }
        }

        //ローカルの作業ディレクトリ移動ボタンのジャンピングポイント　お宝の作業ディレクトリ
        public String LocalRootDirectory
        {
            get { return localRootDirectory; }
            set { localRootDirectory = value; }
        }

        //サーバ上の作業ディレクトリ 移動ボタンのジャンピングポイント　お宝を除いた　お宝配下の作業ディレクトリ
        public String ServerWorkDirectoryPath
        {
            get { return serverWorkDirectoryPath; }
            set { serverWorkDirectoryPath = value; }
        }

        //ローカルの作業ディレクトリ 移動ボタンのジャンピングポイント　お宝を除いた　お宝配下の作業ディレクトリ
        public String LocalWorkDirectoryPath
        {
            get { return localWorkDirectoryPath; }
            set { localWorkDirectoryPath = value; }
        }

        public String UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
            }

        }


        public String Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }

        }

        public int ServerPort
        {
            get
            {
                return serverPort;
            }

            set
            {
                serverPort = value;
            }
        }

        public Boolean IsMirroring
        {
            get { return isMirroring; }
            set { isMirroring = value; }
        }

        public int TimeSpan
        {
            get { return timeSpan; }
            set { timeSpan = value; }
        }

        public Boolean IsServerInfoPooling
        {
            get { return isServerInfoPooling; }
            set { isServerInfoPooling = value; }
        }

        /// <summary>
        /// FTPのデータ伝送形式
        /// </summary>
        public Int32 DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }





    }

}
