/*
 * Checks that ListViewItemComparer in Day mode, ascending on column 0, orders the day texts from
 * the resources by LibSche's day order, and the assembly attribute below turns off parallel runs
 * for every test class here, which all write the same data folder.
 */
using System.Windows.Forms;
using BelvoTix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelvoTix.Tests
{
    public class ScheduleListSortTests
    {
        // The schedule list sorts its day column by LibSche.Day through the display texts.
        [Fact]
        public void DayColumnSortsByTheDayOrderOfLibSche()
        {
            ListViewItemComparer comparer = new ListViewItemComparer(0, SortOrder.Ascending, ListViewItemComparer.ComparerMode.Day);
            ListViewItem monday = new ListViewItem(Properties.Resources.strDayMon);
            ListViewItem saturday = new ListViewItem(Properties.Resources.strDaySat);
            ListViewItem everyday = new ListViewItem(Properties.Resources.strDayEveryday);

            Assert.True(comparer.Compare(saturday, monday) < 0);
            Assert.True(comparer.Compare(everyday, monday) > 0);
            // A text that matches no day compares equal to a real day instead of throwing.
            Assert.Equal(0, comparer.Compare(new ListViewItem("no such day"), monday));
        }
    }
}
