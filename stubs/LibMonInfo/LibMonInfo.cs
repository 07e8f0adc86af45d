// Stand-in for the monitor maker's own monitor-information library, which can't be had here.
// It holds only the members that Mon.isEvsatorMon calls, and knows no monitor of that maker:
// EncFindMonitors finds none, so isEvsatorMon answers false.
namespace ZenreLia
{
    public static class LibMonInfo
    {
        public enum ENC_FM_FLG { ENC_FM_EIZOONLY = 1 }

        public enum ENC_GMI_FLG { ENC_GMI_INDEX = 1 }

        public struct ENCMONINFO
        {
            public string DeviceName;
            public string Serial;
            public string Product;
        }

        private const int EM_SUCCESS = 0;
        private const int EM_E_INVALIDARG = -1;

        public static bool EmSUCCEEDED(int nResult)
        {
            return nResult >= 0;
        }

        public static int EncFindMonitors(ref int nMonNum, ENC_FM_FLG flg)
        {
            nMonNum = 0;
            return EM_SUCCESS;
        }

        public static int EncGetMonitorInfo(int nIndex, ref ENCMONINFO info, ENC_GMI_FLG flg)
        {
            // There is no monitor at any index.
            return EM_E_INVALIDARG;
        }
    }
}
