namespace BelvoTix
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナ変数
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースを破棄
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄する場合は true</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッド
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mouseConfButton = new System.Windows.Forms.Button();
            this.netConfButton = new System.Windows.Forms.Button();
            this.regiScheButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.mainContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.verToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mouseConfButton
            // 
            resources.ApplyResources(this.mouseConfButton, "mouseConfButton");
            this.mouseConfButton.Name = "mouseConfButton";
            this.mouseConfButton.UseVisualStyleBackColor = true;
            this.mouseConfButton.Click += new System.EventHandler(this.mouseConfButton_Click);
            // 
            // netConfButton
            // 
            resources.ApplyResources(this.netConfButton, "netConfButton");
            this.netConfButton.Name = "netConfButton";
            this.netConfButton.UseVisualStyleBackColor = true;
            this.netConfButton.Click += new System.EventHandler(this.netConfButton_Click);
            // 
            // regiScheButton
            // 
            resources.ApplyResources(this.regiScheButton, "regiScheButton");
            this.regiScheButton.Name = "regiScheButton";
            this.regiScheButton.UseVisualStyleBackColor = true;
            this.regiScheButton.Click += new System.EventHandler(this.regiScheButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // mainContextMenuStrip
            // 
            this.mainContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.verToolStripMenuItem});
            this.mainContextMenuStrip.Name = "mainContextMenuStrip";
            resources.ApplyResources(this.mainContextMenuStrip, "mainContextMenuStrip");
            // 
            // verToolStripMenuItem
            // 
            this.verToolStripMenuItem.Name = "verToolStripMenuItem";
            resources.ApplyResources(this.verToolStripMenuItem, "verToolStripMenuItem");
            this.verToolStripMenuItem.Click += new System.EventHandler(this.verToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.Controls.Add(this.netConfButton);
            this.Controls.Add(this.regiScheButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.mouseConfButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.mainContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button mouseConfButton;
        private System.Windows.Forms.Button netConfButton;
        private System.Windows.Forms.Button regiScheButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.ContextMenuStrip mainContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem verToolStripMenuItem;
    }
}
