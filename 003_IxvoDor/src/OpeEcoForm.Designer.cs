using System;
using System.Windows.Forms;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using log4net.Layout;
using log4net.Core;

namespace IxvoDor
{
    public partial class OpeEcoForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpeEcoForm));
            this.cclButton = new System.Windows.Forms.Button();
            this.setButton = new System.Windows.Forms.Button();
            this.ecoOffRadioButton = new System.Windows.Forms.RadioButton();
            this.ecoOnRadioButton = new System.Windows.Forms.RadioButton();
            this.notelabel = new System.Windows.Forms.Label();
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
            // setButton
            // 
            this.setButton.AccessibleDescription = null;
            this.setButton.AccessibleName = null;
            resources.ApplyResources(this.setButton, "setButton");
            this.setButton.BackgroundImage = null;
            this.setButton.Font = null;
            this.setButton.Name = "setButton";
            this.setButton.UseVisualStyleBackColor = true;
            this.setButton.Click += new System.EventHandler(this.setButton_Click);
            // 
            // ecoOffRadioButton
            // 
            this.ecoOffRadioButton.AccessibleDescription = null;
            this.ecoOffRadioButton.AccessibleName = null;
            resources.ApplyResources(this.ecoOffRadioButton, "ecoOffRadioButton");
            this.ecoOffRadioButton.BackgroundImage = null;
            this.ecoOffRadioButton.Font = null;
            this.ecoOffRadioButton.Name = "ecoOffRadioButton";
            this.ecoOffRadioButton.TabStop = true;
            this.ecoOffRadioButton.UseVisualStyleBackColor = true;
            // 
            // ecoOnRadioButton
            // 
            this.ecoOnRadioButton.AccessibleDescription = null;
            this.ecoOnRadioButton.AccessibleName = null;
            resources.ApplyResources(this.ecoOnRadioButton, "ecoOnRadioButton");
            this.ecoOnRadioButton.BackgroundImage = null;
            this.ecoOnRadioButton.Font = null;
            this.ecoOnRadioButton.Name = "ecoOnRadioButton";
            this.ecoOnRadioButton.TabStop = true;
            this.ecoOnRadioButton.UseVisualStyleBackColor = true;
            // 
            // notelabel
            // 
            this.notelabel.AccessibleDescription = null;
            this.notelabel.AccessibleName = null;
            resources.ApplyResources(this.notelabel, "notelabel");
            this.notelabel.Font = null;
            this.notelabel.ForeColor = System.Drawing.Color.Blue;
            this.notelabel.Name = "notelabel";
            this.notelabel.Click += new System.EventHandler(this.notelabel_Click);
            // 
            // OpeEcoForm
            // 
            this.AcceptButton = this.setButton;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.cclButton;
            this.Controls.Add(this.notelabel);
            this.Controls.Add(this.ecoOffRadioButton);
            this.Controls.Add(this.ecoOnRadioButton);
            this.Controls.Add(this.cclButton);
            this.Controls.Add(this.setButton);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpeEcoForm";
            this.Load += new System.EventHandler(this.EcoOpeForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button cclButton;
        private Button setButton;
        private RadioButton ecoOffRadioButton;
        private RadioButton ecoOnRadioButton;
        private Label notelabel;
    }
}
