/*
 * Bundles the two inputs an upload needs into one object: the local files to send and the
 * directory paths to create. Both properties are plain get/set wrappers over their fields, start
 * out null and store the given reference as is, so the caller creates and fills the lists.
 */
using System.Collections.Generic;
using System.IO;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP.File
{
    /// <summary>
    /// アップロード処理に受け渡す
    /// </summary>
    public class UploadDirectoriesFilesCollection
    {
        #region プロパティ

        /// <summary>送信ファイル</summary>
        private LocalFileInfoCollection localFiles;
        /// <summary>送信ファイル</summary>
        public LocalFileInfoCollection LocalFiles
        {
            get
            {
                return this.localFiles;
            }
            set
            {
                this.localFiles = value;
            }
        }

        /// <summary>作成したいディレクトリ</summary>
        private List<string> localDirectories;
        /// <summary>作成したいディレクトリ</summary>
        public List<string> LocalDirectories
        {
            get
            {
                return localDirectories;
            }
            set
            {
                localDirectories = value;
            }
        }

        #endregion プロパティ
    }
}
