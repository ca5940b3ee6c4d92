/*
 * Drives the Trend Review window of the running program through its menus, dialogs and mouse
 * handlers, using .msd files that this class writes itself with MsdFileIO. WriteMsd builds files
 * from MakeSpectrum's synthetic spectra. Open shows the window and answers its file dialog, and
 * the QGA prompt when one is given. The tests then read chart series, legends and axes on the UI
 * thread through p.Ui and compare them with the same file read back by Read. All tests share one
 * fixture and the main form's single trend window, so several put axis or display settings back
 * before they end, and p.TakeBoxes is checked to show that no message box was raised.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;
using static Selnotor.Tests.ProgramFixture;

namespace Selnotor.Tests
{
    /// <summary>
    /// Trend review (Windows > Trend Review) on .msd files written through MsdFileIO as the quad, TOF and QGA
    /// scans write them. File dialogs and the QGA prompt are answered as a user would.
    /// </summary>
    [Collection("Program")]
    public class TrendTests : IDisposable
    {
        /// <summary>
        /// The shared fixture runs work on the UI thread, answers modal windows, supplies the
        /// answer to message boxes through BoxAnswer and hands back the texts of boxes shown
        /// through TakeBoxes.
        /// </summary>
        readonly ProgramFixture p;
        /// <summary>
        /// xUnit builds one instance of the class per test, so each test gets a folder of its own,
        /// created by the constructor and deleted by Dispose.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "trendtests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Each row is {low, high}, and a row with equal ends, such as 18-18, is a single mass.
        /// Read back, MasterHeader.MassRanges holds these two rows after the total row, six values
        /// in all.
        /// </summary>
        static readonly double[,] Ranges = { { 18, 18 }, { 27.5, 28.5 } };   // the header gets the total (0-0) first

        public TrendTests(ProgramFixture p) { this.p = p; Directory.CreateDirectory(dir); }

        /// <summary>
        /// The trend windows are hidden rather than closed because Trend is the main form's own
        /// dlgTrend, which the next test uses again.
        /// </summary>
        public void Dispose()
        {
            p.Ui(() => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is frmTrendReview || f is frmTrendSpectrum).ToList()) f.Hide(); });
            // Exceptions from the delete are swallowed, so a folder that is still in use does not
            // fail a test that has otherwise passed.
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        #region Helpers

        // A spectrum as the scan of that instrument builds it: Data[i] = {time, intensity, mass}.
        static Spectrum MakeSpectrum(InstrumentType type, int scan, DateTime stamp)
        {
            // NIcRIO, and any type not tested before it, falls through to SpectrumTOF_MT, which is
            // the type the round-trip test expects for NIcRIO.
            Spectrum s = type == InstrumentType.Quad ? new SpectrumQ() : type == InstrumentType.QGA ? new SpectrumQGA()
                : type == InstrumentType.TOF_M ? new SpectrumTOF_M() : type == InstrumentType.TOF_T ? (Spectrum)new SpectrumTOF_T() : new SpectrumTOF_MT();
            // Only one sum is set here. The round-trip test expects three after reading, one per
            // header range with the total first.
            s.IntensitySums = new double[1];
            s.RelativeTimeStamp = stamp;
            s.Data = new double[60][];
            for (int i = 0; i < 60; i++)
                s.Data[i] = new double[] { 1000 + i, scan * (i % 5 + 1) + i + (i == 54 ? 100 * scan : 0), 1 + i * 0.5 };
            s.NumPoints = 60;
            return s;
        }

        // intensity, where given, replaces the intensity of point i of every scan.
        string WriteMsd(string name, InstrumentType type, int scans, Func<int, DateTime> stamp, Func<int, double> intensity = null)
        {
            // The calls run InitializeWriting, then Write once per spectrum, then EndWriting.
            // Scans are numbered from 1, and stamp receives that number.
            string path = Path.Combine(dir, name);
            MsdFileIO w = new MsdFileIO();
            w.InitializeWriting(path, type, Ranges, "cfg", "tun", "cal", "scan");
            for (int s = 1; s <= scans; s++)
            {
                Spectrum spec = MakeSpectrum(type, s, stamp(s));
                // The null check sits in the loop condition, so without an intensity function
                // every spectrum is left as MakeSpectrum built it.
                for (int i = 0; intensity != null && i < spec.NumPoints; i++)
                    spec.Data[i][1] = intensity(i);
                w.Write(spec);
            }
            w.EndWriting();
            return path;
        }

        /// <summary>
        /// A fixed base time. Tests add seconds or milliseconds per scan to it, or use it unchanged
        /// where time plays no part.
        /// </summary>
        static DateTime T0 = new DateTime(2024, 5, 1, 12, 0, 0);

        /// <summary>
        /// Both ends at 0 select every point, as the total row does; otherwise the range is
        /// inclusive at both ends. For scan 1, Sum(s, 18, 18) is point 34 alone: 1*5 + 34 = 39.
        /// </summary>
        static double Sum(Spectrum s, double lo, double hi) =>
            s.Data.Where(d => (lo == 0 && hi == 0) || (d[2] >= lo && d[2] <= hi)).Sum(d => d[1]);

        /// <summary>
        /// The main form keeps one trend window, and every test in the class acts on that same
        /// instance.
        /// </summary>
        frmTrendReview Trend => p.Main.dlgTrend;

        /// <summary>
        /// Reads a private instance field. When the object's own type does not declare the field,
        /// it looks one level up in the class chain.
        /// </summary>
        static object Field(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) is FieldInfo f ? f.GetValue(o)
            : o.GetType().BaseType.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Searches the items one level under each top-level entry of the window's menuScope strip
        /// and returns the first whose text matches exactly. frmTrendReview is passed here as an
        /// frmScope.
        /// </summary>
        static ToolStripMenuItem FileItem(frmScope scope, string text) =>
            Find<MenuStrip>(scope, "menuScope").Items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>()).First(i => i.Text == text);

        /// <summary>
        /// Starts the action that opens a modal window and lets the fixture answer each window that
        /// matches a predicate by running the paired action on it.
        /// </summary>
        void RunModal(Action start, params (Func<Form, bool> Is, Action<Form> Act)[] answers) => p.RunModal(20000, start, answers);

        // The file dialog: the name is typed into its name box and Open/Save is pressed.
        static (Func<Form, bool>, Action<Form>) FileDialog(string path) =>
            (f => f.GetType().Name == "DialogForm" && Field(f, "owner") is FileDialog, f =>
            {
                // The dialog window is matched by its type name and by its private owner field
                // holding a FileDialog. The owner's private name box and Open/Save button are then
                // reached through Field, so the full path is given without browsing.
                FileDialog d = (FileDialog)Field(f, "owner");
                ((ComboBox)Field(d, "fileNameComboBox")).Text = path;
                ((Button)Field(d, "openSaveButton")).PerformClick();
            });

        /// <summary>
        /// Chooses by time or by scan in the prompt that opening a QGA file raises, then confirms
        /// with OK.
        /// </summary>
        static (Func<Form, bool>, Action<Form>) QgaPrompt(bool time) =>
            (f => f is frmQGADisplayPrompt, f => { Find<RadioButton>(f, time ? "radioButtonTime" : "radioButtonScan").Checked = true; Find<Button>(f, "buttonOK").PerformClick(); });

        // Windows > Trend Review, then its File > Trend Review with the file dialog answered.
        void Open(string path, params (Func<Form, bool>, Action<Form>)[] more)
        {
            // The main-menu entry is looked for one level down, with & accelerators stripped
            // before the texts are compared.
            p.Ui(() => p.Main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>()).First(i => i.Text.Replace("&", "") == "Trend Review").PerformClick());
            // The file dialog answer comes first, followed by any extra answers such as QgaPrompt.
            RunModal(() => FileItem(Trend, "Trend Review").PerformClick(), new[] { FileDialog(path) }.Concat(more).ToArray());
        }

        // Ticks a line's check box as the user does, with the space bar on its cell, and leaves the cell.
        static void Tick(DataGridView grid, int row)
        {
            // The check box is in column 0. Making that cell current sends the key press to it.
            grid.CurrentCell = grid.Rows[row].Cells[0];
            // OnKeyDown and OnKeyUp are protected, so they are called by reflection on Control.
            // The call dispatches to the DataGridView's own overrides, as a real space press
            // would.
            foreach (string m in new[] { "OnKeyDown", "OnKeyUp" })
                typeof(Control).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Space) });
            // EndEdit commits the toggled value, so the dialog sees it when Apply is pressed.
            grid.EndEdit();
        }

        /// <summary>
        /// Lines are named MSD followed by a number. MSD0 is the total line, as the opening test
        /// asserts.
        /// </summary>
        Series Line(frmScope f, int n) => f.chartScope.Series["MSD" + n];

        /// <summary>
        /// X values in plotting order.
        /// </summary>
        static double[] Xs(Series s) => s.Points.Select(pt => pt.XValue).ToArray();
        /// <summary>
        /// The first Y value of each point in plotting order.
        /// </summary>
        static double[] Ys(Series s) => s.Points.Select(pt => pt.YValues[0]).ToArray();

        /// <summary>
        /// A new MsdFileIO is created for each read, so no header or spectrum list carries over
        /// between files.
        /// </summary>
        static List<Spectrum> Read(string path) { MsdFileIO m = new MsdFileIO(); return m.ReadAndProcessMsdFile(path); }

        /// <summary>
        /// Single throws unless exactly one spectrum window is open, so a click that opened none,
        /// or a second one, fails the test here.
        /// </summary>
        frmTrendSpectrum SpectrumWindow => Application.OpenForms.OfType<frmTrendSpectrum>().Single();

        static double[] SpectrumYs(frmTrendSpectrum w) => Ys(w.chartScope.Series["Review"]);

        // A left click on the trend at the pixel that the window maps to point k of the lines, or a drag from there to point k2.
        void ClickPoint(int k, int k2 = -1)
        {
            // All mouse events are raised on the UI thread.
            p.Ui(() =>
            {
                Chart c = Trend.chartScope;
                int n = c.Series["MSD0"].Points.Count;
                // k is a zero-based point index, so k = 3 is scan 4. With a chart 700 pixels wide
                // and 6 points, k = 1 maps to (int)(49 + 0.5 * (116.67 - 0.3)) = 107.
                Func<int, int> x = i => (int)(c.Width * 0.07 + (i - 0.5) * ((double)c.Width / n - 0.3));
                // The OnMouse handlers are protected, so they are raised through reflection,
                // always at mid-height of the chart.
                Action<string, int, MouseButtons> raise = (m, i, b) => typeof(Control).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(c, new object[] { new MouseEventArgs(b, 1, x(i), c.Height / 2, 0) });
                // A move with no button comes first, then the left press. A drag adds a move with
                // the button held, and the release falls on k2 when it is given, otherwise on k.
                raise("OnMouseMove", k, MouseButtons.None);
                raise("OnMouseDown", k, MouseButtons.Left);
                if (k2 >= 0) raise("OnMouseMove", k2, MouseButtons.Left);
                raise("OnMouseUp", k2 >= 0 ? k2 : k, MouseButtons.Left);
            });
        }

        #endregion

        // The file that each scan writes reads back with the same instrument type and spectra.
        [Theory]
        [InlineData(InstrumentType.Quad, typeof(SpectrumQ))]
        [InlineData(InstrumentType.NIcRIO, typeof(SpectrumTOF_MT))]
        [InlineData(InstrumentType.QGA, typeof(SpectrumQGA))]
        [InlineData(InstrumentType.TOF_M, typeof(SpectrumTOF_M))]
        [InlineData(InstrumentType.TOF_T, typeof(SpectrumTOF_T))]
        public void AnMsdFileOfEachInstrumentTypeReadsBackWithTheSameSpectra(InstrumentType type, Type specType)
        {
            // Four scans one second apart, read by a reader whose MasterHeader is inspected
            // afterwards.
            string path = WriteMsd("a.msd", type, 4, s => T0.AddSeconds(s));
            MsdFileIO m = new MsdFileIO();
            List<Spectrum> back = m.ReadAndProcessMsdFile(path);
            // Neither the write nor the read may have raised a message box.
            Assert.Empty(p.TakeBoxes());
            Assert.Equal(type, m.MasterHeader.InstType);
            Assert.Equal(4, m.MasterHeader.NumScans);
            // The total row 0-0 comes first, followed by the two rows of Ranges, flattened row by
            // row.
            Assert.Equal(new double[] { 0, 0, 18, 18, 27.5, 28.5 }, m.MasterHeader.MassRanges.Cast<double>());
            Assert.Equal(4, back.Count);
            for (int s = 0; s < 4; s++)
            {
                // Scan s + 1 is rebuilt exactly as WriteMsd made it, time stamp included.
                Spectrum want = MakeSpectrum(type, s + 1, T0.AddSeconds(s + 1));
                Assert.IsType(specType, back[s]);
                Assert.Equal(s + 1, back[s].ScanNum);
                Assert.Equal(want.RelativeTimeStamp, back[s].RelativeTimeStamp);
                Assert.Equal(want.Data.SelectMany(d => d), back[s].Data.SelectMany(d => d));
                // The expected sums are computed from the points with Sum, so the stored sums must
                // agree with the stored data for every range.
                Assert.Equal(new[] { Sum(want, 0, 0), Sum(want, 18, 18), Sum(want, 27.5, 28.5) }, back[s].IntensitySums);
            }
        }

        // Opening a quad, TOF or QGA file (QGA: by scan at the prompt) draws one line per mass range against scan number.
        [Theory]
        [InlineData(InstrumentType.Quad)]
        [InlineData(InstrumentType.NIcRIO)]
        [InlineData(InstrumentType.QGA)]
        public void OpeningAFileTrendsEachMassRangeAgainstScanNumber(InstrumentType type)
        {
            // Six scans, so each line must carry x values 1 to 6.
            string path = WriteMsd("run.msd", type, 6, s => T0.AddSeconds(s));
            // Only QGA files raise the display prompt, and here it is answered with by scan.
            if (type == InstrumentType.QGA) Open(path, QgaPrompt(false)); else Open(path);
            Assert.Empty(p.TakeBoxes());
            // The expected sums come from the file as read back, so the chart is compared with
            // what the reader returns.
            List<Spectrum> specs = Read(path);
            p.Ui(() =>
            {
                Assert.Equal(3, Trend.chartScope.Series.Count);
                double[][] ranges = { new double[] { 0, 0 }, new double[] { 18, 18 }, new double[] { 27.5, 28.5 } };
                for (int r = 0; r < 3; r++)
                {
                    Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6 }, Xs(Line(Trend, r)));
                    Assert.Equal(specs.Select(s => Sum(s, ranges[r][0], ranges[r][1])), Ys(Line(Trend, r)));
                }
                Assert.Equal("Scan Number", Trend.chartScope.ChartAreas[0].AxisX.Title);
                // Legend names follow the ranges: a single mass reads as Mass 18 and a span as
                // Masses 27.5-28.5. Only the first three custom items are checked.
                Assert.Equal(new[] { "All masses", "Mass 18", "Masses 27.5-28.5" }, Trend.chartScope.Legends[0].CustomItems.Take(3).Select(i => i.Name));
                // Save As is available once a file has been loaded.
                Assert.True(FileItem(Trend, "Save Trend File As...").Enabled);
            });
        }

        // A QGA file shown by time: each point sits at the time since the first scan, in seconds.
        [Fact]
        public void AQgaFileShownByTimePlotsTheWholeGapsInSeconds()
        {
            double[] at = { 0, 0.5, 1.25, 76.25 };   // gaps of 0.5 s, 0.75 s and 75 s
            string path = WriteMsd("qga.msd", InstrumentType.QGA, 4, s => T0.AddSeconds(at[s - 1]));
            Open(path, QgaPrompt(true));
            Assert.Empty(p.TakeBoxes());
            p.Ui(() =>
            {
                Assert.Equal("Seconds", Trend.chartScope.ChartAreas[0].AxisX.Title);
                for (int r = 0; r < 3; r++)
                    Assert.Equal(at.Select(t => 1 + t), Xs(Line(Trend, r)));
            });
        }

        // Start/end scan and Average show the mean of those scans, ends included; one scan alone shows that scan.
        [Fact]
        public void AveragingScansTwoToFourShowsTheirMean()
        {
            // All stamps are equal because time plays no part in averaging.
            string path = WriteMsd("ave.msd", InstrumentType.Quad, 6, s => T0);
            Open(path);
            List<Spectrum> specs = Read(path);
            // Two cases run in turn on the same window: a span of three scans, then a single scan.
            foreach (var (start, end) in new[] { (2, 4), (3, 3) })
            {
                p.Ui(() =>
                {
                    // Scan numbers in the text boxes are one-based.
                    Find<TextBox>(Trend, "textBoxStartScan").Text = start.ToString();
                    Find<TextBox>(Trend, "textBoxEndScan").Text = end.ToString();
                    Find<Button>(Trend, "buttonAve").PerformClick();
                });
                // Scans start to end map to list indices start - 1 to end - 1. For (2, 4) that
                // means indices 1, 2 and 3 averaged point by point. For (3, 3) the mean of one
                // value is scan 3 itself.
                double[] mean = Enumerable.Range(0, 60).Select(i => Enumerable.Range(start - 1, end - start + 1).Average(s => specs[s].Data[i][1])).ToArray();
                // DoubleTol is used because a mean of three values need not match the window's
                // arithmetic to the last bit.
                p.Ui(() => Assert.Equal(mean, SpectrumYs(SpectrumWindow), new DoubleTol()));
            }
            Assert.Empty(p.TakeBoxes());
        }

        // A TOF file shown by scan: a drag over scans 2 to 4 shows their mean against mass.
        [Fact]
        public void DraggingOverScansOfATofFileShowsTheirMeanAgainstMass()
        {
            // The stamps are 250 ms apart, but the window shows TOF files by scan.
            string path = WriteMsd("tof.msd", InstrumentType.NIcRIO, 6, s => T0.AddMilliseconds(250 * s));
            Open(path);
            List<Spectrum> specs = Read(path);
            // Points 1 to 3, which are scans 2 to 4.
            ClickPoint(1, 3);
            Assert.Empty(p.TakeBoxes());
            p.Ui(() =>
            {
                Series shown = SpectrumWindow.chartScope.Series["Review"];
                // Every scan carries the same masses, so the first scan's masses serve as the
                // expected x values.
                Assert.Equal(specs[0].Data.Select(d => d[2]), Xs(shown));
                Assert.Equal(Enumerable.Range(0, 60).Select(i => Enumerable.Range(1, 3).Average(s => specs[s].Data[i][1])), Ys(shown), new DoubleTol());
                Assert.Equal("Mass", SpectrumWindow.chartScope.ChartAreas[0].AxisX.Title);
            });
        }

        // A click on the trend shows that scan's spectrum; its own display settings set the mass axis and draw centroids:
        // the symmetric peak at m/z 16, 300 high, whose flanks reach zero at m/z 1 and 31, is one upward stick of 300 * 30.
        [Fact]
        public void ClickingTheTrendShowsThatScansSpectrumWithItsOwnDisplaySettings()
        {
            // Each scan's intensity becomes 300 - 10 * |i - 30|, peaking at point 30, which is
            // mass 16.
            string path = WriteMsd("click.msd", InstrumentType.Quad, 6, s => T0, i => 300 - 10 * Math.Abs(i - 30));
            Open(path);
            List<Spectrum> specs = Read(path);
            // Point 3 is scan 4, as the window title then asserts.
            ClickPoint(3);
            p.Ui(() =>
            {
                Assert.Equal("Trend Review Spectrum 4", SpectrumWindow.Text);
                Assert.Equal(specs[3].Data.Select(d => d[2]), Xs(SpectrumWindow.chartScope.Series["Review"]));
                Assert.Equal(specs[3].Data.Select(d => d[1]), SpectrumYs(SpectrumWindow));
            });
            // The spectrum window's own Display dialog. Centroid must be enabled for this file
            // before it is chosen, and the mass limits narrow the axis to 10-20.
            RunModal(() => Find<Button>(SpectrumWindow, "buttonDisplay").PerformClick(), (f => f is frmTrendDisplay, f =>
            {
                Assert.True(Find<RadioButton>(f, "radioButtonCentroid").Enabled);
                Find<RadioButton>(f, "radioButtonCentroid").Checked = true;
                Find<TextBox>(f, "textBoxMinMass").Text = "10";
                Find<TextBox>(f, "textBoxMaxMass").Text = "20";
                Find<Button>(f, "buttonOK").PerformClick();
            }));
            Assert.Empty(p.TakeBoxes());
            p.Ui(() =>
            {
                Assert.Equal(frmScope.SpectrumDisplayType.Centroid, SpectrumWindow.SpecDisplayType);
                Assert.Equal(2, SpectrumWindow.chartScope.Series["Review"].BorderWidth);
                double[] sticks = Ys(SpectrumWindow.chartScope.Series["Review"]);
                // There must be exactly one nonzero stick. 300 * 30 = 9000 is also the sum of all
                // 60 intensities, 18000 - 10 * 900, and the 6 is the number of decimal places
                // compared.
                Assert.Equal(300 * 30, Assert.Single(sticks, y => y != 0), 6);
                // The tallest stick stands at mass 16, the peak's centre.
                Assert.Equal(16, Xs(SpectrumWindow.chartScope.Series["Review"])[Array.IndexOf(sticks, sticks.Max())]);
                Assert.Equal(10, SpectrumWindow.chartScope.ChartAreas[0].AxisX.Minimum);
                Assert.Equal(20, SpectrumWindow.chartScope.ChartAreas[0].AxisX.Maximum);
                // Set back to profile so the centroid setting does not reach later tests.
                SpectrumWindow.SpecDisplayType = frmScope.SpectrumDisplayType.Profile;
            });
        }

        // The spectrum window's File > Save CSV File > Review writes the clicked scan, mass against intensity.
        [Fact]
        public void SaveCsvReviewWritesTheClickedSpectrum()
        {
            string path = WriteMsd("csv.msd", InstrumentType.Quad, 6, s => T0), csv = Path.Combine(dir, "review.csv");
            Open(path);
            // Point 2 is the third scan, list index 2.
            ClickPoint(2);
            // Items, from the fixture, lists the menu's entries. Review sits under Save CSV File.
            RunModal(() => Items(Find<MenuStrip>(SpectrumWindow, "menuScope").Items).First(i => i.Text == "Save CSV File")
                .DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == "Review").PerformClick(), FileDialog(csv));
            Assert.Empty(p.TakeBoxes());
            // Each line holds the mass, a comma and the intensity, in point order, with doubles
            // formatted as ToString formats them in the current culture.
            Assert.Equal(Read(path)[2].Data.Select(d => d[2] + "," + d[1]), File.ReadAllLines(csv));
        }

        // Display settings of the trend: the checked lines with their colours, the axis limits, then the time axis.
        [Fact]
        public void DisplaySettingsApplyTheLinesTheirColoursTheLimitsAndTheTimeAxis()
        {
            // The stamps are 250 ms apart, which matters only once the time axis is chosen.
            string path = WriteMsd("disp.msd", InstrumentType.NIcRIO, 6, s => T0.AddMilliseconds(250 * s));
            Open(path);
            List<Spectrum> specs = Read(path);
            // Opens the trend's Display dialog, runs the given changes, presses Apply and closes
            // the dialog. The asserts that follow read the trend as Apply left it.
            Action<Action<Form>> display = act => RunModal(() => Find<Button>(Trend, "buttonDisplay").PerformClick(), (f => f is frmTrendDisplay, f =>
            {
                act(f);
                Find<Button>(f, "buttonApply").PerformClick();
                f.Close();
            }));
            display(f =>
            {
                DataGridView grid = Find<DataGridView>(f, "dataGridViewSIC");
                // Row 2 is ticked and its two text cells are coloured green. The asserts then
                // expect that colour on the kept line and on its legend entry.
                Tick(grid, 2);
                grid.Rows[2].Cells[1].Style.ForeColor = grid.Rows[2].Cells[2].Style.ForeColor = Color.Green;
                // These limits are checked afterwards as the X axis minimum and maximum.
                Find<TextBox>(f, "textBoxMinMass").Text = "2";
                Find<TextBox>(f, "textBoxMaxMass").Text = "5";
            });
            p.Ui(() =>
            {
                // Only the total and the 27.5-28.5 range remain, and that range is now MSD1.
                Assert.Equal(2, Trend.chartScope.Series.Count);
                Assert.Equal(Color.Green, Line(Trend, 1).Color);
                Assert.Equal(specs.Select(s => Sum(s, 27.5, 28.5)), Ys(Line(Trend, 1)));
                Assert.Equal(new[] { "All masses", "Masses 27.5-28.5" }, Trend.chartScope.Legends[0].CustomItems.Take(2).Select(i => i.Name));
                Assert.Equal(Color.Green, Trend.chartScope.Legends[0].CustomItems[1].Color);
                Assert.Equal(new double[] { 2, 5 }, new[] { Trend.chartScope.ChartAreas[0].AxisX.Minimum, Trend.chartScope.ChartAreas[0].AxisX.Maximum });
            });
            // Second pass: only the time radio button changes.
            display(f => Find<RadioButton>(f, "radioButtonTime").Checked = true);
            Assert.Empty(p.TakeBoxes());
            p.Ui(() =>
            {
                Assert.Equal("Milliseconds", Trend.chartScope.ChartAreas[0].AxisX.Title);
                // The stamps are 250 ms apart, so x is 1 plus the milliseconds since the first
                // scan: 1, 251, … 1251.
                Assert.Equal(new double[] { 1, 251, 501, 751, 1001, 1251 }, Xs(Line(Trend, 1)));
                // The axis choice stays on the shared window, so it is set back to scan.
                Trend.XAxisDisplay = frmScope.XAxis.Scan;
            });
        }

        // Save As writes the trend with its lines; the file opens again the same.
        [Fact]
        public void SaveAsWritesTheTrendAndItOpensAgainTheSame()
        {
            string path = WriteMsd("orig.msd", InstrumentType.Quad, 5, s => T0), saved = Path.Combine(dir, "saved.msd");
            Open(path);
            RunModal(() => Find<Button>(Trend, "buttonDisplay").PerformClick(), (f => f is frmTrendDisplay, f =>
            {
                // Ticking row 1 leaves the total and mass 18, as the header check below confirms.
                Tick(Find<DataGridView>(f, "dataGridViewSIC"), 1);
                Find<Button>(f, "buttonApply").PerformClick();
                f.Close();
            }));
            // Both lines are captured before saving so they can be compared with the reopened
            // file.
            double[][] lines = p.Ui(() => new[] { Ys(Line(Trend, 0)), Ys(Line(Trend, 1)) });
            RunModal(() => FileItem(Trend, "Save Trend File As...").PerformClick(), FileDialog(saved));
            // The saved file is reopened through the same menu path and file dialog as any other
            // file.
            Open(saved);
            Assert.Empty(p.TakeBoxes());
            p.Ui(() =>
            {
                Assert.Equal(2, Trend.chartScope.Series.Count);
                Assert.Equal(lines[0], Ys(Line(Trend, 0)));
                Assert.Equal(lines[1], Ys(Line(Trend, 1)));
                // The title carries the full path of the file now shown.
                Assert.Equal("Trend Review - " + saved, Trend.Text);
            });
            MsdFileIO back = new MsdFileIO();
            back.ReadAndProcessMsdFile(saved);
            // Only the kept ranges are written to the header.
            Assert.Equal(new double[] { 0, 0, 18, 18 }, back.MasterHeader.MassRanges.Cast<double>());
            // The spectra are written unchanged, point for point.
            Assert.Equal(Read(path).SelectMany(s => s.Data.SelectMany(d => d)), back.ListSpectrum.SelectMany(s => s.Data.SelectMany(d => d)));
        }

        // Save writes the file that was opened, even one copied from elsewhere, while it is still open in the window.
        [Fact]
        public void SaveWritesTheOpenedFile()
        {
            // The copy is the file that gets opened, so Save has to write to the copy and leave
            // the original alone.
            string orig = WriteMsd("first.msd", InstrumentType.Quad, 3, s => T0), copy = Path.Combine(dir, "copy.msd");
            File.Copy(orig, copy);
            Open(copy);
            RunModal(() => Find<Button>(Trend, "buttonDisplay").PerformClick(), (f => f is frmTrendDisplay, f =>
            {
                Tick(Find<DataGridView>(f, "dataGridViewSIC"), 2);
                Find<Button>(f, "buttonApply").PerformClick();
                f.Close();
            }));
            // Save, unlike Save As, shows no file dialog, so it runs through p.Ui rather than
            // RunModal.
            p.Ui(() => FileItem(Trend, "Save Trend File").PerformClick());
            Assert.Empty(p.TakeBoxes());
            MsdFileIO back = new MsdFileIO();
            back.ReadAndProcessMsdFile(copy);
            // The copy now holds the total and the 27.5-28.5 range.
            Assert.Equal(new double[] { 0, 0, 27.5, 28.5 }, back.MasterHeader.MassRanges.Cast<double>());
            back.ReadAndProcessMsdFile(orig);
            // The original still has its three range rows.
            Assert.Equal(3, back.MasterHeader.MassRanges.GetLength(0));
        }

        // Saving over a larger file leaves only the new scans in it.
        [Fact]
        public void SavingAsOverALargerFileLeavesOnlyTheNewScans()
        {
            // Both files are QGA; the small one is opened by scan and then saved over the big one.
            string small = WriteMsd("small.msd", InstrumentType.QGA, 2, s => T0.AddSeconds(s)), big = WriteMsd("big.msd", InstrumentType.QGA, 6, s => T0.AddSeconds(s));
            Open(small, QgaPrompt(false));
            // Each box is answered with its Yes button, or with the first button when there is
            // none, since IndexOf gives -1 and is raised to 0. The answer is reset in finally.
            p.BoxAnswer = (text, buttons) => Math.Max(0, Array.IndexOf(buttons, "Yes"));
            try { RunModal(() => FileItem(Trend, "Save Trend File As...").PerformClick(), FileDialog(big)); }
            finally { p.BoxAnswer = null; }
            p.TakeBoxes();   // the replace question
            // Two scans, not six, so none of the big file's scans remain after the save.
            Assert.Equal(2, Read(big).Count);
            Assert.Empty(p.TakeBoxes());
        }

        /// <summary>
        /// The first main-menu entry, among those the fixture's Items returns, whose text without
        /// &amp; starts with the given words.
        /// </summary>
        void MainMenu(string text) => p.Ui(() => Items(p.Main.MainMenuStrip.Items).First(i => i.Text.Replace("&", "").StartsWith(text)).PerformClick());

        // The trend's File > Trend Real Time > (instrument) Real Time; the submenu is built when the File menu opens.
        void RealTimeEntry(string text) => p.Ui(() =>
        {
            ToolStripMenuItem file = Find<MenuStrip>(Trend, "menuScope").Items.OfType<ToolStripMenuItem>().First();
            // Opening the drop-down builds the submenu, and hiding it afterwards leaves the menu
            // closed for the next step.
            file.ShowDropDown();
            ToolStripMenuItem entry = Items(file.DropDownItems).First(i => i.Text == text);
            // If the entry is disabled, its text becomes the failure message.
            Assert.True(entry.Enabled, text);
            entry.PerformClick();
            file.HideDropDown();
        });

        // Quad real time from the trend's File menu: each scan adds a point at its number; Stop ends it.
        [Fact]
        public void QuadRealTimeTrendAddsEachScanAtItsNumberUntilStopped()
        {
            // Opens the quad scope and turns the scan on only when the quad is not already
            // connected.
            MainMenu("Quad Profile Scope");
            if (!GlobalClass.QuadScan.IsConnected) MainMenu("Quad Scan On");
            try
            {
                // Scanning must have begun before the trend's real-time entry is used.
                Assert.True(p.WaitFor(() => GlobalClass.QuadScan.IsScanning));
                MainMenu("Trend Review");
                RealTimeEntry("Quad Real Time");
                // The null-conditional keeps the wait polling while no MSD0 line exists yet,
                // because a null count never compares as at least 3.
                Assert.True(p.WaitFor(() => Trend.chartScope.Series.FindByName("MSD0")?.Points.Count >= 3));
                p.Ui(() =>
                {
                    Assert.True(Trend.RealTmDisplayMode);
                    double[] xs = Xs(Line(Trend, 0));
                    // x values run 1, 2, … n with no gap.
                    Assert.Equal(Enumerable.Range(1, xs.Length).Select(i => (double)i), xs);
                    Find<Button>(Trend, "buttonStopRlTm").PerformClick();
                    Assert.False(Trend.RealTmDisplayMode);
                });
                // After Stop, a second passes and the point count must not have grown.
                int n = p.Ui(() => Line(Trend, 0).Points.Count);
                System.Threading.Thread.Sleep(1000);
                Assert.Equal(n, p.Ui(() => Line(Trend, 0).Points.Count));
                Assert.Empty(p.TakeBoxes());
            }
            finally { p.QuadOff(); }
        }

        // QGA real time in Trend mode (the box on its own pseudo-terminal): each listed mass is drawn in its own colour,
        // all lines at the seconds since the first spectrum.
        [Fact]
        public void QgaRealTimeDrawsEachMassInItsColourAgainstSeconds()
        {
            RgaWindow qga = GlobalClass.QGAScan;
            System.Xml.XmlNode port = GlobalClass.XmlWrkTuneDoc.SelectSingleNode("//SelnotorElement[ElementID=\"1301\"]/Value");
            string oldPort = port.InnerText, oldDoc = GlobalClass.XmlScanQGADoc.OuterXml, link = Path.Combine(dir, "qga.tty"), dev = Path.Combine(dir, "box.tty");
            // socat links two pseudo-terminals: the program is pointed at link, and the QgaBox
            // process opens dev.
            var socat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("socat", "pty,raw,echo=0,link=" + link + " pty,raw,echo=0,link=" + dev) { UseShellExecute = false });
            System.Diagnostics.Process box = null;
            try
            {
                // Waits for both links to appear, polling 50 times at 100 ms, 5 s in all.
                for (int i = 0; i < 50 && !(File.Exists(link) && File.Exists(dev)); i++) System.Threading.Thread.Sleep(100);
                // QgaBox.exe from the test output folder runs under mono on dev. Its standard
                // output is redirected so its first line can be awaited.
                box = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QgaBox.exe") + "\" \"" + dev + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true });
                box.StandardOutput.ReadLine();      // listening
                p.Ui(() =>
                {
                    // The tune value read as port is pointed at the link and sent with SetCommand.
                    // Its old text is kept in oldPort so finally can restore it.
                    port.InnerText = link;
                    qga.QGAsend2QpBox(qga.SetCommand("1301"));
                    // The scan document is locked while its mode flags change. The window mode and
                    // scan settings are then set to match.
                    lock (GlobalClass.XmlScanQGADoc)
                    {
                        GlobalClass.XmlScanQGADoc.SelectSingleNode("//QGAScan/Mode/Scanning/Checked").InnerText = "false";
                        GlobalClass.XmlScanQGADoc.SelectSingleNode("//QGAScan/Mode/Trend/Checked").InnerText = "true";
                    }
                    qga.QGADisplayMode = RgaWindow.QGAModes.Trend;
                    qga.SetQGAScanSettings();
                });
                MainMenu("QGA Scan On");
                MainMenu("Trend Review");
                RealTimeEntry("QGA Real Time");
                // MSD3 is checked so the wait covers the highest-numbered of the four lines the
                // asserts read.
                Assert.True(p.WaitFor(() => Trend.chartScope.Series.FindByName("MSD3")?.Points.Count >= 4));
                p.Ui(() =>
                {
                    Assert.Equal(new[] { Color.FromArgb(255, 0, 0, 255), Color.FromArgb(255, 255, 0, 0), Color.FromArgb(255, 0, 128, 0) },
                        new[] { 1, 2, 3 }.Select(m => Line(Trend, m).Color));
                    Assert.Equal("Seconds", Trend.chartScope.ChartAreas[0].AxisX.Title);
                    double[] xs = Xs(Line(Trend, 0)).Take(4).ToArray();
                    // The first spectrum sits at 1, the same offset that files shown by time use.
                    Assert.Equal(1, xs[0]);
                    for (int k = 1; k < 4; k++) Assert.InRange(xs[k] - xs[k - 1], 0.01, 0.99);      // a spectrum each few tenths of a second
                    // Every mass line shares the time points of the total line.
                    for (int m = 1; m < 4; m++) Assert.Equal(xs, Xs(Line(Trend, m)).Take(4));
                    Find<Button>(Trend, "buttonStopRlTm").PerformClick();
                });
                Assert.Empty(p.TakeBoxes());
            }
            finally
            {
                // Everything changed above is put back: the scan is turned off, real time is
                // stopped, the port value is restored and resent, the scan document is reloaded
                // from its saved XML, the mode returns to scanning and the axis to scan.
                p.Ui(() =>
                {
                    if (qga.IsScanning) p.Main.SetQGA(false);
                    if (Trend.RealTmDisplayMode) Trend.StopRealTmDisplay();
                    port.InnerText = oldPort;
                    qga.QGAsend2QpBox(qga.SetCommand("1301"));
                    lock (GlobalClass.XmlScanQGADoc) GlobalClass.XmlScanQGADoc.LoadXml(oldDoc);
                    qga.QGADisplayMode = RgaWindow.QGAModes.Scanning;
                    qga.SetQGAScanSettings();
                    Trend.XAxisDisplay = frmScope.XAxis.Scan;
                });
                // Both processes are killed, and each is given up to 5 s to exit. Errors, for
                // example from a process that has already exited, are ignored.
                foreach (var proc in new[] { box, socat })
                    try { if (proc != null) { proc.Kill(); proc.WaitForExit(5000); } } catch (Exception) { }
                // Boxes raised during teardown are discarded.
                p.TakeBoxes();
            }
        }

        // A counted run, as a scan's save hands it on (QGA by time, a spectrum each 2 s): the axis follows the newest
        // time, and once it stops the kept spectra can be saved as a file.
        [Fact]
        public void ACountedRealTimeRunFollowsItsTimesAndCanBeSavedOnceStopped()
        {
            string saved = Path.Combine(dir, "run.msd");
            MainMenu("Trend Review");
            p.Ui(() =>
            {
                // Time is chosen before the run starts, so every point is placed by its stamp.
                Trend.XAxisDisplay = frmScope.XAxis.Time;
                // Gets the path to keep, a single total range, one colour per range index, the
                // instrument type and the scan string that WriteMsd also uses.
                Trend.StartRealTmDisplay(saved, new double[,] { { 0, 0 } }, new Dictionary<int, Color> { { 0, Color.Red } }, InstrumentType.QGA, "scan");
                for (int s = 1; s <= 8; s++)
                {
                    // Eight spectra 2 s apart starting at T0 + 2 s, with ScanNum set on each.
                    Spectrum spec = MakeSpectrum(InstrumentType.QGA, s, T0.AddSeconds(2 * s));
                    spec.ScanNum = s;
                    Trend.UpdateDisplayRealTm(spec, new Dictionary<int, Color> { { 0, Color.Red } }, true);
                }
                // The offsets 0, 2, … 14 s from the first spectrum, plus 1, give 1, 3, … 15.
                Assert.Equal(new double[] { 1, 3, 5, 7, 9, 11, 13, 15 }, Xs(Line(Trend, 0)));
                // The axis maximum follows the newest point, 15.
                Assert.Equal(15, Trend.chartScope.ChartAreas[0].AxisX.Maximum);
                Trend.StopRealTmDisplay();
                // Once the run has stopped, Save As is available for the kept spectra.
                Assert.True(FileItem(Trend, "Save Trend File As...").Enabled);
            });
            RunModal(() => FileItem(Trend, "Save Trend File As...").PerformClick(), FileDialog(saved));
            // All eight spectra reach the file.
            Assert.Equal(8, Read(saved).Count);
            Assert.Empty(p.TakeBoxes());
            p.Ui(() => Trend.XAxisDisplay = frmScope.XAxis.Scan);
        }

        // The TOF scan's real-time trend, fed as frmScanTOF feeds it: each spectrum lands at the next scan number.
        [Fact]
        public void TofRealTimeTrendPutsEachSpectrumAtTheNextScanNumber()
        {
            MainMenu("Trend Review");
            p.Ui(() =>
            {
                var colors = new Dictionary<int, Color> { { 1, Color.Red } };
                // An empty path, and colour key 1 for the single total range.
                Trend.StartRealTmDisplay("", new double[,] { { 0, 0 } }, colors, InstrumentType.NIcRIO, "scan");
                for (int s = 1; s <= 3; s++)
                    Trend.UpdateDisplayRealTm(MakeSpectrum(InstrumentType.NIcRIO, s, T0.AddSeconds(5 * s)), colors, false);
                Assert.Equal(new double[] { 1, 2, 3 }, Xs(Line(Trend, 0)));
                Trend.StopRealTmDisplay();
            });
            Assert.Empty(p.TakeBoxes());
        }

        // A file too short for its header: opening it says so, and the file is not left open, so it can be written again.
        [Fact]
        public void AFileThatFailsToOpenIsNotLeftOpen()
        {
            string path = Path.Combine(dir, "short.trend");
            // Two bytes are too few to hold a header.
            File.WriteAllBytes(path, new byte[] { 5, 0 });
            Open(path);
            // The error box names the reading method.
            Assert.Contains(p.TakeBoxes(), b => b.Contains("ReadAndProcessMsdFile()"));
            // This overwrite fails if the failed open still holds the file without write sharing,
            // so reaching the end of the test is the check.
            File.WriteAllBytes(path, new byte[0]);
        }

        // Saving a list while the same file object has another write open is refused, and that write goes on untouched.
        [Fact]
        public void SavingWhileAnotherWriteIsOpenLeavesThatWriteAlone()
        {
            string open = Path.Combine(dir, "open.msd"), other = Path.Combine(dir, "other.msd");
            // One MsdFileIO object is used for both the open write and the refused save.
            MsdFileIO m = new MsdFileIO();
            p.Ui(() =>
            {
                m.InitializeWriting(open, InstrumentType.Quad, Ranges, "cfg", "tun", "cal", "scan");
                m.ListSpectrum.Add(MakeSpectrum(InstrumentType.Quad, 1, T0));
                // WriteToBinaryFile is asked to save ListSpectrum to another file while the write
                // to open is still in progress on the same object.
                m.WriteToBinaryFile(other, InstrumentType.Quad, "scan");
            });
            Assert.Contains(p.TakeBoxes(), b => b.Contains("Cannot initialize a write while another write is in progress"));
            // The first write is still marked in progress and can be ended normally.
            Assert.True(m.WriteInProgress);
            m.EndWriting();
            // Nothing was passed to Write, so open ends up with no spectra, and the entry added to
            // the list was not written into it.
            Assert.Empty(Read(open));
        }

        // The legacy layout read at fixed offsets: the spectrum after one of a single point is read from its own place.
        [Fact]
        public void ALegacyFileReadsTheSpectrumAfterAOnePointOne()
        {
            string path = Path.Combine(dir, "old.msd");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // A leading int and 1820 zero bytes make up the header.
                w.Write(0);
                w.Write(new byte[1820]);
                foreach (int n in new[] { 1, 3 })
                {
                    // Each spectrum has two ints, a uint 100, the point count n and a uint, then n
                    // float masses and n int intensities. The first spectrum has one point and the
                    // second has three.
                    w.Write(0); w.Write(0); w.Write(100u); w.Write(n); w.Write(0u);
                    for (int i = 0; i < n; i++) w.Write(18f + i);
                    for (int i = 0; i < n; i++) w.Write(50 + i);
                }
            }
            // The underscored reader is called directly, on the UI thread.
            List<Spectrum> specs = p.Ui(() => new MsdFileIO()._ReadAndProcessMsdFile(path));
            Assert.Equal(new[] { 1, 3 }, specs.Select(s => s.NumPoints));
            // The second spectrum's intensities are 50, 51 and 52, so 52 is reached only if all
            // three were read from the place that follows the one-point spectrum.
            Assert.Equal(52, specs[1].MaxIntensity);
            Assert.Empty(p.TakeBoxes());
        }

        // QGA real time started from outside the window, before its File menu was ever opened.
        [Fact]
        public void QgaRealTimeStartsBeforeTheFileMenuWasOpened()
        {
            // A new trend window for the main form that is never shown, so its File menu has never
            // been opened.
            frmTrendReview fresh = p.Ui(() => new frmTrendReview(p.Main));
            try
            {
                // Starting QGA real time must raise no box, even though the real-time submenu has
                // never been built.
                p.Ui(() => fresh.StartQgaRealTmDisplay());
                Assert.Empty(p.TakeBoxes());
            }
            finally { p.Ui(() => { GlobalClass.QGAScan.StopSavingData(); fresh.Dispose(); }); }
        }

        /// <summary>
        /// A relative tolerance of 1e-9 of |a|, falling back to an absolute 1e-9 when |a| is below
        /// 1. For a = 9000, values within 9e-6 pass.
        /// </summary>
        class DoubleTol : IEqualityComparer<double>
        {
            public bool Equals(double a, double b) => Math.Abs(a - b) < 1e-9 * Math.Max(1, Math.Abs(a));
            /// <summary>
            /// A constant hash puts values that the tolerance treats as equal into the same bucket.
            /// </summary>
            public int GetHashCode(double d) => 0;
        }
    }
}
