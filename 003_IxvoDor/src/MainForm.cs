/*
 * Runs the main window of a monitor-management server. At start-up it takes a machine-wide named
 * mutex so only one instance runs, restores the config and database files from backups when they
 * are missing, and loads settings. It then starts the send thread, updates the database and fills
 * a checkable list of monitors. Every refresh goes through loadMonListView: it refills the search
 * combo boxes, queries monitor rows into the shared
 * Content.m_inst.m_monAllData.m_monAllSearchedList, turns them into rows whose columns follow the
 * configuration flags, and updates the counts and button states. Check marks are copied into that
 * shared list, so the operation dialogs, deletion and export all work from it. A user close
 * without m_bQuit only hides the window to the tray.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using IxvoDor.SysLogger;
using System.Drawing;
using System.Threading;
using System.Net.Sockets;

namespace IxvoDor
{
    /// <summary>
    /// The monitor list, search, operation and management buttons, and tray icon all live on this
    /// form. Its state is split between the controls and the shared Content.m_inst singleton, which
    /// other forms also read.
    /// </summary>
    public class MainForm : Form
    {
        #region 定数
        /// <summary>
        /// Smallest width in pixels that adjustLatestLogColumn will give the last column, however
        /// little room the other columns leave.
        /// </summary>
        const int LATEST_LOG_COLUMN_HEADER_SIZE = 60;
        #endregion

        #region コントロール
        /// <summary>
        /// Designer container that owns the timers, tray icon and tray context menu; Dispose
        /// releases it and everything registered in it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;
        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.SaveFileDialog csvSaveFileDialog;
        private System.Windows.Forms.ToolStripMenuItem toolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem netConfToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem csvToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem verToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selNoToolStripMenuItem;
        private System.Windows.Forms.LinkLabel selNoLinkLabel;
        private System.Windows.Forms.LinkLabel selAllLinkLabel;
        private System.Windows.Forms.ListView monListView;
        private System.Windows.Forms.ColumnHeader noColumnHeader;
        private System.Windows.Forms.ColumnHeader domainNameColumnHeader;
        private System.Windows.Forms.ColumnHeader pcNameColumnHeader;
        private System.Windows.Forms.ColumnHeader monNameColumnHeader;
        private System.Windows.Forms.ColumnHeader pwrValueColumnHeader;
        private System.Windows.Forms.ColumnHeader ecoValueColumnHeader;
        private System.Windows.Forms.ColumnHeader briValueColumnHeader;
        private System.Windows.Forms.ColumnHeader latestLogColumnHeader;
        private System.Windows.Forms.Label monStateTitleLabel;
        private System.Windows.Forms.Label pcMonNumLabel;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Button searchButton;
        private System.Windows.Forms.ComboBox domainComboBox;
        private System.Windows.Forms.ComboBox placeComboBox;
        private System.Windows.Forms.Label placeTitleLabel;
        private System.Windows.Forms.Label keywordTitleLabel;
        private System.Windows.Forms.TextBox keywordTextBox;
        private System.Windows.Forms.ToolStripSeparator file1ToolStripSeparator;
        private System.Windows.Forms.Button opeEcoButton;
        private System.Windows.Forms.Button opePwrButton;
        private System.Windows.Forms.GroupBox searchGroupBox;
        private System.Windows.Forms.Button regiScheButton;
        private System.Windows.Forms.Button regiManageInfoButton;
        private System.Windows.Forms.Button opeBriButton;
        private System.Windows.Forms.Button delMonButton;
        private System.Windows.Forms.GroupBox opeGroupBox;
        private System.Windows.Forms.GroupBox manageGroupBox;
        private System.Windows.Forms.ColumnHeader placeValueColumnHeader;
        private System.Windows.Forms.ColumnHeader assetValueColumnHeader;
        private System.Windows.Forms.ColumnHeader usageTimeValueColumnHeader;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader serialNoColumnHeader;
        /// <summary>
        /// Each tick turns this timer off before showing the progress dialog, so one tick shows at
        /// most one dialog until something turns the timer on again.
        /// </summary>
        private System.Windows.Forms.Timer refreshMonTimer;
        private System.Windows.Forms.NotifyIcon trayNotifyIcon;
        private System.Windows.Forms.ContextMenuStrip trayContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem quitTrayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openTrayToolStripMenuItem;
        /// <summary>
        /// Polled while the deletion worker runs; its tick handler watches m_bDeleting to learn
        /// when the worker has finished.
        /// </summary>
        private System.Windows.Forms.Timer delTimer;
        private System.Windows.Forms.ColumnHeader manufactureNameColumnHeader;
        private System.Windows.Forms.ColumnHeader remainingTimeColumnHeader;
        private System.Windows.Forms.Button pwrRdctButton;
        private System.Windows.Forms.ToolStripMenuItem columnListToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader pcStateColumnHeader;
        private System.Windows.Forms.ColumnHeader KeylockColumnHeader;
        private System.Windows.Forms.GroupBox opePcGroupBox;
        private System.Windows.Forms.Button opePcPwrButton;
        private System.Windows.Forms.Button opeKeybutton;
        #endregion

        #region フィールド
        /// <summary>
        /// Named mutex held for the life of the process to block a second instance; FormClosed
        /// closes it.
        /// </summary>
        private Mutex m_mutex;
        /// <summary>
        /// Created in init rather than by the designer; the background deletion runs on it, reached
        /// through m_delBackgroundWorker.
        /// </summary>
        private System.ComponentModel.BackgroundWorker delBackgroundWorker;
        #endregion

        #region プロパティ
        /// <summary>
        /// Becomes true only after readyLoad has completed every start-up step; while it stays
        /// false, readyLoad closes the form.
        /// </summary>
        public bool m_bInit { get; set; }
        /// <summary>
        /// When true, a user close really closes the form instead of hiding it to the tray.
        /// </summary>
        public bool m_bQuit { get; set; }
        /// <summary>
        /// Snapshot of the designed window and control positions, keyed by name, taken after the
        /// first successful list load; MainForm_Resize does nothing while it is empty.
        /// </summary>
        public Dictionary<string, int> m_sizeDic { get; set; }
        /// <summary>
        /// Comparer attached to monListView; setMonSorter replaces it whenever the set of visible
        /// columns may have changed.
        /// </summary>
        public ListViewItemComparer m_listViewItemSorter { get; set; }
        /// <summary>
        /// Set on the UI thread before the deletion worker starts and cleared by the worker when
        /// its loop ends; delTimer_Tick reads it to restore the form.
        /// </summary>
        public bool m_bDeleting { get; set; }
        public System.ComponentModel.BackgroundWorker m_delBackgroundWorker { get { return delBackgroundWorker; } }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// init must run first so that m_sizeDic and the deletion worker exist before any handler
        /// wired by InitializeComponent can fire; readyLoad uses the controls, so it runs last.
        /// </summary>
        public MainForm()
        {
            init();
            InitializeComponent();
            readyLoad();
        }
        #endregion

        #region 初期処理メソッド
        /// <summary>
        /// Resets the flags, creates an empty layout dictionary and builds the deletion worker with
        /// cancellation support, attaching delBackgroundWorker_DoWork as its work method.
        /// </summary>
        private void init()
        {
            m_bInit = false;
            m_bQuit = false;
            m_sizeDic = new Dictionary<string, int>();
            m_bDeleting = false;

            delBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            m_delBackgroundWorker.WorkerSupportsCancellation = true;
            m_delBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(delBackgroundWorker_DoWork);
        }

        /// <summary>
        /// Start-up steps run in a chain, each one only if the one before it succeeded: restore
        /// files, load config, create the send thread, read network info, build the sorter, clear
        /// LatestLog, load the list, record the layout, start receiving. Any failure leaves m_bInit
        /// false and closes the form. WaitOne(0, false) returns at once, and false means another
        /// process already owns the mutex.
        /// </summary>
        private void readyLoad()
        {
            //二重起動防止
            m_mutex = new Mutex(false, "Global\\VelraVikNetSvr");
            // m_bQuit is set before Close so that MainForm_FormClosing does not turn this close
            // into hiding to the tray.
            if (m_mutex.WaitOne(0, false) == false)
            {
                m_bQuit = true;
                Close();
                return;
            }

            //トレイアイコンを表示する
            trayNotifyIcon.Visible = true;

            //データベースのバックアップを元に戻す
            reviveFromBk();

            //設定の読み取り
            if (Content.m_inst.m_confData.loadFile())
            {
                //送受信処理スレッド作成
                if (Content.m_inst.m_pc.m_net.m_transData.createSndThread())
                {
                    //ネットワークの取得
                    if (Content.m_inst.m_pc.m_net.getNetInfo())
                    {
                        // Title shows the application name followed by the local PC name and IP
                        // address; loadMonListView writes the same title on every reload.
                        Text = Properties.Resources.strAplName + " (" + Content.m_inst.m_pc.m_net.m_strPcName + "/" + Content.m_inst.m_pc.m_net.m_ipAds.ToString() + ")";

                        //モニタリスト並べ替えの初期ソート
                        if (setMonSorter())
                        {
                            //待受状態の設定
                            Dictionary<string, string> condDic = new Dictionary<string, string>();
                            // Passes an empty condition set and one update, LatestLog = empty,
                            // through LibDb.execUpdateMonTbl before the first display; a false
                            // result stops start-up.
                            Dictionary<string, string> updDic = new Dictionary<string, string>();
                            updDic["LatestLog"] = string.Empty;

                            if (LibDb.execUpdateMonTbl(condDic, updDic))
                            {
                                //モニタリスト表示処理
                                if (loadMonListView())
                                {
                                    // Records the positions as designed, after the first load, so
                                    // that MainForm_Resize can keep each control's distance from
                                    // the window edges and from the list's bottom.
                                    m_sizeDic["WinRight"] = this.Width;
                                    m_sizeDic["WinBottom"] = this.Height;
                                    m_sizeDic["MonListLeft"] = monListView.Left;
                                    m_sizeDic["MonListRight"] = monListView.Right;
                                    m_sizeDic["MonListTop"] = monListView.Top;
                                    m_sizeDic["MonListBottom"] = monListView.Bottom;
                                    m_sizeDic["PcMonNumLeft"] = pcMonNumLabel.Left;
                                    m_sizeDic["SelAllTop"] = selAllLinkLabel.Top;
                                    m_sizeDic["OpeGroupTop"] = opeGroupBox.Top;
                                    m_sizeDic["ManageGroupTop"] = manageGroupBox.Top;

                                    // Raising the recorded window size to at least 900 by 650 also
                                    // widens the margins the resize code keeps. If the designed
                                    // width were 880 with the list's right edge at 860, the right
                                    // margin used later becomes 900 - 860 = 40 instead of 20.
                                    if (m_sizeDic["WinRight"] < 900)
                                    {
                                        m_sizeDic["WinRight"] = 900;
                                    }
                                    if (m_sizeDic["WinBottom"] < 650)
                                    {
                                        m_sizeDic["WinBottom"] = 650;
                                    }

                                    //受信処理の開始
                                    Content.m_inst.m_pc.m_net.m_transData.m_rcvBackgroundWorker.RunWorkerAsync();

                                    //初期処理成功
                                    m_bInit = true;
                                }
                            }
                        }
                    }
                }
            }

            // Reached for every failed step above, so the form never stays open half-initialised.
            if (m_bInit == false)
            {
                Close();
            }

        }
        #endregion

        #region イベントメソッド
        /// <summary>
        /// Intentionally empty; all loading happens in the constructor through readyLoad.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Closes by the user while m_bQuit is false are cancelled and the window is hidden, with
        /// the tray's Open and Quit items enabled. Other close reasons, or m_bQuit true, let the
        /// close go on.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && !m_bQuit)
            {
                //処理をキャンセルする(画面を閉じない)
                e.Cancel = true;

                //常駐状態に変更
                this.Visible = false;
                trayNotifyIcon.Visible = true;
                openTrayToolStripMenuItem.Enabled = true;
                quitTrayToolStripMenuItem.Enabled = true;
            }
        }
        /// <summary>
        /// Runs only on a real close: it disposes the receive worker, removes the tray icon and
        /// closes the mutex so that a new instance can start.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Content.m_inst.m_pc.m_net.m_transData.m_rcvBackgroundWorker.Dispose();
            trayNotifyIcon.Visible = false;

            //二重起動防止解除
            m_mutex.Close();
        }
        /// <summary>
        /// Below 1033 by 653 the layout is computed as if the form were exactly that size and
        /// scroll bars are turned on. Otherwise the real size is used and becomes the minimum size.
        /// For example, with WinRight 1033, MonListRight 1013 and MonListLeft 12, a 1200-wide form
        /// gives a list width of 1200 - 20 - 12 = 1168, keeping the 20-pixel right margin.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (m_sizeDic.Count > 0)
            {
                int adjustFormWidth = 0;
                int adjustFormHeight = 0;

                if (Width < 1033 || Height < 653)
                {
                    AutoScroll = true;
                    adjustFormWidth = 1033;
                    adjustFormHeight = 653;
                }
                else
                {
                    AutoScroll = false;
                    adjustFormWidth = Width;
                    adjustFormHeight = Height;
                    MinimumSize = new Size(1033, 653);
                }

                monListView.Width = adjustFormWidth - (m_sizeDic["WinRight"] - m_sizeDic["MonListRight"]) - m_sizeDic["MonListLeft"];
                monListView.Height = adjustFormHeight - (m_sizeDic["WinBottom"] - m_sizeDic["MonListBottom"]) - m_sizeDic["MonListTop"];
                // Keeps the count label at its designed distance from the right edge.
                // AutoScrollPosition is zero or negative, so it shifts the control back when the
                // form is scrolled.
                pcMonNumLabel.Left = adjustFormWidth - (m_sizeDic["WinRight"] - m_sizeDic["PcMonNumLeft"]) + AutoScrollPosition.X;
                // Each control below the list keeps its designed gap under the list's bottom edge,
                // corrected by the vertical scroll offset.
                selAllLinkLabel.Top = monListView.Bottom + m_sizeDic["SelAllTop"] - m_sizeDic["MonListBottom"] + AutoScrollPosition.Y;
                selNoLinkLabel.Top = monListView.Bottom + m_sizeDic["SelAllTop"] - m_sizeDic["MonListBottom"] + AutoScrollPosition.Y;
                opeGroupBox.Top = monListView.Bottom + m_sizeDic["OpeGroupTop"] - m_sizeDic["MonListBottom"] + AutoScrollPosition.Y;
                manageGroupBox.Top = monListView.Bottom + m_sizeDic["ManageGroupTop"] - m_sizeDic["MonListBottom"] + AutoScrollPosition.Y;
                // opePcGroupBox reuses the ManageGroupTop offset, so it stays level with
                // manageGroupBox.
                opePcGroupBox.Top = monListView.Bottom + m_sizeDic["ManageGroupTop"] - m_sizeDic["MonListBottom"] + AutoScrollPosition.Y;
            }
        }

        /// <summary>
        /// Each time, the dialog is reset to start in the user's documents folder with an empty
        /// name and an overwrite prompt; the export runs only after OK.
        /// </summary>
        private void csvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            csvSaveFileDialog.FileName = string.Empty;
            csvSaveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            csvSaveFileDialog.Filter = Properties.Resources.strSaveAsType;
            csvSaveFileDialog.FilterIndex = 0;
            csvSaveFileDialog.Title = Properties.Resources.strSaveAs;
            csvSaveFileDialog.RestoreDirectory = true;
            csvSaveFileDialog.OverwritePrompt = true;
            csvSaveFileDialog.CheckPathExists = true;

            if (csvSaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                exportMonCsv(csvSaveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Goes through MainForm_FormClosing, which uses CloseReason and m_bQuit to decide between
        /// hiding to the tray and closing.
        /// </summary>
        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Setting Checked raises ItemCheck once per row, so the shared list and the button states
        /// are updated for every item.
        /// </summary>
        private void selAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in monListView.Items)
            {
                item.Checked = true;
            }
        }

        private void selNoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in monListView.Items)
            {
                item.Checked = false;
            }
        }
        /// <summary>
        /// Marks PCs that have stopped connecting as off in the database before reloading, so the
        /// reloaded list shows the new PC states.
        /// </summary>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            refreshPcState();
            loadMonListView();
        }

        /// <summary>
        /// After the dialog is accepted, sets the port-change flag on the shared transfer object
        /// and stops its TCP listener if one exists.
        /// </summary>
        private void netConfToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NetConfForm netConfForm = new NetConfForm();
            if (netConfForm.ShowDialog() == DialogResult.OK)
            {
                Content.m_inst.m_pc.m_net.m_transData.m_bChangePort = true;
                if (Content.m_inst.m_pc.m_net.m_transData.m_tcpListener != null)
                {
                    Content.m_inst.m_pc.m_net.m_transData.m_tcpListener.Stop();
                }
            }
        }

        private void verToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox aboutBox = new AboutBox();
            aboutBox.ShowDialog();
        }

        /// <summary>
        /// A null sender means the call came from clearButton_Click, so the "no results" message
        /// box is shown only when the button itself is clicked. The button stays disabled during
        /// the load, and any exception is dropped.
        /// </summary>
        private void searchButton_Click(object sender, EventArgs e)
        {
            try
            {
                searchButton.Enabled = false;

                if (loadMonListView())
                {
                    if (monListView.Items.Count == 0)
                    {
                        //モニタ数が0件の場合
                        if (sender != null)
                        {
                            MessageBox.Show(Properties.Resources.strMsgSearchNo, Properties.Resources.strMsgTitleInfo, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (Exception)
            {
                //Nop
            }
            finally
            {
                searchButton.Enabled = true;
            }
        }

        /// <summary>
        /// Resets both combo boxes to index 0, which loadSearchCondition fills with an empty entry
        /// unless the database list already has one, clears the keyword and searches again with a
        /// null sender. If a combo box has no items, SelectedIndex = 0 throws and the catch skips
        /// the search.
        /// </summary>
        private void clearButton_Click(object sender, EventArgs e)
        {
            try
            {
                clearButton.Enabled = false;
                domainComboBox.SelectedIndex = 0;
                placeComboBox.SelectedIndex = 0;
                keywordTextBox.Text = string.Empty;

                searchButton_Click(null, new EventArgs());
            }
            catch (Exception)
            {
                //Nop
            }
            finally
            {
                clearButton.Enabled = true;
            }
        }

        /// <summary>
        /// Column 0 holds row numbers, so clicking it does nothing. After any other sort, refreshId
        /// renumbers the rows in their new order.
        /// </summary>
        private void monListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column != 0)
            {
                //ソート列の設定
                m_listViewItemSorter.Column = e.Column;
                //並び替えを行う
                monListView.Sort();

                refreshId();
            }
        }

        private void monListView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
        }

        /// <summary>
        /// ItemCheck fires before the check state changes, so e.NewValue is copied into the
        /// matching entry of the shared list, found by MonId; Indeterminate changes nothing.
        /// setButtonCondition reads the shared list, so it must run after the copy.
        /// </summary>
        private void monListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Rows are always built as InvisibleListViewItem in loadMonListView, so this cast
            // recovers the hidden MonId.
            InvisibleListViewItem listViewItem = (InvisibleListViewItem)monListView.Items[e.Index];
            string strMonId = listViewItem.m_strMonId;

            foreach (MonAll monAllSearched in Content.m_inst.m_monAllData.m_monAllSearchedList)
            {
                if (monAllSearched.m_strMonId == strMonId)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        monAllSearched.m_bChecked = true;
                        break;
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        monAllSearched.m_bChecked = false;
                        break;
                    }
                }
            }

            setButtonCondition();
        }

        /// <summary>
        /// Shares the menu's handler, which does not look at its arguments.
        /// </summary>
        private void selAllLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            selAllToolStripMenuItem_Click(null, null);
        }

        private void selNoLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            selNoToolStripMenuItem_Click(null, null);
        }

        /// <summary>
        /// Each operation dialog that ends with OK is followed by updateOnlyCheckedMonListView,
        /// which reloads the list and keeps the current check marks.
        /// </summary>
        private void opePwrButton_Click(object sender, EventArgs e)
        {
            OpePwrForm opePwrForm = new OpePwrForm();
            if (opePwrForm.ShowDialog() == DialogResult.OK)
            {
                updateOnlyCheckedMonListView();
            }
        }

        private void opeEcoButton_Click(object sender, EventArgs e)
        {
            OpeEcoForm opeEcoForm = new OpeEcoForm();
            if (opeEcoForm.ShowDialog() == DialogResult.OK)
            {
                updateOnlyCheckedMonListView();
            }
        }

        private void opeBriButton_Click(object sender, EventArgs e)
        {
            OpeBriForm opeBriForm = new OpeBriForm();
            if (opeBriForm.ShowDialog() == DialogResult.OK)
            {
                updateOnlyCheckedMonListView();
            }
        }

        private void regiScheButton_Click(object sender, EventArgs e)
        {
            RegiScheForm regiScheForm = new RegiScheForm();

            if (regiScheForm.ShowDialog() == DialogResult.OK)
            {
                updateOnlyCheckedMonListView();
            }
        }

        private void regiManageInfoButton_Click(object sender, EventArgs e)
        {
            RegiManageInfoForm regiManageInfoForm = new RegiManageInfoForm();

            if (regiManageInfoForm.ShowDialog() == DialogResult.OK)
            {
                updateOnlyCheckedMonListView();
            }
        }

        /// <summary>
        /// After confirmation, the form is disabled and m_bDeleting is set before the timer and the
        /// worker start, so the first timer tick cannot find the flag already false.
        /// </summary>
        private void delMonButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Properties.Resources.strMsgDelMon, Properties.Resources.strMsgTitleConfirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Cursor.Current = Cursors.WaitCursor;
                Enabled = false;
                m_bDeleting = true;
                delTimer.Enabled = true;
                this.m_delBackgroundWorker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Once the worker has cleared m_bDeleting, re-enables the form, stops the timer and
        /// reloads the list. Until then it sets the wait cursor again on every tick.
        /// </summary>
        private void delTimer_Tick(object sender, EventArgs e)
        {
            if (m_bDeleting == false)
            {
                Enabled = true;
                Cursor.Current = Cursors.Default;
                delTimer.Enabled = false;
                loadMonListView();
            }
            else
            {
                Cursor.Current = Cursors.WaitCursor;
            }

        }

        /// <summary>
        /// Runs on a worker thread and touches no controls; it reports completion only by clearing
        /// m_bDeleting. Each checked entry with a model name and serial number is marked deleted,
        /// and its LatestLog cleared, where MonId matches and DelFlg is still false. Update results
        /// are not checked.
        /// </summary>
        private void delBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            LibLog.logger.Info(Properties.Resources.strDelMon);

            Dictionary<string, string> condDic;
            Dictionary<string, string> updDic;

            foreach (MonAll monAllSearched in Content.m_inst.m_monAllData.m_monAllSearchedList)
            {
                if (monAllSearched.m_bChecked)
                {
                    if (monAllSearched.m_strModelName != string.Empty && monAllSearched.m_strSerialNo != string.Empty)
                    {
                        condDic = new Dictionary<string, string>();
                        condDic["MonId"] = monAllSearched.m_strMonId;
                        condDic["DelFlg"] = bool.FalseString;

                        updDic = new Dictionary<string, string>();
                        updDic["DelFlg"] = bool.TrueString;
                        updDic["LatestLog"] = string.Empty;

                        LibDb.execUpdateMonTbl(condDic, updDic);
                    }
                }
            }
            m_bDeleting = false;
        }

        /// <summary>
        /// Disables itself first, then shows a progress dialog for a refresh without a new search;
        /// the list is reloaded only if that dialog returns OK.
        /// </summary>
        private void refreshMonTimer_Tick(object sender, EventArgs e)
        {
            refreshMonTimer.Enabled = false;
            ProgressForm progressForm = new ProgressForm(ProgressId.RefreshMonWithoutSearch);
            if (progressForm.ShowDialog() == DialogResult.OK)
            {
                loadMonListView();
            }
        }

        /// <summary>
        /// Does nothing if the window is already visible. Otherwise it restores a minimised window,
        /// disables the tray items while the window is shown and reruns the search with cleared
        /// conditions.
        /// </summary>
        private void openTrayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Visible == false)
            {
                // 常駐状態解除
                this.Visible = true;

                // 最小化の場合は通常に戻す
                if (WindowState == FormWindowState.Minimized)
                {
                    WindowState = FormWindowState.Normal;
                }
                Activate();
                openTrayToolStripMenuItem.Enabled = false;
                quitTrayToolStripMenuItem.Enabled = false;

                //検索条件を反映して表示
                clearButton_Click(null, null);
            }
        }

        /// <summary>
        /// Double-clicking the tray icon does the same as its Open menu item.
        /// </summary>
        private void trayNotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            openTrayToolStripMenuItem_Click(null, null);
        }

        private void quitTrayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //アプリケーション終了
            if (Application.OpenForms.Count > 0)
            {
                // Setting m_bQuit first makes MainForm_FormClosing let this close through instead
                // of hiding the window.
                m_bQuit = true;
                Close();
            }

            // Waits at most 5 rounds of 2 seconds, about 10 seconds, for the transfer object to
            // report no database access, pumping messages between rounds; it then exits whether or
            // not the flag has cleared.
            for (int nRetryAccessCnt = 0; nRetryAccessCnt < 5; nRetryAccessCnt++)
            {
                if (Content.m_inst.m_pc.m_net.m_transData.m_bAccessDb == false)
                {
                    break;
                }
                Application.DoEvents();

                Thread.Sleep(1000 * 2);
            }

            trayNotifyIcon.Visible = false;
            Application.Exit();
        }

        /// <summary>
        /// The indices of the checked monitors must be in Content.m_inst.m_chkMonList before the
        /// power-reduction dialog opens.
        /// </summary>
        private void pwrRdctButton_Click(object sender, EventArgs e)
        {
            makeChkMonList();

            PwrRdctForm pwrRdctForm = new PwrRdctForm();
            pwrRdctForm.ShowDialog();
        }

        /// <summary>
        /// Stores each checked row's position in m_monAllSearchedList, not its position in the list
        /// view; the two differ after sorting or when rows are skipped. If the second visible row
        /// has MonId "B" at position 5 of the shared list, 5 is stored. Rows whose MonId is not
        /// found add nothing.
        /// </summary>
        private void makeChkMonList()
        {
            Content.m_inst.m_chkMonList.Clear();
            for (int i = 0; i < monListView.Items.Count; i++)
            {
                InvisibleListViewItem item = (InvisibleListViewItem)monListView.Items[i];
                if (item.Checked == true)
                {
                    string strMonId = item.m_strMonId;
                    int nIndex = 0;

                    foreach (MonAll monAllSearched in Content.m_inst.m_monAllData.m_monAllSearchedList)
                    {
                        if (monAllSearched.m_strMonId.Equals(strMonId))
                        {
                            Content.m_inst.m_chkMonList.Add(nIndex);
                            break;
                        }
                        nIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// The sort column is remembered by its header text because showing or hiding columns moves
        /// its index. With domain and place shown, PC name is column 3; hide place and it becomes
        /// 2. If the remembered column is now hidden, the new sorter keeps its defaults.
        /// </summary>
        private void columnListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ColumnListForm columnListForm = new ColumnListForm();
            if (columnListForm.ShowDialog() == DialogResult.OK)
            {
                // Read from the column list still shown, before setMonSorter and loadMonListView
                // rebuild it.
                string strColumnName = monListView.Columns[m_listViewItemSorter.Column].Text;
                SortOrder sortOrder = m_listViewItemSorter.Order;
                ListViewItemComparer.ComparerMode comparerMode = m_listViewItemSorter.Mode;

                setMonSorter();

                // モニタリスト取得
                ColumnHeader[] columnHeaderAry = makeColumnHeader();
                for (int i = 0; i < columnHeaderAry.Length; i++)
                {
                    if (columnHeaderAry[i].Text.CompareTo(strColumnName) == 0)
                    {
                        m_listViewItemSorter.Column = i;
                        m_listViewItemSorter.Order = sortOrder;
                        m_listViewItemSorter.Mode = comparerMode;
                        break;
                    }
                }

                loadMonListView();
            }
        }

        /// <summary>
        /// Resizing the form changes the list's width, so the last column is refitted.
        /// </summary>
        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            adjustLatestLogColumn();
        }

        /// <summary>
        /// Gives the last column whatever width the other columns leave, minus 4 pixels, and at
        /// least 60. A 900-wide list whose other columns total 700 gives 196; if they total 880 the
        /// result of 16 is raised to 60.
        /// </summary>
        private void adjustLatestLogColumn()
        {
            int nColumnWidth = 0;
            foreach (ColumnHeader columnHeader in monListView.Columns)
            {
                nColumnWidth += columnHeader.Width;
            }
            nColumnWidth -= latestLogColumnHeader.Width;

            int nAdjustedColumnWidth = (monListView.Width - nColumnWidth) - 4;
            if (nAdjustedColumnWidth < LATEST_LOG_COLUMN_HEADER_SIZE)
            {
                nAdjustedColumnWidth = LATEST_LOG_COLUMN_HEADER_SIZE;
            }
            latestLogColumnHeader.Width = nAdjustedColumnWidth;
        }

        private void opeKeybutton_Click(object sender, EventArgs e)
        {
            OpeKeyForm opeKeyForm = new OpeKeyForm();
            if (opeKeyForm.ShowDialog() == DialogResult.OK)
            {
                updateOnlyCheckedMonListView();
            }
        }

        private void opePcPwrButton_Click(object sender, EventArgs e)
        {
            OpePcPwrForm opePcPwrForm = new OpePcPwrForm();
            if (opePcPwrForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                updateOnlyCheckedMonListView();
            }
        }
        #endregion

        #region ユーティリティメソッド

        /// <summary>
        /// Works in the application's folder under the common application data directory. A missing
        /// Config.xml is copied from bk/Config.bk. A zero-length database file is deleted and then,
        /// like a missing one, replaced from the backup whose name swaps ".sqlite" for ".bk". Any
        /// exception is logged and shown, and the application quits through LibLog.quitApl.
        /// </summary>
        private bool reviveFromBk()
        {
            bool bRet = false;
            try
            {
                string strCommActDir = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + Properties.Resources.strCompanyName + "/" + Properties.Resources.strAplName + "/";
                string strDbBR = Properties.Resources.strRelPathMainDb;
                // Only the extension is swapped, so the backup keeps the same relative path under
                // the bk folder.
                string strDbBK = strDbBR.Replace(".sqlite", ".bk");

                //設定ファイルが存在しない場合
                if (!System.IO.File.Exists(strCommActDir + "Config.xml"))
                {
                    System.IO.File.Copy(strCommActDir + "bk/Config.bk", strCommActDir + "Config.xml", true);
                }
                //DBファイルが存在するサイズが0の場合
                if (System.IO.File.Exists(strCommActDir + strDbBR))
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(strCommActDir + strDbBR);
                    if (fi.Length == 0)
                    {
                        System.IO.File.Delete(strCommActDir + strDbBR);
                    }
                }
                //DBファイルが存在しない場合
                if (!System.IO.File.Exists(strCommActDir + strDbBR))
                {
                    //DBファイルコピー
                    System.IO.File.Copy(strCommActDir + "bk/" + strDbBK, strCommActDir + strDbBR, true);
                }
                bRet = true;
            }
            catch (Exception e)
            {
                LibLog.logger.Info(e.Message);
                MessageBox.Show(e.Message, Properties.Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                LibLog.quitApl();
            }
            return bRet;
        }
        /// <summary>
        /// Writes a header and one line for every entry in the shared list, including entries the
        /// list view skips for an empty model name or serial number, in a fixed order of 16 columns
        /// whatever columns are visible. Encoding.Default is the system's ANSI code page.
        /// </summary>
        private bool exportMonCsv(string strFileName)
        {
            bool bRet = false;
            //FileOpenの5回リトライ処理
            for(int i=0; i<5; i++){
                try
                {
                    using (StreamWriter sr = new StreamWriter(strFileName, false, Encoding.Default))
                    {
                        try
                        {
                            string strTitleLine = Properties.Resources.strColDomainName + "," +
                                                                            Properties.Resources.strColPlaceValue + "," +
                                                                            Properties.Resources.strColIpAds + "," +
                                                                            Properties.Resources.strColPcName + "," +
                                                                            Properties.Resources.strColManufacturer + "," +
                                                                            Properties.Resources.strColModelName + "," +
                                                                            Properties.Resources.strColSerialNo + "," +
                                                                            Properties.Resources.strColAssetNo + "," +
                                                                            Properties.Resources.strColUsageTimeValue + "," +
                                                                            Properties.Resources.strColRemainingTime + "," +
                                                                            Properties.Resources.strColPwrValue + "," +
                                                                            Properties.Resources.strColEcoValue + "," +
                                                                            Properties.Resources.strColBriValue + "," +
                                                                            Properties.Resources.strColPcState + "," +
                                                                            Properties.Resources.strColKeylock + "," +
                                                                            Properties.Resources.strColLatestLog;
                            sr.WriteLine(strTitleLine);
                            foreach (MonAll monAllSearched in Content.m_inst.m_monAllData.m_monAllSearchedList)
                            {
                                string strLine = monAllSearched.m_strDomainName + "," +
                                                            monAllSearched.m_strPlaceValue + "," +
                                                            monAllSearched.m_strIpAds + "," +
                                                            monAllSearched.m_strPcName + "," +
                                                            monAllSearched.m_strManufacture + "," +
                                                            monAllSearched.m_strModelName + "," +
                                                            monAllSearched.m_strSerialNo + "," +
                                                            monAllSearched.m_strAssetValue + "," +
                                                            monAllSearched.m_strUsageTimeValueCtm + "," +
                                                            monAllSearched.m_strRemainingTime + "," +
                                                            monAllSearched.m_strPwrValueCtm + "," +
                                                            monAllSearched.m_strEcoValueCtm + "," +
                                                            monAllSearched.m_strBriValueCtm + "," +
                                                            monAllSearched.m_strPcStateValueCtm + "," +
                                                            monAllSearched.m_strKeylockValueCtm + "," +
                                                            monAllSearched.m_strLatestLog;
                                sr.WriteLine(strLine);
                            }

                            bRet = true;
                            // Leaving the loop here also disposes the writer through the using
                            // block.
                            break;
                        }
                        catch (Exception e)
                        {
                            // Errors other than IOException while writing are logged and the
                            // application quits; no retry is made for them.
                            LibLog.logger.Info(e.Message);
                            LibLog.quitApl();
                        }
                    }
                }
                catch (System.IO.IOException e)
                {
                    LibLog.logger.Info(e.Message);
                    if (i < 4)
                    {
                        Thread.Sleep(200);
                    }
                    else
                    {
                        MessageBox.Show(e.Message, Properties.Resources.strMsgTitleErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        LibLog.quitApl();
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Builds one compare mode per column in the same order and under the same configuration
        /// flags as makeColumnHeader. The two methods must change together, or a column would sort
        /// with another column's mode. The number column compares as integers; usage and remaining
        /// time have their own modes.
        /// </summary>
        private bool setMonSorter()
        {
            bool bRet = false;
            m_listViewItemSorter = new ListViewItemComparer();

            List<ListViewItemComparer.ComparerMode> sortList = new List<ListViewItemComparer.ComparerMode>();

            sortList.Add(ListViewItemComparer.ComparerMode.Integer);
            if (Content.m_inst.m_confData.m_bDomainWorkgroup)
            {
                sortList.Add(ListViewItemComparer.ComparerMode.String);
            }
            if (Content.m_inst.m_confData.m_bLocation)
            {
                sortList.Add(ListViewItemComparer.ComparerMode.String);
            }
            sortList.Add(ListViewItemComparer.ComparerMode.String);	// PC
            sortList.Add(ListViewItemComparer.ComparerMode.String);	// Man
            sortList.Add(ListViewItemComparer.ComparerMode.String);	// モニタ
            sortList.Add(ListViewItemComparer.ComparerMode.String);	// S/N
            if (Content.m_inst.m_confData.m_bAssetTagNo)
            {
                sortList.Add(ListViewItemComparer.ComparerMode.String);	// 資産番号
            }
            if (Content.m_inst.m_confData.m_bUsageTime)
            {
                sortList.Add(ListViewItemComparer.ComparerMode.UsageTime);	// 使用時間
            }
            if (Content.m_inst.m_confData.m_bSuggestedTimeReplacement)
            {
                sortList.Add(ListViewItemComparer.ComparerMode.RemainingTime);	// 推奨交換
            }
            if (Content.m_inst.m_confData.m_bMonitorPower)
            {
                sortList.Add(ListViewItemComparer.ComparerMode.String);	// モニタ電源
            }
            if (Content.m_inst.m_confData.m_bAutoEcoView)
            {
                sortList.Add(ListViewItemComparer.ComparerMode.String);	// EcoView
            }
            if (Content.m_inst.m_confData.m_bBrightness)
            {
                sortList.Add(ListViewItemComparer.ComparerMode.String);	// 輝度
            }
            if (Content.m_inst.m_confData.m_bPcState)
            {
                sortList.Add(ListViewItemComparer.ComparerMode.String);	// PC電源
            }
            if (Content.m_inst.m_confData.m_bKeylock)
            {
                sortList.Add(ListViewItemComparer.ComparerMode.String);	// キーロック
            }
            sortList.Add(ListViewItemComparer.ComparerMode.String);	// 最終ログ

            m_listViewItemSorter.ColumnModes = sortList.ToArray();
            monListView.ListViewItemSorter = m_listViewItemSorter;

            bRet = true;
            return bRet;
        }

        /// <summary>
        /// Rewrites the first cell of each row as 1, 2, 3 in display order. The count check holds
        /// by construction, so it returns true.
        /// </summary>
        private bool refreshId()
        {
            bool bRet = false;
            int nNo = 1;
            foreach (ListViewItem listViewItem in this.monListView.Items)
            {
                listViewItem.Text = nNo.ToString();
                nNo++;
            }
            if (this.monListView.Items.Count == nNo - 1)
            {
                bRet = true;
            }
            return bRet;
        }
        /// <summary>
        /// ListView.Clear removes the columns as well as the items, so the columns the
        /// configuration allows are added again. The combo boxes are refilled first so the search
        /// reads the restored selection. The shared list is rebuilt from scratch, so earlier check
        /// marks are lost unless a caller saves them, as updateOnlyCheckedMonListView does. Returns
        /// false if any step fails.
        /// </summary>
        private bool loadMonListView()
        {
            bool bRet = false;

            this.Text = Properties.Resources.strAplName + " (" + Content.m_inst.m_pc.m_net.m_strPcName + "/" + Content.m_inst.m_pc.m_net.m_ipAds.ToString() + ")";
            monListView.Clear();
            ColumnHeader[] columnHeaderAry = makeColumnHeader();
            monListView.Columns.AddRange(columnHeaderAry);
            adjustLatestLogColumn();
            monListView.Items.Clear();

            if (loadSearchCondition())
            {
                if (createMonAllSearchedList())
                {
                    //リスト表示用の配列生成
                    int nNo = 1;
                    List<ListViewItem> listViewItemList = new List<ListViewItem>();

                    foreach (MonAll monAllSearched in Content.m_inst.m_monAllData.m_monAllSearchedList)
                    {
                        //モニタ情報が不正ではない場合
                        if (monAllSearched.m_strModelName != string.Empty && monAllSearched.m_strSerialNo != string.Empty)
                        {
                            // The hidden PcId, IP and MonId on each row let ItemCheck and
                            // makeChkMonList map a row back to its shared-list entry after
                            // sorting.
                            string[] strArray = makeListViewItem(monAllSearched, nNo);
                            ListViewItem listViewItem = new InvisibleListViewItem(strArray);
                            (listViewItem as InvisibleListViewItem).m_strPcId = monAllSearched.m_strPcId;
                            (listViewItem as InvisibleListViewItem).m_strIpAds = monAllSearched.m_strIpAds;
                            (listViewItem as InvisibleListViewItem).m_strMonId = monAllSearched.m_strMonId;
                            listViewItemList.Add(listViewItem);
                            nNo++;
                        }
                    }

                    // モニタリスト取得
                    monListView.Items.AddRange(listViewItemList.ToArray());
                    // Because the list has an item sorter, the added rows may have been reordered,
                    // so the numbers are reassigned in the order shown.
                    refreshId();

                    if (setPcMonNum())
                    {
                        if (setButtonCondition())
                        {
                            bRet = true;
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Sets the PC state to "0" in the database for every PC whose state is not 0 and whose
        /// last connection is 70 or more minutes old. Rows lacking the needed keys, or whose state
        /// or date does not parse, are skipped without notice.
        /// </summary>
        private void refreshPcState()
        {
            DateTime dtNow = DateTime.Now;

            Dictionary<string, string> condDic = new Dictionary<string, string>();
            List<Dictionary<string, string>> retDicl = new List<Dictionary<string, string>>();
            if (LibDb.execSelectFromPcTbl(condDic, ref retDicl))
            {
                foreach (Dictionary<string, string> retDic in retDicl)
                {
                    if (retDic.ContainsKey("PcId") && retDic.ContainsKey("PcState") && retDic.ContainsKey("PcName"))
                    {
                        try
                        {
                            int nPcState = Convert.ToInt32(retDic["PcState"]);
                            if (nPcState != 0)
                            {
                                if (retDic.ContainsKey("LastConnectDate"))
                                {
                                    DateTime dtPc = DateTime.Parse(retDic["LastConnectDate"]);
                                    int nMin = 70;
                                    bool bExpired = isPassedTimeLastConnectDate(dtNow, dtPc, nMin);
                                    if (bExpired)
                                    {
                                        string pcName = retDic["PcName"];
                                        string pcState = "0";
                                        bool isUnm = false;
                                        //DB:PCテーブルのPC状態を更新する
                                        LibDb.UpdateDbPcState(pcName, pcState, isUnm);
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when dtNow is at or after dt plus nMin minutes. With a last connection at
        /// 10:00 and nMin 70, it first returns true at exactly 11:10.
        /// </summary>
        private bool isPassedTimeLastConnectDate(DateTime dtNow, DateTime dt, int nMin)
        {
            bool bRet = false;
            //(1)PC最終接続日時に閾値(指定時間分)を足す
            //(2)1と現在日時を比較する
            //(A)1が現在日時以下の場合(経過している)
            //(B)1が現在日時より大きい場合(経過していない)
            DateTime dt2 = dt.AddMinutes(nMin);
            int nRes = dtNow.CompareTo(dt2);
            if (nRes >= 0)
            {
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Column order: number, then domain and place if enabled, PC, manufacturer, model, serial
        /// number, then the optional asset, usage time, remaining time, power, EcoView, brightness,
        /// PC state and keylock columns, and finally latest log. setMonSorter and makeListViewItem
        /// follow the same order.
        /// </summary>
        private ColumnHeader[] makeColumnHeader()
        {
            List<ColumnHeader> columnHeaderList = new List<ColumnHeader>();

            columnHeaderList.Clear();
            columnHeaderList.Add(noColumnHeader);
            if (Content.m_inst.m_confData.m_bDomainWorkgroup)
            {
                columnHeaderList.Add(domainNameColumnHeader);
            }
            if (Content.m_inst.m_confData.m_bLocation)
            {
                columnHeaderList.Add(placeValueColumnHeader);
            }
            columnHeaderList.Add(pcNameColumnHeader);
            columnHeaderList.Add(manufactureNameColumnHeader);
            columnHeaderList.Add(monNameColumnHeader);
            columnHeaderList.Add(serialNoColumnHeader);
            if (Content.m_inst.m_confData.m_bAssetTagNo)
            {
                columnHeaderList.Add(assetValueColumnHeader);
            }
            if (Content.m_inst.m_confData.m_bUsageTime)
            {
                columnHeaderList.Add(usageTimeValueColumnHeader);
            }
            if (Content.m_inst.m_confData.m_bSuggestedTimeReplacement)
            {
                columnHeaderList.Add(remainingTimeColumnHeader);
            }
            if (Content.m_inst.m_confData.m_bMonitorPower)
            {
                columnHeaderList.Add(pwrValueColumnHeader);
            }
            if (Content.m_inst.m_confData.m_bAutoEcoView)
            {
                columnHeaderList.Add(ecoValueColumnHeader);
            }
            if (Content.m_inst.m_confData.m_bBrightness)
            {
                columnHeaderList.Add(briValueColumnHeader);
            }
            if (Content.m_inst.m_confData.m_bPcState)
            {
                columnHeaderList.Add(pcStateColumnHeader);
            }
            if (Content.m_inst.m_confData.m_bKeylock)
            {
                columnHeaderList.Add(KeylockColumnHeader);
            }
            columnHeaderList.Add(latestLogColumnHeader);

            return columnHeaderList.ToArray();
        }

        /// <summary>
        /// Produces cells in exactly the order makeColumnHeader defines, with i as the number cell,
        /// so each value falls under its own header.
        /// </summary>
        private string[] makeListViewItem(MonAll monAllSearched, int i)
        {
            List<string> stringList = new List<string>();

            stringList.Clear();
            stringList.Add(i.ToString());
            if (Content.m_inst.m_confData.m_bDomainWorkgroup)
            {
                stringList.Add(monAllSearched.m_strDomainName);
            }
            if (Content.m_inst.m_confData.m_bLocation)
            {
                stringList.Add(monAllSearched.m_strPlaceValue);
            }
            stringList.Add(monAllSearched.m_strPcName);
            stringList.Add(monAllSearched.m_strManufacture);
            stringList.Add(monAllSearched.m_strModelName);
            stringList.Add(monAllSearched.m_strSerialNo);
            if (Content.m_inst.m_confData.m_bAssetTagNo)
            {
                stringList.Add(monAllSearched.m_strAssetValue);
            }
            if (Content.m_inst.m_confData.m_bUsageTime)
            {
                stringList.Add(monAllSearched.m_strUsageTimeValueCtm);
            }
            if (Content.m_inst.m_confData.m_bSuggestedTimeReplacement)
            {
                stringList.Add(monAllSearched.m_strRemainingTime);
            }
            if (Content.m_inst.m_confData.m_bMonitorPower)
            {
                stringList.Add(monAllSearched.m_strPwrValueCtm);
            }
            if (Content.m_inst.m_confData.m_bAutoEcoView)
            {
                stringList.Add(monAllSearched.m_strEcoValueCtm);
            }
            if (Content.m_inst.m_confData.m_bBrightness)
            {
                stringList.Add(monAllSearched.m_strBriValueCtm);
            }
            if (Content.m_inst.m_confData.m_bPcState)
            {
                stringList.Add(monAllSearched.m_strPcStateValueCtm);
            }
            if (Content.m_inst.m_confData.m_bKeylock)
            {
                stringList.Add(monAllSearched.m_strKeylockValueCtm);
            }
            stringList.Add(monAllSearched.m_strLatestLog);

            return stringList.ToArray();
        }

        /// <summary>
        /// Saves the MonIds of checked entries, reloads the list, which rebuilds the shared list,
        /// then marks those MonIds checked again in the data and in the rows. Setting item.Checked
        /// raises ItemCheck, which copies the state back and updates the buttons. Returns true
        /// whenever the reload succeeds.
        /// </summary>
        private bool updateOnlyCheckedMonListView()
        {
            bool bRet = false;

            //表示モニタ一覧の更新前に現在チェックしているモニタをリストに保存する
            List<string> checkedMonIdList = new List<string>();
            foreach (MonAll monAllSearched in Content.m_inst.m_monAllData.m_monAllSearchedList)
            {
                if (monAllSearched.m_bChecked)
                {
                    checkedMonIdList.Add(monAllSearched.m_strMonId);
                }
            }

            //モニタリスト更新
            if (loadMonListView())
            {
                //保存したチェックモニタを元にチェックする
                foreach (MonAll monAllSearched in Content.m_inst.m_monAllData.m_monAllSearchedList)
                {
                    // Only entries with a model name and serial number get their check back,
                    // matching the rows loadMonListView shows.
                    if (monAllSearched.m_strModelName != string.Empty && monAllSearched.m_strSerialNo != string.Empty &&
                            checkedMonIdList.Contains(monAllSearched.m_strMonId))
                    {
                        monAllSearched.m_bChecked = true;
                    }
                }

                if (monListView.Items.Count > 0)
                {
                    // For each row, the inner loop stops at the first checked entry with the same
                    // MonId.
                    foreach (InvisibleListViewItem item in monListView.Items)
                    {
                        foreach (MonAll monAllSearched in Content.m_inst.m_monAllData.m_monAllSearchedList)
                        {
                            if (monAllSearched.m_strMonId == item.m_strMonId)
                            {
                                if (monAllSearched.m_bChecked)
                                {
                                    item.Checked = true;
                                    break;
                                }
                            }
                        }
                    }
                    bRet = true;
                }
                else
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Fills the shared list from LibDb.execSelectFromMonInfoView, using the combo boxes as
        /// exact-match conditions and the keyword box as a list of words, and turns raw values into
        /// display text. Returns false only when the query fails; no rows counts as success.
        /// </summary>
        private bool createMonAllSearchedList()
        {
            bool bRet = false;
            Content.m_inst.m_monAllData.m_monAllSearchedList.Clear();

            Dictionary<string, string> condDic = new Dictionary<string, string>();

            // An empty combo text adds no condition for that field.
            if (domainComboBox.Text != string.Empty)
            {
                condDic["DomainName"] = domainComboBox.Text;
            }

            if (placeComboBox.Text != string.Empty)
            {
                condDic["PlaceValue"] = placeComboBox.Text;
            }

            List<string> keyWordList = new List<string>();
            if (keywordTextBox.Text != string.Empty)
            {
                keywordTextBox.Text = keywordTextBox.Text.Trim();
                if (keywordTextBox.Text != string.Empty)
                {
                    keywordTextBox.Text = keywordTextBox.Text.Replace("　", " ");				//全角スペースを半角スペースに変更
                    while (keywordTextBox.Text.Contains("  "))
                    {
                        keywordTextBox.Text = keywordTextBox.Text.Replace("  ", " ");	//スペース2つを1つに変換
                    }
                    string[] words = keywordTextBox.Text.Split(' ');
                    keyWordList.AddRange(words);
                }
            }

            List<Dictionary<string, string>> retListDic = new List<Dictionary<string, string>>();
            if (LibDb.execSelectFromMonInfoView(condDic, keyWordList, ref retListDic))
            {
                if (retListDic.Count > 0)
                {
                    foreach (Dictionary<string, string> retDic in retListDic)
                    {
                        MonAll monAllSearched = new MonAll();
                        // Every field is read with the indexer, so a row missing any of these keys
                        // throws KeyNotFoundException.
                        monAllSearched.m_strPcId = retDic["PcId"];
                        monAllSearched.m_strIpAds = retDic["IpAds"];
                        monAllSearched.m_strPcName = retDic["PcName"];
                        monAllSearched.m_strDomainName = retDic["DomainName"];
                        monAllSearched.m_strMonId = retDic["MonId"];
                        monAllSearched.m_strModelName = retDic["ModelName"];
                        monAllSearched.m_strSerialNo = retDic["SerialNo"];
                        monAllSearched.m_strPlaceValue = retDic["PlaceValue"];
                        monAllSearched.m_strAssetValue = retDic["AssetValue"];
                        monAllSearched.m_strManufacture = retDic["Manufacture"];
                        monAllSearched.m_strRemainingTime = retDic["RemainingTime"];
                        monAllSearched.m_strStdDDCSupFlg = retDic["StdDDCSupFlg"];
                        monAllSearched.m_strExtDDCSupFlg = retDic["ExtDDCSupFlg"];
                        monAllSearched.m_strPcStateValue = retDic["PcState"];
                        // PC state "0", "1" and "2" map to powered off, logged on and logged off;
                        // any other value leaves the display text unset.
                        if (monAllSearched.m_strPcStateValue == "0")
                        {
                            monAllSearched.m_strPcStateValueCtm = Properties.Resources.strPcPwrOff;
                        }
                        else if (monAllSearched.m_strPcStateValue == "1")
                        {
                            monAllSearched.m_strPcStateValueCtm = Properties.Resources.strLogon;
                        }
                        else if (monAllSearched.m_strPcStateValue == "2")
                        {
                            monAllSearched.m_strPcStateValueCtm = Properties.Resources.strLogoff;
                        }

                        //DDC対応可否が'×'の場合
                        if (monAllSearched.m_strStdDDCSupFlg == Properties.Resources.strFalse ||
                            monAllSearched.m_strExtDDCSupFlg == Properties.Resources.strFalse)
                        {
                            monAllSearched.m_strUsageTimeValueCtm = Properties.Resources.strUnSupported;
                            monAllSearched.m_strRemainingTime = Properties.Resources.strUnSupported;
                            monAllSearched.m_strPwrValueCtm = Properties.Resources.strUnSupported;
                            monAllSearched.m_strEcoValueCtm = Properties.Resources.strUnSupported;
                            monAllSearched.m_strBriValueCtm = Properties.Resources.strUnSupported;
                            monAllSearched.m_strKeylockValueCtm = Properties.Resources.strUnSupported;
                        }
                        //DDC対応可否が'○'の場合
                        else
                        {
                            //使用時間
                            string strTmpUsageTimeValue = retDic["UsageTimeValue"];
                            // Stored values are either "value" or "value max". "120 500" gives a
                            // value of 120 and a maximum of 500, displayed as 120 plus the hour
                            // unit. A value with spaces that does not split into exactly two parts
                            // leaves the value unset.
                            if (strTmpUsageTimeValue != string.Empty)
                            {
                                if (strTmpUsageTimeValue.Contains(" "))
                                {
                                    string[] strWords = strTmpUsageTimeValue.Split(' ');
                                    if (strWords.Length == 2)
                                    {
                                        monAllSearched.m_strUsageTimeValue = strWords[0];
                                        monAllSearched.m_strUsageTimeMaxValue = strWords[1];
                                    }
                                }
                                else
                                {
                                    monAllSearched.m_strUsageTimeValue = strTmpUsageTimeValue;
                                }

                                monAllSearched.m_strUsageTimeValueCtm = monAllSearched.m_strUsageTimeValue + Properties.Resources.strHourUnit;
                            }

                            //電源
                            string strTmpPwrValue = retDic["PwrValue"];
                            if (strTmpPwrValue != string.Empty)
                            {
                                if (strTmpPwrValue.Contains(" "))
                                {
                                    string[] strWords = strTmpPwrValue.Split(' ');
                                    if (strWords.Length == 2)
                                    {
                                        monAllSearched.m_strPwrValue = strWords[0];
                                        monAllSearched.m_strPwrMaxValue = strWords[1];
                                    }
                                }
                                else
                                {
                                    monAllSearched.m_strPwrValue = strTmpPwrValue;
                                }

                                // Only "0" and "1" get off or on text; any other value leaves the
                                // display text unset.
                                if (monAllSearched.m_strPwrValue == "0")
                                {
                                    monAllSearched.m_strPwrValueCtm = Properties.Resources.strOff;
                                }
                                else if (monAllSearched.m_strPwrValue == "1")
                                {
                                    monAllSearched.m_strPwrValueCtm = Properties.Resources.strOn;
                                }
                            }

                            //EcoView
                            string strTmpEcoValue = retDic["EcoValue"];
                            if (strTmpEcoValue != string.Empty)
                            {
                                if (strTmpEcoValue.Contains(" "))
                                {
                                    string[] strWords = strTmpEcoValue.Split(' ');
                                    if (strWords.Length == 2)
                                    {
                                        monAllSearched.m_strEcoValue = strWords[0];
                                        monAllSearched.m_strEcoMaxValue = strWords[1];
                                    }
                                }
                                else
                                {
                                    monAllSearched.m_strEcoValue = strTmpEcoValue;
                                }

                                if (monAllSearched.m_strEcoValue == "0")
                                {
                                    monAllSearched.m_strEcoValueCtm = Properties.Resources.strOff;
                                }
                                else if (monAllSearched.m_strEcoValue == "1")
                                {
                                    monAllSearched.m_strEcoValueCtm = Properties.Resources.strOn;
                                }
                            }

                            //輝度
                            string strTmpBriValue = retDic["BriValue"];
                            // Brightness is shown as a percentage of the maximum using integer
                            // division. "60 120" gives 60 * 100 / 120 = 50% and "1 3" gives 33%. A
                            // maximum of 0 shows 0%. A single value is shown unscaled with the
                            // maximum recorded as 200, so "80" shows 80%. Text that does not parse
                            // shows 0%.
                            if (strTmpBriValue != string.Empty)
                            {
                                int nAdjBriValue = 0;
                                int nAdjBriMaxValue = 0;

                                if (strTmpBriValue.Contains(" "))
                                {
                                    string[] strWords = strTmpBriValue.Split(' ');
                                    if (strWords.Length == 2)
                                    {
                                        if (int.TryParse(strWords[0], out nAdjBriValue))
                                        {
                                            monAllSearched.m_strBriValue = nAdjBriValue.ToString();
                                            // If the maximum does not parse, TryParse leaves
                                            // nAdjBriMaxValue at 0 and the value is shown
                                            // unscaled.
                                            if (int.TryParse(strWords[1].ToString(), out nAdjBriMaxValue))
                                            {
                                                if (nAdjBriMaxValue != 0)
                                                {
                                                    nAdjBriValue = ((nAdjBriValue * 100) / nAdjBriMaxValue);
                                                }
                                                else
                                                {
                                                    nAdjBriValue = 0;
                                                }
                                            }
                                        }
                                    }

                                }
                                else
                                {
                                    if (int.TryParse(strTmpBriValue, out nAdjBriValue))
                                    {
                                        monAllSearched.m_strBriValue = nAdjBriValue.ToString();
                                    }

                                    nAdjBriMaxValue = 200;
                                }
                                monAllSearched.m_strBriMaxValue = nAdjBriMaxValue.ToString();

                                monAllSearched.m_strBriValueCtm = nAdjBriValue.ToString() + "%";
                            }

                            //キーロック
                            string strTmpKeyValue = retDic["KeylockValue"];
                            // Keylock follows the same "value max" format and the same 0/1 off-on
                            // mapping as power and EcoView.
                            if (strTmpKeyValue != string.Empty)
                            {
                                if (strTmpKeyValue.Contains(" "))
                                {
                                    string[] strWords = strTmpKeyValue.Split(' ');
                                    if (strWords.Length == 2)
                                    {
                                        monAllSearched.m_strKeylockValue = strWords[0];
                                        monAllSearched.m_strKeylockMaxValue = strWords[1];
                                    }
                                }
                                else
                                {
                                    monAllSearched.m_strKeylockValue = strTmpKeyValue;
                                }

                                if (monAllSearched.m_strKeylockValue == "0")
                                {
                                    monAllSearched.m_strKeylockValueCtm = Properties.Resources.strOff;
                                }
                                else if (monAllSearched.m_strKeylockValue == "1")
                                {
                                    monAllSearched.m_strKeylockValueCtm = Properties.Resources.strOn;
                                }
                            }
                        }

                        //最終ログ
                        monAllSearched.m_strLatestLog = retDic["LatestLog"];

                        //モニタ監視サーバ 全モニタ情報リストに追加
                        Content.m_inst.m_monAllData.m_monAllSearchedList.Add(monAllSearched);

                        // Set once per added row; an empty result reaches the else branch and also
                        // returns true.
                        bRet = true;
                    }
                }
                else
                {
                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Refills both combo boxes from the distinct domain and place values and keeps the
        /// previous selection when it still exists; otherwise the box falls back to index 0. Both
        /// queries must succeed, or the boxes stay empty and false stops loadMonListView.
        /// </summary>
        private bool loadSearchCondition()
        {
            bool bRet = false;

            //保持しているコンボボックスの選択状態を変数に一時保持
            string strDomainCheckedItem = domainComboBox.Text;
            string strPlaceCheckedItem = placeComboBox.Text;

            //選択状態をクリア
            domainComboBox.Items.Clear();
            placeComboBox.Items.Clear();

            //ドメイン/ワークグループのコンボボックスリスト更新
            string strDomainWhatList = "DomainName";
            List<string> domainEtcList = new List<string>();
            if (LibDb.execSelectDomainEtcFromMonInfoView(strDomainWhatList, ref domainEtcList))
            {
                //設置場所のコンボボックスリスト更新
                string strPlaceWhatList = "PlaceValue";
                List<string> placeEtcList = new List<string>();
                if (LibDb.execSelectDomainEtcFromMonInfoView(strPlaceWhatList, ref placeEtcList))
                {
                    //ドメイン/ワークグループのコンボボックス設定
                    if (!domainEtcList.Contains(string.Empty))
                    {
                        // An empty entry is put first unless the database already returns one, so
                        // that index 0 normally means no filter.
                        domainComboBox.Items.Add(string.Empty);
                    }
                    domainComboBox.Items.AddRange(domainEtcList.ToArray());
                    if (domainComboBox.Items.Contains(strDomainCheckedItem))
                    {
                        domainComboBox.Text = strDomainCheckedItem;
                    }
                    else
                    {
                        domainComboBox.SelectedIndex = 0;
                    }

                    //設置場所のコンボボックス
                    if (!placeEtcList.Contains(string.Empty))
                    {
                        placeComboBox.Items.Add(string.Empty);
                    }
                    placeComboBox.Items.AddRange(placeEtcList.ToArray());
                    if (placeComboBox.Items.Contains(strPlaceCheckedItem))
                    {
                        placeComboBox.Text = strPlaceCheckedItem;
                    }
                    else
                    {
                        placeComboBox.SelectedIndex = 0;
                    }

                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Counts valid monitors and starts a new PC whenever PcId differs from the previous valid
        /// entry. Rows A, A, B, A give 3, so the figure equals the number of distinct PCs only when
        /// the query returns each PC's rows together.
        /// </summary>
        private bool setPcMonNum()
        {
            bool bRet = false;

            //PC台数、モニ台数
            int nPcMonNum = 0;
            int nMonNum = 0;
            string strTmpPcId = string.Empty;

            foreach (MonAll monAllSearched in Content.m_inst.m_monAllData.m_monAllSearchedList)
            {
                //モニタ情報が不正ではない場合
                if (monAllSearched.m_strModelName != string.Empty && monAllSearched.m_strSerialNo != string.Empty)
                {
                    if (monAllSearched.m_strPcId != strTmpPcId)
                    {
                        nPcMonNum++;
                    }
                    strTmpPcId = monAllSearched.m_strPcId;
                    nMonNum++;
                }
            }

            //PC台数、モニタ台数
            pcMonNumLabel.Text = Properties.Resources.strPc + nPcMonNum + Properties.Resources.strPcUnit + " / " + Properties.Resources.strMon + nMonNum + Properties.Resources.strMonUnit;
            bRet = true;

            return bRet;
        }

        /// <summary>
        /// Only checked entries with a model name and serial number count. If any such entry has
        /// both DDC flags equal to the resource's true text, every button is enabled. If checked
        /// entries exist but none has both flags, only power, schedule, management info, delete and
        /// PC power are enabled. With no usable check, all are disabled.
        /// </summary>
        private bool setButtonCondition()
        {
            bool bRet = false;
            bool bUsable = false;
            bool bOpe = false;

            foreach (MonAll monAllSearched in Content.m_inst.m_monAllData.m_monAllSearchedList)
            {
                bool bChecked = monAllSearched.m_bChecked;
                string strModelName = monAllSearched.m_strModelName;
                string strSerialNo = monAllSearched.m_strSerialNo;
                string strStdDDCSupFlg = monAllSearched.m_strStdDDCSupFlg;
                string strExtDDCSupFlg = monAllSearched.m_strExtDDCSupFlg;

                if (bChecked)
                {
                    if (strModelName != string.Empty && strSerialNo != string.Empty)
                    {
                        bUsable = true;

                        //操作有効状態判断
                        if (strStdDDCSupFlg == Properties.Resources.strTrue && strExtDDCSupFlg == Properties.Resources.strTrue)
                        {
                            bOpe = true;
                            break;
                        }
                    }
                }
            }

            if (bUsable && bOpe == true)
            {
                //選択している状態で操作有効データ有り
                opePwrButton.Enabled = true;
                opeEcoButton.Enabled = true;
                opeBriButton.Enabled = true;
                regiScheButton.Enabled = true;
                regiManageInfoButton.Enabled = true;
                delMonButton.Enabled = true;
                pwrRdctButton.Enabled = true;
                opeKeybutton.Enabled = true;
                opePcPwrButton.Enabled = true;
            }
            else if (bUsable && !bOpe)
            {
                // Eco, brightness, power-reduction and keylock buttons stay off because no checked
                // monitor supports both DDC flags.
                opePwrButton.Enabled = true;
                opeEcoButton.Enabled = false;
                opeBriButton.Enabled = false;
                regiScheButton.Enabled = true;
                regiManageInfoButton.Enabled = true;
                delMonButton.Enabled = true;
                pwrRdctButton.Enabled = false;
                opeKeybutton.Enabled = false;
                opePcPwrButton.Enabled = true;
            }
            else
            {
                opePwrButton.Enabled = false;
                opeEcoButton.Enabled = false;
                opeBriButton.Enabled = false;
                regiScheButton.Enabled = false;
                regiManageInfoButton.Enabled = false;
                delMonButton.Enabled = false;
                pwrRdctButton.Enabled = false;
                opeKeybutton.Enabled = false;
                opePcPwrButton.Enabled = false;
            }
            bRet = true;
            return bRet;
        }
        #endregion

        #region デザイナ
        /// <summary>
        /// Releases the designer's components container, and with it the timers and tray items,
        /// before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout: texts, sizes and positions come from the form's resources,
        /// and every event handler above is wired here. All 16 column headers are added, but
        /// loadMonListView clears them and adds back only those the configuration enables. The
        /// timers, tray icon and context menu are created with the components container so that
        /// Dispose releases them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label domainTitleLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.csvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.file1ToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selNoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.netConfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.verToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.csvSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.clearButton = new System.Windows.Forms.Button();
            this.searchButton = new System.Windows.Forms.Button();
            this.domainComboBox = new System.Windows.Forms.ComboBox();
            this.placeComboBox = new System.Windows.Forms.ComboBox();
            this.placeTitleLabel = new System.Windows.Forms.Label();
            this.keywordTitleLabel = new System.Windows.Forms.Label();
            this.keywordTextBox = new System.Windows.Forms.TextBox();
            this.selNoLinkLabel = new System.Windows.Forms.LinkLabel();
            this.selAllLinkLabel = new System.Windows.Forms.LinkLabel();
            this.monListView = new System.Windows.Forms.ListView();
            this.noColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.domainNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.placeValueColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.pcNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.manufactureNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.monNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.serialNoColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.assetValueColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.usageTimeValueColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.remainingTimeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.pwrValueColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.ecoValueColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.briValueColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.pcStateColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.KeylockColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.latestLogColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.monStateTitleLabel = new System.Windows.Forms.Label();
            this.pcMonNumLabel = new System.Windows.Forms.Label();
            this.opeEcoButton = new System.Windows.Forms.Button();
            this.opePwrButton = new System.Windows.Forms.Button();
            this.searchGroupBox = new System.Windows.Forms.GroupBox();
            this.regiScheButton = new System.Windows.Forms.Button();
            this.regiManageInfoButton = new System.Windows.Forms.Button();
            this.opeBriButton = new System.Windows.Forms.Button();
            this.delMonButton = new System.Windows.Forms.Button();
            this.opeGroupBox = new System.Windows.Forms.GroupBox();
            this.opeKeybutton = new System.Windows.Forms.Button();
            this.manageGroupBox = new System.Windows.Forms.GroupBox();
            this.pwrRdctButton = new System.Windows.Forms.Button();
            this.refreshMonTimer = new System.Windows.Forms.Timer(this.components);
            this.trayNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openTrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quitTrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.delTimer = new System.Windows.Forms.Timer(this.components);
            this.opePcGroupBox = new System.Windows.Forms.GroupBox();
            this.opePcPwrButton = new System.Windows.Forms.Button();
            domainTitleLabel = new System.Windows.Forms.Label();
            this.mainMenuStrip.SuspendLayout();
            this.searchGroupBox.SuspendLayout();
            this.opeGroupBox.SuspendLayout();
            this.manageGroupBox.SuspendLayout();
            this.trayContextMenuStrip.SuspendLayout();
            this.opePcGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // domainTitleLabel
            // 
            resources.ApplyResources(domainTitleLabel, "domainTitleLabel");
            domainTitleLabel.Name = "domainTitleLabel";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.csvToolStripMenuItem,
            this.file1ToolStripSeparator,
            this.quitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // csvToolStripMenuItem
            // 
            this.csvToolStripMenuItem.Name = "csvToolStripMenuItem";
            resources.ApplyResources(this.csvToolStripMenuItem, "csvToolStripMenuItem");
            this.csvToolStripMenuItem.Click += new System.EventHandler(this.csvToolStripMenuItem_Click);
            // 
            // file1ToolStripSeparator
            // 
            this.file1ToolStripSeparator.Name = "file1ToolStripSeparator";
            resources.ApplyResources(this.file1ToolStripSeparator, "file1ToolStripSeparator");
            // 
            // quitToolStripMenuItem
            // 
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            resources.ApplyResources(this.quitToolStripMenuItem, "quitToolStripMenuItem");
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.toolToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.mainMenuStrip, "mainMenuStrip");
            this.mainMenuStrip.Name = "mainMenuStrip";
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selAllToolStripMenuItem,
            this.selNoToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            // 
            // selAllToolStripMenuItem
            // 
            this.selAllToolStripMenuItem.Name = "selAllToolStripMenuItem";
            resources.ApplyResources(this.selAllToolStripMenuItem, "selAllToolStripMenuItem");
            this.selAllToolStripMenuItem.Click += new System.EventHandler(this.selAllToolStripMenuItem_Click);
            // 
            // selNoToolStripMenuItem
            // 
            this.selNoToolStripMenuItem.Name = "selNoToolStripMenuItem";
            resources.ApplyResources(this.selNoToolStripMenuItem, "selNoToolStripMenuItem");
            this.selNoToolStripMenuItem.Click += new System.EventHandler(this.selNoToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshToolStripMenuItem,
            this.columnListToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            resources.ApplyResources(this.refreshToolStripMenuItem, "refreshToolStripMenuItem");
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // columnListToolStripMenuItem
            // 
            this.columnListToolStripMenuItem.Name = "columnListToolStripMenuItem";
            resources.ApplyResources(this.columnListToolStripMenuItem, "columnListToolStripMenuItem");
            this.columnListToolStripMenuItem.Click += new System.EventHandler(this.columnListToolStripMenuItem_Click);
            // 
            // toolToolStripMenuItem
            // 
            this.toolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.netConfToolStripMenuItem});
            this.toolToolStripMenuItem.Name = "toolToolStripMenuItem";
            resources.ApplyResources(this.toolToolStripMenuItem, "toolToolStripMenuItem");
            // 
            // netConfToolStripMenuItem
            // 
            this.netConfToolStripMenuItem.Name = "netConfToolStripMenuItem";
            resources.ApplyResources(this.netConfToolStripMenuItem, "netConfToolStripMenuItem");
            this.netConfToolStripMenuItem.Click += new System.EventHandler(this.netConfToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.verToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // verToolStripMenuItem
            // 
            this.verToolStripMenuItem.Name = "verToolStripMenuItem";
            resources.ApplyResources(this.verToolStripMenuItem, "verToolStripMenuItem");
            this.verToolStripMenuItem.Click += new System.EventHandler(this.verToolStripMenuItem_Click);
            // 
            // clearButton
            // 
            resources.ApplyResources(this.clearButton, "clearButton");
            this.clearButton.Name = "clearButton";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // searchButton
            // 
            resources.ApplyResources(this.searchButton, "searchButton");
            this.searchButton.Name = "searchButton";
            this.searchButton.UseVisualStyleBackColor = true;
            this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
            // 
            // domainComboBox
            // 
            this.domainComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.domainComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.domainComboBox, "domainComboBox");
            this.domainComboBox.Name = "domainComboBox";
            // 
            // placeComboBox
            // 
            this.placeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.placeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.placeComboBox, "placeComboBox");
            this.placeComboBox.Name = "placeComboBox";
            // 
            // placeTitleLabel
            // 
            resources.ApplyResources(this.placeTitleLabel, "placeTitleLabel");
            this.placeTitleLabel.Name = "placeTitleLabel";
            // 
            // keywordTitleLabel
            // 
            resources.ApplyResources(this.keywordTitleLabel, "keywordTitleLabel");
            this.keywordTitleLabel.Name = "keywordTitleLabel";
            // 
            // keywordTextBox
            // 
            resources.ApplyResources(this.keywordTextBox, "keywordTextBox");
            this.keywordTextBox.Name = "keywordTextBox";
            // 
            // selNoLinkLabel
            // 
            resources.ApplyResources(this.selNoLinkLabel, "selNoLinkLabel");
            this.selNoLinkLabel.Name = "selNoLinkLabel";
            this.selNoLinkLabel.TabStop = true;
            this.selNoLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.selNoLinkLabel_LinkClicked);
            // 
            // selAllLinkLabel
            // 
            resources.ApplyResources(this.selAllLinkLabel, "selAllLinkLabel");
            this.selAllLinkLabel.Name = "selAllLinkLabel";
            this.selAllLinkLabel.TabStop = true;
            this.selAllLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.selAllLinkLabel_LinkClicked);
            // 
            // monListView
            // 
            this.monListView.CheckBoxes = true;
            this.monListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.noColumnHeader,
            this.domainNameColumnHeader,
            this.placeValueColumnHeader,
            this.pcNameColumnHeader,
            this.manufactureNameColumnHeader,
            this.monNameColumnHeader,
            this.serialNoColumnHeader,
            this.assetValueColumnHeader,
            this.usageTimeValueColumnHeader,
            this.remainingTimeColumnHeader,
            this.pwrValueColumnHeader,
            this.ecoValueColumnHeader,
            this.briValueColumnHeader,
            this.pcStateColumnHeader,
            this.KeylockColumnHeader,
            this.latestLogColumnHeader});
            this.monListView.FullRowSelect = true;
            this.monListView.GridLines = true;
            this.monListView.HideSelection = false;
            resources.ApplyResources(this.monListView, "monListView");
            this.monListView.MultiSelect = false;
            this.monListView.Name = "monListView";
            this.monListView.UseCompatibleStateImageBehavior = false;
            this.monListView.View = System.Windows.Forms.View.Details;
            this.monListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.monListView_ItemCheck);
            this.monListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.monListView_ColumnClick);
            this.monListView.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.monListView_ColumnWidthChanging);
            // 
            // column headers
            // 
            resources.ApplyResources(this.noColumnHeader, "noColumnHeader");
            resources.ApplyResources(this.domainNameColumnHeader, "domainNameColumnHeader");
            resources.ApplyResources(this.placeValueColumnHeader, "placeValueColumnHeader");
            resources.ApplyResources(this.pcNameColumnHeader, "pcNameColumnHeader");
            resources.ApplyResources(this.manufactureNameColumnHeader, "manufactureNameColumnHeader");
            resources.ApplyResources(this.monNameColumnHeader, "monNameColumnHeader");
            resources.ApplyResources(this.serialNoColumnHeader, "serialNoColumnHeader");
            resources.ApplyResources(this.assetValueColumnHeader, "assetValueColumnHeader");
            resources.ApplyResources(this.usageTimeValueColumnHeader, "usageTimeValueColumnHeader");
            resources.ApplyResources(this.remainingTimeColumnHeader, "remainingTimeColumnHeader");
            resources.ApplyResources(this.pwrValueColumnHeader, "pwrValueColumnHeader");
            resources.ApplyResources(this.ecoValueColumnHeader, "ecoValueColumnHeader");
            resources.ApplyResources(this.briValueColumnHeader, "briValueColumnHeader");
            resources.ApplyResources(this.pcStateColumnHeader, "pcStateColumnHeader");
            resources.ApplyResources(this.KeylockColumnHeader, "KeylockColumnHeader");
            resources.ApplyResources(this.latestLogColumnHeader, "latestLogColumnHeader");
            // 
            // monStateTitleLabel
            // 
            resources.ApplyResources(this.monStateTitleLabel, "monStateTitleLabel");
            this.monStateTitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.monStateTitleLabel.Name = "monStateTitleLabel";
            // 
            // pcMonNumLabel
            // 
            this.pcMonNumLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pcMonNumLabel, "pcMonNumLabel");
            this.pcMonNumLabel.Name = "pcMonNumLabel";
            // 
            // opeEcoButton
            // 
            resources.ApplyResources(this.opeEcoButton, "opeEcoButton");
            this.opeEcoButton.Name = "opeEcoButton";
            this.opeEcoButton.UseVisualStyleBackColor = true;
            this.opeEcoButton.Click += new System.EventHandler(this.opeEcoButton_Click);
            // 
            // opePwrButton
            // 
            resources.ApplyResources(this.opePwrButton, "opePwrButton");
            this.opePwrButton.Name = "opePwrButton";
            this.opePwrButton.UseVisualStyleBackColor = true;
            this.opePwrButton.Click += new System.EventHandler(this.opePwrButton_Click);
            // 
            // searchGroupBox
            // 
            this.searchGroupBox.Controls.Add(this.searchButton);
            this.searchGroupBox.Controls.Add(this.clearButton);
            this.searchGroupBox.Controls.Add(domainTitleLabel);
            this.searchGroupBox.Controls.Add(this.placeTitleLabel);
            this.searchGroupBox.Controls.Add(this.placeComboBox);
            this.searchGroupBox.Controls.Add(this.keywordTextBox);
            this.searchGroupBox.Controls.Add(this.keywordTitleLabel);
            this.searchGroupBox.Controls.Add(this.domainComboBox);
            resources.ApplyResources(this.searchGroupBox, "searchGroupBox");
            this.searchGroupBox.Name = "searchGroupBox";
            this.searchGroupBox.TabStop = false;
            // 
            // regiScheButton
            // 
            resources.ApplyResources(this.regiScheButton, "regiScheButton");
            this.regiScheButton.Name = "regiScheButton";
            this.regiScheButton.UseVisualStyleBackColor = true;
            this.regiScheButton.Click += new System.EventHandler(this.regiScheButton_Click);
            // 
            // regiManageInfoButton
            // 
            resources.ApplyResources(this.regiManageInfoButton, "regiManageInfoButton");
            this.regiManageInfoButton.Name = "regiManageInfoButton";
            this.regiManageInfoButton.UseVisualStyleBackColor = true;
            this.regiManageInfoButton.Click += new System.EventHandler(this.regiManageInfoButton_Click);
            // 
            // opeBriButton
            // 
            resources.ApplyResources(this.opeBriButton, "opeBriButton");
            this.opeBriButton.Name = "opeBriButton";
            this.opeBriButton.UseVisualStyleBackColor = true;
            this.opeBriButton.Click += new System.EventHandler(this.opeBriButton_Click);
            // 
            // delMonButton
            // 
            resources.ApplyResources(this.delMonButton, "delMonButton");
            this.delMonButton.Name = "delMonButton";
            this.delMonButton.UseVisualStyleBackColor = true;
            this.delMonButton.Click += new System.EventHandler(this.delMonButton_Click);
            // 
            // opeGroupBox
            // 
            this.opeGroupBox.Controls.Add(this.opePwrButton);
            this.opeGroupBox.Controls.Add(this.opeEcoButton);
            this.opeGroupBox.Controls.Add(this.regiScheButton);
            this.opeGroupBox.Controls.Add(this.opeBriButton);
            this.opeGroupBox.Controls.Add(this.opeKeybutton);
            resources.ApplyResources(this.opeGroupBox, "opeGroupBox");
            this.opeGroupBox.Name = "opeGroupBox";
            this.opeGroupBox.TabStop = false;
            // 
            // opeKeybutton
            // 
            resources.ApplyResources(this.opeKeybutton, "opeKeybutton");
            this.opeKeybutton.Name = "opeKeybutton";
            this.opeKeybutton.UseVisualStyleBackColor = true;
            this.opeKeybutton.Click += new System.EventHandler(this.opeKeybutton_Click);
            // 
            // manageGroupBox
            // 
            this.manageGroupBox.Controls.Add(this.pwrRdctButton);
            this.manageGroupBox.Controls.Add(this.regiManageInfoButton);
            this.manageGroupBox.Controls.Add(this.delMonButton);
            resources.ApplyResources(this.manageGroupBox, "manageGroupBox");
            this.manageGroupBox.Name = "manageGroupBox";
            this.manageGroupBox.TabStop = false;
            // 
            // pwrRdctButton
            // 
            resources.ApplyResources(this.pwrRdctButton, "pwrRdctButton");
            this.pwrRdctButton.Name = "pwrRdctButton";
            this.pwrRdctButton.UseVisualStyleBackColor = true;
            this.pwrRdctButton.Click += new System.EventHandler(this.pwrRdctButton_Click);
            // 
            // refreshMonTimer
            // 
            this.refreshMonTimer.Tick += new System.EventHandler(this.refreshMonTimer_Tick);
            // 
            // trayNotifyIcon
            // 
            this.trayNotifyIcon.ContextMenuStrip = this.trayContextMenuStrip;
            resources.ApplyResources(this.trayNotifyIcon, "trayNotifyIcon");
            this.trayNotifyIcon.DoubleClick += new System.EventHandler(this.trayNotifyIcon_DoubleClick);
            // 
            // trayContextMenuStrip
            // 
            this.trayContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openTrayToolStripMenuItem,
            this.quitTrayToolStripMenuItem});
            this.trayContextMenuStrip.Name = "trayContextMenuStrip";
            resources.ApplyResources(this.trayContextMenuStrip, "trayContextMenuStrip");
            // 
            // openTrayToolStripMenuItem
            // 
            this.openTrayToolStripMenuItem.Name = "openTrayToolStripMenuItem";
            resources.ApplyResources(this.openTrayToolStripMenuItem, "openTrayToolStripMenuItem");
            this.openTrayToolStripMenuItem.Click += new System.EventHandler(this.openTrayToolStripMenuItem_Click);
            // 
            // quitTrayToolStripMenuItem
            // 
            this.quitTrayToolStripMenuItem.Name = "quitTrayToolStripMenuItem";
            resources.ApplyResources(this.quitTrayToolStripMenuItem, "quitTrayToolStripMenuItem");
            this.quitTrayToolStripMenuItem.Click += new System.EventHandler(this.quitTrayToolStripMenuItem_Click);
            // 
            // delTimer
            // 
            this.delTimer.Tick += new System.EventHandler(this.delTimer_Tick);
            // 
            // opePcGroupBox
            // 
            this.opePcGroupBox.Controls.Add(this.opePcPwrButton);
            resources.ApplyResources(this.opePcGroupBox, "opePcGroupBox");
            this.opePcGroupBox.Name = "opePcGroupBox";
            this.opePcGroupBox.TabStop = false;
            // 
            // opePcPwrButton
            // 
            resources.ApplyResources(this.opePcPwrButton, "opePcPwrButton");
            this.opePcPwrButton.Name = "opePcPwrButton";
            this.opePcPwrButton.UseVisualStyleBackColor = true;
            this.opePcPwrButton.Click += new System.EventHandler(this.opePcPwrButton_Click);
            // 
            // MainForm
            // 
            this.AcceptButton = this.searchButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.manageGroupBox);
            this.Controls.Add(this.opePcGroupBox);
            this.Controls.Add(this.searchGroupBox);
            this.Controls.Add(this.selNoLinkLabel);
            this.Controls.Add(this.pcMonNumLabel);
            this.Controls.Add(this.selAllLinkLabel);
            this.Controls.Add(this.monStateTitleLabel);
            this.Controls.Add(this.monListView);
            this.Controls.Add(this.mainMenuStrip);
            this.Controls.Add(this.opeGroupBox);
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = "MainForm";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.searchGroupBox.ResumeLayout(false);
            this.searchGroupBox.PerformLayout();
            this.opeGroupBox.ResumeLayout(false);
            this.manageGroupBox.ResumeLayout(false);
            this.trayContextMenuStrip.ResumeLayout(false);
            this.opePcGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
