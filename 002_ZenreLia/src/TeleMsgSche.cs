/*
 * Pairs a schedule's key-to-value strings with a list of TeleMsgOpe operations. The constructor
 * replaces the null field defaults with an empty dictionary and an empty list, so both properties
 * start non-null.
 */
using System.Collections.Generic;

namespace ZenreLia
{
    public class TeleMsgSche
    {
        Dictionary<string, string> scheValueDic = null;
        List<TeleMsgOpe> teleMsgOpeList = null;
        public Dictionary<string, string> m_scheValueDic
        {
            get { return scheValueDic; }
            set { scheValueDic = value; }
        }
        public List<TeleMsgOpe> m_teleMsgOpeList
        {
            get { return teleMsgOpeList; }
            set { teleMsgOpeList = value; }
        }
        public TeleMsgSche()
        {
            this.init();
        }
        private void init()
        {
            this.m_scheValueDic = new Dictionary<string, string>();
            this.m_teleMsgOpeList = new List<TeleMsgOpe>();
        }
    }
}
