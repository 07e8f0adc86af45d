/*
 * Holds the service's settings in memory and moves them to and from one XML file under the common
 * application data folder. The constructor calls init() to set defaults. loadFile() resets to
 * those defaults, then overwrites each field whose element is present and passes its check.
 * saveFile() writes every field back in a fixed nested layout. Both file methods share one lock,
 * return false on the failures they catch and log the exception message; the two logon detection
 * intervals are minutes in the file but milliseconds in memory.
 */
using System;
using System.Text;

using System.Net;

using System.Xml;
using System.IO;
using System.Threading;

namespace ZenreLia
{
    /// <summary>
    /// 設定ファイルの読み書きを行うクラス
    /// </summary>
    public class ConfData
    {
        //ネットワーク
        // ネットワーク　SVR_HOST　--------------------------------
        private bool bUseHost;
        /// <summary>
        /// Holds the server text only when it did not parse as an IP address; loadFile clears it
        /// whenever the text parses as one, whether or not the address is accepted.
        /// </summary>
        private string strSvrPcName;
        /// <summary>
        /// Defaults to IPAddress.Any; loadFile replaces it only with a parsed address other than
        /// loopback, broadcast or Any, and saveFile writes it only when the name above is empty.
        /// </summary>
        private IPAddress svrIp;
        //ver1.1 サーバ側とクライアント側でポートを異なる値に出来るように、ポート番号を別々に保持
        private bool bSamePort;
        /// <summary>
        /// Both ports default to 3700 and are read and written independently of the same-port flag;
        /// loadFile accepts only values from 0 to 65535.
        /// </summary>
        private int nSvrPort;
        private int nCltPort;
        /// <summary>
        /// Default 9; loadFile accepts zero or any positive value.
        /// </summary>
        private int nCheckDataAvailableRetryNum;
        private int nCheckDataAvailableRetryInterval;
        /// <summary>
        /// Must be positive to be taken from the file; default 200.
        /// </summary>
        private int nStringLengthReadOneTime;
        //PowerOn（マウス）--------------------------------
        private bool bMousePwrOn;
        //スケジュール
        // ACTION_ID　　ACTION_START　　ACTION_END　　INTERVAL_SEC　　SCHEDULE_ID
        private int nScheduleMaxNum;
        /// <summary>
        /// Must be positive when read from the file, while the schedule maximum above may be zero.
        /// </summary>
        private int nScheduleCheckInterval;
        //モニタ情報
        private bool bMonitorInfoAutoUpdate;
        private bool bMonitorInfoAutoSend;
        /// <summary>
        /// loadFile rejects zero and negatives here, keeping the 3600000 default.
        /// </summary>
        private int nMonitorInfoAutoInterval;
        private bool bMonitorInfoUpdateAfterConfig;
        private bool bMonitorInfoSendAfterConfig;
        /// <summary>
        /// Zero is accepted from the file; default 10.
        /// </summary>
        private int nLogNumSendOneTime;
        // DDC/CI
        private int nDdcciWaitAfterLogon;
        // MainQueueProcess
        private int nMainQueueDequeueInterval;
        /// <summary>
        /// Zero is accepted from the file; default 3000.
        /// </summary>
        private int nMainQueueWaitAfterPcStart;
        // LogonDetection
        private int nFirstLogonDetectionInterval;
        /// <summary>
        /// Held in milliseconds, while the file stores whole minutes; see loadFile and saveFile for
        /// the conversion.
        /// </summary>
        private int nLogonDetectionInterval;
        //--------------------
        // ネットワーク　SVR_HOST　--------------------------------
        public bool m_bUseHost
        {
            get { return this.bUseHost; }
            set { this.bUseHost = value; }
        }
        public string m_strSvrPcName
        {
            get { return this.strSvrPcName; }
            set { this.strSvrPcName = value; }
        }
        public IPAddress m_svrIp
        {
            get { return this.svrIp; }
            set { this.svrIp = value; }
        }
        //ver1.1 サーバ側とクライアント側でポートを異なる値に出来るように、ポート番号を別々に保持
        public bool m_bSamePort
        {
            get { return this.bSamePort; }
            set { this.bSamePort = value; }
        }
        /// <summary>
        /// The setter stores any int; the 0 to 65535 check exists only in loadFile, so a value set
        /// here is written to the file unchanged by saveFile.
        /// </summary>
        public int m_nSvrPort
        {
            get { return this.nSvrPort; }
            set { this.nSvrPort = value; }
        }
        public int m_nCltPort
        {
            get { return this.nCltPort; }
            set { this.nCltPort = value; }
        }
        public int m_nCheckDataAvailableRetryNum
        {
            get { return nCheckDataAvailableRetryNum; }
            set { this.nCheckDataAvailableRetryNum = value; }
        }
        public int m_nCheckDataAvailableRetryInterval
        {
            get { return nCheckDataAvailableRetryInterval; }
            set { this.nCheckDataAvailableRetryInterval = value; }
        }
        public int m_nStringLengthReadOneTime
        {
            get { return nStringLengthReadOneTime; }
            set { this.nStringLengthReadOneTime = value; }
        }
        //PowerOn（マウス）--------------------------------
        public bool m_bMousePwrOn
        {
            get { return this.bMousePwrOn; }
            set { this.bMousePwrOn = value; }
        }
        //スケジュール
        // ACTION_ID　　ACTION_START　　ACTION_END　　INTERVAL_SEC　　SCHEDULE_ID
        public int m_nScheduleMaxNum
        {
            get { return this.nScheduleMaxNum; }
            set { this.nScheduleMaxNum = value; }
        }
        public int m_nScheduleCheckInterval
        {
            get { return this.nScheduleCheckInterval; }
            set { this.nScheduleCheckInterval = value; }
        }
        public bool m_bMonitorInfoAutoUpdate
        {
            get { return this.bMonitorInfoAutoUpdate; }
            set { this.bMonitorInfoAutoUpdate = value; }
        }
        public bool m_bMonitorInfoAutoSend
        {
            get { return this.bMonitorInfoAutoSend; }
            set { this.bMonitorInfoAutoSend = value; }
        }
        public int m_nMonitorInfoAutoInterval
        {
            get { return this.nMonitorInfoAutoInterval; }
            set { this.nMonitorInfoAutoInterval = value; }
        }
        public bool m_bMonitorInfoUpdateAfterConfig
        {
            get { return this.bMonitorInfoUpdateAfterConfig; }
            set { this.bMonitorInfoUpdateAfterConfig = value; }
        }
        public bool m_bMonitorInfoSendAfterConfig
        {
            get { return this.bMonitorInfoSendAfterConfig; }
            set { this.bMonitorInfoSendAfterConfig = value; }
        }
        public int m_nLogNumSendOneTime
        {
            get { return this.nLogNumSendOneTime; }
            set { this.nLogNumSendOneTime = value; }
        }
        // DDC/CI
        public int m_nDdcciWaitAfterLogon
        {
            get { return this.nDdcciWaitAfterLogon; }
            set { this.nDdcciWaitAfterLogon = value; }
        }
        // MainQueueProcess
        public int m_nMainQueueDequeueInterval
        {
            get { return this.nMainQueueDequeueInterval; }
            set { this.nMainQueueDequeueInterval = value; }
        }
        public int m_nMainQueueWaitAfterPcStart
        {
            get { return this.nMainQueueWaitAfterPcStart; }
            set { this.nMainQueueWaitAfterPcStart = value; }
        }
        // LogonDetection
        public int m_nFirstLogonDetectionInterval
        {
            get { return this.nFirstLogonDetectionInterval; }
            set { this.nFirstLogonDetectionInterval = value; }
        }
        public int m_nLogonDetectionInterval
        {
            get { return this.nLogonDetectionInterval; }
            set { this.nLogonDetectionInterval = value; }
        }
        // MonitorOperation
        private int nMonProcWaitTimeout;
        /// <summary>
        /// Stored exactly as read from the file with no unit conversion, unlike the logon detection
        /// intervals.
        /// </summary>
        public int m_nMonProcWaitTimeout
        {
            get { return this.nMonProcWaitTimeout; }
            set { this.nMonProcWaitTimeout = value; }
        }




        /// <summary>
        /// ファイルアクセス排他用
        /// </summary>
        private Object lockObject = new System.Object();

        #region ConfData()

        /// <summary>
        /// ConfDataクラスのコンストラクタです。
        /// メンバを初期化します
        /// </summary>
        public ConfData()
        {
            // Setting defaults here leaves a new instance usable even if loadFile is never called
            // or fails before reading anything.
            init();
        }

        #endregion //ConfData()

        #region init()

        /// <summary>
        /// 設定ファイルの値としてセットする変数を初期化します。
        /// </summary>
        private void init()
        {
            // ネットワーク　SVR_HOST　--------------------------------
            this.m_bUseHost = false;
            this.m_strSvrPcName = string.Empty;
            this.m_svrIp = IPAddress.Any;

            //ver1.1 サーバ側とクライアント側でポートを異なる値に出来るように、ポート番号を別々に保持
            this.m_bSamePort = true;
            // Server and client ports start equal, matching the true default of the same-port
            // flag.
            this.m_nSvrPort = 3700;
            this.m_nCltPort = 3700;

            this.m_nCheckDataAvailableRetryNum = 9;
            this.m_nCheckDataAvailableRetryInterval = 200;
            // Only positive values can replace this default through loadFile.
            this.m_nStringLengthReadOneTime = 200;
            
            //PowerOn（マウス）--------------------------------
            this.m_bMousePwrOn = false;
            //スケジュール
            // ACTION_ID　　ACTION_START　　ACTION_END　　INTERVAL_SEC　　SCHEDULE_ID
            this.m_nScheduleMaxNum = 20;
            // Must stay positive through loadFile; the schedule maximum above may be loaded as
            // zero.
            this.m_nScheduleCheckInterval = 20000;
            // モニタ情報
            this.m_bMonitorInfoAutoUpdate = true;
            this.m_bMonitorInfoAutoSend = true;
            this.m_nMonitorInfoAutoInterval = 3600000;
            this.m_bMonitorInfoUpdateAfterConfig = false;
            this.m_bMonitorInfoSendAfterConfig = true;
            // Zero is a value loadFile will accept for this setting.
            this.m_nLogNumSendOneTime = 10;
            // DDC/CI
            this.m_nDdcciWaitAfterLogon = 10000;
            // MainQueueProcess
            this.m_nMainQueueDequeueInterval = 1000;
            this.m_nMainQueueWaitAfterPcStart = 3000;
            // LogonDetection
            this.m_nFirstLogonDetectionInterval = 60000;
            // These two intervals are milliseconds: saveFile writes 60000 as 1 and 300000 as 5 in
            // the file.
            this.m_nLogonDetectionInterval = 300000;
            // MonitorOperation
            this.m_nMonProcWaitTimeout = 180000;
        }
        #endregion //init()

        #region loadFile()

        /// <summary>
        /// 設定ファイルをロードします
        /// </summary>
        /// <returns>
        /// ファイルの読み込み成功すればtrue、失敗すればfalseを返します。
        /// </returns>
        public bool loadFile()
        {
            // 返却値
            bool bResult = false;

            // Uses the same lock as saveFile, so on one instance a load and a save never overlap.
            // init() runs first, so any setting that is missing, malformed or out of range in the
            // file keeps its default and not a value from an earlier load.
            lock (this.lockObject)
            {
                //フィールドを初期化しておきます
                init();

                // The path is the common application data folder, then the company and application
                // resource names, then the relative file name, joined with forward slashes;
                // saveFile builds the identical path.
                string BaseDir;

                // 設定ファイルのURIを作成
                BaseDir = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) 
                          + "/"
                          + Properties.Resources.strCompanyName 
                          + "/"
                          + Properties.Resources.strAplName
                          + "/";

                XmlTextReader reader = new XmlTextReader(BaseDir + Properties.Resources.strRelPathConf);
                // With no resolver, external DTDs or entities named in the file are not fetched.
                reader.XmlResolver = null;

                // Any exception ends reading at the point reached: fields set from earlier
                // elements keep their new values, the rest keep defaults, and the method returns
                // false.
                try
                {
                    // xmlの読み込み
                    while (reader.Read())
                    {
                        // Only start tags are examined, matched by local name alone regardless of
                        // parent, so a name is taken wherever it appears and a later duplicate
                        // overwrites an earlier one. Section tags such as Network have empty
                        // branches, so reading simply moves on into their children.
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // ネットワーク --------------------
                            if (reader.LocalName == "Network")
                            {
                            }
                            // 動作中のパソコンのHOST,IP
                            else if (reader.LocalName == "ServerHostOrIp")
                            {
                                // ReadString returns the element's text content and moves the
                                // reader past it.
                                string strTmp = reader.ReadString();
                                // Text containing any of these characters is ignored entirely,
                                // leaving the default empty name and IPAddress.Any. Because ':' is
                                // in the list, IPv6 literals never reach the address parse below.
                                if ((strTmp.Contains("\\") == false)
                                    && (strTmp.Contains("*") == false)
                                    && (strTmp.Contains("+") == false)
                                    && (strTmp.Contains("=") == false)
                                    && (strTmp.Contains("|") == false)
                                    && (strTmp.Contains(":") == false)
                                    && (strTmp.Contains(";") == false)
                                    && (strTmp.Contains("\"") == false)
                                    && (strTmp.Contains("?") == false)
                                    && (strTmp.Contains("<") == false)
                                    && (strTmp.Contains(">") == false)
                                    && (strTmp.Contains(",") == false))
                                {
                                    //まずホスト名で決定
                                    this.m_strSvrPcName = strTmp;
                                    this.m_bUseHost = true;

                                    //１９２や１７２のIPで書かれているか？
                                    IPAddress svrIp = new IPAddress(0);
                                    if (IPAddress.TryParse(strTmp, out svrIp))
                                    {
                                        //アドレスが正しい形式なら適用します
                                        if ((svrIp.Equals(IPAddress.Loopback) == true)
                                            || (svrIp.Equals(IPAddress.Broadcast) == true)
                                            || (svrIp.Equals(IPAddress.Any) == true))
                                        {
                                            //localhost、BRのIPは指定不可
                                            this.m_strSvrPcName = string.Empty;
                                            this.m_svrIp = IPAddress.Any;
                                        }
                                        else
                                        {
                                            this.m_strSvrPcName = string.Empty;
                                            this.m_svrIp = svrIp;
                                            this.m_bUseHost = false;
                                        }
                                    }
                                }
                            }

                            // ver1.1 サーバ側とクライアント側でポートを異なる値に出来るように、ポート番号を別々に保持
                            else if (reader.LocalName == "UseSamePort")
                            {
                                string strTmp = reader.ReadString();
                                // The comparison is exact and case sensitive against
                                // Boolean.TrueString, which is what bool.ToString writes in
                                // saveFile; any other text, including lowercase true or an empty
                                // element, gives false.
                                if (strTmp ==  Boolean.TrueString)
                                {
                                    this.m_bSamePort = true;
                                }
                                else
                                {
                                    this.m_bSamePort = false;
                                }
                            }
                            else if (reader.LocalName == "ServerPort")
                            {
                                string strTmp = reader.ReadString();

                                int nPort = 0;
                                // A TryParse failure or a value outside 0 to 65535 leaves the
                                // current value: the 3700 default, or whatever an earlier
                                // ServerPort element set.
                                if ((Int32.TryParse(strTmp, out nPort) == true)
                                    && (nPort >= 0) && (nPort <= 65535))
                                {
                                    this.m_nSvrPort = nPort;
                                }
                            }
                            else if (reader.LocalName == "ClientPort")
                            {
                                string strTmp = reader.ReadString();

                                int nPort = 0;
                                // Same validation as ServerPort; the two ports are read
                                // independently even when the same-port flag is true.
                                if ((Int32.TryParse(strTmp, out nPort) == true)
                                    && (nPort >= 0) && (nPort <= 65535))
                                {
                                    this.m_nCltPort = nPort;
                                }
                            }
                            else if (reader.LocalName == "CheckDataAvailableRetryNum")
                            {
                                string strTmp = reader.ReadString();

                                int nRetryNum = 0;
                                // Zero is allowed here, unlike StringLengthReadOneTime, which must
                                // be positive.
                                if ((Int32.TryParse(strTmp, out nRetryNum) == true)
                                    && (nRetryNum >= 0))
                                {
                                    this.m_nCheckDataAvailableRetryNum = nRetryNum;
                                }
                            }
                            else if (reader.LocalName == "CheckDataAvailableRetryInterval")
                            {
                                string strTmp = reader.ReadString();

                                int nRetryInterval = 0;
                                // Zero is allowed, so the interval may be loaded as 0; negatives
                                // keep the current value.
                                if ((Int32.TryParse(strTmp, out nRetryInterval) == true)
                                    && (nRetryInterval >= 0))
                                {
                                    this.m_nCheckDataAvailableRetryInterval = nRetryInterval;
                                }
                            }
                            else if (reader.LocalName == "StringLengthReadOneTime")
                            {
                                string strTmp = reader.ReadString();

                                int nStringLength = 0;
                                // Zero or negative text is rejected, keeping 200 by default.
                                if ((Int32.TryParse(strTmp, out nStringLength) == true)
                                    && (nStringLength > 0))
                                {
                                    this.m_nStringLengthReadOneTime = nStringLength;
                                }
                            }
                            // PowerOn --------------------
                            else if (reader.LocalName == "PowerOn")
                            {
                            }
                            // マウス
                            else if (reader.LocalName == "MouseMove")
                            {
                                string strTmp = reader.ReadString();
                                // Same exact-match rule as UseSamePort: only the text True turns
                                // the flag on.
                                if (strTmp ==  Boolean.TrueString)
                                {
                                    this.m_bMousePwrOn = true;
                                }
                                else
                                {
                                    this.m_bMousePwrOn = false;
                                }
                            }

                            // Schedule --------------------
                            else if (reader.LocalName == "Schedule")
                            {
                            }
                            // 最大件数
                            else if (reader.LocalName == "MaxNum")
                            {
                                string strTmp = reader.ReadString();

                                int nScheduleMaxNum = 0;
                                // Zero is accepted as a schedule maximum; only negatives and
                                // unparsable text are rejected.
                                if ((Int32.TryParse(strTmp, out nScheduleMaxNum) == true)
                                    && (nScheduleMaxNum >= 0))
                                {
                                    this.m_nScheduleMaxNum = nScheduleMaxNum;
                                }
                            }
                            // 間隔
                            else if (reader.LocalName == "CheckInterval")
                            {
                                string strTmp = reader.ReadString();

                                int nScheduleInterval = 0;
                                // Must exceed zero, so 0 leaves the 20000 default in place.
                                if ((Int32.TryParse(strTmp, out nScheduleInterval) == true)
                                    && (nScheduleInterval > 0))
                                {
                                    this.m_nScheduleCheckInterval = nScheduleInterval;
                                }
                            }
                            // モニタ情報 ------
                            else if (reader.LocalName == "MonitorInfo")
                            {
                            }
                            // 定期更新フラグ
                            else if (reader.LocalName == "AutoUpdate")
                            {
                                string strTmp = reader.ReadString();
                                // Same exact True comparison as the other flags; a missing element
                                // keeps the default true, but an element with any other text sets
                                // false.
                                if (strTmp == Boolean.TrueString)
                                {
                                    this.m_bMonitorInfoAutoUpdate = true;
                                }
                                else
                                {
                                    this.m_bMonitorInfoAutoUpdate = false;
                                }
                            }
                            // 定期送信フラグ
                            else if (reader.LocalName == "AutoSend")
                            {
                                string strTmp = reader.ReadString();
                                if (strTmp ==  Boolean.TrueString)
                                {
                                    this.m_bMonitorInfoAutoSend = true;
                                }
                                else
                                {
                                    this.m_bMonitorInfoAutoSend = false;
                                }
                            }
                            // 自動更新・送信間隔
                            else if (reader.LocalName == "AutoInterval")
                            {
                                string strTmp = reader.ReadString();

                                int  nMonitorInfoAutoInterval = 0;
                                // Zero or negative keeps the 3600000 default.
                                if ((Int32.TryParse(strTmp, out nMonitorInfoAutoInterval) == true) 
                                    && (nMonitorInfoAutoInterval > 0))
                                {
                                    this.m_nMonitorInfoAutoInterval = nMonitorInfoAutoInterval;
                                }
                            }
                            // 設定変更後に更新フラグ
                            else if (reader.LocalName == "UpdateAfterConfig")
                            {
                                string strTmp = reader.ReadString();
                                // Unlike the other monitor flags, this one defaults to false, so
                                // only an element with the text True turns it on.
                                if (strTmp == Boolean.TrueString)
                                {
                                    this.m_bMonitorInfoUpdateAfterConfig = true;
                                }
                                else
                                {
                                    this.m_bMonitorInfoUpdateAfterConfig = false;
                                }
                            }
                            // 設定変更後に送信フラグ
                            else if (reader.LocalName == "SendAfterConfig")
                            {
                                string strTmp = reader.ReadString();
                                if (strTmp ==  Boolean.TrueString)
                                {
                                    this.m_bMonitorInfoSendAfterConfig = true;
                                }
                                else
                                {
                                    this.m_bMonitorInfoSendAfterConfig = false;
                                }
                            }
                            // ログ送信件数
                            else if (reader.LocalName == "LogNumSendOneTime")
                            {
                                string strTmp = reader.ReadString();

                                int nLogNumSendOneTime = 0;
                                // Zero passes the check, so the send count can be loaded as 0.
                                if ((Int32.TryParse(strTmp, out nLogNumSendOneTime) == true) 
                                    && (nLogNumSendOneTime >= 0))
                                {
                                    this.m_nLogNumSendOneTime = nLogNumSendOneTime;
                                }
                            }
                            // DDC/CI ------
                            else if (reader.LocalName == "Ddcci")
                            {
                            }
                            // ユーザーログオン後待ち秒
                            else if (reader.LocalName == "WaitAfterLogon")
                            {
                                string strTmp = reader.ReadString();

                                int nDdcciWaitAfterLogon = 0;
                                // Zero passes the check; negatives keep the 10000 default.
                                if ((Int32.TryParse(strTmp, out nDdcciWaitAfterLogon) == true)
                                    && (nDdcciWaitAfterLogon >= 0))
                                {
                                    this.m_nDdcciWaitAfterLogon = nDdcciWaitAfterLogon;
                                }
                            }
                            // MainQueueProcess ------
                            else if (reader.LocalName == "MainQueue")
                            {
                            }
                            // キュー読み出し間隔
                            else if (reader.LocalName == "DequeueInterval")
                            {
                                string strTmp = reader.ReadString();

                                int nMainQueueDnqueueInterval = 0;
                                // Must be positive; 0 keeps the 1000 default.
                                if ((Int32.TryParse(strTmp, out nMainQueueDnqueueInterval) == true)
                                    && (nMainQueueDnqueueInterval > 0))
                                {
                                    this.m_nMainQueueDequeueInterval = nMainQueueDnqueueInterval;
                                }
                            }
                            // 起動後待ち時間
                            else if (reader.LocalName == "WaitAfterPcStart")
                            {
                                string strTmp = reader.ReadString();

                                int nMainQueueWaitAfterPcStart = 0;
                                // Zero passes the check, unlike the dequeue interval just above.
                                if ((Int32.TryParse(strTmp, out nMainQueueWaitAfterPcStart) == true) 
                                    && (nMainQueueWaitAfterPcStart >= 0))
                                {
                                    this.m_nMainQueueWaitAfterPcStart = nMainQueueWaitAfterPcStart;
                                }
                            }
                            // LogonDetection ------
                            else if (reader.LocalName == "LogonDetection")
                            {
                            }
                            // ユーザーログオン判定間隔
                            else if (reader.LocalName == "FirstLogonDetectionInterval")
                            {
                                string strTmp = reader.ReadString();

                                int nFirstLogonDetectionInterval = 0;
                                // Minutes in the file become milliseconds: 1 gives 60000 and 5
                                // gives 300000. The product fits in an int only up to 35791
                                // minutes.
                                if ((Int32.TryParse(strTmp, out nFirstLogonDetectionInterval) == true) 
                                    && (nFirstLogonDetectionInterval > 0))
                                {
                                    this.m_nFirstLogonDetectionInterval = nFirstLogonDetectionInterval * 60 * 1000;
                                }
                            }
                            // ユーザーログオン再判定間隔
                            else if (reader.LocalName == "DetectionInterval")
                            {
                                string strTmp = reader.ReadString();

                                int nLogonDetectionInterval = 0;
                                // Same minutes-to-milliseconds conversion as the first interval; 5
                                // becomes 300000, which is also the default.
                                if ((Int32.TryParse(strTmp, out nLogonDetectionInterval) == true) 
                                    && (nLogonDetectionInterval > 0))
                                {
                                    this.m_nLogonDetectionInterval = nLogonDetectionInterval * 60 * 1000;
                                }
                            }
                            // MonitorOperation ------
                            else if (reader.LocalName == "MonitorOperation")
                            {
                            }
                            // 「continue if True」フラグ待機中のタイムアウト秒
                            else if (reader.LocalName == "WaitTimeout")
                            {
                                string strTmp = reader.ReadString();

                                int nWaitTimeout = 0;
                                // Must be positive and is kept as read, with no unit conversion.
                                if ((Int32.TryParse(strTmp, out nWaitTimeout) == true)
                                    && (nWaitTimeout > 0))
                                {
                                    this.m_nMonProcWaitTimeout = nWaitTimeout;
                                }
                            }
                        }//if (reader.NodeType == XmlNodeType.Element)
                    }
                    // Reached only when the reader reaches the end of the document without an
                    // exception.
                    bResult = true;
                }//try
                catch (FileNotFoundException ex)
                {
                    // A missing file is caught separately but handled like any other error: the
                    // message is logged, defaults stay in place and false is returned.
                    SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message); 
                }
                catch (Exception ex)
                {
                    SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message); 
                }
                finally
                {
                    // Runs on success and failure, releasing the file held by the reader.
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }

            //結果を返します
            return bResult;
        }
        #endregion // loadFile()

        #region saveFile()

        /// <summary>
        /// 設定ファイルを保存します
        /// </summary>
        /// <returns>
        /// ファイルの書き込み成功すればtrue、失敗すればfalseを返します。
        /// </returns>
        public bool saveFile()
        {
            // 返却値
            bool bResult = false;

            // Same lock as loadFile, held across all attempts including the waits between them.
            lock (this.lockObject)
            {
                // Up to five attempts. A completed write reaches the break and ends the loop. An
                // exception inside the inner try is logged and the next attempt starts at once,
                // while an IOException from outside it, such as when the writer cannot open the
                // file, waits 200 ms before retrying, or is logged on the fifth attempt.
                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        // 設定ファイルのURIを作成
                        string BaseDir = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                                        + "/"
                                        + Properties.Resources.strCompanyName
                                        + "/"
                                        + Properties.Resources.strAplName
                                        + "/";

                        // xmlの書き込み
                        XmlTextWriter writer = new XmlTextWriter(BaseDir + Properties.Resources.strRelPathConf, Encoding.UTF8);

                        try
                        {
                            // Indentation only changes the look of the file; loadFile acts only on
                            // element nodes, so the added whitespace has no effect on reading.
                            writer.Formatting = Formatting.Indented;
                            writer.Indentation = 4;


                            writer.WriteStartDocument();                                //ドキュメント開始
                            // The element names written below are the ones loadFile matches by
                            // local name, so renaming one here without changing loadFile makes
                            // that setting fall back to its default on the next load.
                            writer.WriteStartElement("ConfigData");                     //ルートノードを挿入

                            // ネットワーク --------------------
                            writer.WriteStartElement("Network");
                            // SVR_HOST
                            string strConfSvrHost = string.Empty;
                            // A non-empty name wins; otherwise the address is written, so right
                            // after init the file holds 0.0.0.0.
                            if (this.m_strSvrPcName != string.Empty)
                            {
                                strConfSvrHost = this.m_strSvrPcName;
                            }
                            else
                            {
                                strConfSvrHost = this.m_svrIp.ToString();
                            }
                            writer.WriteElementString("ServerHostOrIp", strConfSvrHost);

                            // ver1.1 サーバ側とクライアント側でポートを異なる値に出来るように、ポート番号を別々に保持
                            string strConfUseSamePort = this.m_bSamePort.ToString();
                            // bool.ToString writes True or False, the exact text loadFile compares
                            // against.
                            writer.WriteElementString("UseSamePort", strConfUseSamePort);

                            // サーバポート
                            string strConfSvrPort = this.m_nSvrPort.ToString();
                            writer.WriteElementString("ServerPort", strConfSvrPort);

                            // クライアントポート
                            string strConfCltPort = this.m_nCltPort.ToString();
                            writer.WriteElementString("ClientPort", strConfCltPort);
                            
                            // DataAvailable判定リトライ最大回数
                            string strConfRetryNum = this.m_nCheckDataAvailableRetryNum.ToString();
                            writer.WriteElementString("CheckDataAvailableRetryNum", strConfRetryNum);

                            // DataAvailable判定リトライ間隔
                            string strConfRetryInterval = this.m_nCheckDataAvailableRetryInterval.ToString();
                            writer.WriteElementString("CheckDataAvailableRetryInterval", strConfRetryInterval);
                            
                            // 電文読み出し文字列長
                            string strConfStringLength = this.m_nStringLengthReadOneTime.ToString();
                            writer.WriteElementString("StringLengthReadOneTime", strConfStringLength);

                            // Closes Network; each section below is opened and closed the same
                            // way, so the nesting stays balanced.
                            writer.WriteEndElement();

                            // PowerOn --------------------
                            writer.WriteStartElement("PowerOn");
                            // マウス
                            string strConfMousePwrOn = this.m_bMousePwrOn.ToString();
                            // The setting is held in bMousePwrOn but written under the element
                            // name MouseMove, the same name loadFile matches.
                            writer.WriteElementString("MouseMove", strConfMousePwrOn);
                            writer.WriteEndElement();

                            // Schedule --------------------
                            writer.WriteStartElement("Schedule");
                            // 最大件数
                            string strConfScheduleMaxNum = this.m_nScheduleMaxNum.ToString();
                            // The schedule values are written unconverted, as loadFile reads them
                            // back.
                            writer.WriteElementString("MaxNum", strConfScheduleMaxNum);
                            // スケジュール確認間隔
                            string strConfScheduleInterval = this.m_nScheduleCheckInterval.ToString();
                            writer.WriteElementString("CheckInterval", strConfScheduleInterval);
                            writer.WriteEndElement();

                            // SendMonitorInfo --------------------
                            writer.WriteStartElement("MonitorInfo");
                            // 定期更新フラグ
                            string strConfMonitorInfoAutoUpdate = this.m_bMonitorInfoAutoUpdate.ToString();
                            writer.WriteElementString("AutoUpdate", strConfMonitorInfoAutoUpdate);
                            // 定期送信フラグ
                            string strConfMonitorInfoAutoSend = this.m_bMonitorInfoAutoSend.ToString();
                            writer.WriteElementString("AutoSend", strConfMonitorInfoAutoSend);
                            // 定期更新・送信間隔
                            string strConfMonitorInfoAutoInterval = this.m_nMonitorInfoAutoInterval.ToString();
                            // Written as stored; loadFile would reject a 0 here and keep its
                            // default on the next load.
                            writer.WriteElementString("AutoInterval", strConfMonitorInfoAutoInterval);
                            // 設定後更新フラグ
                            string strConfMonitorInfoUpdateAfterConfig = this.m_bMonitorInfoUpdateAfterConfig.ToString();
                            writer.WriteElementString("UpdateAfterConfig", strConfMonitorInfoUpdateAfterConfig);
                            // 設定後送信フラグ
                            string strConfMonitorInfoSendAfterConfig = this.m_bMonitorInfoSendAfterConfig.ToString();
                            writer.WriteElementString("SendAfterConfig", strConfMonitorInfoSendAfterConfig);
                            // ログ送信件数
                            string strConfLogNumSendOneTime = this.m_nLogNumSendOneTime.ToString();
                            writer.WriteElementString("LogNumSendOneTime", strConfLogNumSendOneTime);
                            writer.WriteEndElement();
                            
                            // DDC/CI --------------------
                            writer.WriteStartElement("Ddcci");
                            // ユーザーログオン後待ち秒
                            string strConfDdcciWaitAfterLogon = this.m_nDdcciWaitAfterLogon.ToString();
                            // The Ddcci section has a single child.
                            writer.WriteElementString("WaitAfterLogon", strConfDdcciWaitAfterLogon);
                            writer.WriteEndElement();

                            // MainQueueProcess  --------------------
                            writer.WriteStartElement("MainQueue");
                            // キュー読み出し間隔
                            string strConfMainQueueDequeueInterval = this.m_nMainQueueDequeueInterval.ToString();
                            // A dequeue interval of 0 could be written here but would be rejected
                            // on the next load, which requires a positive value.
                            writer.WriteElementString("DequeueInterval", strConfMainQueueDequeueInterval);
                            // 起動後待ち時間
                            string strConfMainQueueWaitAfterPcStart = this.m_nMainQueueWaitAfterPcStart.ToString();
                            writer.WriteElementString("WaitAfterPcStart", strConfMainQueueWaitAfterPcStart);
                            writer.WriteEndElement();

                            // LogonDetection  --------------------
                            writer.WriteStartElement("LogonDetection");
                            // ユーザーログオン判定間隔
                            string strConfFirstLogonDetectionInterval = (this.m_nFirstLogonDetectionInterval / 60 / 1000).ToString();
                            writer.WriteElementString("FirstLogonDetectionInterval", strConfFirstLogonDetectionInterval);
                            // ユーザーログオン再判定間隔
                            string strConfLogonDetectionInterval = (this.m_nLogonDetectionInterval / 60 / 1000).ToString();
                            writer.WriteElementString("DetectionInterval", strConfLogonDetectionInterval);
                            writer.WriteEndElement();

                            // MonitorOperation  --------------------
                            writer.WriteStartElement("MonitorOperation");
                            // 「continue if True」フラグ待機中のタイムアウト秒
                            string strConfMonProcWaitTimeout = this.m_nMonProcWaitTimeout.ToString();
                            // Written unconverted, matching loadFile, which keeps WaitTimeout as
                            // read.
                            writer.WriteElementString("WaitTimeout", strConfMonProcWaitTimeout);
                            writer.WriteEndElement();


                            // The root must be closed and the document ended before bResult is
                            // set, so true means the whole tree was written before Close in the
                            // finally flushes it.
                            writer.WriteEndElement();                       //ルートノードを閉じます
                            writer.WriteEndDocument();                      //ドキュメント終了

                            bResult = true;
                            
                            // break leaves the retry loop, but the finally below still runs first
                            // and closes the writer.
                            break;
                        }//try
                        catch (Exception ex)
                        {
                            // Errors while writing are logged here and the loop moves to the next
                            // attempt without the 200 ms wait; bResult stays false for this
                            // attempt.
                            SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message); 
                        }
                        finally
                        {
                            // Close also runs after a failed write, releasing the file before the
                            // next attempt reopens the same path.
                            if (writer != null)
                            {
                                writer.Close();
                            }
                        }
                    }//try
                    catch (IOException ex)
                    {
                        //5回までリトライする。
                        if (i < 4)
                        {
                            //200ms待機
                            Thread.Sleep(200);
                        }
                        else
                        {
                            //ファイルを開けなかったことを追記しておく
                            SysLogger.LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + ex.Message); 
                        }
                    }
                }

            }


            // True only if one of the five attempts reached the break.
            return bResult;
        }

        #endregion // saveFile()
    }
}
