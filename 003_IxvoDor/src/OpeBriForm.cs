/*
 * Modal dialog that lets the user pick a brightness percentage from 0 to 100 for the checked
 * monitors and passes it to a ProgressForm that sends the request. On load it shows the level of
 * the first checked monitor that has usable values. It closes with OK only when the progress
 * dialog returns OK.
 */
using System;
using System.Windows.Forms;

using IxvoDor.Properties;

namespace IxvoDor
{
   /// <summary>
   /// チェックされたモニタの明るさ（百分率）を設定する画面
   /// </summary>
   public class OpeBriForm : Form
   {
      private Label briTitleLabel;
      private NumericUpDown briNumericUpDown;
      private Button setButton;
      private Button cclButton;

      public OpeBriForm()
      {
         InitializeComponent();
      }

      private void InitializeComponent()
      {
         this.briTitleLabel = new Label();
         this.briNumericUpDown = new NumericUpDown();
         this.setButton = new Button();
         this.cclButton = new Button();
         this.SuspendLayout();
         this.briTitleLabel.Location = new System.Drawing.Point(12, 16);
         this.briTitleLabel.Size = new System.Drawing.Size(110, 20);
         this.briTitleLabel.Text = Resources.strOpeBri + " (%):";
         this.briNumericUpDown.Location = new System.Drawing.Point(130, 14);
         this.briNumericUpDown.Size = new System.Drawing.Size(80, 23);
         this.briNumericUpDown.Minimum = 0;
         this.briNumericUpDown.Maximum = 100;
         this.setButton.Location = new System.Drawing.Point(76, 52);
         this.setButton.Size = new System.Drawing.Size(90, 28);
         this.setButton.Text = "Set";
         this.setButton.Click += new EventHandler(this.setButton_Click);
         this.cclButton.Location = new System.Drawing.Point(174, 52);
         this.cclButton.Size = new System.Drawing.Size(90, 28);
         this.cclButton.Text = "Cancel";
         this.cclButton.DialogResult = DialogResult.Cancel;
         this.AcceptButton = this.setButton;
         this.CancelButton = this.cclButton;
         this.ClientSize = new System.Drawing.Size(276, 92);
         this.Controls.Add(this.briTitleLabel);
         this.Controls.Add(this.briNumericUpDown);
         this.Controls.Add(this.setButton);
         this.Controls.Add(this.cclButton);
         this.FormBorderStyle = FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.StartPosition = FormStartPosition.CenterParent;
         this.Name = "OpeBriForm";
         this.Text = Resources.strOpeBri;
         this.Load += new EventHandler(this.OpeBriForm_Load);
         this.ResumeLayout(false);
      }

      /// <summary>
      /// 最初にチェックされたモニタの明るさ（百分率）を表示する
      /// </summary>
      private void OpeBriForm_Load(object sender, EventArgs e)
      {
         foreach (MonAll monAll in Content.m_inst.m_monAllData.m_monAllSearchedList)
         {
            int nValue, nMax;
            if (monAll.m_bChecked && int.TryParse(monAll.m_strBriValue, out nValue) && int.TryParse(monAll.m_strBriMaxValue, out nMax) && nMax > 0)
            {
               // The raw value becomes a percentage by integer division and is clamped, e.g. 40 of
               // a maximum of 80 gives 50. If no checked monitor qualifies, the control keeps its
               // initial value.
               briNumericUpDown.Value = Math.Min(100, Math.Max(0, nValue * 100 / nMax));
               break;
            }
         }
      }

      private void setButton_Click(object sender, EventArgs e)
      {
         ProgressForm progressForm = new ProgressForm(ProgressId.OpeBri, (int)briNumericUpDown.Value);
         if (progressForm.ShowDialog() == DialogResult.OK) // メッセージが全て送信完了するまでブロック
         {
            DialogResult = DialogResult.OK;
         }
      }
   }
}
