/*
 * Lets the user set one place value and asset number for every monitor that is checked in
 * Content.m_inst.m_monAllData's searched list and has both a model name and a serial number. On
 * load the dialog shows the values of the first such monitor. OK refuses text that contains any
 * PROHIBIT_CHARS character, and asks for confirmation when two or more monitors are affected. It
 * then writes both texts to each monitor's row, keyed by MonId, through LibDb.execUpdateMonTbl,
 * and closes with OK. Cancel closes through the button's DialogResult without writing anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using IxvoDor.Properties;

namespace IxvoDor
{
   /// <summary>
   /// チェックされたモニタの管理情報（設置場所、資産番号）を登録する画面
   /// </summary>
   public class RegiManageInfoForm : Form
   {
      /// <summary>使用できない文字（CSV出力と検索に使う文字）</summary>
      private static readonly char[] PROHIBIT_CHARS = { '\\', '/', ':', '*', '?', '"', '<', '>', '|', ',' };

      private Label placeTitleLabel;
      private TextBox placeTextBox;
      private Label assetTitleLabel;
      private TextBox assetTextBox;
      private Button okButton;
      private Button cclButton;

      public RegiManageInfoForm()
      {
         InitializeComponent();
      }

      private void InitializeComponent()
      {
         this.placeTitleLabel = new Label();
         this.placeTextBox = new TextBox();
         this.assetTitleLabel = new Label();
         this.assetTextBox = new TextBox();
         this.okButton = new Button();
         this.cclButton = new Button();
         this.SuspendLayout();
         this.placeTitleLabel.Location = new System.Drawing.Point(12, 15);
         this.placeTitleLabel.Size = new System.Drawing.Size(100, 20);
         this.placeTitleLabel.Text = Resources.strColPlaceValue + ":";
         this.placeTextBox.Location = new System.Drawing.Point(120, 12);
         this.placeTextBox.Size = new System.Drawing.Size(220, 23);
         this.placeTextBox.MaxLength = 100;
         this.placeTextBox.Name = "placeTextBox";
         this.assetTitleLabel.Location = new System.Drawing.Point(12, 46);
         this.assetTitleLabel.Size = new System.Drawing.Size(100, 20);
         this.assetTitleLabel.Text = Resources.strColAssetNo + ":";
         this.assetTextBox.Location = new System.Drawing.Point(120, 43);
         this.assetTextBox.Size = new System.Drawing.Size(220, 23);
         this.assetTextBox.MaxLength = 100;
         this.assetTextBox.Name = "assetTextBox";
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
         this.Controls.Add(this.placeTitleLabel);
         this.Controls.Add(this.placeTextBox);
         this.Controls.Add(this.assetTitleLabel);
         this.Controls.Add(this.assetTextBox);
         this.Controls.Add(this.okButton);
         this.Controls.Add(this.cclButton);
         this.FormBorderStyle = FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.StartPosition = FormStartPosition.CenterParent;
         this.Name = "RegiManageInfoForm";
         this.Text = Resources.strRegiManageInfo;
         this.Load += new EventHandler(this.RegiManageInfoForm_Load);
         this.ResumeLayout(false);
      }

      private List<MonAll> getCheckedMonList()
      {
         return Content.m_inst.m_monAllData.m_monAllSearchedList.FindAll(
            monAll => monAll.m_bChecked && monAll.m_strModelName != string.Empty && monAll.m_strSerialNo != string.Empty);
      }

      /// <summary>
      /// 最初にチェックされたモニタの管理情報を表示する
      /// </summary>
      private void RegiManageInfoForm_Load(object sender, EventArgs e)
      {
         List<MonAll> monList = getCheckedMonList();
         if (monList.Count > 0)
         {
            placeTextBox.Text = monList[0].m_strPlaceValue;
            assetTextBox.Text = monList[0].m_strAssetValue;
         }
      }

      private void okButton_Click(object sender, EventArgs e)
      {
         // For example "Room 3/4" contains '/', so the error box appears, nothing is saved and the
         // dialog stays open.
         if (placeTextBox.Text.IndexOfAny(PROHIBIT_CHARS) >= 0 || assetTextBox.Text.IndexOfAny(PROHIBIT_CHARS) >= 0)
         {
            MessageBox.Show(Resources.strMsgProhibitStr, Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }
         List<MonAll> monList = getCheckedMonList();
         if (monList.Count > 1 &&
            MessageBox.Show(Resources.strMsgDoForManyMonPlace, Resources.strMsgTitleConfirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
         {
            return;
         }
         foreach (MonAll monAll in monList)
         {
            Dictionary<string, string> condDic = new Dictionary<string, string>();
            condDic["MonId"] = monAll.m_strMonId;
            Dictionary<string, string> updDic = new Dictionary<string, string>();
            updDic["PlaceValue"] = placeTextBox.Text;
            updDic["AssetValue"] = assetTextBox.Text;
            // The in-memory MonAll values change only where the update returns true; a failed row
            // is skipped, and the dialog still closes with OK.
            if (LibDb.execUpdateMonTbl(condDic, updDic))
            {
               monAll.m_strPlaceValue = placeTextBox.Text;
               monAll.m_strAssetValue = assetTextBox.Text;
            }
         }
         DialogResult = DialogResult.OK;
      }
   }
}
