/*
 * Shows a modal dialog for editing a three-digit, octal-style permission of a server path and
 * applies it through FTPFacade.ChangeMode. changePermission creates the form, passes in the path
 * and current permission, and returns true only when the dialog closes with DialogResult.Yes,
 * which OK sets after the server accepts the change. On load, setPermisson fills the text box and
 * the owner, group and other check boxes from the permission's digits. After that, each check box
 * change rebuilds the text from all nine boxes. OK accepts only exactly three digits from 0 to 7
 * before sending.
 */
using System;
using System.Windows.Forms;

namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{
    /// <summary>
    /// ファイルの属性変更フォーム
    /// </summary>
    public partial class FrmChangePermission : Form
    {
        /// <summary>パス名</summary>
        private string path = "";
        /// <summary>パーミッション</summary>
        private int permission;

        /// <summary>
        /// 初期化
        /// </summary>
        private FrmChangePermission()
        {
            // The constructor is private, so the form is reached through changePermission, which
            // sets path and permission before the dialog loads.
            InitializeComponent();
        }

        /// <summary>
        /// 属性を変更
        /// </summary>
        /// <param name="path">パス名</param>
        /// <param name="permission">パーミッション</param>
        /// <returns>成功可否</returns>
        public static bool changePermission(string path, int permission)
        {
            bool result = false;

            // The using block disposes the form after ShowDialog returns, because a form shown
            // modally is hidden rather than disposed when it closes.
            using (FrmChangePermission f = new FrmChangePermission())
            {
                // Both fields must be set before ShowDialog: the Load handler reads permission to
                // fill the controls, and OK sends path to the server.
                f.permission = permission;
                f.path = path;
                // Only Yes counts as success. Cancel, or closing the window from the title bar
                // (which gives Cancel), leaves result false. A failed server reply keeps the
                // dialog open until one of those happens.
                if (f.ShowDialog() == DialogResult.Yes)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 読み込み
        /// </summary>
        /// <param name="sender">-</param>
        /// <param name="e">-</param>
        private void FrmChangePermission_Load(object sender, EventArgs e)
        {
            setPermisson();
        }

        /// <summary>
        /// パーミッションをセットする
        /// </summary>
        private void setPermisson()
        {
            //記入
            txtPermission.Text = "" + permission;

            //0ならば
            if (txtPermission.Text.Equals("0"))
            {
                // For permission 0 the text shows "000" instead of "0". No check box changes when
                // every digit is zero, so no CheckedChanged fires and this text stays.
                txtPermission.Text = "000";
            }

            //パーミッションチェック
            string s = permission.ToString("000"); //オーナーが0でも3桁で見る
            // c is the character index: 0 is owner, 1 is group, 2 is other.
            int c = 0;//カウント
            // Each digit sets all three boxes of its class from the bits read 4, write 2 and
            // execute 1. For example, '5' = 4+1 ticks read and execute and clears write.
            foreach (char ch in s.ToCharArray())
            {
                //オーナー、グループ、その他（数値1～３）のチェック処理
                switch (ch)
                {
                    // A '0' digit leaves the boxes at their designer default of unchecked. This
                    // holds because setPermisson runs once on Load, before any box has been
                    // ticked.
                    case '0':
                        break;
                    case '1':
                        if (c == 0)
                        {
                            // Each assignment that changes a box raises CheckedChanged, which
                            // rewrites txtPermission from getPermission. Boxes for later digits
                            // are still unset at that point, so for 755 the text passes through
                            // partial values such as "100" and reaches "755" only after the last
                            // assignment.
                            chkOwner1.Checked = true;
                            chkOwner2.Checked = false;
                            chkOwner4.Checked = false;
                        }
                        else if (c == 1)
                        {
                            chkGroup1.Checked = true;
                            chkGroup2.Checked = false;
                            chkGroup4.Checked = false;
                        }
                        else if (c == 2)
                        {
                            chkOther1.Checked = true;
                            chkOther2.Checked = false;
                            chkOther4.Checked = false;
                        }
                        break;
                    case '2':
                        if (c == 0)
                        {
                            chkOwner1.Checked = false;
                            chkOwner2.Checked = true;
                            chkOwner4.Checked = false;
                        }
                        else if (c == 1)
                        {
                            chkGroup1.Checked = false;
                            chkGroup2.Checked = true;
                            chkGroup4.Checked = false;
                        }
                        else if (c == 2)
                        {
                            chkOther1.Checked = false;
                            chkOther2.Checked = true;
                            chkOther4.Checked = false;
                        }
                        break;
                    case '3':
                        if (c == 0)
                        {
                            chkOwner1.Checked = true;
                            chkOwner2.Checked = true;
                            chkOwner4.Checked = false;
                        }
                        else if (c == 1)
                        {
                            chkGroup1.Checked = true;
                            chkGroup2.Checked = true;
                            chkGroup4.Checked = false;
                        }
                        else if (c == 2)
                        {
                            chkOther1.Checked = true;
                            chkOther2.Checked = true;
                            chkOther4.Checked = false;
                        }
                        break;
                    case '4':
                        if (c == 0)
                        {
                            chkOwner1.Checked = false;
                            chkOwner2.Checked = false;
                            chkOwner4.Checked = true;
                        }
                        else if (c == 1)
                        {
                            chkGroup1.Checked = false;
                            chkGroup2.Checked = false;
                            chkGroup4.Checked = true;
                        }
                        else if (c == 2)
                        {
                            chkOther1.Checked = false;
                            chkOther2.Checked = false;
                            chkOther4.Checked = true;
                        }
                        break;
                    case '5':
                        if (c == 0)
                        {
                            chkOwner1.Checked = true;
                            chkOwner2.Checked = false;
                            chkOwner4.Checked = true;
                        }
                        else if (c == 1)
                        {
                            chkGroup1.Checked = true;
                            chkGroup2.Checked = false;
                            chkGroup4.Checked = true;
                        }
                        else if (c == 2)
                        {
                            chkOther1.Checked = true;
                            chkOther2.Checked = false;
                            chkOther4.Checked = true;
                        }
                        break;
                    case '6':
                        if (c == 0)
                        {
                            chkOwner1.Checked = false;
                            chkOwner2.Checked = true;
                            chkOwner4.Checked = true;
                        }
                        else if (c == 1)
                        {
                            chkGroup1.Checked = false;
                            chkGroup2.Checked = true;
                            chkGroup4.Checked = true;
                        }
                        else if (c == 2)
                        {
                            chkOther1.Checked = false;
                            chkOther2.Checked = true;
                            chkOther4.Checked = true;
                        }
                        break;
                    // '7' = 4+2+1, so all three boxes of the class are checked.
                    case '7':
                        if (c == 0)
                        {
                            chkOwner1.Checked = true;
                            chkOwner2.Checked = true;
                            chkOwner4.Checked = true;
                        }
                        else if (c == 1)
                        {
                            chkGroup1.Checked = true;
                            chkGroup2.Checked = true;
                            chkGroup4.Checked = true;
                        }
                        else if (c == 2)
                        {
                            chkOther1.Checked = true;
                            chkOther2.Checked = true;
                            chkOther4.Checked = true;
                        }
                        break;
                }

                // A fourth character (possible for values of 1000 or more) matches no c branch,
                // and a '-' matches no case; for both, only the count advances.
                c++;//カウント
            }
        }

        /// <summary>
        /// パーミッションを取得する
        /// </summary>
        /// <returns>パーミッション</returns>
        private string getPermission()
        {
            // Builds the three-character text from the nine boxes, adding read 4, write 2 and
            // execute 1 for each class. For example, owner read+write, group read and other read
            // give "644".
            System.Text.StringBuilder s = new System.Text.StringBuilder();

            int c = 0;

            //オーナー
            if (chkOwner4.Checked)
            {
                // Plain assignment is enough here because c is still 0 and the read bit is added
                // first.
                c = 4;
            }
            if (chkOwner2.Checked)
            {
                c += 2;
            }
            if (chkOwner1.Checked)
            {
                c += 1;
            }
            // Appending the int writes one decimal digit, 0 to 7, so the result has exactly three
            // characters.
            s.Append(c);

            //グループ
            c = 0;

            // c was reset to 0 just above so that a class without the read bit does not inherit
            // the previous class's sum.
            if (chkGroup4.Checked)
            {
                c = 4;
            }
            if (chkGroup2.Checked)
            {
                c += 2;
            }
            if (chkGroup1.Checked)
            {
                c += 1;
            }
            s.Append(c);

            //その他
            c = 0;

            if (chkOther4.Checked)
            {
                c = 4;
            }
            if (chkOther2.Checked)
            {
                c += 2;
            }
            if (chkOther1.Checked)
            {
                c += 1;
            }
            s.Append(c);

            return s.ToString();
        }

        /// <summary>
        /// パーミッション用チェックボックスチェック済みフラグ変更イベント
        /// </summary>
        /// <param name="sender">-</param>
        /// <param name="e">-</param>
        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            // All nine boxes share this handler, so after a click the text box mirrors the boxes.
            // Typing in the text box does not update the boxes, and OK sends whatever text is
            // there.
            txtPermission.Text = getPermission();
        }

        /// <summary>
        /// キャンセルボタンクリックイベント
        /// </summary>
        /// <param name="sender">-</param>
        /// <param name="e">-</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form already ends the dialog; changePermission then
            // returns false.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// ＯＫボタンクリックイベント
        /// </summary>
        /// <param name="sender">-</param>
        /// <param name="e">-</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            //入力値は３ケタかどうか
            if (txtPermission.Text.Length == 3)
            {
                //入力値は数値のみ（値は０～７）のチェック処理
                bool r = true;
                // Characters are compared by code point, so anything outside '0'..'7', including
                // '8', '9', letters or spaces, fails. For example, "758" is rejected and "750"
                // passes.
                foreach (char ch in txtPermission.Text.ToCharArray())
                {
                    if (ch < '0' || '7' < ch)
                    {
                        r = false;
                    }
                }
                if (!r)//数値のみでない場合
                {
                    MessageBox.Show("属性値は0～7までです");
                    return;
                }
                else//パーミッションを変更する処理
                {
                    //ファイルのパーミッションを変更
                    FTPResponse res = FTPFacade.ChangeMode(path, txtPermission.Text);

                    // The text is sent as typed, for example "755", together with the stored path.
                    // Only when checkCommand reports success does the dialog close with Yes.
                    if (res.checkCommand())//成功ならば
                    {
                        DialogResult = DialogResult.Yes;
                        Close();
                    }
                    else
                    {
                        // On failure the server's message is shown and the dialog stays open, so
                        // the user can change the value and press OK again, or cancel.
                        MessageBox.Show(res.Msg);
                    }
                }
            }
            else
            {
                // A wrong length, for example "75" or "0755", is rejected before any digit check,
                // and nothing is sent to the server.
                MessageBox.Show("指定が間違っています、属性は3ケタで設定してください");
            }
        }
    }
}
