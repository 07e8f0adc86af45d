/*
 * Groups data for one message: a string key/value dictionary, a list of system log lines, and
 * lists of TeleMsgMon, TeleMsgSche and TeleMsgOpe objects. The constructor creates all five empty,
 * so callers can add without null checks unless a setter assigns null.
 */
using System.Collections.Generic;

namespace IxvoDor
{
   class TeleMsgPc
   {
      private Dictionary<string, string> pcValueDic;
      private List<string> sysLogList;
      private List<TeleMsgMon> teleMsgMonList;
      private List<TeleMsgSche> teleMsgScheList;
      private List<TeleMsgOpe> teleMsgOpeList;

      public Dictionary<string, string> m_pcValueDic
      {
         get { return pcValueDic; }
         set { pcValueDic = value; }
      }

      public List<string> m_sysLogList
      {
         get { return sysLogList; }
         set { sysLogList = value; }
      }

      public List<TeleMsgMon> m_teleMsgMonList
      {
         get { return teleMsgMonList; }
         set { teleMsgMonList = value; }
      }

      public List<TeleMsgSche> m_teleMsgScheList
      {
         get { return teleMsgScheList; }
         set { teleMsgScheList = value; }
      }

      public List<TeleMsgOpe> m_teleMsgOpeList
      {
         get { return teleMsgOpeList; }
         set { teleMsgOpeList = value; }
      }

      public TeleMsgPc()
      {
         init();
      }

      /// <summary>
      /// Each property setter replaces the collection outright; code still holding the previous
      /// instance keeps seeing the old one.
      /// </summary>
      private void init()
      {
         m_pcValueDic = new Dictionary<string, string>();
         m_sysLogList = new List<string>();
         m_teleMsgMonList = new List<TeleMsgMon>();
         m_teleMsgScheList = new List<TeleMsgSche>();
         m_teleMsgOpeList = new List<TeleMsgOpe>();
      }
   }
}
