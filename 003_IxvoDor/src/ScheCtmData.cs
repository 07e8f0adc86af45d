/*
 * Keeps one PC's Admin-authored schedules in two forms: ScheCtm objects carrying display labels,
 * and flat space-joined strings used for comparison. loadScheCtmData and loadScheStrList read rows
 * filtered by PC ID and the Admin author, each capped at the configured maximum. saveScheCtmData
 * deletes that PC's rows, then reinserts the ScheCtm list, working out the next run time for
 * one-shot entries. isSameScheStrList and copyScheStrList compare the string list with a caller's
 * list or copy it into one. The three database methods share one lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using IxvoDor.Properties;

namespace IxvoDor
{
   public class ScheCtmData
   {
      #region メンバ
      /// <summary>
      /// スケジュール情報リスト
      /// </summary>
      private List<ScheCtm> scheCtmList;
      /// <summary>
      /// Filled by loadScheCtmData and written back by saveScheCtmData; both stop at
      /// m_nScheduleMaxNum entries.
      /// </summary>
      public List<ScheCtm> m_scheCtmList
      {
         get { return scheCtmList; }
         set { scheCtmList = value; }
      }

      /// <summary>
      /// スケジュール情報のリスト文字列リスト
      /// </summary>
      private List<string> scheCtmStrList;
      /// <summary>
      /// One string per schedule row in table order, filled by loadScheStrList and read by
      /// isSameScheStrList and copyScheStrList.
      /// </summary>
      public List<string> m_scheCtmStrList
      {
         get { return scheCtmStrList; }
         set { scheCtmStrList = value; }
      }

      #endregion

      /// <summary>
      /// 排他制御用のオブジェクト
      /// クラスのすべてのメンバで使用
      /// </summary>
      private object lockObject = new object();

      #region 公開メンバ関数（public）
      /// <summary>
      /// コンストラクタ
      /// </summary>
      public ScheCtmData()
      {
         init();
      }

      #region 初期化

      /// <summary>
      /// コンストラクタで行う初期化
      /// </summary>
      private void init()
      {
         m_scheCtmList = new List<ScheCtm>();
         m_scheCtmStrList = new List<string>();
      }


      #endregion //初期化

      /// <summary>
      /// スケジュール情報ファイルよりスケジュールデータを取得し、表示用配列に登録する。
      /// 
      /// ※実行中 on Scheduleタイマーご利用不可
      /// </summary>
      /// <param name="strPcId">PC-ID</param>
      /// <returns>true:成功、false:失敗</returns>
      public bool loadScheCtmData(string strPcId)
      {
         // Clearing and refilling run under the shared lock, so this method, saveScheCtmData and
         // loadScheStrList cannot interleave on one instance.
         lock (lockObject)
         {
            bool bRet = false;

            // リスト初期化
            m_scheCtmList.Clear();

            // DBより追加対象のスケジュール情報を取得
            Dictionary<string, string> condValues = new Dictionary<string, string>();
            // Rows from authors other than Admin never enter the list.
            condValues.Add("PcId", strPcId);
            condValues.Add("AuthorId", LibSche.Auther.Admin.ToString());
            List<Dictionary<string, string>> selectValuesList = new List<Dictionary<string, string>>();
            // If the select fails, false is returned and the list is left cleared and empty.
            if (LibDb.execSelectFromScheTbl(condValues, ref selectValuesList))
            {
               // 追加対象のスケジュール情報の数分、表示用のスケジュール情報のリストへ登録
               int nCnt = 0;
               foreach (Dictionary<string, string> selectValues in selectValuesList)
               {
                  // Rows past m_nScheduleMaxNum are ignored; with a maximum of 0 nothing is added,
                  // yet true is still returned.
                  if (nCnt >= Content.m_inst.m_confData.m_nScheduleMaxNum) break;

                  // スケジュール情報作成
                  ScheCtm scheCtm = new ScheCtm();

                  // 曜日
                  string strDay = selectValues["Day"];
                  // The indexer throws if a row lacks a key, here or below. If the day string
                  // cannot be converted, m_strDay and m_strDayCtm are not assigned; the Everyday
                  // seed is never stored.
                  LibSche.Day day = LibSche.Day.Everyday;
                  if (LibSche.convDayStr2Enum(strDay, ref day))
                  {
                     scheCtm.m_strDay = day.ToString();

                     string strDayCtm = string.Empty;
                     if (LibSche.convDayEnum2StrCtm(day, ref strDayCtm))
                     {
                        scheCtm.m_strDayCtm = strDayCtm;
                     }
                  }

                  // 時
                  scheCtm.m_strHour = selectValues["Hour"];

                  // 分
                  scheCtm.m_strMinute = selectValues["Minute"];

                  // 設定者ID
                  scheCtm.m_strAuthorId = selectValues["AuthorId"];
                  // Author and once-flag labels are set only on exact, case-sensitive matches such
                  // as "Admin" or "True"; any other stored text leaves the label unset.
                  if (scheCtm.m_strAuthorId == LibSche.Auther.Admin.ToString())
                  {
                     scheCtm.m_strAuthorIdCtm = Resources.strAuthorAdmin;
                  }
                  else if (scheCtm.m_strAuthorId == LibSche.Auther.User.ToString())
                  {
                     scheCtm.m_strAuthorIdCtm = Resources.strAuthorUser;
                  }

                  // 単発フラグ
                  scheCtm.m_strOnceFlag = selectValues["OnceFlag"];
                  if (scheCtm.m_strOnceFlag == true.ToString())
                  {
                     scheCtm.m_strOnceFlagCtm = Resources.strOn;
                  }
                  else if (scheCtm.m_strOnceFlag == false.ToString())
                  {
                     scheCtm.m_strOnceFlagCtm = Resources.strOff;
                  }

                  // 電源値
                  scheCtm.m_strPwrValue = selectValues["PwrValue"];
                  // A value may carry a second token after one space: "1 5" keeps "1" and shows
                  // On. A value that splits into more than two parts leaves strPwrValue empty and
                  // gets no label, and an empty value is stored without a label.
                  if (scheCtm.m_strPwrValue != string.Empty)
                  {
                     string strPwrValue = string.Empty;
                     if (scheCtm.m_strPwrValue.Contains(" "))
                     {
                        string[] vs = scheCtm.m_strPwrValue.Split(' ');
                        if (vs.Length == 2)
                        {
                           strPwrValue = vs[0];
                        }
                     }
                     else
                     {
                        strPwrValue = scheCtm.m_strPwrValue;
                     }

                     if (strPwrValue == "0")
                     {
                        scheCtm.m_strPwrValueCtm = Resources.strOff;
                     }
                     else if (strPwrValue == "1")
                     {
                        scheCtm.m_strPwrValueCtm = Resources.strOn;
                     }
                  }

                  // 表示用のスケジュール情報リストに追加
                  m_scheCtmList.Add(scheCtm);

                  nCnt++;
               }
               bRet = true;
            }

            return bRet;
         }
      }

      /// <summary>
      /// 表示用配列のスケジュールデータをDBへ保存する。
      /// 
      /// ※実行中 on Scheduleタイマーご利用不可
      /// </summary>
      /// <param name="strPcId">PC-ID</param>
      /// <returns></returns>
      public bool saveScheCtmData(string strPcId)
      {
         // The delete runs first. If it fails, nothing is inserted and false is returned. An empty
         // list after a successful delete returns true and leaves the PC with no schedules.
         lock (lockObject)
         {
            bool bRet = false;

            // スケジュール情報テーブル削除
            Dictionary<string, string> condValues = new Dictionary<string, string>();
            condValues.Add("PcId", strPcId);
            if (LibDb.execDeleteMonScheTbl(condValues))
            {
               if (m_scheCtmList.Count > 0)
               {
                  // スケジュール情報テーブル追加
                  bRet = true;
                  int nCnt = 0;
                  foreach (ScheCtm scheCtm in m_scheCtmList)
                  {
                     if (nCnt >= Content.m_inst.m_confData.m_nScheduleMaxNum) break;

                     // 次回日時を算出する
                     string strNextDateTimeValue = string.Empty;
                     // Recurring schedules get an empty NextDateTime. One-shot ones get
                     // "yyyy-MM-dd HH:mm:00" built from the found date plus the stored hour and
                     // minute.
                     if (scheCtm.m_strOnceFlag == true.ToString())   // スケジュール情報に単発フラグ[On]が記録されている場合
                     {
                        string strDayValue = scheCtm.m_strDay.ToString();

                        DateTime targetCalcDt = DateTime.Now;
                        // Walks up to seven days from now, comparing each day's en-US three-letter
                        // abbreviation with m_strDay. A match on a later day stops the walk; a
                        // match today stops it only if the time is still ahead. E.g. "Wed" on a
                        // Monday matches at t=2. "Mon" at 10:00 Monday with 09:30 passes today,
                        // and the loop ends on next Monday.
                        for (int t = 0; t < 7; t++)
                        {
                           if (targetCalcDt.ToString("ddd", new CultureInfo("en-US")) == strDayValue)
                           {
                              if (t != 0) break;

                              // 対象日の場合

                              // 時分にて処理対象日時より未来であれば対象日を処理対象日とする
                              string strTime = scheCtm.m_strHour + scheCtm.m_strMinute; ;
                              string fmt = "HHmm";
                              // Hour and minute must be two-digit strings, as "09" and "30" give
                              // "0930", or ParseExact throws; only pDt's time of day is used.
                              DateTime pDt = DateTime.ParseExact(strTime, fmt, null);

                              if (targetCalcDt.TimeOfDay < pDt.TimeOfDay) break;
                           }

                           // 処理対象日時を設定日より、1日ずつ進める
                           targetCalcDt = targetCalcDt.AddDays(1);
                        }

                        // 時分と00秒でフォーマットする
                        strNextDateTimeValue = targetCalcDt.ToString("yyyy-MM-dd") + " " + scheCtm.m_strHour + ":" + scheCtm.m_strMinute + ":00";
                     }

                     // スケジュール情報追加
                     Dictionary<string, string> insertValues = new Dictionary<string, string>();
                     insertValues.Add("PcId", strPcId);
                     // Day is written as m_strDay, which loadScheCtmData sets from the converted
                     // enum name rather than the raw row text.
                     insertValues.Add("Day", scheCtm.m_strDay);
                     insertValues.Add("Hour", scheCtm.m_strHour);
                     insertValues.Add("Minute", scheCtm.m_strMinute);
                     insertValues.Add("AuthorId", scheCtm.m_strAuthorId);
                     insertValues.Add("OnceFlag", scheCtm.m_strOnceFlag);
                     insertValues.Add("NextDateTime", strNextDateTimeValue);
                     insertValues.Add("PwrValue", scheCtm.m_strPwrValue);
                     // Any failed insert makes the save fail, since the old rows are already gone.
                     if (!LibDb.execInsertIntoScheTbl(insertValues))
                     {
                        // Inserting continues for the remaining entries after a failure.
                        bRet = false;
                     }

                     nCnt++;
                  }
               }
               else
               {
                  bRet = true;
               }
            }

            return bRet;
         }
      }

      /// <summary>
      /// 表示用配列のスケジュールリスト文字列を取得する。
      /// </summary>
      /// <param name="strPcId">PC-ID</param>
      /// <returns></returns>
      public bool loadScheStrList(string strPcId)
      {
         lock (lockObject)
         {
            bool bRet = false;

            // リスト初期化
            m_scheCtmStrList.Clear();

            // DBより追加対象のスケジュール情報を取得
            Dictionary<string, string> condValues = new Dictionary<string, string>();
            condValues.Add("PcId", strPcId);
            // Same filter and maximum as loadScheCtmData, but rows are kept as raw text.
            condValues.Add("AuthorId", LibSche.Auther.Admin.ToString());
            List<Dictionary<string, string>> selectValuesList = new List<Dictionary<string, string>>();
            if (LibDb.execSelectFromScheTbl(condValues, ref selectValuesList))
            {
               // 追加対象のスケジュール情報の数分、表示用のスケジュール情報のリストへ登録
               int nCnt = 0;
               foreach (Dictionary<string, string> selectValues in selectValuesList)
               {
                  if (nCnt >= Content.m_inst.m_confData.m_nScheduleMaxNum) break;

                  // 表示用のスケジュール情報リストに追加
                  string strValue = selectValues["Day"] + " " + selectValues["Hour"] + " " + selectValues["Minute"] + " " +
                     selectValues["AuthorId"] + " " + selectValues["OnceFlag"] + " " + selectValues["PwrValue"];
                  // Each entry is the six raw fields, Day, Hour, Minute, AuthorId, OnceFlag and
                  // PwrValue, joined by single spaces; a PwrValue that contains a space adds a
                  // token.
                  m_scheCtmStrList.Add(strValue);

                  nCnt++;
               }
               bRet = true;
            }

            return bRet;
         }
      }

      /// <summary>
      /// スケジュール情報が一致するかを確認する
      /// </summary>
      /// <param name="scheStrList">表示用のスケジュール情報</param>
      /// <returns>true:一致、false:不一致</returns>
      public bool isSameScheStrList(List<string> scheStrList)
      {
         bool bSame = false;

         // 双方のスケジュール情報のリストの要素数が一致
         if (scheStrList.Count == m_scheCtmStrList.Count)
         {
            int nCnt = 0;
            for (nCnt = 0; nCnt < scheStrList.Count; nCnt++)
            {
               if (scheStrList[nCnt] != m_scheCtmStrList[nCnt]) break;
            }
            // nCnt reaches Count only if no pair differed in order, so the same strings in another
            // order do not match, while two empty lists do.
            if (scheStrList.Count == nCnt)
            {
               bSame = true;
            }
         }

         return bSame;
      }

      /// <summary>
      /// スケジュール情報のリストの內容を指定の配列へコピーします
      /// </summary>
      /// <param name="scheStrList">表示用の内容をコピーするスケジュール情報リスト</param>
      /// <returns></returns>
      public bool copyScheStrList(ref List<string> scheStrList)
      {
         bool bRet = false;

         int nCnt = 0;
         // Appends to the caller's list rather than replacing it, so existing entries stay.
         for (nCnt = 0; nCnt < m_scheCtmStrList.Count; nCnt++)
         {
            scheStrList.Add(m_scheCtmStrList[nCnt]);
         }

         // リストの要素数分、処理が完了した場合
         if (scheStrList.Count == nCnt)
         {
            bRet = true;
         }

         return bRet;
      }

      #endregion  //公開メンバ関数（public）
   }
}
