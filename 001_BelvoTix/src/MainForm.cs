/*
 * Runs the main dialog. On load it takes a named mutex so only one copy runs, starts the Windows
 * service named in the ServiceController calls if it is not running, restores missing data files
 * from the backup folder and loads the shared settings. Its buttons open the network, mouse and
 * schedule dialogs. After an OK in the first two, it either sends the running service a custom
 * command or starts the stopped service, so the service sees the change. A right-click on the
 * title bar shows the form's own context menu, which opens the version dialog.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

using BelvoTix.Properties;

namespace BelvoTix
{
    /// <summary>
    /// メインフォームクラス
    /// </summary>
    public partial class MainForm : Form
    {

        /// <summary> 排他用ミューテックス </summary>
        Mutex m_mutex;

        /// <summary> 非クライアント領域右ボタン押下メッセージ </summary>
        private const int WM_NCRBUTTONDOWN = 0x00A4;

        /// <summary> ヒットテスト：タイトルバー </summary>
        private const int HTCAPTION = 2;

        //#####################################################################
        // メソッド
        //#####################################################################

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainForm()
        {
            init();
            InitializeComponent();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void init()
        {
        }

        //#####################################################################
        // イベント
        //#####################################################################

        /// <summary>
        /// ロード
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // With a zero timeout, WaitOne returns false at once when another process already owns
            // the same named mutex, and this copy closes before touching the service or the files.
            m_mutex = new Mutex(false , "BelvoTix");
            if (!m_mutex.WaitOne(0 , false))
            {
                Close();
                return;
            }

            // サービスの起動
            try
            {
                // InvalidOperationException from reading Status or calling Start is caught below,
                // so a missing or unreachable service does not stop the load.
                ServiceController service = new ServiceController("ZenreLia");

                if (service != null)
                {
                    if (service.Status != ServiceControllerStatus.Running)
                    {
                        service.Start();
                    }
                }
            }
            catch( InvalidOperationException )
            {
                // サービスが存在しないのは致命的エラーではないので、続行
            }

            // Runs before loadFile, so any missing data file has been copied back from the backup
            // folder before the settings are read. On failure it ends the process itself, so its
            // return value is not checked here.
            reviveFromBk();

            Content.m_inst.m_confData.loadFile();
        }

        /// <summary>
        /// システム終了
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closes the mutex handle opened in MainForm_Load, after which a new copy's WaitOne
            // can succeed.
            m_mutex.Close();
        }

        /// <summary>
        /// バージョンフレーム呼び出し
        /// </summary>
        private void verToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox aboutBox = new AboutBox();
            aboutBox.ShowDialog();
            aboutBox.Dispose();
        }

        /// <summary>
        /// ネットワーク設定フレーム呼び出し
        /// </summary>
        private void netConfButton_Click(object sender, EventArgs e)
        {
            NetConfForm netConfForm = new NetConfForm();
            // Only an OK result reaches the service; any other result just disposes the dialog.
            if (netConfForm.ShowDialog() == DialogResult.OK)
            {   // サービスへ接続設定の変更を通知
                try
                {
                    ServiceController service = new ServiceController("ZenreLia");

                    if (service != null)
                    {
                        if (service.Status == ServiceControllerStatus.Running)
                        {
                            // Service custom command codes start at 128. A running service gets
                            // the command; a stopped one is started instead.
                            service.ExecuteCommand(128);    // 接続設定開通知
                        }
                        else
                        {
                            service.Start();
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
            netConfForm.Dispose();
        }

        /// <summary>
        /// マウスダウン時設定フレーム呼び出し
        /// </summary>
        private void mouseConfButton_Click(object sender, EventArgs e)
        {
            MouseConfForm frmMouseConf = new MouseConfForm();
            if (frmMouseConf.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    ServiceController service = new ServiceController("ZenreLia");

                    if (service != null)
                    {
                        if (service.Status == ServiceControllerStatus.Running)
                        {
                            // Reads the shared mouse setting after the dialog has closed, choosing
                            // command 129 when it is on and 130 when it is off.
                            if (Content.m_inst.m_confData.m_bMousePwrOn)
                            {
                                service.ExecuteCommand(129);    // マウス通電設定開通知
                            }
                            else
                            {
                                service.ExecuteCommand(130);    // マウス通電設定閉通知
                            }
                        }
                        else
                        {
                            service.Start();
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
            frmMouseConf.Dispose();
        }

        /// <summary>
        /// スケジュールフレーム呼び出し
        /// </summary>
        private void regiScheButton_Click(object sender, EventArgs e)
        {
            RegiScheForm regiScheForm;

            // Each pass builds a fresh dialog. RegiScheForm returns Retry when the stored
            // schedules were overwritten in the meantime, so the loop reopens it to reload them;
            // OK or any other result ends the loop.
            do
            {
                regiScheForm = new RegiScheForm();
                DialogResult ret = regiScheForm.ShowDialog();
                // ret already holds the result, so disposing first does not affect the check
                // below.
                regiScheForm.Dispose();
                if (ret == DialogResult.OK)
                {
                    break;
                }
                else if (ret == DialogResult.Retry)
                {
                    // 仕込済み消去理由：ユーザスケジュールから仕込み
                    continue;
                }
                else
                {
                    // キャンセル
                    break;
                }

            } while( true );
        }

        /// <summary>
        /// 閉じるボタン押下
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// ウィンドウプロシージャ
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // For WM_NCRBUTTONDOWN, WParam carries the hit-test code of the clicked area. Only
            // HTCAPTION is intercepted, and returning without base.WndProc keeps the system menu
            // from opening.
            if (m.Msg == WM_NCRBUTTONDOWN)
            {
                if (m.WParam.ToInt32() == HTCAPTION)
                {   // システムメニュー表示は禁止
                    mainContextMenuStrip.Show(Cursor.Position);
                    return;
                }
            }

            // その他のメッセージは基底クラス（Form）で処理
            base.WndProc(ref m);
        }

        //#####################################################################
        // 処理メソッド群
        //#####################################################################

        /// <summary>
        /// Bkフォルダより庫内コピ。庫内にファイルがない場合のみ
        /// </summary>
        private bool reviveFromBk()
        {
            bool tmpFlag = false;

            try
            {
                // The base folder is the common application data folder plus the company and
                // application names from resources, ending in a slash so file names can be
                // appended.
                string prog_dataPath
                        = System.Environment.GetFolderPath(
                                            Environment.SpecialFolder.CommonApplicationData)
                                                + "/" + Resources.strCompanyName
                                                + "/" + Resources.strAplName
                                                + "/";

                // 庫内移動
                if (!File.Exists(prog_dataPath + "Config.xml"))
                {
                    // Each of the four files is copied from bk only when the live copy is missing,
                    // so existing files are never overwritten even though overwrite is passed as
                    // true.
                    File.Copy(prog_dataPath + "bk/Config.bk",
                              prog_dataPath + "Config.xml", true);
                }

                if (!File.Exists(prog_dataPath + "Schedule.xml"))
                {
                    File.Copy(prog_dataPath + "bk/Schedule.bk",
                              prog_dataPath + "Schedule.xml", true);
                }

                if (!File.Exists(prog_dataPath + "Operation.xml"))
                {
                    File.Copy(prog_dataPath + "bk/Operation.bk",
                              prog_dataPath + "Operation.xml", true);
                }

                if (!File.Exists(prog_dataPath + "log/Log.xml"))
                {
                    // Log.bk goes into the log subfolder; File.Copy throws if that folder does not
                    // exist, which takes the catch path.
                    File.Copy(prog_dataPath + "bk/Log.bk",
                              prog_dataPath + "log/Log.xml", true);
                }

                tmpFlag = true;
            }
            catch( Exception ex )
            {
                // Any exception, including a missing backup file, shows its message, and then
                // quitApl ends the process with exit code 1, so false never reaches a caller.
                MessageBox.Show(ex.Message,
                                Resources.strMsgTitleErr,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);

                // 強制的に終了
                SysLogger.LibLog.quitApl();
            }

            return tmpFlag;
        }
     
    }
}
