/*
 * Sends one request per target PC for the operation chosen by ProgressId, or a wake-on-LAN packet
 * when powering PCs on, then polls shared transmission state until it completes, fails or times
 * out. On load it clears the shared TransData lists, groups the checked monitors by PC, queues a
 * TeleMsg for each PC and starts a 200 ms timer. Each tick reads the same TransData lists to
 * decide the result. With no control box, the form closes only through OK or automatically when
 * every exchange finishes, and it returns OK when any response arrived.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using IxvoDor.Properties;

namespace IxvoDor
{
   /// <summary>
   /// 要求電文をPC毎に作成して送信し、全ての応答を受信するか時間切れになるまで待つ画面
   /// </summary>
   public class ProgressForm : Form
   {
      /// <summary>応答待ちの基本時間（秒）。設定のTimeoutExtend（秒）だけ延長する</summary>
      private const int WAIT_SECONDS = 30;

      private Label msgLabel;
      private ProgressBar progressBar;
      private Button okButton;
      private Timer waitTimer;
      /// <summary>
      /// Deadline set at load; any tick after it ends the wait with a timeout.
      /// </summary>
      private DateTime dtLimit;
      /// <summary>
      /// Set when the wait ends; it decides whether OK closes the dialog with OK or Cancel.
      /// </summary>
      private bool bDone;

      /// <summary>処理ID</summary>
      public ProgressId m_progressId { get; private set; }
      /// <summary>設定値</summary>
      public int m_nValue { get; private set; }

      /// <summary>
      /// For operations that carry no value, m_nValue is 0.
      /// </summary>
      public ProgressForm(ProgressId progressId) : this(progressId, 0)
      {
      }

      public ProgressForm(ProgressId progressId, int nValue)
      {
         // Both properties are set before InitializeComponent because it reads m_progressId to
         // choose the title.
         m_progressId = progressId;
         m_nValue = nValue;
         InitializeComponent();
      }

      private void InitializeComponent()
      {
         this.msgLabel = new Label();
         this.progressBar = new ProgressBar();
         this.okButton = new Button();
         this.waitTimer = new Timer();
         this.SuspendLayout();
         this.msgLabel.Location = new System.Drawing.Point(12, 12);
         this.msgLabel.Size = new System.Drawing.Size(336, 40);
         this.msgLabel.Name = "msgLabel";
         this.progressBar.Location = new System.Drawing.Point(12, 56);
         this.progressBar.Size = new System.Drawing.Size(336, 20);
         this.progressBar.Style = ProgressBarStyle.Marquee;
         this.progressBar.Name = "progressBar";
         this.okButton.Location = new System.Drawing.Point(258, 86);
         this.okButton.Size = new System.Drawing.Size(90, 28);
         this.okButton.Text = "OK";
         this.okButton.Enabled = false;
         this.okButton.Name = "okButton";
         this.okButton.Click += new EventHandler(this.okButton_Click);
         this.waitTimer.Interval = 200;
         this.waitTimer.Tick += new EventHandler(this.waitTimer_Tick);
         this.ClientSize = new System.Drawing.Size(360, 126);
         this.Controls.Add(this.msgLabel);
         this.Controls.Add(this.progressBar);
         this.Controls.Add(this.okButton);
         this.FormBorderStyle = FormBorderStyle.FixedDialog;
         this.ControlBox = false;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.StartPosition = FormStartPosition.CenterParent;
         this.Name = "ProgressForm";
         this.Text = m_progressId == ProgressId.RefreshMonWithoutSearch ? Resources.strProcProgressFormTxt : Resources.strSetProgressFormTxt;
         this.Load += new EventHandler(this.ProgressForm_Load);
         this.ResumeLayout(false);
      }

      private void ProgressForm_Load(object sender, EventArgs e)
      {
         msgLabel.Text = Text + "...";
         TransData transData = Content.m_inst.m_pc.m_net.m_transData;
         // The lists are cleared before queuing so each tick counts only this request's exchanges.
         transData.m_sndAllTransBkList.Clear();
         transData.m_sndOkTransBkList.Clear();
         transData.m_sndNgTransBkList.Clear();
         transData.m_sndrcvNgTransBkList.Clear();
         transData.m_rcvTransBkList.Clear();
         // One timestamp, including milliseconds, is written into every message of this request.
         transData.m_strReqDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
         transData.m_bTimeOutOrComplete = false;

         // Powering PCs on (PC power with value 1) sends wake-on-LAN packets instead of queuing
         // messages.
         bool bWol = (m_progressId == ProgressId.OpePcPwr && m_nValue == 1);
         foreach (KeyValuePair<PcId, List<MonAll>> pc in getTargetPcList())
         {
            if (bWol)
            {
               sendMagicPacket(pc.Key);
            }
            else
            {
               Content.m_inst.m_pc.m_net.m_teleMsgData.m_sndTeleMsgQueue.Enqueue(
                  new KeyValuePair<PcId, TeleMsg>(pc.Key, createTeleMsg(pc.Key, pc.Value, transData.m_strReqDateTime)));
            }
         }
         transData.separateSnd();

         // The deadline is the 30-second base plus the configured extension, e.g. 30 + 15 = 45
         // seconds after load.
         dtLimit = DateTime.Now.AddSeconds(WAIT_SECONDS + Content.m_inst.m_confData.m_nTimeoutExtend);
         waitTimer.Start();
      }

      /// <summary>
      /// 対象のモニタ（検索結果でチェックされているもの）をPC毎にまとめる
      /// </summary>
      private List<KeyValuePair<PcId, List<MonAll>>> getTargetPcList()
      {
         List<KeyValuePair<PcId, List<MonAll>>> pcList = new List<KeyValuePair<PcId, List<MonAll>>>();
         // The list is replaced with only the targeted monitors, so afterwards it holds exactly
         // what this request addresses.
         Content.m_inst.m_monAllData.m_monAllWithoutSearchList = new List<MonAll>();
         foreach (MonAll monAll in Content.m_inst.m_monAllData.m_monAllSearchedList)
         {
            // Unchecked monitors and those with an empty model name or serial number are skipped.
            if (!monAll.m_bChecked || monAll.m_strModelName == string.Empty || monAll.m_strSerialNo == string.Empty)
            {
               continue;
            }
            Content.m_inst.m_monAllData.m_monAllWithoutSearchList.Add(monAll);
            KeyValuePair<PcId, List<MonAll>> pc = pcList.Find(p => p.Key.m_strPcId == monAll.m_strPcId);
            // Find returns a default pair with a null Key when no group exists for this PcId yet.
            // The pair is a struct copy, but Key and Value are references, so the additions below
            // change the group stored in pcList.
            if (pc.Key == null)
            {
               PcId pcId = new PcId();
               pcId.m_strPcId = monAll.m_strPcId;
               pcId.m_strIpAds = monAll.m_strIpAds;
               pcId.m_strPcName = monAll.m_strPcName;
               pc = new KeyValuePair<PcId, List<MonAll>>(pcId, new List<MonAll>());
               pcList.Add(pc);
            }
            // Each monitor is recorded both as a MonId on the PC key and as its MonAll in the
            // group list.
            MonId monId = new MonId();
            monId.m_strMonId = monAll.m_strMonId;
            monId.m_strModelName = monAll.m_strModelName;
            monId.m_strSerialNo = monAll.m_strSerialNo;
            pc.Key.m_monIdList.Add(monId);
            pc.Value.Add(monAll);
         }
         return pcList;
      }

      /// <summary>
      /// PC宛の要求電文を作成する
      /// </summary>
      private TeleMsg createTeleMsg(PcId pcId, List<MonAll> monList, string strDateTime)
      {
         TeleMsg teleMsg = new TeleMsg();
         teleMsg.m_msgValueDic["DateTime"] = strDateTime;
         teleMsg.m_msgValueDic["ToIpAds"] = pcId.m_strIpAds;
         teleMsg.m_msgValueDic["ToPcName"] = pcId.m_strPcName;
         teleMsg.m_teleMsgPc.m_pcValueDic["FromIpAds"] = Content.m_inst.m_pc.m_net.m_ipAds.ToString();
         teleMsg.m_teleMsgPc.m_pcValueDic["FromPcName"] = Content.m_inst.m_pc.m_net.m_strPcName;

         string strOpeId = string.Empty;
         switch (m_progressId)
         {
            case ProgressId.RefreshMonWithoutSearch:
               teleMsg.m_msgId = TeleMsg.MsgId.REQ_UPDATE_WITHOUT_SEARCH_MONINFO_FROM_SVR;
               break;
            case ProgressId.RegiSche:
               teleMsg.m_msgId = TeleMsg.MsgId.REQ_REGIST_MONSCHE_FROM_SVR;
               // Every schedule in the current list goes to every target PC. Each is sent with the
               // same OpeId as the power operation and a Value made of the schedule's power value
               // followed by a maximum of 1.
               foreach (ScheCtm scheCtm in Content.m_inst.m_scheCtmData.m_scheCtmList)
               {
                  TeleMsgSche teleMsgSche = new TeleMsgSche();
                  teleMsgSche.m_scheValueDic["Day"] = scheCtm.m_strDay;
                  teleMsgSche.m_scheValueDic["Hour"] = scheCtm.m_strHour;
                  teleMsgSche.m_scheValueDic["Minute"] = scheCtm.m_strMinute;
                  teleMsgSche.m_scheValueDic["AuthorId"] = scheCtm.m_strAuthorId;
                  teleMsgSche.m_scheValueDic["OnceFlag"] = scheCtm.m_strOnceFlag;
                  TeleMsgOpe teleMsgOpe = new TeleMsgOpe();
                  teleMsgOpe.m_opeValueDic["OpeId"] = "0020 E2";
                  teleMsgOpe.m_opeValueDic["Value"] = scheCtm.m_strPwrValue + " 1";
                  teleMsgSche.m_teleMsgOpeList.Add(teleMsgOpe);
                  teleMsg.m_teleMsgPc.m_teleMsgScheList.Add(teleMsgSche);
               }
               break;
            case ProgressId.OpePcPwr:
               teleMsg.m_msgId = TeleMsg.MsgId.REQ_POWEROFF_PC_FROM_SVR;
               break;
            default:
               teleMsg.m_msgId = TeleMsg.MsgId.REQ_OPE_MON_FROM_SVR;
               // Any id other than power, eco and brightness gets the key lock operation.
               strOpeId = (m_progressId == ProgressId.OpePwr) ? "0020 E2"
                  : (m_progressId == ProgressId.OpeEco) ? "00E0 E2"
                  : (m_progressId == ProgressId.OpeBri) ? "0000 10" : "00E0 E9";
               break;
         }

         foreach (MonAll monAll in monList)
         {
            TeleMsgMon teleMsgMon = new TeleMsgMon();
            teleMsgMon.m_monValueDic["ModelName"] = monAll.m_strModelName;
            teleMsgMon.m_monValueDic["SerialNo"] = monAll.m_strSerialNo;
            if (strOpeId != string.Empty)
            {
               TeleMsgOpe teleMsgOpe = new TeleMsgOpe();
               teleMsgOpe.m_opeValueDic["OpeId"] = strOpeId;
               teleMsgOpe.m_opeValueDic["Value"] = getValue(monAll);
               teleMsgMon.m_teleMsgOpeList.Add(teleMsgOpe);
            }
            teleMsg.m_teleMsgPc.m_teleMsgMonList.Add(teleMsgMon);
         }
         return teleMsg;
      }

      /// <summary>
      /// 操作値「値 最大値」。明るさは百分率をモニタの最大値に換算する
      /// </summary>
      private string getValue(MonAll monAll)
      {
         string strMax = (m_progressId == ProgressId.OpePwr) ? monAll.m_strPwrMaxValue
            : (m_progressId == ProgressId.OpeEco) ? monAll.m_strEcoMaxValue
            : (m_progressId == ProgressId.OpeBri) ? monAll.m_strBriMaxValue : monAll.m_strKeylockMaxValue;
         int nMax;
         // A missing, unparsable or non-positive maximum falls back to 100 for brightness and to 1
         // otherwise.
         if (!int.TryParse(strMax, out nMax) || nMax <= 0)
         {
            nMax = (m_progressId == ProgressId.OpeBri) ? 100 : 1;
         }
         // Brightness percent is scaled to the monitor's range, rounding half up: 50% of 255 gives
         // (12750 + 50) / 100 = 128, sent as "128 255". Other operations send the value unchanged,
         // e.g. "1 1".
         int nValue = (m_progressId == ProgressId.OpeBri) ? (m_nValue * nMax + 50) / 100 : m_nValue;
         return nValue.ToString() + " " + nMax.ToString();
      }

      /// <summary>
      /// PCの電源をONにする（MACアドレスはPC情報テーブルから）
      /// </summary>
      private void sendMagicPacket(PcId pcId)
      {
         Dictionary<string, string> condDic = new Dictionary<string, string>();
         condDic["PcId"] = pcId.m_strPcId;
         List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
         // The MAC address is read from PcTbl by PcId; if the query fails or finds no row, no
         // packet is sent.
         if (LibDb.execSelectFromPcTbl(condDic, ref rows) && rows.Count > 0)
         {
            try
            {
               WOL.SendMagicPacket(rows[0]["MacAds"]);
            }
            catch (Exception e)
            {
               // A send failure is logged, and the loop in ProgressForm_Load continues with the
               // next PC.
               SysLogger.LibLog.logger.Info(e.Message);
            }
         }
      }

      private void waitTimer_Tick(object sender, EventArgs e)
      {
         TransData transData = Content.m_inst.m_pc.m_net.m_transData;
         string strResult = null;
         // The checks run in order. An empty m_sndrcvNgTransBkList gives the completion message.
         // Otherwise, send failures at least as many as all sends give the network error.
         // Otherwise, passing dtLimit gives the timeout. If none applies, the tick returns and
         // waiting continues.
         if (transData.m_sndrcvNgTransBkList.Count == 0)
         {
            strResult = Resources.strCompProgress + "\n" + Resources.strReflect;
         }
         else if (transData.m_sndNgTransBkList.Count >= transData.m_sndAllTransBkList.Count)
         {
            strResult = Resources.strErrNet;
         }
         else if (DateTime.Now > dtLimit)
         {
            // The note about reflection is added only if at least one response was received.
            strResult = Resources.strTimeout + ((transData.m_rcvTransBkList.Count > 0) ? "\n" + Resources.strReflect : string.Empty);
         }
         if (strResult == null)
         {
            return;
         }
         waitTimer.Stop();
         // The shared state is marked finished before the result is shown.
         transData.m_bTimeOutOrComplete = true;
         // Success means at least one response or an empty m_sndrcvNgTransBkList; it sets both the
         // bar and the dialog result.
         bDone = (transData.m_rcvTransBkList.Count > 0) || (transData.m_sndrcvNgTransBkList.Count == 0);
         progressBar.Style = ProgressBarStyle.Continuous;
         progressBar.Value = bDone ? progressBar.Maximum : 0;
         msgLabel.Text = strResult;
         okButton.Enabled = true;
         if (transData.m_sndrcvNgTransBkList.Count == 0)
         {
            // 全て完了した場合はそのまま閉じる
            okButton_Click(okButton, EventArgs.Empty);
         }
      }

      private void okButton_Click(object sender, EventArgs e)
      {
         // Without success the dialog returns Cancel, so the calling operation form stays open.
         DialogResult = bDone ? DialogResult.OK : DialogResult.Cancel;
      }
   }
}
