/*
 * Tests the program's remote-control service in two ways: WcfTests call a separate mono process
 * over HTTP, and WcfQuadScanTests call SelnotorWCF directly inside the shared test program.
 * WcfProgram copies the test output to a temp folder and rewrites the endpoint address in
 * Selnotor.exe.config to a free port. It then starts the process and polls until the process
 * answers; each Call builds a fresh channel. The class fixture keeps one process for all WcfTests,
 * so values set by one test are seen by the next; Dispose kills the process and deletes the
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static Selnotor.Tests.ProgramFixture;

namespace Selnotor.Tests
{
    /// <summary>
    /// Runs the real program (mono Selnotor.exe) from a copy of the test output folder whose
    /// Selnotor.exe.config names a free port, and waits until its remote-control endpoint answers.
    /// </summary>
    public sealed class WcfProgram : IDisposable
    {
        public readonly string Address;
        /// <summary>
        /// A folder per instance, so separate runs do not share files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "selnotor-wcf-" + Guid.NewGuid().ToString("N"));
        readonly Process proc;

        public WcfProgram()
        {
            Copy(AppDomain.CurrentDomain.BaseDirectory, dir);
            // Binding port 0 lets the system choose a free port, which is read back; the listener
            // is then stopped so the program can bind it.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Address = "http://localhost:" + ((IPEndPoint)l.LocalEndpoint).Port + "/Selnotor/";
            l.Stop();
            string cfg = Path.Combine(dir, "Selnotor.exe.config");
            // Swaps the address in the shipped config for the chosen one; the copied config must
            // contain that exact text for the swap to happen.
            File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("http://localhost:8733/Selnotor/", Address));
            // Runs from the copy, so the program finds its config and data files there.
            proc = Process.Start(new ProcessStartInfo("mono", "Selnotor.exe") { WorkingDirectory = dir, UseShellExecute = false });
            DateTime end = DateTime.Now.AddSeconds(60);
            while (true)
            {
                // GetHostName serves as the probe. Failures are retried every 200 ms until 60
                // seconds pass or the process exits; after that the filter no longer matches and
                // the exception reaches the test.
                try { Call(s => s.GetHostName("")); return; }
                catch (Exception) when (DateTime.Now < end && !proc.HasExited) { Thread.Sleep(200); }
            }
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            // Recursive, so subfolders are copied too.
            foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        /// <summary>One call through a client made as the README shows: ChannelFactory, BasicHttpBinding, the address.</summary>
        public T Call<T>(Func<ISelnotor, T> f)
        {
            // A new factory per call with a 20 second send timeout; it is closed after success and
            // aborted on failure, since Close can itself throw on a faulted channel.
            ChannelFactory<ISelnotor> factory = new ChannelFactory<ISelnotor>(new BasicHttpBinding { SendTimeout = TimeSpan.FromSeconds(20) }, new EndpointAddress(Address));
            try { T r = f(factory.CreateChannel()); factory.Close(); return r; }
            catch (Exception) { factory.Abort(); throw; }
        }

        public void Dispose()
        {
            // Errors are swallowed so cleanup does not hide a test's result, and the folder delete
            // runs even if Kill failed.
            try { proc.Kill(); proc.WaitForExit(10000); } catch (Exception) { }
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }
    }

    public class WcfTests : IClassFixture<WcfProgram>
    {
        readonly WcfProgram w;
        public WcfTests(WcfProgram w) { this.w = w; }

        [Fact]
        public void GetHostNameGreetsFromThisMachine()
        {
            // The greeting joins the given name and this machine's host name.
            Assert.Equal("Hi Tester from " + Dns.GetHostName() + "!", w.Call(s => s.GetHostName("Tester")));
        }

        // Lens 1 (2101) is an analog output of the tune, -100..100 V with one decimal shown.
        [Fact]
        public void TuneElementSetThenGetRoundTrips()
        {
            Assert.Equal("Success", w.Call(s => s.Set(2101, "12.5")));
            Assert.Equal("12.5", w.Call(s => s.Get(2101)));
            // Ends at -100, the lower limit, which Get returns exactly as it was sent.
            Assert.Equal("Success", w.Call(s => s.Set(2101, "-100")));
            Assert.Equal("-100", w.Call(s => s.Get(2101)));
        }

        // RS232 Baud (1201) is held by the configuration only.
        [Fact]
        public void ConfigElementSetThenGetRoundTrips()
        {
            Assert.Equal("Success", w.Call(s => s.Set(1201, "19200")));
            Assert.Equal("19200", w.Call(s => s.Get(1201)));
            // Baud is put back to 9600 for the other tests that share the process.
            Assert.Equal("Success", w.Call(s => s.Set(1201, "9600")));
        }

        [Fact]
        public void ValuesOutsideTheRangeOrTheValidSetAreRefusedAndLeaveTheValue()
        {
            // Current values are read first, because other tests in the class may have changed
            // them.
            string lens = w.Call(s => s.Get(2101));
            Assert.Equal("Value is outside the upper limit of 100", w.Call(s => s.Set(2101, "100.5")));
            Assert.Equal("Value is outside the lower limit of -100", w.Call(s => s.Set(2101, "-101")));
            Assert.Equal(lens, w.Call(s => s.Get(2101)));
            string baud = w.Call(s => s.Get(1201));
            // A value outside the valid set is refused, and the message lists the whole set.
            Assert.Equal("Value \"1234\" is not in the set of valid values: 9600, 19200, 38400, 57600, 115200", w.Call(s => s.Set(1201, "1234")));
            Assert.Equal(baud, w.Call(s => s.Get(1201)));
        }

        // Readbacks, states and root placeholders cannot be set; an unknown ID is reported.
        [Fact]
        public void ElementsThatCannotBeSetAreRefused()
        {
            Assert.Equal("Cannot set an IO type of AnalogIn", w.Call(s => s.Set(4601, "5")));
            // After the refused set, state 1010 still reads Positive.
            Assert.Equal("Cannot set an IO type of State", w.Call(s => s.Set(1010, "Negative")));
            Assert.Equal("Positive", w.Call(s => s.Get(1010)));
            Assert.Equal("Cannot set a root level placeholder", w.Call(s => s.Set(1000, "x")));
            Assert.Equal("Nonexistance Selnotor element ID", w.Call(s => s.Get(9999)));
        }

        // The sample calibration allows masses 1..650; start may not pass end nor end fall below start.
        [Fact]
        public void QuadScanMassesAreSetInRangeAndRefusedOutside()
        {
            Assert.Equal("Success", w.Call(s => s.SetQuadScanStartMass(20)));
            Assert.Equal("Success", w.Call(s => s.SetQuadScanEndMass(90)));
            Assert.Equal("Mass cannot be less than 1", w.Call(s => s.SetQuadScanStartMass(0)));
            Assert.Equal("Mass cannot be greater than 650", w.Call(s => s.SetQuadScanEndMass(651)));
            // 91 exceeds the current end of 90 and 19 is below the current start of 20; each
            // message quotes that bound.
            Assert.Equal("Start mass cannot be greater than end mass 90", w.Call(s => s.SetQuadScanStartMass(91)));
            Assert.Equal("End mass cannot be less than start mass 20", w.Call(s => s.SetQuadScanEndMass(19)));
            // Start may equal end: moving start to 90 and then setting end to 90 both succeed,
            // leaving both at 90 in the running process.
            Assert.Equal("Success", w.Call(s => s.SetQuadScanStartMass(90)));
            Assert.Equal("Success", w.Call(s => s.SetQuadScanEndMass(90)));
        }
    }

    /// <summary>
    /// The service's quad mass setters with the main window running, called off the UI thread as the service
    /// thread calls them.
    /// </summary>
    [Collection("Program")]
    public class WcfQuadScanTests
    {
        readonly ProgramFixture p;
        public WcfQuadScanTests(ProgramFixture p) { this.p = p; }

        /// <summary>
        /// Finds a main-menu item by prefix, with ampersands stripped, through the fixture's Items
        /// helper, and clicks the first match on the UI thread.
        /// </summary>
        void Menu(string text) => p.Ui(() => Items(p.Main.MainMenuStrip.Items).First(i => i.Text.Replace("&", "").StartsWith(text)).PerformClick());

        // The running scan restarts over the whole new range; the Quad Scan Setup dialog shows the masses and keeps
        // them when an edit there is applied.
        [Fact]
        public void RemoteMassesReachTheRunningScanAndTheSetupDialog()
        {
            // The scan file's text is read first and written back in finally, so whatever the
            // setup's Apply writes is undone.
            string file = Path.Combine("Config", "Default.scnq"), saved = File.ReadAllText(file);
            frmScanQuadSetup dlg = p.Main.dlgScanQuadSetup;
            TextBox Box(string name) => (TextBox)dlg.Controls.Find(name, true).Single();
            try
            {
                Menu("Quad Profile Scope");
                // Quad Scan On is clicked only when the scan is not already connected.
                if (!GlobalClass.QuadScan.IsConnected) Menu("Quad Scan On");
                Menu("Quad Scan Setup");
                Assert.True(p.WaitFor(() => GlobalClass.QuadScan.IsScanning));
                // A call from the service's (here the test's) thread sets the dialog's box on the UI thread.
                bool? onUi = null;
                // The handler records whether TextChanged ran on the UI thread; the setter is then
                // called from the test thread, as the service thread would call it.
                p.Ui(() => Box("textBoxEndMass").TextChanged += (s, e) => onUi = !dlg.InvokeRequired);
                Assert.Equal("Success", new SelnotorWCF().SetQuadScanEndMass(150));
                // True means the change reached the box on the UI thread; null would mean the box
                // never changed.
                Assert.True(onUi);
                Assert.Equal("Success", new SelnotorWCF().SetQuadScanStartMass(50));
                Assert.True(p.WaitFor(() =>
                {
                    // ToArray takes a fixed copy while the scan keeps running. The last spectrum
                    // must start at mass 50 and end above 149.8, which shows the scan restarted
                    // over the whole new range.
                    Spectrum s = GlobalClass.QuadScan.QuadSpecList.ToArray().LastOrDefault();
                    return s != null && s.Data[0][2] == 50 && s.Data[s.Data.Length - 1][2] > 149.8;
                }));
                Assert.Equal("150", p.Ui(() => Box("textBoxEndMass").Text));
                p.Ui(() =>
                {
                    // Editing points per m/z, invoking its Leave handler and pressing Apply must
                    // keep the remote end mass, 150, in the scan document.
                    Box("textBoxPntsMz").Text = "20";
                    dlg.GetType().GetMethod("textBoxPntsMz_Leave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(dlg, new object[] { null, EventArgs.Empty });
                    ((Button)dlg.Controls.Find("buttonApplyScan", true).Single()).PerformClick();
                });
                Assert.Equal("150", GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/EndMass").InnerText);
                Assert.Empty(p.TakeBoxes());
            }
            finally
            {
                // Turns the quad off, writes the file back, reloads the document, cancels the
                // dialog and hides the scope, so later tests start without a running scan.
                p.QuadOff();
                File.WriteAllText(file, saved);
                p.Ui(() => { GlobalClass.XmlScanQuadDoc.LoadXml(saved); ((Button)dlg.Controls.Find("buttonCancel", true).Single()).PerformClick(); p.Main.dlgScopeQuad.Hide(); });
            }
        }
    }
}
