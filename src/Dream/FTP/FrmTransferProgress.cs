/*
 * Runs an FTP upload on a worker thread behind a modal progress window. UploadCommandLocalFiles
 * shows the dialog, and once it is visible a thread turns the path table into files with
 * FTPFacade.getLocalFiles and passes them, this form and the cancel flag to FTPFacade.UpdateFiles.
 * The thread then posts Close to the UI thread. The setters let the transfer update labels and the
 * bar from the worker through Invoke.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

using AllaDex.Soft.Development.dream_tools.Dream.FTP.File;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{
    /// <summary>
    /// FTP転送画面
    /// </summary>
    public partial class FrmTransferProgress : Form
    {
        /// <summary>キャンセルフラグ(転送処理に参照で渡す)</summary>
        private bool cancelFlag = false;

        public FrmTransferProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// エクスプローラから登録されたファイルをアップロードする
        /// </summary>
        /// <param name="hTable">対象とするファイルまたはディレクトリのパス</param>
        /// <returns>アップロード結果</returns>
        public static bool UploadCommandLocalFiles(ref Hashtable hTable)
        {
            bool result = false;
            Hashtable table = hTable;

            using (FrmTransferProgress f = new FrmTransferProgress())
            {
                //画面表示後に別スレッドで転送し、終わったら画面を閉じる
                f.Shown += delegate(object sender, EventArgs e)
                {
                    Thread th = new Thread(delegate()
                    {
                        result = f.uploadLocalFiles(table);
                        // BeginInvoke lets the worker finish without waiting for the UI thread,
                        // and the close ends ShowDialog so the using block can dispose the form.
                        f.BeginInvoke(new MethodInvoker(f.Close));
                    });
                    th.Start();
                };
                f.ShowDialog();
            }

            return result;
        }

        /// <summary>
        /// 登録されたパスのファイルを集めてアップロードする(キャンセルボタンのフラグを渡す)
        /// </summary>
        private bool uploadLocalFiles(Hashtable table)
        {
            UploadDirectoriesFilesCollection files = FTPFacade.getLocalFiles(ref table);
            return FTPFacade.UpdateFiles(ref files, this, ref cancelFlag);
        }

        /// <summary>
        /// 転送処理のスレッドからの呼び出しを画面のスレッドで実行する
        /// </summary>
        private void invoke(MethodInvoker method)
        {
            // Invoke blocks the worker until the UI thread has applied the update, so updates
            // appear in call order.
            if (this.InvokeRequired)
            {
                this.Invoke(method);
            }
            else
            {
                method();
            }
        }

        public void setStatus(string status)
        {
            invoke(delegate { lblStatus.Text = status; });
        }

        public void setFileCount(string count)
        {
            invoke(delegate { lblFileCount.Text = count; });
        }

        public void setFileName(string fileName)
        {
            invoke(delegate { lblFileName.Text = fileName; });
        }

        public void setServerPath(string serverPath)
        {
            invoke(delegate { lblServerPath.Text = serverPath; });
        }

        public void setTransferVolume(string volume)
        {
            invoke(delegate { lblTransferVolume.Text = volume; });
        }

        public void setProgressMaximum(int maximum)
        {
            invoke(delegate { progressBar1.Maximum = maximum; });
        }

        /// <summary>
        /// 進捗を設定する(範囲外の値はバーの範囲に収める)
        /// </summary>
        public void setProgressIncrement(int value)
        {
            // With a 0 to 100 range, 130 sets 100 and -5 sets 0.
            invoke(delegate { progressBar1.Value = Math.Max(progressBar1.Minimum, Math.Min(progressBar1.Maximum, value)); });
        }

        public void setProgressBarStyle(ProgressBarStyle style)
        {
            invoke(delegate { progressBar1.Style = style; });
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // UpdateFiles received this field by reference, so setting it here makes the click
            // visible to the transfer.
            cancelFlag = true;
            lblStatus.Text = "キャンセル中・・・";
        }
    }
}
