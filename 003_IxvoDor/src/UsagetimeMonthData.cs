/*
 * Holds one month's usage record as strings and integers. Read-only properties parse the start
 * time, last time and brightness strings into numbers on every read. The DateTime constructor
 * builds a fresh record for the month of the given day, with both times set to "0", a day count of
 * 1, and an empty ID and brightness.
 */
using System;

namespace IxvoDor
{
  public class UsagetimeMonthData
  {
    //*** メンバ変数 ***
    string strMonID;
    string strMonth;
    string strStartTime;
    string strLastTime;
    int nCountDay;
    string strLastDay;
    int nWorkingTime;
    string strBri;

    //*** プロパティ ***
    public string m_strMonID
    {
        get {return strMonID;}
        set {strMonID = value;}
    }
    public string m_strMonth
    {
        get { return strMonth; }
        set { strMonth = value; }
    }
    public string m_strStartTime
    {
        get { return strStartTime; }
        set { strStartTime = value; }
    }
    public int m_nStartTime
    {
        get
        {
            int nStartTime = int.MinValue;

            // Only the text before the first space is parsed, so "830 x" gives 830, while empty or
            // non-numeric text gives int.MinValue as the not-parsed marker; a string that was
            // never set throws here.
            string[] asTime = strStartTime.Split(' ');
            if (!int.TryParse(asTime[0], out nStartTime))
            {
                nStartTime = int.MinValue;
            }

            return nStartTime;
        }
    }
    public string m_strLastTime
    {
        get { return strLastTime; }
        set { strLastTime = value; }
    }

    public int m_nLastTime
    {
        get
        {
            int nLastTime = int.MinValue;

            string[] asTime = strLastTime.Split(' ');
            // This uses the same first-token parse as m_nStartTime.
            if (!int.TryParse(asTime[0], out nLastTime))
            {
                nLastTime = int.MinValue;
            }

            return nLastTime;
        }
    }
    public int m_nCountDay
    {
        get { return nCountDay; }
        set { nCountDay = value; }
    }
    public string m_sLastDay
    {
        get { return strLastDay; }
        set { strLastDay = value; }
    }
    public int m_nWorkingTime
    {
        get { return nWorkingTime; }
        set { nWorkingTime = value; }
    }
    public string m_strBri
    {
        get { return strBri; }
        set { strBri = value; }
    }
    public double m_dBri
    {
        get
        {
            double dBri = double.NaN;

            // Brightness must be exactly two space-separated integers, numerator then denominator,
            // so "3 4" gives 0.75; any other shape or a zero denominator leaves NaN.
            string[] asBri = strBri.Split(' ');
            int nNumerator, nDenominator;
            if ((asBri.Length == 2) && int.TryParse(asBri[0], out nNumerator) && int.TryParse(asBri[1], out nDenominator))
            {
                if (nDenominator != 0)
                {
                    dBri = (double)(nNumerator) / (double)(nDenominator);
                }
            }


            return dBri;
        }
    }

    //*** コンストラクタ ***
    public UsagetimeMonthData()
    {

    }
    public UsagetimeMonthData(DateTime dt)
    {
      m_strMonID = string.Empty;
      m_strMonth = dt.ToString("yyyy-MM");
      m_strStartTime = "0";
      m_strLastTime = "0";
      // The given day counts as the first day of use in the month.
      m_nCountDay = 1;
      m_sLastDay = dt.ToString("yyyy-MM-dd");
      m_nWorkingTime = 0;
      m_strBri = string.Empty;
    }
  }
}
