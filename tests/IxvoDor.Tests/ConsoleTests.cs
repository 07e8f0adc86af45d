/*
 * Runs end-to-end tests against the single shared console: reports are sent over TCP as pc1, then
 * the monitor view is polled until the expected row appears, and forms run on the UI thread
 * through OnUi. The fixture and its database last for the whole collection, so monitor state
 * carries over between tests; several tests first call report(1000, 80) to restore a known
 * brightness, then checkMonitor to pick the monitor that a ProgressForm operation acts on.
 * Operations are answered, or left unanswered, by a FakeClient, and a timer clicks OK when an
 * operation ends without answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace IxvoDor.Tests
{
    [Collection("console")]
    public class ConsoleTests
    {
        /// <summary>
        /// Placeholder {0} fills the "0000 C0" value and {1} the "0000 10" value, each followed by
        /// its maximum; string.Format(MON1, 1000, 80) gives "VALUE||1000 65535" and "VALUE||80
        /// 100", and the row's BriValue then reads "80 100".
        /// </summary>
        private const string MON1 = "MODELNAME||MX241||SERIALNO||24A00001X||MONRESULT||True||MANUFACTUREID||ACR||STDDDCSUPFLG||True||EXTDDCSUPFLG||True||"
            + "OPEID||0000 C0||VALUE||{0} 65535||OPEID||0020 E2||VALUE||1 1||OPEID||00E0 E2||VALUE||0 1||OPEID||0000 10||VALUE||{1} 100||OPEID||00E0 E9||VALUE||0 1||";
        /// <summary>
        /// The second monitor carries identity and flags only, with EXTDDCSUPFLG False and no
        /// operation fields.
        /// </summary>
        private const string MON2 = "MODELNAME||ST190||SERIALNO||ST7700042||MONRESULT||True||MANUFACTUREID||ACR||STDDDCSUPFLG||True||EXTDDCSUPFLG||False||";

        private readonly ConsoleFixture fixture;

        public ConsoleTests(ConsoleFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>pc1 reports itself and its two monitors, as the client does at its start.</summary>
        private static void report(int nUsage, int nBri)
        {
            ConsoleFixture.SendToConsole(ConsoleFixture.ClientMsg("TRI_UPDATE_MONINFO_FROM_CLT", null, string.Format(MON1, nUsage, nBri) + MON2));
            // Waits up to 20 seconds for any row with this brightness; it shows the report was
            // stored only if the brightness differs from what is already stored, so repeating
            // report(1000, 80) may pass at once.
            Assert.True(ConsoleFixture.WaitUntil(() => ConsoleFixture.ListRows().Any(r => r["BriValue"] == nBri + " 100"), 20));
        }

        [Fact]
        public void ConsoleStartsOnAFreshDataFolder()
        {
            // The fixture wrote only the two bk files, so Config.xml and main.sqlite must have
            // been created by the console at start.
            Assert.True(fixture.Form.m_bInit);
            Assert.True(File.Exists(ConsoleFixture.Dir + "Config.xml"));
            Assert.True(File.Exists(ConsoleFixture.Dir + "main.sqlite"));
            // the window opened from the tray hides when it is closed; the program goes on
            Assert.False(fixture.OnUi(() =>
            {
                fixture.Form.Show();
                fixture.Form.Close();
                // The result is false only when, after Close, the form is both hidden and not
                // disposed.
                return fixture.Form.Visible || fixture.Form.IsDisposed;
            }));
        }

        [Fact]
        public void EveryFormGivesEachControlItsText()
        {
            Type[] types = { typeof(MainForm), typeof(NewScheForm), typeof(ColumnListForm), typeof(NetConfForm), typeof(OpeEcoForm),
                typeof(OpePwrForm), typeof(OpePcPwrForm), typeof(PwrRdctForm), typeof(RegiScheForm) };
            List<string> missing = fixture.OnUi(() =>
            {
                List<string> list = new List<string>();
                foreach (Type type in types)
                {
                    Form form = type == typeof(MainForm) ? fixture.Form
                        : type == typeof(NewScheForm) ? new NewScheForm(NewScheForm.FormId.New) : (Form)Activator.CreateInstance(type);
                    // A form is listed when its title is empty or its client area is narrower than
                    // 100 pixels.
                    if (string.IsNullOrEmpty(form.Text) || form.ClientSize.Width < 100) list.Add(type.Name);
                    check(form, form, list);
                    // The main form is kept, since the fixture still uses it.
                    if (form != fixture.Form) form.Dispose();
                }
                return list;
            });
            Assert.Empty(missing);
        }

        private static void check(Form form, Control parent, List<string> missing)
        {
            // Recurses through every nested control; buttons, check boxes, radio buttons, labels
            // and group boxes must have text.
            foreach (Control c in parent.Controls)
            {
                bool bText = c is ButtonBase || c is Label || c is GroupBox;
                Rectangle(form, c, missing, bText);
                if (c is ListView)
                {
                    foreach (ColumnHeader col in ((ListView)c).Columns)
                    {
                        // Columns of width 0 may stay without a header text; any visible column
                        // needs one.
                        if (col.Width > 0 && string.IsNullOrEmpty(col.Text)) missing.Add(form.Name + "." + c.Name + " column");
                    }
                }
                check(form, c, missing);
            }
        }

        private static void Rectangle(Form form, Control c, List<string> missing, bool bText)
        {
            // A control is listed when it has no size or reaches past its parent's client area;
            // e.g. Left 50 and Width 80 in a parent 120 wide give Right 130 > 120.
            if ((bText && string.IsNullOrEmpty(c.Text)) || c.Width <= 0 || c.Height <= 0 || c.Right > c.Parent.ClientSize.Width || c.Bottom > c.Parent.ClientSize.Height)
            {
                missing.Add(form.Name + "." + c.Name);
            }
        }

        [Fact]
        public void ClientReportIsStoredAndListedAndSearched()
        {
            report(1000, 80);
            List<Dictionary<string, string>> rows = ConsoleFixture.ListRows();
            // Single fails if a model appears twice, so each monitor must have exactly one row.
            Dictionary<string, string> mon1 = rows.Single(r => r["ModelName"] == "MX241");
            Assert.Equal(ConsoleFixture.PcIp, mon1["IpAds"]);
            Assert.Equal("pc1", mon1["PcName"]);
            Assert.Equal("WORKGROUP", mon1["DomainName"]);
            Assert.Equal("1", mon1["PcState"]);
            Assert.Equal("1000 65535", mon1["UsageTimeValue"]);
            Assert.Equal("True", mon1["ExtDDCSupFlg"]);
            // Both monitors of one report share a PcId.
            Assert.Equal(mon1["PcId"], rows.Single(r => r["ModelName"] == "ST190")["PcId"]);

            // the search of the main list: domain, location and keywords
            List<Dictionary<string, string>> found = new List<Dictionary<string, string>>();
            // Only ST190 is found although "pc1" matches both monitors, so every keyword must
            // match, matching takes part of a value, and letter case is ignored ("st19" finds
            // ST190).
            Assert.True(LibDb.execSelectFromMonInfoView(new Dictionary<string, string> { { "DomainName", "WORKGROUP" } }, new List<string> { "st19", "pc1" }, ref found));
            Assert.Equal(new[] { "ST190" }, found.Select(r => r["ModelName"]).ToArray());
            List<string> domains = new List<string>();
            Assert.True(LibDb.execSelectDomainEtcFromMonInfoView("DomainName", ref domains));
            Assert.Contains("WORKGROUP", domains);

            // deleted monitors leave the list
            Assert.True(LibDb.execUpdateMonTbl(new Dictionary<string, string> { { "MonId", mon1["MonId"] } }, new Dictionary<string, string> { { "DelFlg", "True" } }));
            Assert.DoesNotContain(ConsoleFixture.ListRows(), r => r["ModelName"] == "MX241");
            // Reporting again with brightness 81 brings MX241 back into the view for the later
            // tests.
            report(1000, 81);
        }

        [Fact]
        public void ReportThatArrivesInTwoPartsIsStored()
        {
            // The message is split at character 40 and its two parts arrive a second apart, so the
            // console must join them into one message.
            ConsoleFixture.SendToConsole(ConsoleFixture.ClientMsg("TRI_UPDATE_MONINFO_FROM_CLT", null, string.Format(MON1, 1000, 83) + MON2), 40);
            Assert.True(ConsoleFixture.WaitUntil(() => ConsoleFixture.ListRows().Any(r => r["BriValue"] == "83 100"), 20));
        }

        [Fact]
        public void BrightnessWithoutMaximumIsListedAsStored()
        {
            // Removing " 100" leaves the brightness without a maximum, stored and listed as "40".
            ConsoleFixture.SendToConsole(ConsoleFixture.ClientMsg("TRI_UPDATE_MONINFO_FROM_CLT", null, string.Format(MON1, 1000, 40).Replace("40 100", "40") + MON2));
            Assert.True(ConsoleFixture.WaitUntil(() => ConsoleFixture.ListRows().Any(r => r["BriValue"] == "40"), 20));
            checkMonitor("MX241");
            // The searched list is read after checkMonitor has reloaded it; the value shown is
            // "40%".
            Assert.Equal("40%", Content.m_inst.m_monAllData.m_monAllSearchedList.Single(m => m.m_strModelName == "MX241").m_strBriValueCtm);
        }

        [Fact]
        public void UsageTimeMonthsAreStoredForThePowerReductionReport()
        {
            // Usage time rises from 2000 to 2010 within one month, while brightness goes from 50
            // to 60.
            report(2000, 50);
            report(2010, 60);
            string strMonId = ConsoleFixture.ListRows().Single(r => r["ModelName"] == "MX241")["MonId"];
            string strMonth = DateTime.Now.ToString("yyyy-MM");
            List<UsagetimeMonthData> months = new List<UsagetimeMonthData>();
            // the month is stored after the monitor's row
            Assert.True(ConsoleFixture.WaitUntil(() =>
            {
                months.Clear();
                // The month row is written after the monitor's row, so it is polled until the
                // later report, with last time 2010, is in it.
                return LibDb.execSelectFromUsageTimeTbl(new List<string> { strMonId }, strMonth, strMonth, ref months) && months.Count == 1 && months[0].m_nLastTime == 2010;
            }, 20));
            UsagetimeMonthData month = Assert.Single(months);
            // Earlier tests in the same month reported usage time 1000, so the month's start may
            // lie below 2000.
            Assert.True(month.m_nStartTime <= 2000);
            Assert.Equal(2010, month.m_nLastTime);
            // 0.6 is the last brightness, 60 of maximum 100; working time 10 is 2010 minus 2000.
            Assert.Equal(0.6, month.m_dBri, 3);
            Assert.Equal(10, month.m_nWorkingTime);
            string strMin, strMax;
            Assert.True(LibDb.execSelectPeriodFromUsageTimeTbl(new List<string> { strMonId }, out strMin, out strMax));
            Assert.Equal(strMonth, strMax);
        }

        [Fact]
        public void SchedulesAreSavedAndLoadedForAPc()
        {
            ScheCtmData data = new ScheCtmData();
            // One recurring weekday entry at 08:30 and one one-off Saturday entry at 19:05, both
            // saved for PcId "77".
            foreach (string[] s in new[] { new[] { "Mon_Fri", "08", "30", "1", "False" }, new[] { "Sat", "19", "05", "0", "True" } })
            {
                ScheCtm sche = new ScheCtm();
                sche.m_strDay = s[0];
                sche.m_strHour = s[1];
                sche.m_strMinute = s[2];
                sche.m_strAuthorId = "Admin";
                sche.m_strPwrValue = s[3];
                sche.m_strOnceFlag = s[4];
                data.m_scheCtmList.Add(sche);
            }
            Assert.True(data.saveScheCtmData("77"));
            ScheCtmData read = new ScheCtmData();
            Assert.True(read.loadScheCtmData("77"));
            Assert.Equal(new[] { "Mon_Fri 08:30", "Sat 19:05" }, read.m_scheCtmList.Select(s => s.m_strDay + " " + s.m_strHour + ":" + s.m_strMinute).ToArray());
            // The stored author id "Admin" is read back with its display text from the resources.
            Assert.Equal(Properties.Resources.strAuthorAdmin, read.m_scheCtmList[0].m_strAuthorIdCtm);
            // only the one-off entry gets its next date and time
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            Assert.True(LibDb.execSelectFromScheTbl(new Dictionary<string, string> { { "PcId", "77" } }, ref rows));
            // The recurring entry has an empty NextDateTime; the one-off entry's is a future time
            // ending in 19:05:00.
            Assert.Equal("", rows[0]["NextDateTime"]);
            Assert.EndsWith(" 19:05:00", rows[1]["NextDateTime"]);
            Assert.True(DateTime.Parse(rows[1]["NextDateTime"]) > DateTime.Now);
        }

        /// <summary>The list loaded as the main window loads it, with the monitor of the model checked.</summary>
        private void checkMonitor(string strModel)
        {
            // Runs the main window's private list loading by reflection on the UI thread so
            // m_monAllSearchedList holds the current rows, then only monitors of the given model
            // are checked.
            fixture.OnUi(() => typeof(MainForm).GetMethod("loadMonListView", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fixture.Form, null));
            foreach (MonAll monAll in Content.m_inst.m_monAllData.m_monAllSearchedList)
            {
                monAll.m_bChecked = monAll.m_strModelName == strModel;
            }
        }

        [Fact]
        public void PowerOperationReachesTheClientAndItsAnswerIsStored()
        {
            report(1000, 80);
            checkMonitor("MX241");
            string strRequest = null;
            using (new Listening(ConsoleFixture.FakeClient(req =>
            {
                strRequest = req.m_strTeleMsg;
                // The answer echoes the request's DateTime and the value the request asked for.
                return ConsoleFixture.ClientMsg("ANS_OPE_MON_FROM_CLT", req.m_msgValueDic["DateTime"],
                    "MODELNAME||MX241||SERIALNO||24A00001X||MONRESULT||True||OPEID||0020 E2||VALUE||" + req.m_teleMsgPc.m_teleMsgMonList[0].m_teleMsgOpeList[0].m_opeValueDic["Value"] + "||");
            })))
            {
                // ShowDialog blocks until the operation ends; OK means the answer was received.
                Assert.Equal(DialogResult.OK, fixture.OnUi(() => new ProgressForm(ProgressId.OpePwr, 0).ShowDialog()));
            }
            Assert.Contains("MSGID||REQ_OPE_MON_FROM_SVR||", strRequest);
            Assert.Contains("FROMIPADS||" + ConsoleFixture.ConsoleIp + "||", strRequest);
            // The request carries the value "0 1" for operation "0020 E2"; the row then stores it
            // as PwrValue, and LatestLog joins the operation and success texts.
            Assert.Contains("MODELNAME||MX241||SERIALNO||24A00001X||OPEID||0020 E2||VALUE||0 1||", strRequest);
            Dictionary<string, string> row = ConsoleFixture.ListRows().Single(r => r["ModelName"] == "MX241");
            Assert.Equal("0 1", row["PwrValue"]);
            Assert.Equal(Properties.Resources.strOpePwr + "-" + Properties.Resources.strSuccess, row["LatestLog"]);
        }

        /// <summary>Clicks OK of the ProgressForm once it is enabled, as the user ends an operation that timed out.</summary>
        private System.Threading.Timer clickOkOnceEnabled()
        {
            // Fires after one second and then every second on a pool thread; Invoke still runs on
            // the UI thread during the modal dialog's loop, and OpenForms is copied first because
            // a click can close the form.
            return new System.Threading.Timer(state => fixture.OnUi(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (f is ProgressForm && f.Controls["okButton"].Enabled) ((Button)f.Controls["okButton"]).PerformClick();
                }
                return 0;
            }), null, 1000, 1000);
        }

        [Fact]
        public void PcWhoseAddressBeginsWithTheConsolesIsReached()
        {
            // e.g. 127.0.0.20 beside the console's 127.0.0.2
            string strPcIp = ConsoleFixture.ConsoleIp + "0";
            // The report and the FakeClient both use this address, so the console must tell it
            // apart from its own address.
            ConsoleFixture.SendToConsole(ConsoleFixture.ClientMsg("TRI_UPDATE_MONINFO_FROM_CLT", null, string.Format(MON1, 1000, 82) + MON2, strPcIp));
            Assert.True(ConsoleFixture.WaitUntil(() => ConsoleFixture.ListRows().Any(r => r["IpAds"] == strPcIp), 20));
            checkMonitor("MX241");
            // If no answer arrives, the timer clicks OK once the button is enabled and the test
            // can go on.
            System.Threading.Timer click = clickOkOnceEnabled();
            try
            {
                using (new Listening(ConsoleFixture.FakeClient(req => ConsoleFixture.ClientMsg("ANS_OPE_MON_FROM_CLT", req.m_msgValueDic["DateTime"],
                    "MODELNAME||MX241||SERIALNO||24A00001X||MONRESULT||True||OPEID||0020 E2||VALUE||0 1||", strPcIp), strPcIp)))
                {
                    Assert.Equal(DialogResult.OK, fixture.OnUi(() => new ProgressForm(ProgressId.OpePwr, 0).ShowDialog()));
                }
            }
            finally
            {
                click.Dispose();
                // Reports again from pc1's own address so later tests find MX241 there with
                // brightness 80.
                report(1000, 80);
            }
        }

        [Fact]
        public void OperationThatNobodyAnswersEndsInTimeout()
        {
            report(1000, 80);
            checkMonitor("MX241");
            string strLog = ConsoleFixture.ListRows().Single(r => r["ModelName"] == "MX241")["LatestLog"];
            // A null answer means the request is read but never answered.
            using (new Listening(ConsoleFixture.FakeClient(req => null)))
            {
                System.Threading.Timer click = clickOkOnceEnabled();
                DateTime start = DateTime.Now;
                // Cancel comes only after the operation times out, which takes at least 30
                // seconds.
                Assert.Equal(DialogResult.Cancel, fixture.OnUi(() => new ProgressForm(ProgressId.OpeKeylock, 1).ShowDialog()));
                click.Dispose();
                Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(30));
            }
            // A timed-out operation leaves LatestLog unchanged.
            Assert.Equal(strLog, ConsoleFixture.ListRows().Single(r => r["ModelName"] == "MX241")["LatestLog"]);
        }

        [Fact]
        public void ManagementInformationIsStoredAndShown()
        {
            report(1000, 80);
            checkMonitor("ST190");
            DialogResult result = fixture.OnUi(() =>
            {
                RegiManageInfoForm form = new RegiManageInfoForm();
                // ShowDialog blocks the UI thread, so the fields are filled and OK clicked from
                // the Shown event.
                form.Shown += (s, e) =>
                {
                    form.Controls["placeTextBox"].Text = "Room 2";
                    form.Controls["assetTextBox"].Text = "A-0042";
                    ((Button)form.Controls["okButton"]).PerformClick();
                };
                return form.ShowDialog();
            });
            Assert.Equal(DialogResult.OK, result);
            Dictionary<string, string> row = ConsoleFixture.ListRows().Single(r => r["ModelName"] == "ST190");
            // Place and asset are stored on the ST190 row, and the place shows up among the
            // distinct PlaceValue values.
            Assert.Equal("Room 2", row["PlaceValue"]);
            Assert.Equal("A-0042", row["AssetValue"]);
            List<string> places = new List<string>();
            Assert.True(LibDb.execSelectDomainEtcFromMonInfoView("PlaceValue", ref places));
            Assert.Contains("Room 2", places);
        }

        /// <summary>
        /// Stopping the listener in Dispose ends FakeClient's thread and frees the address and port
        /// for the next test.
        /// </summary>
        private sealed class Listening : IDisposable
        {
            private readonly System.Net.Sockets.TcpListener listener;
            public Listening(System.Net.Sockets.TcpListener listener) { this.listener = listener; }
            public void Dispose() { listener.Stop(); }
        }
    }
}
