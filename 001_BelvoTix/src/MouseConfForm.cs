/*
 * Edits the one setting that turns monitors back on when the mouse moves: the settings file is
 * reloaded when the dialog opens, and OK writes the checkbox back and saves it.
 */
using System;
using System.Windows.Forms;

using BelvoTix.Properties;

namespace BelvoTix
{
    /// <summary>
    /// マウス設定（アプリケーションで電源OFFしたモニタを、マウスを動かして電源ONにするか）
    /// </summary>
    public class MouseConfForm : Form
    {
        private CheckBox mousePwrOnCheckBox;
        private Button okButton;
        private Button cclButton;

        public MouseConfForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.mousePwrOnCheckBox = new CheckBox();
            this.okButton = new Button();
            this.cclButton = new Button();
            this.SuspendLayout();
            this.mousePwrOnCheckBox.Location = new System.Drawing.Point(12, 12);
            this.mousePwrOnCheckBox.Size = new System.Drawing.Size(328, 24);
            this.mousePwrOnCheckBox.Text = "Power the monitors on when the mouse moves";
            this.mousePwrOnCheckBox.Name = "mousePwrOnCheckBox";
            this.okButton.Location = new System.Drawing.Point(152, 48);
            this.okButton.Size = new System.Drawing.Size(90, 28);
            this.okButton.Text = "OK";
            this.okButton.Name = "okButton";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cclButton.Location = new System.Drawing.Point(250, 48);
            this.cclButton.Size = new System.Drawing.Size(90, 28);
            this.cclButton.Text = "Cancel";
            this.cclButton.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cclButton;
            this.ClientSize = new System.Drawing.Size(352, 88);
            this.Controls.Add(this.mousePwrOnCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cclButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "MouseConfForm";
            this.Text = Resources.strMouseConfFormTxt;
            this.Load += new EventHandler(this.MouseConfForm_Load);
            this.ResumeLayout(false);
        }

        private void MouseConfForm_Load(object sender, EventArgs e)
        {
            Content.m_inst.m_confData.loadFile();
            mousePwrOnCheckBox.Checked = Content.m_inst.m_confData.m_bMousePwrOn;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Content.m_inst.m_confData.m_bMousePwrOn = mousePwrOnCheckBox.Checked;
            // The dialog closes only when saving succeeds; otherwise it stays open, with the new
            // value already stored in the shared settings.
            if (Content.m_inst.m_confData.saveFile())
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
