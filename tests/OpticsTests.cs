using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml;
using BrightIdeasSoftware;
using DoubleSpin;
using NationalInstruments.DAQmx;
using Xunit;
using static Selnotor.Tests.ProgramFixture;

namespace Selnotor.Tests
{
    /// <summary>
    /// Optics on/off (tune element 11), the RS232 optics and readbacks, the optimize sweeps and the periodic analog-in
    /// readbacks, from the tune dialog, against the NI stand-in and the optics controller stand-in on its own socat pty
    /// pair (the config's RS232 port is pointed at it for each test and put back after).
    /// </summary>
    [Collection("Program")]
    public class OpticsTests : IDisposable
    {
        readonly ProgramFixture p;
        readonly Process socat, controller;
        readonly List<string> received = new List<string>();     // the commands the controller answered, in order
        readonly string temp, link, oldPort;
        readonly Dictionary<string, string> oldValues = new Dictionary<string, string>();

        static XmlNode PortValue { get { return GlobalClass.XmlWrkCfgOnlyDoc.SelectSingleNode("//SelnotorElement[ElementID=\"1200\"]/Value"); } }
        static XmlNode ValueNode(string id) { return GlobalClass.XmlWrkTuneDoc.SelectSingleNode("//SelnotorElement[ElementID=\"" + id + "\"]/Value"); }
        frmTuneDlg Tune { get { return p.Main.dlgTune; } }
        frmOptimize Optimize { get { return p.Main.dlgOptimizeTune; } }
        TreeListView Tree { get { return (TreeListView)Tune.Controls.Find("treeListViewTune", true).Single(); } }

        public OpticsTests(ProgramFixture p)
        {
            this.p = p;
            string id = Guid.NewGuid().ToString("N").Substring(0, 8);
            temp = Path.Combine(Path.GetTempPath(), "opticstests-" + id);
            Directory.CreateDirectory(temp);
            // Mono lists /dev/ttyUSB* as serial ports, and the program checks the port against that list.
            link = "/dev/ttyUSB_OPT" + id;
            string dev = Path.Combine(temp, "controller.tty");
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + link + " pty,raw,echo=0,link=" + dev) { UseShellExecute = false });
            for (int i = 0; i < 50 && !(File.Exists(link) && File.Exists(dev)); i++) Thread.Sleep(100);
            controller = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OpticsController.exe") + "\" \"" + dev + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            controller.OutputDataReceived += (s, e) => { if (e.Data != null) lock (received) received.Add(e.Data); };
            controller.BeginOutputReadLine();
            Assert.True(SpinUntil(() => Received().Any(l => l.StartsWith("Optics controller listening"))));
            oldPort = p.Ui(() =>
            {
                foreach (string e in new[] { "11", "2101", "2601", "4601", "4602" })
                    oldValues[e] = ValueNode(e).InnerText;
                string old = PortValue.InnerText;
                PortValue.InnerText = link;
                return old;
            });
            Menu("Tune...");
            Assert.True(p.WaitFor(() => Tune.Visible && Tree.Items.Count > 0));
        }

        public void Dispose()
        {
            p.Ui(() =>
            {
                if (Optimize.Visible) Optimize.Close();
                p.Main.SetOptics(false);
                foreach (var kv in oldValues)
                {
                    ValueNode(kv.Key).InnerText = kv.Value;
                    GlobalClass.UpdateGlobalOutArray(ValueNode(kv.Key).ParentNode);     // the optics' cached outputs
                    Tune.OnSomeOneChangedGlobalTune(kv.Key);
                }
                PortValue.InnerText = oldPort;
            });
            p.Ui(() => p.Main.SetQuad(false));
            foreach (Process proc in new[] { controller, socat })
                try { proc.Kill(); proc.WaitForExit(5000); } catch (Exception) { }
            try { File.Delete(link); Directory.Delete(temp, true); } catch (Exception) { }      // a killed socat leaves its link
        }

        #region Helpers

        static bool SpinUntil(Func<bool> cond, int ms = 10000) { return SpinWait.SpinUntil(() => { Thread.Sleep(20); return cond(); }, ms); }

        string[] Received() { lock (received) return received.ToArray(); }

        // The last value the controller holds on an output channel, from the commands it answered.
        string LastSet(int channel) { return Received().Last(l => l.StartsWith("set " + channel + " ")); }

        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        // Raises a control's own event method (a double-click, a key), as the user's input would.
        static object Raise(Control c, string method, object args)
        {
            return typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null).Invoke(c, new[] { args });
        }

        void Menu(string text) { p.Ui(() => Items(p.Main.MainMenuStrip.Items).First(i => i.Text.Replace("&", "") == text).PerformClick()); }

        void TuneMenu(string item) { Field<ToolStripMenuItem>(Tune, item).PerformClick(); }

        OLVListItem Select(string alias)
        {
            OLVListItem item = Tree.Items.Cast<OLVListItem>().First(i => i.Text == alias);
            Tree.SelectedIndices.Clear();
            item.Selected = true;
            return item;
        }

        // Double-clicks the row's value cell, which opens its editor.
        Control EditValue(string alias)
        {
            Rectangle b = Select(alias).GetBounds(ItemBoundsPortion.Entire);
            Raise(Tree, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, b.X + Tree.Columns[0].Width + 4, b.Y + b.Height / 2, 0));
            return Tree.Controls.Cast<Control>().Last();
        }

        void Choose(string alias, string value)
        {
            ((ComboBox)EditValue(alias)).SelectedItem = value;
            Raise(Tree, "ProcessDialogKey", Keys.Enter);
        }

        // Types a value into an analog out's editor and presses Enter (the editor stays open).
        DoubleSpinControl Type(string alias, string value, DoubleSpinControl spin = null)
        {
            spin = spin ?? (DoubleSpinControl)EditValue(alias);
            spin.textBoxForSpins.Text = value;
            Raise(spin.textBoxForSpins, "OnKeyUp", new KeyEventArgs(Keys.Return));
            return spin;
        }

        void OpticsOn()
        {
            p.Ui(() => Choose("Optics Power", "on"));
            Assert.True(NIClass.IsOptConnected);
        }

        void OpenOptimize(string alias) { p.Ui(() => { Select(alias); TuneMenu("optimizeTuneValueToolStripMenuItem"); }); }

        void Press(string button) { Field<Button>(Optimize, button).PerformClick(); }

        void SetSweep(string signal, string start, string end, string increment)
        {
            Field<ComboBox>(Optimize, "signalComboBox").SelectedItem = signal;
            Field<TextBox>(Optimize, "startVTextBox").Text = start;
            Field<TextBox>(Optimize, "endVTextBox").Text = end;
            Field<TextBox>(Optimize, "increTextBox").Text = increment;
        }

        // On the UI thread.
        static DataPoint[] Points(frmScope scope, string series)
        {
            return scope.chartScope.Series.FindByName(series)?.Points.ToArray() ?? new DataPoint[0];
        }

        void QuadOn()
        {
            Menu("Quad Profile Scope");
            if (!GlobalClass.QuadScan.IsConnected) Menu("Quad Scan On");
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.IsScanning));
        }

        // Answers the seconds dialog that the periodic update asks with.
        void PeriodicUpdate(string alias, int seconds)
        {
            p.Main.BeginInvoke((Action)(() => { Select(alias); TuneMenu("periodicallyUpdateToolStripMenuItem"); }));
            Assert.True(p.WaitFor(() => Application.OpenForms.OfType<frmGetSeconds>().Any(f => f.Visible)));
            p.Ui(() =>
            {
                frmGetSeconds dlg = Application.OpenForms.OfType<frmGetSeconds>().First(f => f.Visible);
                Field<NumericUpDown>(dlg, "numericUpDownSeconds").Value = seconds;
                Field<Button>(dlg, "buttonOK").PerformClick();
            });
            Assert.True(p.WaitFor(() => Field<frmAnalogIns>(Tune, "dlgAnaloIns")?.chartScope.Series.FindByName(alias) != null));
        }

        #endregion

        // Job: "on" in the tune's Optics Power finds and checks the cards and writes the tune's outputs (native volts) to
        // their channels, and the RS232 optics to the controller; "off" zeroes them.
        [Fact]
        public void OpticsOnWritesTheTuneOutputsToTheirChannelsAndOffZeroesThem()
        {
            p.Ui(() => { Type("Lens 1", "25"); Raise(Tree, "ProcessDialogKey", Keys.Enter); });    // while off: kept for "on"
            Assert.NotEqual(2.5, SimulatedDevices.LastValue("Dev3/ao1"));
            OpticsOn();
            Assert.Equal(2, GlobalClass.OptCardNum);
            Assert.Equal(2.5, SimulatedDevices.LastValue("Dev3/ao1"), 9);      // Lens 1: 25 of -100..100 on -10..10 V
            Assert.Equal(GlobalClass.UserToNative("2103", double.Parse(ValueNode("2103").InnerText)), SimulatedDevices.LastValue("Dev3/ao3"), 9);
            Assert.Equal(GlobalClass.UserToNative("2201", double.Parse(ValueNode("2201").InnerText)), SimulatedDevices.LastValue("Dev4/ao1"), 9);
            Assert.Equal(ValueNode("5301").InnerText == "on" ? 1.0 : 0.0, SimulatedDevices.LastValue("dev3/Port0/line1"));  // Ion Gate
            Assert.True(GlobalClass.OptRS232exist);
            Assert.True(SpinUntil(() => Received().Contains("set 1 2047 Z") && Received().Contains("set 2 2047 Z")));
            Assert.True(GlobalClass.Devices.Optics_active);

            int before = Received().Length;
            p.Ui(() => Choose("Optics Power", "off"));
            Assert.False(NIClass.IsOptConnected);
            Assert.Equal(0.0, SimulatedDevices.LastValue("Dev3/ao1"), 9);
            Assert.Equal(0.0, SimulatedDevices.LastValue("Dev3/ao3"), 9);
            Assert.True(SpinUntil(() => Received().Skip(before).Count(l => l.StartsWith("set ")) == 2));
            Assert.Empty(p.TakeBoxes());
        }

        // Job: an RS232 lens typed in the tune goes to the controller with "set"; the readbacks' "Update all" reads each
        // one once with "get" and shows what the controller holds.
        [Fact]
        public void RS232OpticsAreSetAndReadBackThroughTheController()
        {
            OpticsOn();
            int before = Received().Length;
            p.Ui(() =>
            {
                DoubleSpinControl spin = Type("RS232 Lens 1", "150");   // a slip: out of the valid -100..100, so not sent
                Type("RS232 Lens 1", "50", spin);
                Raise(Tree, "ProcessDialogKey", Keys.Enter);
            });
            Assert.True(SpinUntil(() => Received().Skip(before).Contains("set 1 3071 Z")));
            Assert.DoesNotContain(Received().Skip(before), l => l.StartsWith("set 1 4095"));

            before = Received().Length;
            p.Ui(() => { Select("Readbacks"); TuneMenu("updateAllAnalogInReadbacksToolStripMenuItem"); });
            Assert.True(SpinUntil(() => Received().Length >= before + 2));
            Thread.Sleep(300);
            Assert.Equal(new[] { "get 17 10 Z", "get 18 10 Z" }, Received().Skip(before));
            Assert.Equal("49.99", ValueNode("4601").InnerText);     // 3071 of 0..4095 on -100..100
            Assert.Equal("-0.02", ValueNode("4602").InnerText);
            p.Ui(() => Assert.Equal("49.99", Tree.Items.Cast<OLVListItem>().First(i => i.Text == "RS232 Readback 1").SubItems[1].Text));
            Assert.Empty(p.TakeBoxes());
        }

        // Job: Optimize on an RS232 lens against the RS232 readback sweeps start to end in the "Optimize" scope, puts the
        // lens back when done, and Exit hides the dialog, which is the main window's.
        [Fact]
        public void OptimizeSweepsAnRS232LensAgainstItsReadbackInTheOptimizeScope()
        {
            OpticsOn();
            OpenOptimize("RS232 Lens 1");
            int before = p.Ui(() => Points(p.Main.dlgScopeOpt, "RS232 Lens 1").Length);
            p.Ui(() =>
            {
                Assert.True(Optimize.Visible && p.Main.dlgScopeOpt.Visible);
                Assert.Equal("2601", Optimize.elementID);
                SetSweep("RS232 Analog In", "-2", "2", "1");
                Press("buttonStart");
            });
            Assert.True(p.WaitFor(() => Field<Button>(Optimize, "buttonStart").Enabled));
            DataPoint[] sweep = p.Ui(() => Points(p.Main.dlgScopeOpt, "RS232 Lens 1").Skip(before).ToArray());
            Assert.Equal(new double[] { -2, -1, 0, 1, 2, 2 }, sweep.Select(pt => pt.XValue));
            foreach (DataPoint pt in sweep.Take(5))
                Assert.InRange(pt.YValues[0], pt.XValue - 0.06, pt.XValue + 0.06);      // the readback of what was set
            Assert.True(sweep[5].IsEmpty);
            Assert.True(SpinUntil(() => LastSet(1) == "set 1 2047 Z"));
            Assert.Equal("0.0", ValueNode("2601").InnerText);

            p.Ui(() => Press("buttonExit"));
            Assert.False(Optimize.Visible);
            Assert.Empty(p.TakeBoxes());
        }

        // Job: Optimize on an NI lens against the quad signal plots in the "Optimize" scope once the quad scan is on
        // (Start before that is refused and leaves Start usable); Cancel puts back the lens's value from before the sweep.
        [Fact]
        public void OptimizeSweepsALensAgainstTheQuadSignalAndCancelRestoresIt()
        {
            OpticsOn();
            OpenOptimize("Lens 1");
            p.Ui(() =>
            {
                SetSweep("Quad Scan: Averaged", "11", "14", "1");
                Press("buttonStart");
            });
            Assert.Contains(p.TakeBoxes(), b => b.Contains("Quadrupole must be scanning to run optimization."));
            p.Ui(() => Assert.True(Field<Button>(Optimize, "buttonStart").Enabled && !Field<Button>(Optimize, "buttonStop").Enabled));

            QuadOn();
            int before = p.Ui(() => Points(p.Main.dlgScopeOpt, "Lens 1").Length);
            p.Ui(() => Press("buttonStart"));
            // The first point is at 11, then the lens steps on to 12.
            Assert.True(p.WaitFor(() => Points(p.Main.dlgScopeOpt, "Lens 1").Length > before && ValueNode("2101").InnerText == "12"));
            Assert.Equal(11, p.Ui(() => Points(p.Main.dlgScopeOpt, "Lens 1")[before].XValue));
            p.Ui(() => Press("btnCancel"));
            Assert.Equal("10.0", ValueNode("2101").InnerText);
            p.Ui(() => Assert.Equal("10.0", Select("Lens 1").SubItems[1].Text));
            Assert.Equal(1.0, SimulatedDevices.LastValue("Dev3/ao1"), 9);
            Assert.False(GlobalClass.QuadScan.Optimize);
            Assert.Empty(p.TakeBoxes());
        }

        // Job: a periodic update per readback (the tune's menu, then the seconds asked) plots each in the readbacks
        // window, each line on its own clock; the same menu stops it.
        [Fact]
        public void PeriodicReadbacksPlotEachLineOnItsOwnClock()
        {
            string[] lines = { "RS232 Readback 1", "RS232 Readback 2" };
            OpticsOn();     // the RS232 optics at 0, read back as -0.02
            PeriodicUpdate(lines[0], 1);
            PeriodicUpdate(lines[1], 1);
            frmAnalogIns window = Field<frmAnalogIns>(Tune, "dlgAnaloIns");
            Assert.True(p.WaitFor(() => lines.All(l => Points(window, l).Length >= 4), 10000));
            p.Ui(() => { foreach (string l in lines) { Select(l); TuneMenu("periodicallyUpdateToolStripMenuItem"); } });
            p.Ui(() =>
            {
                Assert.True(window.Visible && Field<ToolStripMenuItem>(Tune, "readbacksToolStripMenuItem").Visible);
                foreach (string l in lines)
                {
                    DataPoint[] pts = window.chartScope.Series[l].Points.ToArray();
                    for (int i = 1; i < pts.Length; i++)
                        Assert.Equal(1.0, pts[i].XValue - pts[i - 1].XValue, 9);     // a second a reading
                    Assert.Equal(-0.02, pts.Last().YValues[0], 9);
                }
            });
            Assert.Empty(p.TakeBoxes());
        }

        // A quad sweep that reaches its end puts the lens back and gives Start and Exit back.
        [Fact]
        public void AQuadSweepThatEndsRestoresTheLensAndEnablesStart()
        {
            OpticsOn();
            QuadOn();
            OpenOptimize("Lens 1");
            p.Ui(() =>
            {
                SetSweep("Quad Scan: Averaged", "9", "10", "1");
                Press("buttonStart");
            });
            Assert.True(p.WaitFor(() => Field<Button>(Optimize, "buttonStart").Enabled && Field<Button>(Optimize, "buttonExit").Enabled, 15000));
            Assert.Equal(10, double.Parse(ValueNode("2101").InnerText));
            Assert.Equal(1.0, SimulatedDevices.LastValue("Dev3/ao1"), 9);
            Assert.Empty(p.TakeBoxes());
        }

        // The user scale maps linearly onto the native one and clamps to it; the readback scale maps back and rounds.
        [Fact]
        public void UserAndNativeScalesMapLinearlyAndClamp()
        {
            Assert.Equal(5.0, GlobalClass.UserToNative("2101", 50), 9);
            Assert.Equal(10.0, GlobalClass.UserToNative("2101", 120), 9);
            Assert.Equal(-10.0, GlobalClass.UserToNative("2101", -120), 9);
            Assert.Equal(-7.5, GlobalClass.UserToNative("2103", -2250), 9);
            Assert.Equal(4095.0, GlobalClass.UserToNative("2601", 100), 9);
            Assert.Equal(49.99, GlobalClass.NativeToUser("4601", 3071), 9);
            Assert.Equal(100.0, GlobalClass.NativeToUser("4601", 5000), 9);
            Assert.Equal(-100.0, GlobalClass.NativeToUser("4601", -1), 9);
        }
    }
}
