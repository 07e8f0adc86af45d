/*
 * Shows the stored schedule entries in a sortable list and lets the user add, change and delete
 * them. Rows are built from the list held in Content.m_inst.m_scheCtmData, and row selection is
 * copied back onto each entry's m_bSelected flag, so deletion and button enabling work on entries
 * rather than rows. Before every add, change, delete or save, checkOverwriteSche reloads storage
 * into this form's own ScheCtmData. If the overwrite flag is set, the dialog closes with Retry and
 * MainForm opens a new one. A successful save and a cancel both clear the shared list.
 */
using System;
using System.Windows.Forms;

using BelvoTix.Properties;

namespace BelvoTix
{
    /// <summary>
    /// スケジュール設定フォームクラス
    /// </summary>
    public partial class RegiScheForm : Form
    {

        /// <summary> スケジュール選択有無 </summary>
        public bool m_bSelectSche
        { get { return bSelectSche; } set { bSelectSche = value; } }
        /// <summary>
        /// True while at least one row is selected; set by scheListView_SelectedIndexChanged and
        /// reset after each list rebuild.
        /// </summary>
        private bool bSelectSche;

        /// <summary> スケジュール複数選択有無 </summary>
        public bool m_bManySche
        { get { return bManySche; } set { bManySche = value; } }
        /// <summary>
        /// True only when more than one row is selected; it triggers the delete confirmation and
        /// disables modify.
        /// </summary>
        private bool bManySche;

        /// <summary> 型式名（スケジュール仕込み先特定用） </summary>
        public string m_strModelName
        { get { return strModelName; } set { strModelName = value; } }
        private string strModelName;

        /// <summary> 製造番号（スケジュール仕込み先特定用） </summary>
        public string m_strSerialNo
        { get { return strSerialNo; } set { strSerialNo = value; } }
        private string strSerialNo;

        /// <summary> リストビューアイテムソーター </summary>
        public ListViewItemComparer m_listViewItemSorter
        { get { return listViewItemSorter; } set { listViewItemSorter = value; } }
        /// <summary>
        /// Created in setMonSorter during Load; the column-click handler and Sort depend on it
        /// existing.
        /// </summary>
        private ListViewItemComparer listViewItemSorter;

        /// <summary> スケジュールCtmデータ </summary>
        public ScheCtmData m_scheCtmData
        { get { return scheCtmData; } set { scheCtmData = value; } }
        /// <summary>
        /// A separate instance used only by checkOverwriteSche, so probing storage for the
        /// overwrite flag does not reload the shared list.
        /// </summary>
        private ScheCtmData scheCtmData;

        //#####################################################################
        // メソッド
        //#####################################################################

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RegiScheForm()
        {
            init();
            InitializeComponent();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void init()
        {
            m_bSelectSche = false;
            m_bManySche = false;
            m_strModelName = string.Empty;
            m_strSerialNo = string.Empty;
            m_scheCtmData = new ScheCtmData();
        }

        //#####################################################################
        // イベント
        //#####################################################################

        //========================================
        void RegiScheForm_Load(object sender, EventArgs e)
        //========================================
        {
            // setMonSorter must run first so the list has its sorter. loadScheCtm clears and loads
            // the shared list and shows the overwrite notice, and loadScheListView then loads
            // again and builds the rows.
            if (setMonSorter() && loadScheCtm())
            {
                scheListView.Items.Clear();
                if (loadScheListView())
                {
                    // 曜日降順ソート＞時間コロン区切り降順ソート
                    this.scheListView_ColumnClick(this.scheListView, new ColumnClickEventArgs(2));
                    // Trace from the comparer's start at column 0, ascending: the click on column
                    // 2 above sorts by time ascending, since a new column keeps the order; this
                    // click moves to column 1 and sorts by day ascending.
                    this.scheListView_ColumnClick(this.scheListView, new ColumnClickEventArgs(1));
                    // This is the same column again, so the comparer flips to descending and the
                    // final order is by day, descending.
                    this.scheListView_ColumnClick(this.scheListView, new ColumnClickEventArgs(1));
                }
            }
        }

        //========================================
        private void setButton_Click(object sender, EventArgs e)
        //========================================
        {
            // Retry closes this modal dialog without saving, and MainForm reopens a fresh one that
            // loads the overwritten schedules.
            if (this.checkOverwriteSche())
            {
                this.DialogResult = DialogResult.Retry;
                return;
            }

            if ( Content.m_inst.m_scheCtmData.saveScheCtmData() )
            {   // save OK
                // The shared list is cleared only after a successful save. If the save fails it
                // keeps the edits, but the dialog still closes with OK.
                Content.m_inst.m_scheCtmData.m_scheCtmList.Clear();
            }

            this.DialogResult = DialogResult.OK;
        }

        //========================================
        private void cclButton_Click(object sender, EventArgs e)
        //========================================
        {
            // The button's DialogResult is Cancel, so the form closes after this; clearing the
            // shared list drops any unsaved deletions.
            Content.m_inst.m_scheCtmData.m_scheCtmList.Clear();
        }

        //========================================
        private void newScheButton_Click(object sender, EventArgs e)
        //========================================
        {
            if (this.checkOverwriteSche())
            {
                this.DialogResult = DialogResult.Retry;
                return;
            }
            
            NewScheForm newScheForm = new NewScheForm(NewScheForm.FormId.New);
            // refreshScheListView rebuilds the rows from the in-memory shared list without
            // reloading storage. The new rows start unselected, so m_bSelectSche is reset.
            if (newScheForm.ShowDialog() == DialogResult.OK &&
                this.refreshScheListView())
            {
                m_bSelectSche = false;
                this.setButtonCondition();
            }
        }

        //========================================
        private void modScheButton_Click(object sender, EventArgs e)
        //========================================
        {
            if (this.checkOverwriteSche())
            {
                this.DialogResult = DialogResult.Retry;
                return;
            }

            // Opens the same dialog in Mod mode; the rest mirrors the add path.
            NewScheForm newScheForm = new NewScheForm(NewScheForm.FormId.Mod);
            if (newScheForm.ShowDialog() == DialogResult.OK &&
                this.refreshScheListView())
            {
                m_bSelectSche = false;
                this.setButtonCondition();
            }
        }

        //========================================
        private void delScheButton_Click(object sender, EventArgs e)
        //========================================
        {
            if (this.checkOverwriteSche())
            {
                this.DialogResult = DialogResult.Retry;
                return;
            }

            bool bDelOK = false;
            // Several selected rows need a Yes in the confirmation box; a single selection is
            // deleted at once.
            if (m_bManySche)
            {   // スケジュール複数選択

                if (MessageBox.Show(Resources.strMsgDelSche,
                                    Resources.strMsgTitleConfirm,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    bDelOK = true;
                }
            }
            else
            {   // スケジュール一つ選択
                bDelOK = true;
            }

            if (bDelOK)
            {
                // Removing an entry shifts later entries down, so i-- revisits the same index.
                // Example: for [A selected, B selected, C], i = 0 removes A, i is 0 again and B is
                // removed, then C at index 0 stays. Only the in-memory list changes until save.
                for (int i = 0 ; i < Content.m_inst.m_scheCtmData.m_scheCtmList.Count ; i++)
                {
                    ScheCtm scheCtm = Content.m_inst.m_scheCtmData.m_scheCtmList[i];
                    if (scheCtm.m_bSelected)
                    {   // 選択スケジュール
                        Content.m_inst.m_scheCtmData.m_scheCtmList.RemoveAt(i);
                        i--;
                    }
                }

                if (this.refreshScheListView())
                {
                    m_bSelectSche = false;
                    this.setButtonCondition();
                }
            }
        }

        //========================================
        private void scheListView_ColumnClick(object sender, ColumnClickEventArgs e)
        //========================================
        {
            // Setting Column flips the order when the same column is clicked again; Sort then runs
            // the comparer.
            m_listViewItemSorter.Column = e.Column;
            scheListView.Sort();
        }

        //========================================
        private void scheListView_SelectedIndexChanged(object sender, EventArgs e)
        //========================================
        {
            if (scheListView.SelectedItems.Count > 0)
            {
                m_bSelectSche = true;
            }
            else
            {
                m_bSelectSche = false;
            } 

            if (scheListView.SelectedItems.Count > 1)
            {   // 複数選択
                m_bManySche = true;
            }
            else
            {   // 単一選択
                m_bManySche = false;
            }

            // ScheListで選択されているアイテムにしか
            // m_bSelected = trueを立ててはならない
            bool bSelect;
            // A row identifies an entry only by its day text and its hour:minute text. Every entry
            // matching a selected row's day and time is flagged, and all other entries are
            // cleared.
            foreach (ScheCtm scheCtm in Content.m_inst.m_scheCtmData.m_scheCtmList)
            {
                bSelect = false;
                foreach (ListViewItem listViewItem in scheListView.SelectedItems)
                {
                    // SubItems[1] and SubItems[2] are the day and time columns built in
                    // loadScheListView.
                    if (scheCtm.m_strDayCtm == listViewItem.SubItems[1].Text &&
                        scheCtm.m_strHour + ":" + scheCtm.m_strMinute == listViewItem.SubItems[2].Text)
                    {
                        bSelect = true;
                        break;
                    }
                }

                if ( bSelect )
                {   // 選択判定OK
                    scheCtm.m_bSelected = true;
                }
                else
                {
                    scheCtm.m_bSelected = false;
                }

            }

            this.setButtonCondition();
        }

        //#####################################################################
        // 処理メソッド群
        //#####################################################################

        /// <summary>
        /// リストビューソート設定
        /// </summary>
        private bool setMonSorter()
        {
            bool tmpFlag = false;

            // A new comparer on each call, starting at column 0, ascending, in string mode.
            m_listViewItemSorter = new ListViewItemComparer();
            // (0)Author->String
            // (1)Day->Day(独自)
            // (2)Time->String
            // (3)Point->String
            m_listViewItemSorter.ColumnModes = new ListViewItemComparer.ComparerMode[]
            {
                ListViewItemComparer.ComparerMode.String,
                ListViewItemComparer.ComparerMode.Day,
                ListViewItemComparer.ComparerMode.String,
                ListViewItemComparer.ComparerMode.String
            };
            this.scheListView.ListViewItemSorter = m_listViewItemSorter;

            tmpFlag = true;

            // Always true; RegiScheForm_Load still checks it.
            return tmpFlag;
        }

        /// <summary>
        /// スケジュールリストビュー読み込み
        /// </summary>
        private bool loadScheListView()
        {
            bool tmpFlag = false;

            // 初期化
            scheListView.Items.Clear();

            // Reloads storage into the shared list before building rows. If the load fails, the
            // list stays empty and false is returned.
            if (Content.m_inst.m_scheCtmData.loadScheCtmData())
            {
                foreach (ScheCtm scheCtm in Content.m_inst.m_scheCtmData.m_scheCtmList)
                {
                    // This column order (author, day, time, power) must match the comparer's
                    // column modes and the SubItems indexes used to match selections.
                    string[] sArray = { scheCtm.m_strAuthorIdCtm,
                                        scheCtm.m_strDayCtm,
                                        scheCtm.m_strHour + ":" + scheCtm.m_strMinute,
                                        scheCtm.m_strPwrValueCtm };
                    ListViewItem lvi = new ListViewItem(sArray);
                    scheListView.Items.Add(lvi);
                }

                if (this.setButtonCondition())
                {
                    tmpFlag = true;
                }
            }

            return tmpFlag;
        }

        /// <summary>
        /// スケジュールリストビュー再描画
        /// </summary>
        private bool refreshScheListView()
        {
            bool tmpFlag = false;

            // 初期化
            scheListView.Items.Clear();
            // Unlike loadScheListView, this does not reload storage, so in-memory edits are shown.
            foreach (ScheCtm scheCtm in Content.m_inst.m_scheCtmData.m_scheCtmList)
            {
                string[] sArray = { scheCtm.m_strAuthorIdCtm,
                                    scheCtm.m_strDayCtm,
                                    scheCtm.m_strHour + ":" + scheCtm.m_strMinute,
                                    scheCtm.m_strPwrValueCtm };
                ListViewItem lvi = new ListViewItem(sArray);
                scheListView.Items.Add(lvi);
            }

            if (this.setButtonCondition())
            {
                tmpFlag = true;
            }

            return tmpFlag;
        }

        /// <summary>
        /// 追加・変更・削除ボタン押下状態設定
        /// </summary>
        private bool setButtonCondition()
        {
            bool tmpFlag = false;

            // 新規ボタン設定
            if (Content.m_inst.m_scheCtmData.m_scheCtmList.Count >= Content.m_inst.m_confData.m_nScheduleMaxNum)
            {
                // Example: with m_nScheduleMaxNum at 10 and 10 entries, adding is disabled; at 9
                // entries it is enabled.
                this.newScheButton.Enabled = false;
            }
            else
            {
                this.newScheButton.Enabled = true;
            }

            // Modify and delete stay disabled when the list is empty, when nothing is selected, or
            // when any selected entry's author id equals the name of LibSche.Auther.Admin.
            if (Content.m_inst.m_scheCtmData.m_scheCtmList.Count > 0)
            {
                if (m_bSelectSche)
                {
                    bool bAdmin = false;

                    foreach (ScheCtm scheCtm in Content.m_inst.m_scheCtmData.m_scheCtmList)
                    {   // 操作者ADMIN
                        if (scheCtm.m_bSelected &&
                            (scheCtm.m_strAuthorId ==
                                LibSche.Auther.Admin.ToString())
                            )  // システムスケジュール仕込み
                        {
                            bAdmin = true;
                            break;
                        }
                    }

                    if (bAdmin)
                    {
                        this.modScheButton.Enabled = false;
                        this.delScheButton.Enabled = false;
                    }
                    else
                    {   // 操作者がスケジュールのAuthorId
                        // Delete works for one or many non-admin selections; modify works only for
                        // exactly one.
                        this.delScheButton.Enabled = true;

                        if (m_bManySche)
                        {   // スケジュール複数選択
                            this.modScheButton.Enabled = false;
                        }
                        else
                        {   // スケジュール一つ選択
                            this.modScheButton.Enabled = true;
                        }
                    }
                }
                else
                {   // スケジュール未選択
                    this.modScheButton.Enabled = false;
                    this.delScheButton.Enabled = false;
                }
            }
            else
            {   // スケジュールゼロ
                this.modScheButton.Enabled = false;
                this.delScheButton.Enabled = false;
            }

            // Always true, so the callers' checks on it never fail.
            tmpFlag = true;

            return tmpFlag;
        }

        /// <summary>
        /// スケジュール上書き判定
        /// </summary>
        private bool checkOverwriteSche()
        {
            bool tmpFlag = false;

            // The flag is read only after a successful load into the private instance; a failed
            // load counts as no overwrite.
            if (m_scheCtmData.loadScheCtmData() && m_scheCtmData.m_bOverWriteSche)
            {
                tmpFlag = true;
            }

            return tmpFlag;
        }

        /// <summary>
        /// スケジュールCtm読込
        /// </summary>
        private bool loadScheCtm()        
        {
            bool tmpFlag = false;

            // Cleared first, so entries from an earlier load are not kept even if loading fails.
            Content.m_inst.m_scheCtmData.m_scheCtmList.Clear();

            if (Content.m_inst.m_scheCtmData.loadScheCtmData())
            {
                if (Content.m_inst.m_scheCtmData.m_bOverWriteSche)
                {
                    MessageBox.Show(Resources.strMsgOverWriteSche,
                                    Resources.strMsgTitleInfo,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);

                    // Clearing the flag and saving makes the notice appear only once. The save
                    // result is ignored, and the method still returns true.
                    Content.m_inst.m_scheCtmData.m_bOverWriteSche = false;
                    Content.m_inst.m_scheCtmData.saveScheCtmData();
                }

                tmpFlag = true;
            }

            return tmpFlag;
        }
    }

}
