/*
 * Carries out one queued request against the shared state reached through Content.m_inst: the
 * schedule file, the configuration, the PC and its monitor list, the mouse hook and the network
 * send queue. A Que holds a request kind, a timestamp taken when it is built and an incoming
 * TeleMsg. The schedule handlers compare the stored schedules with the captured day, hour and
 * minute and apply their operations to monitors, while the operation handlers apply the operations
 * carried in the message. Every doDdcciSet* helper funnels into doDdcciSetProc, which runs
 * OpeMonProc with a configured timeout. The reply-producing handlers build a TeleMsg, enqueue it
 * on m_sndTeleMsgQueue and call separateSnd. The m_bPwrOffbyApl flag, set after power-off
 * operations, is what later lets pwrOnAllMon power monitors back on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using ZenreLia.SysLogger;

namespace ZenreLia
{
    /// <summary>
    /// このクラスは キューのメッセージ情報クラスです。
    /// </summary>
    /// <remarks>
    /// </remarks>
    public class Que
    {
        /// <summary>
        /// このメソッドは キュー識別IDのメンバ列挙型の定義です。
        /// </summary>
        /// <remarks>
        /// </remarks>
        public enum QueId
        {
            /// <summary>
            /// These are the request kinds. init makes DoSche the default. updateMonInfo acts on
            /// ReqUpdateMonInfo in a special way, and opeMon briefly switches a Que to
            /// TriUpdateMonInfo so that updateMonInfo only refreshes.
            /// </summary>
            DoSche,
            PwrOnAllMon,
            TriUpdateMonInfo,
            TriUpdateMonInfoWithoutSearch,
            TriUpdateMonInfoWithoutSend,
            ReqUpdateMonInfo,
            ReqUpdateMonInfoWithoutSearch,
            SetSche,
            OpeMon,
            PwrOffPc,
        };

        /// <summary>
        /// このメンバは キューのID情報の変数です。
        /// </summary>
        /// <remarks>
        /// </remarks>
        private QueId queId;

        /// <summary>
        /// このメソッドは キューのID情報の取得/設定プロパティです。
        /// </summary>
        public QueId m_queId
        {
            get { return queId; }
            set { queId = value; }
        }

        /// <summary>
        /// このメンバは キューの時刻情報の変数です。
        /// </summary>
        /// <remarks>
        /// </remarks>
        private DateTime dateTime;

        /// <summary>
        /// このメソッドは キューの時刻情報の取得/設定プロパティです。
        /// </summary>
        public DateTime m_dateTime
        {
            // doSche and doScheDummy read the day, hour and minute from this stored value rather
            // than from the clock. A Que that is processed later than it was built therefore still
            // matches the minute in which it was created.
            get { return dateTime; }
            set { dateTime = value; }
        }

        /// <summary>
        /// このメンバは キューのテレメッセージ情報の変数です。
        /// </summary>
        /// <remarks>
        /// </remarks>
        private TeleMsg teleMsg;

        /// <summary>
        /// このメソッドは キューのテレメッセージ情報のの取得/設定プロパティです。
        /// </summary>
        public TeleMsg m_teleMsg
        {
            // The handlers read this incoming message. Several of them index keys such as
            // DateTime, ModelName, SerialNo, OpeId and Value directly without a ContainsKey check,
            // so they rely on the sender having filled those keys.
            get { return teleMsg; }
            set { teleMsg = value; }
        }

        /// <summary>
        /// このメソッドは コンストラクタです。
        /// </summary>
        /// <remarks>
        /// このクラスの新しいインスタンスを初期化します。
        /// </remarks>
        public Que()
        {
            init();
        }

        /// <summary>
        /// このメソッドは コンストラクタの初期化処理です。
        /// </summary>
        /// <remarks>
        /// このクラスの新しいインスタンスの初期化処理を実施します。
        /// </remarks>
        private void init()
        {
            // A new Que is a schedule request stamped with the current local time and carrying an
            // empty message. Callers replace these values through the properties before handing
            // the Que to a handler.
            m_queId = QueId.DoSche;
            m_dateTime = DateTime.Now;
            m_teleMsg = new TeleMsg();
        }

        /// <summary>
        /// スケジュール実行 関数
        /// </summary>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        public bool doSche()
        {
            // ret stays false when the schedule file fails to load, when the file holds no
            // schedules, or when the first schedule examined matches and none of its operations
            // counts as done. Each non-matching schedule that is visited sets ret to true.
            bool ret = false;

            // The day, hour and minute come from m_dateTime, which is the moment the Que was
            // constructed, not the moment this method runs.
            DayOfWeek dayOfWeek = m_dateTime.DayOfWeek;
            int nHour = m_dateTime.Hour;
            int nMinute = m_dateTime.Minute;
            // Wednesday at 9:05 gives "Wednesday:9:5". The values are not zero-padded, and because
            // the key carries no date, the same string recurs exactly one week later.
            string strDateTime = dayOfWeek.ToString() + ":" + nHour.ToString() + ":" + nMinute.ToString();
            // The key stored in the shared m_queData turns repeated calls within one minute into
            // no-ops. A schedule therefore fires at most once per minute, even if the caller polls
            // more often.
            if (strDateTime == Content.m_inst.m_queData.m_strDateTime)
            {
                // 前回実行した時刻と同じの場合、何もしないで処理を終了。
                ret = true;
            }
            else
            {
                // 今回起動の時刻を保存。
                Content.m_inst.m_queData.m_strDateTime = strDateTime;

                // スケジュールデータを 読み込み。
                if (Content.m_inst.m_scheData.loadFile() == true)
                {
                    // The list is reloaded from file on every new minute, so schedules saved by
                    // setSche take effect from the next minute. The loop stops after the first
                    // schedule whose day, hour and minute all match, so at most one schedule is
                    // acted on per call.
                    for (int nSche = 0; nSche < Content.m_inst.m_scheData.m_scheList.Count; nSche++)
                    {
                        // The entry is read by index rather than by foreach because a once-only
                        // schedule is removed from this same list inside the loop.
                        Sche sche = Content.m_inst.m_scheData.m_scheList[nSche];

                        // 実行する曜日かどうか判断。
                        bool bSche = false;
                        // A schedule covers today when its m_day names today itself or a range
                        // that contains it. A Wednesday matches Wed, Mon_Fri, Mon_Sat and
                        // Everyday. A Saturday matches Sat, Mon_Sat and Everyday. A Sunday matches
                        // only Sun and Everyday.
                        switch (dayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                if (sche.m_day == LibSche.Day.Sun ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            case DayOfWeek.Monday:
                                if (sche.m_day == LibSche.Day.Mon ||
                                    sche.m_day == LibSche.Day.Mon_Fri ||
                                    sche.m_day == LibSche.Day.Mon_Sat ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            case DayOfWeek.Tuesday:
                                if (sche.m_day == LibSche.Day.Tue ||
                                    sche.m_day == LibSche.Day.Mon_Fri ||
                                    sche.m_day == LibSche.Day.Mon_Sat ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            case DayOfWeek.Wednesday:
                                if (sche.m_day == LibSche.Day.Wed ||
                                    sche.m_day == LibSche.Day.Mon_Fri ||
                                    sche.m_day == LibSche.Day.Mon_Sat ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            case DayOfWeek.Thursday:
                                if (sche.m_day == LibSche.Day.Thu ||
                                    sche.m_day == LibSche.Day.Mon_Fri ||
                                    sche.m_day == LibSche.Day.Mon_Sat ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            case DayOfWeek.Friday:
                                if (sche.m_day == LibSche.Day.Fri ||
                                    sche.m_day == LibSche.Day.Mon_Fri ||
                                    sche.m_day == LibSche.Day.Mon_Sat ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            case DayOfWeek.Saturday:
                                if (sche.m_day == LibSche.Day.Sat ||
                                    sche.m_day == LibSche.Day.Mon_Sat ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            default:
                                break;
                        }
                        // The hour and minute must both equal the current ones exactly. A schedule
                        // set for 9:05 is not caught up if this method first runs at 9:06; it
                        // simply waits for the next matching day.
                        if (bSche == true)
                        {
                            // スケジュール実行の曜日の場合、そのスケジューラについて、時刻が判断。
                            if (nHour == sche.m_nHour)
                            {
                                if (nMinute == sche.m_nMinute)
                                {
                                    // 時刻も判断が一致した場合、そのスケジューラについて、全モニタ操作を実施する。
                                    bool bCompletedOnce = false;
                                    // A monitor counts here if either m_bDdcciExSup or
                                    // m_bUnsupportDDCCIMonitor is set. When no monitor has either
                                    // flag, including when the monitor list is empty, the schedule
                                    // is treated as done without anything being touched.
                                    bool bAnyExSupMonitor = false;

                                    //DDCCI非対応モニタも含む場合の処理
                                    foreach (Mon mon in Content.m_inst.m_pc.m_monList)
                                    {
                                        if ((mon.m_bDdcciExSup == true) ||
                                            (mon.m_bUnsupportDDCCIMonitor == true))
                                        {
                                            bAnyExSupMonitor = true;
                                        }
                                    }

                                    if (bAnyExSupMonitor == true)
                                    {
                                        // These two flags cache the PowerChange answer for this
                                        // schedule run. PowerChange is asked once, with the value
                                        // of the first operation reached on the first qualifying
                                        // monitor, whatever that operation's id is, and its answer
                                        // is reused for every later operation and monitor.
                                        bool bEnablePowerControl = false;
                                        bool bResultPowerControl = false;

                                        foreach (Mon mon in Content.m_inst.m_pc.m_monList)
                                        {
                                            // On monitors with m_bDdcciExSup, power-on sends a
                                            // real command. Monitors in the else branch only have
                                            // their stored values updated.
                                            if (mon.m_bDdcciExSup == true)
                                            {
                                                foreach (Ope ope in sche.m_opeData.m_opeList)
                                                {
                                                    bool bDo = false;

                                                    bool bLocalControl = false;
                                                    // On the first pass the answer is fetched and
                                                    // remembered. On every later pass, including passes
                                                    // for other monitors, the stored answer is reused,
                                                    // so MonitorPowerWithoutDDCCI is consulted only once
                                                    // per schedule.
                                                    if (bEnablePowerControl == false)
                                                    {
                                                        // 電源モニタ構成情報と、判断の電源ON/OFF状態から、コントロール可能か得る。
                                                        bLocalControl = MonitorPowerWithoutDDCCI.PowerChange(ope.m_nValue);
                                                        bResultPowerControl = bLocalControl;
                                                        bEnablePowerControl = true;
                                                    }
                                                    else
                                                    {
                                                        bLocalControl = bResultPowerControl;
                                                    }

                                                    // If control is refused, bDo stays false for this
                                                    // operation: nothing is recorded and it does not
                                                    // count towards completing the schedule on this
                                                    // monitor.
                                                    if (bLocalControl == true)
                                                    {
                                                        //電源系 0:OFF 1:ON
                                                        if (ope.m_nValue == 0) //off
                                                        {
                                                            // For value 0, the permission check alone counts as
                                                            // success, and no command is sent to this monitor
                                                            // from here.
                                                            bDo = true;
                                                        }
                                                        else if (ope.m_nValue == 1) //on
                                                        {
                                                            // Value 1 counts as done only if doDdcciSetProc
                                                            // reports success. Any value other than 0 or 1
                                                            // leaves bDo false.
                                                            bDo = doDdcciSetPower(mon, ope);
                                                        }
                                                    }

                                                    if (bDo == true)
                                                    {
                                                        // The applied value is copied into the monitor's own
                                                        // operation list, matched by id. Only the first
                                                        // entry with that id is updated, and an id the
                                                        // monitor does not list is skipped without error.
                                                        for (int nOwn = 0; nOwn < mon.m_opeData.m_opeList.Count; nOwn++)
                                                        {
                                                            if (mon.m_opeData.m_opeList[nOwn].m_strOpeId == ope.m_strOpeId)
                                                            {
                                                                mon.m_opeData.m_opeList[nOwn].m_nValue = ope.m_nValue;
                                                                break;
                                                            }
                                                        }

                                                        // Only the operation id "0020 E2", the id opeMon
                                                        // routes to doDdcciSetPower, drives the mouse hook
                                                        // and m_bPwrOffbyApl. Operations with any other id
                                                        // just update the stored value.
                                                        if (ope.m_strOpeId == "0020 E2" &&
                                                            ope.m_nValue == 0)
                                                        {
                                                            // With m_bMousePwrOn enabled, offMousePwr and then
                                                            // onMousePwr must both succeed before the flag is
                                                            // set. The && stops at the first false, so
                                                            // onMousePwr is not called when offMousePwr fails.
                                                            if ((Content.m_inst.m_confData.m_bMousePwrOn == true) &&
                                                                (Content.m_inst.m_mouseHook.offMousePwr() == true) &&
                                                                (Content.m_inst.m_mouseHook.onMousePwr() == true))
                                                            {
                                                                // pwrOnAllMon checks this flag before it powers
                                                                // monitors back on.
                                                                Content.m_inst.m_pc.m_bPwrOffbyApl = true;
                                                            }
                                                        }
                                                        else if (ope.m_strOpeId == "0020 E2" &&
                                                            ope.m_nValue == 1)
                                                        {
                                                            // After a power-on, the flag is cleared only if
                                                            // offMousePwr succeeds; otherwise it stays set.
                                                            if (Content.m_inst.m_mouseHook.offMousePwr() == true)
                                                            {
                                                                Content.m_inst.m_pc.m_bPwrOffbyApl = false;
                                                            }
                                                        }

                                                        // A single operation done on any monitor marks the
                                                        // schedule complete, which is what allows a
                                                        // once-only schedule to be removed below.
                                                        bCompletedOnce = true;
                                                        ret = true;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Monitors in this branch receive no command at all.
                                                // When control is allowed, each operation value is
                                                // only recorded in the monitor's stored list.
                                                foreach (Ope ope in sche.m_opeData.m_opeList)
                                                {
                                                    //DDCCI非対応モニタ

                                                    bool bDo = false;

                                                    bool bLocalControl = false;
                                                    if (bEnablePowerControl == false)
                                                    {
                                                        // 電源モニタ構成情報と、判断の電源ON/OFF状態から、コントロール可能か得る。
                                                        bLocalControl = MonitorPowerWithoutDDCCI.PowerChange(ope.m_nValue);
                                                        // This branch shares the same cached answer as the
                                                        // branch above, so whichever kind of monitor comes
                                                        // first decides for both.
                                                        bResultPowerControl = bLocalControl;
                                                        bEnablePowerControl = true;
                                                    }
                                                    else
                                                    {
                                                        bLocalControl = bResultPowerControl;
                                                    }

                                                    if (bLocalControl == true)
                                                    {
                                                        //電源系 0:OFF 1:ON
                                                        bDo = true;
                                                    }

                                                    if (bDo == true)
                                                    {
                                                        for (int nOwn = 0; nOwn < mon.m_opeData.m_opeList.Count; nOwn++)
                                                        {
                                                            if (mon.m_opeData.m_opeList[nOwn].m_strOpeId == ope.m_strOpeId)
                                                            {
                                                                mon.m_opeData.m_opeList[nOwn].m_nValue = ope.m_nValue;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    // Here the schedule counts as complete for every
                                                    // operation, whether or not control was allowed.
                                                    bCompletedOnce = true;
                                                    ret = true;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // ＤＤＣＣＩをサポートするモニタが存在しない場合、全モニタ操作を完了したものとする。
                                        bCompletedOnce = true;
                                        // When no monitor qualifies, the schedule still counts as
                                        // done, so a once-only schedule is consumed even though
                                        // nothing was operated.
                                        ret = true;
                                    }

                                    if (bCompletedOnce == true)
                                    {
                                        // 全モニタ操作を完了した場合、スケジュール実行回数が１回の場合、ここで該当スケジュールを削除して終了。
                                        if (sche.m_bOnce == true)
                                        {
                                            // A once-only schedule is removed from the shared
                                            // in-memory list and the file is rewritten. If saving
                                            // fails, the loop stops and ret keeps the value it had
                                            // already reached.
                                            Content.m_inst.m_scheData.m_scheList.RemoveAt(nSche);
                                            nSche--;

                                            if (Content.m_inst.m_scheData.saveFile() == false)
                                            {
                                                break;
                                            }
                                            ret = true;
                                        }
                                    }
                                    // Scanning stops after the first fully matching schedule,
                                    // whether or not it was once-only and whether or not any
                                    // operation succeeded.
                                    break;
                                }
                                else
                                {
                                    // 何もしないで終了
                                    ret = true;
                                }
                            }
                            else
                            {
                                // 何もしないで終了
                                ret = true;
                            }
                        }
                        else
                        {
                            // 何もしないで終了
                            ret = true;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// このメソッドは DDCCIサポートしているモニタに対して、初期化処置である全電源ONを行います。
        /// PC起動直後 及び ユーザーソフト電源ONにより呼び出されます。
        /// スリープ復帰時に呼び出されません。
        /// ユーザーマニュアル記載では、「スリープ復帰時                                                                                    に効果的です。」という記載あり。
        /// </summary>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        public bool pwrOnAllMon()
        {
            // Returns true when at least one monitor with m_bDdcciExSup accepted power-on, or when
            // no such monitor exists. Returns false when m_bPwrOffbyApl is clear or when every
            // power-on attempt fails.
            bool ret = false;

            // Only m_bDdcciExSup counts here. Monitors flagged with m_bUnsupportDDCCIMonitor are
            // ignored, unlike in doSche and sndMonInfo.
            bool bAnyExSupMonitor = false;

            foreach (Mon mon in Content.m_inst.m_pc.m_monList)
            {
                if (mon.m_bDdcciExSup == true)
                {
                    bAnyExSupMonitor = true;
                }
            }

            if (bAnyExSupMonitor == true)
            {
                // Runs only while m_bPwrOffbyApl is set. Within this class, the power-off handling
                // in doSche and opeMon sets that flag. Calling this method without an earlier
                // power-off therefore does nothing and returns false.
                if (Content.m_inst.m_pc.m_bPwrOffbyApl == true) //電源OFF中のみ
                {
                    foreach (Mon mon in Content.m_inst.m_pc.m_monList)
                    {
                        // ＤＤＣＣＩ拡張コマンドをサポートすることかどうかをチェック
                        if (mon.m_bDdcciExSup == true)
                        {
                            // A power-on operation is built fresh for each monitor, with the same
                            // id and value 1 that schedules and remote operations use for
                            // power-on.
                            Ope opePwrOn = new Ope();
                            opePwrOn.m_strOpeId = "0020 E2";
                            opePwrOn.m_nValue = 1; //電源ON

                            if (doDdcciSetPower(mon, opePwrOn) == true)
                            {
                                // The flag is cleared after the first monitor that powers on,
                                // provided offMousePwr succeeds. The loop still goes on to the
                                // remaining monitors, because the flag is checked only once,
                                // outside the loop.
                                if (Content.m_inst.m_mouseHook.offMousePwr() == true)
                                {
                                    Content.m_inst.m_pc.m_bPwrOffbyApl = false;
                                }
                                ret = true;
                            }
                        }
                    }
                }
            }
            else
            {
                // ＤＤＣＣＩをサポートするモニタが存在しない場合、
                // 全モニタ操作を完了したものとする。
                ret = true;
            }


            return ret;
        }


        /// <summary>
        /// 送信元チェック関数と送信先をチェックするメソッドです。
        /// </summary>
        /// <returns>
        /// このメソッドは チェック結果です。
        /// </returns>
        public bool checkToPcName()
        {
            // The result is true only when the message carries a non-empty ToPcName equal to this
            // PC's name. The string == is an ordinal, case-sensitive comparison, so names that
            // differ only in letter case do not match.
            bool ret = false;

            string strToPcName = string.Empty;
            if (m_teleMsg.m_msgValueDic.ContainsKey("ToPcName"))
            {
                strToPcName = m_teleMsg.m_msgValueDic["ToPcName"];
            }

            if (strToPcName != string.Empty)
            {
                if (strToPcName == Content.m_inst.m_pc.m_net.m_strPcName)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// 送信元チェック関数と送信先をチェックするメソッドです。
        /// </summary>
        /// <returns>
        /// このメソッドは チェック結果です。
        /// </returns>
        public bool checkFromIpAds()
        {
            // Accepts a message only when the sender address, taken from FromIpAds or resolved
            // from FromPcName, equals the server address derived from configuration. Any missing
            // or unresolvable side leaves a string empty and the result false.
            bool ret = false;

            string strFromIpAds = string.Empty;
            if (m_teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromIpAds"))
            {
                strFromIpAds = m_teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"];
            }

            // FromPcName is used only when FromIpAds is absent or empty. When both are missing,
            // the method returns false without any DNS lookup.
            if (strFromIpAds == string.Empty)
            {
                //変更した放送   FromIpAds をFromPcNameに変更する対応をした場合。

                string strFromPcName = string.Empty;
                if (m_teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromPcName"))
                {
                    strFromPcName = m_teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"];
                }

                if (strFromPcName != string.Empty)
                {
                    IPHostEntry host = new IPHostEntry();
                    try
                    {
                        // Dns.GetHostEntry can return several addresses. The loop keeps
                        // overwriting, so the last IPv4 address in AddressList is the one
                        // compared, and a result containing only IPv6 addresses leaves the string
                        // empty.
                        host = Dns.GetHostEntry(strFromPcName);

                        foreach (var item in host.AddressList)
                        {

                            if (item.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                strFromIpAds = item.ToString();
                            }
                        }
                    }
                    catch (Exception exception)
                    {

                        // A lookup failure is logged at Info level with this PC's own address and
                        // leaves strFromIpAds empty, so the check then fails.
                        LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + exception.Message);
                    }
                }
            }

            if (strFromIpAds != string.Empty)
            {
                string strSvrIp = string.Empty;
                // With m_bUseHost set, the server is identified by name and resolved again on
                // every call. Otherwise the configured m_svrIp is used as it is.
                if (Content.m_inst.m_confData.m_bUseHost == true)
                {
                    IPHostEntry host = new IPHostEntry();
                    try
                    {
                        // An empty server name skips resolution and leaves strSvrIp empty, and an
                        // empty string can never equal the non-empty sender address.
                        if (Content.m_inst.m_confData.m_strSvrPcName != string.Empty)
                        {
                            host = Dns.GetHostEntry(Content.m_inst.m_confData.m_strSvrPcName);

                            foreach (var item in host.AddressList)
                            {

                                if (item.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                {
                                    // The same last-IPv4-wins rule as in the sender lookup applies
                                    // here.
                                    strSvrIp = item.ToString();
                                }
                            }
                        }

                    }
                    catch (Exception exception)
                    {

                        LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" +exception.Message);
                    }
                }
                else
                {
                    strSvrIp = Content.m_inst.m_confData.m_svrIp.ToString();
                }

                // The two textual forms are compared as plain strings, so the sender text must
                // match the IPAddress.ToString() spelling exactly.
                if (strFromIpAds == strSvrIp)
                {
                    ret = true;
                }
            }

            return ret;
        }


        /// <summary>
        /// PC及びモニタの更新情報を取得する関数
        /// </summary>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        public bool updateMonInfo()
        {
            // The result is true only when the configuration reloads, the network information
            // refreshes, and getMonInfo both returns true and reports SUCCESS through nResult.
            bool ret = false;

            // Only a ReqUpdateMonInfo request that carries operations rewrites the operation list
            // file. Other ids skip straight to the refresh, and opeMon relies on this when it
            // swaps m_queId before calling here.
            if ((m_queId == QueId.ReqUpdateMonInfo) &&
                (m_teleMsg.m_teleMsgPc.m_teleMsgOpeList.Count > 0))
            {
                OpeData opeData = new OpeData();
                foreach (TeleMsgOpe teleMsgOpe in m_teleMsg.m_teleMsgPc.m_teleMsgOpeList)
                {
                    // Each saved entry keeps only its OpeId, and values stay at the Ope defaults.
                    // An entry without an OpeId is still added, carrying the default id.
                    Ope ope = new Ope();
                    if (teleMsgOpe.m_opeValueDic.ContainsKey("OpeId"))
                    {
                        ope.m_strOpeId = teleMsgOpe.m_opeValueDic["OpeId"];
                    }
                    opeData.m_opeList.Add(ope);
                }
                //xml保存・上書き
                opeData.saveFile();
            }
            // The && short-circuits, so getNetInfo and getMonInfo are skipped when the
            // configuration fails to load.
            if (Content.m_inst.m_confData.loadFile() == true &&
                Content.m_inst.m_pc.m_net.getNetInfo() == true)
            {
                int nResult;
                // Both the out code and the return value must signal success; if either one fails,
                // ret stays false.
                bool bLocalRet = Content.m_inst.m_pc.getMonInfo(out nResult);
                if (nResult == OpeMonInfo.SUCCESS)
                {
                    if (bLocalRet == true)
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// PC及びモニタの情報を送信する関数
        /// </summary>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        public bool sndMonInfo(TeleMsg.MsgId msgId)
        { 
            // Builds a monitor-information message with the given id, queues it and starts sending
            // it. The method returns true regardless of how the send goes.
            bool ret = false;

            // ログ取得は行わない。
            // clt側のログはsrv側に送らずにクライアント側でそのまま保存。
            List<string> sysLogList = new List<string>();

            TeleMsg teleMsg = new TeleMsg();
            //DDCCI非対応モニタも含む場合の処理
            bool bAnyExSupMonitor = false;

            // The per-monitor section is included when any monitor has m_bDdcciExSup or
            // m_bUnsupportDDCCIMonitor set. Otherwise the else branch sends only the PC fields.
            foreach (Mon mon in Content.m_inst.m_pc.m_monList)
            {
                if ((mon.m_bDdcciExSup == true) ||
                    (mon.m_bUnsupportDDCCIMonitor == true))
                {
                    bAnyExSupMonitor = true;
                }
            }

            if (bAnyExSupMonitor == true)
            {
                teleMsg.m_msgId = msgId;

                // DateTime from the request is echoed when present and left out otherwise, so
                // callers passing a Que with an empty message still get a valid message.
                if (m_teleMsg.m_msgValueDic.ContainsKey("DateTime"))
                {
                    teleMsg.m_msgValueDic["DateTime"] = m_teleMsg.m_msgValueDic["DateTime"];
                }

                // With m_bUseHost set, ToIpAds is left empty and only ToPcName names the server.
                // Otherwise the configured IP is sent as well.
                if (Content.m_inst.m_confData.m_bUseHost == true)
                {
                    teleMsg.m_msgValueDic["ToIpAds"] = string.Empty;
                }
                else
                {
                    teleMsg.m_msgValueDic["ToIpAds"] = Content.m_inst.m_confData.m_svrIp.ToString();
                }
                teleMsg.m_msgValueDic["ToPcName"] = Content.m_inst.m_confData.m_strSvrPcName;

                teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"] = Content.m_inst.m_pc.m_net.m_ipAds.ToString();
                teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"] = Content.m_inst.m_pc.m_net.m_strPcName;
                // PcResult is always "True" here. bool.ToString() yields "True" or "False", the
                // same spelling that setSche compares OnceFlag against.
                teleMsg.m_teleMsgPc.m_pcValueDic["PcResult"] = true.ToString();
                teleMsg.m_teleMsgPc.m_pcValueDic["DomainName"] = Content.m_inst.m_pc.m_net.m_strDomainName;
                teleMsg.m_teleMsgPc.m_pcValueDic["LogonFlg"] = Content.m_inst.m_pc.IsLogon.ToString();
                teleMsg.m_teleMsgPc.m_pcValueDic["MacAds"] = Content.m_inst.m_pc.m_net.m_macAds;

                if (sysLogList.Count > 0)
                {
                    teleMsg.m_teleMsgPc.m_sysLogList = sysLogList;
                }

                // Monitors with neither flag are left out of the message entirely.
                foreach (Mon mon in Content.m_inst.m_pc.m_monList)
                {
                    if ((mon.m_bDdcciExSup == true) ||
                        (mon.m_bUnsupportDDCCIMonitor == true))
                    {
                        TeleMsgMon teleMsgMon = new TeleMsgMon();
                        teleMsgMon.m_monValueDic["ModelName"] = mon.m_strModelName;
                        teleMsgMon.m_monValueDic["SerialNo"] = mon.m_strSerialNo;
                        // MonResult starts as "True" and is turned to "False" by any stored
                        // operation whose m_bResult is false. One failed operation is enough to
                        // mark the whole monitor failed.
                        teleMsgMon.m_monValueDic["MonResult"] = true.ToString();
                        teleMsgMon.m_monValueDic["Manufacture"] = mon.m_strManufactureID;

                        string strSupFlg = string.Empty;

                        // Both support flags are sent as the literal texts "True" or "False".
                        strSupFlg = (mon.m_bDdcciStdSup == true) ? "True" : "False";
                        teleMsgMon.m_monValueDic["StdDDCSupFlg"] = strSupFlg;

                        strSupFlg = (mon.m_bDdcciExSup == true) ? "True" : "False";
                        teleMsgMon.m_monValueDic["ExtDDCSupFlg"] = strSupFlg;
                                                
                        foreach (Ope ope in mon.m_opeData.m_opeList)
                        {
                            if (ope.m_bResult == false)
                            {
                                teleMsgMon.m_monValueDic["MonResult"] = false.ToString();
                            }

                            TeleMsgOpe teleMsgOpe = new TeleMsgOpe();
                            teleMsgOpe.m_opeValueDic["OpeId"] = ope.m_strOpeId;
                            // Value carries the current and maximum values separated by a space.
                            // For example, m_nValue 30 with m_nMaxValue 100 gives "30 100", and
                            // setSche keeps only the first part when it parses such text.
                            teleMsgOpe.m_opeValueDic["Value"] = ope.m_nValue.ToString() + " " + ope.m_nMaxValue.ToString();

                            teleMsgMon.m_teleMsgOpeList.Add(teleMsgOpe);
                        }

                        teleMsg.m_teleMsgPc.m_teleMsgMonList.Add(teleMsgMon);
                    }
                }
            }
            else
            {
                //DDCCI非対応モニタのみの場合の処理
                teleMsg.m_msgId = msgId;

                // This branch has the same header and PC fields as the branch above, but no
                // monitor entries.
                if (m_teleMsg.m_msgValueDic.ContainsKey("DateTime"))
                {
                    teleMsg.m_msgValueDic["DateTime"] = m_teleMsg.m_msgValueDic["DateTime"];
                }

                if (Content.m_inst.m_confData.m_bUseHost == true)
                {
                    teleMsg.m_msgValueDic["ToIpAds"] = string.Empty;
                }
                else
                {
                    teleMsg.m_msgValueDic["ToIpAds"] = Content.m_inst.m_confData.m_svrIp.ToString();
                }
                teleMsg.m_msgValueDic["ToPcName"] = Content.m_inst.m_confData.m_strSvrPcName;

                teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"] = Content.m_inst.m_pc.m_net.m_ipAds.ToString();
                teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"] = Content.m_inst.m_pc.m_net.m_strPcName;
                teleMsg.m_teleMsgPc.m_pcValueDic["DomainName"] = Content.m_inst.m_pc.m_net.m_strDomainName;
                teleMsg.m_teleMsgPc.m_pcValueDic["PcResult"] = true.ToString();
                teleMsg.m_teleMsgPc.m_pcValueDic["LogonFlg"] = Content.m_inst.m_pc.IsLogon.ToString();
                teleMsg.m_teleMsgPc.m_pcValueDic["MacAds"] = Content.m_inst.m_pc.m_net.m_macAds;

                if (sysLogList.Count > 0)
                {
                    teleMsg.m_teleMsgPc.m_sysLogList = sysLogList;
                }
            }

            // The message is added to the shared send queue and separateSnd is started. Its return
            // value is ignored here, unlike in shutdownPc.
            Content.m_inst.m_pc.m_net.m_teleMsgData.m_sndTeleMsgQueue.Enqueue(teleMsg);
            Content.m_inst.m_pc.m_net.m_transData.separateSnd();

            ret = true;

            return ret;
        }


        /// <summary>
        /// スケジュール登録 関数
        /// </summary>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        public bool setSche()
        {
            // Replaces the whole stored schedule list with the schedules in the message and saves
            // it. An ANS_REGIST_MONSCHE_FROM_CLT reply is always sent, and its PcResult and
            // per-monitor MonResult carry the save outcome.
            bool ret = false;

            // 予約情報リストをクリア。
            Content.m_inst.m_scheData.m_bOverWriteSche = true;
            // The list is cleared before parsing, so the old schedules are gone from memory even
            // if saving the new ones fails. m_bOverWriteSche is raised together with the clear.
            Content.m_inst.m_scheData.m_scheList.Clear();

            bool bLocalResult = false;

            // An empty schedule list is a valid request that wipes every schedule, and it still
            // goes through saveFile below.
            if (m_teleMsg.m_teleMsgPc.m_teleMsgScheList.Count == 0)
            {
                // 空設定なので成功扱い
                bLocalResult = true;
            }
            else
            {
                foreach (TeleMsgSche teleMsgSche in m_teleMsg.m_teleMsgPc.m_teleMsgScheList)
                {
                    Sche sche = new Sche();

                    // AuthorId must spell an Auther member name exactly. Any other text, or a
                    // missing key, leaves the Sche default.
                    if (teleMsgSche.m_scheValueDic.ContainsKey("AuthorId"))
                    {
                        string author = teleMsgSche.m_scheValueDic["AuthorId"];
                        if (author == LibSche.Auther.Admin.ToString())
                        {
                            sche.m_author = LibSche.Auther.Admin;
                        }
                        else if (author == LibSche.Auther.User.ToString())
                        {
                            sche.m_author = LibSche.Auther.User;
                        }
                    }

                    if (teleMsgSche.m_scheValueDic.ContainsKey("Day"))
                    {
                        string strDay = teleMsgSche.m_scheValueDic["Day"];
                        LibSche.Day day = LibSche.Day.Everyday;
                        // Day text that convDayStr2Enum rejects leaves the Sche default, not the
                        // Everyday value used only to seed the ref argument.
                        if (LibSche.convDayStr2Enum(strDay, ref day)== true)
                        {
                            sche.m_day = day;
                        }
                    }

                    if (teleMsgSche.m_scheValueDic.ContainsKey("Hour"))
                    {
                        string strHour = teleMsgSche.m_scheValueDic["Hour"];
                        int nHour = 0;
                        // Hour and Minute are parsed but not range-checked, and unparsable text
                        // leaves the Sche defaults. A value no clock produces, such as hour 25,
                        // simply never matches in doSche.
                        if(int.TryParse(strHour, out nHour) ==true)
                        {
                            sche.m_nHour = nHour;
                        }
                    }

                    if (teleMsgSche.m_scheValueDic.ContainsKey("Minute"))
                    {
                        string strMinute = teleMsgSche.m_scheValueDic["Minute"];
                        int nMinute = 0;
                        if (int.TryParse(strMinute, out nMinute) == true)
                        {
                            sche.m_nMinute = nMinute;
                        }
                    }

                    if (teleMsgSche.m_scheValueDic.ContainsKey("OnceFlag"))
                    {
                        string strOnceFlag = teleMsgSche.m_scheValueDic["OnceFlag"];

                        // OnceFlag must equal "True" exactly, the spelling of true.ToString().
                        // Text such as "true" or "1" makes the schedule repeat, and a missing key
                        // keeps the Sche default.
                        if(strOnceFlag == true.ToString())
                        {
                            sche.m_bOnce = true;
                        }
                        else
                        {
                            sche.m_bOnce = false;
                        }
                    }

                    foreach (TeleMsgOpe ope in teleMsgSche.m_teleMsgOpeList)
                    {
                        Ope scheOpe = new Ope();

                        if (ope.m_opeValueDic.ContainsKey("OpeId"))
                        {
                            scheOpe.m_strOpeId = ope.m_opeValueDic["OpeId"];
                        }

                        if (ope.m_opeValueDic.ContainsKey("Value"))
                        {
                            int nValue = 0;

                            // A value containing a space is read as "value max", and only the
                            // first part is kept, so "1 1" gives 1. A value with more than two
                            // parts, such as "1 2 3", or with a non-numeric first part, leaves the
                            // Ope default.
                            if (ope.m_opeValueDic["Value"].Contains(" "))
                            {
                                string[] arrStrValue = ope.m_opeValueDic["Value"].Split(' ');
                                if ((arrStrValue.Length == 2) && (int.TryParse(arrStrValue[0], out nValue) == true))
                                {
                                    scheOpe.m_nValue = nValue;
                                }
                            }
                            else
                            {
                                // Without a space, the whole text must parse as an int, so "50"
                                // gives 50.
                                if (int.TryParse(ope.m_opeValueDic["Value"], out nValue) == true)
                                {
                                    scheOpe.m_nValue = nValue;
                                }
                            }

                        }

                        // Operations are added in message order, and doSche applies them in that
                        // same order, which decides which value first reaches PowerChange.
                        sche.m_opeData.m_opeList.Add(scheOpe);
                    }

                    Content.m_inst.m_scheData.m_scheList.Add(sche);
                }

                // 件数が一致で成功とする。
                if (Content.m_inst.m_scheData.m_scheList.Count == m_teleMsg.m_teleMsgPc.m_teleMsgScheList.Count)
                {
                    // After the clear, one Sche is added per message entry, so the counts agree
                    // whenever the loop completes.
                    bLocalResult = true;
                }
            }

            // スケジュール情報を保存。
            bool bResult = false;
            // bResult needs both a built list and a successful saveFile. It becomes the reply's
            // PcResult and every monitor's MonResult.
            if ((bLocalResult == true) && (Content.m_inst.m_scheData.saveFile() == true))
            {
                bResult = true;
            }

            // 応答情報を作成。

            TeleMsg teleMsg = new TeleMsg();
            teleMsg.m_msgId = TeleMsg.MsgId.ANS_REGIST_MONSCHE_FROM_CLT;

            // DateTime, ModelName and SerialNo are read from the request without a ContainsKey
            // check, so the request is expected to carry them.
            teleMsg.m_msgValueDic["DateTime"] = m_teleMsg.m_msgValueDic["DateTime"];
            if (Content.m_inst.m_confData.m_bUseHost == true)
            {
                teleMsg.m_msgValueDic["ToIpAds"] = string.Empty;
            }
            else
            {
                teleMsg.m_msgValueDic["ToIpAds"] = Content.m_inst.m_confData.m_svrIp.ToString();
            }
            teleMsg.m_msgValueDic["ToPcName"] = Content.m_inst.m_confData.m_strSvrPcName;

            teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"] = Content.m_inst.m_pc.m_net.m_ipAds.ToString();
            teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"] = Content.m_inst.m_pc.m_net.m_strPcName;
            teleMsg.m_teleMsgPc.m_pcValueDic["PcResult"] = bResult.ToString();
            teleMsg.m_teleMsgPc.m_pcValueDic["LogonFlg"] = Content.m_inst.m_pc.IsLogon.ToString();

            // The reply lists the monitors named in the request, not this PC's own monitors, and
            // gives each of them the same overall result.
            foreach (TeleMsgMon teleMsgMon in m_teleMsg.m_teleMsgPc.m_teleMsgMonList)
            {
                TeleMsgMon ownTeleMsgMon = new TeleMsgMon();
                ownTeleMsgMon.m_monValueDic["ModelName"] = teleMsgMon.m_monValueDic["ModelName"];
                ownTeleMsgMon.m_monValueDic["SerialNo"] = teleMsgMon.m_monValueDic["SerialNo"];
                ownTeleMsgMon.m_monValueDic["MonResult"] = bResult.ToString();

                teleMsg.m_teleMsgPc.m_teleMsgMonList.Add(ownTeleMsgMon);
            }

            Content.m_inst.m_pc.m_net.m_teleMsgData.m_sndTeleMsgQueue.Enqueue(teleMsg);
            Content.m_inst.m_pc.m_net.m_transData.separateSnd();

            ret = true;

            return ret;
        }

        /// <summary>
        /// モニタ操作関数
        /// </summary>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        public bool opeMon()
        {
            // Applies the requested operations to matching local monitors and always queues an
            // ANS_OPE_MON_FROM_CLT reply. For each monitor, MonResult reports whether every
            // operation on it succeeded.
            bool ret = false;

            //◆応答情報を作成開始。
            TeleMsg teleMsg = new TeleMsg();
            teleMsg.m_msgId = TeleMsg.MsgId.ANS_OPE_MON_FROM_CLT;

            teleMsg.m_msgValueDic["DateTime"] = m_teleMsg.m_msgValueDic["DateTime"];
            if (Content.m_inst.m_confData.m_bUseHost == true)
            {
                teleMsg.m_msgValueDic["ToIpAds"] = string.Empty;
            }
            else
            {
                teleMsg.m_msgValueDic["ToIpAds"] = Content.m_inst.m_confData.m_svrIp.ToString();
            }
            teleMsg.m_msgValueDic["ToPcName"] = Content.m_inst.m_confData.m_strSvrPcName;

            teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"] = Content.m_inst.m_pc.m_net.m_ipAds.ToString();
            teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"] = Content.m_inst.m_pc.m_net.m_strPcName;
            teleMsg.m_teleMsgPc.m_pcValueDic["PcResult"] = true.ToString();

            // These two flags cache the PowerChange answer for the whole request. The first power
            // operation on any monitor asks, and every later power operation, on any monitor,
            // reuses that answer even if its value differs.
            bool bCheckPwrResultBuf = false;   //電源制御可否buf

            bool bCheckPwrResult = false;   //電源制御可否false
            foreach (TeleMsgMon teleMsgMon in m_teleMsg.m_teleMsgPc.m_teleMsgMonList)
            {
                TeleMsgMon ownTeleMsgMon = new TeleMsgMon();
                ownTeleMsgMon.m_monValueDic["ModelName"] = teleMsgMon.m_monValueDic["ModelName"];
                ownTeleMsgMon.m_monValueDic["SerialNo"] = teleMsgMon.m_monValueDic["SerialNo"];
                // MonResult stays "False" unless a local monitor with the same model and serial is
                // found and all of its operations are echoed.
                ownTeleMsgMon.m_monValueDic["MonResult"] = false.ToString();

                foreach (Mon mon in Content.m_inst.m_pc.m_monList)
                {
                    // The model name and the serial must both match exactly. Both are read from
                    // the request without a ContainsKey check.
                    if ((mon.m_strModelName == teleMsgMon.m_monValueDic["ModelName"]) &&
                        (mon.m_strSerialNo == teleMsgMon.m_monValueDic["SerialNo"]))
                    {
                        if (mon.m_bDdcciExSup == true)
                        {
                            // bLocalResult starts true, and any failed or refused operation turns
                            // it false for this monitor.
                            bool bLocalResult = true;

                            foreach (TeleMsgOpe teleMsgOpe in teleMsgMon.m_teleMsgOpeList)
                            {
                                Ope ope = new Ope();
                                ope.m_strOpeId = teleMsgOpe.m_opeValueDic["OpeId"];
                                int nValue = 0;

                                //Value値はコマンドによって４桁同じ値か、メインの２桁サブの２桁とわかれているのが存在する。
                                //　(0020,E1),(0060,14),(00CA,B)は表示する時に使用する２桁分が最初に格納されている。
                                if (ope.m_strOpeId.Contains(" "))
                                {
                                    string[] arrStrValue = teleMsgOpe.m_opeValueDic["Value"].Split(' ');
                                    if ((arrStrValue.Length == 2) && (int.TryParse(arrStrValue[0], out nValue) == true))
                                    {
                                        ope.m_nValue = nValue;
                                    }
                                }
                                else
                                {
                                    if (int.TryParse(teleMsgOpe.m_opeValueDic["Value"], out nValue) == true)
                                    {
                                        ope.m_nValue = nValue;
                                    }
                                }

                                // bResult records whether this one operation was carried out. It
                                // decides both the stored-value update and bLocalResult below.
                                bool bResult = false;  //操作可否False

                                    //開始
                                    if (ope.m_strOpeId == "0020 E2") //電源系操作
                                    {

                                        bool bLocalControl = false; //操作可否False
                                        // The first power operation asks MonitorPowerWithoutDDCCI
                                        // and stores the answer. Later ones, including those for
                                        // other monitors in the same request, take the stored
                                        // answer.
                                        if (bCheckPwrResultBuf == false)
                                        {
                                            // 電源モニタ構成情報と、判断の電源ｏｎ／ｏｆｆ状態から、コントロール可能か得る。
                                            bLocalControl = MonitorPowerWithoutDDCCI.PowerChange(ope.m_nValue);
                                            bCheckPwrResult = bLocalControl;
                                            bCheckPwrResultBuf = true;
                                        }
                                        else
                                        {
                                            bLocalControl = bCheckPwrResult;
                                        }

                                        // Once control is allowed, a power-off counts as done with
                                        // no command sent to the monitor. A power-on goes through
                                        // doDdcciSetPower, and any other value leaves bResult
                                        // false and so fails the monitor.
                                        if (bLocalControl == true)
                                        {
                                            //電源系 0:Off 1:On
                                            if (ope.m_nValue == 0) //off
                                            {
                                                bResult = true;
                                            }
                                            else if (ope.m_nValue == 1) //on
                                            {
                                                bResult = doDdcciSetPower(mon, ope);
                                            }
                                        }
                                        else //操作不可
                                        {
                                            // Refused control fails the monitor for this reply.
                                            bLocalResult = false;
                                        }
                                    }
                                    else if (ope.m_strOpeId == "0000 10") //ブライトネス
                                    {
                                        //0000,10が変わると0060,E1(色指定の取得)が0になる。
                                        //Autoモードになり、自動調整されICm_Datasの最大・現在値も変わる。そしてVCPの値も変わる。
                                        //色指定の取得が0以外なら、オートではないので変更する必要はない。
                                        Ope opeAutoEcoViewOff = new Ope();
                                        opeAutoEcoViewOff.m_strOpeId = "00E0 E2";
                                        opeAutoEcoViewOff.m_nValue = 0;
                                        // The result of this call is overwritten by the brightness
                                        // call below, so only the brightness outcome decides
                                        // bResult.
                                        bResult = doDdcciSetAutoEcoView(mon, opeAutoEcoViewOff);

                                        // m_queId is switched to TriUpdateMonInfo so that
                                        // updateMonInfo skips its ReqUpdateMonInfo branch and only
                                        // refreshes, then it is restored. A failed refresh only
                                        // skips the TRI_UPDATE_MONINFO_FROM_CLT message; it does
                                        // not fail the operation.
                                        Que.QueId queIdBuf = m_queId;
                                        m_queId = QueId.TriUpdateMonInfo;
                                        if (updateMonInfo() == true)
                                        {
                                            sndMonInfo(TeleMsg.MsgId.TRI_UPDATE_MONINFO_FROM_CLT);
                                        }
                                        m_queId = queIdBuf;

                                        // Brightness is sent after the refresh, so the information
                                        // sent just above reflects the state before the brightness
                                        // change.
                                        bResult = doDdcciSetBrightness(mon, ope);
                                    }
                                    else if (ope.m_strOpeId == "00E0 E2") //オートモード操作
                                    {
                                        bResult = doDdcciSetAutoEcoView(mon, ope);

                                    }
                                    else //キーロック、操作設定など
                                    {
                                        // Every id not handled above goes through the KEYLOCK
                                        // operation type, whatever the id is.
                                        bResult = doDdcciSetKeylock(mon, ope);   //インジケータ操作含む
                                    }
                                //終了

                                if (bResult == true)
                                {
                                    // The stored value of the first entry with the same id is
                                    // updated; if the monitor does not list that id, the update is
                                    // skipped.
                                    for (int nOwn = 0; nOwn < mon.m_opeData.m_opeList.Count; nOwn++)
                                    {
                                        if (mon.m_opeData.m_opeList[nOwn].m_strOpeId == ope.m_strOpeId)
                                        {
                                            mon.m_opeData.m_opeList[nOwn].m_nValue = ope.m_nValue;
                                            break;
                                        }

                                    }

                                    //(0020,E2)のユーザーソフトによる操作はしない。
                                    //その理由は、モニタ側に情報が残ると、ユーザー側のキーロック操作のタイミングのずれにより、クライアント装置でキーロックをかけてしまう可能性の為。
                                    //そもそもユーザー側は別の数値で操作を行っている。
                                    //　（0020,E1)のユーザソフトによる操作はしない。
                                    //その理由は
                                    //（００２０，Ｅ２）キーロック操作するのはクライアント装置側でしか行わない。
                                    //（０００６，１０）１の時はタッチセンサー不正検知（異物挟み込みの場合）１（回復）２（故障）を内部設定するので、
                                    //クライアント装置側で０に戻す必要はない。さらに設定データが残るので、サーバー側で、0に戻すと0になってしまう。

                                    //下記修正仕様
                                    //「（0000,10)が成功した時点では（0020,E2)の値が更新されていない」を回避するために、
                                    //ユーザーソフトの電源ON/OFFの（0020,E2）操作も行う。

                                    if (ope.m_strOpeId == "0020 E2" &&
                                        ope.m_nValue == 0)
                                    {
                                        // The mouse-hook and m_bPwrOffbyApl handling is the same
                                        // as in doSche, so a remote power-off also makes a later
                                        // pwrOnAllMon act.
                                        if ((Content.m_inst.m_confData.m_bMousePwrOn == true) &&
                                            (Content.m_inst.m_mouseHook.offMousePwr() == true) &&
                                            (Content.m_inst.m_mouseHook.onMousePwr() == true))
                                        {
                                            Content.m_inst.m_pc.m_bPwrOffbyApl = true;
                                        }
                                    }
                                    else if (ope.m_strOpeId == "0020 E2" &&
                                        ope.m_nValue == 1)
                                    {
                                        if (Content.m_inst.m_mouseHook.offMousePwr() == true)
                                        {
                                            Content.m_inst.m_pc.m_bPwrOffbyApl = false;
                                        }
                                    }
                                }
                                else
                                {
                                    bLocalResult = false;
                                }

                                // Each operation is echoed with its original OpeId and Value text,
                                // whether or not it succeeded.
                                TeleMsgOpe ownTeleMsgOpe = new TeleMsgOpe();
                                ownTeleMsgOpe.m_opeValueDic["OpeId"] = teleMsgOpe.m_opeValueDic["OpeId"];
                                ownTeleMsgOpe.m_opeValueDic["Value"] = teleMsgOpe.m_opeValueDic["Value"];

                                ownTeleMsgMon.m_teleMsgOpeList.Add(ownTeleMsgOpe);
                            }

                            // Every operation is echoed in this branch, so the counts always agree
                            // and MonResult becomes bLocalResult.
                            if (ownTeleMsgMon.m_teleMsgOpeList.Count == teleMsgMon.m_teleMsgOpeList.Count)
                            {
                                ownTeleMsgMon.m_monValueDic["MonResult"] = bLocalResult.ToString();
                            }
                        }
                        else
                        {
                            //DDCCI非対応モニタ

                            bool bLocalResult = true;

                            // Monitors without m_bDdcciExSup receive no command. Only power
                            // operations are handled, and only by recording the value when
                            // PowerChange allows control.
                            foreach (TeleMsgOpe teleMsgOpe in teleMsgMon.m_teleMsgOpeList)
                            {
                                Ope ope = new Ope();
                                ope.m_strOpeId = teleMsgOpe.m_opeValueDic["OpeId"];
                                int nValue = 0;

                                //Value値はコマンドによって４桁同じ値か、メインの２桁サブの２桁とわかれているのが存在する。
                                //　(0020,E1),(0060,14),(00CA,B)は表示する時に使用する２桁分が最初に格納されている。
                                if (ope.m_strOpeId.Contains(" "))
                                {
                                    string[] arrStrValue = teleMsgOpe.m_opeValueDic["Value"].Split(' ');
                                    if ((arrStrValue.Length == 2) && (int.TryParse(arrStrValue[0], out nValue) == true))
                                    {
                                        ope.m_nValue = nValue;
                                    }
                                }
                                else
                                {
                                    if (int.TryParse(teleMsgOpe.m_opeValueDic["Value"], out nValue) == true)
                                    {
                                        ope.m_nValue = nValue;
                                    }
                                }

                                // bResult is fixed to true here, so a controllable power operation
                                // always updates the stored value.
                                bool bResult = true;  //操作可否True

                                //開始
                                // DDCCI非対応モニタの場合、電源操作のみ行う。
                                if (ope.m_strOpeId == "0020 E2") 
                                {
                                    bool bLocalControl = false; //操作可否False
                                    if (bCheckPwrResultBuf == false)
                                    {
                                        // 電源モニタ構成情報と、判断の電源ｏｎ／ｏｆｆ状態から、コントロール可能か得る。
                                        bLocalControl = MonitorPowerWithoutDDCCI.PowerChange(ope.m_nValue);
                                        bCheckPwrResult = bLocalControl;
                                        bCheckPwrResultBuf = true;
                                    }
                                    else
                                    {
                                        bLocalControl = bCheckPwrResult;
                                    }

                                    if (bLocalControl == true)
                                    {
                                        if (bResult == true)
                                        {
                                            for (int nOwn = 0; nOwn < mon.m_opeData.m_opeList.Count; nOwn++)
                                            {
                                                if (mon.m_opeData.m_opeList[nOwn].m_strOpeId == ope.m_strOpeId)
                                                {
                                                    mon.m_opeData.m_opeList[nOwn].m_nValue = ope.m_nValue;
                                                    break;
                                                }

                                            }
                                        }
                                    }
                                    else //操作不可
                                    {
                                        bLocalResult = false;
                                    }

                                    // Only power operations are echoed in this branch. A request
                                    // that mixes in other ids leaves the counts unequal, and
                                    // MonResult stays "False".
                                    TeleMsgOpe ownTeleMsgOpe = new TeleMsgOpe();
                                    ownTeleMsgOpe.m_opeValueDic["OpeId"] = teleMsgOpe.m_opeValueDic["OpeId"];
                                    ownTeleMsgOpe.m_opeValueDic["Value"] = teleMsgOpe.m_opeValueDic["Value"];

                                    ownTeleMsgMon.m_teleMsgOpeList.Add(ownTeleMsgOpe);
                                }
                                //終了
                            }

                            if (ownTeleMsgMon.m_teleMsgOpeList.Count == teleMsgMon.m_teleMsgOpeList.Count)
                            {
                                ownTeleMsgMon.m_monValueDic["MonResult"] = bLocalResult.ToString();
                            }
                        }
                    }
                }

                // No echoed operations means no local monitor matched, or none of its requested
                // operations was a power operation. The request's operations are then echoed as
                // they came, with MonResult still "False".
                if (ownTeleMsgMon.m_teleMsgOpeList.Count == 0)
                {
                    foreach (TeleMsgOpe teleMsgOpe in teleMsgMon.m_teleMsgOpeList)
                    {
                        TeleMsgOpe ownTeleMsgOpe = new TeleMsgOpe();
                        ownTeleMsgOpe.m_opeValueDic["OpeId"] = teleMsgOpe.m_opeValueDic["OpeId"];
                        ownTeleMsgOpe.m_opeValueDic["Value"] = teleMsgOpe.m_opeValueDic["Value"];

                        ownTeleMsgMon.m_teleMsgOpeList.Add(ownTeleMsgOpe);
                    }
                }

                teleMsg.m_teleMsgPc.m_teleMsgMonList.Add(ownTeleMsgMon);
            }
            // LogonFlg is added after the monitor loop, just before the reply is queued.
            teleMsg.m_teleMsgPc.m_pcValueDic["LogonFlg"] = Content.m_inst.m_pc.IsLogon.ToString();
            //◆応答情報を作成終了

            Content.m_inst.m_pc.m_net.m_teleMsgData.m_sndTeleMsgQueue.Enqueue(teleMsg);
            // The method returns true once the reply is queued, whatever the outcome of the
            // operations.
            Content.m_inst.m_pc.m_net.m_transData.separateSnd();

            ret = true;

            return ret;
        }

        /// <summary>
        /// モニタの電源ONの関数
        /// </summary>
        /// <param name="mon">
        /// モニタの情報
        /// </param>
        /// <param name="ope">
        /// モニタの操作情報
        /// </param>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        private bool doDdcciSetPower(Mon mon, Ope ope)
        {
            // Each thin wrapper like this one only chooses the OPE_TYPE passed to doDdcciSetProc.
            return doDdcciSetProc( mon,  ope, OpeMonInfo.OPE_TYPE.POWER);
        }


        /// <summary>
        /// モニタの自動エコビュー操作の関数
        /// </summary>
        /// <param name="mon">
        /// モニタの情報
        /// </param>
        /// <param name="ope">
        /// モニタの操作情報
        /// </param>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        private bool doDdcciSetAutoEcoView(Mon mon, Ope ope)
        {
            return doDdcciSetProc(mon, ope, OpeMonInfo.OPE_TYPE.ECOVIEW);
        }


        /// <summary>
        /// モニタの光度調整操作の関数
        /// </summary>
        /// <param name="mon">
        /// モニタの情報
        /// </param>
        /// <param name="ope">
        /// モニタの操作情報
        /// </param>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        private bool doDdcciSetBrightness(Mon mon, Ope ope)
        {
            bool result = false;

            // The monitor's answer from IsSupportGetPageVcp for the given page/VCP pair selects
            // BRIGHTNESS; otherwise BRIGHTNESS_STD is used.
            bool bLocalSup = mon.IsSupportGetPageVcp(0xE0, 0xE3);

            if (bLocalSup == true)
            {
                result = doDdcciSetProc(mon, ope, OpeMonInfo.OPE_TYPE.BRIGHTNESS);
            }
            else
            {
                result = doDdcciSetProc(mon, ope, OpeMonInfo.OPE_TYPE.BRIGHTNESS_STD);
            }

            return result;
        }


        /// <summary>
        /// モニタのキーロック操作の関数
        /// </summary>
        /// <param name="mon">
        /// モニタの情報
        /// </param>
        /// <param name="ope">
        /// モニタの操作情報
        /// </param>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        private bool doDdcciSetKeylock(Mon mon, Ope ope)
        {
            // opeMon calls this for every id it does not handle explicitly.
            return doDdcciSetProc(mon, ope, OpeMonInfo.OPE_TYPE.KEYLOCK);
        }


        /// <summary>
        /// モニタ操作の共通処理の関数
        /// </summary>
        /// <param name="mon">
        /// モニタの情報
        /// </param>
        /// <param name="ope">
        /// モニタの操作情報
        /// </param>
        /// <param name="type">
        /// 操作種別
        /// </param>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        private bool doDdcciSetProc(
            Mon mon,
            Ope ope,
            OpeMonInfo.OPE_TYPE type)
        {
            // ret is reused. It first holds the code lookup result, then is reset to false so that
            // only a successful monitor operation can make it true.
            bool ret = false;

            try
            {
                UInt16 usPageCode = 0;
                byte bVcpCode = 0;
                // If the Ope's id yields no page and VCP code, the method returns false without
                // contacting the monitor.
                ret = ope.GetPageAndVcpCode(ref usPageCode, ref bVcpCode);
                if (ret == true)
                {
                    ret = false;

                    OpeMonInfo opeMonInfo = new OpeMonInfo();
                    opeMonInfo.Init(mon, ope, type);

                    //モニタで操作にかかる時間に依存する。
                    //M215HW  1500msec
                    //PX272   幅 4200msec　平均 3000msec
                    //モニタ種別毎に調整可能に対応。
                    int nTimeout = Content.m_inst.m_confData.m_nMonProcWaitTimeout;

                    // OperationMonitor is given the configured m_nMonProcWaitTimeout, and any
                    // return code other than SUCCESS gives false.
                    int nResult = OpeMonProc.OperationMonitor(opeMonInfo, nTimeout);
                    if (nResult == OpeMonInfo.SUCCESS)
                    {
                        // The outcome is read back through DeserializeParam after the call.
                        // m_targetMon.m_bSuccess, not the return code alone, decides the result.
                        OpeMonInfo resultOpeMonInfo = OpeMonProc.DeserializeParam();
                        ret = resultOpeMonInfo.m_targetMon.m_bSuccess;
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception is logged at Info level with this PC's address and becomes false,
                // so callers only ever see a boolean.
                LibLog.logger.Info(Content.m_inst.m_pc.m_net.m_ipAds.ToString() + "__" + exception.Message);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// PCをシャットダウンする関数
        /// </summary>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        public bool shutdownPc()
        {
            // Sends an ANS_POWEROFF_PC_FROM_CLT reply, waits for the send to finish, and then
            // shuts the PC down only if Util.AdjustToken succeeded. The method returns true
            // whenever it reaches the end.
            bool ret = false;
            // The AdjustToken result serves both as the reply's PcResult and as the gate for
            // Util.Shutdown, so a failure is reported and the PC stays on.
            bool bResult = Util.AdjustToken();

            // 応答情報を作成。
            TeleMsg teleMsg = new TeleMsg();
            teleMsg.m_msgId = TeleMsg.MsgId.ANS_POWEROFF_PC_FROM_CLT;

            teleMsg.m_msgValueDic["DateTime"] = m_teleMsg.m_msgValueDic["DateTime"];
            if (Content.m_inst.m_confData.m_bUseHost == true)
            {
                teleMsg.m_msgValueDic["ToIpAds"] = string.Empty;
            }
            else
            {
                teleMsg.m_msgValueDic["ToIpAds"] = Content.m_inst.m_confData.m_svrIp.ToString();
            }
            teleMsg.m_msgValueDic["ToPcName"] = Content.m_inst.m_confData.m_strSvrPcName;

            teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"] = Content.m_inst.m_pc.m_net.m_ipAds.ToString();
            teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"] = Content.m_inst.m_pc.m_net.m_strPcName;
            teleMsg.m_teleMsgPc.m_pcValueDic["PcResult"] = bResult.ToString();
            teleMsg.m_teleMsgPc.m_pcValueDic["PcPowerOff"] = "0"; //持たない情報
            teleMsg.m_teleMsgPc.m_pcValueDic["LogonFlg"] = Content.m_inst.m_pc.IsLogon.ToString();

            Content.m_inst.m_pc.m_net.m_teleMsgData.m_sndTeleMsgQueue.Enqueue(teleMsg);
            //SNDバックグラウンド排他スレッドなので、通信終了まで待機
            //シャットダウンでスレッド終了されて通信途中で終了してしまう。
            
            if(Content.m_inst.m_pc.m_net.m_transData.separateSnd() == true)
            {
                //上記IsBusyチェックすり抜け対策で10msまつ。
                System.Threading.Thread.Sleep(10);
                //switchONOFF_0000_MessageToMonitorやUpdateWaiに比べて手こずるのは、エラー時に100msスリープの
                //ため最大18秒待機とした。
                //通信が無通信の時間を待つ場合コネクションの開始〜切断がOSTIMEOUTの場合10方秒以上かかる。

                int n_20_ms = 18000;
                // The loop polls IsBusy every 100 ms from a budget of 18000. After 180 sleeps the
                // budget is 0, which is not below 0, so a 181st sleep takes it to -100 and breaks.
                // The wait is therefore capped at about 18.1 seconds plus the first 10 ms. If
                // separateSnd returns false, there is no wait at all.
                int n_10_ms = 100;
                while (Content.m_inst.m_pc.m_net.m_transData.m_sndBackgroundWorker.IsBusy)
                {
                    System.Threading.Thread.Sleep(n_10_ms);
                    n_20_ms -= n_10_ms;
                    if (n_20_ms < 0)
                        break;
                }
            }  
            ret = true;
            
            if (bResult == true)
            {
                Util.Shutdown();
            }
            return ret;
        }


        /// <summary>
        /// 応答先のパソコンとモニタの操作結果をfalseにして戻す関数
        /// </summary>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        public bool sndFalsePcResult(TeleMsg.MsgId msgId)
        {
            // Sends a failure reply addressed back to the sender. The request's From fields become
            // the reply's To fields and its To fields become the From fields, while PcResult and
            // every monitor's MonResult are set to "False".
            bool ret = false;

            // 応答情報を作成。
            TeleMsg teleMsg = new TeleMsg();
            teleMsg.m_msgId = msgId;

            if (m_teleMsg.m_msgValueDic.ContainsKey("DateTime"))
            {
                teleMsg.m_msgValueDic["DateTime"] = m_teleMsg.m_msgValueDic["DateTime"];
            }

            // ToIpAds and ToPcName are set only when the request names its sender; otherwise the
            // reply has no destination fields.
            if (m_teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromIpAds"))
            {
                teleMsg.m_msgValueDic["ToIpAds"] = m_teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"];
            }

            if (m_teleMsg.m_teleMsgPc.m_pcValueDic.ContainsKey("FromPcName"))
            {
                teleMsg.m_msgValueDic["ToPcName"] = m_teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"];
            }

            // The request's PC section is taken over, so the monitors and operations it lists
            // appear in the reply. The lines below then overwrite its From and result fields.
            teleMsg.m_teleMsgPc = m_teleMsg.m_teleMsgPc;
            // These lines read the request's ToIpAds and ToPcName without a ContainsKey check, so
            // the request is expected to carry both.
            teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"] = m_teleMsg.m_msgValueDic["ToIpAds"];
            teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"] = m_teleMsg.m_msgValueDic["ToPcName"];
            teleMsg.m_teleMsgPc.m_pcValueDic["DomainName"] = Content.m_inst.m_pc.m_net.m_strDomainName;
            teleMsg.m_teleMsgPc.m_pcValueDic["PcResult"] = false.ToString();
            teleMsg.m_teleMsgPc.m_pcValueDic["LogonFlg"] = Content.m_inst.m_pc.IsLogon.ToString();

            // Every monitor carried over from the request is marked failed.
            foreach (TeleMsgMon teleMsgMon in teleMsg.m_teleMsgPc.m_teleMsgMonList)
            {
                teleMsgMon.m_monValueDic["MonResult"] = false.ToString();
            }

            Content.m_inst.m_pc.m_net.m_teleMsgData.m_sndTeleMsgQueue.Enqueue(teleMsg);
            Content.m_inst.m_pc.m_net.m_transData.separateSnd();

            ret = true;

            return ret;
        }

        /// <summary>
        /// モニタの操作情報を取得するためのダミー処理を行います。
        /// </summary>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        public bool opeMonDummy()
        {
            //SrvからのモニタＩＤ１０分後、(0000,10)が成功した時点では（0020,E2)の値が更新されていない、を回避する対応。
            System.Threading.Thread.Sleep(1000);

            // Answers an operation request as if it had succeeded. After a one-second pause, the
            // requested values are written into the stored operation lists of matching monitors
            // with m_bDdcciExSup, no command is sent, and those monitors report MonResult "True".
            bool ret = false;

            // 応答情報を作成。
            TeleMsg teleMsg = new TeleMsg();
            teleMsg.m_msgId = TeleMsg.MsgId.ANS_OPE_MON_FROM_CLT;

            teleMsg.m_msgValueDic["DateTime"] = m_teleMsg.m_msgValueDic["DateTime"];
            if (Content.m_inst.m_confData.m_bUseHost == true)
            {
                teleMsg.m_msgValueDic["ToIpAds"] = string.Empty;
            }
            else
            {
                teleMsg.m_msgValueDic["ToIpAds"] = Content.m_inst.m_confData.m_svrIp.ToString();
            }
            teleMsg.m_msgValueDic["ToPcName"] = Content.m_inst.m_confData.m_strSvrPcName;

            teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"] = Content.m_inst.m_pc.m_net.m_ipAds.ToString();
            teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"] = Content.m_inst.m_pc.m_net.m_strPcName;
            teleMsg.m_teleMsgPc.m_pcValueDic["PcResult"] = true.ToString();

            foreach (TeleMsgMon teleMsgMon in m_teleMsg.m_teleMsgPc.m_teleMsgMonList)
            {
                TeleMsgMon ownTeleMsgMon = new TeleMsgMon();
                ownTeleMsgMon.m_monValueDic["ModelName"] = teleMsgMon.m_monValueDic["ModelName"];
                ownTeleMsgMon.m_monValueDic["SerialNo"] = teleMsgMon.m_monValueDic["SerialNo"];
                ownTeleMsgMon.m_monValueDic["MonResult"] = false.ToString();

                foreach (Mon mon in Content.m_inst.m_pc.m_monList)
                {
                    // Unlike in opeMon, monitors without m_bDdcciExSup never match here, so they
                    // fall through to the echo below with MonResult "False".
                    if ((mon.m_bDdcciExSup == true) &&
                        (mon.m_strModelName == teleMsgMon.m_monValueDic["ModelName"]) &&
                        (mon.m_strSerialNo == teleMsgMon.m_monValueDic["SerialNo"]))
                    {
                        foreach (TeleMsgOpe teleMsgOpe in teleMsgMon.m_teleMsgOpeList)
                        {
                            Ope ope = new Ope();
                            ope.m_strOpeId = teleMsgOpe.m_opeValueDic["OpeId"];
                            int nValue = 0;

                            //Value値はコマンドによって４桁同じ値か、メインの２桁サブの２桁とわかれているのが存在する。
                            //　(0020,E1),(0060,14),(00CA,B)は表示する時に使用する２桁分が最初に格納されている。
                            if (ope.m_strOpeId.Contains(" "))
                            {
                                string[] arrStrValue = teleMsgOpe.m_opeValueDic["Value"].Split(' ');
                                if ((arrStrValue.Length == 2) && (int.TryParse(arrStrValue[0], out nValue) == true))
                                {
                                    ope.m_nValue = nValue;
                                }
                            }
                            else
                            {
                                if (int.TryParse(teleMsgOpe.m_opeValueDic["Value"], out nValue) == true)
                                {
                                    ope.m_nValue = nValue;
                                }
                            }

                            // As in opeMon, only the first stored entry with the same id receives
                            // the requested value.
                            for (int nOwn = 0; nOwn < mon.m_opeData.m_opeList.Count; nOwn++)
                            {
                                if (mon.m_opeData.m_opeList[nOwn].m_strOpeId == ope.m_strOpeId)
                                {
                                    mon.m_opeData.m_opeList[nOwn].m_nValue = ope.m_nValue;
                                    break;
                                }

                            }

                            TeleMsgOpe ownTeleMsgOpe = new TeleMsgOpe();
                            ownTeleMsgOpe.m_opeValueDic["OpeId"] = teleMsgOpe.m_opeValueDic["OpeId"];
                            ownTeleMsgOpe.m_opeValueDic["Value"] = teleMsgOpe.m_opeValueDic["Value"];

                            ownTeleMsgMon.m_teleMsgOpeList.Add(ownTeleMsgOpe);
                        }

                        // Every operation is echoed, so a matched monitor always ends with "True".
                        if (ownTeleMsgMon.m_teleMsgOpeList.Count == teleMsgMon.m_teleMsgOpeList.Count)
                        {
                            ownTeleMsgMon.m_monValueDic["MonResult"] = true.ToString();
                        }
                    }
                }

                // An unmatched monitor still gets its operations echoed, so the reply mirrors the
                // request's shape.
                if (ownTeleMsgMon.m_teleMsgOpeList.Count == 0)
                {
                    foreach (TeleMsgOpe teleMsgOpe in teleMsgMon.m_teleMsgOpeList)
                    {
                        TeleMsgOpe ownTeleMsgOpe = new TeleMsgOpe();
                        ownTeleMsgOpe.m_opeValueDic["OpeId"] = teleMsgOpe.m_opeValueDic["OpeId"];
                        ownTeleMsgOpe.m_opeValueDic["Value"] = teleMsgOpe.m_opeValueDic["Value"];

                        ownTeleMsgMon.m_teleMsgOpeList.Add(ownTeleMsgOpe);
                    }
                }

                teleMsg.m_teleMsgPc.m_teleMsgMonList.Add(ownTeleMsgMon);
            }

            teleMsg.m_teleMsgPc.m_pcValueDic["LogonFlg"] = Content.m_inst.m_pc.IsLogon.ToString();
            // The reply is queued and sending is started. The return value is true regardless of
            // the send outcome.
            Content.m_inst.m_pc.m_net.m_teleMsgData.m_sndTeleMsgQueue.Enqueue(teleMsg);
            Content.m_inst.m_pc.m_net.m_transData.separateSnd();

            ret = true;

            return ret;
        }


        /// <summary>
        /// スケジュール実行ダミー 関数
        /// </summary>
        /// <returns>
        /// このメソッドは 処理結果です。
        /// </returns>
        public bool doScheDummy()
        {
            // Uses the same minute guard, file reload and day/hour/minute matching as doSche but
            // performs no monitor operations. A matching schedule is only marked complete, and
            // once-only schedules are removed and saved.
            bool ret = false;

            DayOfWeek dayOfWeek = m_dateTime.DayOfWeek;
            int nHour = m_dateTime.Hour;
            int nMinute = m_dateTime.Minute;
            // Shares m_queData.m_strDateTime with doSche, so whichever of the two runs first in a
            // given minute makes the other a no-op for that minute.
            string strDateTime = dayOfWeek.ToString() + ":" + nHour.ToString() + ":" + nMinute.ToString();
            if (strDateTime == Content.m_inst.m_queData.m_strDateTime)
            {
                // 前回実行した時刻と同じの場合、何もしないで処理を終了。
                ret = true;
            }
            else
            {
                // 今回起動の時刻を保存。
                Content.m_inst.m_queData.m_strDateTime = strDateTime;

                // スケジュールデータを 読み込み。
                if (Content.m_inst.m_scheData.loadFile() == true)
                {
                    for (int nSche = 0; nSche < Content.m_inst.m_scheData.m_scheList.Count; nSche++)
                    {
                        Sche sche = Content.m_inst.m_scheData.m_scheList[nSche];

                        // 実行する曜日かどうか判断。
                        bool bSche = false;
                        // The day rule is the same as in doSche. For example, a Tuesday matches
                        // Tue, Mon_Fri, Mon_Sat and Everyday.
                        switch (dayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                if (sche.m_day == LibSche.Day.Sun ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            case DayOfWeek.Monday:
                                if (sche.m_day == LibSche.Day.Mon ||
                                    sche.m_day == LibSche.Day.Mon_Fri ||
                                    sche.m_day == LibSche.Day.Mon_Sat ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            case DayOfWeek.Tuesday:
                                if (sche.m_day == LibSche.Day.Tue ||
                                    sche.m_day == LibSche.Day.Mon_Fri ||
                                    sche.m_day == LibSche.Day.Mon_Sat ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            case DayOfWeek.Wednesday:
                                if (sche.m_day == LibSche.Day.Wed ||
                                    sche.m_day == LibSche.Day.Mon_Fri ||
                                    sche.m_day == LibSche.Day.Mon_Sat ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            case DayOfWeek.Thursday:
                                if (sche.m_day == LibSche.Day.Thu ||
                                    sche.m_day == LibSche.Day.Mon_Fri ||
                                    sche.m_day == LibSche.Day.Mon_Sat ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            case DayOfWeek.Friday:
                                if (sche.m_day == LibSche.Day.Fri ||
                                    sche.m_day == LibSche.Day.Mon_Fri ||
                                    sche.m_day == LibSche.Day.Mon_Sat ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            case DayOfWeek.Saturday:
                                if (sche.m_day == LibSche.Day.Sat ||
                                    sche.m_day == LibSche.Day.Mon_Sat ||
                                    sche.m_day == LibSche.Day.Everyday)
                                {
                                    bSche = true;
                                }
                                break;

                            default:
                                break;
                        }
                        if (bSche == true)
                        {
                            // スケジュール実行の曜日の場合、そのスケジューラについて、時刻が判断。
                            if (nHour == sche.m_nHour)
                            {
                                if (nMinute == sche.m_nMinute)
                                {
                                    // 時刻も判断が一致した場合、そのスケジューラについて、全モニタ操作を完了したものとする。
                                    bool bCompletedOnce = false;
                                    bool bAnyExSupMonitor = false;

                                    // Only m_bDdcciExSup is counted here, unlike doSche, which
                                    // also counts monitors flagged with m_bUnsupportDDCCIMonitor.
                                    foreach (Mon mon in Content.m_inst.m_pc.m_monList)
                                    {
                                        if (mon.m_bDdcciExSup == true)
                                        {
                                            bAnyExSupMonitor = true;
                                        }
                                    }

                                    // Whichever branch runs, bCompletedOnce ends true, so a
                                    // matching schedule is always treated as complete.
                                    if (bAnyExSupMonitor == true)
                                    {
                                        foreach (Mon mon in Content.m_inst.m_pc.m_monList)
                                        {
                                            if (mon.m_bDdcciExSup == true)
                                            {
                                                bCompletedOnce = true;
                                                ret = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // ＤＤＣＣＩをサポートするモニタが存在しない場合、全モニタ操作を完了したものとする。
                                        bCompletedOnce = true;
                                        ret = true;
                                    }

                                    if (bCompletedOnce == true)
                                    {
                                        // 全モニタ操作を完了した場合、スケジュール実行回数が１回の場合、ここで該当スケジュールを削除して終了。
                                        if (sche.m_bOnce == true)
                                        {
                                            // The once-only schedule is removed from the shared
                                            // list and the file rewritten. A save failure stops
                                            // the loop with ret already true.
                                            Content.m_inst.m_scheData.m_scheList.RemoveAt(nSche);
                                            nSche--;

                                            if (Content.m_inst.m_scheData.saveFile() == false)
                                            {
                                                break;
                                            }
                                            ret = true;
                                        }
                                        // The loop stops after the first matching schedule, as it
                                        // does in doSche.
                                        break;
                                    }
                                }
                                else
                                {
                                    // 何もしないで終了
                                    ret = true;
                                }
                            }
                            else
                            {
                                // 何もしないで終了
                                ret = true;
                            }
                        }
                        else
                        {
                            // 何もしないで終了
                            ret = true;
                        }
                    }
                }
            }
            // The method returns false only when loading fails or the file holds no schedules;
            // every other path sets ret to true.
            return ret;
        }
    }
}
