/*
 * Edits a single port number that is used for both the server and client settings. On load the box
 * shows 3700, or the stored server port if the config file loads. OK checks the text, writes the
 * port to the shared config, and closes the dialog only when saving succeeds.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using IxvoDor.Properties;

namespace IxvoDor
{
    public partial class NetConfForm : System.Windows.Forms.Form
    {
        public NetConfForm()
        {
            init();
            InitializeComponent();
        }
        private void init(){
        }

        private void NetConfForm_Load(object sender, EventArgs e)
        {
            // The default stays in the box when loadFile returns false.
            svrPortTextBox.Text = "3700";

            if (Content.m_inst.m_confData.loadFile())
            {
                svrPortTextBox.Text = Content.m_inst.m_confData.m_nSvrPort.ToString();
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            int nPort = 0;
            bool bCheck = false;

            int nWritePort = 0;

            // Empty or overflowing text fails TryParse; 1 through 65535 is accepted.
            if (Int32.TryParse(svrPortTextBox.Text, out nWritePort))
            {
                if (nWritePort >= 1 && nWritePort <= 65535)
                {
                    nPort = nWritePort;
                    bCheck = true;
                }
            }

            if (!bCheck)
            {
                MessageBox.Show(Resources.strMsgWrongPort,
                                Resources.strMsgTitleErr,
                                 MessageBoxButtons.OK, 
                                 MessageBoxIcon.Error);
                return;
            }

            // The same value goes to both server and client port, with the same-port flag set.
            Content.m_inst.m_confData.m_bSamePort = true;
            Content.m_inst.m_confData.m_nSvrPort = nPort;
            Content.m_inst.m_confData.m_nCltPort = nPort;
            if (Content.m_inst.m_confData.saveFile())
            {
                // Setting DialogResult closes the modal dialog; if saveFile fails, the dialog
                // stays open.
                DialogResult = DialogResult.OK;
            }
        }

        private void cclButton_Click(object sender, EventArgs e)
        {
        }

        private void svrPortTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar < '0' || '9' < e.KeyChar)
            {
                // Backspace is let through so digits can still be deleted.
                if (e.KeyChar != '\b')
                    e.Handled = true;
            }
        }
    }
}
