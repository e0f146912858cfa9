namespace AllaDex.Soft.Development.dream_tools.Dream.FTP
{
    partial class FrmChangePermission
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.gbOwner = new System.Windows.Forms.GroupBox();
            this.chkOwner1 = new System.Windows.Forms.CheckBox();
            this.chkOwner2 = new System.Windows.Forms.CheckBox();
            this.chkOwner4 = new System.Windows.Forms.CheckBox();
            this.gbGroup = new System.Windows.Forms.GroupBox();
            this.chkGroup1 = new System.Windows.Forms.CheckBox();
            this.chkGroup2 = new System.Windows.Forms.CheckBox();
            this.chkGroup4 = new System.Windows.Forms.CheckBox();
            this.gbOther = new System.Windows.Forms.GroupBox();
            this.chkOther1 = new System.Windows.Forms.CheckBox();
            this.chkOther2 = new System.Windows.Forms.CheckBox();
            this.chkOther4 = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPermission = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbOwner.SuspendLayout();
            this.gbGroup.SuspendLayout();
            this.gbOther.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbOwner
            // 
            this.gbOwner.Controls.Add(this.chkOwner1);
            this.gbOwner.Controls.Add(this.chkOwner2);
            this.gbOwner.Controls.Add(this.chkOwner4);
            this.gbOwner.Location = new System.Drawing.Point(12, 12);
            this.gbOwner.Name = "gbOwner";
            this.gbOwner.Size = new System.Drawing.Size(82, 95);
            this.gbOwner.TabIndex = 1;
            this.gbOwner.TabStop = false;
            this.gbOwner.Text = "オーナー";
            // 
            // chkOwner1
            // 
            this.chkOwner1.AutoSize = true;
            this.chkOwner1.Location = new System.Drawing.Point(18, 62);
            this.chkOwner1.Name = "chkOwner1";
            this.chkOwner1.Size = new System.Drawing.Size(48, 16);
            this.chkOwner1.TabIndex = 3;
            this.chkOwner1.Text = "実行";
            this.chkOwner1.UseVisualStyleBackColor = true;
            this.chkOwner1.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // chkOwner2
            // 
            this.chkOwner2.AutoSize = true;
            this.chkOwner2.Location = new System.Drawing.Point(18, 40);
            this.chkOwner2.Name = "chkOwner2";
            this.chkOwner2.Size = new System.Drawing.Size(48, 16);
            this.chkOwner2.TabIndex = 2;
            this.chkOwner2.Text = "書込";
            this.chkOwner2.UseVisualStyleBackColor = true;
            this.chkOwner2.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // chkOwner4
            // 
            this.chkOwner4.AutoSize = true;
            this.chkOwner4.Location = new System.Drawing.Point(18, 18);
            this.chkOwner4.Name = "chkOwner4";
            this.chkOwner4.Size = new System.Drawing.Size(48, 16);
            this.chkOwner4.TabIndex = 1;
            this.chkOwner4.Text = "読込";
            this.chkOwner4.UseVisualStyleBackColor = true;
            this.chkOwner4.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // gbGroup
            // 
            this.gbGroup.Controls.Add(this.chkGroup1);
            this.gbGroup.Controls.Add(this.chkGroup2);
            this.gbGroup.Controls.Add(this.chkGroup4);
            this.gbGroup.Location = new System.Drawing.Point(100, 12);
            this.gbGroup.Name = "gbGroup";
            this.gbGroup.Size = new System.Drawing.Size(82, 95);
            this.gbGroup.TabIndex = 2;
            this.gbGroup.TabStop = false;
            this.gbGroup.Text = "グループ";
            // 
            // chkGroup1
            // 
            this.chkGroup1.AutoSize = true;
            this.chkGroup1.Location = new System.Drawing.Point(18, 62);
            this.chkGroup1.Name = "chkGroup1";
            this.chkGroup1.Size = new System.Drawing.Size(48, 16);
            this.chkGroup1.TabIndex = 3;
            this.chkGroup1.Text = "実行";
            this.chkGroup1.UseVisualStyleBackColor = true;
            this.chkGroup1.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // chkGroup2
            // 
            this.chkGroup2.AutoSize = true;
            this.chkGroup2.Location = new System.Drawing.Point(18, 40);
            this.chkGroup2.Name = "chkGroup2";
            this.chkGroup2.Size = new System.Drawing.Size(48, 16);
            this.chkGroup2.TabIndex = 2;
            this.chkGroup2.Text = "書込";
            this.chkGroup2.UseVisualStyleBackColor = true;
            this.chkGroup2.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // chkGroup4
            // 
            this.chkGroup4.AutoSize = true;
            this.chkGroup4.Location = new System.Drawing.Point(18, 18);
            this.chkGroup4.Name = "chkGroup4";
            this.chkGroup4.Size = new System.Drawing.Size(48, 16);
            this.chkGroup4.TabIndex = 1;
            this.chkGroup4.Text = "読込";
            this.chkGroup4.UseVisualStyleBackColor = true;
            this.chkGroup4.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // gbOther
            // 
            this.gbOther.Controls.Add(this.chkOther1);
            this.gbOther.Controls.Add(this.chkOther2);
            this.gbOther.Controls.Add(this.chkOther4);
            this.gbOther.Location = new System.Drawing.Point(188, 12);
            this.gbOther.Name = "gbOther";
            this.gbOther.Size = new System.Drawing.Size(82, 95);
            this.gbOther.TabIndex = 3;
            this.gbOther.TabStop = false;
            this.gbOther.Text = "その他";
            // 
            // chkOther1
            // 
            this.chkOther1.AutoSize = true;
            this.chkOther1.Location = new System.Drawing.Point(18, 62);
            this.chkOther1.Name = "chkOther1";
            this.chkOther1.Size = new System.Drawing.Size(48, 16);
            this.chkOther1.TabIndex = 3;
            this.chkOther1.Text = "実行";
            this.chkOther1.UseVisualStyleBackColor = true;
            this.chkOther1.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // chkOther2
            // 
            this.chkOther2.AutoSize = true;
            this.chkOther2.Location = new System.Drawing.Point(18, 40);
            this.chkOther2.Name = "chkOther2";
            this.chkOther2.Size = new System.Drawing.Size(48, 16);
            this.chkOther2.TabIndex = 2;
            this.chkOther2.Text = "書込";
            this.chkOther2.UseVisualStyleBackColor = true;
            this.chkOther2.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // chkOther4
            // 
            this.chkOther4.AutoSize = true;
            this.chkOther4.Location = new System.Drawing.Point(18, 18);
            this.chkOther4.Name = "chkOther4";
            this.chkOther4.Size = new System.Drawing.Size(48, 16);
            this.chkOther4.TabIndex = 1;
            this.chkOther4.Text = "読込";
            this.chkOther4.UseVisualStyleBackColor = true;
            this.chkOther4.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(19, 154);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(195, 154);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(32, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "属性値";
            // 
            // txtPermission
            // 
            this.txtPermission.Location = new System.Drawing.Point(101, 8);
            this.txtPermission.Name = "txtPermission";
            this.txtPermission.Size = new System.Drawing.Size(100, 19);
            this.txtPermission.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtPermission);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(41, 113);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(213, 35);
            this.panel1.TabIndex = 4;
            // 
            // FrmChangePermission
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(279, 189);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbOther);
            this.Controls.Add(this.gbGroup);
            this.Controls.Add(this.gbOwner);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmChangePermission";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "属性変更";
            this.Load += new System.EventHandler(this.FrmChangePermission_Load);
            this.gbOwner.ResumeLayout(false);
            this.gbOwner.PerformLayout();
            this.gbGroup.ResumeLayout(false);
            this.gbGroup.PerformLayout();
            this.gbOther.ResumeLayout(false);
            this.gbOther.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbOwner;
        private System.Windows.Forms.CheckBox chkOwner1;
        private System.Windows.Forms.CheckBox chkOwner2;
        private System.Windows.Forms.CheckBox chkOwner4;
        private System.Windows.Forms.GroupBox gbGroup;
        private System.Windows.Forms.CheckBox chkGroup1;
        private System.Windows.Forms.CheckBox chkGroup2;
        private System.Windows.Forms.CheckBox chkGroup4;
        private System.Windows.Forms.GroupBox gbOther;
        private System.Windows.Forms.CheckBox chkOther1;
        private System.Windows.Forms.CheckBox chkOther2;
        private System.Windows.Forms.CheckBox chkOther4;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPermission;
        private System.Windows.Forms.Panel panel1;
    }
}
