/*
 * Exercises host profiles stored in an FTPInit.xml inside a per-test temp folder: creating,
 * overwriting, listing, reading, loading into FTPFacade and removing them, plus the password
 * encryption round trip. The constructor puts known connection and log settings into the static
 * facade. The profile test expects exactly those values, including the non-ASCII password, to come
 * back from the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

using AllaDex.Soft.Development.dream_tools.Dream.FTP;
using AllaDex.Soft.Development.dream_tools.Dream.FTP.Tools;
using AllaDex.Soft.Development.dream_tools.Dream.Log;
using AllaDex.Soft.Development.dream_tools.Dream.SecurityCrypto;

namespace AllaDex.Soft.Development.dream_tools.Tests
{
    /// <summary>
    /// ホストプロファイル(FTPInit.xml)とパスワード暗号化のテスト
    /// </summary>
    public class ParameterTests : IDisposable
    {
        private readonly string dir = FtpServer.NewTempDir();
        private readonly string xml;

        public ParameterTests()
        {
            xml = Path.Combine(dir, "FTPInit.xml");
            FTPInfo info = new FTPInfo();
            info.HostNameOrIp = "ftp.example.test";
            info.ServerPort = 2121;
            info.UserName = "user1";
            // A non-ASCII password checks that encryption and decryption keep multi-byte text
            // intact.
            info.Password = "秘密pass";
            FTPFacade.FtpInfo(info);
            LogInfo log = new LogInfo();
            log.IsConsoleWrite = false;
            log.LogDirectory = dir;
            log.LogOutputLevel = Logger.LOG_LEVEL_FATAL;
            FTPFacade.LogInfo(log);
        }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Builds a profile from values alone; an empty id leaves saveNewFTPParameter to assign
        /// one.
        /// </summary>
        private static HostParameterInfo Host(string id, string name, string user)
        {
            HostParameterInfo info = new HostParameterInfo();
            info.ParameterInfo.FtpParameterId = id;
            info.ParameterInfo.FtpParameterName = name;
            info.FtpInfo.UserName = user;
            info.FtpInfo.Password = "pw";
            info.FtpInfo.HostNameOrIp = "host2";
            return info;
        }

        [Fact]
        public void ProfilesSaveListReadLoadRemove()
        {
            // Initializing writes a root FTPParameters element that holds no profiles.
            Parameter.InitParameter(xml);
            XmlDocument doc = new XmlDocument();
            doc.Load(xml);
            Assert.Equal(0, doc["FTPParameters"].ChildNodes.Count);

            // Saves the facade's current settings as a new profile and sets ParamInfo to its id.
            // The stored password must be neither empty nor the plain text, while getHostParameter
            // hands it back decrypted.
            Parameter.saveNewFTPParameter("first");
            string id = Parameter.ParamInfo.FtpParameterId;
            doc.Load(xml);
            string stored = doc["FTPParameters"]["FTPParameter"]["Password"].InnerText;
            Assert.NotEqual("", stored);
            Assert.NotEqual("秘密pass", stored);

            HostParameterInfo read = Parameter.getHostParameter(id);
            Assert.Equal("ftp.example.test", read.FtpInfo.HostNameOrIp);
            Assert.Equal(2121, read.FtpInfo.ServerPort);
            Assert.Equal("user1", read.FtpInfo.UserName);
            Assert.Equal("秘密pass", read.FtpInfo.Password);
            Assert.Equal(dir, read.LogInfo.LogDirectory);
            Assert.False(read.LogInfo.IsConsoleWrite);
            Assert.Equal(Logger.LOG_LEVEL_FATAL, read.LogInfo.LogOutputLevel);

            //現在のプロファイルをそのIDで上書きする
            FTPFacade.FtpInfo().UserName = "user2";
            // ParamInfo still holds the id from the first save, so the user name changed just
            // above replaces the old one in that same profile.
            Parameter.saveNowFTPParameter();
            Assert.Equal("user2", Parameter.getHostParameter(id).FtpInfo.UserName);

            //情報から新規作成と更新
            Parameter.saveNewFTPParameter(Host("", "second", "user3"));
            // The new id is generated by the code, so it is looked up by profile name.
            string id2 = Parameter.getAllParameterInfoList().Single(p => p.FtpParameterName == "second").FtpParameterId;
            Parameter.saveFTPParameter(Host(id2, "second", "user4"));
            Assert.Equal("user4", Parameter.getHostParameter(id2).FtpInfo.UserName);
            // Profiles are listed in the order they were saved.
            Assert.Equal(new[] { id + ":first", id2 + ":second" },
                         Parameter.getAllParameterInfoList().Select(p => p.FtpParameterId + ":" + p.FtpParameterName));

            //プロファイルを読み込んでFTPFacadeに設定する
            FTPFacade.FtpInfo(new FTPInfo());
            Parameter.ParamInfo.FtpParameterId = id;
            // Copies the profile chosen by ParamInfo's id into the facade and fills in ParamInfo's
            // name. The server work directory comes back as "/" although the test never set it.
            Parameter.loadFTPParameter();
            Assert.Equal("user2", FTPFacade.FtpInfo().UserName);
            Assert.Equal("秘密pass", FTPFacade.FtpInfo().Password);
            Assert.Equal(2121, FTPFacade.FtpInfo().ServerPort);
            Assert.Equal("/", FTPFacade.FtpInfo().ServerWorkDirectoryPath);
            Assert.Equal("first", Parameter.ParamInfo.FtpParameterName);

            // Removal reports true and leaves only the second profile.
            Assert.True(Parameter.RemoveParameterInfo(id));
            Assert.Equal(new[] { id2 }, Parameter.getAllParameterInfoList().Select(p => p.FtpParameterId));
        }

        [Fact]
        public void EncryptThenDecryptGivesTextBack()
        {
            string encrypted = PasswordEndecode.EncryptString("パスワードp@ss");
            // The ciphertext must differ from the input, and decrypting it restores the input.
            Assert.NotEqual("パスワードp@ss", encrypted);
            Assert.Equal("パスワードp@ss", PasswordEndecode.DecryptString(encrypted));
        }
    }
}
