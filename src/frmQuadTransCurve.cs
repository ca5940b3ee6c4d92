/*
 * Shows a quadrupole resolution-transmission curve and reports it on screen, in a printout and as
 * a PDF. Outside code calls PlotRTData once per measurement. Each call appends the current
 * GlobalClass peak width (negated) and peak height to the "RTCurve" series. GetRelTrans then
 * narrows the view to widths 0 to 7. It interpolates the heights at widths 2.00 and 0.70 and turns
 * them into percentages of the local maximum. It stores those percentages for the printout and the
 * PDF, and draws them as dashed lines. Closing the window stops the test runs in
 * mainform.dlgQuadTest.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

namespace Selnotor
{
    public class frmQuadTransCurve : frmScope
    {
        /// <summary>
        /// Main form reference, used to reach dlgQuadTest on close and dlgScopeQuad and
        /// dlgQuadDecadeRun for printed pages 2 and 3.
        /// </summary>
        private frmMain mainform;
        private string quadNum = "";
        /// <summary>
        /// Replaced by the constructor's selectedMass; appears in every printed and PDF heading.
        /// </summary>
        private string mass = "502";
        /// <summary>
        /// Running extremes of the plotted points, updated in PlotRTData; GetRelTrans uses ymin as
        /// the lower Y axis limit.
        /// </summary>
        private double ymin;
        private double ymax;
        private double xmin;
        private double xmax;
        /// <summary>
        /// Percent strings set by GetRelTrans; until it runs, the printout and PDF show only "%"
        /// after each label.
        /// </summary>
        private string transInfo20 = "";
        private string transInfo07 = "";
        System.ComponentModel.IContainer components;
        private TextBox textBoxHeader1;
        private TextBox textBoxHeader2;

        /// <summary>
        /// Sets up the chart, title and visible controls; no data is plotted until PlotRTData is
        /// called.
        /// </summary>
        public frmQuadTransCurve(frmMain mainIn, string quadNumIn, string scanNumIn, string selectedMass)
        {
            InitializeComponent();
            mainform = mainIn;
            Format_Chart_Norm();
            // ymin and xmin start at 11000 and ymax at -11000, the edges of the ±11000 Y range
            // PlotRTData sets, so the first real point replaces them.
            ymin = xmin = 11000;
            ymax = ymax = -11000;
            DateTime now = new DateTime();
            now = DateTime.Now;
            // The title joins the quadrupole number and the local time of opening, separated by a
            // run of spaces.
            this.Text = "Resolution Transmission Curve: Quadrupole #:" + quadNumIn.ToString() + "                    " + now.ToString();
            quadNum = quadNumIn;
            mass = selectedMass;

            // Of the output menu entries, only PDF export is left visible.
            this.pageSetupToolStripMenuItem.Visible = false;
            this.printReviewToolStripMenuItem.Visible = false;
            this.printToolStripMenuItem1.Visible = false;
            this.saveToPdfToolStripMenuItem.Visible = true;

            // Acquisition and display controls inherited from frmScope are hidden, since this
            // form's points arrive through PlotRTData.
            this.buttonDisplay.Visible = false;
            this.buttonMeter.Visible = false;
            this.buttonAcquire.Visible = false;
            this.checkBoxPeak.Visible = false;

            this.Closing += new System.ComponentModel.CancelEventHandler
(frmQuadTransCurve_Closing);
        }

        private void frmQuadTransCurve_Closing(System.Object sender,
System.ComponentModel.CancelEventArgs e)
        {
            // Closing the window stops the runs in dlgQuadTest; the cancel flag is left alone, so
            // the close goes ahead.
            mainform.dlgQuadTest.AbortRuns();
        }

        /// <summary>
        /// Called once per printed page; the inherited pagenumber picks the page (1 to 3) and is
        /// advanced at the end of each call. Pages 1 and 2 set HasMorePages to true and page 3 sets
        /// it to false. Any other pagenumber draws only the footer and leaves HasMorePages at its
        /// default.
        /// </summary>
        protected override void printChart(Object sender,
           System.Drawing.Printing.PrintPageEventArgs ev)
        {
            try
            {
                Size s = chartScope.Size;
                // A blank bitmap of chart size, kept when page 2 has no profile image, so the
                // Dispose at the end always has an object.
                System.Drawing.Image m_curBmp = new Bitmap(s.Width, s.Height,
                System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                Font p_Font = new Font("Arial", 11);
                Point p_PicPoint = new Point(10, 10);
                // The three leading newlines push the heading down from the top edge.
                string p_Str = "\n\n\n";
                string tab = "          ";
                p_Str += tab + "Resolution - Transmission Curve to Quadrupole #:" +
quadNum;
                p_Str += "\n";
                switch (pagenumber)
                { 
                    case 1:
                        Bitmap Barchart;
                        // The chart is rendered to BMP in memory, not copied from the screen, so
                        // page 1 does not depend on the window being visible.
                        using (var ms = new System.IO.MemoryStream())
                        {
                            chartScope.SaveImage(ms,
System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Bmp);
                            // A copy is kept, as a bitmap read from a stream needs the stream
                            // for its whole life.
                            using (Bitmap streamed = new Bitmap(ms))
                                Barchart = new Bitmap(streamed);
                            m_curBmp = Barchart;
                        }

                        p_Str += tab + "m/z " + mass;
                        p_Str += "\n";
                        p_Str += tab + "Transmission @ 2.00 amu width: " +
transInfo20 + "%";
                        p_Str += "\n";
                        p_Str += tab + "Transmission @ 0.70 amu width: " +
transInfo07 + "%";

                        ev.Graphics.DrawString(p_Str, p_Font, Brushes.Black,
p_PicPoint, new StringFormat());
                        // The picture starts nine line heights down, below the heading block; with
                        // a 17-pixel line that is 153 pixels.
                        p_PicPoint.Y += (int)p_Font.GetHeight(ev.Graphics) *
9;
                        p_PicPoint.X = 50;
                        // The picture is page width minus 100 wide (50 pixels of margin each side)
                        // and page height minus twenty line heights tall.
                        ev.Graphics.DrawImage(m_curBmp, new
Rectangle(p_PicPoint.X, p_PicPoint.Y, ev.PageBounds.Width - 100,
ev.PageBounds.Height - (int)p_Font.GetHeight(ev.Graphics) * 20));
                        ev.HasMorePages = true;
                        break;

                    case 2:
                        p_Str += tab + "m/z " + mass + " Profile at peak width ~0.70 amu";
                        p_Str += "\n\n";
                        ev.Graphics.DrawString(p_Str, p_Font, Brushes.Black,
p_PicPoint, new StringFormat());
                        p_PicPoint.Y += (int)p_Font.GetHeight(ev.Graphics) *
9;
                        p_PicPoint.X = 50;
                        // The profile is captured only once the run reaches a width of 0.70; a run
                        // ended before that has none, and the page keeps its heading only.
                        if (mainform.dlgScopeQuad.scopeImage != null)
                        {
                            // A clone is drawn, so the Dispose at the end of this method frees the
                            // copy and leaves the dialog's image intact.
                            m_curBmp =
(System.Drawing.Image)mainform.dlgScopeQuad.scopeImage.Clone();

                            ev.Graphics.DrawImage(m_curBmp, new
Rectangle(p_PicPoint.X, p_PicPoint.Y, ev.PageBounds.Width - 100,
ev.PageBounds.Height - (int)p_Font.GetHeight(ev.Graphics) * 20));
                        }
                        ev.HasMorePages = true;
                        break;

                    case 3:                       

                        Point TableColumns = p_PicPoint;

                        p_Str += tab + "m/z " + mass + " Ultimate Resolution";
                        p_Str += "\n";

                        // The decade run's summary text is appended to the page heading as it
                        // stands.
                        p_Str += tab + mainform.dlgQuadDecadeRun.DecadeRunInfo;

                        ev.Graphics.DrawString(p_Str, p_Font, Brushes.Black,
p_PicPoint, new StringFormat());
                        p_PicPoint.Y += (int)p_Font.GetHeight(ev.Graphics) *
9;
                        p_PicPoint.X = 50;

                        // GetScopeForPrint has to run first so that scopeImage holds the current
                        // decade-run chart before it is cloned.
                        mainform.dlgQuadDecadeRun.GetScopeForPrint();

                        m_curBmp =
(System.Drawing.Image)mainform.dlgQuadDecadeRun.scopeImage.Clone();

                        ev.Graphics.DrawImage(m_curBmp, new
Rectangle(p_PicPoint.X, p_PicPoint.Y, ev.PageBounds.Width - 100,
ev.PageBounds.Height - (int)p_Font.GetHeight(ev.Graphics) * 20));
                        // Page 3 is the last, which ends the print job.
                        ev.HasMorePages = false;
                        break;
                }   

                // The footer goes four line heights above the bottom edge, starting 50 pixels left
                // of the page centre.
                p_PicPoint.Y = ev.PageBounds.Height - (int)p_Font.GetHeight(ev.Graphics)
 * 4;
                p_PicPoint.X = ev.PageBounds.Width / 2 - 50;
                p_Str = "Page " + pagenumber + " of 3     " + tab + tab + tab + tab +
DateTime.Now.ToString();
                ev.Graphics.DrawString(p_Str, p_Font, Brushes.Black,
p_PicPoint, new StringFormat());
                // Advancing here lets the next call to this handler draw the following page.
                pagenumber++;
                m_curBmp.Dispose();
            }
            catch (Exception e)
            {
                // Any failure on a page is reported in a message box instead of being passed on to
                // the printing code.
                MessageBox.Show(this, "Error: printChart() - " + e.Message + "\n" +
e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds a one-page PDF from a screen capture of the chart. A maximized window is first
        /// set to normal, and the form is resized to half the working area's width and its full
        /// height. After the capture, the file is written to the current directory and then moved
        /// under a timestamped name into the Data folder next to the configuration. Finally it is
        /// opened in the system viewer, and the window's old size and position are restored.
        /// </summary>
        protected override void saveToPdfToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                bool windowMaximized = (this.WindowState == FormWindowState.Maximized);
                if (windowMaximized)
                {
                    WindowState = FormWindowState.Normal;
                }
                int widthHolder = this.Width;
                int heightHolder = this.Height;
                Point winctlLocation = this.Location;
                int chartWidthHolder = chartScope.Width;
                int chartHeightHolder = chartScope.Height;
                Rectangle workingArea = Screen.GetWorkingArea(this.chartScope);
                this.Width = (workingArea.Width / 2);
                this.Height = (workingArea.Height);
                // The form is placed at the top of the screen so its right edge area holds the
                // chart. For example, a right edge of 1920 and a chart width of 600 give x = 1920
                // − (600 + 100) = 1220.
                this.Location = new Point(workingArea.Right -
(chartScope.Width + (chartScope.Width / 6)), 0);
                this.Refresh();
                Application.DoEvents();     // Mono: the menu closes and the new size shows before the capture

                Graphics g = chartScope.CreateGraphics();

                Size s = chartScope.Size;
                Image memImage = new Bitmap(s.Width, s.Height,
System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                Graphics memGraphics = Graphics.FromImage(memImage);
                // Copies the on-screen pixels of the chart area; PointToScreen turns the chart's
                // position in the form into screen coordinates.
                memGraphics.CopyFromScreen(this.PointToScreen(chartScope.Location),
new Point(0, 0), s);

                PdfSharp.Pdf.PdfDocument document = new
PdfSharp.Pdf.PdfDocument();
                document.Info.Title = this.Text;
                PdfSharp.Pdf.PdfPage page = document.AddPage();
                PdfSharp.Drawing.XGraphics gfx =
PdfSharp.Drawing.XGraphics.FromPdfPage(page);
                PdfSharp.Drawing.XFont font = new PdfSharp.Drawing.XFont("Arial",
11, PdfSharp.Drawing.XFontStyleEx.BoldItalic);

                PdfSharp.Drawing.XPoint p_PicPoint = new PdfSharp.Drawing.XPoint(10, 10);
                string tab = "          ";

                // Three half-line steps make the top margin.
                for (int i = 0; i < 3; i++)
                {
                    gfx.DrawString("", font, PdfSharp.Drawing.XBrushes.Black,
p_PicPoint);
                    // Each step is half the font height. Every text line is followed by an empty
                    // string and a second half step, so text lines end up one full line apart.
                    p_PicPoint.Y += (int)(font.GetHeight() / 2);
                }

                gfx.DrawString(tab + "Resolution - Transmission Curve to Quadrupole #:" + quadNum, font, PdfSharp.Drawing.XBrushes.Black, p_PicPoint);
                p_PicPoint.Y += (int)(font.GetHeight() / 2);
                gfx.DrawString("", font, PdfSharp.Drawing.XBrushes.Black,
p_PicPoint);
                p_PicPoint.Y += (int)(font.GetHeight() / 2);
                gfx.DrawString(tab + "m/z " + mass, font,
PdfSharp.Drawing.XBrushes.Black, p_PicPoint);
                p_PicPoint.Y += (int)(font.GetHeight() / 2);
                gfx.DrawString("", font, PdfSharp.Drawing.XBrushes.Black,
p_PicPoint);
                p_PicPoint.Y += (int)(font.GetHeight() / 2);
                gfx.DrawString(tab + "Transmission @ 2.00 amu width: " + transInfo20
+ "%", font, PdfSharp.Drawing.XBrushes.Black, p_PicPoint);
                p_PicPoint.Y += (int)(font.GetHeight() / 2);
                gfx.DrawString("", font, PdfSharp.Drawing.XBrushes.Black,
p_PicPoint);
                p_PicPoint.Y += (int)(font.GetHeight() / 2);
                gfx.DrawString(tab + "Transmission @ 0.70 amu width: " + transInfo07
+ "%", font, PdfSharp.Drawing.XBrushes.Black, p_PicPoint);
                gfx.DrawString("", font, PdfSharp.Drawing.XBrushes.Black,
p_PicPoint);
                p_PicPoint.Y += (int)(font.GetHeight() / 2);

                // XImage.FromStream takes a stream, so the capture is encoded to PNG in memory
                // first.
                System.IO.MemoryStream pngStream = new System.IO.MemoryStream();
                memImage.Save(pngStream, System.Drawing.Imaging.ImageFormat.Png);
                gfx.DrawImage(PdfSharp.Drawing.XImage.FromStream(pngStream), p_PicPoint);
                // The timestamp is placed below the picture, by 80% of the captured bitmap's
                // height.
                p_PicPoint.Y = p_PicPoint.Y + (int)(memGraphics.VisibleClipBounds.Height * 0.8);
                string time = DateTime.Now.ToString();
                gfx.DrawString(tab + time, font, PdfSharp.Drawing.XBrushes.Black, p_PicPoint);

                // The output folder is the configuration path up to its last "Config", plus
                // "Data\". For example, "C:\App\Config\a.cfg" gives "C:\App\Data\". If "Config" is
                // absent, LastIndexOf returns -1, Substring throws, and the catch below reports
                // it.
                int startSubstring = GlobalClass.caConfigFilePathName.LastIndexOf("Config");
                string shortConfigDirectory =
GlobalClass.caConfigFilePathName.Substring(0, startSubstring);
                shortConfigDirectory += @"Data\";
                // The document is saved under a fixed name in the current directory and then moved
                // to the timestamped name. File.Move throws if the target already exists, and that
                // error reaches the catch.
                string savelocationtemp = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(),
"Resolution Transmission Curve.pdf");
                document.Save(savelocationtemp);
                // Slashes and colons in the time are replaced with dashes so it can be part of a
                // file name; 10:05:07 becomes 10-05-07.
                string timename = time.Replace('/', '-');
                timename = timename.Replace(':', '-');
                string savelocation = shortConfigDirectory + "Resolution Transmission Curve "
                    + timename + ".pdf";
                System.IO.File.Move(savelocationtemp, savelocation);
                // Mono hands a document to no viewer itself, so there it goes through xdg-open.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    System.Diagnostics.Process.Start("xdg-open", "\"" + savelocation.Replace('\\', '/') + "\"");
                else
                    System.Diagnostics.Process.Start(savelocation);

                // A window that was maximized is maximized again; otherwise the saved form and
                // chart sizes and the location are put back.
                if (windowMaximized)
                {
                    WindowState = FormWindowState.Maximized;
                }
                else
                {
                    this.Width = widthHolder;
                    this.Height = heightHolder;
                    this.Location = winctlLocation;
                    chartScope.Width = chartWidthHolder;
                    chartScope.Height = chartHeightHolder;
                }

                this.Refresh();
                g.Dispose();
                memGraphics.Dispose();
                memImage.Dispose();
                gfx.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: saveToPdfToolStripMenuItem_Click() -  " +
ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK,
MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Replaces the top header, whose design-time text names m/z 502.
        /// </summary>
        public void ChangeHeader1(string newheader)
        {
            this.textBoxHeader1.Text = newheader;
        }

        /// <summary>
        /// Adds one point per call from GlobalClass.PeakWidth and PeakHeight. The body runs through
        /// Invoke on the form's UI thread, and the caller waits until it is done. An exception
        /// inside the delegate comes back out of Invoke and is caught below.
        /// </summary>
        public void PlotRTData()
        {
            try
            {
                string SeriesName = "RTCurve";
                int buffernumber = 0;
                Color linecolor = Color.Red;

                Invoke((MethodInvoker)delegate
                {
                    // The first call creates the series, takes legend item 0 of the first legend
                    // for it, and sets axes of −20 to 5 on X and ±11000 on Y.
                    if (!IsSeriesExist(SeriesName))
                    {
                        chartScope.Series.Add(new System.Windows.Forms.DataVisualization.Charting.Series(SeriesName));
                        chartScope.Series[SeriesName].ChartArea = "Default";
                        chartScope.Series[SeriesName].ChartType =
System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
                        // This second assignment is the chart type that stays, so the series is
                        // drawn as a plain Line.
                        chartScope.Series[SeriesName].ChartType =
System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
                        chartScope.Series[SeriesName].IsVisibleInLegend = false;
                        chartScope.Series[SeriesName].Color = linecolor;
                        chartScope.Series[SeriesName].BorderWidth = 3;

                        chartScope.Legends[0].CustomItems[buffernumber].Tag = chartScope.Series[SeriesName];
                        chartScope.Legends[0].CustomItems[buffernumber].Name = SeriesName;
                        chartScope.Legends[0].CustomItems[buffernumber].Color = linecolor;
                        chartScope.Legends[0].CustomItems[buffernumber].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
                        chartScope.Legends[0].CustomItems[buffernumber].Enabled = true;

                        // The axis settings come after Format_Chart_Default, so they take effect
                        // over anything it sets on the same axes.
                        Format_Chart_Default();
                        chartScope.ChartAreas["Default"].AxisX.Title = "-(Peak width)";
                        chartScope.ChartAreas["Default"].AxisX.Minimum = -20;
                        chartScope.ChartAreas["Default"].AxisX.Maximum = 5;

                        chartScope.ChartAreas["Default"].AxisY.Maximum = 11000;
                        chartScope.ChartAreas["Default"].AxisY.Minimum = -11000;
                    }

                    // X is the negated width, so narrower peaks plot further right. A width of 2.0
                    // plots at −2.0, and the curve moves toward 0 as the width shrinks.
                    chartScope.Series[SeriesName].Points.AddXY(-GlobalClass.PeakWidth
                        , GlobalClass.PeakHeight);

                    this.ShowMessage("Peak Width: " + string.Format
                        ("{0:0.00}", GlobalClass.PeakWidth)
                        + "    Peak Height: " + string.Format
("{0:0.00}", GlobalClass.PeakHeight));

                    if (GlobalClass.PeakHeight < ymin)
                    {
                        ymin = GlobalClass.PeakHeight;
                    }
                    if (GlobalClass.PeakHeight > ymax)
                    {
                        ymax = GlobalClass.PeakHeight;
                    }
                    if (-GlobalClass.PeakWidth < xmin)
                    {
                        xmin = -GlobalClass.PeakWidth;
                    }
                    if (-GlobalClass.PeakWidth > xmax)
                    {
                        xmax = -GlobalClass.PeakWidth;
                    }

                    // Controls are re-enabled after each point is plotted.
                    EnableCtrls(true);
                });
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: PlotRTData() -  " + e.Message + "\n"
+ e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Call after the points are in. The view is zoomed to X from −7 to 0 with grid lines every
        /// 0.7. The Y axis runs from ymin up to the highest height inside that window, with ten
        /// intervals. The heights at widths 2.00 and 0.70 are then reported as percentages of that
        /// maximum.
        /// </summary>
        public void GetRelTrans()
        {
            Invoke((MethodInvoker)delegate
            {
                chartScope.ChartAreas["Default"].AxisX.MajorGrid.Enabled = true;
                chartScope.ChartAreas["Default"].AxisX.MajorGrid.
                    IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
                chartScope.ChartAreas["Default"].AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.FixedCount;
                chartScope.ChartAreas["Default"].AxisX.Interval = 0.7;
                chartScope.ChartAreas["Default"].AxisX.RoundAxisValues();
                chartScope.ChartAreas["Default"].AxisX.LabelStyle.Interval = 0.7;

                chartScope.ChartAreas[0].AxisX.Minimum = -7;
                chartScope.ChartAreas[0].AxisX.Maximum = 0;
                // The bounds are strict, so points at exactly −7 or 0 are left out; if no point
                // lies inside, the result is −11000.
                double maxintensity = GetLocalYMax(-7, 0);
                chartScope.ChartAreas[0].AxisY.Minimum = ymin;
                chartScope.ChartAreas[0].AxisY.Maximum = maxintensity;
                chartScope.ChartAreas["Default"].AxisY.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.FixedCount;
                chartScope.ChartAreas["Default"].AxisY.Interval = maxintensity / 10;
                UpdateMaxIntensity(maxintensity);

                double trans20 = TransAtWidth(2.00);
                double trans07 = TransAtWidth(0.70);

                // The percentage is interpolated height ÷ maximum × 100; 4500 of 9000 gives
                // "50.00", and 5.5 pads to "05.50". A −999 from TransAtWidth shows as a negative
                // percentage.
                this.textBoxHeader2.Text = "Transmission at 2.00 amu width = " +
string.Format("{0:00.00}", (trans20 / maxintensity) * 100) +
                    "%   Transmission at 0.70 amu width = " + string.Format
("{0:00.00}", (trans07 / maxintensity) * 100) + "%";

                transInfo20 = string.Format("{0:00.00}", (trans20 / maxintensity) *
100);
                transInfo07 = string.Format("{0:00.00}", (trans07 / maxintensity) *
100);

                // Legend items 1 and 2 belong to these lines, after item 0 taken by RTCurve.
                PlotHLine("2.00 width", 1, Color.Brown, trans20);
                PlotHLine("0.70 width", 2, Color.Purple, trans07);

                this.ShowMessage("Peak Width 2.00 (Trans = " + transInfo20 + ")" +
                    "    Peak Width 0.70 (Trans = " + transInfo07 + ")");
            });
        }

        /// <summary>
        /// Returns the curve height at the given width by straight-line interpolation, or −999 when
        /// there is no RTCurve series or no pair to use. Points are taken from the right, starting
        /// with the second-to-last one. The first point found with X &lt; −width is joined to its
        /// right-hand neighbour, so the result is correct when points were added with rising X.
        /// Example: (−2.5, 8000) and (−1.5, 6000) at width 2 give slope −2000, intercept 3000 and
        /// height 7000. With fewer than two points the loop does not run.
        /// </summary>
        private double TransAtWidth(double peakwidth)
        {
            double trans = -999;
            if (!IsSeriesExist("RTCurve"))
            {
                return trans;
            }

            for (int i = chartScope.Series["RTCurve"].Points.Count - 2; i >= 0; i--)
            {
                if (chartScope.Series["RTCurve"].Points[i].XValue < -peakwidth)
                {
                    System.Windows.Forms.DataVisualization.Charting.DataPoint LeftPoint = chartScope.Series["RTCurve"].Points[i];
                    System.Windows.Forms.DataVisualization.Charting.DataPoint RightPoint = chartScope.Series["RTCurve"].Points[i + 1];

                    // Two points with equal X make this a division by zero, and the result becomes
                    // infinite or NaN instead of an exception.
                    double firstslope = (RightPoint.YValues[0] - LeftPoint.YValues[0]) / (RightPoint.XValue - LeftPoint.XValue);
                    double firstb = (LeftPoint.YValues[0]) - firstslope * LeftPoint.XValue;
                    trans = (firstslope * -peakwidth) + firstb;

                    return trans;
                }
            }

            return trans;
        }

        /// <summary>
        /// Draws a dashed horizontal line across the current X axis range, using the given legend
        /// item. It does nothing when the chart has no series yet. A repeat call with the same name
        /// adds two more points to the existing series rather than replacing it.
        /// </summary>
        public void PlotHLine(string SeriesName, int buffernumber, Color linecolor, double value)
        {
            try
            {
                if (chartScope.Series.Count < 1)
                {
                    return;
                }

                if (!IsSeriesExist(SeriesName))
                {
                    chartScope.Series.Add(new System.Windows.Forms.DataVisualization.Charting.Series(SeriesName));
                    chartScope.Series[SeriesName].ChartArea = "Default";
                    chartScope.Series[SeriesName].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
                    chartScope.Series[SeriesName].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
                    chartScope.Series[SeriesName].IsVisibleInLegend = false;
                    chartScope.Series[SeriesName].Color = linecolor;
                    chartScope.Series[SeriesName].BorderWidth = 2;
                    chartScope.Series[SeriesName].BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;

                    chartScope.Legends[0].CustomItems[buffernumber].Tag = chartScope.Series[SeriesName];
                    chartScope.Legends[0].CustomItems[buffernumber].Name = SeriesName;
                    chartScope.Legends[0].CustomItems[buffernumber].Color =
linecolor;
                    chartScope.Legends[0].CustomItems
[buffernumber].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
                    chartScope.Legends[0].CustomItems[buffernumber].Enabled =
true;
                }

                // The end points are read from the axis limits at call time; GetRelTrans sets −7
                // and 0 before calling, so the lines span that window.
                chartScope.Series[SeriesName].Points.AddXY
(chartScope.ChartAreas[0].AxisX.Minimum, value);
                chartScope.Series[SeriesName].Points.AddXY
(chartScope.ChartAreas[0].AxisX.Maximum, value);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: PlotHLine() -  " + e.Message + "\n"
+ e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Scans Series[0], the chart's first series, rather than a series looked up by name. Both
        /// bounds are exclusive. It returns 0 when there is no series and −11000 when no point
        /// falls inside the range.
        /// </summary>
        public double GetLocalYMax(double startx, double endx)
        {
            try
            {
                double maxy = -11000;
                if (chartScope.Series.Count < 1)
                {
                    return 0;
                }

                for (int i = 0; i < chartScope.Series[0].Points.Count; i++)
                {
                    if (chartScope.Series[0].Points[i].XValue > startx && chartScope.Series[0].Points[i].XValue < endx
                        && chartScope.Series[0].Points[i].YValues[0] > maxy)
                    {
                        maxy = chartScope.Series[0].Points[i].YValues[0];
                    }
                }

                return maxy;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: GetLocalMax() -  " + e.Message + "\n" + e.StackTrace,
                "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
        }

        /// <summary>
        /// Frees the designer container, then leaves the rest of the cleanup to frmScope.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds two legends. "scopeLegend" is added first and so becomes Legends[0], whose first
        /// three of ten disabled items are taken over by PlotRTData and PlotHLine.
        /// "TransCurveLegend" holds five more items. It also places the two read-only header boxes
        /// and sets the default axis limits.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new
System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem1 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem2 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem3 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem4 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem5 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem6 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem7 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem8 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem9 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem10 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new
System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem11 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem12 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem13 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem14 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            System.Windows.Forms.DataVisualization.Charting.LegendItem legendItem15 = new System.Windows.Forms.DataVisualization.Charting.LegendItem();
            this.textBoxHeader1 = new System.Windows.Forms.TextBox();
            this.textBoxHeader2 = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)
(this.chartScope)).BeginInit();
            this.SuspendLayout();
            // 
            // chartScope
            // 
            this.chartScope.AntiAliasing =
System.Windows.Forms.DataVisualization.Charting.AntiAliasingStyles.None;
            legendItem1.Color = System.Drawing.Color.LightBlue;
            legendItem1.Enabled = false;
            legendItem1.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem1.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem1.Name = "Line Style Item 0";
            legendItem1.ShadowOffset = 1;
            legendItem2.Color = System.Drawing.Color.LightBlue;
            legendItem2.Enabled = false;
            legendItem2.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem2.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem2.Name = "Line Style Item 1";
            legendItem2.ShadowOffset = 1;
            legendItem3.Color = System.Drawing.Color.LightBlue;
            legendItem3.Enabled = false;
            legendItem3.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem3.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem3.Name = "Line Style Item 2";
            legendItem3.ShadowOffset = 1;
            legendItem4.Color = System.Drawing.Color.LightBlue;
            legendItem4.Enabled = false;
            legendItem4.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem4.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem4.Name = "Line Style Item 3";
            legendItem4.ShadowOffset = 1;
            legendItem5.Color = System.Drawing.Color.LightBlue;
            legendItem5.Enabled = false;
            legendItem5.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem5.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem5.Name = "Line Style Item 4";
            legendItem5.ShadowOffset = 1;
            legendItem6.Color = System.Drawing.Color.LightBlue;
            legendItem6.Enabled = false;
            legendItem6.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem6.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem6.Name = "Line Style Item 5";
            legendItem6.ShadowOffset = 1;
            legendItem7.Color = System.Drawing.Color.LightBlue;
            legendItem7.Enabled = false;
            legendItem7.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem7.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem7.Name = "Line Style Item 6";
            legendItem7.ShadowOffset = 1;
            legendItem8.Color = System.Drawing.Color.LightBlue;
            legendItem8.Enabled = false;
            legendItem8.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem8.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem8.Name = "Line Style Item 7";
            legendItem8.ShadowOffset = 1;
            legendItem9.Color = System.Drawing.Color.LightBlue;
            legendItem9.Enabled = false;
            legendItem9.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem9.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem9.Name = "Line Style Item 8";
            legendItem9.ShadowOffset = 1;
            legendItem10.Color = System.Drawing.Color.LightBlue;
            legendItem10.Enabled = false;
            legendItem10.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem10.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem10.Name = "Line Style Item 9";
            legendItem10.ShadowOffset = 1;
            legend1.CustomItems.Add(legendItem1);
            legend1.CustomItems.Add(legendItem2);
            legend1.CustomItems.Add(legendItem3);
            legend1.CustomItems.Add(legendItem4);
            legend1.CustomItems.Add(legendItem5);
            legend1.CustomItems.Add(legendItem6);
            legend1.CustomItems.Add(legendItem7);
            legend1.CustomItems.Add(legendItem8);
            legend1.CustomItems.Add(legendItem9);
            legend1.CustomItems.Add(legendItem10);
            legend1.Docking =
System.Windows.Forms.DataVisualization.Charting.Docking.Bottom;
            legend1.Name = "scopeLegend";
            legendItem11.Color = System.Drawing.Color.LightBlue;
            legendItem11.Enabled = false;
            legendItem11.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem11.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem11.Name = "Line Style Item 0";
            legendItem11.ShadowOffset = 1;
            legendItem12.Color = System.Drawing.Color.LightBlue;
            legendItem12.Enabled = false;
            legendItem12.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem12.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem12.Name = "Line Style Item 1";
            legendItem12.ShadowOffset = 1;
            legendItem13.Color = System.Drawing.Color.LightBlue;
            legendItem13.Enabled = false;
            legendItem13.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem13.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem13.Name = "Line Style Item 2";
            legendItem13.ShadowOffset = 1;
            legendItem14.Color = System.Drawing.Color.LightBlue;
            legendItem14.Enabled = false;
            legendItem14.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem14.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem14.Name = "Line Style Item 3";
            legendItem14.ShadowOffset = 1;
            legendItem15.Color = System.Drawing.Color.LightBlue;
            legendItem15.Enabled = false;
            legendItem15.ImageStyle =
System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem15.MarkerStyle =
System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem15.Name = "Line Style Item 4";
            legendItem15.ShadowOffset = 1;
            legend2.CustomItems.Add(legendItem11);
            legend2.CustomItems.Add(legendItem12);
            legend2.CustomItems.Add(legendItem13);
            legend2.CustomItems.Add(legendItem14);
            legend2.CustomItems.Add(legendItem15);
            legend2.Docking =
System.Windows.Forms.DataVisualization.Charting.Docking.Bottom;
            legend2.Name = "TransCurveLegend";
            this.chartScope.Legends.Add(legend1);
            this.chartScope.Legends.Add(legend2);
            // 
            // textBoxHeader1
            // 
            this.textBoxHeader1.Location = new System.Drawing.Point(108, 2);
            this.textBoxHeader1.Name = "textBoxHeader1";
            this.textBoxHeader1.ReadOnly = true;
            this.textBoxHeader1.Size = new System.Drawing.Size(418, 20);
            this.textBoxHeader1.TabIndex = 0;
            this.textBoxHeader1.TabStop = false;
            this.textBoxHeader1.Text = "Resolution Transmission Curve for m/z 502";
            // 
            // textBoxHeader2
            // 
            this.textBoxHeader2.Location = new System.Drawing.Point(108, 29);
            this.textBoxHeader2.Name = "textBoxHeader2";
            this.textBoxHeader2.ReadOnly = true;
            this.textBoxHeader2.Size = new System.Drawing.Size(418, 20);
            this.textBoxHeader2.TabIndex = 44;
            this.textBoxHeader2.TabStop = false;
            this.textBoxHeader2.Text = "Transmission at 2.00 amu width = ##.##%   Transmission at 0.70 amu width = ##.##%";
            // 
            // frmQuadTransCurve
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(747, 396);
            this.Controls.Add(this.textBoxHeader2);
            this.Controls.Add(this.textBoxHeader1);
            this.MaxX = 50D;
            this.MaxY = 10000D;
            this.MinX = -1D;
            this.MinY = -10000D;
            this.Name = "frmQuadTransCurve";
            this.Text = "Resolution Transmission Curve";
            this.Controls.SetChildIndex(this.textBoxHeader1, 0);
            this.Controls.SetChildIndex(this.buttonMeter, 0);
            this.Controls.SetChildIndex(this.clearButton, 0);
            this.Controls.SetChildIndex(this.chartScope, 0);
            this.Controls.SetChildIndex(this.btnNorm, 0);
            this.Controls.SetChildIndex(this.btnZoom10x, 0);
            this.Controls.SetChildIndex(this.btnUZoom10x, 0);
            this.Controls.SetChildIndex(this.btnUZoom50x, 0);
            this.Controls.SetChildIndex(this.btnZoom50X, 0);
            this.Controls.SetChildIndex(this.btnZero, 0);
            this.Controls.SetChildIndex(this.buttonDisplay, 0);
            this.Controls.SetChildIndex(this.buttonAcquire, 0);
            this.Controls.SetChildIndex(this.btnBaseline, 0);
            this.Controls.SetChildIndex(this.textBoxHeader2, 0);
            ((System.ComponentModel.ISupportInitialize)
(this.chartScope)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
