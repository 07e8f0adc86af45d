/*
 * Keeps the program's runtime settings in memory and moves them to and from one XML file under the
 * machine-wide application data folder. The settings cover the server host or address, ports,
 * receive-retry limits, schedule limits, monitor-info automation, and queue, logon and timeout
 * timings. The constructor and loadFile both start from the hard-coded defaults in init, so any
 * setting the file omits or that fails its check keeps its default rather than a value held
 * earlier. loadFile walks the XML as a flat stream of elements, matching on tag name alone, while
 * saveFile writes the full grouped document back under a ConfigData root. Both methods return
 * success as a bool and call SysLogger.LibLog.quitApl() on failures.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace BelvoTix
{
    /// <summary>
    /// The properties below are plain pass-throughs with no range checks. Code that sets them
    /// directly can store values loadFile would reject, such as a port of 70000 or a zero interval,
    /// and saveFile writes whatever is held.
    /// </summary>
    internal class ConfData
    {
        // フィールド ------------------------------------------------------------------------
        // サーバPC名ホスト使用フラグ
        private bool bUseHost;
        // サーバPC名
        private string strSvrPcName;
        // サーバIPアドレス
        private IPAddress svrIp;
        // サーバクライアント間Port番号統一フラグ
        private bool bSamePort;
        // サーバPort番号
        private int nSvrPort;
        // クライアントPort番号
        private int nCltPort;
        // データ受信可否確認失敗時のリトライ回数
        private int nCheckDataAvailableRetryNum;
        // データ受信可否確認失敗時のリトライ間隔
        private int nCheckDataAvailableRetryInterval;
        // 送受信データ文字列1回連続取得限界文字列数
        private int nStringLengthReadOneTime;
        // マウスパワーオン機能利用有無フラグ
        private bool bMousePwrOn;
        // スケジュールデータ最大登録可能数
        private int nScheduleMaxNum;
        // スケジュールデータ周期的チェック間隔
        private int nScheduleCheckInterval;
        // モニタ情報自動更新機能利用有無フラグ
        private bool bMonitorInfoAutoUpdate;
        // モニタ情報データ自動送信機能利用有無フラグ
        private bool bMonitorInfoAutoSend;
        // モニタ情報自動更新・自動送信周期間隔
        private int nMonitorInfoAutoInterval;
        // コンフィギュレーション変更時モニタ情報更新実施フラグ
        private bool bMonitorInfoUpdateAfterConfig;
        // コンフィギュレーション変更時モニタ情報送信データ設定フラグ
        private bool bMonitorInfoSendAfterConfig;
        // 周期動作でサーバ送信する1個の共用キュー内ログデータ最大数
        private int nLogNumSendOneTime;
        // ログオン完了後DDC/CI制御動作実行までのスリープ時間
        private int nDdcciWaitAfterLogon;
        // メインスレッド動作制御キュー確認実行間隔
        private int nMainQueueDequeueInterval;
        // PC起動後のメインスレッド動作制御キュー確認実行までのスリープ時間
        private int nMainQueueWaitAfterPcStart;
        // アプリ起動後のログオン状態確認初回実行までのスリープ時間
        private int nFirstLogonDetectionInterval;
        // ログオン状態周期監視間隔
        private int nLogonDetectionInterval;
        // モニタ状態確認・モニタ電源ON/OFF・DDCCI制御動作処理完了待ちタイムアウト時間
        private int nMonProcWaitTimeout;
        
        // プロパティ ------------------------------------------------------------------------
        // サーバPC名ホスト使用フラグ
        public bool m_bUseHost
        {
            // True means the server is reached by the name in m_strSvrPcName. loadFile sets it
            // false only when ServerHostOrIp parses as a usable address.
            get { return bUseHost; }
            set { bUseHost = value; }
        }
        // サーバPC名
        public string m_strSvrPcName
        {
            // An empty string means no host name is held, and saveFile then falls back to writing
            // m_svrIp.
            get { return strSvrPcName; }
            set { strSvrPcName = value; }
        }
        // サーバIPアドレス
        public IPAddress m_svrIp
        {
            get { return svrIp; }
            set { svrIp = value; }
        }
        // サーバクライアント間Port番号統一フラグ
        public bool m_bSamePort
        {
            // Loaded from UseSamePort, and only the exact text True makes it true.
            get { return bSamePort; }
            set { bSamePort = value; }
        }
        // サーバPort番号
        public int m_nSvrPort
        {
            // When loaded from the file it stays within 0 to 65535. Text outside that range, or
            // text that is not a number, keeps the default 3700.
            get { return nSvrPort; }
            set { nSvrPort = value; }
        }
        // クライアントPort番号
        public int m_nCltPort
        {
            // Follows the same file range rule as the server port, defaulting to 3700.
            get { return nCltPort; }
            set { nCltPort = value; }
        }
        // データ受信可否確認失敗時のリトライ回数
        public int m_nCheckDataAvailableRetryNum
        {
            // Zero is accepted from the file, so a count of no retries can be configured.
            get { return nCheckDataAvailableRetryNum; }
            set { nCheckDataAvailableRetryNum = value; }
        }
        // データ受信可否確認失敗時のリトライ間隔
        public int m_nCheckDataAvailableRetryInterval
        {
            // Zero is accepted from the file here, unlike the intervals further down, which must
            // be positive.
            get { return nCheckDataAvailableRetryInterval; }
            set { nCheckDataAvailableRetryInterval = value; }
        }
        // 送受信データ文字列1回連続取得限界文字列数
        public int m_nStringLengthReadOneTime
        {
            // Must be above zero when loaded, so a 0 in the file leaves the default 200.
            get { return nStringLengthReadOneTime; }
            set { nStringLengthReadOneTime = value; }

        }
        // マウスパワーオン機能利用有無フラグ
        public bool m_bMousePwrOn
        {
            get { return bMousePwrOn; }
            set { bMousePwrOn = value; }
        }
        // スケジュールデータ最大登録可能数
        public int m_nScheduleMaxNum
        {
            // Zero is accepted from the file, so a limit of no schedules is possible.
            get { return nScheduleMaxNum; }
            set { nScheduleMaxNum = value; }
        }
        // スケジュールデータ周期的チェック間隔
        public int m_nScheduleCheckInterval
        {
            // Must be positive when loaded; the default 20000 is 20 seconds if read as
            // milliseconds, as the file layout states.
            get { return nScheduleCheckInterval; }
            set { nScheduleCheckInterval = value; }
        }
        // モニタ情報自動更新機能利用有無フラグ
        public bool m_bMonitorInfoAutoUpdate
        {
            get { return bMonitorInfoAutoUpdate; }
            set { bMonitorInfoAutoUpdate = value; }
        }
        // モニタ情報データ自動送信機能利用有無フラグ
        public bool m_bMonitorInfoAutoSend
        {
            get { return bMonitorInfoAutoSend; }
            set { bMonitorInfoAutoSend = value; }
        }
        // モニタ情報自動更新・自動送信周期間隔
        public int m_nMonitorInfoAutoInterval
        {
            // The default 3600000 ms is 60 minutes, and the value must be positive when loaded.
            get { return nMonitorInfoAutoInterval; }
            set { nMonitorInfoAutoInterval = value; }
        }
        // コンフィギュレーション変更時モニタ情報更新実施フラグ
        public bool m_bMonitorInfoUpdateAfterConfig
        {
            get { return bMonitorInfoUpdateAfterConfig; }
            set { bMonitorInfoUpdateAfterConfig = value; }
        }
        // コンフィギュレーション変更時モニタ情報送信データ設定フラグ
        public bool m_bMonitorInfoSendAfterConfig
        {
            get { return bMonitorInfoSendAfterConfig; }
            set { bMonitorInfoSendAfterConfig = value; }
        }
        // 周期動作でサーバ送信する1個の共用キュー内ログデータ最大数
        public int m_nLogNumSendOneTime
        {
            // Zero is accepted from the file; the default is 10.
            get { return nLogNumSendOneTime; }
            set { nLogNumSendOneTime = value; }
        }
        // ログオン完了後DDC/CI制御動作実行までのスリープ時間
        public int m_nDdcciWaitAfterLogon
        {
            // Must be positive when loaded; the default 10000 ms is 10 seconds.
            get { return nDdcciWaitAfterLogon; }
            set { nDdcciWaitAfterLogon = value; }
        }
        // メインスレッド動作制御キュー確認実行間隔
        public int m_nMainQueueDequeueInterval
        {
            get { return nMainQueueDequeueInterval; }
            set { nMainQueueDequeueInterval = value; }
        }
        // PC起動後のメインスレッド動作制御キュー確認実行までのスリープ時間
        public int m_nMainQueueWaitAfterPcStart
        {
            get { return nMainQueueWaitAfterPcStart; }
            set { nMainQueueWaitAfterPcStart = value; }
        }
        // アプリ起動後のログオン状態確認初回実行までのスリープ時間
        public int m_nFirstLogonDetectionInterval
        {
            // Held in milliseconds, but the file stores whole minutes: loadFile multiplies by
            // 60000 and saveFile divides by 60000. A value set directly such as 90000 is therefore
            // saved as 1 and reloads as 60000.
            get { return nFirstLogonDetectionInterval; }
            set { nFirstLogonDetectionInterval = value; }
        }
        // ログオン状態周期監視間隔
        public int m_nLogonDetectionInterval
        {
            // Uses the same minute/millisecond conversion as m_nFirstLogonDetectionInterval, so
            // the default 300000 is saved as 5.
            get { return nLogonDetectionInterval; }
            set { nLogonDetectionInterval = value; }
        }
        // モニタ状態確認・モニタ電源ON/OFF・DDCCI制御動作処理完了待ちタイムアウト時間
        public int m_nMonProcWaitTimeout
        {
            // Loaded and saved in milliseconds with no conversion; the default 180000 is three
            // minutes.
            get { return nMonProcWaitTimeout; }
            set { nMonProcWaitTimeout = value; }
        }
        
        // メソッド --------------------------------------------------------------------------
        // コンストラクタ
        public ConfData()
        {
            // 初期化
            init();
            return;
        }

        // インスタンスを初期化する
        private void init()
        {
            // 初期化
            m_bUseHost = false;
            m_strSvrPcName = string.Empty;
            m_svrIp = new IPAddress(0L);
            // With same-port on and both ports at 3700, the defaults agree whichever port the flag
            // selects.
            m_bSamePort = true;
            m_nSvrPort = 3700;
            m_nCltPort = 3700;
            // The default is 9 retries spaced 200 ms apart.
            m_nCheckDataAvailableRetryNum = 9;
            m_nCheckDataAvailableRetryInterval = 200;
            m_nStringLengthReadOneTime = 200;
            m_bMousePwrOn = false;
            m_nScheduleMaxNum = 20;
            m_nScheduleCheckInterval = 20000;
            m_bMonitorInfoAutoUpdate = true;
            m_bMonitorInfoAutoSend = true;
            // 3600000 ms is 60 minutes.
            m_nMonitorInfoAutoInterval = 3600000;
            m_bMonitorInfoUpdateAfterConfig = false;
            m_bMonitorInfoSendAfterConfig = true;
            m_nLogNumSendOneTime = 10;
            m_nDdcciWaitAfterLogon = 10000;
            m_nMainQueueDequeueInterval = 1000;
            m_nMainQueueWaitAfterPcStart = 3000;
            // 60000 ms is one minute, so saveFile writes it as 1; the 300000 below is written as
            // 5.
            m_nFirstLogonDetectionInterval = 60000;
            m_nLogonDetectionInterval = 300000;       // 5分間隔
            // 180000 ms is three minutes.
            m_nMonProcWaitTimeout = 180000;
            return;
        }

        // ファイルからデータを読み込む
        public bool loadFile()
        {
            // 戻り値格納変数
            bool bRetVal = false;

            // 初期化
            init();

            // ファイルパス生成
            string strFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                + "/"
                + Properties.Resources.strCompanyName + "/"
                + Properties.Resources.strAplName + "/";

            // The path is the common application data folder plus the company-name and
            // application-name resources, then the relative path resource. The reader is disposed
            // when the block ends, whether parsing finished or an exception was caught inside it.
            using (XmlTextReader xmlTextReader
                = new XmlTextReader(strFilePath + Properties.Resources.strRelPathConf))
            {
                // init() has already run, so after any exception caught below the fields hold the
                // defaults plus whatever elements were accepted before the failure, and false is
                // returned.
                try
                {
                    // 外部エンティティを解決しない
                    xmlTextReader.XmlResolver = null;

                    // XMLパターン
                    // <Network>
                    //   <ServerHostOrIp>SVRPC1</ServerHostOrIp>　または、192.168.1.1：サーバPC名またはIPアドレス（必須×1）
                    //   <UseSamePort>True</UseSamePort>　冗長化構成等で異なるサーバPCと通信する場合でも、True：統一する、False：通信先ごとに変える
                    //   <ServerPort>3700</ServerPort>　UseSamePortがFalseの場合は無視される（OPT×1）
                    //   <ClientPort>3800</ClientPort>　UseSamePortがTrueの場合は無視される（必須×1）
                    //   <CheckDataAvailableRetryNum>9</CheckDataAvailableRetryNum>　データ受信可否確認のリトライ回数（必須×1）
                    //   <CheckDataAvailableRetryInterval>200</CheckDataAvailableRetryInterval>　データ受信可否確認のリトライ間隔［ms］（必須×1）
                    //   <StringLengthReadOneTime>300</StringLengthReadOneTime>　1回連続取得限界文字列数（必須×1）
                    // </Network>
                    // <PowerOn>　マウス移動による電源ONは、デフォルトにしないつもり
                    //   <MouseMove>False</MouseMove>　True：利用する、False：利用しない
                    // </PowerOn>
                    // <Schedule>
                    //   <MaxNum>50</MaxNum>　スケジュールデータの最大登録可能数（必須×1）
                    //   <CheckInterval>20000</CheckInterval>　周期的なチェックの間隔［ms］（必須×1）
                    // </Schedule>
                    // <MonitorInfo>
                    //   <AutoUpdate>True</AutoUpdate> True：自動更新機能を利用する、False：自動更新機能を利用しない　※デフォルトTrue
                    //   <AutoSend>True</AutoSend>  True：データ自動送信機能を利用する、False：データ自動送信機能を利用しない　※デフォルトTrue
                    //   <AutoInterval>3600000</AutoInterval>　自動更新・自動送信の周期間隔［ms］　※デフォルト60分
                    //   <UpdateAfterConfig>False</UpdateAfterConfig>　コンフィギュレーション変更時の更新の実施　※デフォルトFalse
                    //   <SendAfterConfig>True</SendAfterConfig>　コンフィギュレーション変更時の送信データ設定　※デフォルトTrue
                    // </MonitorInfo>
                    // <Ddcci>
                    //   <WaitAfterLogon>10000</WaitAfterLogon>　デスクトップコンソールにログオンしてからDDC/CI制御実施までのディレイ［ms］
                    // </Ddcci>
                    // <MainQueue>
                    //   <DequeueInterval>1000</DequeueInterval>　メインスレッドの動作制御用キューに登録されたログ保存処理を確認・実施する間隔［ms］
                    //   <WaitAfterPcStart>3000</WaitAfterPcStart>　PC起動からメインスレッドの動作制御用キューを処理し始めるまでのディレイ［ms］
                    // </MainQueue>
                    // <LogonDetection>
                    //   <FirstLogonDetectionInterval>5</FirstLogonDetectionInterval>　初回のログオン状態監視開始までのディレイ（分）
                    //   <DetectionInterval>5</DetectionInterval>　以降のログオン状態監視間隔（分）　
                    // </LogonDetection>
                    // <MonitorOperation>
                    //   <WaitTimeout>180000</WaitTimeout>　モニタの状態取得など沢山の通信を要する処理が完了するまで待つタイムアウト時間［ms］
                    // </MonitorOperation>
                    while (xmlTextReader.Read())
                    {
                        // 調査したいノードの種類を取得
                        if (xmlTextReader.NodeType == XmlNodeType.Element)
                        {
                            // Tags are matched by local name only and the parent is never checked,
                            // so an element such as MaxNum counts wherever it appears. Section
                            // tags like Network do nothing, unknown tags are ignored, and if a
                            // name repeats, the last accepted value wins.
                            if (xmlTextReader.LocalName.Equals("Network"))
                            {   // 開始タグ名：Network

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("ServerHostOrIp"))
                            {   // 開始タグ名：ServerHostOrIp
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();

                                // ファイル名として使えない禁止文字を含んでいない場合
                                if (strXmlString.Contains("\\") == false
                                    && strXmlString.Contains("*") == false
                                    && strXmlString.Contains("+") == false
                                    && strXmlString.Contains("=") == false
                                    && strXmlString.Contains("|") == false
                                    && strXmlString.Contains(":") == false
                                    && strXmlString.Contains(";") == false
                                    && strXmlString.Contains("\"") == false
                                    && strXmlString.Contains("?") == false
                                    && strXmlString.Contains("<") == false
                                    && strXmlString.Contains(">") == false
                                    && strXmlString.Contains(",") == false
                                )
                                {
                                    // サーバPC名に代入
                                    m_strSvrPcName = strXmlString;
                                    // Text holding any of the listed characters is ignored whole,
                                    // leaving the defaults. Because ':' is listed, an IPv6 literal
                                    // is never accepted. An empty element passes the checks and
                                    // leaves the name empty. Accepted text is first taken as a
                                    // host name, and the address test below may override that.
                                    m_bUseHost = true;

                                    // IPアドレスでのパース可否を確認
                                    IPAddress ipAdrTmp = new IPAddress(0L); 
                                    if (IPAddress.TryParse(strXmlString, out ipAdrTmp) == true)
                                    {   // IPアドレスでのパースできた場合

                                        // パースしたIPアドレスが、無効なIPアドレス場合
                                        if (ipAdrTmp.Equals(IPAddress.Loopback) == true
                                            || ipAdrTmp.Equals(IPAddress.Broadcast) == true
                                            || ipAdrTmp.Equals(IPAddress.Any) == true
                                        )
                                        {   // ※綺麗に判定方法が見つからないため、この3個だけ...

                                            // サーバPC名に代入
                                            m_strSvrPcName = string.Empty;

                                            // サーバIPアドレスに代入
                                            m_svrIp = new IPAddress(0L);
                                        }
                                        else
                                        {   // 有効なIPアドレスの場合

                                            // サーバPC名に代入
                                            m_strSvrPcName = string.Empty;

                                            // サーバIPアドレスに代入
                                            m_svrIp = ipAdrTmp;

                                            // Only a usable address switches the connection from
                                            // host name to IP.
                                            m_bUseHost = false;

                                        }
                                    }
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("UseSamePort"))
                            {   // 開始タグ名：UseSamePort
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();

                                // true.ToString() is "True", so the match is case-sensitive.
                                // "True" gives true, while "true", "TRUE" or an empty element all
                                // give false. Numeric tags differ: bad text there keeps the
                                // default.
                                if (strXmlString == true.ToString())
                                {   // ファイル記載文字列が"True"の場合：
                                    m_bSamePort = true;
                                }
                                else
                                {   // 上記に記載した場合以外の場合：
                                    m_bSamePort = false;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("ServerPort"))
                            {   // 開始タグ名：ServerPort

                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // The range is 0 to 65535 inclusive. For example, 70000 or "abc"
                                // leaves 3700 from init.
                                int    nXmlString   = 0;

                                // Port番号を取得
                                if   (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString >= 0 && nXmlString <= 65535
                                )
                                {
                                    // Port番号に代入
                                    m_nSvrPort = nXmlString;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("ClientPort"))
                            {   // 開始タグ名：ClientPort
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Uses the same range rule as ServerPort.
                                int    nXmlString   = 0;

                                // Port番号を取得
                                if   (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString >= 0 && nXmlString <= 65535
                                )
                                {
                                    // Port番号に代入
                                    m_nCltPort = nXmlString;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("CheckDataAvailableRetryNum"))
                            {   // 開始タグ名：CheckDataAvailableRetryNum
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Zero is allowed, and negative text keeps the default 9.
                                int    nXmlString   = 0;

                                // 値を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString >= 0
                                )
                                {
                                    // リトライ回数に代入
                                    m_nCheckDataAvailableRetryNum = nXmlString;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("CheckDataAvailableRetryInterval"))
                            {   // 開始タグ名：CheckDataAvailableRetryInterval
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Zero is allowed, and negative text keeps the default 200.
                                int    nXmlString   = 0;

                                // 値を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString >= 0
                                )
                                {
                                    // リトライ間隔に代入
                                    m_nCheckDataAvailableRetryInterval = nXmlString;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("StringLengthReadOneTime"))
                            {   // 開始タグ名：StringLengthReadOneTime
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Must be strictly positive, so 0 keeps the default 200.
                                int    nXmlString   = 0;

                                // 値を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString > 0
                                )
                                {
                                    // 1回連続取得限界文字列数に代入
                                    m_nStringLengthReadOneTime = nXmlString;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("PowerOn"))
                            {   // 開始タグ名：PowerOn

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("MouseMove"))
                            {   // 開始タグ名：MouseMove
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();

                                // Uses the same exact "True" comparison as UseSamePort, so any
                                // other text turns the feature off.
                                if (strXmlString == true.ToString())
                                {   // ファイル記載文字列が"True"の場合：
                                    m_bMousePwrOn = true;
                                }
                                else
                                {   // 上記に記載した場合以外の場合：
                                    m_bMousePwrOn = false;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("Schedule"))
                            {   // 開始タグ名：Schedule

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("MaxNum"))
                            {   // 開始タグ名：MaxNum
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Zero is allowed, and negative text keeps the default 20.
                                int    nXmlString   = 0;

                                // 最大登録可能数を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString >= 0
                                )
                                {
                                    // 最大登録可能数に代入
                                    m_nScheduleMaxNum = nXmlString;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("CheckInterval"))
                            {   // 開始タグ名：CheckInterval
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Must be positive, so 0 or negative text keeps the default 20000.
                                int    nXmlString   = 0;

                                // 値を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString > 0
                                )
                                {
                                    // 周期的な確認の間隔に代入
                                    m_nScheduleCheckInterval = nXmlString;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("MonitorInfo"))
                            {   // 開始タグ名：MonitorInfo

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("AutoUpdate"))
                            {   // 開始タグ名：AutoUpdate
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();

                                // Uses the exact "True" test, so a lowercase "true" disables
                                // automatic update.
                                if (strXmlString == true.ToString())
                                {   // ファイル記載文字列が"True"の場合：
                                    m_bMonitorInfoAutoUpdate = true;
                                }
                                else
                                {   // 上記に記載した場合以外の場合：
                                    m_bMonitorInfoAutoUpdate = false;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("AutoSend"))
                            {   // 開始タグ名：AutoSend
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();

                                // Uses the exact "True" test, as above.
                                if (strXmlString == true.ToString())
                                {   // ファイル記載文字列が"True"の場合：
                                    m_bMonitorInfoAutoSend = true;
                                }
                                else
                                {   // 上記に記載した場合以外の場合：
                                    m_bMonitorInfoAutoSend = false;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("AutoInterval"))
                            {   // 開始タグ名：AutoInterval

                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Must be positive; the value is taken as milliseconds with no
                                // conversion.
                                int    nXmlString   = 0;

                                // 値を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString > 0
                                )
                                {
                                    // 自動更新・自動送信の周期間隔に代入
                                    m_nMonitorInfoAutoInterval = nXmlString;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("UpdateAfterConfig"))
                            {   // 開始タグ名：UpdateAfterConfig
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();

                                // Uses the exact "True" test; anything else stores false, which is
                                // also the default.
                                if (strXmlString == true.ToString())
                                {   // ファイル記載文字列が"True"の場合：
                                    m_bMonitorInfoUpdateAfterConfig = true;
                                }
                                else
                                {   // 上記に記載した場合以外の場合：
                                    m_bMonitorInfoUpdateAfterConfig = false;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("SendAfterConfig"))
                            {   // 開始タグ名：SendAfterConfig
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();

                                // Uses the exact "True" test; note the default here is true, so a
                                // misspelt value turns it off.
                                if (strXmlString == true.ToString())
                                {   // ファイル記載文字列が"True"の場合：
                                    m_bMonitorInfoSendAfterConfig = true;
                                }
                                else
                                {   // 上記に記載した場合以外の場合：
                                    m_bMonitorInfoSendAfterConfig = false;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("LogNumSendOneTime"))
                            {   // 開始タグ名：LogNumSendOneTime

                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Matched here whatever its parent, though saveFile writes it
                                // inside MonitorInfo. Zero is accepted.
                                int    nXmlString   = 0;

                                // 値を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString >= 0
                                )
                                {
                                    // 1回に送信するログデータ最大数に代入
                                    m_nLogNumSendOneTime = nXmlString;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("Ddcci"))
                            {   // 開始タグ名：Ddcci

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("WaitAfterLogon"))
                            {   // 開始タグ名：WaitAfterLogon
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Must be positive, so 0 or negative text keeps the default 10000.
                                int    nXmlString   = 0;

                                // 値を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString > 0
                                )
                                {
                                    // 値を代入
                                    m_nDdcciWaitAfterLogon = nXmlString;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("MainQueue"))
                            {   // 開始タグ名：MainQueue

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("DequeueInterval"))
                            {   // 開始タグ名：DequeueInterval
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Must be positive, so 0 or negative text keeps the default 1000.
                                int    nXmlString   = 0;

                                // 値を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString > 0
                                )
                                {
                                    // 値を代入
                                    m_nMainQueueDequeueInterval = nXmlString;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("WaitAfterPcStart"))
                            {   // 開始タグ名：WaitAfterPcStart
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Must be positive, so 0 or negative text keeps the default 3000.
                                int    nXmlString   = 0;

                                // 値を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString > 0
                                )
                                {
                                    // 値を代入
                                    m_nMainQueueWaitAfterPcStart = nXmlString;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("LogonDetection"))
                            {   // 開始タグ名：LogonDetection

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("FirstLogonDetectionInterval"))
                            {   // 開始タグ名：FirstLogonDetectionInterval
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // The file gives minutes, so 5 becomes 5 × 60 × 1000 = 300000 ms.
                                // The product fits in int only up to 35791 minutes.
                                int    nXmlString   = 0;

                                // 値を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString > 0
                                )
                                {
                                    // 値を代入
                                    m_nFirstLogonDetectionInterval = nXmlString * 60 * 1000;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("DetectionInterval"))
                            {   // 開始タグ名：DetectionInterval
                                
                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Uses the same conversion, so 10 minutes becomes 600000 ms.
                                int    nXmlString   = 0;

                                // 値を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString > 0
                                )
                                {
                                    // 値を代入
                                    m_nLogonDetectionInterval = nXmlString * 60 * 1000;
                                }
                            }
                            else if (xmlTextReader.LocalName.Equals("MonitorOperation"))
                            {   // 開始タグ名：MonitorOperation

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("WaitTimeout"))
                            {   // 開始タグ名：WaitTimeout

                                // 値を取得
                                string strXmlString = xmlTextReader.ReadString();
                                // Taken as milliseconds as written, so 180000 stays 180000.
                                int    nXmlString   = 0;

                                // 値を取得できた場合
                                if (int.TryParse(strXmlString, out nXmlString) == true
                                   && nXmlString > 0
                                )
                                {
                                    // 値を代入
                                    m_nMonProcWaitTimeout = nXmlString;
                                }
                                else
                                {
                                    // 処理なし
                                    ;
                                }
                            }
                            else
                            {   // 上記以外の開始タグの場合：

                                // 処理なし
                                ;
                            }
                        }
                        // 閉じタグの場合
                        else if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                        {
                            // Closing tags carry no state in this flat parser, so each branch here
                            // does nothing.
                            if (xmlTextReader.LocalName.Equals("Network"))
                            {   // 閉じタグ名：Network

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("PowerOn"))
                            {   // 閉じタグ名：PowerOn

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("Schedule"))
                            {   // 閉じタグ名：Schedule

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("MonitorInfo"))
                            {   // 閉じタグ名：MonitorInfo
                                
                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("Ddcci"))
                            {   // 閉じタグ名：Ddcci

                                // 処理なし
                                ;
                            }
                            else if (xmlTextReader.LocalName.Equals("MainQueue"))
                            {   // 閉じタグ名：MainQueue

                                // 処理なし
                            }
                            else
                            {   // 上記以外の閉じタグの場合：

                                // 処理なし
                                ;
                            }
                        }
                        else
                        {
                            // 処理なし
                            ;
                        }
                    }

                    // 戻り値格納変数に戻り値を格納する
                    bRetVal = true;
                }
                catch (FileNotFoundException fne)
                {   // ファイル読み込み失敗
                    // Only a missing file gets a message box, and it shows the exception's own
                    // message.
                    MessageBox.Show(fne.Message,
                                    BelvoTix.Properties.Resources.strMsgTitleErr,
                                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    // If control comes back from SysLogger.LibLog.quitApl(), bRetVal is still
                    // false.
                    SysLogger.LibLog.quitApl();
                }
                catch (Exception)
                {   // 上記以外の例外
                    // Other failures get no message box. These include malformed XML and a missing
                    // folder, since DirectoryNotFoundException is not a FileNotFoundException.
                    SysLogger.LibLog.quitApl();
                }
            }
            // True only when the whole file was read without an exception.
            return bRetVal;
        }

        // ファイルにデータを書き出す
        public bool saveFile()
        {
            // 戻り値格納変数
            bool bRetVal = false;

            // Makes up to five attempts. An IOException while opening or closing the file sleeps
            // 200 ms before the next attempt, so at most 800 ms of waiting passes before the fifth
            // failure is shown.
            for (int i = 0; i < 5; i++)
            {
                // The path is rebuilt on each attempt, the same way loadFile builds it.
                try
                {
                    // ファイルパス生成
                    string strFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                        + "/"
                        + Properties.Resources.strCompanyName + "/"
                        + Properties.Resources.strAplName + "/";
    
                    // The XmlTextWriter constructor creates or truncates the file. An IOException
                    // there, for example while the file is held open elsewhere, lands in the outer
                    // catch and triggers a retry. Disposal at the end of the using flushes and
                    // closes the file.
                    using (XmlTextWriter xmlTextWriter
                        = new XmlTextWriter(strFilePath + Properties.Resources.strRelPathConf, Encoding.UTF8))
                    {
                        // Failures while writing elements are caught by the inner catch and never
                        // reach the IOException retry. Having missed the break, the loop moves on
                        // to another attempt only if quitApl returns.
                        try
                        {
                            // インデントを指定する
                            xmlTextWriter.Formatting = Formatting.Indented;
                            // Four-space indentation is for layout only; loadFile skips whitespace
                            // nodes.
                            xmlTextWriter.Indentation = 4;

                            // 開始タグ部分の書き込み -------------------
                            // XMLの定義を記述
                            xmlTextWriter.WriteStartDocument();

                            // ConfigDataタグを書き込む
                            xmlTextWriter.WriteStartElement("ConfigData");


                            // Networkタグを書き込む
                            xmlTextWriter.WriteStartElement("Network");

                            // SvrPcName or SvrIpタグを書き込む
                            string strSvrPcName = string.Empty;
                            // A name takes priority over an address. A non-empty m_strSvrPcName is
                            // written as it is; otherwise a set address is written in dotted form.
                            if (m_strSvrPcName != string.Empty)
                            {
                                strSvrPcName = m_strSvrPcName;
                            }
                            else if (m_svrIp.ToString() != "0.0.0.0")
                            {
                                strSvrPcName = m_svrIp.ToString();
                            }
                            else
                            {
                                // 処理なし
                                ;
                            }
                            xmlTextWriter.WriteElementString("ServerHostOrIp", strSvrPcName);

                            // UseSamePortタグを書き込む
                            string strUseSamePort = m_bSamePort.ToString();
                            // bool.ToString() yields "True" or "False", exactly the text
                            // loadFile's comparison expects.
                            xmlTextWriter.WriteElementString("UseSamePort", strUseSamePort);

                            // SvrPortタグを書き込む
                            string strSvrPort = m_nSvrPort.ToString();
                            // Both ports are always written, whatever m_bSamePort holds.
                            xmlTextWriter.WriteElementString("ServerPort", strSvrPort);

                            // CltPortタグを書き込む
                            string strCltPort = m_nCltPort.ToString();
                            xmlTextWriter.WriteElementString("ClientPort", strCltPort);

                            // CheckDataAvailableRetryNumタグを書き込む
                            string strCheckDataAvailableRetryNum = m_nCheckDataAvailableRetryNum.ToString();
                            xmlTextWriter.WriteElementString("CheckDataAvailableRetryNum", strCheckDataAvailableRetryNum);

                            // CheckDataAvailableRetryIntervalタグを書き込む
                            string strCheckDataAvailableRetryInterval = m_nCheckDataAvailableRetryInterval.ToString();
                            xmlTextWriter.WriteElementString("CheckDataAvailableRetryInterval", strCheckDataAvailableRetryInterval);

                            // StringLengthReadOneTimeタグを書き込む
                            string strStringLengthReadOneTime = m_nStringLengthReadOneTime.ToString();
                            xmlTextWriter.WriteElementString("StringLengthReadOneTime", strStringLengthReadOneTime);

                            // Networkタグを書き込む（閉じタグ）
                            xmlTextWriter.WriteEndElement();
                            

                            // PowerOnタグを書き込む
                            xmlTextWriter.WriteStartElement("PowerOn");

                            // MouseMoveタグを書き込む
                            string strMousePwrUse = m_bMousePwrOn.ToString();
                            // Written as "True" or "False" for the exact-match read.
                            xmlTextWriter.WriteElementString("MouseMove", strMousePwrUse);

                            // PowerOnタグを書き込む（閉じタグ）
                            xmlTextWriter.WriteEndElement();


                            // Scheduleタグを書き込む
                            xmlTextWriter.WriteStartElement("Schedule");

                            // MaxNumタグを書き込む
                            string strMaxNum = m_nScheduleMaxNum.ToString();
                            // Written as held, even if it is a value loadFile would reject.
                            xmlTextWriter.WriteElementString("MaxNum", strMaxNum);

                            // CheckIntervalタグを書き込む
                            string strCheckInterval = m_nScheduleCheckInterval.ToString();
                            xmlTextWriter.WriteElementString("CheckInterval", strCheckInterval);

                            // Scheduleタグを書き込む（閉じタグ）
                            xmlTextWriter.WriteEndElement();


                            // MonitorInfoタグを書き込む
                            xmlTextWriter.WriteStartElement("MonitorInfo");

                            // AutoUpdateタグを書き込む
                            string strAutoUpdate = m_bMonitorInfoAutoUpdate.ToString();
                            xmlTextWriter.WriteElementString("AutoUpdate", strAutoUpdate);

                            // AutoSendタグを書き込む
                            string strAutoSend = m_bMonitorInfoAutoSend.ToString();
                            xmlTextWriter.WriteElementString("AutoSend", strAutoSend);

                            // AutoIntervalタグを書き込む
                            string strAutoInterval = m_nMonitorInfoAutoInterval.ToString();
                            xmlTextWriter.WriteElementString("AutoInterval", strAutoInterval);

                            // UpdateAfterConfigタグを書き込む
                            string strUpdateAfterConfig = m_bMonitorInfoUpdateAfterConfig.ToString();
                            xmlTextWriter.WriteElementString("UpdateAfterConfig", strUpdateAfterConfig);

                            // SendAfterConfigタグを書き込む
                            string strSendAfterConfig = m_bMonitorInfoSendAfterConfig.ToString();
                            xmlTextWriter.WriteElementString("SendAfterConfig", strSendAfterConfig);

                            // LogNumSendOneTimeタグを書き込む
                            string strLogNumSendOneTime = m_nLogNumSendOneTime.ToString();
                            // Written inside MonitorInfo; loadFile finds it by name alone.
                            xmlTextWriter.WriteElementString("LogNumSendOneTime", strLogNumSendOneTime);


                            // MonitorInfoタグを書き込む（閉じタグ）
                            xmlTextWriter.WriteEndElement();


                            // Ddcciタグを書き込む
                            xmlTextWriter.WriteStartElement("Ddcci");

                            // WaitAfterLogonタグを書き込む
                            string strWaitAfterLogon = m_nDdcciWaitAfterLogon.ToString();
                            xmlTextWriter.WriteElementString("WaitAfterLogon", strWaitAfterLogon);

                            // Ddcciタグを書き込む（閉じタグ）
                            xmlTextWriter.WriteEndElement();


                            // MainQueueタグを書き込む
                            xmlTextWriter.WriteStartElement("MainQueue");

                            // DequeueIntervalタグを書き込む
                            string strDequeueInterval = m_nMainQueueDequeueInterval.ToString();
                            xmlTextWriter.WriteElementString("DequeueInterval", strDequeueInterval);

                            // WaitAfterPcStartタグを書き込む
                            string strWaitAfterPcStart = m_nMainQueueWaitAfterPcStart.ToString();
                            xmlTextWriter.WriteElementString("WaitAfterPcStart", strWaitAfterPcStart);

                            // MainQueueタグを書き込む（閉じタグ）
                            xmlTextWriter.WriteEndElement();


                            // LogonDetectionタグを書き込む
                            xmlTextWriter.WriteStartElement("LogonDetection");

                            // FirstLogonDetectionIntervalタグを書き込む
                            string strFirstLogonDetectionInterval = (m_nFirstLogonDetectionInterval / 60000).ToString();
                            // Integer division turns milliseconds back into minutes. For example,
                            // 60000 writes 1, while anything under 60000 writes 0, which loadFile
                            // rejects, restoring the default.
                            xmlTextWriter.WriteElementString("FirstLogonDetectionInterval", strFirstLogonDetectionInterval);

                            // DetectionIntervalタグを書き込む
                            string strDetectionInterval = (m_nLogonDetectionInterval / 60000).ToString();
                            // The default 300000 ms writes 5.
                            xmlTextWriter.WriteElementString("DetectionInterval", strDetectionInterval);

                            // LogonDetectionタグを書き込む（閉じタグ）
                            xmlTextWriter.WriteEndElement();


                            // MonitorOperationタグを書き込む
                            xmlTextWriter.WriteStartElement("MonitorOperation");

                            // WaitTimeoutタグを書き込む
                            string strWaitTimeout = m_nMonProcWaitTimeout.ToString();
                            // Written in milliseconds, matching how loadFile reads it.
                            xmlTextWriter.WriteElementString("WaitTimeout", strWaitTimeout);

                            // MonitorOperationグを書き込む（閉じタグ）
                            xmlTextWriter.WriteEndElement();


                            // 開始タグ部分の書き込み（閉じタグ）
                            xmlTextWriter.WriteEndElement();

                            // ここまでのXML内容を出力
                            xmlTextWriter.WriteEndDocument();

                            // 戻り値格納変数に戻り値を格納する
                            bRetVal = true;
                            // Leaving the loop inside the using still disposes the writer, which
                            // completes the file.
                            break;
                        }
                        catch (Exception)
                        {   // 上記以外の例外
                            // This does not break the loop; control returns to the for loop only
                            // if quitApl returns.
                            SysLogger.LibLog.quitApl();
                        }
                    }
                }
                catch (IOException ioe)
                {   // ファイル書き込み失敗
                    // Attempts 0 through 3 wait and retry, and the fifth (i = 4) reports the
                    // error.
                    if (i < 4)
                    {
                        System.Threading.Thread.Sleep(200);
                    }
                    else
                    {
                        // The modal message box holds this thread until the user dismisses it.
                        MessageBox.Show(ioe.Message,
                                        BelvoTix.Properties.Resources.strMsgTitleErr,
                                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        // If control returns, the loop ends with bRetVal still false.
                        SysLogger.LibLog.quitApl();
                    }
                }
            }

            // 戻り値を返す
            return bRetVal;
        }
    }
}
