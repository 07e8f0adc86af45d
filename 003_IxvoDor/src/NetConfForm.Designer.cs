namespace IxvoDor
{
    partial class NetConfForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
        /// デザイナー サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetConfForm));
            this.cclButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.svrPortTitleLabel = new System.Windows.Forms.Label();
            this.svrPortTextBox = new IxvoDor.NumTextBox();
            this.SuspendLayout();
            // 
            // cclButton
            // 
            this.cclButton.AccessibleDescription = null;
            this.cclButton.AccessibleName = null;
            resources.ApplyResources(this.cclButton, "cclButton");
            this.cclButton.BackgroundImage = null;
            this.cclButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cclButton.Font = null;
            this.cclButton.Name = "cclButton";
            this.cclButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.AccessibleDescription = null;
            this.okButton.AccessibleName = null;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.BackgroundImage = null;
            this.okButton.Font = null;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // svrPortTitleLabel
            // 
            this.svrPortTitleLabel.AccessibleDescription = null;
            this.svrPortTitleLabel.AccessibleName = null;
            resources.ApplyResources(this.svrPortTitleLabel, "svrPortTitleLabel");
            this.svrPortTitleLabel.Font = null;
            this.svrPortTitleLabel.Name = "svrPortTitleLabel";
            // 
            // svrPortTextBox
            // 
            this.svrPortTextBox.AccessibleDescription = null;
            this.svrPortTextBox.AccessibleName = null;
            resources.ApplyResources(this.svrPortTextBox, "svrPortTextBox");
            this.svrPortTextBox.BackgroundImage = null;
            this.svrPortTextBox.Font = null;
            this.svrPortTextBox.Name = "svrPortTextBox";
            this.svrPortTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.svrPortTextBox_KeyPress);
            // 
            // NetConfForm
            // 
            this.AcceptButton = this.okButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.cclButton;
            this.Controls.Add(this.svrPortTextBox);
            this.Controls.Add(this.svrPortTitleLabel);
            this.Controls.Add(this.cclButton);
            this.Controls.Add(this.okButton);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NetConfForm";
            this.Load += new System.EventHandler(this.NetConfForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button cclButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label svrPortTitleLabel;
        private IxvoDor.NumTextBox svrPortTextBox;


    }
}
