/*
 * Modal dialog that chooses key lock on or off for the checked monitors, preselected from their
 * current state. It passes 1 or 0 to a ProgressForm that sends the request and closes with OK only
 * when that dialog does.
 */
using System;
using System.Windows.Forms;

using IxvoDor.Properties;

namespace IxvoDor
{
   /// <summary>
   /// チェックされたモニタのキーロックを設定する画面
   /// </summary>
   public class OpeKeyForm : Form
   {
      private RadioButton keyOnRadioButton;
      private RadioButton keyOffRadioButton;
      private Button setButton;
      private Button cclButton;

      public OpeKeyForm()
      {
         InitializeComponent();
      }

      private void InitializeComponent()
      {
         this.keyOnRadioButton = new RadioButton();
         this.keyOffRadioButton = new RadioButton();
         this.setButton = new Button();
         this.cclButton = new Button();
         this.SuspendLayout();
         this.keyOnRadioButton.Location = new System.Drawing.Point(12, 12);
         this.keyOnRadioButton.Size = new System.Drawing.Size(100, 24);
         this.keyOnRadioButton.Text = Resources.strOn;
         this.keyOffRadioButton.Location = new System.Drawing.Point(120, 12);
         this.keyOffRadioButton.Size = new System.Drawing.Size(100, 24);
         this.keyOffRadioButton.Text = Resources.strOff;
         this.setButton.Location = new System.Drawing.Point(76, 48);
         this.setButton.Size = new System.Drawing.Size(90, 28);
         this.setButton.Text = "Set";
         this.setButton.Click += new EventHandler(this.setButton_Click);
         this.cclButton.Location = new System.Drawing.Point(174, 48);
         this.cclButton.Size = new System.Drawing.Size(90, 28);
         this.cclButton.Text = "Cancel";
         this.cclButton.DialogResult = DialogResult.Cancel;
         this.AcceptButton = this.setButton;
         this.CancelButton = this.cclButton;
         this.ClientSize = new System.Drawing.Size(276, 88);
         this.Controls.Add(this.keyOnRadioButton);
         this.Controls.Add(this.keyOffRadioButton);
         this.Controls.Add(this.setButton);
         this.Controls.Add(this.cclButton);
         this.FormBorderStyle = FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.StartPosition = FormStartPosition.CenterParent;
         this.Name = "OpeKeyForm";
         this.Text = Resources.strOpeKeylock;
         this.Load += new EventHandler(this.OpeKeyForm_Load);
         this.ResumeLayout(false);
      }

      /// <summary>
      /// チェックされたモニタが全てキーロック中ならOn、それ以外はOffを選択する
      /// </summary>
      private void OpeKeyForm_Load(object sender, EventArgs e)
      {
         // Exists guards against an empty selection, where TrueForAll alone would be true.
         // Unchecked monitors are ignored, so one checked monitor with any value other than "1"
         // selects Off.
         bool bAllOn = Content.m_inst.m_monAllData.m_monAllSearchedList.Exists(monAll => monAll.m_bChecked)
            && Content.m_inst.m_monAllData.m_monAllSearchedList.TrueForAll(monAll => !monAll.m_bChecked || monAll.m_strKeylockValue == "1");
         keyOnRadioButton.Checked = bAllOn;
         keyOffRadioButton.Checked = !bAllOn;
      }

      private void setButton_Click(object sender, EventArgs e)
      {
         ProgressForm progressForm = new ProgressForm(ProgressId.OpeKeylock, keyOnRadioButton.Checked ? 1 : 0);
         if (progressForm.ShowDialog() == DialogResult.OK) // メッセージが全て送信完了するまでブロック
         {
            DialogResult = DialogResult.OK;
         }
      }
   }
}
