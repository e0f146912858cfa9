using System.Collections.Generic;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.File
{
    /// <summary>
    /// サーバーのServerFileInfo型のコレクションクラス
    /// </summary>
    public class ServerFileInfoCollection : List<ServerFileInfo>
    {
        #region コンストラクタ

        /// <summary>
        /// 初期化
        /// </summary>
        public ServerFileInfoCollection()
        {
        }

        #endregion コンストラクタ
    }
}
