/*
 * Tests that drive the running main window through the shared ProgramFixture: they click menu
 * entries and buttons on its UI thread, poll conditions there, and fail on any recorded message
 * box. The first test turns the quad scan on, runs a three-point acquire into a temporary trend
 * file through the modal acquire dialog, and checks the trend's axes fit its points. The second
 * checks the sample documents loaded at start and that each window entry of the menu shows one
 * more visible form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Selnotor.Tests.ProgramFixture;

namespace Selnotor.Tests
{
    /// <summary>
    /// The collection shares one ProgramFixture, so every test here works on the same main window
    /// and must leave it as it found it.
    /// </summary>
    [Collection("Program")]
    public class MainWindowTests
    {
        readonly ProgramFixture p;
        public MainWindowTests(ProgramFixture p) { this.p = p; }

        // The first real-time trend after start-up draws like the later ones: the trend window was loaded at start, so
        // its Load does not put the default axes (X -1..50, Y ±11000) over the ones the real-time display set up.
        [Fact]
        public void TheFirstAcquireAfterStartUpDrawsItsTrendOnItsOwnAxes()
        {
            frmScope scope = p.Main.dlgScopeQuad;
            foreach (string entry in new[] { "Quad Profile Scope", "Quad Scan On" })
                p.Ui(() => Items(p.Main.MainMenuStrip.Items).First(i => i.Text.Replace("&", "").StartsWith(entry)).PerformClick());
            string file = Path.Combine(Path.GetTempPath(), "first-" + Guid.NewGuid().ToString("N") + ".trend");
            try
            {
                Assert.True(p.WaitFor(() => scope.chartScope.Series.FindByName("RealTime") != null));   // Acquire is usable once a scan is drawn
                // BeginInvoke rather than p.Ui, because the click opens a modal dialog and Ui
                // would wait on it until its timeout; the handle is awaited once the dialog is
                // closed.
                IAsyncResult modal = p.Main.BeginInvoke((Action)(() => Find<Button>(scope, "buttonAcquire").PerformClick()));
                frmScopeAcquire acq = null;
                Assert.True(p.WaitFor(() => (acq = Application.OpenForms.OfType<frmScopeAcquire>().FirstOrDefault(f => f.Visible)) != null));
                p.Ui(() =>
                {
                    Find<TextBox>(acq, "textBoxFile").Text = file;
                    Find<NumericUpDown>(acq, "numericUpDownNum").Value = 3;
                    Find<Button>(acq, "buttonStart").PerformClick();
                });
                // Start is enabled again once the three acquisitions are done, allowed up to 30 s.
                Assert.True(p.WaitFor(() => Find<Button>(acq, "buttonStart").Enabled, 30000));
                p.Ui(() => acq.Close());
                Assert.True(modal.AsyncWaitHandle.WaitOne(10000));
                p.Ui(() =>
                {
                    var area = p.Main.dlgTrend.chartScope.ChartAreas[0];
                    double[] ys = p.Main.dlgTrend.chartScope.Series["MSD0"].Points.Select(d => d.YValues[0]).ToArray();
                    Assert.Equal(3, ys.Length);
                    Assert.Equal(new double[] { 1, 10 }, new[] { area.AxisX.Minimum, area.AxisX.Maximum });
                    // The Y range must enclose the three points with at most 1 of headroom, which
                    // the default ±11000 never does.
                    Assert.InRange(area.AxisY.Minimum, 0, ys.Min());
                    Assert.InRange(area.AxisY.Maximum, ys.Max(), ys.Max() + 1);
                });
            }
            finally
            {
                // Hides the trend window and stops the quad scan, then waits for the scan to end,
                // so the next test in the shared window starts without a scan.
                p.Ui(() => { p.Main.dlgTrend.Hide(); p.Main.SetQuad(false); });
                p.WaitFor(() => !GlobalClass.QuadScan.IsScanning);
                File.Delete(file);
            }
            Assert.Empty(p.TakeBoxes());
        }

        // Start-up loads the sample files, and every window entry of the menu opens its window without an error box.
        [Fact]
        public void StartsOnTheSampleFilesAndEachWindowEntryOpensItsWindow()
        {
            // Boxes recorded so far, from start-up or an earlier test, must be none.
            Assert.Empty(p.TakeBoxes());
            Assert.NotNull(GlobalClass.XmlScanQuadDoc.SelectSingleNode("//QScan/StartMass"));
            Assert.NotNull(GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef1"));
            Assert.True(GlobalClass.Devices.Quad_enabled);

            string[] windows = { "Configuration", "Tune", "Quad Scan Setup", "TOF Scan Setup", "QGA Scan Setup", "Quad Calibration",
                "TOF Calibration", "Quad Test", "Trend Review", "Lua", "Python" };
            foreach (string w in windows)
            {
                // Every opened window stays open, so each entry must raise the visible count above
                // its own before-value within 5 s; w names the failing entry.
                int before = p.Ui(() => Application.OpenForms.Cast<Form>().Count(f => f.Visible));
                p.Ui(() => Items(p.Main.MainMenuStrip.Items).First(i => i.Text.Replace("&", "").StartsWith(w)).PerformClick());
                Assert.True(p.WaitFor(() => Application.OpenForms.Cast<Form>().Count(f => f.Visible) > before, 5000), w);
                Assert.Empty(p.TakeBoxes());
            }
        }
    }
}
