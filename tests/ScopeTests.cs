using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;
using static Selnotor.Tests.ProgramFixture;

namespace Selnotor.Tests
{
    /// <summary>
    /// The jobs of the scope window (frmScope) on CSV files written here, in the scopes of the main window's Quad and
    /// TOF menus. File and print dialogs are answered as a user would; pages go to CUPS's PDF printer (~/PDF).
    /// </summary>
    [Collection("Program")]
    public class ScopeTests : IDisposable
    {
        readonly ProgramFixture p;
        readonly string dir = Path.Combine(Path.GetTempPath(), "scopetests-" + Guid.NewGuid().ToString("N"));
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public ScopeTests(ProgramFixture p) { this.p = p; Directory.CreateDirectory(dir); }

        public void Dispose()
        {
            p.BoxAnswer = null;
            if (GlobalClass.QuadScan.IsConnected) p.Ui(() => p.Main.SetQuad(false));
            p.WaitFor(() => !GlobalClass.QuadScan.IsScanning);
            p.Ui(() =>
            {
                foreach (frmScope s in new[] { p.Main.dlgScopeQuad, p.Main.dlgScopeTOFTime, p.Main.dlgScopeProf })
                {
                    Call(s, "allFilesToolStripMenuItem_Click", null, EventArgs.Empty);
                    s.MasterSeries = "RealTime";
                    for (int i = 1; i < 10; i++) s.SeriesEnable[i] = false;
                    ((CheckBox)F(s, "checkBoxPeak")).Checked = false;
                    ((ComboBox)F(s, "cboScopeMode")).SelectedIndex = 0;
                    s.Hide();
                }
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is frmScopeDisplay || f is frmMeter).ToList()) f.Hide();
                GlobalClass.TimeIntensityMass.Clear();
                GlobalClass.GlobalVar = "";
            });
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        #region Helpers

        static object F(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, Any | BindingFlags.DeclaredOnly) is FieldInfo f) return f.GetValue(o);
            throw new MissingFieldException(name);
        }

        static object Call(object o, string name, params object[] args) =>
            typeof(frmScope).GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);

        void Menu(string text) => p.Ui(() => Items(p.Main.MainMenuStrip.Items).First(i => i.Text.Replace("&", "") == text).PerformClick());

        // The scope from its menu entry, emptied by its File > Unload > All Files.
        frmScope Open(string entry, frmScope s)
        {
            Menu(entry);
            p.Ui(() => Call(s, "allFilesToolStripMenuItem_Click", null, EventArgs.Empty));
            return s;
        }

        frmScope Quad() => Open("Quad Profile Scope", p.Main.dlgScopeQuad);
        frmScope TofTime() { Open("TOF Mass Scope", p.Main.dlgScopeProf); return Open("TOF Time Scope", p.Main.dlgScopeTOFTime); }

        static ToolStripItem Item(frmScope s, string name) => (ToolStripItem)F(s, name);
        void Click(frmScope s, string item) => p.Ui(() => Item(s, item).PerformClick());
        void Press(Control c, string button) => p.Ui(() => ((Button)F(c, button)).PerformClick());
        bool Offered(frmScope s, string item) => p.Ui(() => Item(s, item).Available);

        // An entry of the chart's context menu: the menu is opened on the chart (which picks its entries) and the entry clicked.
        void Context(frmScope s, string item) => p.Ui(Ctx(s, item));

        static Action Ctx(frmScope s, string item) => () =>
        {
            ContextMenuStrip m = (ContextMenuStrip)F(s, "contextScope");
            m.Show(s.chartScope, new Point(40, 40));
            Assert.True(Item(s, item).Available);
            m.Close();
            Item(s, item).PerformClick();
        };

        void RunModal(Action start, params (Func<Form, bool> Is, Action<Form> Act)[] answers) => p.RunModal(30000, start, answers);

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        // The file dialog: the name is typed into its name box and Open/Save is pressed.
        static (Func<Form, bool>, Action<Form>) FileDialog(string path) =>
            (f => f.GetType().Name == "DialogForm" && F(f, "owner") is FileDialog, f =>
            {
                FileDialog d = (FileDialog)F(f, "owner");
                ((ComboBox)F(d, "fileNameComboBox")).Text = path;
                ((Button)F(d, "openSaveButton")).PerformClick();
            });

        // A page setup or print dialog: act on it, then OK.
        static (Func<Form, bool>, Action<Form>) Dialog<T>(Action<Form> act) =>
            (f => f.GetType().Name == "DialogForm" && F(f, "owner") is T, f => { act(f); All(f).OfType<Button>().First(b => b.Text == "OK").PerformClick(); });

        void Load(frmScope s, string item, string path) => RunModal(() => Item(s, item).PerformClick(), FileDialog(path));

        static double G(double x, double c, double sigma, double h) => h * Math.Exp(-(x - c) * (x - c) / (2 * sigma * sigma));
        static string Fmt(double v) => v.ToString("0.######", CultureInfo.InvariantCulture);

        // Writes lines "x,y[,z]" with x from x0 by step, and returns the path.
        string Csv(string name, double x0, double step, int n, params Func<double, double>[] cols)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllLines(path, Enumerable.Range(0, n).Select(i => Math.Round(x0 + i * step, 6))
                .Select(x => Fmt(x) + string.Concat(cols.Select(c => "," + Fmt(c(x))))));
            return path;
        }

        string FileA() => Csv("a.csv", 1, 0.1, 1000, x => 10 + G(x, 28, 0.3, 1000) + G(x, 44, 0.5, 400));
        string FileB() => Csv("b.csv", 1, 0.1, 1000, x => 5 + G(x, 18, 0.3, 800) + G(x, 44, 0.5, 200));

        // The points (x, y) of columns x and y of a CSV file.
        static double[][] Read(string path, int x = 0, int y = 1) => File.ReadAllLines(path).Select(l => l.Split(','))
            .Select(c => new[] { double.Parse(c[x], CultureInfo.InvariantCulture), double.Parse(c[y], CultureInfo.InvariantCulture) }).ToArray();

        double[][] Pts(frmScope s, string series) => p.Ui(() => s.chartScope.Series[series].Points.Select(d => new[] { d.XValue, d.YValues[0] }).ToArray());

        static void Same(IEnumerable<double[]> want, double[][] got, double tol = 1e-9)
        {
            double[][] w = want.ToArray();
            Assert.Equal(w.Length, got.Length);
            for (int i = 0; i < w.Length; i++)
                for (int k = 0; k < 2; k++)
                    Assert.True(Math.Abs(w[i][k] - got[i][k]) <= tol * Math.Max(1, Math.Abs(w[i][k])), "point " + i + ": " + w[i][k] + " != " + got[i][k]);
        }

        double[] View(frmScope s, bool x) => p.Ui(() =>
        {
            AxisScaleView v = x ? s.chartScope.ChartAreas[0].AxisX.ScaleView : s.chartScope.ChartAreas[0].AxisY.ScaleView;
            return new[] { v.ViewMinimum, v.ViewMaximum };
        });

        // The pixel of the chart at values (vx, vy), from the plot rectangle that hit tests across the chart find (a
        // point of a trace counts as inside: lines cross the middle row and the left edge away from the plot's edges).
        Point Pixel(frmScope s, double vx, double vy)
        {
            double[] x = View(s, true), y = View(s, false);
            return p.Ui(() =>
            {
                Chart c = s.chartScope;
                Func<int, int, bool> plot = (px, py) => c.HitTest(px, py).ChartElementType is ChartElementType t && (t == ChartElementType.PlottingArea || t == ChartElementType.DataPoint);
                int[] xs = Enumerable.Range(0, c.Width).Where(px => plot(px, c.Height / 2)).ToArray();
                int[] ys = Enumerable.Range(0, c.Height).Where(py => plot(xs.First() + 1, py)).ToArray();
                return new Point((int)Math.Round(xs.First() + (vx - x[0]) / (x[1] - x[0]) * (xs.Last() - xs.First())),
                                 (int)Math.Round(ys.Last() - (vy - y[0]) / (y[1] - y[0]) * (ys.Last() - ys.First())));
            });
        }

        // Raises the chart's mouse events at a pixel as a click does, or as a drag to a second pixel does.
        void Mouse(frmScope s, Point a, Point? b = null) => p.Ui(() =>
        {
            Action<string, Point, MouseButtons> raise = (m, pt, btn) => typeof(Control).GetMethod(m, Any)
                .Invoke(s.chartScope, new object[] { new MouseEventArgs(btn, 1, pt.X, pt.Y, 0) });
            raise("OnMouseMove", a, MouseButtons.None);
            raise("OnMouseDown", a, MouseButtons.Left);
            if (b.HasValue) raise("OnMouseMove", b.Value, MouseButtons.Left);
            raise("OnMouseUp", b ?? a, MouseButtons.Left);
        });

        string Status(frmScope s) => p.Ui(() => ((ToolStripStatusLabel)F(s, "statusScope")).Text);

        static readonly string PdfDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        static string[] Pdfs() => Directory.Exists(PdfDir) ? Directory.GetFiles(PdfDir, "*.pdf") : new string[0];

        // Runs a print job and waits for the PDF printer's page to be written.
        void Printed(Action job)
        {
            string[] before = Pdfs();
            job();
            Func<string, bool> done = f => { try { string t = File.ReadAllText(f); return t.StartsWith("%PDF") && t.Contains("%%EOF"); } catch (IOException) { return false; } };
            Assert.True(p.WaitFor(() => Pdfs().Except(before).Any(done), 30000), "no PDF in " + PdfDir);
        }

        #endregion

        // File > Import CSV > Buffer A, then Buffer B: each buffer holds the file's points, drawn as they are (the
        // profile, not centroid sticks) and named by the file in the legend; the last file is the master series.
        [Fact]
        public void ImportCsvLoadsBuffersAAndB()
        {
            frmScope s = Quad();
            string a = FileA(), b = FileB();
            Load(s, "bufferAToolStripMenuItem", a);
            Load(s, "bufferBToolStripMenuItem", b);
            Assert.Empty(p.TakeBoxes());
            Assert.Equal(Read(a), Pts(s, "BufferA"));
            Assert.Equal(Read(b), Pts(s, "BufferB"));
            Assert.Equal(new[] { "a.csv", "b.csv" }, p.Ui(() => s.chartScope.Legends[0].CustomItems.Skip(3).Take(2).Where(i => i.Enabled).Select(i => i.Name).ToArray()));
            Assert.Equal("BufferB", s.MasterSeries);
            Assert.Equal(Read(b).Max(q => q[1]), p.Ui(() => s.chartScope.ChartAreas[0].AxisY.Maximum));
        }

        // A file with a line that is no number: the import says so in an error box and keeps the points before it.
        [Fact]
        public void ImportOfAFileWithABadLineKeepsThePointsBeforeIt()
        {
            frmScope s = Quad();
            string path = Csv("bad.csv", 1, 0.1, 100, x => G(x, 5, 0.3, 100));
            double[][] good = Read(path).Take(50).ToArray();
            File.WriteAllLines(path, File.ReadAllLines(path).Take(50).Concat(new[] { "oops,no number" }).Concat(File.ReadAllLines(path).Skip(50)));
            Load(s, "bufferBToolStripMenuItem", path);
            Assert.Contains("not in a correct format", Assert.Single(p.TakeBoxes()));
            Assert.Equal(good, Pts(s, "BufferB"));
        }

        // File > Load and Invert > Buffer A: the trace is turned upside down between its lowest and highest value.
        [Fact]
        public void LoadAndInvertTurnsTheTraceUpsideDown()
        {
            frmScope s = Quad();
            string a = FileA();
            Load(s, "bufferAToolStripMenuItem1", a);
            Assert.Empty(p.TakeBoxes());
            double[][] f = Read(a);
            double sum = f.Max(q => q[1]) + f.Min(q => q[1]);
            Same(f.Select(q => new[] { q[0], sum - q[1] }), Pts(s, "BufferA"));
        }

        // File > Load and Subtract > Buffer A: the chosen file is taken from the last imported one point by point where
        // their X values meet; the result ends with the shorter file.
        [Fact]
        public void LoadAndSubtractTakesTheFileFromTheImportedOne()
        {
            frmScope s = Quad();
            string a = FileA(), c = Csv("c.csv", 1, 0.1, 500, x => 10 + G(x, 28, 0.3, 600));
            Load(s, "bufferAToolStripMenuItem", a);
            Load(s, "bufferAToolStripMenuItem3", c);
            Assert.Empty(p.TakeBoxes());
            double[][] fa = Read(a);
            Assert.Equal(Read(c).Select((q, i) => new[] { q[0], fa[i][1] - q[1] }), Pts(s, "BufferA"));
        }

        // File > Unload > Buffer A, then All Files: the series leave the chart, and the entries for what is gone go too.
        [Fact]
        public void UnloadTakesBuffersOffTheChart()
        {
            frmScope s = Quad();
            Load(s, "bufferAToolStripMenuItem", FileA());
            Load(s, "bufferBToolStripMenuItem", FileB());
            Click(s, "bufferAToolStripMenuItem2");
            Assert.Equal(new[] { "BufferB" }, p.Ui(() => s.chartScope.Series.Select(x => x.Name).ToArray()));
            Assert.False(Offered(s, "bufferAToolStripMenuItem2"));
            Assert.False(Offered(s, "bufferAToolStripMenuItem3"));
            Load(s, "bufferAToolStripMenuItem", FileA());
            Click(s, "allFilesToolStripMenuItem");
            Assert.Equal(0, p.Ui(() => s.chartScope.Series.Count));
            Assert.False(Offered(s, "exportCSVToolStripMenuItem"));
            Assert.False(Offered(s, "loadAndSubtractToolStripMenuItem"));
            Assert.Empty(p.TakeBoxes());
        }

        // After Unload > All Files, a new Buffer A alone offers Load and Subtract into Buffer A only.
        [Fact]
        public void AfterUnloadingAllSubtractIntoBufferBIsNotOffered()
        {
            frmScope s = Quad();
            Load(s, "bufferAToolStripMenuItem", FileA());
            Load(s, "bufferBToolStripMenuItem", FileB());
            Click(s, "allFilesToolStripMenuItem");
            Load(s, "bufferAToolStripMenuItem", FileA());
            Assert.True(Offered(s, "bufferAToolStripMenuItem3"));
            Assert.False(Offered(s, "bufferBToolStripMenuItem2"));
            Assert.Empty(p.TakeBoxes());
        }

        // After a quad scan with averaging (Quad Scan On, Display > Start): File > Save CSV File > Real Time, Average and
        // All Data write each series' points as "x,y"; Review has no series in this window and says so.
        [Fact]
        public void SaveCsvWritesTheSeriesPoints()
        {
            frmScope s = Quad();
            Menu("Quad Scan On");
            Assert.True(p.WaitFor(() => GlobalClass.QuadScan.IsScanning && s.chartScope.Series.FindByName("RealTime") != null));
            Press(s, "buttonDisplay");
            frmScopeDisplay d = (frmScopeDisplay)F(s, "dlgScopeDisplay");
            Press(d, "buttonStart");
            Assert.True(p.WaitFor(() => s.chartScope.Series.FindByName("Average") is Series a && a.Points.Count > 0));
            Menu("Quad Scan On");
            Assert.True(p.WaitFor(() => !GlobalClass.QuadScan.IsScanning));
            Press(d, "buttonStop");
            foreach (var (item, series) in new[] { ("realTimeToolStripMenuItem", "RealTime"), ("averageToolStripMenuItem", "Average") })
            {
                string f = Path.Combine(dir, series + ".csv");
                RunModal(() => Item(s, item).PerformClick(), FileDialog(f));
                Same(Pts(s, series), Read(f));
            }
            Click(s, "reviewToolStripMenuItem");
            Assert.Contains("No Review data is plotted.", Assert.Single(p.TakeBoxes()));
            string[] names = p.Ui(() => s.chartScope.Series.Select(x => x.Name).ToArray());
            string[] files = names.Select(n => Path.Combine(dir, "all-" + n + ".csv")).ToArray();
            RunModal(() => Item(s, "allDataToolStripMenuItem").PerformClick(), files.Select(FileDialog).ToArray());
            for (int i = 0; i < names.Length; i++)
                Same(Pts(s, names[i]), Read(files[i]));
            Assert.Empty(p.TakeBoxes());
        }

        // Saving onto a file that exists (and "Replace" answered Yes): that file stays, and the series goes to
        // name_<time>.csv beside it.
        [Fact]
        public void SaveCsvOntoAnExistingFileWritesANewFileBesideIt()
        {
            frmScope s = Quad();
            string a = FileA(), old = Path.Combine(dir, "all.csv");
            Load(s, "bufferAToolStripMenuItem", a);
            File.WriteAllText(old, "old\n");
            p.BoxAnswer = (text, buttons) => Math.Max(0, Array.IndexOf(buttons, "Yes"));
            RunModal(() => Item(s, "allDataToolStripMenuItem").PerformClick(), FileDialog(old));
            p.BoxAnswer = null;
            Assert.Single(p.TakeBoxes());   // Replace?
            Assert.Equal("old\n", File.ReadAllText(old));
            Same(Read(a), Read(Assert.Single(Directory.GetFiles(dir, "all_*.csv"))));
        }

        // The Y zoom buttons: +10% and x2 bring the top of the Y view down by 1.1 and 2, -10% and /2 take it up by the
        // same; the bottom stays, and the scope mode turns to Fixed.
        [Fact]
        public void YZoomButtonsScaleTheTopOfTheView()
        {
            frmScope s = Quad();
            Load(s, "bufferBToolStripMenuItem", FileB());
            double[] v = View(s, false);
            foreach (var (button, top) in new[] { ("btnZoom10x", v[1] / 1.1), ("btnZoom50X", v[1] / 2.2), ("btnUZoom10x", v[1] / 2), ("btnUZoom50x", v[1]) })
            {
                Press(s, button);
                Assert.Equal(top, View(s, false)[1], 6);
                Assert.Equal(v[0], View(s, false)[0]);
            }
            Assert.Equal("Fixed", p.Ui(() => ((ComboBox)F(s, "cboScopeMode")).Text));
            Assert.Empty(p.TakeBoxes());
        }

        // A drag across the chart zooms into the dragged range; the chart's Undo Zoom goes back one zoom and Reset Zoom to
        // the whole trace; Export Zoomed Data writes the points in the X view with Y in volts (/1000).
        [Fact]
        public void ChartZoomUndoResetAndExportZoomedData()
        {
            frmScope s = Quad();
            string a = FileA();
            Load(s, "bufferAToolStripMenuItem", a);
            double[] whole = View(s, true), y = View(s, false);
            Mouse(s, Pixel(s, 20, y[1]), Pixel(s, 50, y[0]));
            double[] first = View(s, true);
            Assert.InRange(first[0], 19.5, 20.5);
            Assert.InRange(first[1], 49.5, 50.5);
            Mouse(s, Pixel(s, 25, y[1]), Pixel(s, 30, y[0]));
            Assert.InRange(View(s, true)[1], 29.5, 30.5);
            Context(s, "toolStripMenuItem1");
            Assert.Equal(first, View(s, true));
            string f = Path.Combine(dir, "zoom.csv");
            RunModal(Ctx(s, "toolStripMenuItem2"), FileDialog(f));
            Same(Read(a).Where(q => q[0] >= first[0] && q[0] <= first[1]).Select(q => new[] { q[0], q[1] / 1000 }), Read(f));
            Context(s, "toolStripMenuItem3");
            Assert.Equal(whole, View(s, true));
            Assert.Empty(p.TakeBoxes());
        }

        // Zero puts the lowest point of the master series at the bottom of the Y view, Norm its highest at the top (and
        // shows it as the peak intensity), Baseline drops the bottom to 5% of that peak below zero.
        [Fact]
        public void NormZeroAndBaselineSetTheYAxis()
        {
            frmScope s = Quad();
            string b = FileB();
            Load(s, "bufferBToolStripMenuItem", b);
            double lo = Read(b).Min(q => q[1]), hi = Read(b).Max(q => q[1]);
            Press(s, "btnZero");
            Assert.Equal(lo, View(s, false)[0]);
            Press(s, "btnNorm");
            Assert.Equal(new[] { lo, hi }, View(s, false));
            Assert.Equal(string.Format("{0:#,0.000} mV", hi), p.Ui(() => ((Label)F(s, "lblIntensityMax")).Text));
            Press(s, "btnBaseline");
            Assert.Equal(new[] { -0.05 * hi, hi }, View(s, false));
            Assert.Empty(p.TakeBoxes());
        }

        // XY Normalize sets both axes to the traces' extremes, each rounded to ten, and moves no point.
        [Fact]
        public void XYNormalizeFitsTheAxesAndMovesNoPoint()
        {
            frmScope s = Quad();
            string a = FileA();
            Load(s, "bufferAToolStripMenuItem", a);
            p.Ui(() => s.XYNormalize());
            Assert.Equal(Read(a), Pts(s, "BufferA"));
            Assert.Equal(new[] { 0.0, 100.0 }, p.Ui(() => new[] { s.chartScope.ChartAreas[0].AxisX.Minimum, s.chartScope.ChartAreas[0].AxisX.Maximum }));
            Assert.Empty(p.TakeBoxes());
        }

        static double Num(Match m, int g) => double.Parse(m.Groups[g].Value, NumberStyles.Any, CultureInfo.InvariantCulture);

        // Peak Pick and a click on a peak: the status bar gives its mass, height, full width at half height and resolution
        // (mass / width); for a Gaussian of sigma 0.5 at m/z 50 the width is 2.355 sigma.
        [Fact]
        public void PeakPickMeasuresAGaussian()
        {
            frmScope s = Quad();
            Load(s, "bufferAToolStripMenuItem", Csv("g.csv", 40, 0.05, 400, x => G(x, 50, 0.5, 1000)));
            p.Ui(() => ((CheckBox)F(s, "checkBoxPeak")).Checked = true);
            Mouse(s, Pixel(s, 50, 500));
            string status = Status(s);
            Match m = Regex.Match(status, @"Mass: ([\d.]+) amu  Height: ([\d.]+) mV  Width: ([\d.]+) amu  Resolution: ([\d.]+)");
            Assert.True(m.Success, status);
            Assert.Equal(50, Num(m, 1));
            Assert.Equal(1000, Num(m, 2));
            Assert.InRange(Num(m, 3), 1.17, 1.19);
            Assert.InRange(Num(m, 4), 42, 42.8);
            Assert.Empty(p.TakeBoxes());
        }

        // With a flat Buffer A and a peak in Buffer B, the values shown for the point under the mouse (in the peak-pick
        // status and in the tooltip) are those of Buffer B's peak, not those of the first series at that index.
        [Fact]
        public void PointReadoutsAreOfTheSeriesUnderTheMouse()
        {
            frmScope s = Quad();
            Load(s, "bufferAToolStripMenuItem", Csv("flat.csv", 40, 0.05, 400, x => 10));
            Load(s, "bufferBToolStripMenuItem", Csv("g.csv", 40, 0.05, 400, x => G(x, 50, 0.5, 1000)));
            p.Ui(() => ((CheckBox)F(s, "checkBoxPeak")).Checked = true);
            Mouse(s, Pixel(s, 50, 500));
            Match m = Regex.Match(Status(s), @"^m/z ([\d.]+) amu, ([\d.]+) mV \|\|");
            Assert.True(m.Success && Math.Abs(Num(m, 1) - 50) < 0.2 && Num(m, 2) > 900, Status(s));
            Point top = Pixel(s, 50, 1000);
            p.Ui(() => typeof(Control).GetMethod("OnMouseMove", Any).Invoke(s.chartScope, new object[] { new MouseEventArgs(MouseButtons.None, 0, top.X, top.Y, 0) }));
            string tip = (string)p.Ui(() => F(s.chartScope, "tipText"));
            m = Regex.Match(tip, @"^m/z ([\d.]+)\n\r([\d.]+) pA$");
            Assert.True(m.Success && Math.Abs(Num(m, 1) - 50) < 0.2 && Num(m, 2) > 900, tip);
            Assert.Empty(p.TakeBoxes());
        }

        // TOF > TOF Time Scope, Buffer A from a flight-time file, then the chart's Time to Mass: the TOF Mass scope shows
        // the trace against m/z = (a t/1000 + b)^2 + c from the TOF calibration, and Save Calibrated CSV writes time,
        // intensity/1000 and mass.
        [Fact]
        public void TimeToMassUsesTheTofCalibration()
        {
            frmScope t = TofTime(), mass = p.Main.dlgScopeProf;
            string f = Csv("tof.csv", 1000, 2, 2000, x => G(x, 2500, 4, 300) + G(x, 3600, 5, 150));
            Load(t, "bufferAToolStripMenuItem", f);
            Context(t, "timeToMassToolStripMenuItem");
            double[] c = p.Ui(() => new[] { 1, 2, 3 }.Select(i => double.Parse(GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef" + i).InnerText, CultureInfo.InvariantCulture)).ToArray());
            Func<double, double> m = x => Math.Pow(x / 1000 * c[0] + c[1], 2) + c[2];
            Same(Read(f).Select(q => new[] { m(q[0]), q[1] }), Pts(mass, "BufferA"));
            string cal = Path.Combine(dir, "cal.csv");
            RunModal(Ctx(t, "saveCalibratedCSVToolStripMenuItem"), FileDialog(cal));
            Assert.Equal(Read(f).Select(q => string.Format("{0:0.0},{1:0.0000},{2:0.0000}", q[0], q[1] / 1000, m(q[0]))), File.ReadAllLines(cal));
            Assert.Equal(new[] { "Selnotor: CSV file created" }, p.TakeBoxes());
        }

        // In the TOF Time scope Peak Pick gives the peak's flight time, width and resolution in ns, and the chart's Copy
        // puts that flight time on the clipboard.
        [Fact]
        public void CopyPutsThePickedFlightTimeOnTheClipboard()
        {
            frmScope t = TofTime();
            Load(t, "bufferAToolStripMenuItem", Csv("tof.csv", 1000, 2, 2000, x => G(x, 2500, 4, 300)));
            p.Ui(() => ((CheckBox)F(t, "checkBoxPeak")).Checked = true);
            Mouse(t, Pixel(t, 2500, 150));
            string status = Status(t);
            Assert.Contains(string.Format("Time: {0:#,#.#} ns  Height: 300 mV  Width: 10 ns", 2500.0), status);
            Context(t, "copyToolStripMenuItem1");
            Assert.Equal(string.Format("{0:#,#.#}", 2500.0), p.Ui(() => Clipboard.GetText()).Trim());
            Assert.Empty(p.TakeBoxes());
        }

        // Import CSV of two files of three columns (time, intensity, mass) into the TOF Time scope: the first is drawn
        // there against time, and the TOF Mass scope takes the files against mass, intensity in mV, the last one shown.
        [Fact]
        public void ImportOfSeveralThreeColumnFilesFillsTheMassScope()
        {
            frmScope t = TofTime(), mass = p.Main.dlgScopeProf;
            Func<double, double> m = x => Math.Pow(x / 1000 * 0.62121, 2);
            string f1 = Csv("c1.csv", 1000, 2, 500, x => G(x, 1500, 4, 0.3), m), f2 = Csv("c2.csv", 1000, 2, 500, x => G(x, 1800, 4, 0.2), m);
            Load(t, "bufferBToolStripMenuItem", "\"" + f1 + "\" \"" + f2 + "\"");
            Assert.Empty(p.TakeBoxes());
            Assert.Equal(Read(f1), Pts(t, "BufferB"));
            Same(Read(f2, 2, 1).Select(q => new[] { q[0], q[1] * 1000 }), Pts(mass, "BufferB"));

            // Display > Centroid, then Profile again, redraws the mass scope's trace at the height it was drawn.
            double[] peak = Pts(mass, "BufferB").OrderBy(q => q[1]).Last();
            Press(mass, "buttonDisplay");
            p.Ui(() =>
            {
                Form display = (Form)F(mass, "dlgScopeDisplay");
                Find<RadioButton>(display, "radioButtonCentroid").Checked = true;
                Find<RadioButton>(display, "radioButtonProfile").Checked = true;
                display.Hide();
            });
            Assert.Contains(Pts(mass, "BufferB"), q => q[0] == peak[0] && q[1] == peak[1]);
            Assert.Empty(p.TakeBoxes());
        }

        // Meter opens the meter window, which shows the spectrum mean that a scan hands to the scope.
        [Fact]
        public void MeterShowsTheSpectrumMean()
        {
            frmScope s = Quad();
            Load(s, "bufferAToolStripMenuItem", FileA());
            Press(s, "buttonMeter");
            frmMeter meter = (frmMeter)F(s, "dlgMeter");
            Assert.True(p.Ui(() => meter.Visible));
            p.Ui(() => s.UpdateMeter(12.3456));
            Assert.Equal(12.3456.ToString("#0.000"), p.Ui(() => ((TextBox)F(meter, "textBoxMeter")).Text));
            Assert.Empty(p.TakeBoxes());
        }

        // Display: limits typed in the dialog and Apply zoom the chart to them; with Buffer A the master, unticking it
        // hides that trace and makes Buffer B the master.
        [Fact]
        public void DisplaySettingsApplyLimitsAndTraces()
        {
            frmScope s = Quad();
            Load(s, "bufferAToolStripMenuItem", FileA());
            Load(s, "bufferBToolStripMenuItem", FileB());
            Press(s, "buttonDisplay");
            frmScopeDisplay d = (frmScopeDisplay)F(s, "dlgScopeDisplay");
            foreach (var (box, text) in new[] { ("textBoxMinMass", "20"), ("textBoxMaxMass", "40"), ("textBoxMinInt", "0"), ("textBoxMaxInt", "500") })
                p.Ui(() => { ((TextBox)F(d, box)).Text = text; d.GetType().GetMethod(box + "_Leave", Any).Invoke(d, new object[] { null, EventArgs.Empty }); });
            Press(d, "buttonApply");
            Assert.Equal(new double[] { 20, 40 }, View(s, true));
            Assert.Equal(new double[] { 0, 500 }, View(s, false));
            p.Ui(() => ((RadioButton)F(d, "radioButtonBufA")).Checked = true);
            Assert.Equal("BufferA", s.MasterSeries);
            p.Ui(() => ((CheckBox)F(d, "checkBoxBufA")).Checked = false);
            Assert.False(p.Ui(() => s.chartScope.Series["BufferA"].Enabled));
            Assert.Equal("BufferB", s.MasterSeries);
            Assert.Empty(p.TakeBoxes());
        }

        // File > Print: Page Setup (Landscape) sets the page that Print Preview draws the chart on; Print... on the PDF
        // printer, Quick Print and Print Report each print a page, which the PDF printer writes to ~/PDF.
        [Fact]
        public void PrintJobsReachThePdfPrinter()
        {
            frmScope s = Quad();
            Load(s, "bufferAToolStripMenuItem", FileA());
            RunModal(() => Item(s, "pageSetupToolStripMenuItem").PerformClick(),
                Dialog<PageSetupDialog>(f => All(f).OfType<RadioButton>().First(r => r.Text.Replace("&", "") == "Landscape").Checked = true));
            IAsyncResult r = p.Main.BeginInvoke((Action)(() => Item(s, "printReviewToolStripMenuItem").PerformClick()));
            PrintPreviewDialog preview = null;
            int pages = 0;
            Assert.True(p.WaitFor(() => (preview = Application.OpenForms.OfType<PrintPreviewDialog>().FirstOrDefault(f => f.Visible)) != null));
            p.Ui(() => { preview.Document.PrintPage += (o, e) => pages++; preview.PrintPreviewControl.InvalidatePreview(); });
            Assert.True(p.WaitFor(() => pages > 0));
            Assert.True(p.Ui(() => preview.Document.DefaultPageSettings.Landscape));
            p.Ui(() => preview.Close());
            Assert.True(r.AsyncWaitHandle.WaitOne(10000));
            Printed(() => RunModal(() => Item(s, "printToolStripMenuItem1").PerformClick(),
                Dialog<PrintDialog>(f => Assert.Equal("PDF", ((PrintDialog)F(f, "owner")).PrinterSettings.PrinterName))));
            Printed(() => Click(s, "quickPrintToolStripMenuItem"));
            Printed(() => Click(s, "printReportToolStripMenuItem"));
            Assert.Empty(p.TakeBoxes());
        }
    }
}
