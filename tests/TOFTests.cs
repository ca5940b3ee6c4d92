using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml;
using Xunit;
using static Selnotor.Tests.ProgramFixture;

namespace Selnotor.Tests
{
    /// <summary>
    /// The time-of-flight jobs from the main window's menu on the sample files, through the simulated NI-SCOPE card
    /// (ions 18, 28, 32, 40, 44 at 1.6098 µs·sqrt(m)). The scan hands on one spectrum every 5 s.
    /// </summary>
    [Collection("Program")]
    public class TOFTests : IDisposable
    {
        readonly ProgramFixture p;
        readonly string dir = Path.Combine(Path.GetTempPath(), "toftests-" + Guid.NewGuid().ToString("N"));

        public TOFTests(ProgramFixture p) { this.p = p; Directory.CreateDirectory(dir); p.TakeBoxes(); }

        public void Dispose()
        {
            if (Tof.IsConnected) ScanOff();
            p.Ui(() => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is frmTrendReview || f is frmScanTOFSetup || f is frmCalTOF).ToList()) f.Hide(); });
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        #region Helpers

        static frmScanTOF Tof => GlobalClass.TOFScan;
        frmScope Mass => p.Main.dlgScopeProf;
        frmScope Time => p.Main.dlgScopeTOFTime;

        static FieldInfo F(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        void Click(string text) => Items(p.Main.MainMenuStrip.Items).First(i => i.Text.Replace("&", "") == text).PerformClick();
        void Menu(string text) => p.Ui(() => Click(text));

        // Types into a box and leaves it, as the user does.
        static void Edit(Form f, string box, string text)
        {
            TextBox t = Find<TextBox>(f, box);
            t.Text = text;
            typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(t, new object[] { EventArgs.Empty });
        }

        // Scan On again; a spectrum already fetched is still handed on (after a 5 s wait), then the scan ends.
        void ScanOff()
        {
            int n = p.Ui(() => { int c = Tof.SpecCount; if (Tof.IsConnected) Click("TOF Scan On"); return c; });
            p.WaitFor(() => Tof.SpecCount != n, 12000);
        }

        // Clicks a File menu item of the form and answers its file dialog with path, as Mono's dialogs give it ('/').
        void ChooseFile(Form f, string item, string path) => Ui.ChooseFile(p, () => ((ToolStripMenuItem)F(f, item).GetValue(f)).PerformClick(), path);

        static DataPoint Peak(frmScope s) => s.chartScope.Series["RealTime"].Points.OrderBy(pt => pt.YValues[0]).Last();

        static double[] Coefs(XmlDocument d) => new[] { 1, 2, 3 }.Select(i => double.Parse(d.SelectSingleNode("//TOFCal/CalCoef" + i).InnerText)).ToArray();

        #endregion

        // Scan On in the TOF menu: spectra keep coming in both scopes, the ions in place (m/z 28 at its flight time,
        // intensities in mV); Scan On again stops them.
        [Fact]
        public void ScanOnShowsRepeatedSpectraInBothScopesAndScanOffStopsThem()
        {
            Menu("TOF Mass Scope");
            Menu("TOF Time Scope");
            int first = p.Ui(() => Tof.SPECTRUM_COUNTER), stopped = -1;
            Menu("TOF Scan On");
            try
            {
                Assert.True(Tof.IsConnected);
                // each spectrum is drawn in both scopes
                Assert.True(p.WaitFor(() => Tof.SPECTRUM_COUNTER >= first + 4, 30000));
                Assert.InRange(p.Ui(() => Peak(Mass)).XValue, 27.5, 28.5);
                DataPoint t = p.Ui(() => Peak(Time));
                Assert.InRange(t.XValue, GlobalClass.MasstoTime(28) - 5, GlobalClass.MasstoTime(28) + 5);
                Assert.InRange(t.YValues[0], 30, 50);
                stopped = p.Ui(() => { Click("TOF Scan On"); return Tof.SPECTRUM_COUNTER; });
            }
            finally { ScanOff(); }
            Assert.False(Tof.IsConnected);
            Assert.Equal(stopped, p.Ui(() => Tof.SPECTRUM_COUNTER));
            Assert.Empty(p.TakeBoxes());
        }

        // The TOF Mass scope on Creep, zoomed in where the spectrum has no point, with a top label on a peak: each
        // spectrum is drawn, the label anchored to its point, without an error box.
        [Fact]
        public void MassScopeOnCreepOffTheSpectrumWithATopLabelDrawsEachSpectrum()
        {
            Menu("TOF Mass Scope");
            ComboBox mode = Find<ComboBox>(Mass, "cboScopeMode");
            int first = p.Ui(() =>
            {
                mode.SelectedItem = "Creep";
                Tof.topLabels["m/z 28"] = 10;
                return Tof.SPECTRUM_COUNTER;
            });
            Menu("TOF Scan On");
            try
            {
                // zoomed once the first spectra, which set the view to the whole trace, are drawn
                Assert.True(p.WaitFor(() => Tof.SPECTRUM_COUNTER >= Math.Max(first + 1, 2), 30000));
                int zoomed = p.Ui(() => { Mass.chartScope.ChartAreas[0].AxisX.ScaleView.Zoom(-1000, -900); return Tof.SPECTRUM_COUNTER; });
                Assert.True(p.WaitFor(() => Tof.SPECTRUM_COUNTER >= zoomed + 2, 30000));
                Assert.Contains("m/z 28", p.Ui(() => Mass.chartScope.Annotations.OfType<CalloutAnnotation>().Select(a => a.Text).ToArray()));
            }
            finally { ScanOff(); p.Ui(() => { Tof.topLabels.Clear(); mode.SelectedIndex = 0; Mass.chartScope.ChartAreas[0].AxisX.ScaleView.ZoomReset(0); }); }
            Assert.Empty(p.TakeBoxes());
        }

        // Setup > TOF Calibration: a new ion mass gets its theoretical time; Apply fits m = (c1·t + c2)² + c3 through the
        // three measured points, puts it in use and saves it.
        [Fact]
        public void CalibrationApplyFitsTheCoefficientsThroughTheThreePoints()
        {
            string saved = GlobalClass.XmlCalTOFDoc.OuterXml, savedPath = GlobalClass.caCalTOFPathName, file = Path.Combine(dir, "fit.caltof");
            Menu("TOF Calibration...");
            frmCalTOF cal = p.Main.dlgCalTOF;
            try
            {
                p.Ui(() =>
                {
                    F(cal, "tmpCalFile").SetValue(cal, file);
                    Edit(cal, "textBoxIonMass3", "40");
                    Edit(cal, "textBoxIonTof1", "6.930");
                    Edit(cal, "textBoxIonTof2", "8.618");
                    Edit(cal, "textBoxIonTof3", "10.281");
                });
                Assert.Equal("10.181", p.Ui(() => Find<TextBox>(cal, "textBoxIonToTheo3").Text));
                p.Ui(() => Find<Button>(cal, "buttonApply").PerformClick());

                double[] c = Coefs(GlobalClass.XmlCalTOFDoc);
                foreach (double[] mt in new[] { new[] { 18, 6.930 }, new[] { 28, 8.618 }, new[] { 40, 10.281 } })
                    Assert.Equal(mt[0], Math.Pow(c[0] * mt[1] + c[1], 2) + c[2], 2);
                Assert.NotEqual(0.62121, c[0]);
                XmlDocument onDisk = new XmlDocument();
                onDisk.Load(file);
                Assert.Equal(c, Coefs(onDisk));
                Assert.Equal(file, GlobalClass.caCalTOFPathName.TrimEnd('\0'));
                Assert.False(p.Ui(() => Find<Button>(cal, "buttonApply").Enabled));
            }
            finally
            {
                lock (GlobalClass.XmlCalTOFDoc) GlobalClass.XmlCalTOFDoc.LoadXml(saved);
                GlobalClass.caCalTOFPathName = savedPath;
                p.Ui(() => Find<Button>(cal, "buttonCancel").PerformClick());
            }
            Assert.Empty(p.TakeBoxes());
        }

        // Setup > TOF Scan Setup: Apply puts the edits in the running setup (the spectrum length following the masses),
        // saves them and tells the scan.
        [Fact]
        public void SetupApplyPutsTheEditsIntoTheRunningSetupAndItsFile()
        {
            string saved = GlobalClass.XmlScanTOFDoc.OuterXml, savedPath = GlobalClass.caScanTOFSetupPathName, file = Path.Combine(dir, "apply.scntof");
            Menu("TOF Scan Setup...");
            frmScanTOFSetup setup = p.Main.dlgScanTOFSetup;
            try
            {
                p.Ui(() =>
                {
                    F(setup, "tmpScanTofFl").SetValue(setup, file);
                    Edit(setup, "textBoxEndMass", "100");
                    Edit(setup, "textBoxPtsToAve", "4");
                    Find<Button>(setup, "buttonApply").PerformClick();
                });
                XmlElement root = GlobalClass.XmlScanTOFDoc.DocumentElement;
                Assert.Equal("100.000", root["EndMass"].InnerText);
                // 1000 MS/s from the flight time of m/z 1 to that of m/z 100
                string len = ((int)((GlobalClass.MasstoTime(100) - GlobalClass.MasstoTime(1)) + .5)).ToString();
                Assert.Equal(len, root["MinSpecLen"].InnerText);
                Assert.Equal(len, p.Ui(() => Find<TextBox>(setup, "textBoxMinSpecLen").Text));
                XmlDocument onDisk = new XmlDocument();
                onDisk.Load(file);
                Assert.Equal(root.OuterXml, onDisk.DocumentElement.OuterXml);
                Assert.Equal(file, GlobalClass.caScanTOFSetupPathName.TrimEnd('\0'));
                Assert.Equal(4u, Tof.SpecNumAve);
                Assert.True(Tof.HasNewPara);
                Assert.False(p.Ui(() => Find<Button>(setup, "buttonApply").Enabled));
            }
            finally
            {
                lock (GlobalClass.XmlScanTOFDoc) GlobalClass.XmlScanTOFDoc.LoadXml(saved);
                GlobalClass.caScanTOFSetupPathName = savedPath;
                Tof.SpecNumAve = 10;
                Tof.HasNewPara = false;
                p.Ui(() => Find<Button>(setup, "buttonCancel").PerformClick());
            }
            Assert.Empty(p.TakeBoxes());
        }

        // TOF Calibration's File > Save As, then Load through the file dialogs: the saved values come back.
        [Fact]
        public void CalibrationSaveAsThenLoadThroughTheFileDialogs()
        {
            string file = Path.Combine(dir, "mine.caltof");
            Menu("TOF Calibration...");
            frmCalTOF cal = p.Main.dlgCalTOF;
            try
            {
                string mass = p.Ui(() => Find<TextBox>(cal, "textBoxIonMass3").Text);
                ChooseFile(cal, "saveTOFCalibrationFileAsToolStripMenuItem", file);
                p.Ui(() => Edit(cal, "textBoxIonMass3", "40"));
                ChooseFile(cal, "loadTOFCalibrationFileToolStripMenuItem", file);
                Assert.Equal(mass, p.Ui(() => Find<TextBox>(cal, "textBoxIonMass3").Text));
                Assert.Equal("Editing: " + file, p.Ui(() => Find<Label>(cal, "labelFileName").Text));
            }
            finally { p.Ui(() => Find<Button>(cal, "buttonCancel").PerformClick()); }
            Assert.Empty(p.TakeBoxes());
        }

        // TOF Scan Setup's File > Save As, then Load through the file dialogs: the saved values come back; a broken
        // file's Load leaves them.
        [Fact]
        public void SetupSaveAsThenLoadThroughTheFileDialogs()
        {
            string file = Path.Combine(dir, "mine.scntof");
            Menu("TOF Scan Setup...");
            frmScanTOFSetup setup = p.Main.dlgScanTOFSetup;
            try
            {
                p.Ui(() => Edit(setup, "textBoxEndMass", "150"));
                ChooseFile(setup, "saveAsToolStripMenuItem", file);
                p.Ui(() => Edit(setup, "textBoxEndMass", "120"));
                ChooseFile(setup, "loadToolStripMenuItem", file);
                Assert.Equal("150.000", p.Ui(() => Find<TextBox>(setup, "textBoxEndMass").Text));

                // A file that is not a setup is refused, and the loaded setup stays the one being edited.
                File.WriteAllText(Path.Combine(dir, "cut.scntof"), "<TOFScan><EndMass>90");
                ChooseFile(setup, "loadToolStripMenuItem", Path.Combine(dir, "cut.scntof"));
                Assert.Contains(p.TakeBoxes(), b => b.Contains("loadToolStripMenuItem_Click"));
                Assert.Equal("150.000", p.Ui(() => ((XmlDocument)F(setup, "xmlEditScanTOFDoc").GetValue(setup)).SelectSingleNode("//EndMass").InnerText));
            }
            finally { p.Ui(() => Find<Button>(setup, "buttonCancel").PerformClick()); }
            Assert.Empty(p.TakeBoxes());
        }

        // The TOF Mass scope's Acquire, by count: the .msd file holds the spectra asked for, read back as TOF_MT spectra,
        // and the dialog is told the save has ended.
        [Fact]
        public void AcquireSavesTheCountAskedToAnMsdFileThatReadsBackAsTofSpectra()
        {
            string file = Path.Combine(dir, "tof.msd");
            Menu("TOF Mass Scope");
            int first = p.Ui(() => Tof.SPECTRUM_COUNTER);
            Menu("TOF Scan On");
            try
            {
                // Acquire is usable once a spectrum is drawn
                Assert.True(p.WaitFor(() => Tof.SPECTRUM_COUNTER > first, 20000));
                IAsyncResult dialog = p.Main.BeginInvoke((Action)(() => Find<Button>(Mass, "buttonAcquire").PerformClick()));
                frmScopeAcquire acq = null;
                Assert.True(p.WaitFor(() => (acq = Application.OpenForms.OfType<frmScopeAcquire>().FirstOrDefault(f => f.Visible)) != null, 10000));
                p.Ui(() =>
                {
                    Find<TextBox>(acq, "textBoxFile").Text = file;
                    Find<NumericUpDown>(acq, "numericUpDownNum").Value = 2;
                    Find<Button>(acq, "buttonStart").PerformClick();
                });
                Assert.True(p.WaitFor(() => Tof.IsSaving, 5000));
                // the dialog is told that the save has ended
                Assert.True(p.WaitFor(() => Find<Button>(acq, "buttonStart").Enabled, 40000));
                Assert.False(Tof.IsSaving || ((MsdFileIO)F(Tof, "TOFWriter").GetValue(Tof)).WriteInProgress);
                p.Ui(() => Find<Button>(acq, "buttonClose").PerformClick());
                Assert.True(dialog.AsyncWaitHandle.WaitOne(10000));
            }
            finally { ScanOff(); }

            MsdFileIO read = new MsdFileIO();
            List<Spectrum> specs = read.ReadAndProcessMsdFile(file);
            Assert.Equal(InstrumentType.TOF_MT, read.MasterHeader.InstType);
            Assert.Equal(2, specs.Count);
            Assert.All(specs, s => Assert.IsType<SpectrumTOF_MT>(s));
            Assert.All(specs, s => Assert.InRange(s.Data.OrderBy(d => d[1]).Last()[2], 27.5, 28.5));
            Assert.Empty(p.TakeBoxes());
        }

        // The baseline is in mV: it is added to the card's volts once they are in mV.
        [Fact]
        public void SpectrumIntensityIsTheCardSignalInMillivoltsPlusTheBaseline()
        {
            string saved = GlobalClass.XmlScanTOFDoc.OuterXml;
            try
            {
                GlobalClass.XmlScanTOFDoc.SelectSingleNode("//TOFScan/Baseline").InnerText = "1.500";
                SpectrumTOF_MT s = (SpectrumTOF_MT)Call(Tof, "makeTOFSpectrum", new[] { 0.002, 0.010, -0.001 }, DateTime.Now);
                Assert.Equal(new[] { 3.5, 11.5, 0.5 }, s.Data.Select(d => Math.Round(d[1], 9)));
                Assert.Equal(11.5, s.MaxIntensity, 9);
                Assert.Equal(0.5, s.MinIntensity, 9);
            }
            finally { lock (GlobalClass.XmlScanTOFDoc) GlobalClass.XmlScanTOFDoc.LoadXml(saved); }
            Assert.Empty(p.TakeBoxes());
        }

        // A setup file whose Selnotor pulse time is beyond 1000 µs loads as 1000 µs with the range notice, as typing it would.
        [Fact]
        public void LoadingAPulseTimeBeyondItsRangeIsCorrectedWithTheNotice()
        {
            string file = Path.Combine(dir, "pulse.scntof");
            XmlDocument d = new XmlDocument();
            d.LoadXml(GlobalClass.XmlScanTOFDoc.OuterXml);
            d.SelectSingleNode("//TOFScan/Trigger/Frequency").InnerText = "100.0";
            d.SelectSingleNode("//TOFScan/Trigger/Selnotor/PulseTime").InnerText = "2000.000";
            d.Save(file);
            Menu("TOF Scan Setup...");
            frmScanTOFSetup setup = p.Main.dlgScanTOFSetup;
            try
            {
                // what File > Load does with the file chosen
                p.Ui(() => { ((XmlDocument)F(setup, "xmlEditScanTOFDoc").GetValue(setup)).Load(file); Call(setup, "initCtrlsWithNewTOFScan"); });
                Assert.Equal("1000.000", p.Ui(() => Find<TextBox>(setup, "textBoxTPulseTime").Text));
                Assert.Contains(p.TakeBoxes(), b => b.Contains("range checks failed"));
            }
            finally { p.Ui(() => Find<Button>(setup, "buttonCancel").PerformClick()); }
            Assert.Empty(p.TakeBoxes());
        }

        // Cancel after switching the trigger leaves nothing to apply, so leaving the program asks nothing.
        [Fact]
        public void CancelAfterATriggerChangeLeavesNothingToSave()
        {
            Menu("TOF Scan Setup...");
            frmScanTOFSetup setup = p.Main.dlgScanTOFSetup;
            p.Ui(() => Find<RadioButton>(setup, "radioButtonExtern").PerformClick());
            Assert.True(p.Ui(() => Find<Button>(setup, "buttonApply").Enabled));
            p.Ui(() => Find<Button>(setup, "buttonCancel").PerformClick());
            Menu("TOF Scan Setup...");
            Assert.True(p.Ui(() => Find<RadioButton>(setup, "radioButtonSelnotor").Checked));
            Assert.False(p.Ui(() => Find<Button>(setup, "buttonApply").Enabled));
            p.Ui(() => setup.CheckForScanSave());
            Assert.Empty(p.TakeBoxes());
        }

        // Time to Mass in the TOF Time scope's menu shows Buffer A's flight times as m/z in the TOF Mass scope (opened for
        // it if need be, no other window), by the TOF calibration.
        [Fact]
        public void TimeToMassConvertsBufferAWithTheTofCalibration()
        {
            Menu("TOF Time Scope");
            try
            {
                p.Ui(() =>
                {
                    Series a = new Series("BufferA") { ChartArea = "Default" };
                    foreach (double t in new[] { 6830.0, 8518.0, 10678.0 })
                        a.Points.AddXY(t, 5.0);
                    Time.chartScope.Series.Add(a);
                    ((ToolStripMenuItem)F(Time, "timeToMassToolStripMenuItem").GetValue(Time)).PerformClick();
                });
                Assert.True(p.Ui(() => Mass.Visible));
                Assert.DoesNotContain(p.Ui(() => Application.OpenForms.OfType<frmScope>().Select(f => f.Text).ToArray()), t => t == "Scope");
                double[] m = p.Ui(() => Mass.chartScope.Series["BufferA"].Points.Select(pt => pt.XValue).ToArray());
                Assert.Equal(new[] { 18.0, 28.0, 44.0 }, m.Select(x => Math.Round(x, 1)));
            }
            finally
            {
                p.Ui(() => { foreach (frmScope s in new[] { Time, Mass }) if (s.chartScope.Series.FindByName("BufferA") is Series b) s.chartScope.Series.Remove(b); });
            }
            Assert.Empty(p.TakeBoxes());
        }
    }
}
