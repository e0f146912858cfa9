/*
 * Stores FTP connection and logging settings as named profiles in a Shift-JIS XML file, one
 * FTPParameter element per profile, each with id and name attributes and one child element per
 * setting, all under an FTPParameters root. The class keeps two pieces of static state: xPath, the
 * file location, and parameterInfo, the id and name of the profile currently selected.
 * InitParameter must run first, because it creates parameterInfo and sets xPath, and
 * loadFTPParameter, getHostParameter and getAllParameterInfoList use both without setting
 * defaults. loadFTPParameter copies the selected profile into the FtpInfo and LogInfo objects
 * returned by FTPFacade, and the string-based save methods write those same objects back. The
 * HostParameterInfo overloads and getHostParameter work on a caller-supplied object instead of the
 * facade. The save and remove methods can create the directory and an empty skeleton file on their
 * own.
 */
using System.Windows.Forms;
using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Data;
using AllaDex.Soft.Development.dream_tools.Dream.FTP;
using AllaDex.Soft.Development.dream_tools.Dream.SecurityCrypto;
using AllaDex.Soft.Development.dream_tools.Dream;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.Tools
{
    /// <summary>
    /// システムで使用するパラメータの管理機能
    /// 
    /// 使用する場合はInitParameterメソッドを必ず実行してください
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Id and name of the profile the facade currently holds. loadFTPParameter reads
        /// FtpParameterId from it to choose a row and then writes back the row's id and name. The
        /// string-based _saveXml overwrites it with the id and name just written.
        /// </summary>
        private static ParameterInfo parameterInfo = null;

        /// <summary>
        /// Callers select which profile loadFTPParameter reads by setting FtpParameterId through
        /// this property. The setter can also swap in a new instance, and the getter returns the
        /// live shared object.
        /// </summary>
        public static ParameterInfo ParamInfo
        {
            get { return Parameter.parameterInfo; }
            set { Parameter.parameterInfo = value; }
        }

        #region パラメータ系メソッド

        /// <summary>
        /// Full path of the XML file. It stays null until InitParameter runs, or until a save or
        /// remove method fills in the default.
        /// </summary>
        private static string xPath = null;

        /// <summary>
        /// 初期処理（必ず実行してください）
        /// </summary>
        /// <param name="path">パラメータ用xml格納パス</param>
        public static void InitParameter(string path=null)
        {
            // An existing instance is kept, so a repeated call does not lose a profile id selected
            // before.
            if(parameterInfo == null)
            {
                parameterInfo = new ParameterInfo();
            }

            // The default location is FTPInit.xml in the folder of the executing assembly.
            // CodeBase is a URI, so it goes through Uri.LocalPath to become a file-system path
            // before GetDirectoryName strips the file name.
            if(path == null)
            {
                path = Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath) + @"\FTPInit.xml";
            }

            // The path is stored before the directory check, so later calls use this path even if
            // creating the directory below fails.
            xPath = path;
            //ディレクトリがなかったら作成
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                // If creating the directory fails, the user sees a message box and the method
                // returns, skipping file creation. Reads later in the session will then fail on
                // the missing file.
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + "\nシステムより再度設定してください");
                    return;
                }
            }

            //XMLがなかったら作成
            if (!System.IO.File.Exists(path))
            {
                // Code page 932 is Shift-JIS, which matches the encoding named in the XML
                // declaration written next. The file is created only when it is absent, so
                // existing profiles are never overwritten. It starts as an empty FTPParameters
                // root.
                try
                {
                    // A write failure is only logged, not shown to the user. Execution simply
                    // reaches the end of the method.
                    StreamWriter sw = new StreamWriter(path, false, Encoding.GetEncoding(932));
                    sw.WriteLine(@"<?xml version=""1.0"" encoding=""shift-jis"" standalone=""yes""?>");
                    sw.WriteLine(@"<FTPParameters>");
                    sw.WriteLine(@"</FTPParameters>");
                    sw.Close();
                }
                catch (Exception e)
                {
                    Dream.Log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Dream.Log.Logger.LOG_LEVEL_ERROR, e, false);
                }
            }
        }

        #region 読み込み系メソッド

        /// <summary>
        /// FTPパラメータのXMLファイルを元に今読み込んでいるFtpパラメータを設定する
        /// </summary>
        public static void loadFTPParameter()
        {
            //接続先のXmlの表示
            DataSet xmlData = new DataSet();
            // Throws if xPath is unset or the file is unreadable; nothing here catches it, so the
            // exception reaches the caller. DataSet infers a table named FTPParameter from the
            // repeated elements. That table has a column for each child element seen and one for
            // each of the id and name attributes. An empty root yields no such table, and the
            // facade is left unchanged.
            xmlData.ReadXml(xPath);
            if (xmlData.Tables.Contains("FTPParameter"))
            {
                DataTable fTPParameters = xmlData.Tables["FTPParameter"];
                // Single quotes are doubled so the id can sit inside the quoted literal of the
                // DataTable filter expression. For example, an id of a'b becomes the filter id =
                // 'a''b'. If several rows match, only the first is used.
                DataRow[] fTPRows = fTPParameters.Select("id = '" + parameterInfo.FtpParameterId.Replace("'", "''") + "'");
                DataRow fTPRow = fTPRows.Length > 0 ? fTPRows[0] : null;
                if (fTPRow != null)
                {
                    //サーバのルートディレクトリ
                    string value = "";
                    // Every setting checks for its column first, because the inferred schema only
                    // has columns for elements present somewhere in the file, and indexing a
                    // missing column throws. Empty strings are skipped, so the facade keeps
                    // whatever value it already had for that setting.
                    if (fTPParameters.Columns.Contains("ServerRootDirectory"))
                    {
                        value = fTPRow["ServerRootDirectory"].ToString();
                        if (!value.Equals(""))
                        {
                            // Loading a server root also resets the server working directory to
                            // that root, so work starts at the profile's root.
                            FTPFacade.FtpInfo().ServerRootDirectory = value;
                            FTPFacade.FtpInfo().ServerWorkDirectoryPath = value;
                        }
                    }
                    //ローカルのルートディレクトリ
                    if (fTPParameters.Columns.Contains("LocalRootDirectory"))
                    {
                        value = fTPRow["LocalRootDirectory"].ToString();
                        if (!value.Equals(""))
                        {
                            // Likewise, the local working directory is reset to the loaded local
                            // root.
                            FTPFacade.FtpInfo().LocalRootDirectory = value;
                            FTPFacade.FtpInfo().LocalWorkDirectoryPath = value;
                        }
                    }
                    //ユーザー名
                    if (fTPParameters.Columns.Contains("UserName"))
                    {
                        value = fTPRow["UserName"].ToString();
                        if (!value.Equals(""))
                        {
                            FTPFacade.FtpInfo().UserName = value;
                        }
                    }
                    //パスワード
                    if (fTPParameters.Columns.Contains("Password"))
                    {
                        value = fTPRow["Password"].ToString();
                        if (!value.Equals(""))
                        {
                            // The file holds the password in the form produced by
                            // PasswordEndecode.EncryptString in _saveXml. It is decrypted here
                            // before it reaches the facade.
                            FTPFacade.FtpInfo().Password = PasswordEndecode.DecryptString( value);
                        }
                    }
                    //ホスト名またはドメイン名
                    if (fTPParameters.Columns.Contains("HostNameOrIp"))
                    {
                        value = fTPRow["HostNameOrIp"].ToString();
                        if (!value.Equals(""))
                        {
                            FTPFacade.FtpInfo().HostNameOrIp = value;
                        }
                    }
                    //ポート
                    if (fTPParameters.Columns.Contains("ServerPort"))
                    {
                        value = fTPRow["ServerPort"].ToString();
                        if (!value.Equals(""))
                        {
                            int port = 0;
                            // A value that is not an integer is ignored, and the facade's current
                            // port stays as it was.
                            if (int.TryParse(value, out port))
                            {
                                FTPFacade.FtpInfo().ServerPort = port;
                            }
                        }
                    }
                    //サーバ情報プーリングするか
                    if (fTPParameters.Columns.Contains("IsServerInfoPooling"))
                    {
                        value = fTPRow["IsServerInfoPooling"].ToString();
                        if (!value.Equals(""))
                        {
                            bool bResult = false;
                            // bool.TryParse accepts True or False in any letter case, which
                            // matches the bool.TrueString and bool.FalseString that _saveXml
                            // writes. Any other text leaves the current flag unchanged.
                            if (bool.TryParse(value, out bResult))
                            {
                                FTPFacade.FtpInfo().IsServerInfoPooling = bResult;
                            }
                        }
                    }
                    //ログファイル出力パス
                    if (fTPParameters.Columns.Contains("LogDirectory"))
                    {
                        value = fTPRow["LogDirectory"].ToString();
                        if (!value.Equals(""))
                        {
                            FTPFacade.LogInfo().LogDirectory = value;
                        }
                    }
                    //コンソール出力するかしないか
                    if (fTPParameters.Columns.Contains("IsConsoleWrite"))
                    {
                        value = fTPRow["IsConsoleWrite"].ToString();
                        if (!value.Equals(""))
                        {
                            bool bResult = false;
                            if (bool.TryParse(value, out bResult))
                            {
                                FTPFacade.LogInfo().IsConsoleWrite = bResult;
                            }
                        }
                    }
                    //ログに通信情報出力するかしないか
                    if (fTPParameters.Columns.Contains("IsFTPCommunicationOutput"))
                    {
                        value = fTPRow["IsFTPCommunicationOutput"].ToString();
                        if (!value.Equals(""))
                        {
                            bool bResult = false;
                            if (bool.TryParse(value, out bResult))
                            {
                                FTPFacade.LogInfo().IsFTPCommunicationOutput = bResult;
                            }
                        }
                    }
                    //ログ出力レベル
                    if (fTPParameters.Columns.Contains("LogOutputLevel"))
                    {
                        // The level is parsed as a plain integer, with the same rule: unparsable
                        // text keeps the existing level.
                        value = fTPRow["LogOutputLevel"].ToString();
                        if (!value.Equals(""))
                        {
                            int level = 0;
                            if (int.TryParse(value, out level))
                            {
                                FTPFacade.LogInfo().LogOutputLevel = level;
                            }
                        }
                    }

                    //ホストプロファイルID
                    parameterInfo.FtpParameterId = fTPRow["id"].ToString();
                    //ホストプロファイル名
                    parameterInfo.FtpParameterName = fTPRow["name"].ToString();
                }
            }
            // This is reached only when ReadXml did not throw, since the method has no exception
            // handling.
            xmlData.Dispose();

        }
        #endregion

        #region 保存系メソッド

        /// <summary>
        /// 今読み込んでいるパラメータ設定を現在のパラメータIDで保存する。
        /// </summary>
        public static void saveNowFTPParameter()
        {
            // Writes the facade's current settings under the selected profile's id and name. If
            // that id is empty, _saveFTPParameter treats the call as a new profile.
            _saveFTPParameter(parameterInfo.FtpParameterId, parameterInfo.FtpParameterName);
        }

        /// <summary>
        /// 今読み込んでいるパラメータ設定を新規パラメータ名で保存する
        /// </summary>
        public static void saveNewFTPParameter(string pName)
        {
            // Passing an empty id makes _saveFTPParameter allocate a fresh numeric id. That id and
            // pName then become the selected profile.
            _saveFTPParameter("", pName);
        }

        /// <summary>
        /// ホスト設定情報を新規作成して保存する
        /// </summary>
        /// <param name="info">ホスト設定情報</param>
        public static void saveNewFTPParameter(HostParameterInfo info)
        {
            //パスの何もなかったらプログラムのパスからFTPInint.xmlを返す
            if (xPath == null)
            {
                // Uses the same default as InitParameter, so saving also works when InitParameter
                // was never called.
                xPath = Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath) + @"\FTPInit.xml";
            }

            //ディレクトリがなかったら作成
            if (!Directory.Exists(Path.GetDirectoryName(xPath)))
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(xPath));
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message + "\nシステムより再度設定してください");
                    return;
                }
            }

            //XMLがなかったら作成
            if (!System.IO.File.Exists(xPath))
            {
                try
                {
                    // Writes the same Shift-JIS skeleton as InitParameter. Here a failure is
                    // logged and the save is abandoned.
                    StreamWriter sw = new StreamWriter(xPath, false, Encoding.GetEncoding(932));
                    sw.WriteLine(@"<?xml version=""1.0"" encoding=""shift-jis"" standalone=""yes""?>");
                    sw.WriteLine(@"<FTPParameters>");
                    sw.WriteLine(@"</FTPParameters>");
                    sw.Close();
                }
                catch (Exception e)
                {
                    Dream.Log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Dream.Log.Logger.LOG_LEVEL_ERROR, e, false);
                    return;
                }
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(xPath);
                XmlElement list = doc["FTPParameters"];

                //パラメータIDを作成
                string pId = "0";
                // Finds the highest numeric id among existing profiles, starting from "0". For
                // example, ids 1, 3 and 2 give "3", so the new profile gets "4", and an empty file
                // gives "1". Any child whose id is not numeric, or that has no id attribute,
                // throws here. That error is logged by the outer catch and nothing is saved.
                foreach (XmlNode node in list.ChildNodes)
                {
                    if (int.Parse(pId) < int.Parse(node.Attributes["id"].Value))
                    {
                        pId = node.Attributes["id"].Value;
                    }
                }

                {
                    //ここから新規作成
                    XmlElement para = doc.CreateElement("FTPParameter");
                    // The new id is written into the caller's info object, so the caller can see
                    // which id was assigned. The shared parameterInfo is not changed.
                    info.ParameterInfo.FtpParameterId = (int.Parse(pId) + 1).ToString();
                    _saveXml(ref doc, ref para, ref info);
                    list.AppendChild(para);

                    // Save rewrites the whole file from the in-memory document, so unchanged
                    // profiles are written back too.
                    doc.Save(xPath);
                }

            }
            catch (Exception e)
            {
                Dream.Log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Dream.Log.Logger.LOG_LEVEL_ERROR, e, false);
            }
        }

        /// <summary>
        /// ホスト設定情報を保存する
        /// </summary>
        /// <param name="info">ホスト設定情報</param>
        public static void saveFTPParameter(HostParameterInfo info)
        {
            //パスの何もなかったらプログラムのパスからFTPInint.xmlを返す
            if (xPath == null)
            {
                // Same default path logic as the other save methods.
                xPath = Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath) + @"\FTPInit.xml";
            }

            //ディレクトリがなかったら作成
            if (!Directory.Exists(Path.GetDirectoryName(xPath)))
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(xPath));
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message + "\nシステムより再度設定してください");
                    return;
                }
            }

            //XMLがなかったら作成
            if (!System.IO.File.Exists(xPath))
            {
                try
                {
                    // The skeleton is created only when the file is absent, so an update to a
                    // missing file ends up as the file's first profile.
                    StreamWriter sw = new StreamWriter(xPath, false, Encoding.GetEncoding(932));
                    sw.WriteLine(@"<?xml version=""1.0"" encoding=""shift-jis"" standalone=""yes""?>");
                    sw.WriteLine(@"<FTPParameters>");
                    sw.WriteLine(@"</FTPParameters>");
                    sw.Close();
                }
                catch (Exception e)
                {
                    Dream.Log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Dream.Log.Logger.LOG_LEVEL_ERROR, e, false);
                    return;
                }
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(xPath);
                XmlElement list = doc["FTPParameters"];

                bool bExists = false;
                foreach (XmlNode node in list.ChildNodes)
                {
                    // Profiles are matched by exact string comparison of the id attribute with
                    // info's id. The first match is updated in place. setXml rewrites its setting
                    // elements and leaves any other child elements alone.
                    if (node.Attributes["id"].Value.Equals(info.ParameterInfo.FtpParameterId))
                    {
                        XmlElement para = (XmlElement)node;
                        _saveXml(ref doc, ref para, ref info);
                        //もし一致した場合
                        bExists = true;
                        break;
                    }
                }

                {
                    //IDが見つからなかったら新規作成
                    if (!bExists)
                    {
                        // With no matching id, the profile is appended under info's own id as
                        // given; no new id is allocated here, unlike in saveNewFTPParameter.
                        XmlElement para = doc.CreateElement("FTPParameter");
                        _saveXml(ref doc, ref para, ref info);
                        list.AppendChild(para);
                    }

                    // Runs for both the update and the append branch, so every successful call
                    // rewrites the file.
                    doc.Save(xPath);
                }

            }
            catch (Exception e)
            {
                Dream.Log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Dream.Log.Logger.LOG_LEVEL_ERROR, e, false);
            }
        }

        /// <summary>
        /// ホスト設定情報を保存する
        /// </summary>
        /// <param name="pId">パラメータID</param>
        private static void _saveFTPParameter(string pId, string pName)
        {
            //パスの何もなかったらプログラムのパスからFTPInint.xmlを返す
            if (xPath == null)
            {
                // The string-based save path shares the same defaulting, so saveNowFTPParameter
                // and saveNewFTPParameter work without InitParameter.
                xPath = Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath) + @"\FTPInit.xml";
            }

            //ディレクトリがなかったら作成
            if (!Directory.Exists(Path.GetDirectoryName(xPath)))
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(xPath));
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message + "\nシステムより再度設定してください");
                    return;
                }
            }

            //XMLがなかったら作成
            if (!System.IO.File.Exists(xPath))
            {
                try
                {
                    // A skeleton file is created if missing, so a new profile can be added to a
                    // brand-new file.
                    StreamWriter sw = new StreamWriter(xPath, false, Encoding.GetEncoding(932));
                    sw.WriteLine(@"<?xml version=""1.0"" encoding=""shift-jis"" standalone=""yes""?>");
                    sw.WriteLine(@"<FTPParameters>");
                    sw.WriteLine(@"</FTPParameters>");
                    sw.Close();
                }
                catch (Exception e)
                {
                    Dream.Log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Dream.Log.Logger.LOG_LEVEL_ERROR, e, false);
                    return;
                }
            }

            //パラメータをとりあえず保存
            try
            {
                // Load and Save errors, and non-numeric ids, are all caught at the end and logged.
                // In that case the file is not written.
                XmlDocument doc = new XmlDocument();
                doc.Load(xPath);
                XmlElement list = doc["FTPParameters"];

                //もしIDが空だったら新規作成
                if (pId.Equals(""))
                {
                    //パラメータIDを作成
                    string id = "1";

                    //順次数値を取ってくる
                    foreach (XmlNode node in list.ChildNodes)
                    {
                        // Unlike the HostParameterInfo overload, this scan starts from "1". An
                        // empty file therefore yields id "2", while ids 1 and 5 yield "6".
                        if (int.Parse(id) < int.Parse(node.Attributes["id"].Value))
                        {
                            id = node.Attributes["id"].Value;
                        }
                    }

                    //ここから新規作成
                    XmlElement para = doc.CreateElement("FTPParameter");
                    // pId is replaced by the new id and passed by ref. _saveXml then stores it
                    // into parameterInfo, which makes the new profile the selected one.
                    pId = (int.Parse(id) + 1).ToString();
                    _saveXml(ref doc, ref para, ref pId, ref pName);
                    list.AppendChild(para);

                }
                else
                {
                    // With a non-empty id, an existing profile with that id is overwritten in
                    // place.
                    bool bExists = false;
                    foreach (XmlNode node in list.ChildNodes)
                    {
                        if (node.Attributes["id"].Value.Equals(pId))
                        {
                            XmlElement para = (XmlElement)node;
                            _saveXml(ref doc, ref para, ref pId, ref pName);
                            //もし一致した場合
                            bExists = true;
                            break;
                        }
                    }

                    //IDが見つからなかったら新規作成
                    if (!bExists)
                    {
                        // If the id is not in the file, the profile is appended under that same id
                        // instead of a newly computed one.
                        XmlElement para = doc.CreateElement("FTPParameter");
                        _saveXml(ref doc, ref para, ref pId, ref pName);
                        list.AppendChild(para);
                    }
                }

                // One Save covers all three branches: new id, in-place update and append.
                doc.Save(xPath);

            }
            catch (Exception e)
            {
                Dream.Log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Dream.Log.Logger.LOG_LEVEL_ERROR, e, false);
            }
        }

        /// <summary>
        /// Xmlに書き込むメソッド
        /// </summary>
        /// <param name="doc">XmlのDocumentオブジェクト</param>
        /// <param name="para">パラメータのエレメント</param>
        private static void _saveXml(ref XmlDocument doc, ref XmlElement para ,ref string pId ,ref string pName)
        {
            // All values come from the shared FTPFacade objects, not from a parameter, so they
            // reflect whatever loadFTPParameter or other code last set. Numbers are written with
            // ToString and flags as bool.TrueString or bool.FalseString, which are the forms
            // loadFTPParameter parses back.
            setXml(ref doc, ref para, "ServerRootDirectory", FTPFacade.FtpInfo().ServerRootDirectory);
            setXml(ref doc, ref para, "LocalRootDirectory", FTPFacade.FtpInfo().LocalRootDirectory);
            setXml(ref doc, ref para, "UserName", FTPFacade.FtpInfo().UserName);
            // The password is encrypted before it is stored, and loadFTPParameter and
            // getHostParameter decrypt it when reading.
            setXml(ref doc, ref para, "Password", PasswordEndecode.EncryptString(FTPFacade.FtpInfo().Password));
            setXml(ref doc, ref para, "HostNameOrIp", FTPFacade.FtpInfo().HostNameOrIp);
            setXml(ref doc, ref para, "ServerPort", FTPFacade.FtpInfo().ServerPort.ToString());
            setXml(ref doc, ref para, "IsServerInfoPooling", FTPFacade.FtpInfo().IsServerInfoPooling ? bool.TrueString : bool.FalseString);
            setXml(ref doc, ref para, "LogDirectory", FTPFacade.LogInfo().LogDirectory);
            setXml(ref doc, ref para, "IsConsoleWrite", FTPFacade.LogInfo().IsConsoleWrite ? bool.TrueString : bool.FalseString);
            setXml(ref doc, ref para, "IsFTPCommunicationOutput", FTPFacade.LogInfo().IsFTPCommunicationOutput ? bool.TrueString : bool.FalseString);
            setXml(ref doc, ref para, "LogOutputLevel", FTPFacade.LogInfo().LogOutputLevel.ToString());
            // SetAttribute either adds or replaces the id and name attributes on both new and
            // existing elements.
            para.SetAttribute("id", pId);
            para.SetAttribute("name", pName);
            //パラメータIDとパラメータ名を更新
            parameterInfo.FtpParameterId = pId;
            parameterInfo.FtpParameterName = pName;
        }

        /// <summary>
        /// Xmlに書き込むメソッド
        /// </summary>
        /// <param name="doc">XmlのDocumentオブジェクト</param>
        /// <param name="para">パラメータのエレメント</param>
        private static void _saveXml(ref XmlDocument doc, ref XmlElement para, ref HostParameterInfo info)
        {
            // Writes the same elements in the same order as the facade overload, but from info.
            // The shared parameterInfo and facade objects are left untouched.
            setXml(ref doc, ref para, "ServerRootDirectory", info.FtpInfo.ServerRootDirectory);
            setXml(ref doc, ref para, "LocalRootDirectory", info.FtpInfo.LocalRootDirectory);
            setXml(ref doc, ref para, "UserName", info.FtpInfo.UserName);
            setXml(ref doc, ref para, "Password", PasswordEndecode.EncryptString(info.FtpInfo.Password));
            setXml(ref doc, ref para, "HostNameOrIp", info.FtpInfo.HostNameOrIp);
            setXml(ref doc, ref para, "ServerPort",  info.FtpInfo.ServerPort.ToString());
            setXml(ref doc, ref para, "IsServerInfoPooling", info.FtpInfo.IsServerInfoPooling ? bool.TrueString : bool.FalseString);
            setXml(ref doc, ref para, "LogDirectory", info.LogInfo.LogDirectory);
            setXml(ref doc, ref para, "IsConsoleWrite", info.LogInfo.IsConsoleWrite ? bool.TrueString : bool.FalseString);
            setXml(ref doc, ref para, "IsFTPCommunicationOutput", info.LogInfo.IsFTPCommunicationOutput ? bool.TrueString : bool.FalseString);
            setXml(ref doc, ref para, "LogOutputLevel", info.LogInfo.LogOutputLevel.ToString());
            // Id and name come from info, so callers must have set FtpParameterId first.
            // saveNewFTPParameter does this by assigning the next free id before calling here.
            para.SetAttribute("id", info.ParameterInfo.FtpParameterId);
            para.SetAttribute("name", info.ParameterInfo.FtpParameterName);
        }

        /// <summary>
        /// Xmlオブジェクトに値を設定する
        /// </summary>
        private static void setXml(ref XmlDocument doc, ref XmlElement table, string col, string val)
        {
            // The indexer returns the first child element with this name, or null if there is
            // none.
            XmlElement rtnElm = table[col];
            if (rtnElm != null)
            {
                // RemoveAll clears both the children and the attributes of the existing element,
                // so it ends up holding only the new text. Any earlier duplicates with the same
                // name stay as they are.
                rtnElm.RemoveAll();
                rtnElm.AppendChild(doc.CreateTextNode(val));
            }
            else
            {
                //存在しない場合は作成する
                XmlElement elm = doc.CreateElement(col);
                // A setting missing from the file is added as a new element at the end of the
                // profile, so element order follows the order in which settings were first
                // written.
                elm.AppendChild(doc.CreateTextNode(val));
                table.AppendChild(elm);
            }
        }
        #endregion

        #region 削除系メソッド

        /// <summary>
        /// パラメータ情報を削除するメソッド
        /// </summary>
        /// <param name="pId">パラメータID</param>
        /// <returns>true:成功、false：失敗</returns>
        public static bool RemoveParameterInfo(string pId)
        {
            //パスの何もなかったらプログラムのパスからFTPInint.xmlを返す
            if (xPath == null)
            {
                // Removal uses the same defaulting and file creation, so the file exists
                // afterwards even when there was nothing to delete.
                xPath = Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath) + @"\FTPInit.xml";
            }

            //ディレクトリがなかったら作成
            if (!Directory.Exists(Path.GetDirectoryName(xPath)))
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(xPath));
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message + "\nシステムより再度設定してください");
                    // The method returns false if creating the directory or the skeleton file
                    // fails.
                    return false;
                }
            }

            //XMLがなかったら作成
            if (!System.IO.File.Exists(xPath))
            {
                try
                {
                    StreamWriter sw = new StreamWriter(xPath, false, Encoding.GetEncoding(932));
                    sw.WriteLine(@"<?xml version=""1.0"" encoding=""shift-jis"" standalone=""yes""?>");
                    sw.WriteLine(@"<FTPParameters>");
                    sw.WriteLine(@"</FTPParameters>");
                    sw.Close();
                }
                catch (Exception e)
                {
                    Dream.Log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Dream.Log.Logger.LOG_LEVEL_ERROR, e, false);
                    return false;
                }
            }

            //パラメータを削除
            try
            {
                // Any error loading, scanning or saving is caught below, and the method then
                // returns false.
                XmlDocument doc = new XmlDocument();
                doc.Load(xPath);
                XmlElement list = doc["FTPParameters"];

                //もしIDを見つけたら削除
                foreach (XmlNode node in list.ChildNodes)
                {
                    //もし一致した場合
                    if (node.Attributes["id"].Value.Equals(pId))
                    {
                        XmlElement para = (XmlElement)node;
                        list.RemoveChild(para);
                        break;
                    }
                }

                // The file is saved even when no id matched.
                doc.Save(xPath);

            }
            catch (Exception e)
            {
                Dream.Log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Dream.Log.Logger.LOG_LEVEL_ERROR, e, false);
                return false;
            }

            // Returns true whenever no exception occurred, including when no profile had the given
            // id.
            return true;
        }

        #endregion

        #region 取得系メソッド

        /// <summary>
        /// 指定パラメータのホスト設定情報を取得する
        /// </summary>
        /// <param name="pId">パラメータID</param>
        /// <returns>ホスト設定情報</returns>
        public static HostParameterInfo getHostParameter(string pId)
        {
            // Fresh objects are built for every call, so the facade and the shared parameterInfo
            // are never changed here. If the table or the id is missing, these default objects are
            // returned, with an empty ParameterInfo.
            HostParameterInfo rtnInfo = new HostParameterInfo();
            FTPInfo info = new FTPInfo();
            Dream.Log.LogInfo logInfo = new Dream.Log.LogInfo();
            ParameterInfo pInfo = new ParameterInfo();

            //接続先のXmlの表示
            DataSet xmlData = new DataSet();
            // Unlike the save methods, this does not default xPath and catches nothing. An unset
            // path or an unreadable file throws to the caller.
            xmlData.ReadXml(xPath);
            if (xmlData.Tables.Contains("FTPParameter"))
            {
                DataTable fTPParameters = xmlData.Tables["FTPParameter"];
                // The same quote doubling as in loadFTPParameter, applied to the requested id.
                DataRow[] fTPRows = fTPParameters.Select("id = '" + pId.Replace("'", "''") + "'");
                DataRow fTPRow = fTPRows.Length > 0 ? fTPRows[0] : null;
                if (fTPRow != null)
                {
                    string value = "";
                    //サーバのルートディレクトリ
                    if (fTPParameters.Columns.Contains("ServerRootDirectory"))
                    {
                        value = fTPRow["ServerRootDirectory"].ToString();
                        // Only the root directories are copied. The working directory paths are
                        // not set here, whereas loadFTPParameter sets them.
                        if (!value.Equals(""))
                        {
                            info.ServerRootDirectory = value;
                        }
                    }
                    //ローカルのルートディレクトリ
                    if (fTPParameters.Columns.Contains("LocalRootDirectory"))
                    {
                        value = fTPRow["LocalRootDirectory"].ToString();
                        if (!value.Equals(""))
                        {
                            info.LocalRootDirectory = value;
                        }
                    }
                    //ユーザー名
                    if (fTPParameters.Columns.Contains("UserName"))
                    {
                        value = fTPRow["UserName"].ToString();
                        if (!value.Equals(""))
                        {
                            info.UserName = value;
                        }
                    }
                    //パスワード
                    if (fTPParameters.Columns.Contains("Password"))
                    {
                        value = fTPRow["Password"].ToString();
                        if (!value.Equals(""))
                        {
                            // The stored text is decrypted so that the returned object holds the
                            // plain password.
                            info.Password = PasswordEndecode.DecryptString(value);
                        }
                    }
                    //ホスト名またはドメイン名
                    if (fTPParameters.Columns.Contains("HostNameOrIp"))
                    {
                        value = fTPRow["HostNameOrIp"].ToString();
                        if (!value.Equals(""))
                        {
                            info.HostNameOrIp = value;
                        }
                    }
                    //ポート
                    if (fTPParameters.Columns.Contains("ServerPort"))
                    {
                        value = fTPRow["ServerPort"].ToString();
                        if (!value.Equals(""))
                        {
                            int port = 0;
                            // Unparsable port text leaves FTPInfo's default port in place.
                            if (int.TryParse(value, out port))
                            {
                                info.ServerPort = port;
                            }
                        }
                    }
                    //サーバ情報プーリングするか
                    if (fTPParameters.Columns.Contains("IsServerInfoPooling"))
                    {
                        value = fTPRow["IsServerInfoPooling"].ToString();
                        if (!value.Equals(""))
                        {
                            bool bResult = false;
                            // Flags fall back to the defaults of a newly constructed object
                            // whenever the text is empty or not True or False.
                            if (bool.TryParse(value, out bResult))
                            {
                                info.IsServerInfoPooling = bResult;
                            }
                        }
                    }
                    //ログファイル出力パス
                    if (fTPParameters.Columns.Contains("LogDirectory"))
                    {
                        value = fTPRow["LogDirectory"].ToString();
                        if (!value.Equals(""))
                        {
                            logInfo.LogDirectory = value;
                        }
                    }
                    //コンソール出力するかしないか
                    if (fTPParameters.Columns.Contains("IsConsoleWrite"))
                    {
                        value = fTPRow["IsConsoleWrite"].ToString();
                        if (!value.Equals(""))
                        {
                            bool bResult = false;
                            if (bool.TryParse(value, out bResult))
                            {
                                logInfo.IsConsoleWrite = bResult;
                            }
                        }
                    }
                    //ログに通信情報出力するかしないか
                    if (fTPParameters.Columns.Contains("IsFTPCommunicationOutput"))
                    {
                        value = fTPRow["IsFTPCommunicationOutput"].ToString();
                        if (!value.Equals(""))
                        {
                            bool bResult = false;
                            if (bool.TryParse(value, out bResult))
                            {
                                logInfo.IsFTPCommunicationOutput = bResult;
                            }
                        }
                    }
                    //ログ出力レベル
                    if (fTPParameters.Columns.Contains("LogOutputLevel"))
                    {
                        value = fTPRow["LogOutputLevel"].ToString();
                        if (!value.Equals(""))
                        {
                            int level = 0;
                            // A non-numeric level leaves the LogInfo default in place.
                            if (int.TryParse(value, out level))
                            {
                                logInfo.LogOutputLevel = level;
                            }
                        }
                    }

                    //ホストプロファイルID
                    pInfo.FtpParameterId = fTPRow["id"].ToString();
                    //ホストプロファイル名
                    pInfo.FtpParameterName = fTPRow["name"].ToString();
                }
            }
            // The DataSet is no longer needed, because all values have already been copied into
            // the new objects.
            xmlData.Dispose();

            // All three parts are attached even when no row matched, so callers always get
            // non-null FtpInfo, LogInfo and ParameterInfo.
            rtnInfo.FtpInfo = info;
            rtnInfo.LogInfo = logInfo;
            rtnInfo.ParameterInfo = pInfo;

            return rtnInfo;
        }

        /// <summary>
        /// すべてのパラメータ情報を取得する
        /// </summary>
        /// <returns>パラメータ情報コレクション</returns>
        public static ParameterInfoCollection getAllParameterInfoList()
        {
            // Only ids and names are collected here; settings are not parsed.
            ParameterInfoCollection rtnList = new ParameterInfoCollection();

            try
            {
                XmlDocument doc = new XmlDocument();
                // Any exception while loading or reading the file is caught below and ends in an
                // empty collection.
                doc.Load(xPath);
                XmlElement list = doc["FTPParameters"];

                foreach (XmlNode node in list.ChildNodes)
                {
                    ParameterInfo pInfo = new ParameterInfo();
                    // Every child must carry both the id and the name attribute. A missing one
                    // throws, and that discards the whole list.
                    pInfo.FtpParameterId = node.Attributes["id"].Value;
                    pInfo.FtpParameterName = node.Attributes["name"].Value;
                    rtnList.Add(pInfo);
                }

            }
            catch (Exception e)
            {
                Dream.Log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, Dream.Log.Logger.LOG_LEVEL_ERROR, e, false);
                // The partly filled list is replaced, so callers receive either every profile or
                // none.
                rtnList = new ParameterInfoCollection();
            }

            // Entries follow the order of the elements in the file, which for appended profiles is
            // the order in which they were created.
            return rtnList;

        }
        #endregion

        #endregion



    }
}
