using System.Collections.Generic;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.Tools
{
    /// <summary>
    /// パラメータオブジェクトのコレクションです。
    /// </summary>
    public class ParameterInfoCollection : List<ParameterInfo>
    {

    }
}
