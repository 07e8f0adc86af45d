using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace BelvoTix.Tests
{
    /// <summary>
    /// A UI thread with its message loop, on which a test opens BelvoTix's dialogs as MainForm
    /// does, and acts on the dialogs they open in turn (as a user would, one step at a time).
    /// </summary>
    public sealed class Ui : IDisposable
    {
        private readonly Thread thread;
        private Control invoker;

        public Ui()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                invoker = new Control();
                IntPtr handle = invoker.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
        }

        public T Run<T>(Func<T> func)
        {
            return (T)invoker.Invoke(func);
        }

        public void Do(Action action)
        {
            invoker.Invoke(action);
        }

        /// <summary>Opens a dialog on the UI thread without waiting for it to close.</summary>
        public IAsyncResult Open(Func<DialogResult> show)
        {
            return invoker.BeginInvoke(show);
        }

        public DialogResult Result(IAsyncResult opened)
        {
            return (DialogResult)invoker.EndInvoke(opened);
        }

        /// <summary>The topmost open form that matches, once it is shown.</summary>
        public Form WaitForm(Func<Form, bool> match, int nSeconds = 20)
        {
            DateTime limit = DateTime.Now.AddSeconds(nSeconds);
            while (DateTime.Now < limit)
            {
                Form form = Run(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f)));
                if (form != null)
                {
                    return form;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("no such form is open");
        }

        public static T Find<T>(Form form, string strName) where T : Control
        {
            return (T)form.Controls.Find(strName, true).Single();
        }

        /// <summary>Waits until the condition, read on the UI thread, holds.</summary>
        public void WaitUntil(Func<bool> cond, int nSeconds = 20)
        {
            DateTime limit = DateTime.Now.AddSeconds(nSeconds);
            while (!Run(cond))
            {
                if (DateTime.Now > limit)
                {
                    throw new TimeoutException("the condition did not come true");
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>Clicks a button without waiting for what it opens to close.</summary>
        public void Click(Form form, string strName)
        {
            invoker.BeginInvoke((Action)(() => Find<Button>(form, strName).PerformClick()));
        }

        public void Dispose()
        {
            Do(() => Application.ExitThread());
            thread.Join(5000);
        }

        /// <summary>The data folder the client's programs share.</summary>
        public static string Dir
        {
            get
            {
                string strDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/"
                    + Properties.Resources.strCompanyName + "/" + Properties.Resources.strAplName + "/";
                Directory.CreateDirectory(strDir + "bk");
                Directory.CreateDirectory(strDir + "log");
                return strDir;
            }
        }

        public static string RepoData
        {
            get
            {
                string strDir = Path.GetDirectoryName(typeof(Ui).Assembly.Location);
                while (!Directory.Exists(Path.Combine(strDir, "002_ZenreLia")))
                {
                    strDir = Path.GetDirectoryName(strDir.TrimEnd('/'));
                }
                return Path.Combine(strDir, "002_ZenreLia", "data");
            }
        }
    }
}
