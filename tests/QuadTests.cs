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
    /// The quadrupole jobs from the main window through the NI stand-in (peaks at m/z 18, 28, 32, 44, 69, ...):
    /// scan on/off with the "Quad Profile" scope, scan setup, calibration, the quad test runs and their reports,
    /// and saving quad spectra to an .msd file.
    /// </summary>
    [Collection("Program")]
    public class QuadTests : IDisposable
    {
        readonly ProgramFixture p;
        readonly string dir = Path.Combine(Path.GetTempPath(), "quadtests-" + Guid.NewGuid().ToString("N"));
        readonly Dictionary<string, string> saved = new Dictionary<string, string>();

        public QuadTests(ProgramFixture p)
        {
            this.p = p;
            Directory.CreateDirectory(dir);
            foreach (string f in new[] { "Default.scnq", "Default.calq" })
                saved[f] = File.ReadAllText(Path.Combine("Config", f));
        }

        public void Dispose()
        {
            p.QuadOff();
            foreach (var kv in saved)
                File.WriteAllText(Path.Combine("Config", kv.Key), kv.Value);
            p.Ui(() => { GlobalClass.XmlScanQuadDoc.LoadXml(saved["Default.scnq"]); GlobalClass.XmlCalQuadDoc.LoadXml(saved["Default.calq"]); });
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        #region Helpers

        void Menu(string text) => p.Ui(() => Items(p.Main.MainMenuStrip.Items).First(i => i.Text.Replace("&", "").StartsWith(text)).PerformClick());

        frmScope Scope => p.Main.dlgScopeQuad;

        // Opens the "Quad Profile" scope and turns the scan on from the Quad menu.
        void ScanOn()
        {
            Menu("Quad Profile Scope");
            if (!GlobalClass.QuadScan.IsConnected) Menu("Quad Scan On");
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.IsScanning && Scope.chartScope.Series.FindByName("RealTime") != null));
        }

        frmQuadTest QuadTest => p.Main.dlgQuadTest;

        // Types into a field of a dialog and leaves it, as the user tabbing on would.
        static void Type(Form f, string box, string text)
        {
            Find<TextBox>(f, box).Text = text;
            f.GetType().GetMethod(box + "_Leave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
        }

        static ToolStripMenuItem ScopeItem(frmScope scope, string name) =>
            Items(Find<MenuStrip>(scope, "menuScope").Items).Single(i => i.Name == name);

        static string Run(string cmd, string args)
        {
            var psi = new System.Diagnostics.ProcessStartInfo(cmd, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var pr = System.Diagnostics.Process.Start(psi)) { string o = pr.StandardOutput.ReadToEnd(); pr.WaitForExit(); return o; }
        }

        static object F(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance) is System.Reflection.FieldInfo f) return f.GetValue(o);
            throw new MissingFieldException(name);
        }

        // A dialog's File menu entry that opens a file dialog: the path is typed into it and Open/Save pressed.
        void FileMenu(Form dlg, string item, string path)
        {
            IAsyncResult r = p.Main.BeginInvoke((Action)(() => ((ToolStripMenuItem)F(dlg, item)).PerformClick()));
            FileDialog d = null;
            Assert.True(p.WaitFor(() => (d = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "DialogForm")
                .Select(f => F(f, "owner")).OfType<FileDialog>().FirstOrDefault()) != null, 10000), item);
            p.Ui(() => { ((ComboBox)F(d, "fileNameComboBox")).Text = path; ((Button)F(d, "openSaveButton")).PerformClick(); });
            Assert.True(r.AsyncWaitHandle.WaitOne(30000));
        }

        // Types a value into the calibration grid's value cell (or its mass cell) for a mass, as the user editing that
        // cell would.
        void Edit(frmCalQuad cal, string mass, string value, int column = 1) => p.Ui(() =>
        {
            DataGridView grid = Find<DataGridView>(cal, "dataGridViewMassCal");
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells[0].Value) == mass).Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = value;
            grid.EndEdit();
        });

        // Quad Test open, scan on at 0.1 s per scan so a run of ten spectra per mass takes a second.
        void QuadTestScanning()
        {
            ScanOn();
            Menu("Quad Test");
            p.Ui(() => Type(QuadTest, "textBoxScanTime", "0.1"));
            Assert.Equal("0.10", GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/ScanTime").InnerText);
        }

        #endregion

        // Quad > Quad Scan On with the scope open: the live spectrum is drawn against m/z; averaging started from the
        // scope's Display dialog gives the "Average" series with the m/z 28 peak; Quad Scan On again turns it off.
        [Fact]
        public void QuadScanShowsTheSpectrumAgainstMassWithItsAverage()
        {
            ScanOn();
            p.Ui(() => Find<Button>(Scope, "buttonDisplay").PerformClick());
            frmScopeDisplay display = p.Ui(() => Application.OpenForms.OfType<frmScopeDisplay>().Single());
            p.Ui(() => Find<Button>(display, "buttonStart").PerformClick());
            Assert.True(p.WaitFor(() => Scope.chartScope.Series.FindByName("Average") is Series s && s.Points.Count > 0 && s.Points[0].XValue < 11));
            DataPoint[] avg = p.Ui(() => Scope.chartScope.Series["Average"].Points.ToArray());
            DataPoint top = avg.Where(d => d.XValue > 26 && d.XValue < 30).OrderBy(d => d.YValues[0]).Last();
            Assert.InRange(top.XValue, 27.8, 28.2);
            Assert.True(top.YValues[0] > 1000, "peak " + top.YValues[0]);
            Assert.InRange(avg.First().XValue, 9.9, 10.1);
            Assert.InRange(avg.Last().XValue, 99.5, 100.1);
            DataPoint[] live = p.Ui(() => Scope.chartScope.Series["RealTime"].Points.ToArray());
            Assert.InRange(live.First().XValue, 9.9, 10.1);
            Assert.InRange(live.Last().XValue, 99.5, 100.1);
            p.Ui(() => Find<Button>(display, "buttonStop").PerformClick());
            p.Ui(() => display.Hide());

            Menu("Quad Scan On");
            Assert.True(p.WaitFor(() => !GlobalClass.QuadScan.IsScanning && !GlobalClass.QuadScan.IsConnected));
            // The newest spectrum's highest bin is found at its own m/z.
            p.Ui(() => Assert.Equal(GlobalClass.QuadScan.QuadSpecList.Last().Maxmz, GlobalClass.QuadScan.FindMaxMass(), 6));
            Assert.Empty(p.TakeBoxes());
        }

        // Quad Test > Res Run on m/z 18 charts the averaged peak with its resolution in the header, and the report's
        // File > Save to PDF writes a PDF in the Data folder holding the header text and the chart's image.
        [Fact]
        public void ResolutionRunWritesItsPdf()
        {
            QuadTestScanning();
            p.Ui(() => Find<Button>(QuadTest, "buttonResRun").PerformClick());
            Assert.True(p.WaitFor(() => !GlobalClass.QuadScan.DecadeRun && !Find<Button>(QuadTest, "buttonStopRun").Enabled, 30000));
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.IsScanning));   // the scan goes on with the settings from before the run
            frmQuadDecadeRun run = p.Main.dlgQuadDecadeRun;
            string header = p.Ui(() => run.DecadeRunInfo);
            Assert.StartsWith("Resolution Run at m/z 18: Resolution = ", header);
            Assert.Empty(p.TakeBoxes());

            string[] before = Directory.GetFiles("Data", "*.pdf");
            p.Ui(() => ScopeItem(run, "saveToPdfToolStripMenuItem").PerformClick());
            string pdf = Directory.GetFiles("Data", "Resolution Run *.pdf").Except(before).Single();
            try
            {
                Assert.Contains("m/z 18", Run("pdftotext", "\"" + pdf + "\" -"));
                Assert.Contains(header.Substring(0, 20), Run("pdftotext", "\"" + pdf + "\" -"));
                Assert.True(Run("pdfimages", "-list \"" + pdf + "\"").Split('\n').Length > 3);
            }
            finally { File.Delete(pdf); p.Ui(() => run.Close()); }
            Assert.Empty(p.TakeBoxes());
        }

        // Setup > Quad Scan Setup: new start and end masses, Apply: the running scan takes the new range at once and
        // the setup file holds it.
        [Fact]
        public void ScanSetupApplyMovesTheRunningScan()
        {
            ScanOn();
            Menu("Quad Scan Setup");
            frmScanQuadSetup setup = p.Main.dlgScanQuadSetup;
            p.Ui(() => { Type(setup, "textBoxStartMass", "40"); Type(setup, "textBoxEndMass", "80"); Find<Button>(setup, "buttonApplyScan").PerformClick(); });
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.QuadSpecList.LastOrDefault() is Spectrum s && s.Data[0][2] == 40));
            Spectrum last = p.Ui(() => GlobalClass.QuadScan.QuadSpecList.Last());
            Assert.InRange(last.Data[last.NumPoints - 1][2], 79.5, 80.01);
            Assert.Contains("<StartMass>40</StartMass>", File.ReadAllText(Path.Combine("Config", "Default.scnq")));
            p.Ui(() => { GlobalClass.XmlScanQuadDoc.LoadXml(saved["Default.scnq"]); Find<Button>(setup, "buttonCancel").PerformClick(); });
            Assert.Empty(p.TakeBoxes());
        }

        // Setup > Quad Calibration, Resolution array: a duplicate mass is refused; a value edited in the grid and applied
        // reaches the calibration, its file and the running scan's resolution output (ao1 = value / 100); an edit then
        // cancelled reaches nothing; a Calibration value applied reaches Quad Test's fields for its selected mass.
        [Fact]
        public void CalibrationApplyReachesTheScanAndCancelDropsTheEdit()
        {
            ScanOn();
            Menu("Quad Calibration");
            frmCalQuad cal = p.Main.dlgCalQuad;
            string Res(string mass) => GlobalClass.XmlCalQuadDoc.SelectNodes("//QRes_Cal/Cal_Res").Cast<System.Xml.XmlNode>().Select(n => n.InnerText).Single(t => t.StartsWith(mass + ","));
            p.Ui(() => Find<ComboBox>(cal, "comboxMassPos").SelectedIndex = 1);

            // A mass typed over with one already listed is refused and put back; the next edit is taken as usual.
            Edit(cal, "131", "69", 0);
            Assert.Contains(p.TakeBoxes(), b => b.Contains("Duplicate mass 69"));
            Edit(cal, "69", "300");
            p.Ui(() => Find<Button>(cal, "buttonApplyCal").PerformClick());
            Assert.Equal("69,300", Res("69").Replace(" ", ""));
            Assert.Equal(7, GlobalClass.XmlCalQuadDoc.SelectNodes("//QMass_Cal/Cal_Mass").Count);   // the other arrays are kept whole
            Assert.Contains("69,300", File.ReadAllText(Path.Combine("Config", "Default.calq")));
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.dmassArray is double[,] a && Math.Abs(Enumerable.Range(0, a.GetLength(1)).Max(k => a[1, k]) - 3.0) < 0.01));

            Edit(cal, "131", "500");
            p.Ui(() => Find<Button>(cal, "buttonCancel").PerformClick());
            Assert.Equal(120.0, double.Parse(Res("131").Split(',')[1]));
            Assert.False(p.Ui(() => cal.Visible));

            // With Quad Test on mass 69, a calibration value applied for it shows in Quad Test's fields for that mass.
            Menu("Quad Test");
            Menu("Quad Calibration");
            p.Ui(() =>
            {
                Find<ComboBox>(QuadTest, "dropBoxMass").SelectedItem = 69;
                Ui.Call(QuadTest, "dropBoxMass_SelectionChangeCommitted", null, EventArgs.Empty);
                Find<ComboBox>(cal, "comboxMassPos").SelectedIndex = 0;
            });
            Edit(cal, "69", "0.5");
            p.Ui(() => Find<Button>(cal, "buttonApplyCal").PerformClick());
            Assert.Equal("69", p.Ui(() => Find<ComboBox>(QuadTest, "dropBoxMass").Text));
            Assert.Equal("0.50", p.Ui(() => Find<TextBox>(QuadTest, "textBoxCal").Text));
            Assert.Empty(p.TakeBoxes());
        }

        // Quad > Quad Scan On before the "Quad Profile" scope was ever opened (the scan still reaches the scope, for its
        // meter): no error box, and the scope opened then draws the live spectrum.
        [Fact]
        public void QuadScanOnBeforeTheScopeIsOpenedShowsInTheScope()
        {
            Series old = p.Ui(() => { Scope.Hide(); return Scope.chartScope.Series.FindByName("RealTime"); });
            if (!GlobalClass.QuadScan.IsConnected) Menu("Quad Scan On");
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.IsScanning && GlobalClass.QuadScan.SpecCount >= 2));
            Menu("Quad Profile Scope");
            Assert.True(p.WaitFor(() => Scope.chartScope.Series.FindByName("RealTime") is Series s && s != old && s.Points.Count > 0));
            Assert.Empty(p.TakeBoxes());
        }

        // Setup > Quad Scan Setup: File > Save As writes the edited setup to a file; after another edit, File > Load of
        // that file (Mono's file dialog gives paths with '/') brings the saved value back.
        [Fact]
        public void ScanSetupSaveAsThenLoadReadsTheFileBack()
        {
            Menu("Quad Scan Setup");
            frmScanQuadSetup setup = p.Main.dlgScanQuadSetup;
            string file = Path.Combine(dir, "mine.scnq");
            p.Ui(() => Type(setup, "textBoxStartMass", "30"));
            FileMenu(setup, "saveAsToolStripMenuItem", file);
            p.Ui(() => Type(setup, "textBoxStartMass", "40"));
            FileMenu(setup, "loadToolStripMenuItem", file);
            Assert.Equal("30", p.Ui(() => Find<TextBox>(setup, "textBoxStartMass").Text));
            Assert.Contains("<StartMass>30</StartMass>", File.ReadAllText(file));
            p.Ui(() => Find<Button>(setup, "buttonCancel").PerformClick());
            Assert.Empty(p.TakeBoxes());
        }

        // Setup > Quad Calibration, Calibration array: an edit saved with File > Save As comes back with File > Load after
        // another edit; applied with Quad Test closed, it reaches the calibration and leaves the scan range as set up.
        [Fact]
        public void CalibrationSaveAsThenLoadReadsTheFileBack()
        {
            string oldPath = GlobalClass.caCalQuadPathName, file = Path.Combine(dir, "mine.calq");
            Menu("Quad Calibration");
            frmCalQuad cal = p.Main.dlgCalQuad;
            p.Ui(() => { QuadTest.Hide(); Find<ComboBox>(cal, "comboxMassPos").SelectedIndex = 0; });
            try
            {
                Edit(cal, "69", "0.5");
                FileMenu(cal, "saveAsToolStripMenuItem", file);
                Edit(cal, "69", "0.9");
                FileMenu(cal, "loadToolStripMenuItem", file);
                p.Ui(() => Find<Button>(cal, "buttonApplyCal").PerformClick());
                Assert.Contains("<Cal_Mass>69,0.5</Cal_Mass>", File.ReadAllText(file));
                Assert.Contains("69,0.5", GlobalClass.XmlCalQuadDoc.SelectSingleNode("//QMass_Cal").InnerXml);
                Assert.Equal("10", GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/StartMass").InnerText);
            }
            finally { GlobalClass.caCalQuadPathName = oldPath; p.Ui(() => { GlobalClass.XmlCalQuadDoc.LoadXml(saved["Default.calq"]); Find<Button>(cal, "buttonCancel").PerformClick(); }); }
            Assert.Empty(p.TakeBoxes());
        }

        // Quad Test > Decade Run charts the seven masses side by side with the 10x trace, then the scan goes on with
        // its own range; the report's File > Print > Quick Print lands on the PDF printer with its header.
        [Fact]
        public void DecadeRunChartsEachMassAndPrints()
        {
            QuadTestScanning();
            p.Ui(() => Find<Button>(QuadTest, "buttonDecRun").PerformClick());
            Assert.True(p.WaitFor(() => !GlobalClass.QuadScan.DecadeRun && !Find<Button>(QuadTest, "buttonStopRun").Enabled, 60000));
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.IsScanning));
            frmQuadDecadeRun run = p.Main.dlgQuadDecadeRun;
            string[] names = p.Ui(() => run.chartScope.Series.Select(x => x.Name).ToArray());
            Assert.Equal(new[] { "m/z 18", "m/z 69", "m/z 131", "m/z 219", "m/z 414", "m/z 502", "m/z 614", "10x" }, names);
            for (int i = 0; i < 7; i++)
            {
                DataPoint[] pts = p.Ui(() => run.chartScope.Series[i].Points.ToArray());
                DataPoint top = pts.OrderBy(d => d.YValues[0]).Last();
                Assert.True(Math.Abs(top.XValue - (pts.First().XValue + pts.Last().XValue) / 2) <= 2, names[i]);
            }
            Assert.Equal("10", GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/StartMass").InnerText);
            Assert.False(Scope.Averaging);

            string pdfDir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            DateTime t0 = DateTime.Now.AddSeconds(-1);
            p.Ui(() => ScopeItem(run, "quickPrintToolStripMenuItem").PerformClick());
            Assert.True(SpinWait(() => Directory.GetFiles(pdfDir, "*.pdf").Any(f => File.GetLastWriteTime(f) >= t0 && Run("pdftotext", "\"" + f + "\" -").Contains("Decade Run for Quadrupole #:"))), "nothing printed");
            p.Ui(() => run.Close());
            Assert.Empty(p.TakeBoxes());
        }

        static bool SpinWait(Func<bool> cond, int ms = 30000)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; System.Threading.Thread.Sleep(250))
                if (cond()) return true;
            return false;
        }

        // The "Quad Profile" scope's Acquire dialog saves three scans to a trend file, showing them in trend review; its
        // Browse gives a name typed without extension the .trend that Trend Review lists. The file reads back through
        // MsdFileIO as quad spectra with the m/z 28 peak.
        [Fact]
        public void AcquireSavesQuadSpectraThatReadBackFromTheTrendFile()
        {
            ScanOn();
            string path = Path.Combine(dir, "quad.trend");
            IAsyncResult modal = p.Main.BeginInvoke((Action)(() => Find<Button>(Scope, "buttonAcquire").PerformClick()));
            Assert.True(p.WaitFor(() => Application.OpenForms.OfType<frmScopeAcquire>().Any(f => f.Visible)));
            frmScopeAcquire acq = p.Ui(() => Application.OpenForms.OfType<frmScopeAcquire>().Single());
            Ui.ChooseFile(p, () => Find<Button>(acq, "buttonBrowse").PerformClick(), Path.Combine(dir, "quad"));
            Assert.Equal(path, p.Ui(() => Find<TextBox>(acq, "textBoxFile").Text));
            p.Ui(() =>
            {
                Find<RadioButton>(acq, "radioButtonCount").Checked = true;
                Find<NumericUpDown>(acq, "numericUpDownNum").Value = 3;
                Find<Button>(acq, "buttonStart").PerformClick();
            });
            Assert.True(p.WaitFor(() => Find<Button>(acq, "buttonStart").Enabled));
            Assert.True(p.WaitFor(() => !GlobalClass.QuadScan.IsSaving));
            Assert.True(p.Ui(() => p.Main.dlgTrend.Visible));
            p.Ui(() => Find<Button>(acq, "buttonClose").PerformClick());
            Assert.True(modal.AsyncWaitHandle.WaitOne(10000));

            MsdFileIO msd = new MsdFileIO();
            List<Spectrum> specs = msd.ReadAndProcessMsdFile(path);
            Assert.Equal(InstrumentType.Q, msd.MasterHeader.InstType);
            Assert.InRange(specs.Count, 1, 3);
            foreach (Spectrum s in specs)
            {
                Assert.IsType<SpectrumQ>(s);
                double[] top = s.Data.Where(d => d[2] > 26 && d[2] < 30).OrderBy(d => d[1]).Last();
                Assert.InRange(top[2], 27.8, 28.2);
            }
            p.Ui(() => p.Main.dlgTrend.Hide());
            Assert.Empty(p.TakeBoxes());
        }

        #region Rules and error paths

        // A start mass set from outside (WCF) while scanning is taken up by the running scan.
        [Fact]
        public void StartMassSetThroughTheServiceMovesTheRunningScan()
        {
            ScanOn();
            Assert.Equal("Success", new SelnotorWCF().SetQuadScanStartMass(50));
            // The m/z 69 peak is at 69 once the ramp starts at 50 too (the bins are labelled from StartMass at once).
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.QuadSpecList.LastOrDefault() is Spectrum s && s.Data[0][2] == 50
                && Math.Abs(s.Data.Where(d => d[2] > 60 && d[2] < 80).OrderBy(d => d[1]).Last()[2] - 69) < 0.3));
            Assert.Empty(p.TakeBoxes());
        }

        // The sample pole-bias table has seven entries from m/z 18 and the scan starts at m/z 10: below the first pole
        // mass ao2 holds the first value instead of 0/0 = NaN.
        [Fact]
        public void PoleBiasBelowTheFirstPoleMassIsTheFirstValue()
        {
            ScanOn();
            double[] ao2 = Output(2);
            Assert.DoesNotContain(ao2, double.IsNaN);
            Assert.All(ao2, v => Assert.Equal(0.0, v));

            // A table of one entry holds its value (10 gives -10 / 5 = -2.0) on every sample.
            p.Ui(() => GlobalClass.XmlCalQuadDoc.SelectSingleNode("//QPole_Cal").InnerXml = "<Cal_Pole>18,10.0</Cal_Pole>");
            Restart();
            Assert.All(Output(2), v => Assert.Equal(-2.0, v));
            Assert.Empty(p.TakeBoxes());
        }

        // The samples that the running scan writes to analog output aoN.
        double[] Output(int n)
        {
            double[,] a = p.Ui(() => GlobalClass.QuadScan.dmassArray);
            return Enumerable.Range(0, a.GetLength(1)).Select(k => a[n, k]).ToArray();
        }

        // Scan off and on again, for new calibration or setup values; waits for the new output arrays.
        void Restart()
        {
            double[,] old = GlobalClass.QuadScan.dmassArray;
            p.QuadOff();
            ScanOn();
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.dmassArray != old));
        }

        // The mass ramp (ao0) is the same on every start from the same calibration, whatever table was read before it;
        // an empty mass table gives the plain m/z scale, at the sample's 10 V per 650 m/z.
        [Fact]
        public void MassRampFollowsOnlyTheMassTable()
        {
            p.Ui(() =>
            {
                GlobalClass.XmlCalQuadDoc.SelectSingleNode("//QMass_Cal").InnerXml = "<Cal_Mass>18,0.5</Cal_Mass><Cal_Mass>69,0.5</Cal_Mass>";
                GlobalClass.XmlCalQuadDoc.SelectSingleNode("//QMass_Prog_Cal").InnerXml = "<Cal_MProg>18,1</Cal_MProg><Cal_MProg>69,2</Cal_MProg><Cal_MProg>131,5</Cal_MProg>";
            });
            ScanOn();
            double[] first = Output(0);
            Restart();
            Assert.Equal(first, Output(0));

            p.Ui(() => GlobalClass.XmlCalQuadDoc.SelectSingleNode("//QMass_Cal").InnerXml = "");
            Restart();
            Assert.Equal(10 * 10.0 / 650, Output(0)[0], 9);
            Assert.Empty(p.TakeBoxes());
        }

        // A scan whose bins don't fill the record evenly (10000 samples, Oversample 7, no post-scan: 1428.6 bins) keeps
        // the whole bins and goes on drawing.
        [Fact]
        public void BinsThatDoNotFillTheRecordEvenlyKeepTheWholeOnes()
        {
            p.Ui(() =>
            {
                GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/Oversample").InnerText = "7";
                GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/PostScan").InnerText = "0";
            });
            ScanOn();
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.SpecCount >= 2 && GlobalClass.QuadScan.QuadSpecList.Count > 0));
            Assert.Equal(1428, p.Ui(() => GlobalClass.QuadScan.QuadSpecList.Last().NumPoints));
            Assert.Empty(p.TakeBoxes());
        }

        // A quad plot called with no spectrum list leaves the scope free, so the next scan is drawn.
        [Fact]
        public void APlotWithNoSpectrumListLeavesTheScopeFree()
        {
            List<Spectrum> list = GlobalClass.QuadScan.QuadSpecList;
            try
            {
                p.Ui(() => { GlobalClass.QuadScan.QuadSpecList = null; Scope.PlotQuadReducedData(); });
                Assert.False(GlobalClass.QuadScan.ScopeBusy);
            }
            finally { GlobalClass.QuadScan.QuadSpecList = list; }
        }

        // Quad Test > Auto (baseline) twice on the same signal: the baseline is kept and the noise it reports does not
        // grow with the baseline that was already set; the scan setup's Apply keeps the baseline.
        [Fact]
        public void BaselineNoiseDoesNotDependOnTheBaselineAlreadySet()
        {
            QuadTestScanning();
            Menu("Quad Scan Setup");
            double Auto()
            {
                p.Ui(() => Find<Button>(QuadTest, "buttonSetBaseline").PerformClick());
                Assert.True(p.WaitFor(() => !GlobalClass.QuadScan.BLRun && GlobalClass.QuadScan.IsScanning));
                return GlobalClass.QuadScan.NoiseSigma;
            }
            double first = Auto();
            string baseline = GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/Baseline").InnerText;
            Assert.True(double.Parse(baseline) > 1, baseline);
            Assert.True(p.WaitFor(() => Find<TextBox>(QuadTest, "textBoxBaseline").Text == baseline));
            double second = Auto();
            Assert.InRange(second, first * 0.9, first * 1.1);
            // The scan setup was handed the new baseline as well: its Apply keeps it.
            baseline = GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/Baseline").InnerText;
            p.Ui(() => Find<Button>(p.Main.dlgScanQuadSetup, "buttonApplyScan").PerformClick());
            Assert.Equal(baseline, GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/Baseline").InnerText);
            Assert.Empty(p.TakeBoxes());
        }

        // Norm in a decade run report scales to the tallest mass trace, the newest one included, never to the 10x trace.
        [Fact]
        public void DecadeReportNormScalesToTheNewestMassTrace()
        {
            List<Spectrum> Peak(double height)
            {
                SpectrumQ s = new SpectrumQ { NumPoints = 41, IntensitySums = new double[1], Data = new double[41][] };
                for (int i = 0; i < 41; i++) s.Data[i] = new double[] { i, height * Math.Exp(-(i - 20) * (i - 20) / 8.0), i / 10.0 };
                s.MaxIntensity = height;
                return new List<Spectrum> { s };
            }
            frmQuadDecadeRun run = p.Ui(() => { var r = new frmQuadDecadeRun(p.Main, "7", "4", true); r.Show(); r.ClearSeries("All"); return r; });
            try
            {
                run.chartDecadeRun(Peak(1000), 0, 18);
                run.chartDecadeRun(Peak(3000), 1, 69);
                p.Ui(() => Find<Button>(run, "btnNorm").PerformClick());
                Assert.Equal(3000, p.Ui(() => run.chartScope.ChartAreas[0].AxisY.Maximum), 0);
            }
            finally { p.Ui(() => run.Dispose()); }
            Assert.Empty(p.TakeBoxes());
        }

        // Typing a mass beyond the system range into the scan setup is held at the calibration's maximum (650).
        [Fact]
        public void ScanSetupHoldsAnOutOfRangeMassAtTheSystemMaximum()
        {
            Menu("Quad Scan Setup");
            frmScanQuadSetup setup = p.Main.dlgScanQuadSetup;
            p.Ui(() => Type(setup, "textBoxEndMass", "900"));
            Assert.Equal("650", p.Ui(() => Find<TextBox>(setup, "textBoxEndMass").Text));
            p.Ui(() => Find<Button>(setup, "buttonCancel").PerformClick());
            Assert.Equal("100", p.Ui(() => Find<TextBox>(setup, "textBoxEndMass").Text));
            Assert.Empty(p.TakeBoxes());
        }

        // A quad test run asked for while the quad is off is refused with a message, and no run starts.
        [Fact]
        public void QuadTestRunNeedsTheScan()
        {
            p.Ui(() => p.Main.SetQuad(false));
            Menu("Quad Test");
            p.Ui(() => Find<Button>(QuadTest, "buttonResRun").PerformClick());
            Assert.Contains(p.TakeBoxes(), b => b.Contains("Quadrupole must be scanning"));
            Assert.False(GlobalClass.QuadScan.DecadeRun);
            Assert.True(p.Ui(() => Find<Button>(QuadTest, "buttonResRun").Enabled));
        }

        // Calibration changes made before the calibration or scan setup dialog was ever opened leave them to load the
        // calibration when they open, without an error.
        [Fact]
        public void UnopenedDialogsIgnoreCalibrationChanges()
        {
            p.Ui(() => { new frmCalQuad(p.Main).OnSomeOneChangedGlobalCal(); new frmScanQuadSetup().OnSomeOneChangedGlobalCal(); });
            Assert.Empty(p.TakeBoxes());
        }

        #endregion
    }
}
