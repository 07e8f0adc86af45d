using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;
using Xunit;

namespace BelvoTix.Tests
{
    /// <summary>BelvoTix's start and settings, joined to the service through the service manager's stand-in.</summary>
    public class SettingsTests
    {
        private static string servicesDir { get { return Environment.GetEnvironmentVariable("SERVICEHOST_DIR"); } }

        /// <summary>A running service host (this process) that nothing has commanded yet.</summary>
        private static void runningService()
        {
            // The .pid names this live test process, so Status reads Running, and the "true"
            // command line is never run. TakeCommands discards any commands left over from earlier
            // tests.
            ServiceController.Register("ZenreLia", Process.GetCurrentProcess().Id, "true");
            ServiceController.TakeCommands("ZenreLia");
        }

        private static void handler(Ui ui, MainForm main, string strHandler)
        {
            MethodInfo method = typeof(MainForm).GetMethod(strHandler, BindingFlags.Instance | BindingFlags.NonPublic);
            // The handler gets a null sender, and returning None only fits Open's
            // Func<DialogResult>. BeginInvoke keeps the modal dialog the handler shows from
            // blocking the test.
            ui.Open(() => { method.Invoke(main, new object[] { null, EventArgs.Empty }); return DialogResult.None; });
        }

        [Fact]
        public void ConnectionSettingsAreSavedAndTheServiceIsTold()
        {
            File.Copy(Path.Combine(Ui.RepoData, "Config.xml"), Ui.Dir + "Config.xml", true);
            runningService();
            using (Ui ui = new Ui())
            {
                MainForm main = ui.Run(() => new MainForm());
                handler(ui, main, "netConfButton_Click");
                Form dialog = ui.WaitForm(f => f is NetConfForm);
                // The host text comes from the Config.xml copied from the repository data.
                Assert.Equal("console", ui.Run(() => Ui.Find<TextBox>(dialog, "svrHostTextBox").Text));
                // a loopback address is refused as ConfData refuses it
                ui.Do(() => Ui.Find<TextBox>(dialog, "svrHostTextBox").Text = "127.0.0.1");
                ui.Click(dialog, "okButton");
                Form message = ui.WaitForm(f => f.Text == Properties.Resources.strMsgTitleErr);
                ui.Do(() => message.Close());
                ui.Do(() =>
                {
                    Ui.Find<TextBox>(dialog, "svrHostTextBox").Text = "127.0.0.2";
                    Ui.Find<TextBox>(dialog, "svrPortTextBox").Text = "3710";
                });
                ui.Click(dialog, "okButton");
                // TakeCommands deletes every file it reads, so each poll consumes what has
                // arrived, and the wait ends on the first poll that contains 128.
                ui.WaitUntil(() => ServiceController.TakeCommands("ZenreLia").Contains(128));
            }
            ConfData confData = new ConfData();
            Assert.True(confData.loadFile());
            Assert.Equal("127.0.0.2", confData.m_svrIp.ToString());
            // An address was typed rather than a host name, so the host flag is expected off; the
            // client port, untouched by the dialog, stays 3701.
            Assert.False(confData.m_bUseHost);
            Assert.Equal(3710, confData.m_nSvrPort);
            Assert.Equal(3701, confData.m_nCltPort);
        }

        [Fact]
        public void MouseSettingIsSavedAndTheServiceIsToldOnOrOff()
        {
            File.Copy(Path.Combine(Ui.RepoData, "Config.xml"), Ui.Dir + "Config.xml", true);
            runningService();
            using (Ui ui = new Ui())
            {
                MainForm main = ui.Run(() => new MainForm());
                // On then off, so each value is both sent (129 for on, 130 for off) and saved; the
                // bool prints as "True" or "False" in the element checked below.
                foreach (bool bOn in new[] { true, false })
                {
                    handler(ui, main, "mouseConfButton_Click");
                    Form dialog = ui.WaitForm(f => f is MouseConfForm);
                    ui.Do(() => Ui.Find<CheckBox>(dialog, "mousePwrOnCheckBox").Checked = bOn);
                    ui.Click(dialog, "okButton");
                    ui.WaitUntil(() => ServiceController.TakeCommands("ZenreLia").Contains(bOn ? 129 : 130));
                    Assert.Contains("<MouseMove>" + bOn + "</MouseMove>", File.ReadAllText(Ui.Dir + "Config.xml"));
                }
            }
        }

        [Fact]
        public void StartRestoresMissingFilesAndStartsAStoppedService()
        {
            foreach (string strFile in new[] { "Config", "Schedule", "Operation" })
            {
                // Only bk/<name>.bk copies remain, so any live file found later was restored by
                // MainForm.
                File.Copy(Path.Combine(Ui.RepoData, strFile + ".xml"), Ui.Dir + "bk/" + strFile + ".bk", true);
                File.Delete(Ui.Dir + strFile + ".xml");
            }
            File.Copy(Path.Combine(Ui.RepoData, "log/Log.xml"), Ui.Dir + "bk/Log.bk", true);
            File.Delete(Ui.Dir + "log/Log.xml");
            // a stopped service, which the host started once with this command line
            Directory.CreateDirectory(servicesDir);
            string strPidFile = Path.Combine(servicesDir, "ZenreLia.pid");
            // C# turns the escaped text into \$\$, so the inner shell writes its own pid and then
            // execs sleep. The pid file therefore names the sleeping process, which Status counts
            // as Running for up to 60 seconds.
            File.WriteAllText(Path.Combine(servicesDir, "ZenreLia.start"), "sh -c \"echo \\$\\$ > " + strPidFile + "; exec sleep 60\"");
            File.Delete(strPidFile);
            Assert.Equal(ServiceControllerStatus.Stopped, new ServiceController("ZenreLia").Status);
            using (Ui ui = new Ui())
            {
                MainForm main = ui.Run(() => { MainForm form = new MainForm(); form.Show(); return form; });
                Assert.Equal(ServiceControllerStatus.Running, new ServiceController("ZenreLia").Status);
                Assert.True(File.Exists(Ui.Dir + "Config.xml") && File.Exists(Ui.Dir + "Schedule.xml") && File.Exists(Ui.Dir + "Operation.xml") && File.Exists(Ui.Dir + "log/Log.xml"));

                // the version, from the title bar's menu item
                ContextMenuStrip menu = (ContextMenuStrip)typeof(MainForm).GetField("mainContextMenuStrip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                // The private context menu's first item opens the AboutBox, whose title is checked
                // next.
                ui.Open(() => { menu.Items[0].PerformClick(); return DialogResult.None; });
                Form about = ui.WaitForm(f => f is AboutBox);
                Assert.Contains("BelvoTix", ui.Run(() => about.Text));
                ui.Do(() => ((Button)about.AcceptButton).PerformClick());
                // Posted without waiting, so anything closeButton opens cannot block the test
                // before Dispose ends the UI thread.
                ui.Open(() => { Ui.Find<Button>(main, "closeButton").PerformClick(); return DialogResult.None; });
            }
            // Trim drops the newline echo wrote; killing the sleep keeps it from outliving the
            // test.
            Process.GetProcessById(int.Parse(File.ReadAllText(strPidFile).Trim())).Kill();
        }
    }
}
