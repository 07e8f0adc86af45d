using System;
using System.Threading;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Data.Common;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using log4net.Layout;
using log4net.Core;

namespace IxvoDor
{
    public partial class RegiScheForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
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

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegiScheForm));
            this.cclButton = new System.Windows.Forms.Button();
            this.regiButton = new System.Windows.Forms.Button();
            this.delScheButton = new System.Windows.Forms.Button();
            this.modScheButton = new System.Windows.Forms.Button();
            this.newScheButton = new System.Windows.Forms.Button();
            this.scheListView = new System.Windows.Forms.ListView();
            this.columnHeaderDay = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPwr = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderOnce = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.initTimer = new System.Windows.Forms.Timer(this.components);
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
            this.cclButton.Click += new System.EventHandler(this.cclButton_Click);
            // 
            // regiButton
            // 
            this.regiButton.AccessibleDescription = null;
            this.regiButton.AccessibleName = null;
            resources.ApplyResources(this.regiButton, "regiButton");
            this.regiButton.BackgroundImage = null;
            this.regiButton.Font = null;
            this.regiButton.Name = "regiButton";
            this.regiButton.UseVisualStyleBackColor = true;
            this.regiButton.Click += new System.EventHandler(this.setButton_Click);
            // 
            // delScheButton
            // 
            this.delScheButton.AccessibleDescription = null;
            this.delScheButton.AccessibleName = null;
            resources.ApplyResources(this.delScheButton, "delScheButton");
            this.delScheButton.BackgroundImage = null;
            this.delScheButton.Font = null;
            this.delScheButton.Name = "delScheButton";
            this.delScheButton.UseVisualStyleBackColor = true;
            this.delScheButton.Click += new System.EventHandler(this.delScheButton_Click);
            // 
            // modScheButton
            // 
            this.modScheButton.AccessibleDescription = null;
            this.modScheButton.AccessibleName = null;
            resources.ApplyResources(this.modScheButton, "modScheButton");
            this.modScheButton.BackgroundImage = null;
            this.modScheButton.Font = null;
            this.modScheButton.Name = "modScheButton";
            this.modScheButton.UseVisualStyleBackColor = true;
            this.modScheButton.Click += new System.EventHandler(this.modScheButton_Click);
            // 
            // newScheButton
            // 
            this.newScheButton.AccessibleDescription = null;
            this.newScheButton.AccessibleName = null;
            resources.ApplyResources(this.newScheButton, "newScheButton");
            this.newScheButton.BackgroundImage = null;
            this.newScheButton.Font = null;
            this.newScheButton.Name = "newScheButton";
            this.newScheButton.UseVisualStyleBackColor = true;
            this.newScheButton.Click += new System.EventHandler(this.newScheButton_Click);
            // 
            // scheListView
            // 
            this.scheListView.AccessibleDescription = null;
            this.scheListView.AccessibleName = null;
            resources.ApplyResources(this.scheListView, "scheListView");
            this.scheListView.BackgroundImage = null;
            this.scheListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDay,
            this.columnHeaderTime,
            this.columnHeaderPwr,
            this.columnHeaderOnce});
            this.scheListView.Font = null;
            this.scheListView.FullRowSelect = true;
            this.scheListView.GridLines = true;
            this.scheListView.HideSelection = false;
            this.scheListView.Name = "scheListView";
            this.scheListView.UseCompatibleStateImageBehavior = false;
            this.scheListView.View = System.Windows.Forms.View.Details;
            this.scheListView.SelectedIndexChanged += new System.EventHandler(this.scheListView_SelectedIndexChanged);
            this.scheListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.scheListView_ColumnClick);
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
            // columnHeaderOnce
            // 
            resources.ApplyResources(this.columnHeaderOnce, "columnHeaderOnce");
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Name = "label1";
            // 
            // initTimer
            // 
            this.initTimer.Tick += new System.EventHandler(this.initTimer_Tick);
            // 
            // RegiScheForm
            // 
            this.AcceptButton = this.regiButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.cclButton;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.delScheButton);
            this.Controls.Add(this.modScheButton);
            this.Controls.Add(this.newScheButton);
            this.Controls.Add(this.scheListView);
            this.Controls.Add(this.cclButton);
            this.Controls.Add(this.regiButton);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegiScheForm";
            this.Load += new System.EventHandler(this.RegiScheForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button cclButton;
        private Button regiButton;
        private Button delScheButton;
        private Button modScheButton;
        private Button newScheButton;
        private ListView scheListView;
        private ColumnHeader columnHeaderDay;
        private ColumnHeader columnHeaderTime;
        private ColumnHeader columnHeaderPwr;
        private ColumnHeader columnHeaderOnce;
        private Label label1;
        private System.Windows.Forms.Timer initTimer;
    }
}
