/*
 * Runs as a Windows service that loads the configuration, starts the receive worker and the main
 * queue, and drives periodic work through three timers that only put items on that queue.
 * Monitor-information requests pick one of three queue IDs from an update flag and a send flag.
 * OnCustomCommand lets another program reload the configuration, rebuild the listener or switch
 * mouse power-on. OnStop disposes the timers before it stops the queue, the listener and the mouse
 * hook.
 */
using System;
using System.ServiceProcess;
using System.Threading;

namespace ZenreLia
{
    /// <summary>
    /// クライアントサービス：受信・送信スレッド、メインキュー、定期処理のタイマーを動かす
    /// </summary>
    public class ZenreLia : ServiceBase
    {
        /// <summary>接続設定が変更された（BelvoTix）</summary>
        public const int CMD_CHANGE_CONFIG = 128;
        /// <summary>マウスによる電源ONが有効にされた（BelvoTix）</summary>
        public const int CMD_MOUSE_PWR_ON = 129;
        /// <summary>マウスによる電源ONが無効にされた（BelvoTix）</summary>
        public const int CMD_MOUSE_PWR_OFF = 130;

        private Timer scheTimer;
        private Timer monInfoTimer;
        private Timer logonTimer;
        /// <summary>
        /// Last observed logon state, compared on each logon-timer tick so that only a change
        /// triggers an update.
        /// </summary>
        private bool bLogonBk;

        public ZenreLia()
        {
            this.ServiceName = "ZenreLia";
            this.CanStop = true;
        }

        protected override void OnStart(string[] args)
        {
            ConfData confData = Content.m_inst.m_confData;
            confData.loadFile();
            Content.m_inst.m_pc.m_net.getNetInfo();

            // 受信スレッド（リスナはm_bChangePortにより作成される）
            Content.m_inst.m_pc.m_net.m_transData.m_rcvBackgroundWorker.RunWorkerAsync();

            // PC起動直後：モニタ情報を取得・送信し、全モニタの電源をONにする
            if (confData.m_bMonitorInfoAutoUpdate || confData.m_bMonitorInfoAutoSend)
            {
                // Sends one request right away, and the timer then repeats it every interval. Each
                // tick rereads the flags, so a later configuration reload changes what is queued
                // but not the interval.
                inQue(getTriQueId(confData.m_bMonitorInfoAutoUpdate, confData.m_bMonitorInfoAutoSend));
                monInfoTimer = new Timer(state => inQue(getTriQueId(Content.m_inst.m_confData.m_bMonitorInfoAutoUpdate, Content.m_inst.m_confData.m_bMonitorInfoAutoSend)),
                    null, confData.m_nMonitorInfoAutoInterval, confData.m_nMonitorInfoAutoInterval);
            }
            // These entries wait in the queue until start() begins processing it.
            inQue(Que.QueId.PwrOnAllMon);
            Content.m_inst.m_queData.start();

            scheTimer = new Timer(state => inQue(Que.QueId.DoSche), null, confData.m_nScheduleCheckInterval, confData.m_nScheduleCheckInterval);
            bLogonBk = Content.m_inst.m_pc.IsLogon;
            // The first check waits the first-detection interval and later checks use the regular
            // interval. bLogonBk is seeded first, so the state at startup does not count as a
            // change.
            logonTimer = new Timer(state => detectLogon(), null, confData.m_nFirstLogonDetectionInterval, confData.m_nLogonDetectionInterval);
        }

        protected override void OnStop()
        {
            // monInfoTimer stays null when neither auto flag is set, hence the null check.
            foreach (Timer timer in new Timer[] { scheTimer, monInfoTimer, logonTimer })
            {
                if (timer != null)
                {
                    timer.Dispose();
                }
            }
            Content.m_inst.m_queData.stop();
            Content.m_inst.m_mouseHook.offMousePwr();
            if (Content.m_inst.m_pc.m_net.m_transData.m_tcpListener != null)
            {
                Content.m_inst.m_pc.m_net.m_transData.m_tcpListener.Stop();
            }
        }

        protected override void OnCustomCommand(int command)
        {
            ConfData confData = Content.m_inst.m_confData;
            // The configuration file is reloaded for every command, even one this switch ignores.
            confData.loadFile();
            switch (command)
            {
                case CMD_CHANGE_CONFIG:
                    // リスナを作り直し、設定後の更新・送信を行う
                    Content.m_inst.m_pc.m_net.m_transData.m_bChangePort = true;
                    if (confData.m_bMonitorInfoUpdateAfterConfig || confData.m_bMonitorInfoSendAfterConfig)
                    {
                        inQue(getTriQueId(confData.m_bMonitorInfoUpdateAfterConfig, confData.m_bMonitorInfoSendAfterConfig));
                    }
                    break;
                case CMD_MOUSE_PWR_ON:
                    // Mouse power-on is enabled only while m_bPwrOffbyApl is set.
                    if (Content.m_inst.m_pc.m_bPwrOffbyApl)
                    {
                        Content.m_inst.m_mouseHook.onMousePwr();
                    }
                    break;
                case CMD_MOUSE_PWR_OFF:
                    Content.m_inst.m_mouseHook.offMousePwr();
                    break;
            }
        }

        /// <summary>
        /// ログオン状態が変わったらモニタ情報を更新・送信する
        /// </summary>
        private void detectLogon()
        {
            bool bLogon = Content.m_inst.m_pc.IsLogon;
            if (bLogon != bLogonBk)
            {
                bLogonBk = bLogon;
                inQue(Que.QueId.TriUpdateMonInfo);
            }
        }

        /// <summary>
        /// Both flags true or both false give TriUpdateMonInfo, (true, false) gives
        /// TriUpdateMonInfoWithoutSend and (false, true) gives TriUpdateMonInfoWithoutSearch. Both
        /// false can reach here only from the monitor timer, after a reload has cleared both flags.
        /// </summary>
        private static Que.QueId getTriQueId(bool bUpdate, bool bSend)
        {
            Que.QueId queId = Que.QueId.TriUpdateMonInfo;
            if (bUpdate && !bSend)
            {
                queId = Que.QueId.TriUpdateMonInfoWithoutSend;
            }
            else if (!bUpdate && bSend)
            {
                queId = Que.QueId.TriUpdateMonInfoWithoutSearch;
            }
            return queId;
        }

        private static void inQue(Que.QueId queId)
        {
            // Each call builds a new Que that carries only its ID.
            Que que = new Que();
            que.m_queId = queId;
            Content.m_inst.m_queData.inQue(que);
        }
    }
}
