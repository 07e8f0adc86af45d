/*
 * Turns a monitor's usage-time string into one of several resource texts that say how long remains
 * until the suggested replacement point. The remaining days are the warranty figure minus the
 * usage, divided by the daily usage figure and rounded up. That day count is then sorted into
 * bands: over time, under one month, and at least one month, three months, six months, one year or
 * three years, with a month counted as 30 days.
 */
using System;

using IxvoDor.Properties;

namespace IxvoDor
{
    /// <summary>推奨交換時期までの残り時間のクラスです。</summary>
    static class RemainingTime
    {
        /// <summary>保証期限</summary>
        private const int warrantyPeriod = 30000;

        /// <summary>１日当たりの使用時間</summary>
        private const int usageTimeForOneDay = 12;

        /// <summary>長さ文字列の取得</summary>
        /// <param name="strUsageTime">使用時間</param>
        /// <param name="strRemainingTime">長さ文字列</param>
        /// <returns>処理結果</returns>
        public static bool GetMonitorRemainingTime(string strUsageTime, ref string strRemainingTime)
        {
            bool bResult = false;
            int nUsageTime = 0;

            // 使用時間が取れた場合
            if (int.TryParse(strUsageTime, out nUsageTime))
            {
                // A negative usage skips every branch, so the method returns false and leaves
                // strRemainingTime as the caller passed it.
                if (nUsageTime >= 0)
                {
                    // 残存時間の日数算出
                    int nRemainingDay = (int)Math.Ceiling((double)(warrantyPeriod - nUsageTime) / (double)usageTimeForOneDay);
                    // １ヶ月
                    int oneMonth = 30;

                    // The lower end of each band is inclusive: exactly 30 days (usage 29640) falls
                    // in the one-month-or-more band, not under one month.
                    if (nRemainingDay <= 0)
                    {
                        // 推奨交換時期を超えた
                        strRemainingTime = Resources.strRTimeOver;
                    }

                    else if (nRemainingDay > 0 && nRemainingDay < oneMonth)
                    {
                        // １ヶ月以内
                        strRemainingTime = Resources.strRTimeUnder1Month;
                    }

                    else if (nRemainingDay >= oneMonth && nRemainingDay < oneMonth * 3)
                    {
                        // １ヶ月以上
                        strRemainingTime = Resources.strRTimeOver1Month;
                    }

                    else if (nRemainingDay >= oneMonth * 3 && nRemainingDay < oneMonth * 6)
                    {
                        // ３ヶ月以上
                        strRemainingTime = Resources.strRTimeOver3Month;
                    }

                    else if (nRemainingDay >= oneMonth * 6 && nRemainingDay < oneMonth * 12)
                    {
                        // ６ヶ月以上
                        strRemainingTime = Resources.strRTimeOver6Month;
                    }

                    else if (nRemainingDay >= oneMonth * 12 && nRemainingDay < oneMonth * 36)
                    {
                        // １年以上
                        strRemainingTime = Resources.strRTimeOver1Year;
                    }

                    else if (nRemainingDay >= oneMonth * 36)
                    {
                        // ３年以上
                        strRemainingTime = Resources.strRTimeOver3Years;
                    }

                    else
                    {
                        // サポート対象外
                        strRemainingTime = Resources.strUnSupported;
                    }

                    // True for every non-negative usage, the over-time case included.
                    bResult = true;
                }
            }
            else
            {
                // サポート対象外
                strRemainingTime = Resources.strUnSupported;
            }
            // False for text that does not parse, which also receives the unsupported text, and
            // for negative numbers.
            return bResult;
        }
    }
}
