/*
 * One dialog serves four jobs, picked by ShowMode: 0 creates a local folder, 1 renames a local
 * entry, 2 creates a server folder and 3 renames a server entry. The caller sets ShowMode, plus
 * FileOrFolderName and IsDirectory for renames, before showing it. Load adapts the label, button
 * and text box, and button1 dispatches to the matching method. Success sets DialogResult.Yes and
 * closes; a failure shows a message and leaves the dialog open for another try; button2 returns
 * Cancel. Local paths use FTPFacade.FtpInfo().LocalWorkDirectoryPath plus a backslash, while
 * server paths go through Tools.Utility.serverPathConvert.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{
    /// <summary>
    /// フォルダ作成・名前変更画面
    /// </summary>
    public partial class FrmFolderTools : Form
    {
        //0:ローカルフォルダ作成 1:ローカル名前変更 2:サーバフォルダ作成 3:サーバ名前変更
        private int showMode;
        private bool isDirectory;
        private String fileOrFolderName = "";

        public int ShowMode
        {
            get { return showMode; }
            set { showMode = value; }
        }

        //変更前のファイル名またはフォルダ名
        public String FileOrFolderName
        {
            get { return fileOrFolderName; }
            set { fileOrFolderName = value; }
        }

        public bool IsDirectory
        {
            get { return isDirectory; }
            set { isDirectory = value; }
        }

        public FrmFolderTools()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The properties must already be set when Load fires; a ShowMode outside 0–3 leaves the
        /// designer's label and button text, and renames pre-fill the box with the old name so the
        /// user edits it.
        /// </summary>
        private void FrmFolderTools_Load(object sender, EventArgs e)
        {
            if (showMode == 0)
            {
                label1.Text = "作成するフォルダ名を入力してください";
                button1.Text = "作成";
            }
            else if (showMode == 1)
            {
                if (IsDirectory)
                {
                    label1.Text = "変更するフォルダ名を入力してください";
                }
                else
                {
                    label1.Text = "変更するファイル名を入力してください";
                }
                button1.Text = "変更";
                textBox1.Text = fileOrFolderName;
            }
            else if (showMode == 2)
            {
                label1.Text = "サーバに作成するフォルダ名を入力してください";
                button1.Text = "作成";
            }
            else if (showMode == 3)
            {
                if (IsDirectory)
                {
                    label1.Text = "変更するフォルダ名を入力してください";
                }
                else
                {
                    label1.Text = "変更するファイル名を入力してください";
                }
                button1.Text = "変更";
                textBox1.Text = fileOrFolderName;
            }
        }

        /// <summary>
        /// For a ShowMode outside 0–3 nothing runs and the dialog stays open.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (showMode == 0)
            {
                this.MakeLocalFolder();
            }
            else if (showMode == 1)
            {
                this.RenameLocalFolderOrFile();
            }
            else if (showMode == 2)
            {
                this.MakeServerFolder();
            }
            else if (showMode == 3)
            {
                this.RenameServerFolderOrFile();
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// ローカルの作業ディレクトリにフォルダを作成
        /// </summary>
        private void MakeLocalFolder()
        {
            try
            {
                String invalidChars = "";
                int pos;

                // Collects every invalid file-name character found in the input, each followed by
                // a space, in the order GetInvalidFileNameChars returns them; on Windows, "a/b:c"
                // reports both ':' and '/'.
                foreach (char c in Path.GetInvalidFileNameChars())
                {
                    pos = textBox1.Text.IndexOf(c);
                    if (pos >= 0)
                    {
                        invalidChars = invalidChars + c + " ";
                    }
                }

                if (invalidChars.Length > 0)
                {
                    MessageBox.Show("フォルダに使えない文字列が含まれています\n「" + invalidChars + "」");
                    return;
                }

                // With empty input the path ends in a backslash and names the work directory
                // itself, so if that exists the user gets the "already exists" message instead of
                // a create.
                DirectoryInfo di = new DirectoryInfo(FTPFacade.FtpInfo().LocalWorkDirectoryPath + "\\" + textBox1.Text);

                if (di.Exists)
                {
                    MessageBox.Show("そのフォルダは既に存在しています");
                }
                else
                {
                    // DialogResult becomes Yes only after Create returns; an exception lands in
                    // the catch below and keeps the dialog open.
                    di.Create();
                    this.DialogResult = DialogResult.Yes;
                    this.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// ローカルのフォルダまたはファイルの名前を変更
        /// </summary>
        private void RenameLocalFolderOrFile()
        {
            try
            {
                String invalidChars = "";
                int pos;

                foreach (char c in Path.GetInvalidFileNameChars())
                {
                    pos = textBox1.Text.IndexOf(c);
                    if (pos >= 0)
                    {
                        invalidChars = invalidChars + c + " ";
                    }
                }

                if (invalidChars.Length > 0)
                {
                    MessageBox.Show("フォルダに使えない文字列が含まれています\n「" + invalidChars + "」");
                    return;
                }

                // Directory.Move is used for files as well as folders; an existing target or a
                // missing source throws and is shown by the catch, because no existence check is
                // made first.
                Directory.Move(FTPFacade.FtpInfo().LocalWorkDirectoryPath + "\\" + fileOrFolderName,
                               FTPFacade.FtpInfo().LocalWorkDirectoryPath + "\\" + textBox1.Text);

                this.DialogResult = DialogResult.Yes;
                this.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// サーバの作業ディレクトリにフォルダを作成
        /// </summary>
        private void MakeServerFolder()
        {
            // Unlike the local paths, no invalid-character check or try/catch is done here; the
            // outcome comes only from response.checkCommand(), and on failure the server's message
            // is shown.
            FTPResponse response = FTPFacade.MakeDir(Tools.Utility.serverPathConvert(FTPFacade.FtpInfo().ServerWorkDirectoryPath, textBox1.Text));

            if (response.checkCommand())
            {
                this.DialogResult = DialogResult.Yes;
                this.Close();
            }
            else
            {
                MessageBox.Show(response.Msg);
            }
        }

        /// <summary>
        /// サーバのフォルダまたはファイルの名前を変更
        /// </summary>
        private void RenameServerFolderOrFile()
        {
            // Both the old and the new name are resolved against the same server work directory,
            // so this renames in place and does not move between directories.
            FTPResponse response = FTPFacade.RenameTo(Tools.Utility.serverPathConvert(FTPFacade.FtpInfo().ServerWorkDirectoryPath, fileOrFolderName),
                                                      Tools.Utility.serverPathConvert(FTPFacade.FtpInfo().ServerWorkDirectoryPath, textBox1.Text));

            if (response.checkCommand())
            {
                this.DialogResult = DialogResult.Yes;
                this.Close();
            }
            else
            {
                MessageBox.Show(response.Msg);
            }
        }
    }
}
