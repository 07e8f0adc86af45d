/*
 * Dialog for choosing power on or off for the checked entries by their power value. On load the
 * radio buttons reflect those entries in the shared searched list. Set passes 1 for on or 0 for
 * off to a modal ProgressForm and closes this form with OK only if that form returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoDor
{
   public class OpePwrForm : Form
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
      /// Layout and captions are applied from this form's resources; Enter triggers setButton and
      /// Esc triggers cclButton, whose DialogResult of Cancel closes the dialog.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpePwrForm));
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
         // OpePwrForm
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
         this.Name = "OpePwrForm";
         this.Load += new System.EventHandler(this.PwrOpeForm_Load);
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion

      /// <summary>
      /// コンストラクタ
      /// </summary>
      public OpePwrForm()
      {
         init();
         InitializeComponent();
      }

      private void init()
      {
      }

      private void PwrOpeForm_Load(object sender, EventArgs e)
      {
         bool bAllEq = true;
         string strPrePwrValue = string.Empty;
         int nCnt = 0;

         // Qualifying entries are checked ones with a model name and a serial number. Each power
         // value is compared with the previous one, and the loop stops at the first difference.
         foreach (MonAll monAll in Content.m_inst.m_monAllData.m_monAllSearchedList)
         {
            if (monAll.m_bChecked && monAll.m_strModelName != string.Empty && monAll.m_strSerialNo != string.Empty)
            {
               if (nCnt > 0)
               {
                  if (monAll.m_strPwrValue != strPrePwrValue)
                  {
                     bAllEq = false;
                     break;
                  }
               }

               strPrePwrValue = monAll.m_strPwrValue;

               nCnt++;
            }
         }

         // Only a unanimous "0" selects Off. A unanimous "1", any other shared value, no
         // qualifying entries, or mixed values all select On.
         if (bAllEq)
         {
            if (strPrePwrValue == "0")    // OFF
            {
               pwrOnRadioButton.Checked = false;
               pwrOffRadioButton.Checked = true;
            }
            else if (strPrePwrValue == "1")    // ON
            {
               pwrOnRadioButton.Checked = true;
               pwrOffRadioButton.Checked = false;
            }
            else  // NormalOff or Sleep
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

         ProgressForm progressForm = new ProgressForm(ProgressId.OpePwr, nValue);
         DialogResult dr = progressForm.ShowDialog(); // メッセージが全て送信完了するまでブロック
         progressForm.Dispose();
         if (dr == DialogResult.OK)
         {
            // Setting DialogResult closes this modal form with OK for its caller.
            DialogResult = DialogResult.OK;
         }
      }

      private void cclButton_Click(object sender, EventArgs e)
      {
      }
   }
}
