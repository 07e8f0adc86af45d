namespace BelvoTix
{
    partial class RegiScheForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegiScheForm));
            this.cclButton = new System.Windows.Forms.Button();
            this.setButton = new System.Windows.Forms.Button();
            this.delScheButton = new System.Windows.Forms.Button();
            this.modScheButton = new System.Windows.Forms.Button();
            this.newScheButton = new System.Windows.Forms.Button();
            this.scheListView = new System.Windows.Forms.ListView();
            this.columnHeaderAuthor = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDay = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPwr = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // cclButton
            // 
            this.cclButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cclButton, "cclButton");
            this.cclButton.Name = "cclButton";
            this.cclButton.UseVisualStyleBackColor = true;
            this.cclButton.Click += new System.EventHandler(this.cclButton_Click);
            // 
            // setButton
            // 
            resources.ApplyResources(this.setButton, "setButton");
            this.setButton.Name = "setButton";
            this.setButton.UseVisualStyleBackColor = true;
            this.setButton.Click += new System.EventHandler(this.setButton_Click);
            // 
            // delScheButton
            // 
            resources.ApplyResources(this.delScheButton, "delScheButton");
            this.delScheButton.Name = "delScheButton";
            this.delScheButton.UseVisualStyleBackColor = true;
            this.delScheButton.Click += new System.EventHandler(this.delScheButton_Click);
            // 
            // modScheButton
            // 
            resources.ApplyResources(this.modScheButton, "modScheButton");
            this.modScheButton.Name = "modScheButton";
            this.modScheButton.UseVisualStyleBackColor = true;
            this.modScheButton.Click += new System.EventHandler(this.modScheButton_Click);
            // 
            // newScheButton
            // 
            resources.ApplyResources(this.newScheButton, "newScheButton");
            this.newScheButton.Name = "newScheButton";
            this.newScheButton.UseVisualStyleBackColor = true;
            this.newScheButton.Click += new System.EventHandler(this.newScheButton_Click);
            // 
            // scheListView
            // 
            this.scheListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderAuthor,
            this.columnHeaderDay,
            this.columnHeaderTime,
            this.columnHeaderPwr});
            this.scheListView.FullRowSelect = true;
            this.scheListView.GridLines = true;
            this.scheListView.HideSelection = false;
            resources.ApplyResources(this.scheListView, "scheListView");
            this.scheListView.Name = "scheListView";
            this.scheListView.UseCompatibleStateImageBehavior = false;
            this.scheListView.View = System.Windows.Forms.View.Details;
            this.scheListView.SelectedIndexChanged += new System.EventHandler(this.scheListView_SelectedIndexChanged);
            this.scheListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.scheListView_ColumnClick);
            // 
            // columnHeaderAuthor
            // 
            resources.ApplyResources(this.columnHeaderAuthor, "columnHeaderAuthor");
            // 
            // columnHeaderDay
            // 
            resources.ApplyResources(this.columnHeaderDay, "columnHeaderDay");
            // 
            // columnHeaderTime
            // 
            resources.ApplyResources(this.columnHeaderTime, "columnHeaderTime");
            // 
            // columnHeaderPwr
            // 
            resources.ApplyResources(this.columnHeaderPwr, "columnHeaderPwr");
            // 
            // RegiScheForm
            // 
            this.AcceptButton = this.setButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cclButton;
            this.Controls.Add(this.delScheButton);
            this.Controls.Add(this.modScheButton);
            this.Controls.Add(this.newScheButton);
            this.Controls.Add(this.scheListView);
            this.Controls.Add(this.cclButton);
            this.Controls.Add(this.setButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegiScheForm";
            this.Load += new System.EventHandler(this.RegiScheForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button cclButton;
        private System.Windows.Forms.Button setButton;
        private System.Windows.Forms.Button delScheButton;
        private System.Windows.Forms.Button modScheButton;
        private System.Windows.Forms.Button newScheButton;
        private System.Windows.Forms.ListView scheListView;
        private System.Windows.Forms.ColumnHeader columnHeaderAuthor;
        private System.Windows.Forms.ColumnHeader columnHeaderDay;
        private System.Windows.Forms.ColumnHeader columnHeaderTime;
        private System.Windows.Forms.ColumnHeader columnHeaderPwr;
    }
}
