/*
 * Edits the schedule list shared through Content for the checked monitors and, on confirmation,
 * hands registration to a progress dialog. Loading runs off the UI thread: Load disables the form
 * and starts a BackgroundWorker. DoWork deletes stale one-shot schedules, checks whether every
 * checked PC has the same schedule strings, and then either loads that schedule data or clears it.
 * initTimer polls m_bReading; once the worker clears it, the timer re-enables the form, installs
 * the sorter and fills the list view. Selection in the list view is mirrored into each ScheCtm's
 * m_bSelected flag. The new, modify and delete handlers change the shared list and rebuild the
 * view, and setButtonCondition then recomputes which buttons are usable.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Data.Common;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using log4net.Layout;
using log4net.Core;

namespace IxvoDor
{
    /// <summary>
    /// スケジュール登録フォームクラス
    /// </summary>
    public partial class RegiScheForm : Form
    {
        /// <summary>
        /// True while at least one list row is selected. Together with m_bManySche it decides which
        /// buttons setButtonCondition enables.
        /// </summary>
        private bool bSelectSche;
        /// <summary>
        /// リスト選択スケジュールプロパティ
        /// </summary>
        public bool m_bSelectSche
        {
            get { return bSelectSche; }
            set { bSelectSche = value; }
        }
        /// <summary>
        /// True only when more than one row is selected. It disables the modify button and makes
        /// delete ask for confirmation first.
        /// </summary>
        private bool bManySche;
        /// <summary>
        /// 複数スケジュールプロパティ
        /// </summary>
        public bool m_bManySche
        {
            get { return bManySche; }
            set { bManySche = value; }
        }
        /// <summary>
        /// Overwritten with the PC id of each qualifying monitor in turn, both in delOnceSche and
        /// in DoWork, so after loading it holds the id of the last monitor visited.
        /// </summary>
        private string strPcId;
        /// <summary>
        /// PCIDプロパティ
        /// </summary>
        public string m_strPcId
        {
            get { return strPcId; }
            set { strPcId = value; }
        }
        /// <summary>
        /// Created by setMonSorter once loading finishes. scheListView_ColumnClick dereferences it,
        /// so column sorting must not run before that.
        /// </summary>
        private ListViewItemComparer listViewItemSorter;
        /// <summary>
        /// ソート用比較クラスプロパティ
        /// </summary>
        public ListViewItemComparer m_listViewItemSorter
        {
            get { return listViewItemSorter; }
            set { listViewItemSorter = value; }
        }
        /// <summary>
        /// Set on the UI thread in Load and cleared on the worker thread at the end of DoWork;
        /// initTimer polls it to learn when loading has finished.
        /// </summary>
        private bool bReading;
        /// <summary>
        /// 読込中プロパティ
        /// </summary>
        public bool m_bReading
        {
            get { return bReading; }
            set { bReading = value; }
        }
        private System.ComponentModel.BackgroundWorker scheBackgroundWorker;
        /// <summary>
        /// バックグラウンドワーカープロパティ
        /// </summary>
        public System.ComponentModel.BackgroundWorker m_scheBackgroundWorker
        {
            get { return scheBackgroundWorker; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RegiScheForm()
        {
            // init only sets fields and creates the worker without touching any control, which is
            // why it can run before InitializeComponent.
            init();
            InitializeComponent();
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void init()
        {
            m_bSelectSche = false;                  // スケジュールリスト選択フラグ
            m_bManySche = false;                    // 複数スケジュールフラグ
            m_strPcId = string.Empty;               // PCID初期化
            m_bReading = false;                     // 読込中フラグ

            // バックグラウンドワーカー非同期処理初期化
            scheBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            m_scheBackgroundWorker.WorkerSupportsCancellation = true;
            m_scheBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(
                scheBackgroundWorker_DoWork);
        }

        /// <summary>
        /// Loadイベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RegiScheForm_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;        // 砂時計カーソルに変更
            // The form stays disabled until initTimer sees that loading has finished, so the list
            // and buttons cannot be used while the shared data is half loaded.
            this.Enabled = false;       // 操作不可に設定
            m_bReading = true;                  // 読込中フラグ
            // This timer's Interval is never set, so it ticks at the Windows Forms default of 100
            // ms.
            initTimer.Enabled = true;   // 初期化用タイマー有効化
            m_scheBackgroundWorker.RunWorkerAsync();  // 非同期処理を開始
        }

        /// <summary>
        /// 初期化用タイマークリック時のイベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void initTimer_Tick(object sender, EventArgs e)
        {
            // While the worker is still reading, each tick only puts the wait cursor back.
            if (m_bReading)
            {
                Cursor.Current = Cursors.WaitCursor;        // 砂時計カーソルに変更
            }
            else
            {
                this.Enabled = true;                        // 操作可能に変更
                Cursor.Current = Cursors.Default;           // カーソルを通常に設定する
                // Stopping the timer before the setup below keeps that setup from running again on
                // later ticks.
                initTimer.Enabled = false;                  // 初期化用タイマー無効化

                // ソートの設定
                if (setMonSorter())
                {
                    // スケジュールリストビューをクリア
                    scheListView.Items.Clear();

                    // スケジュールリストビューの更新
                    if (refreshScheListView())
                    {
                        // 列ヘッダーがクリックされたことを合成する（降順ソート）
                        scheListView_ColumnClick(scheListView, new ColumnClickEventArgs(1));
                        // These three synthetic clicks sort by the time column and then twice by
                        // the day column. The resulting order and direction depend on how
                        // ListViewItemComparer handles repeated assignments of the same column.
                        scheListView_ColumnClick(scheListView, new ColumnClickEventArgs(0));
                        scheListView_ColumnClick(scheListView, new ColumnClickEventArgs(0));
                    }
                }
            }
        }

        /// <summary>
        /// バックグラウンド作業処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scheBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // 1分以内に実行しなかったワンスのスケジュールを削除する
            delOnceSche();

            bool bSameSche = true;                                      // スケジュール同一フラグ
            List<string> scheCtmStrList = new List<string>();           // スケジュールカスタムストリングリスト
            int nLoop = 0;                                              // ループ回数

            // スケジュールの読込(スケジュールカスタムデータをコピー)
            foreach (MonAll monAll in Content.m_inst.m_monAllData.m_monAllSearchedList)
            {
                if (monAll.m_bChecked           // モニターオールがチェックされているか
                    && monAll.m_strModelName != string.Empty
                    && monAll.m_strSerialNo != string.Empty)
                {
                    // Each qualifying monitor overwrites m_strPcId. The id used by loadScheCtmData
                    // below is therefore the last monitor visited, or the one whose schedules
                    // differed.
                    m_strPcId = monAll.m_strPcId;
                    // スケジュールカスタムストリングリストをクリアする
                    Content.m_inst.m_scheCtmData.m_scheCtmStrList.Clear();

                    // スケジュールストリングリスト読込
                    if (Content.m_inst.m_scheCtmData.loadScheStrList(m_strPcId)     // スケジュールストリングリストMonScheTbl読込
                        && Content.m_inst.m_scheCtmData.m_scheCtmStrList.Count > 0  // スケジュールストリングリスト件数確認
                        && nLoop > 0                                                // 2台目以降
                        && !Content.m_inst.m_scheCtmData.isSameScheStrList(scheCtmStrList))    // スケジュールストリングリストに不一致なもの存在した
                    {
                        // A mismatch requires a successful load with at least one entry, on the
                        // second or a later monitor, that differs from the previous copy. Example:
                        // the first PC yields one list and the next yields a different one, so
                        // reading stops here.
                        bSameSche = false;
                        break;
                    }
                    else
                    {
                        // A failed load or an empty list never counts as a mismatch. It falls
                        // through to this branch, and whatever its list holds becomes the copy
                        // that later monitors are compared with.
                        scheCtmStrList.Clear();
                        // スケジュールストリングリストコピー実行
                        if (Content.m_inst.m_scheCtmData.copyScheStrList(ref scheCtmStrList))
                        {
                            // nLoop counts only successful copies, so if the copy fails on the
                            // first monitor, the next monitor is still treated as the first.
                            nLoop++;
                        }
                    }
                }
            }

            // スケジュールカスタムデータ読込
            if (bSameSche)
            {
                // Loads the full schedule entries for m_strPcId, the last qualifying monitor's PC.
                // When all lists matched, that PC stands for all of them.
                if (Content.m_inst.m_scheCtmData.loadScheCtmData(m_strPcId))        // スケジュールカスタムデータMonScheTbl読込
                {
                    // スケジュールカスタムデータ読込に成功
                }
            }
            else
            {
                // When schedules differ between PCs, the editor starts from an empty list instead
                // of showing one PC's entries.
                Content.m_inst.m_scheCtmData.m_scheCtmList.Clear();
            }
            // This is cleared last so that initTimer fills the view only after the shared lists
            // are final.
            m_bReading = false;                                     // 読込中フラグ
        }

        /// <summary>
        /// 登録ボタンクリック時に呼ばれるハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void setButton_Click(object sender, EventArgs e)
        {
            DialogResult dlgRtn = MessageBox.Show(
                                IxvoDor.Properties.Resources.strMsgDoForManyMonSche,
                                IxvoDor.Properties.Resources.strMsgTitleConfirm,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question);
            // Any answer other than Yes leaves the form open and registers nothing.
            if (dlgRtn != System.Windows.Forms.DialogResult.Yes)
            {
                // はい以外が選択された場合は処理を抜ける。
                return;
            }

            // ProgressForm with the RegiSche id performs the registration. This form closes with
            // OK only when that dialog returns OK.
            ProgressForm progressForm = new ProgressForm(ProgressId.RegiSche);
            if (progressForm.ShowDialog() == DialogResult.OK)
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// キャンセルボタンクリック時に呼ばれるハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cclButton_Click(object sender, EventArgs e)
        {
            // スケジュールカスタムストリングリストをクリアする
            Content.m_inst.m_scheCtmData.m_scheCtmStrList.Clear();
        }

        /// <summary>
        /// 新規作成ボタンクリック時に呼ばれるハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newScheButton_Click(object sender, EventArgs e)
        {
            // On OK the view is rebuilt from the shared list, which drops the row selection, so
            // the selection flag is reset to match.
            NewScheForm newScheForm = new NewScheForm(NewScheForm.FormId.New);
            if (DialogResult.OK == newScheForm.ShowDialog())
            {
                // スケジュールリストビュー更新
                if (refreshScheListView())
                {
                    m_bSelectSche = false;
                    // ボタン活性化設定
                    setButtonCondition();
                }
            }
        }

        /// <summary>
        /// 変更ボタンクリック時に呼ばれるハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void modScheButton_Click(object sender, EventArgs e)
        {
            // Modify is enabled only when exactly one row is selected, so the ScheCtm entries
            // matching that row carry m_bSelected when this dialog opens.
            NewScheForm newScheForm = new NewScheForm(NewScheForm.FormId.Mod);
            if (DialogResult.OK == newScheForm.ShowDialog())
            {
                // スケジュールリストビュー更新
                if (refreshScheListView())
                {
                    m_bSelectSche = false;
                    // ボタン活性化設定
                    setButtonCondition();
                }
            }
        }

        /// <summary>
        /// 削除ボタンクリック時に呼ばれるハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void delScheButton_Click(object sender, EventArgs e)
        {
            bool bOk = false;

            // Deleting several rows asks for confirmation first; a single selected row is deleted
            // at once.
            if (m_bManySche)
            {
                DialogResult dlgRtn = MessageBox.Show(
                                    IxvoDor.Properties.Resources.strMsgDelSche,
                                    IxvoDor.Properties.Resources.strMsgTitleConfirm,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question);
                if (dlgRtn == System.Windows.Forms.DialogResult.Yes)
                {
                    bOk = true;
                }
            }
            else
            {
                bOk = true;
            }

            if (bOk)
            {
                // This handler changes only the in-memory shared list.
                for (int i = 0; i < Content.m_inst.m_scheCtmData.m_scheCtmList.Count; i++)
                {
                    ScheCtm scheCtm = Content.m_inst.m_scheCtmData.m_scheCtmList[i];
                    if (scheCtm.m_bSelected)
                    {
                        Content.m_inst.m_scheCtmData.m_scheCtmList.RemoveAt(i);
                        // After RemoveAt, the next entry shifts into index i, so i is stepped back
                        // to examine it. Example: with [A selected, B selected, C], A is removed
                        // at 0, B moves to 0 and is removed, and C stays.
                        i--;
                    }
                }

                // スケジュールリストビュー更新
                if (refreshScheListView())
                {
                    m_bSelectSche = false;
                    // ボタン活性化設定
                    setButtonCondition();
                }
            }
        }

        /// <summary>
        /// リストビューヘッダークリック時に呼ばれるハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scheListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // The comparer must already exist, because setMonSorter creates it. The comparer reads
            // Column when Sort compares the items.
            m_listViewItemSorter.Column = e.Column;
            scheListView.Sort();
        }

        /// <summary>
        /// リストビュー選択変更時のイベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scheListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (scheListView.SelectedItems.Count > 0)
            {
                m_bSelectSche = true;
            }
            else
            {
                m_bSelectSche = false;
            }

            // m_bSelectSche means any selection and m_bManySche means more than one row, so a
            // single selected row sets only the first flag.
            if (scheListView.SelectedItems.Count > 1)
            {
                m_bManySche = true;
            }
            else
            {
                m_bManySche = false;
            }

            foreach (ScheCtm scheCtm in Content.m_inst.m_scheCtmData.m_scheCtmList)
            {
                bool bExist = false;
                foreach (ListViewItem item in scheListView.SelectedItems)
                {
                    // Rows hold no reference to their ScheCtm, so entries are matched by the day
                    // text and the "hour:minute" text that refreshScheListView wrote. Example:
                    // hour "08" and minute "30" match a row whose second column reads "08:30".
                    // Entries that share both day and time are all flagged together.
                    if (scheCtm.m_strDayCtm == item.SubItems[0].Text
                    && scheCtm.m_strHour + ":" + scheCtm.m_strMinute == item.SubItems[1].Text)
                    {
                        bExist = true;
                        break;
                    }
                }

                if (bExist)
                {
                    scheCtm.m_bSelected = true;
                }
                else
                {
                    scheCtm.m_bSelected = false;
                }
            }

            // ボタン活性化設定
            setButtonCondition();
        }

        /// <summary>
        /// ソート対象を設定する
        /// </summary>
        /// <returns></returns>
        private bool setMonSorter()
        {
            bool bRtn = false;

            // 列クリックの際のソート用クラスを生成
            listViewItemSorter = new ListViewItemComparer();

            // ソートのモードを設定(1列目は曜日)
            ListViewItemComparer.ComparerMode[] columnModes = new ListViewItemComparer.ComparerMode[4];
            // The array length of 4 gives one mode per column. Only the first (day) column gets an
            // explicit mode; the other three keep the enum's default value.
            columnModes[0] = ListViewItemComparer.ComparerMode.Day;
            m_listViewItemSorter.ColumnModes = columnModes;

            // ListViewにComparerを設定
            scheListView.ListViewItemSorter = listViewItemSorter;

            // This is always true, so callers always go on to fill the list.
            bRtn = true;

            return bRtn;
        }

        /// <summary>
        /// スケジュールリストビューを更新する
        /// </summary>
        /// <returns></returns>
        private bool refreshScheListView()
        {
            bool bRtn = false;
            scheListView.Items.Clear();
            foreach (ScheCtm scheCtm in Content.m_inst.m_scheCtmData.m_scheCtmList)
            {
                // Columns follow the header order: day, time as hour:minute, power value and once
                // flag.
                string[] arrStr = new string[]
                {
                    scheCtm.m_strDayCtm,
                    scheCtm.m_strHour + ":" + scheCtm.m_strMinute,
                    scheCtm.m_strPwrValueCtm,
                    scheCtm.m_strOnceFlagCtm
                };
                ListViewItem item = new ListViewItem(arrStr);
                scheListView.Items.Add(item);
            }

            // ボタン活性化設定
            if (setButtonCondition())
            {
                // setButtonCondition always returns true, so this method does as well, and callers
                // always run their follow-up steps.
                bRtn = true;
            }

            return bRtn;
        }

        /// <summary>
        /// ボタン活性化設定
        /// </summary>
        /// <returns></returns>
        private bool setButtonCondition()
        {
            bool bRtn = false;

            // 新規作成ボタン設定
            if (Content.m_inst.m_scheCtmData.m_scheCtmList.Count >= Content.m_inst.m_confData.m_nScheduleMaxNum)
            {
                // New is disabled once the list reaches the configured maximum. Example: with a
                // maximum of 10, 10 entries disable it and 9 enable it.
                newScheButton.Enabled = false;
            }
            else
            {
                newScheButton.Enabled = true;
            }

            // 変更・削除ボタン設定
            if (Content.m_inst.m_scheCtmData.m_scheCtmList.Count > 0)
            {
                if (m_bSelectSche)
                {
                    delScheButton.Enabled = true;

                    // Delete needs any selection, while modify needs exactly one selected row.
                    if (m_bManySche)
                    {
                        modScheButton.Enabled = false;
                    }
                    else
                    {
                        modScheButton.Enabled = true;
                    }
                }
                else
                {
                    modScheButton.Enabled = false;
                    delScheButton.Enabled = false;
                }
            }
            else
            {
                // An empty list disables both buttons, whatever the selection flags still say.
                modScheButton.Enabled = false;
                delScheButton.Enabled = false;
            }

            bRtn = true;
            return bRtn;
        }

        /// <summary>
        /// 1分以内に実行しなかったワンスのスケジュールを削除する
        /// </summary>
        /// <returns></returns>
        private bool delOnceSche()
        {
            bool bRtn = false;

            // スケジュールの取得
            foreach (MonAll monAll in Content.m_inst.m_monAllData.m_monAllSearchedList)
            {
                // Runs on the worker thread and makes one delete call for each qualifying monitor,
                // using that monitor's PC id.
                if (monAll.m_bChecked           // モニターオールがチェックされているか
                    && monAll.m_strModelName != string.Empty
                    && monAll.m_strSerialNo != string.Empty)
                {
                    // Fixed-width fields ordered from year to second, so this text sorts in the
                    // same order as the times it stands for. Only the checked monitor's PC's
                    // schedules are deleted.
                    m_strPcId = monAll.m_strPcId;

                    // 1分以内に実行しなかった予約データを削除
                    String strNowDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    Dictionary<string, string> dicCond = new Dictionary<string, string>();
                    // The condition pairs the current time with the PC id. How these keys filter
                    // rows is decided by LibDb.execDeleteMonScheTbl.
                    dicCond["NextDateTime"] = strNowDate;
                    dicCond["PcId"] = m_strPcId;

                    LibDb.execDeleteMonScheTbl(dicCond);
                }
            }

            // bRtn is never changed, so this returns false, and DoWork does not use the result.
            return bRtn;
        }
    }
}
