/*
 * Edits the server host and port kept in the shared settings. On load the fields are filled from
 * the settings file. OK checks both fields, stores the host either as a name or as an IP address,
 * and closes the dialog only if the file is saved. Keystrokes in the port box are limited to
 * digits and backspace, and NumTextBox checks pasted text.
 */
using System;
using System.Net;
using System.Windows.Forms;

using BelvoTix.Properties;

namespace BelvoTix
{
    /// <summary>
    /// 接続設定（サーバのホスト名またはIPアドレスとポート番号）
    /// </summary>
    public class NetConfForm : Form
    {
        /// <summary>ホスト名に使えない文字（ConfData.loadFileと同じ）</summary>
        private static readonly string[] PROHIBIT_STRS = { "\\", "*", "+", "=", "|", ":", ";", "\"", "?", "<", ">", "," };

        private Label svrHostTitleLabel;
        private TextBox svrHostTextBox;
        private Label svrPortTitleLabel;
        private NumTextBox svrPortTextBox;
        private Button okButton;
        private Button cclButton;

        public NetConfForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.svrHostTitleLabel = new Label();
            this.svrHostTextBox = new TextBox();
            this.svrPortTitleLabel = new Label();
            this.svrPortTextBox = new NumTextBox();
            this.okButton = new Button();
            this.cclButton = new Button();
            this.SuspendLayout();
            this.svrHostTitleLabel.Location = new System.Drawing.Point(12, 15);
            this.svrHostTitleLabel.Size = new System.Drawing.Size(130, 20);
            this.svrHostTitleLabel.Text = "Server (name or IP):";
            this.svrHostTextBox.Location = new System.Drawing.Point(150, 12);
            this.svrHostTextBox.Size = new System.Drawing.Size(190, 23);
            this.svrHostTextBox.Name = "svrHostTextBox";
            this.svrPortTitleLabel.Location = new System.Drawing.Point(12, 46);
            this.svrPortTitleLabel.Size = new System.Drawing.Size(130, 20);
            this.svrPortTitleLabel.Text = "Port number:";
            this.svrPortTextBox.Location = new System.Drawing.Point(150, 43);
            this.svrPortTextBox.Size = new System.Drawing.Size(80, 23);
            this.svrPortTextBox.MaxLength = 5;
            this.svrPortTextBox.Name = "svrPortTextBox";
            this.svrPortTextBox.KeyPress += new KeyPressEventHandler(this.svrPortTextBox_KeyPress);
            this.okButton.Location = new System.Drawing.Point(152, 80);
            this.okButton.Size = new System.Drawing.Size(90, 28);
            this.okButton.Text = "OK";
            this.okButton.Name = "okButton";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cclButton.Location = new System.Drawing.Point(250, 80);
            this.cclButton.Size = new System.Drawing.Size(90, 28);
            this.cclButton.Text = "Cancel";
            this.cclButton.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cclButton;
            this.ClientSize = new System.Drawing.Size(352, 120);
            this.Controls.Add(this.svrHostTitleLabel);
            this.Controls.Add(this.svrHostTextBox);
            this.Controls.Add(this.svrPortTitleLabel);
            this.Controls.Add(this.svrPortTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cclButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "NetConfForm";
            this.Text = Resources.strNetConfFormTxt;
            this.Load += new EventHandler(this.NetConfForm_Load);
            this.ResumeLayout(false);
        }

        private void NetConfForm_Load(object sender, EventArgs e)
        {
            ConfData confData = Content.m_inst.m_confData;
            confData.loadFile();
            svrHostTextBox.Text = (confData.m_strSvrPcName != string.Empty) ? confData.m_strSvrPcName
                : (confData.m_svrIp.Equals(IPAddress.Any) ? string.Empty : confData.m_svrIp.ToString());
            svrPortTextBox.Text = confData.m_nSvrPort.ToString();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            string strHost = svrHostTextBox.Text.Trim();
            IPAddress ipAds = new IPAddress(0L);
            bool bIp = IPAddress.TryParse(strHost, out ipAds);
            // Rejects an empty host, any host containing a character from PROHIBIT_STRS, and an
            // address that is loopback, broadcast or 0.0.0.0.
            if (strHost == string.Empty || Array.Exists(PROHIBIT_STRS, s => strHost.Contains(s))
                || (bIp && (ipAds.Equals(IPAddress.Loopback) || ipAds.Equals(IPAddress.Broadcast) || ipAds.Equals(IPAddress.Any))))
            {
                MessageBox.Show(Resources.strMsgWrongHost, Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int nPort;
            // The five-character limit still allows 0 or 99999, so the range 1 to 65535 is checked
            // here.
            if (!int.TryParse(svrPortTextBox.Text, out nPort) || nPort < 1 || nPort > 65535)
            {
                MessageBox.Show(Resources.strMsgWrongPort, Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ConfData confData = Content.m_inst.m_confData;
            confData.m_bUseHost = !bIp;
            confData.m_strSvrPcName = bIp ? string.Empty : strHost;
            confData.m_svrIp = bIp ? ipAds : new IPAddress(0L);
            confData.m_nSvrPort = nPort;
            // When m_bSamePort is set, the client port follows the new server port.
            if (confData.m_bSamePort)
            {
                confData.m_nCltPort = nPort;
            }
            if (confData.saveFile())
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void svrPortTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar < '0' || '9' < e.KeyChar) && e.KeyChar != '\b')
            {
                e.Handled = true;
            }
        }
    }
}
