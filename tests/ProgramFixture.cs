using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Selnotor.Tests
{
    /// <summary>
    /// Starts the program's main window as Program.Main does, on its own UI thread, on the sample files
    /// beside the test assembly (tests/run starts the runner from there). Message boxes that the program
    /// shows are recorded in Boxes and answered by BoxAnswer, so an error box fails a test instead of
    /// blocking it.
    /// </summary>
    public sealed class ProgramFixture : IDisposable
    {
        public frmMain Main;
        public readonly List<string> Boxes = new List<string>();
        // Picks the button to press from the box's text and its buttons' texts; default: "No" if offered, else the first.
        public Func<string, string[], int> BoxAnswer;
        readonly Thread ui;
        readonly System.Threading.Timer watchdog;

        public ProgramFixture()
        {
            var ready = new ManualResetEvent(false);
            Exception failed = null;
            ui = new Thread(() =>
            {
                try
                {
                    PdfSharp.Fonts.GlobalFontSettings.FontResolver = PdfSharp.Fonts.GlobalFontSettings.FontResolver ?? new PdfSharp.Snippets.Font.FailsafeFontResolver();
                    Application.EnableVisualStyles();
                    Main = GlobalClass.DlgMain = new frmMain();
                    Main.Shown += (s, e) => ready.Set();
                    Application.Run(Main);
                }
                catch (Exception e) { failed = e; ready.Set(); }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            watchdog = new System.Threading.Timer(_ => AnswerBoxes(), null, 300, 300);
            if (!ready.WaitOne(60000) || failed != null)
                throw new InvalidOperationException("The main window did not start", failed);
        }

        static readonly Type boxType = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);

        void AnswerBoxes()
        {
            try
            {
                if (Main == null || Main.IsDisposed) return;
                Main.BeginInvoke((Action)(() =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType() == boxType).ToList())
                    {
                        string text = f.Text + ": " + boxType.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                        Button[] buttons = ((Button[])boxType.GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).Where(b => b != null).ToArray();
                        lock (Boxes) Boxes.Add(text);
                        string[] names = buttons.Select(b => b.Text.Replace("&", "")).ToArray();
                        int pick = BoxAnswer != null ? BoxAnswer(text, names) : Math.Max(0, Array.IndexOf(names, "No"));
                        buttons[pick].PerformClick();
                    }
                }));
            }
            catch (Exception) { }
        }

        /// <summary>Runs f on the UI thread and returns its result.</summary>
        public T Ui<T>(Func<T> f)
        {
            IAsyncResult r = Main.BeginInvoke(f);
            if (!r.AsyncWaitHandle.WaitOne(60000)) throw new TimeoutException("UI call did not return");
            return (T)Main.EndInvoke(r);
        }

        public void Ui(Action a) { Ui<object>(() => { a(); return null; }); }

        /// <summary>Waits (UI thread free) until cond, checked on the UI thread, holds.</summary>
        public bool WaitFor(Func<bool> cond, int ms = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                if (Ui(cond)) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>
        /// Turns the quad scan off once a restart under way (new parameters, a run's next step) has built its tasks, as
        /// a stop in the middle of that build disposes them under it; then waits until it has stopped.
        /// </summary>
        public void QuadOff()
        {
            WaitFor(() => !GlobalClass.QuadScan.IsConnected || GlobalClass.QuadScan.IsScanning && !GlobalClass.QuadScan.HasNewPara);
            Ui(() => Main.SetQuad(false));
            WaitFor(() => !GlobalClass.QuadScan.IsScanning);
        }

        /// <summary>Every menu item under the given items, each before its own drop-down items.</summary>
        public static IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripMenuItem i in items.OfType<ToolStripMenuItem>())
            {
                yield return i;
                foreach (ToolStripMenuItem c in Items(i.DropDownItems)) yield return c;
            }
        }

        public static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();

        /// <summary>
        /// Starts a UI action that shows modal dialogs and answers each, in turn, with the first matching form;
        /// the action must end within endMs.
        /// </summary>
        public void RunModal(int endMs, Action start, params (Func<Form, bool> Is, Action<Form> Act)[] answers)
        {
            IAsyncResult r = Main.BeginInvoke(start);
            foreach (var a in answers)
            {
                Form f = null;
                Assert.True(WaitFor(() => (f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && a.Is(x))) != null, 10000));
                Ui(() => a.Act(f));
            }
            Assert.True(r.AsyncWaitHandle.WaitOne(endMs));
            Main.EndInvoke(r);
        }

        /// <summary>The boxes shown since the last call.</summary>
        public string[] TakeBoxes()
        {
            lock (Boxes) { string[] r = Boxes.ToArray(); Boxes.Clear(); return r; }
        }

        public void Dispose()
        {
            // Forms are disposed on their own thread: Mono's finalizer would otherwise dispose them after X is gone.
            try { Main.BeginInvoke((Action)(() => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Main).ToList()) f.Dispose(); Main.Close(); })); ui.Join(20000); } catch (Exception) { }
            watchdog.Dispose();
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture> { }
}
