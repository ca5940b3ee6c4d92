using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    /// The QGA scan setup and the QGA scan, from the main window, against the QGA box stand-in on its own socat
    /// pty pair. Each test points the tune's QGA port at that pair (as frmTuneDlg does: QGAsend2QpBox(SetCommand))
    /// and puts back the port, the scan setup and the scope after.
    /// </summary>
    [Collection("Program")]
    public class QgaTests : IDisposable
    {
        readonly ProgramFixture p;
        readonly Process socat, box;
        readonly string link, oldPort, oldSetupPath, oldSetupXml, temp;
        const string PortId = "1301";

        static RgaWindow Qga { get { return GlobalClass.QGAScan; } }
        static XmlNode PortValue { get { return GlobalClass.XmlWrkTuneDoc.SelectSingleNode("//SelnotorElement[ElementID=\"" + PortId + "\"]/Value"); } }

        public QgaTests(ProgramFixture p)
        {
            this.p = p;
            temp = Path.Combine(Path.GetTempPath(), "qgatests-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(temp);
            link = Path.Combine(temp, "qga.tty");
            string dev = Path.Combine(temp, "box.tty");
            oldSetupPath = GlobalClass.caScanQGASetupPathName;
            oldSetupXml = GlobalClass.XmlScanQGADoc.OuterXml;
            oldPort = PortValue.InnerText;
            try
            {
                socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + link + " pty,raw,echo=0,link=" + dev) { UseShellExecute = false });
                for (int i = 0; i < 50 && !(File.Exists(link) && File.Exists(dev)); i++) Thread.Sleep(100);
                box = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QgaBox.exe") + "\" \"" + dev + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
                box.StandardOutput.ReadLine();      // "QGA box listening on ..."
                p.Ui(() =>
                {
                    PortValue.InnerText = link;
                    Qga.QGAsend2QpBox(Qga.SetCommand(PortId));
                });
                Assert.True(Qga.IsConnected, "connected to the QGA box on " + link);
                Assert.Empty(p.TakeBoxes());
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            try
            {
                p.Ui(() =>
                {
                    if (Qga.IsScanning) p.Main.SetQGA(false);
                    if (p.Main.dlgTrend.RealTmDisplayMode) p.Main.dlgTrend.StopRealTmDisplay();
                    // Back to the sample port; connecting waits for the worker's command in flight.
                    PortValue.InnerText = oldPort;
                    Qga.QGAsend2QpBox(Qga.SetCommand(PortId));
                    GlobalClass.caScanQGASetupPathName = oldSetupPath;
                    lock (GlobalClass.XmlScanQGADoc) GlobalClass.XmlScanQGADoc.LoadXml(oldSetupXml);
                    Qga.QGADisplayMode = RgaWindow.QGAModes.Scanning;
                    Qga.SetQGAScanSettings();
                    // the setup's edit copy from the global one (Cancel's handler: the button does not click on a hidden form)
                    typeof(frmScanQGASetup).GetMethod("buttonCancel_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p.Main.dlgScanQGASetup, new object[] { null, EventArgs.Empty });
                    p.Main.dlgScopeQGA.SomeoneModifiedQGA();
                });
            }
            finally
            {
                foreach (Process proc in new[] { box, socat })
                    try { if (proc != null) { proc.Kill(); proc.WaitForExit(5000); } } catch (Exception) { }
                try { Directory.Delete(temp, true); } catch (Exception) { }
            }
        }

        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        static void Click(object form, string button) { Field<Button>(form, button).PerformClick(); }

        void Menu(string text)
        {
            p.Ui(() => Items(p.Main.MainMenuStrip.Items).First(i => i.Text.Replace("&", "") == text).PerformClick());
        }

        static Series Line(frmScope scope, string name) { return scope.chartScope.Series.FindByName(name); }

        // Switches the setup to Trend through its dialog and applies (to a file in the temp folder).
        void ApplyTrendMode()
        {
            frmScanQGASetup setup = p.Main.dlgScanQGASetup;
            typeof(frmScanQGASetup).GetField("tmpQgaScanFl", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(setup, Path.Combine(temp, "Trend.scnqga"));
            Field<RadioButton>(setup, "radioButtonTrend").Checked = true;
            Click(setup, "buttonApply");
        }

        // Job: Scanning mode, started from the QGA menu, shows the box's spectrum with water's peak in the "QGA" scope.
        [Fact]
        public void ScanningModeShowsTheWaterPeakInTheQgaScope()
        {
            Menu("QGA Scope");
            Menu("QGA Scan On");
            Assert.True(p.WaitFor(() => Qga.SpecCount >= 2 && Line(p.Main.dlgScopeQGA, "RealTime") != null));
            p.Ui(() =>
            {
                Assert.True(Items(p.Main.MainMenuStrip.Items).First(i => i.Text == "QGA &Scan On").Checked);
                Series line = Line(p.Main.dlgScopeQGA, "RealTime");
                Assert.Equal(491, line.Points.Count);       // 1 to 50 at 10 samples per m/z
                DataPoint top = line.Points.OrderByDescending(pt => pt.YValues[0]).First();
                Assert.InRange(top.XValue, 17.8, 18.2);
                Assert.Equal("m/z", p.Main.dlgScopeQGA.chartScope.ChartAreas[0].AxisX.Title);
            });
            Menu("QGA Scan On");
            Assert.False(Qga.IsScanning);
            Assert.Empty(p.TakeBoxes());
        }

        // Job: the setup's Apply switches to Trend mode; the scan then reads the listed masses, one time line each in the scope,
        // and the scope first opened after the scan started names them in its legend (this test runs before the others open it).
        [Fact]
        public void TrendModeAppliedInTheSetupScansTheListedMassesAsTimeLines()
        {
            Menu("QGA Scan Setup...");
            p.Ui(ApplyTrendMode);
            Assert.Equal(RgaWindow.QGAModes.Trend, Qga.QGADisplayMode);
            Assert.Equal("true", GlobalClass.XmlScanQGADoc.SelectSingleNode("//QGAScan/Mode/Trend/Checked").InnerText);
            Menu("QGA Scan On");
            Assert.True(p.WaitFor(() => Qga.SpecCount >= 3 && Line(p.Main.dlgScopeQGA, "RealTime2") != null && Line(p.Main.dlgScopeQGA, "RealTime2").Points.Count >= 3));
            p.Ui(() =>
            {
                Spectrum last = Qga.SpecList.Last();
                Assert.Equal(new double[] { 18, 28, 32 }, last.Data.Select(d => d[2]).ToArray());
                Assert.True(last.Data[0][1] > last.Data[1][1] && last.Data[1][1] > last.Data[2][1], "water > N2 > O2");
                ChartArea area = p.Main.dlgScopeQGA.chartScope.ChartAreas[0];
                Series water = Line(p.Main.dlgScopeQGA, "RealTime");
                Assert.Equal("Time", area.AxisX.Title);
                Assert.True(water.Points.Last().XValue > water.Points.First().XValue);
                // the time axis follows the newest scan
                Assert.Equal(water.Points.Max(pt => pt.XValue), area.AxisX.Maximum);
            });
            Menu("QGA Scope");
            p.Ui(() => Assert.Equal(new[] { "Mass 18", "Mass 28", "Mass 32" },
                p.Main.dlgScopeQGA.chartScope.Legends[0].CustomItems.Where(i => i.Enabled).Select(i => i.Name).ToArray()));
            Assert.Empty(p.TakeBoxes());
        }

        // Rule: a mass typed into the table (no colour picked, not a whole number) enables Apply; Save writes it and OK applies it;
        // the scope and trend review's real-time QGA entry then draw it.
        [Fact]
        public void AMassTypedIntoTheTableIsSavedAppliedByOkAndTrended()
        {
            Menu("QGA Scan Setup...");
            p.Ui(ApplyTrendMode);
            frmScanQGASetup setup = p.Main.dlgScanQGASetup;
            DataGridView grid = Field<DataGridView>(setup, "dataGridViewTrend");
            int row = p.Ui(() => grid.NewRowIndex);     // typed into the grid's new-row line, a cell at a time
            Assert.False(p.Ui(() => Field<Button>(setup, "buttonApply").Enabled));
            foreach (var cell in new[] { Tuple.Create(0, "28.5"), Tuple.Create(1, "50"), Tuple.Create(2, "N2 side") })
                p.Ui(() =>
                {
                    grid.CurrentCell = grid.Rows[row].Cells[cell.Item1];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = cell.Item2;
                    grid.NotifyCurrentCellDirty(true);      // as a keystroke does
                    grid.EndEdit();
                });
            p.Ui(() =>
            {
                Assert.True(Field<Button>(setup, "buttonApply").Enabled);
                Field<ToolStripMenuItem>(setup, "saveToolStripMenuItem").PerformClick();
                XmlDocument saved = new XmlDocument();
                saved.Load(Path.Combine(temp, "Trend.scnqga"));
                Assert.Equal(new[] { "18", "28", "32", "28.5" }, saved.SelectNodes("//QGAScan/Masses/Mass/Number").Cast<XmlNode>().Select(n => n.InnerText).ToArray());
                Click(setup, "buttonOK");
            });
            Assert.Equal("28.5", GlobalClass.XmlScanQGADoc.SelectSingleNode("//QGAScan/Masses/Mass[4]/Number").InnerText);
            Menu("QGA Scan On");
            Menu("Trend Review");
            p.Ui(() =>
            {
                frmTrendReview trend = p.Main.dlgTrend;
                ToolStripMenuItem file = Field<ToolStripMenuItem>(trend, "fileToolStripMenuItem");
                file.ShowDropDown();
                file.HideDropDown();
                Field<ToolStripMenuItem>(trend, "trendRealTimeToolStripMenuItem").DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "QGA Real Time").PerformClick();
            });
            Assert.True(p.WaitFor(() => Line(p.Main.dlgTrend, "MSD4") != null && Line(p.Main.dlgTrend, "MSD4").Points.Count >= 2));
            p.Ui(() =>
            {
                Assert.Equal(28.5, Qga.SpecList.Last().Data[3][2]);
                Assert.NotNull(Line(p.Main.dlgScopeQGA, "RealTime3"));
                Assert.True(p.Main.dlgTrend.RealTmDisplayMode);
            });
            Assert.Empty(p.TakeBoxes());
        }

        // Job: the setup's File > Save As, then Load through the file dialogs (which give '/' paths under Mono) brings the saved mode back.
        [Fact]
        public void SetupSaveAsThenLoadThroughTheFileDialogs()
        {
            string file = Path.Combine(temp, "Mine.scnqga");
            Menu("QGA Scan Setup...");
            frmScanQGASetup setup = p.Main.dlgScanQGASetup;
            Ui.ChooseFile(p, () => Field<ToolStripMenuItem>(setup, "saveAsToolStripMenuItem").PerformClick(), file);
            p.Ui(() => Field<RadioButton>(setup, "radioButtonTrend").Checked = true);
            Ui.ChooseFile(p, () => Field<ToolStripMenuItem>(setup, "loadToolStripMenuItem").PerformClick(), file);
            Assert.True(p.Ui(() => Field<RadioButton>(setup, "radioButtonScanning").Checked));
            Assert.Empty(p.TakeBoxes());
        }

        // Job: the scope's Acquire saves a number of QGA scans, counted from the start of the save, to an .msd file
        // that reads back as QGA spectra.
        [Fact]
        public void AcquireSavesQgaScansToAnMsdFileThatReadsBack()
        {
            string msd = Path.Combine(temp, "qga.msd");
            Menu("QGA Scope");
            Menu("QGA Scan On");
            Assert.True(p.WaitFor(() => Qga.SpecCount >= 4));
            List<Spectrum> specs = Acquire(msd, 3);
            Assert.Equal(3, specs.Count);
            foreach (SpectrumQGA q in specs)
            {
                Assert.Equal(491, q.Data.Length);
                Assert.Equal(1.0, q.StartMass);
                Assert.Equal(50.0, q.EndMass);
                Assert.InRange(q.Data.OrderByDescending(d => d[1]).First()[2], 17.8, 18.2);
            }
        }

        // Rule: a trend of one mass (one point a spectrum) is saved too.
        [Fact]
        public void ATrendOfOneMassIsSavedToAnMsdFile()
        {
            Menu("QGA Scan Setup...");
            p.Ui(() =>
            {
                ApplyTrendMode();
                frmScanQGASetup setup = p.Main.dlgScanQGASetup;
                DataGridView grid = Field<DataGridView>(setup, "dataGridViewTrend");
                grid.Rows.RemoveAt(2);
                grid.Rows.RemoveAt(1);
                Click(setup, "buttonApply");
            });
            Assert.Equal(new[] { "18" }, GlobalClass.XmlScanQGADoc.SelectNodes("//QGAScan/Masses/Mass/Number").Cast<XmlNode>().Select(n => n.InnerText).ToArray());
            Menu("QGA Scope");
            Menu("QGA Scan On");
            Assert.True(p.WaitFor(() => Qga.SpecCount >= 1));
            List<Spectrum> specs = Acquire(Path.Combine(temp, "water.msd"), 2);
            Assert.Equal(2, specs.Count);
            Assert.All(specs, s => Assert.Equal(18.0, Assert.Single(s.Data)[2]));
        }

        // Saves the given number of scans through the QGA scope's Acquire dialog and reads the file back.
        List<Spectrum> Acquire(string msd, int scans)
        {
            p.Main.BeginInvoke((Action)(() => Field<Button>(p.Main.dlgScopeQGA, "buttonAcquire").PerformClick()));
            Assert.True(p.WaitFor(() => Application.OpenForms.OfType<frmScopeAcquire>().Any(f => f.Visible)));
            p.Ui(() =>
            {
                frmScopeAcquire acquire = Application.OpenForms.OfType<frmScopeAcquire>().First();
                Field<TextBox>(acquire, "textBoxFile").Text = msd;
                Field<RadioButton>(acquire, "radioButtonCount").Checked = true;
                Field<NumericUpDown>(acquire, "numericUpDownNum").Value = scans;
                Click(acquire, "buttonStart");
            });
            Assert.True(p.WaitFor(() => Field<Button>(Application.OpenForms.OfType<frmScopeAcquire>().First(), "buttonStart").Enabled));
            p.Ui(() => Application.OpenForms.OfType<frmScopeAcquire>().First().Close());
            Assert.Empty(p.TakeBoxes());
            MsdFileIO file = new MsdFileIO();
            List<Spectrum> specs = file.ReadAndProcessMsdFile(msd);
            Assert.Equal(InstrumentType.QGA, file.MasterHeader.InstType);
            Assert.All(specs, s => Assert.IsType<SpectrumQGA>(s));
            return specs;
        }

        // Rule: a scan that loses the box stops with the error shown, and the menu no longer shows the scan on.
        [Fact]
        public void ScanThatLosesTheBoxStopsWithTheErrorAndUnticksTheMenu()
        {
            Menu("QGA Scan On");
            Assert.True(p.WaitFor(() => Qga.SpecCount >= 1));
            socat.Kill();
            Assert.True(p.WaitFor(() => !Qga.IsScanning && p.Boxes.Count > 0, 15000));
            Assert.Contains(p.TakeBoxes(), b => b.Contains("ScanLoop() Error"));
            p.Ui(() => Assert.False(Items(p.Main.MainMenuStrip.Items).First(i => i.Text == "QGA &Scan On").Checked));
        }
    }
}
