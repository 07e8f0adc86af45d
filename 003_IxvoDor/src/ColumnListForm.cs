/*
 * Lets the user choose which list columns are shown, and stores that choice in the shared
 * configuration object reached through Content.m_inst.m_confData. init builds a fixed column table
 * before the designer controls exist. On Load, each entry becomes a checkable list item, with
 * required ones checked and grayed, and then the saved flags are copied onto the optional items.
 * The ItemCheck handler keeps required items checked, and OK copies the optional flags back and
 * saves them. The table order must match the hard-coded item indexes used in both Load and OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoDor {
	public partial class ColumnListForm : Form {
		/// <summary>
		/// One column choice: its display text from resources, and whether it may never be hidden.
		/// </summary>
		struct columnItem {
			public string Name;
			public bool IsRequired;
			public columnItem(string name, bool bRequired) {
				this.Name = name;
				this.IsRequired = bRequired;
			}
		}
		private columnItem[] columnItems;

		/// <summary>
		/// Maps display text to the required flag so that ItemCheck can look up an item by its
		/// Text; it is filled in Load.
		/// </summary>
		private Dictionary<string, bool> dicColumnItem;

		public ColumnListForm() {
			// Runs before InitializeComponent, so the table and dictionary already exist when any
			// designer-wired handler runs.
			init();

			InitializeComponent();
		}

		private void init() {
			dicColumnItem = new Dictionary<string, bool>();
			// Array position becomes the ListView index. Entries 2 to 5 and 14 are required and
			// have no configuration flag; entries 0, 1 and 6 to 13 map to configuration fields.
			columnItems = new columnItem[] {
				new columnItem(Properties.Resources.strColDomainName, false),		// パソコンの場所
				new columnItem(Properties.Resources.strColPlaceValue, false),		// 用途
				new columnItem(Properties.Resources.strColPcName, true),			// パソコン名
				new columnItem(Properties.Resources.strColManufacturer, true),		// 製造元
				new columnItem(Properties.Resources.strColModelName, true),			// 型番
				new columnItem(Properties.Resources.strColSerialNo, true),			// シリアル No
				new columnItem(Properties.Resources.strColAssetNo, false),			// 管理番号
				new columnItem(Properties.Resources.strColUsageTimeValue, false),	// 使用時間
				new columnItem(Properties.Resources.strColRemainingTime, false),	// 残りの使用時間
				new columnItem(Properties.Resources.strColPwrValue, false),			// 消費電力
				new columnItem(Properties.Resources.strColEcoValue, false),			// Easy Eco Mode
				new columnItem(Properties.Resources.strColBriValue, false),			// 画面の明るさ
				new columnItem(Properties.Resources.strColPcState, false),			// 電源の状態
				new columnItem(Properties.Resources.strColKeylock, false),			// 編集ロック
				new columnItem(Properties.Resources.strColLatestLog, true),			// 最新ログ
			};
		}

		private void ColumnListForm_Load(object sender, EventArgs e) {
			foreach (columnItem item in columnItems) {
				// Dictionary.Add throws ArgumentException if two resource texts are equal, because
				// the display text is the key.
				dicColumnItem.Add(item.Name, item.IsRequired);
				ListViewItem lvItem = new ListViewItem(item.Name);
				columnListView.Items.Add(lvItem);

				// 必須項目が追加されているかどうかで判断する
				if (item.IsRequired) {
					lvItem.Checked = true;
					lvItem.BackColor = Color.LightGray;
				}
			}

			// When loading fails, the optional items keep their default unchecked state; required
			// items are never read from or written to the configuration.
			if (Content.m_inst.m_confData.loadFile()) {
				columnListView.Items[0].Checked = Content.m_inst.m_confData.m_bDomainWorkgroup;
				columnListView.Items[1].Checked = Content.m_inst.m_confData.m_bLocation;
				columnListView.Items[6].Checked = Content.m_inst.m_confData.m_bAssetTagNo;
				columnListView.Items[7].Checked = Content.m_inst.m_confData.m_bUsageTime;
				columnListView.Items[8].Checked = Content.m_inst.m_confData.m_bSuggestedTimeReplacement;
				columnListView.Items[9].Checked = Content.m_inst.m_confData.m_bMonitorPower;
				columnListView.Items[10].Checked = Content.m_inst.m_confData.m_bAutoEcoView;
				columnListView.Items[11].Checked = Content.m_inst.m_confData.m_bBrightness;
				columnListView.Items[12].Checked = Content.m_inst.m_confData.m_bPcState;
				columnListView.Items[13].Checked = Content.m_inst.m_confData.m_bKeylock;
			}
		}

		/// <summary>
		/// 列リスト選択変更イベント
		/// </summary>
		private void columnListView_ItemCheck(object sender, ItemCheckEventArgs e) {
			// 現在のアイテムを取得
			string curItem = columnListView.Items[e.Index].Text;

			// Setting NewValue back to Checked cancels any attempt to clear a required item; items
			// whose text is not in the dictionary change freely.
			if (dicColumnItem.ContainsKey(curItem)) {
				bool isRequired = dicColumnItem[curItem];
				if (isRequired) {
					// チェックは外せない
					e.NewValue = CheckState.Checked;
				}
			}
		}

		/// <summary>
		/// OKボタン押下イベント
		/// </summary>
		private void okButton_Click(object sender, EventArgs e) {
			Content.m_inst.m_confData.m_bDomainWorkgroup		= columnListView.Items[0].Checked;	// パソコンの場所
			Content.m_inst.m_confData.m_bLocation				= columnListView.Items[1].Checked;	// 用途
			Content.m_inst.m_confData.m_bAssetTagNo				= columnListView.Items[6].Checked;	// 管理番号
			Content.m_inst.m_confData.m_bUsageTime				= columnListView.Items[7].Checked;	// 使用時間
			Content.m_inst.m_confData.m_bSuggestedTimeReplacement = columnListView.Items[8].Checked;	// 残りの使用時間
			Content.m_inst.m_confData.m_bMonitorPower			= columnListView.Items[9].Checked;	// 消費電力
			Content.m_inst.m_confData.m_bAutoEcoView			= columnListView.Items[10].Checked; // Easy Eco Mode
			Content.m_inst.m_confData.m_bBrightness				= columnListView.Items[11].Checked; // 画面の明るさ
			Content.m_inst.m_confData.m_bPcState				= columnListView.Items[12].Checked; // 電源の状態
			Content.m_inst.m_confData.m_bKeylock				= columnListView.Items[13].Checked; // Key Lock

			// 設定を保存
			if (Content.m_inst.m_confData.saveFile()) {
				// Only a successful save closes the dialog with OK. If saveFile returns false, the
				// form stays open, though the flags above have already been changed in memory.
				this.DialogResult = DialogResult.OK;
			}
		}
	}
}
