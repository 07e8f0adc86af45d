/*
 * Holds one operation's key-to-value strings in a dictionary that the constructor creates empty,
 * so the property starts non-null until a caller assigns another dictionary, or null, through the
 * setter.
 */
using System.Collections.Generic;

namespace ZenreLia
{
    /// <summary>テレメッセージ操作クラスです。</summary>
    public class TeleMsgOpe
    {
        /// <summary>テレメッセージ操作区別と値辞書</summary>
        private Dictionary<string, string> opeValueDic;
        /// <summary>テレメッセージ操作区別と値辞書</summary>
        public Dictionary<string, string> m_opeValueDic
        {
            get { return opeValueDic; }
            set { opeValueDic = value; }
        }

        /// <summary>コンストラクタ</summary>
        public TeleMsgOpe()
        {
            init();
        }

        /// <summary>初期化する</summary>
        private void init()
        {
            m_opeValueDic = new Dictionary<string, string>();
        }
    }
}
