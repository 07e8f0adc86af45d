/*
 * Dialog for choosing power on or off for the checked entries by their PC state. On load it
 * presets the radio buttons from the shared searched list. Set passes 1 for on or 0 for off to a
 * modal ProgressForm and closes this form with OK when that form returns OK. Cancel closes the
 * dialog through the button's DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoDor.Properties;

namespace IxvoDor
{
   public class OpePcPwrForm : Form
   {
      private System.ComponentModel.IContainer components = null;
      private Button cclButton;
      private Button setButton;
      private RadioButton pwrOffRadioButton;
      private RadioButton pwrOnRadioButton;

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Text, sizes and positions come from this form's resource file via ApplyResources;
      /// setButton is the AcceptButton and cclButton the CancelButton, so Enter and Esc reach them.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpePcPwrForm));
         this.cclButton = new System.Windows.Forms.Button();
         this.setButton = new System.Windows.Forms.Button();
         this.pwrOffRadioButton = new System.Windows.Forms.RadioButton();
         this.pwrOnRadioButton = new System.Windows.Forms.RadioButton();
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
         // pwrOffRadioButton
         // 
         this.pwrOffRadioButton.AccessibleDescription = null;
         this.pwrOffRadioButton.AccessibleName = null;
         resources.ApplyResources(this.pwrOffRadioButton, "pwrOffRadioButton");
         this.pwrOffRadioButton.BackgroundImage = null;
         this.pwrOffRadioButton.Font = null;
         this.pwrOffRadioButton.Name = "pwrOffRadioButton";
         this.pwrOffRadioButton.TabStop = true;
         this.pwrOffRadioButton.UseVisualStyleBackColor = true;
         // 
         // pwrOnRadioButton
         // 
         this.pwrOnRadioButton.AccessibleDescription = null;
         this.pwrOnRadioButton.AccessibleName = null;
         resources.ApplyResources(this.pwrOnRadioButton, "pwrOnRadioButton");
         this.pwrOnRadioButton.BackgroundImage = null;
         this.pwrOnRadioButton.Font = null;
         this.pwrOnRadioButton.Name = "pwrOnRadioButton";
         this.pwrOnRadioButton.TabStop = true;
         this.pwrOnRadioButton.UseVisualStyleBackColor = true;
         // 
         // OpePcPwrForm
         // 
         this.AcceptButton = this.setButton;
         this.AccessibleDescription = null;
         this.AccessibleName = null;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackgroundImage = null;
         this.CancelButton = this.cclButton;
         this.Controls.Add(this.pwrOffRadioButton);
         this.Controls.Add(this.pwrOnRadioButton);
         this.Controls.Add(this.cclButton);
         this.Controls.Add(this.setButton);
         this.Font = null;
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.Icon = null;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "OpePcPwrForm";
         this.Load += new System.EventHandler(this.PwrOpePcForm_Load);
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion

      /// <summary>
      /// コンストラクタ
      /// </summary>
      public OpePcPwrForm()
      {
         init();
         InitializeComponent();
      }

      private void init()
      {
      }

      private void PwrOpePcForm_Load(object sender, EventArgs e)
      {
         bool bAllEq = true;
         string strPrePcStateValue = string.Empty;
         int nCnt = 0;

         // Only entries that are checked and have both a model name and a serial number take part.
         // The first one sets the reference state, and the loop stops at the first one that
         // differs.
         foreach (MonAll monAll in Content.m_inst.m_monAllData.m_monAllSearchedList)
         {
            if (monAll.m_bChecked && monAll.m_strModelName != string.Empty && monAll.m_strSerialNo != string.Empty)
            {
               if (nCnt > 0)
               {
                  if (monAll.m_strPcStateValue != strPrePcStateValue)
                  {
                     bAllEq = false;
                     break;
                  }
               }

               strPrePcStateValue = monAll.m_strPcStateValue;

               nCnt++;
            }
         }

         if (bAllEq)
         {
            // Off is shown only when every qualifying entry has state "0". With no qualifying
            // entries the value stays empty, so On is chosen.
            if (strPrePcStateValue == "0")    // OFF
            {
               pwrOnRadioButton.Checked = false;
               pwrOffRadioButton.Checked = true;
            }
            else                             // ON or SLEEP or HIBERNATE or NOTFOUND or AMBIGUATE
            {
               pwrOnRadioButton.Checked = true;
               pwrOffRadioButton.Checked = false;
            }
         }
         else // ALLDIF
         {
            pwrOnRadioButton.Checked = true;
            pwrOffRadioButton.Checked = false;
         }
      }

      private void setButton_Click(object sender, EventArgs e)
      {
         int nValue = 0;

         if (pwrOnRadioButton.Checked)
         {
            nValue = 1;
         }
         else
         {
            nValue = 0;
         }

         ProgressForm progressForm = new ProgressForm(ProgressId.OpePcPwr, nValue);
         DialogResult dr = progressForm.ShowDialog(); // メッセージが全て送信完了するまでブロック
         if (dr == DialogResult.OK)
         {
            ProgressId progressId = progressForm.m_progressId;
            // The extra notice appears only for a power-on request that completed with OK.
            if (progressId == ProgressId.OpePcPwr && progressForm.m_nValue == 1)
            {
               MessageBox.Show(Resources.strMsgCheckPcStatePowerOn, Resources.strOpePcPwr, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Setting DialogResult on this modal form closes it and hands OK to its caller.
            DialogResult = DialogResult.OK;
         }
         progressForm.Dispose();
      }

      private void cclButton_Click(object sender, EventArgs e)
      {
      }
   }
}
