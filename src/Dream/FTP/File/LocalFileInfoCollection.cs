namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.File
{
	using System.Collections.Generic;

	/// <summary>
	///  ローカル側ファイル情報のリスト
	/// </summary>
	public class LocalFileInfoCollection : List<LocalFileInfo> { }
}
