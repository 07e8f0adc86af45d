/*
 * Holds two lists of MonAll entries, exposed as m_monAllSearchedList and
 * m_monAllWithoutSearchList. The constructor creates both empty and the setters can swap in other
 * lists, so a reader sees null only if null is assigned.
 */
using System.Collections.Generic;

namespace IxvoDor
{
   class MonAllData
   {
      private List<MonAll> monAllSearchedList;
      private List<MonAll> monAllWithoutSearchList;

      public List<MonAll> m_monAllSearchedList
      {
         get { return monAllSearchedList; }
         set { monAllSearchedList = value; }
      }

      public List<MonAll> m_monAllWithoutSearchList
      {
         get { return monAllWithoutSearchList; }
         set { monAllWithoutSearchList = value; }
      }

      public MonAllData()
      {
         init();
      }

      private void init()
      {
         m_monAllSearchedList = new List<MonAll>();
         m_monAllWithoutSearchList = new List<MonAll>();
      }
   }
}
