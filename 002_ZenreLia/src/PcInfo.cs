/*
 * A serializable snapshot of a PC's monitors: a count, the monitor list and a power-off flag. The
 * constructor supplies an empty list, so HasDdcciExSupportMonitor is false on a fresh object.
 * m_unMonNum is stored on its own and is not derived from m_monList.Count.
 */
using System;
using System.Collections.Generic;

namespace ZenreLia
{
    /// <summary>
    /// PCのモニタ情報（モニタ操作プロセスの検索結果としてファイルで受け渡す）
    /// </summary>
    [Serializable]
    public class PcInfo
    {
        private uint unMonNum;
        public uint m_unMonNum { get { return unMonNum; } set { unMonNum = value; } }

        private List<Mon> monList;
        public List<Mon> m_monList { get { return monList; } set { monList = value; } }

        private bool bPwrOffbyApl;
        public bool m_bPwrOffbyApl { get { return bPwrOffbyApl; } set { bPwrOffbyApl = value; } }

        /// <summary>
        /// DDC/CI拡張コマンド対応モニタが1台でもあるか
        /// </summary>
        public bool HasDdcciExSupportMonitor
        {
            get { return m_monList.Exists(mon => mon.m_bDdcciExSup); }
        }

        public PcInfo()
        {
            init();
        }

        private void init()
        {
            m_unMonNum = 0;
            m_monList = new List<Mon>();
            m_bPwrOffbyApl = false;
        }
    }
}
