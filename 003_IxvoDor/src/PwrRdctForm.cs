/*
 * Lists the checked devices, computes a percentage reduction for each over a chosen month range,
 * lets the user set one working-time value for their PCs, and exports the list to CSV. On Load the
 * form disables itself and starts a BackgroundWorker that reads the PCs' working times and the
 * usage data's month range through LibDb. Meanwhile initTimer polls m_bReading on the UI thread
 * and, once the worker clears it, fills the working-hours box, the two month combos and the list.
 * Months move between the database form "yyyy-MM" and a culture-dependent display form through
 * convMonthDb2Disp and convMonthDisp2Db. Show writes rates into column 3, and only after that does
 * Save export the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IxvoDor.Properties;
using IxvoDor.SysLogger;

namespace IxvoDor {
    /// <summary>
    /// 省電力率一覧クラス
    /// </summary>
    public partial class PwrRdctForm : Form {
        /// <summary>
        /// True when the UI culture name starts with "ja"; both month converters read it to choose
        /// year-first or month-first order, so it must stay fixed while the combos hold values.
        /// </summary>
        public bool m_bIsJa { get; set; }

        /// <summary>
        /// Shared between threads: PwrRdctForm_Load sets it true, the last step of
        /// initBackgroundWorker_DoWork sets it false, and initTimer_Tick waits for false before
        /// reading anything the worker wrote.
        /// </summary>
        public bool m_bReading { get; set; }

        /// <summary>
        /// Created in init with its DoWork and completion handlers attached, then started once from
        /// PwrRdctForm_Load.
        /// </summary>
        public BackgroundWorker m_initBackgroundWorker { get; set; }

        /// <summary>
        /// Installed as the list's sorter by setMonSorter; pwrRdctListView_ColumnClick changes its
        /// Column and re-sorts.
        /// </summary>
        public ListViewItemComparer m_listViewItemSorter { get; set; }

        /// <summary>
        /// Working time shown on open: either the value shared by every PC row read, or the
        /// configured default when the rows differ.
        /// </summary>
        public int m_nWorkingTime { get; set; }

        /// <summary>
        /// Baseline text for the working-hours box. setApplyButtonCondition disables Apply while
        /// the box text equals it, and applyButton_Click moves it to the saved value. It is empty
        /// when the PCs disagree.
        /// </summary>
        public string m_strWorkingTimeOrgText { get; set; }

        /// <summary>
        /// Oldest month of usage data for the checked devices in "yyyy-MM" form, filled in by the
        /// worker; initTimer_Tick builds no month list when it is empty.
        /// </summary>
        public string m_strPeriodMin { get; set; }

        /// <summary>
        /// Newest month in the same form; the combos list every month from here back to
        /// m_strPeriodMin.
        /// </summary>
        public string m_strPeriodMax { get; set; }

        /// <summary>
        /// Range used by the last Show in "yyyy-MM" form; exportMonCsv writes it as the first line,
        /// so the file's period matches the computed rates.
        /// </summary>
        public string m_strPeriodSelMin { get; set; }

        public string m_strPeriodSelMax { get; set; }

        /// <summary>
        /// Set by the first Show; until then Save stays disabled so no file is written with an
        /// empty rate column.
        /// </summary>
        public bool m_bShowed { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PwrRdctForm() {

            // Runs before InitializeComponent so the culture flag and the worker exist before any
            // control or handler is created.
            init();

            InitializeComponent();
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void init() {

            m_bIsJa = false;
            if (Thread.CurrentThread.CurrentUICulture.Name.Substring(0, 2).Equals("ja")) {
                m_bIsJa = true;
            }

            m_bReading = false;

            // バックグラウンド処理設定     
            m_initBackgroundWorker = new BackgroundWorker();
            m_initBackgroundWorker.WorkerSupportsCancellation = true;
            m_initBackgroundWorker.DoWork += new DoWorkEventHandler(initBackgroundWorker_DoWork);
            m_initBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(initBackgroundWorker_RunWorkerCompleted);

        }

        /// <summary>
        /// 省電力率一覧画面Load時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PwrRdctForm_Load(object sender, EventArgs e) {

            // カーソル砂時計表示
            Cursor.Current = Cursors.WaitCursor;
            // Keeps input away from controls whose values the worker has not yet supplied;
            // initTimer_Tick re-enables the form.
            this.Enabled = false;

            // Set before the worker starts so the first timer tick cannot see false and fill the
            // form with unread values.
            m_bReading = true;

            // 表示更新タイマ始動
            initTimer.Enabled = true;

            // 裏で初期化始動
            m_initBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 初期化タイマー処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void initTimer_Tick(object sender, EventArgs e) {

            // The UI is filled here by polling, not in RunWorkerCompleted; while the worker runs,
            // each tick only keeps the wait cursor.
            if (m_bReading) {
                // カーソル砂時計継続
                Cursor.Current = Cursors.WaitCursor;
                return;
            }

            this.Enabled = true;
            Cursor.Current = Cursors.Default;

            // Stopped first so the fill-in below runs only once.
            initTimer.Enabled = false;

            // 稼働時間設定反映
            workingHoursNumericUpDown.Value = m_nWorkingTime;
            // Assigned after Value because setting Value can raise
            // workingHoursNumericUpDown_ValueChanged, which rewrites Text from Value. When the PCs
            // disagree, the empty baseline leaves the box blank and Apply disabled.
            workingHoursNumericUpDown.Text = m_strWorkingTimeOrgText;
            setApplyButtonCondition();

            // 期間関連反映
            periodMinComboBox.Items.Clear();
            periodMaxComboBox.Items.Clear();

            // Both bounds are needed to build the month list; otherwise the combos stay empty.
            if (!m_strPeriodMin.Equals(string.Empty) &&
                !m_strPeriodMax.Equals(string.Empty)) {
                List<string> lstStrDispMonth = new List<string>();
                string strROM = m_strPeriodMax;
                // Walks back one month at a time from the newest month, adding each in display
                // form until the step passes the oldest. If the newest month is two after the
                // oldest, this yields three entries, newest first. Being a do-while, it always
                // adds the newest month.
                do {
                    lstStrDispMonth.Add(convMonthDb2Disp(strROM));
                    // Year and month are read from fixed positions, so the value must be
                    // "yyyy-MM"; going through DateTime makes January step back to December of the
                    // previous year.
                    DateTime dtROM = new DateTime(int.Parse(strROM.Substring(0, 4))
                                                , int.Parse(strROM.Substring(5, 2))
                                                , 1);
                    dtROM = dtROM.AddMonths(-1);
                    // Zero-padded "yyyy-MM" strings compare in the same order as the months they
                    // stand for, which is what the loop test relies on.
                    strROM = dtROM.ToString("yyyy-MM");
                } while (strROM.CompareTo(m_strPeriodMin) >= 0);

                // Both combos get the same list, so a given index names the same month in either
                // one.
                periodMinComboBox.Items.AddRange(lstStrDispMonth.ToArray());
                periodMaxComboBox.Items.AddRange(lstStrDispMonth.ToArray());

                // Minは一番古いので最後尾
                periodMinComboBox.SelectedIndex = periodMinComboBox.Items.Count - 1;
                // Index 0 is the newest month and the last index the oldest, so the full range is
                // preselected.
                periodMaxComboBox.SelectedIndex = 0;
            }

            // 省電力率一覧
            if (setMonSorter()) {
                // 省電力率一覧更新
                pwrRdctListView.Items.Clear();
                if (dispPwrRdctListView()) {
                    // 機器.パソコン、機器.型番、機器名でソート
                    pwrRdctListView_ColumnClick(
                            this.pwrRdctListView
                            , new ColumnClickEventArgs(
                                     pwrRdctListView.Columns
                                     .IndexOf(columnHeaderSerialNo)));
                    pwrRdctListView_ColumnClick(
                            this.pwrRdctListView
                            , new ColumnClickEventArgs(
                                     pwrRdctListView.Columns
                                     .IndexOf(columnHeaderMonName)));
                    // Each call sets the comparer's column and sorts again; this last sort, on the
                    // sequence column, sets the final order.
                    pwrRdctListView_ColumnClick(
                            this.pwrRdctListView
                            , new ColumnClickEventArgs(
                                     pwrRdctListView.Columns
                                     .IndexOf(columnHeaderSeq)));
                }
            }
        }


        /// <summary>
        /// 初期化 - バックグラウンドワーカー検索処理関数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void initBackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {

            // lstMonId gets one entry per checked item; lstPcId keeps each PC id only once, since
            // several devices can share a PC.
            List<string> lstMonId = new List<string>();
            List<string> lstPcId = new List<string>();

            foreach (int nROM_MonAllSeq in Content.m_inst.m_chkMonList) {
                MonAll monAllROM = Content.m_inst.m_monAllData.m_monAllSearchedList[nROM_MonAllSeq];
                lstMonId.Add(monAllROM.m_strMonId); // 機器ID一括取得用
                if (!lstPcId.Contains(monAllROM.m_strPcId)) {
                    lstPcId.Add(monAllROM.m_strPcId);   // パソコンID一括取得用
                }
            }

            m_nWorkingTime = int.MinValue;  // 空きが存在しないので最小値
            int nROM_WorkingTime;

            #region パソコンテーブルから稼働時間情報取得

            List<Dictionary<string, string>> lstPcTbl = new List<Dictionary<string, string>>();

            LibDb.execSelectFromPcTblByIdList(lstPcId, ref lstPcTbl);

            // int.MinValue marks that no row has been read yet. The first row's value becomes the
            // reference, and the first row that differs ends the scan.
            int nMin_WorkingTime = int.MinValue;    // 最小値で始動
            bool bIsAllMach = true;
            foreach (Dictionary<string, string> strROM in lstPcTbl) {
                // An unparseable value counts as the configured default. With a default of 8, rows
                // 8, blank, 8 all match and give 8; rows 8 and 10 differ, so the default is used
                // and the baseline text is left empty.
                if (!int.TryParse(strROM["WorkingTime"].ToString(), out nROM_WorkingTime)) {
                    nROM_WorkingTime = Content.m_inst.m_confData.m_nWorkingTime;
                }

                // 全機器・パソコン稼働時間取得
                if (nMin_WorkingTime == int.MinValue) {
                    nMin_WorkingTime = nROM_WorkingTime;
                }
                else if (nROM_WorkingTime != nMin_WorkingTime) {
                    bIsAllMach = false;
                    break;
                }
            }
            if (bIsAllMach) {
                m_nWorkingTime = nMin_WorkingTime;
                m_strWorkingTimeOrgText = m_nWorkingTime.ToString();

            }
            else {
                // 一致していない場合は設定を使用
                m_nWorkingTime = Content.m_inst.m_confData.m_nWorkingTime;
                m_strWorkingTimeOrgText = string.Empty;
            }

            #endregion

            string strMinPeriod = string.Empty;
            string strMaxPeriod = string.Empty;
            // The range comes back through out parameters in the "yyyy-MM" form that
            // initTimer_Tick parses.
            LibDb.execSelectPeriodFromUsageTimeTbl(lstMonId, out strMinPeriod, out strMaxPeriod);

            m_strPeriodMin = strMinPeriod;
            m_strPeriodMax = strMaxPeriod;

            // Must stay the last step, since clearing the flag lets initTimer_Tick read every
            // field assigned above.
            m_bReading = false;
        }

        /// <summary>
        /// 初期化 - バックグラウンドワーカー終了処理関数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void initBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // 初期化で例外が発生した場合、m_bReadingは解除されないのでアプリケーションエラーとする
            if (e.Error != null) {
                //----ログ出力
                LibLog.logger.Info(e.Error.Message);
                LibLog.quitApl();
            }
        }

        /// <summary>
        /// 稼働時間変更検知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void workingHoursNumericUpDown_ValueChanged(object sender, EventArgs e) {

            string strROM;
            int nROM;
            bool bIsFix = false;
            strROM = workingHoursNumericUpDown.Text;

            // Text is parsed instead of Value so typed entries outside 1..24 are clamped: 0 or
            // less becomes 1, 25 or more becomes 24. Non-numeric text skips the clamp.
            if (int.TryParse(strROM, out nROM)) {
                if ((nROM <= 0) || (25 <= nROM)) {
                    bIsFix = true;
                }
            }

            if (bIsFix) {
                if (nROM <= 0) {
                    workingHoursNumericUpDown.Text = "1";
                    workingHoursNumericUpDown.Value = 1;
                }
                else if (nROM >= 25) {
                    workingHoursNumericUpDown.Text = "24";
                    workingHoursNumericUpDown.Value = 24;
                }
            }
            else if (workingHoursNumericUpDown.Value == 25) {
                // When the text is in range but Value sits at an end of the control's span
                // (maximum 25, default minimum 0), it wraps: 25 becomes 1 and 0 becomes 24,
                // keeping the value within 1..24.
                workingHoursNumericUpDown.Value = 1;
            }
            else if (workingHoursNumericUpDown.Value == 0) {
                workingHoursNumericUpDown.Value = 24;
            }
            // Text is rewritten from Value so setApplyButtonCondition compares the normalized
            // number with the baseline.
            workingHoursNumericUpDown.Text = workingHoursNumericUpDown.Value.ToString();
            setApplyButtonCondition();
        }

        /// <summary>
        /// 稼動時間編集時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void workingHoursNumericUpDown_KeyUp(object sender, KeyEventArgs e) {
            // Typing changes Text before Value, so Apply's state is rechecked after every key
            // release.
            setApplyButtonCondition();
        }
        
        /// <summary>
        /// 適用ボタン押下処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void applyButton_Click(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;

            int nWorkingTime = (int)workingHoursNumericUpDown.Value;

            bool bExecute = false;
            // A single checked device is updated without asking. With several, the user confirms
            // first, because every distinct PC behind them gets the same value.
            if (Content.m_inst.m_chkMonList.Count == 1) {
                bExecute = true;
            }
            else {
                if (MessageBox.Show(Properties.Resources.strMsgDoForManyMonPwrRdct,
                                     Properties.Resources.strMsgTitleConfirm,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) == DialogResult.Yes) {

                    bExecute = true;
                }
            }

            if (bExecute) {
                // DB更新
                List<string> lstPcId = new List<string>();
                foreach (int nROM_MonAllSeq in Content.m_inst.m_chkMonList) {
                    MonAll monAllROM = Content.m_inst.m_monAllData.m_monAllSearchedList[nROM_MonAllSeq];
                    if (!lstPcId.Contains(monAllROM.m_strPcId)) {
                        lstPcId.Add(monAllROM.m_strPcId);
                    }
                }

                Dictionary<string, string> dct = new Dictionary<string, string>();
                dct["WorkingTime"] = nWorkingTime.ToString(); // 稼働時間
                // One update covers all distinct PC ids and sets only the WorkingTime column.
                LibDb.execUpdatePcTblByIdList(lstPcId, dct);

                // The saved value becomes the new baseline, so Apply disables until the box is
                // edited again.
                m_strWorkingTimeOrgText = nWorkingTime.ToString();
                setApplyButtonCondition();
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// 開始年月変更時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void periodMinComboBox_SelectedValueChanged(object sender, EventArgs e) {
            // The start month affects whether the range is valid, so the Show and Save buttons are
            // rechecked.
            setShowAndSaveFileButtonCondition();
        }

        /// <summary>
        /// 終了年月変更時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void periodMaxComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            // The end month affects whether the range is valid, so the Show and Save buttons are
            // rechecked.
            setShowAndSaveFileButtonCondition();
        }

        /// <summary>
        /// 表示ボタン押下処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void showButton_Click(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;

            showButton.Enabled = false;
            pwrRdctListView.Enabled = false;

            // Show is only enabled when both combos have a selection, which keeps these indexes
            // valid.
            m_strPeriodSelMin = convMonthDisp2Db(periodMinComboBox.Items[periodMinComboBox.SelectedIndex].ToString());
            m_strPeriodSelMax = convMonthDisp2Db(periodMaxComboBox.Items[periodMaxComboBox.SelectedIndex].ToString());

            for (int nROM = 0; nROM < pwrRdctListView.Items.Count; nROM++) {
                // Stays as the result for devices without both DDC flags set, and for devices with
                // no usable months.
                string strPwrRdct = Resources.strUnSupported;
                // Column 4 holds the index into m_monAllSearchedList written by
                // dispPwrRdctListView, so each row maps back to its device after any sort.
                int nMonAllSeq = int.Parse(pwrRdctListView.Items[nROM].SubItems[4].Text);  // 機器リストindex取得
                MonAll monAll = Content.m_inst.m_monAllData.m_monAllSearchedList[nMonAllSeq];
                if (monAll.m_strStdDDCSupFlg == Resources.strTrue &&
                    monAll.m_strExtDDCSupFlg == Resources.strTrue) {

                    List<string> lstMonId = new List<string>();
                    lstMonId.Add(monAll.m_strMonId);

                    List<UsagetimeMonthData> lstUtmData = new List<UsagetimeMonthData>();
                    LibDb.execSelectFromUsageTimeTbl(
                                             lstMonId, m_strPeriodSelMin, m_strPeriodSelMax, ref lstUtmData);

                    double dSumAutoPwrDsp = 0.0;
                    double dSumSmartEco = 0.0;
                    bool bTstNoData = false;
                    foreach (UsagetimeMonthData utmmData in lstUtmData) {

                        // ダミーデータ以外
                        if (utmmData.m_nLastTime > utmmData.m_nStartTime) {

                            // 稼働時間は使用時間を超えないように
                            double dWrkTime = utmmData.m_nWorkingTime * utmmData.m_nCountDay;
                            // Per month, the reference is working time × day count and usage is
                            // the elapsed time weighted by brightness: factor 0.43 at m_dBri 0,
                            // 1.0 at m_dBri 1. A month whose usage exceeds its reference is left
                            // out of both sums and only flagged.
                            double dUsageTime = (utmmData.m_nLastTime - utmmData.m_nStartTime)
                                                             * ((utmmData.m_dBri * 0.57) + 0.43);
                            if (dWrkTime >= dUsageTime) {
                                dSumAutoPwrDsp += dWrkTime;
                                dSumSmartEco += dUsageTime;
                            }
                            else {
                                bTstNoData = true;
                            }
                        }
                    }


                    // The rate is the percentage by which weighted usage falls below the
                    // reference, truncated toward zero. Working time 8 over 20 days gives 160;
                    // elapsed 200 at m_dBri 0.5 gives 200 × 0.715 = 143; (160 − 143) / 160 × 100 =
                    // 10.625, shown as "10". A positive usage sum implies a positive reference
                    // sum, so the divisor is never zero.
                    if (0 < dSumSmartEco) {
                        double dPwrRdct = (dSumAutoPwrDsp - dSumSmartEco) / dSumAutoPwrDsp * 100;
                        strPwrRdct = ((int)dPwrRdct).ToString();
                    }
                    else if(bTstNoData){
                        // If every month was rejected the rate is "0"; with no usable month at all
                        // the unsupported text remains.
                        strPwrRdct = "0";
                    }
                }

                // Column 3 is the rate column that exportMonCsv writes out.
                pwrRdctListView.Items[nROM].SubItems[3].Text = strPwrRdct;
            }

            // From now on Save stays enabled for the rest of the form's life.
            m_bShowed = true;
            setShowAndSaveFileButtonCondition();

            pwrRdctListView.Enabled = true;
            showButton.Enabled = true;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// リストビューカラムヘッダクリック時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pwrRdctListView_ColumnClick(object sender, ColumnClickEventArgs e) {
            // ソートする列の番号の設定
            ((ListViewItemComparer)this.m_listViewItemSorter).Column = e.Column;

            // Sortの呼び出し
            this.pwrRdctListView.Sort();
        }

        /// <summary>
        /// ファイル保存クリック時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveFileButton_Click(object sender, EventArgs e) {

            // Cleared so the dialog opens without a name from a previous save.
            csvSaveFileDialog.FileName = string.Empty;
            // ファイルの保存先(デフォルトを設定)
            csvSaveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // 保存時のファイルの種類を指定
            csvSaveFileDialog.Filter = Resources.strSaveAsType;
            csvSaveFileDialog.FilterIndex = 0;
            // タイトルを設定
            csvSaveFileDialog.Title = Resources.strSaveAs;
            // ダイアログボックスを閉じる前に現在のディレクトリを復元するようにする
            csvSaveFileDialog.RestoreDirectory = true;
            // 既に存在するファイル名を指定したとき警告メッセージを表示 
            //（ReadOnlyチェックボックスがチェックされている場合は上書きを許可しない）
            csvSaveFileDialog.OverwritePrompt = true;
            // 存在しないパスを指定したとき警告を表示 
            csvSaveFileDialog.CheckPathExists = true;

            if (csvSaveFileDialog.ShowDialog() == DialogResult.OK) {
                // Writing happens only when the dialog closes with OK.
                exportMonCsv(csvSaveFileDialog.FileName);
            }
        }

        /// <summary>
        /// 「閉じる」ボタン押下処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeButton_Click(object sender, EventArgs e) {

        }


        /// <summary>
        /// リストビューソート設定
        /// </summary>
        /// <returns>正常動作時 真</returns>
        private bool setMonSorter() {
            // Builds a new comparer whose modes, by column index, compare the sequence as
            // integers, the name and serial as strings, and the rate with the UsageTime mode. It
            // always returns true.
            bool bRtn = false;

            // リストビューアイテムソータの作成
            this.m_listViewItemSorter = new ListViewItemComparer();

            // 機器リストソータにセット
            this.m_listViewItemSorter.ColumnModes = new ListViewItemComparer.ComparerMode[] 
                                                            {ListViewItemComparer.ComparerMode.Integer
                                                            , ListViewItemComparer.ComparerMode.String
                                                            , ListViewItemComparer.ComparerMode.String
                                                            , ListViewItemComparer.ComparerMode.UsageTime
                                                            };

            // リストビューソート開始
            pwrRdctListView.ListViewItemSorter = this.m_listViewItemSorter;

            bRtn = true;
            return bRtn;
        }

        /// <summary>
        /// 省電力率一覧表示
        /// </summary>
        /// <returns>正常動作時 真</returns>
        private bool dispPwrRdctListView() {
            bool bRtn = false;

            pwrRdctListView.Items.Clear();

            int nLvSeq = 0;
            List<ListViewItem> lstLvItemRom = new List<ListViewItem>();
            // Each checked device becomes one row: running sequence, model name, serial number, an
            // empty rate for showButton_Click to fill, and the device's index into
            // m_monAllSearchedList.
            foreach (int nROM_MonSearchSeq in Content.m_inst.m_chkMonList) {
                MonAll monAllROM = Content.m_inst.m_monAllData.m_monAllSearchedList[nROM_MonSearchSeq];
                string[] strCols = new string[]{  // pc.seqはでデバック用に残してある
                        nLvSeq.ToString()
                        ,monAllROM.m_strModelName
                        ,monAllROM.m_strSerialNo
                        ,string.Empty
                        ,nROM_MonSearchSeq.ToString() };

                ListViewItem lvItemRom = new InvisibleListViewItem(strCols);
                lstLvItemRom.Add(lvItemRom);
             
                nLvSeq++;
            }

            this.pwrRdctListView.Items.AddRange(lstLvItemRom.ToArray());

            bRtn = true;
            return bRtn;
        }

        /// <summary>
        /// 適用ボタンの状態設定
        /// </summary>
        /// <returns>正常動作時 真</returns>
        private bool setApplyButtonCondition() {

            // 値未反映
            if (workingHoursNumericUpDown.Text.Equals(m_strWorkingTimeOrgText)) {
                // Apply is disabled when the text matches the baseline (nothing to save) or is
                // empty; the method always returns true.
                applyButton.Enabled = false;
            }
            else if (workingHoursNumericUpDown.Text.Equals(string.Empty)) {
                applyButton.Enabled = false;
            }
            else {
                applyButton.Enabled = true;
            }

            return true;
        }

        /// <summary>
        /// 表示、保存ボタンの状態設定
        /// </summary>
        /// <returns>正常動作時 真</returns>
        private bool setShowAndSaveFileButtonCondition() {
            // Show is enabled only when both combos have a selection and the end month is not
            // before the start. The comparison uses the zero-padded "yyyy-MM" form, which orders
            // like the months themselves.
            bool bShowBtnCdt = false;
            if (periodMinComboBox.Items.Count > 0) {
                int nSelIdxFrom = periodMinComboBox.SelectedIndex;
                int nSelIdxTo = periodMaxComboBox.SelectedIndex;

                if (nSelIdxFrom >= 0 && nSelIdxTo >= 0) {
                    string strSelMonFrm = convMonthDisp2Db((string)periodMinComboBox.Items[nSelIdxFrom]);
                    string strSelMonTo = convMonthDisp2Db((string)periodMaxComboBox.Items[nSelIdxTo]);

                    if (strSelMonTo.CompareTo(strSelMonFrm) >= 0) {
                        bShowBtnCdt = true;
                    }
                }
            }
            showButton.Enabled = bShowBtnCdt;
            // Save depends only on whether Show has run, not on the current range.
            saveFileButton.Enabled = m_bShowed;

            return true;
        }

        /// <summary>
        /// 機器情報をCsvにエクスポートする。
        /// </summary>
        /// <param name="strFileName">ファイル名</param>
        /// <returns>正常動作時 真</returns>
        private bool exportMonCsv(string strFileName) {
            bool bRtn = false;

            // Up to five attempts. An IOException that escapes the inner catch (which takes any
            // exception once writing has begun) is logged and retried after 200 ms. On the fifth
            // failure the error is shown and LibLog.quitApl is called.
            for (int nROM = 0; nROM < 5; nROM++) {// 5回トライ
                try {
                    // Passing false replaces any existing file content instead of appending; the
                    // text is written in Encoding.Default.
                    using (StreamWriter sw = new StreamWriter(strFileName, false, Encoding.Default)) {
                        try {
                            string strWriteLine;

                            // 1行目：期間
                            strWriteLine = string.Format("{0},{1},{2}"
                                                        , Resources.strPeriodLabel
                                                        , convMonthDb2Disp(m_strPeriodSelMin)
                                                        , convMonthDb2Disp(m_strPeriodSelMax));
                            sw.WriteLine(strWriteLine);
                            // 2行目：空白
                            sw.WriteLine(string.Empty); 

                            // 3行目：一覧の見出し
                            strWriteLine = string.Format("{0},{1},{2}"
                                                        , Resources.strColModelName
                                                        , Resources.strColSerialNo
                                                        , Resources.strColPowerReduction);
                            sw.WriteLine(strWriteLine);
                            // 4行目～：一覧情報
                            for (int nPwrRdctIdx = 0; nPwrRdctIdx < pwrRdctListView.Items.Count; nPwrRdctIdx++) {
                                // Rows are written in the list's current sort order, using columns
                                // 1 to 3.
                                strWriteLine = string.Format("{0},{1},{2}"
                                                            , pwrRdctListView.Items[nPwrRdctIdx].SubItems[1].Text  // 機器名
                                                            , pwrRdctListView.Items[nPwrRdctIdx].SubItems[2].Text  // 型番
                                                            , pwrRdctListView.Items[nPwrRdctIdx].SubItems[3].Text);// 省電力率
                                sw.WriteLine(strWriteLine);
                            }

                            bRtn = true;
                            // Leaves the retry loop after a complete write.
                            break;
                        }
                        catch (Exception err) {
                            //----ログ出力
                            LibLog.logger.Info(err.Message);
                            LibLog.quitApl();
                        }
                    }
                }
                catch (IOException err) {
                    //----ログ出力
                    LibLog.logger.Info(err.Message);

                    // Attempts 0 to 3 wait and retry; attempt 4 is the last.
                    if (nROM < 4) {
                        Thread.Sleep(200);  // 0.2秒待機
                    }
                    else {
                        MessageBox.Show(err.Message
                                        , Resources.strMsgTitleErr
                                        , MessageBoxButtons.OK
                                        , MessageBoxIcon.Error);
                        LibLog.quitApl();
                    }
                }
            }

            return bRtn;
        }

        /// <summary>
        /// 年月文字列変換 DB->表示
        /// </summary>
        /// <param name="strMonthDB"></param>
        /// <returns></returns>
        private string convMonthDb2Disp(string strMonthDB) {
            string strRtn = string.Empty;
            // Splits "yyyy-MM" on '-' and gives "yyyy/MM" for Japanese or "MM/yyyy" otherwise,
            // reusing the parts unchanged so zero padding carries through. Input without '-'
            // yields an empty string.
            string[] strArrMonth = strMonthDB.Split('-');
            if (strArrMonth.Length >= 2) {
                string strDispFmtm;
                if (m_bIsJa) {
                    strDispFmtm = "{0}/{1}";
                }
                else {
                    strDispFmtm = "{1}/{0}";
                }
                strRtn = string.Format(strDispFmtm
                                        , strArrMonth[0]
                                        , strArrMonth[1]);
            }
            return strRtn;
        }

        /// <summary>
        /// 年月文字列変換 表示->DB
        /// </summary>
        /// <param name="strMonthDisp"></param>
        /// <returns></returns>
        private string convMonthDisp2Db(string strMonthDisp) {
            string strRtn = string.Empty;
            // This is the inverse of convMonthDb2Disp and must stay in step with it, since the
            // display values round-trip through both.
            string[] strArrMonth = strMonthDisp.Split('/');
            if (strArrMonth.Length >= 2) {
                string strDb = string.Empty;
                if (m_bIsJa) {
                    strDb = "{0}-{1}";
                }
                else {
                    strDb = "{1}-{0}";
                }
                strRtn = string.Format(strDb
                                       , strArrMonth[0]
                                       , strArrMonth[1]);
            }
            return strRtn;
        }
    }
}
