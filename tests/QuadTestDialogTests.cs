using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;
using static Selnotor.Tests.ProgramFixture;

namespace Selnotor.Tests
{
    /// <summary>
    /// The Quad Test dialog (Quad > Quad Test) with the quad scan on the NI stand-in: MS on/off, mass and width, the
    /// RT curve with its report, optimize, precursor run and abort.
    /// </summary>
    [Collection("Program")]
    public class QuadTestDialogTests : IDisposable
    {
        readonly ProgramFixture p;
        readonly Dictionary<string, string> saved = new Dictionary<string, string>();

        public QuadTestDialogTests(ProgramFixture p)
        {
            this.p = p;
            foreach (string f in new[] { "Default.scnq", "Default.calq" })
                saved[f] = File.ReadAllText(Path.Combine("Config", f));
        }

        public void Dispose()
        {
            p.QuadOff();
            Pick("dropBoxScanWidth", 8);
            Pick("dropBoxMass", 18);
            foreach (var kv in saved)
                File.WriteAllText(Path.Combine("Config", kv.Key), kv.Value);
            p.Ui(() => { GlobalClass.XmlScanQuadDoc.LoadXml(saved["Default.scnq"]); GlobalClass.XmlCalQuadDoc.LoadXml(saved["Default.calq"]); Dlg.OnSomeoneChangedQuadMassValues(); });
        }

        #region Helpers

        frmQuadTest Dlg => p.Main.dlgQuadTest;

        static void Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Invoke(o, args);

        void Menu(string text) => p.Ui(() => Items(p.Main.MainMenuStrip.Items).First(i => i.Text.Replace("&", "").StartsWith(text)).PerformClick());

        static ToolStripMenuItem ScopeItem(frmScope scope, string name) =>
            Items(Find<MenuStrip>(scope, "menuScope").Items).Single(i => i.Name == name);

        // Types into a field and leaves it, as the user tabbing on would.
        void Type(string box, string text) => p.Ui(() => { Find<TextBox>(Dlg, box).Text = text; Call(Dlg, box + "_Leave", null, EventArgs.Empty); });

        // Picks an item of a drop-down list as the user would.
        void Pick(string combo, object item) => p.Ui(() => { Find<ComboBox>(Dlg, combo).SelectedItem = item; Call(Dlg, combo + "_SelectionChangeCommitted", null, EventArgs.Empty); });

        void Click(string button) => p.Ui(() => Find<Button>(Dlg, button).PerformClick());

        static System.Xml.XmlNode TuneValue(string id) => GlobalClass.XmlWrkTuneDoc.SelectSingleNode("//SelnotorElement[ElementID=\"" + id + "\"]/Value");

        void MsOn() => p.Ui(() => { Find<RadioButton>(Dlg, "radioButtonMSOff").Checked = true; Find<RadioButton>(Dlg, "radioButtonMSOn").Checked = true; });

        bool RunButtonsBack() => Find<Button>(Dlg, "buttonRtCurve").Enabled && !Find<Button>(Dlg, "buttonStopRun").Enabled;

        // Quad Test open with MS on, 0.1 s scans; the "Quad Profile" scope hidden (a run shows it).
        void Scanning()
        {
            p.Ui(() => p.Main.dlgScopeQuad.Hide());
            Menu("Quad Test");
            MsOn();
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.IsScanning));
            Type("textBoxScanTime", "0.1");
        }

        static bool SpinWait(Func<bool> cond, int ms = 30000)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; System.Threading.Thread.Sleep(250))
                if (cond()) return true;
            return false;
        }

        static string Run(string cmd, string args)
        {
            var psi = new System.Diagnostics.ProcessStartInfo(cmd, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var pr = System.Diagnostics.Process.Start(psi)) { string o = pr.StandardOutput.ReadToEnd(); pr.WaitForExit(); return o; }
        }

        #endregion

        // MS enable On starts the quad scan, Off stops it and closes the card.
        [Fact]
        public void MsOnAndOffStartAndStopTheScan()
        {
            Menu("Quad Test");
            MsOn();
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.IsScanning));
            p.Ui(() => Find<RadioButton>(Dlg, "radioButtonMSOff").Checked = true);
            Assert.True(p.WaitFor(() => !GlobalClass.QuadScan.IsScanning && !GlobalClass.QuadScan.IsConnected));
            Assert.Empty(p.TakeBoxes());
        }

        // Mass 69 and width 16 centre the running scan on the m/z 69 peak, from 61 to 77.
        [Fact]
        public void MassAndWidthCentreTheScanOnTheMass()
        {
            Scanning();
            Pick("dropBoxScanWidth", 16);
            Pick("dropBoxMass", 69);
            Spectrum last = null;
            Assert.True(p.WaitFor(() => (last = GlobalClass.QuadScan.QuadSpecList.LastOrDefault()) != null && last.Data[0][2] == 61));
            Assert.InRange(last.Data[last.NumPoints - 1][2], 76.5, 77.01);
            Assert.InRange(last.Data.OrderBy(d => d[1]).Last()[2], 68.8, 69.2);
            Assert.Empty(p.TakeBoxes());
        }

        // RT Curve on m/z 69, aborted after a few resolution steps: the curve holds falling peak widths, the header
        // its transmissions; Save to PDF writes them with the chart's image, and Quick Print prints the three pages
        // (the profile page without its image, as the run ended before a width of 0.70). The optics are on, so
        // the run steps the multiplier of their TDSAO1 unit (2303).
        [Fact]
        public void RtCurveReportsItsTransmissionInPdfAndPrint()
        {
            p.Ui(() => p.Main.SetOptics(true));
            string[] boxes;
            try
            {
                Assert.True(GlobalClass.OptUSBexist[0]);
                p.TakeBoxes();      // no RS232 optics controller here: its port is reported missing, now and later
                Scanning();
                Pick("dropBoxMass", 69);
                string range = p.Ui(() => GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/StartMass").InnerText + "-" + GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/EndMass").InnerText);
                Click("buttonRtCurve");
                frmQuadTransCurve rt = p.Main.dlgQuadTransCurve;
                Assert.True(p.WaitFor(() => rt.chartScope.Series.FindByName("RTCurve") is Series s && s.Points.Count >= 3, 30000));
                Click("buttonStopRun");
                Assert.True(p.WaitFor(() => RunButtonsBack() && GlobalClass.QuadScan.IsScanning, 30000));
                Assert.Equal(range, p.Ui(() => GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/StartMass").InnerText + "-" + GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/EndMass").InnerText));   // the scan's range from before the run
                double[] widths = p.Ui(() => rt.chartScope.Series["RTCurve"].Points.Select(d => -d.XValue).ToArray());
                Assert.True(widths.Last() < widths.First(), string.Join(" ", widths));
                string header = p.Ui(() => Find<TextBox>(rt, "textBoxHeader2").Text);
                string trans20 = System.Text.RegularExpressions.Regex.Match(header, @"^Transmission at 2\.00 amu width = (-?[\d.]+)%").Groups[1].Value;
                Assert.NotEmpty(trans20);

                string[] before = Directory.GetFiles("Data", "*.pdf");
                p.Ui(() => ScopeItem(rt, "saveToPdfToolStripMenuItem").PerformClick());
                string pdf = Directory.GetFiles("Data", "Resolution Transmission Curve *.pdf").Except(before).Single();
                try
                {
                    Assert.Contains("Transmission @ 2.00 amu width: " + trans20 + "%", Run("pdftotext", "\"" + pdf + "\" -"));
                    Assert.True(Run("pdfimages", "-list \"" + pdf + "\"").Split('\n').Length > 3);
                }
                finally { File.Delete(pdf); }

                // CUPS's PDF printer makes the folder with its first page
                string pdfDir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
                DateTime t0 = DateTime.Now.AddSeconds(-1);
                p.Ui(() => ScopeItem(rt, "quickPrintToolStripMenuItem").PerformClick());
                Assert.True(SpinWait(() => Directory.Exists(pdfDir) && Directory.GetFiles(pdfDir, "*.pdf").Any(f => File.GetLastWriteTime(f) >= t0
                    && Run("pdftotext", "\"" + f + "\" -").Contains("Transmission @ 2.00 amu width: " + trans20 + "%")
                    && System.Text.RegularExpressions.Regex.IsMatch(Run("pdfinfo", "\"" + f + "\""), @"Pages:\s+3\b"))), "not printed");
            }
            finally
            {
                // also when the test fails part-way: the optics off and the boxes taken, so the tests after it start clean
                p.Ui(() => { p.Main.dlgQuadTransCurve?.Close(); p.Main.dlgQuadDecadeRun?.Close(); p.Main.SetOptics(false); });
                boxes = p.TakeBoxes();
            }
            Assert.All(boxes, b => Assert.Contains("Communication Port not found", b));
        }

        // Abort during a decade run ends it after the mass being scanned, charted under that mass.
        [Fact]
        public void AbortEndsADecadeRunWithTheMassItWasOn()
        {
            Scanning();
            Click("buttonDecRun");
            frmQuadDecadeRun run = p.Main.dlgQuadDecadeRun;
            Assert.True(p.WaitFor(() => run.chartScope.Series.FindByName("m/z 18") != null && GlobalClass.QuadScan.MassIndex >= 1, 30000));
            int at = p.Ui(() => { int i = GlobalClass.QuadScan.MassIndex; Find<Button>(Dlg, "buttonStopRun").PerformClick(); return i; });
            Assert.True(p.WaitFor(() => RunButtonsBack() && GlobalClass.QuadScan.IsScanning, 30000));
            Assert.InRange(at, 1, 5);
            string[] masses = { "m/z 18", "m/z 69", "m/z 131", "m/z 219", "m/z 414", "m/z 502" };
            Assert.Equal(masses.Take(at + 1).Concat(new[] { "10x" }), p.Ui(() => run.chartScope.Series.Select(x => x.Name).ToArray()));
            p.Ui(() => run.Close());
            Assert.Empty(p.TakeBoxes());
        }

        // Optimize (both) on m/z 69 from resolution 165 and calibration 0.50: the resolution rises until the peak is
        // at most the chosen 0.7 wide, and the calibration returns the peak to m/z 69. The hidden Quad Profile scope,
        // whose average gives the peak, is shown for the run.
        [Fact]
        public void OptimizeBringsThePeakToItsWidthAndMass()
        {
            Scanning();
            Pick("dropBoxMass", 69);
            Type("textBoxRes", "165");
            Type("textBoxCal", "0.5");
            Click("buttonOptimize");
            Assert.True(p.Ui(() => p.Main.dlgScopeQuad.Visible));
            Assert.True(p.WaitFor(() => !GlobalClass.QuadScan.OptRun && RunButtonsBack(), 60000));
            Assert.InRange(double.Parse(p.Ui(() => Find<TextBox>(Dlg, "textBoxRes").Text)), 166, 200);
            Assert.InRange(GlobalClass.PeakWidth, 0.65, 0.7);
            Assert.InRange(GlobalClass.PeakMass, 68.96, 69.04);
            Assert.InRange(Math.Abs(double.Parse(p.Ui(() => Find<TextBox>(Dlg, "textBoxCal").Text))), 0, 0.1);
            Assert.Empty(p.TakeBoxes());
        }

        // Precursor Run on m/z 69 from resolution 999 charts the peak with its resolution and puts the 999 back.
        [Fact]
        public void PrecursorRunChartsThePeakAndRestoresTheResolution()
        {
            Scanning();
            Pick("dropBoxMass", 69);
            Type("textBoxRes", "999");
            Click("buttonPrecursor");
            Assert.True(p.WaitFor(() => !GlobalClass.QuadScan.PreRun && RunButtonsBack(), 60000));
            frmQuadDecadeRun run = p.Main.dlgQuadDecadeRun;
            Assert.StartsWith("Precursor Run at m/z 69: Resolution = ", p.Ui(() => run.DecadeRunInfo));
            Assert.Equal(new[] { "m/z 69", "10x" }, p.Ui(() => run.chartScope.Series.Select(x => x.Name).ToArray()));
            Assert.True(p.WaitFor(() => Find<TextBox>(Dlg, "textBoxRes").Text == "999.0"));
            p.Ui(() => run.Close());
            Assert.Empty(p.TakeBoxes());
        }

        #region Error paths

        // A resolution typed as text is refused by Optimize with an error, and the run buttons stay usable.
        [Fact]
        public void MistypedResolutionLeavesTheRunButtonsUsable()
        {
            Scanning();
            Type("textBoxRes", "abc");
            Click("buttonOptimize");
            Assert.Contains(p.TakeBoxes(), b => b.Contains("buttonOptimize_Click"));
            Assert.False(GlobalClass.QuadScan.OptRun);
            Assert.True(p.Ui(RunButtonsBack));
            Type("textBoxRes", "100");
        }

        #endregion
    }
}
