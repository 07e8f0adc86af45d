/*
 * Drives RegiScheForm through the Ui helper, which clicks buttons asynchronously and waits for the
 * forms they open. Each test starts from a Config.xml copied from the repository data and a
 * Schedule.xml written into the shared data folder. The first test checks that an Admin schedule
 * cannot be modified or deleted. It then adds, refuses, modifies and deletes user schedules,
 * saves, and inspects the saved file. The second test rewrites Schedule.xml as overwritten while
 * the editor is open, and expects the editor to end with Retry.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BelvoTix.Tests
{
    public class ScheduleEditorTests
    {
        /// <summary>
        /// One weekly Monday 08:30 schedule with author Admin and one operation; the tests later
        /// select it by the time text "08:30".
        /// </summary>
        private const string ADMIN_MON_0830 = "<Schedule><Day>Mon</Day><Hour>08</Hour><Minute>30</Minute><Author>Admin</Author><OneTime>False</OneTime>"
            + "<OperationList><Operation><Id>0020 E2</Id><Value>1</Value></Operation></OperationList></Schedule>";

        private static void writeSchedules(string strSchedules, bool bOverwritten)
        {
            // The bool is concatenated as "True" or "False", and each call replaces the whole
            // file.
            File.WriteAllText(Ui.Dir + "Schedule.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><ScheduleData><ScheduleList>" + strSchedules
                + "</ScheduleList><Network><OverWriteSchedule>" + bOverwritten + "</OverWriteSchedule></Network></ScheduleData>");
        }

        private static void select(Ui ui, Form form, string strTime)
        {
            ui.Do(() =>
            {
                ListView list = Ui.Find<ListView>(form, "scheListView");
                list.SelectedItems.Clear();
                foreach (ListViewItem item in list.Items)
                {
                    // Every row that has any subitem equal to strTime is selected, and no row if
                    // none matches; the earlier Clear keeps a previous selection from staying.
                    if (item.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(s => s.Text == strTime))
                    {
                        item.Selected = true;
                    }
                }
            });
        }

        /// <summary>Fills the schedule dialog that the button opened and presses OK.</summary>
        private static Form newSchedule(Ui ui, Form regi, string strButton, string strDay, int nHour, int nMinute, bool bOn, bool bCloses = true)
        {
            // Click posts through BeginInvoke, so the modal NewScheForm this opens does not block
            // the test thread, and WaitForm then finds it.
            ui.Click(regi, strButton);
            Form dialog = ui.WaitForm(f => f is NewScheForm);
            ui.Do(() =>
            {
                Ui.Find<ComboBox>(dialog, "dayComboBox").SelectedItem = strDay;
                Ui.Find<NumericUpDown>(dialog, "hourNumericUpDown").Value = nHour;
                Ui.Find<NumericUpDown>(dialog, "minuteNumericUpDown").Value = nMinute;
                Ui.Find<RadioButton>(dialog, bOn ? "pwrOnRadioButton" : "pwrOffRadioButton").Checked = true;
            });
            ui.Click(dialog, "okButton");
            // Pass false when OK is expected to be refused; the still-open dialog is returned so
            // the caller can cancel it.
            if (bCloses)
            {
                ui.WaitUntil(() => !dialog.Visible);
            }
            return dialog;
        }

        [Fact]
        public void UserSchedulesAreEditedAndSavedAndTheAdministratorsStayLocked()
        {
            File.Copy(Path.Combine(Ui.RepoData, "Config.xml"), Ui.Dir + "Config.xml", true);
            writeSchedules(ADMIN_MON_0830, false);
            using (Ui ui = new Ui())
            {
                System.IAsyncResult opened = ui.Open(() => new RegiScheForm().ShowDialog());
                Form regi = ui.WaitForm(f => f is RegiScheForm);

                select(ui, regi, "08:30");
                // The OR is false only when both buttons are disabled, so either button being
                // enabled fails the test.
                Assert.False(ui.Run(() => Ui.Find<Button>(regi, "modScheButton").Enabled || Ui.Find<Button>(regi, "delScheButton").Enabled));

                newSchedule(ui, regi, "newScheButton", Properties.Resources.strDayFri, 18, 30, false);
                newSchedule(ui, regi, "newScheButton", Properties.Resources.strDaySat, 7, 0, true);
                // the same time on an overlapping day is refused, and the dialog stays open
                Form clash = newSchedule(ui, regi, "newScheButton", Properties.Resources.strDayEveryday, 7, 0, true, false);
                // The error box is found by its title; closing it leaves the refused NewScheForm
                // open, which the next assert checks.
                Form message = ui.WaitForm(f => f.Text == Properties.Resources.strMsgTitleErr);
                ui.Do(() => message.Close());
                Assert.True(ui.Run(() => clash.Visible));
                ui.Click(clash, "cclButton");
                ui.WaitUntil(() => !clash.Visible);

                select(ui, regi, "07:00");
                newSchedule(ui, regi, "modScheButton", Properties.Resources.strDaySat, 7, 15, true);
                select(ui, regi, "18:30");
                ui.Click(regi, "delScheButton");
                // The delete click is asynchronous, so the count is polled. The list then holds
                // the Admin Monday 08:30 row and Saturday, now 07:15, after Friday 18:30 is
                // removed: 2 rows.
                ui.WaitUntil(() => Ui.Find<ListView>(regi, "scheListView").Items.Count == 2);
                Assert.Equal(2, ui.Run(() => Ui.Find<ListView>(regi, "scheListView").Items.Count));
                ui.Click(regi, "setButton");
                // EndInvoke blocks until ShowDialog, begun by Open, returns.
                Assert.Equal(DialogResult.OK, ui.Result(opened));
            }

            // The saved file must keep the Admin Monday schedule and the Saturday one with minute
            // 15, and must no longer contain the deleted Friday one.
            string strSaved = File.ReadAllText(Ui.Dir + "Schedule.xml");
            Assert.Contains("<Day>Mon</Day>", strSaved);
            Assert.Contains("<Author>Admin</Author>", strSaved);
            Assert.Contains("<Day>Sat</Day>", strSaved);
            Assert.Contains("<Minute>15</Minute>", strSaved);
            Assert.DoesNotContain("<Day>Fri</Day>", strSaved);
        }

        [Fact]
        public void SchedulesOverwrittenByTheConsoleWhileTheEditorIsOpenLeadToRetry()
        {
            File.Copy(Path.Combine(Ui.RepoData, "Config.xml"), Ui.Dir + "Config.xml", true);
            writeSchedules(ADMIN_MON_0830, false);
            using (Ui ui = new Ui())
            {
                System.IAsyncResult opened = ui.Open(() => new RegiScheForm().ShowDialog());
                Form regi = ui.WaitForm(f => f is RegiScheForm);
                // the service stores the console's schedules meanwhile
                writeSchedules(ADMIN_MON_0830, true);
                // Only this click follows the overwrite, and the test expects ShowDialog to return
                // Retry after it.
                ui.Click(regi, "newScheButton");
                Assert.Equal(DialogResult.Retry, ui.Result(opened));
            }
        }
    }
}
