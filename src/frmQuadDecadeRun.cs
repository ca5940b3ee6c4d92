/*
 * Shows quadrupole decade and resolution runs on the inherited scope chart. chartDecadeRun
 * averages the spectra for one mass and draws them in that mass's own band along the X axis, then
 * has Chart10x rebuild a black trace at ten times every intensity, kept as the last series. The Y
 * range held in allmin and allmax only widens across calls, so earlier masses stay in view. The
 * normalise button leaves that last trace out when it looks for the peak, and ChangeHeader lets
 * another thread update the header box. Printing and PDF export put a run-specific heading above a
 * chart image, and closing the form aborts the runs on the main form's quad test dialog.
 */
using System;
using System.Diagnostics;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.Generic;
using System.IO;
using System.Drawing.Imaging;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using System.Drawing.Printing;
using System.Drawing;

namespace Selnotor
{
    public partial class frmQuadDecadeRun : frmScope
    {
        List<SpectrumQ> specList = new List<SpectrumQ>();  //list specs from one event
        int[] masses = { 69, 131, 219, 502 };
        /// <summary>
        /// Running Y-axis limits for all masses charted on this form; they start at 10000 and
        /// -10000 and only ever widen, so any average below 10000 or above -10000 replaces them.
        /// </summary>
        double allmin = 10000;
        double allmax = -10000;
        private frmMain mainform;
        private bool saveInProg;
        public bool needsScans = false;
        /// <summary>
        /// Ten line colours filled by SetLineColorArray in the constructor; chartDecadeRun picks
        /// one by mass index, so that index must stay below 10.
        /// </summary>
        private Color[] colorbuffer;
        string quadNum = "";
        /// <summary>
        /// Mass of the latest chartDecadeRun call; the print and PDF headings for a resolution run
        /// show it.
        /// </summary>
        double resMass = 502;
        /// <summary>
        /// Chooses between the decade-run and resolution-run headings and PDF file names.
        /// </summary>
        bool isDecRun;

                /// <summary>
                /// Read-only view of the header box text, which ChangeHeader sets.
                /// </summary>
                public string DecadeRunInfo
                {
                    get
                    {
                        return textBoxDecadeRun.Text;
                    }
                }

        /// <summary>
        /// The title carries the quadrupole number and the local time the form opened; scanNumIn is
        /// not used here.
        /// </summary>
        public frmQuadDecadeRun(frmMain mainIn, string quadNumIn, string scanNumIn, bool isDecRunIn) //for Quad Decade Run
        {
            InitializeComponent();

            mainform = mainIn;
            this.Text = "Quad Decade Run: Quadrupole #: " + quadNumIn + "                    " + System.DateTime.Now.ToString();
            needsScans = true;
            saveInProg = GlobalClass.QuadScan.IsSaving;
            quadNum = quadNumIn;
            isDecRun = isDecRunIn;

             // Of the menu's output items only PDF saving stays visible.
             pageSetupToolStripMenuItem.Visible = false;
             printReviewToolStripMenuItem.Visible = false;
             printToolStripMenuItem1.Visible = false;
             saveToPdfToolStripMenuItem.Visible = true;

            buttonDisplay.Visible = false;
            buttonMeter.Visible = false;
            buttonAcquire.Visible = false;
            checkBoxPeak.Visible = false;

            // The colours must exist before the first chartDecadeRun call, which indexes this
            // array.
            colorbuffer = new Color[10];
            SetLineColorArray(colorbuffer);

            //Initialize x- and y-axis
            chartScope.ChartAreas["Default"].AxisX.LabelStyle.Enabled = false;
            // X labels are off because X values are point positions within mass bands, not masses.
            chartScope.ChartAreas["Default"].AxisX.MajorGrid.Enabled = true;
            chartScope.ChartAreas["Default"].AxisX.MajorGrid.IntervalType = DateTimeIntervalType.Number;
            chartScope.ChartAreas["Default"].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
            chartScope.ChartAreas["Default"].AxisY.MajorGrid.Enabled = false;

            // Closing the window stops the runs in progress through the main form's quad test
            // dialog.
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmQuadDecadeRun_Closing);
        }

        private void frmQuadDecadeRun_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mainform.dlgQuadTest.AbortRuns();
        }

        /// <summary>
        /// Replaces the base normalisation so the ten-times trace cannot set the Y maximum.
        /// </summary>
        protected override void btnNorm_Click(System.Object sender, System.EventArgs e)
        {
 
            YMaxNormSpecial();
        }

        /// <summary>
        /// Sets the Y maximum to the highest point, among all series but the last, whose X lies in
        /// the current X view. Example: mass traces peaking at 800 and 1200 in view, with a 10x
        /// trace at 12000, give a maximum of 1200. With no point in view it falls back to 11000.
        /// </summary>
        private void YMaxNormSpecial()
        {
            try
            {
                if (chartScope.ChartAreas[0] == null)
                {
                    return;
                }
                double XMin = chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                double XMax = chartScope.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                DataPoint foundMaxPoint = null;

                int allSeriesCount = chartScope.Series.Count;
                if (allSeriesCount == 0)
                {
                    return;
                }

                // With one or two series the plain base-class normalisation is used instead.
                if (allSeriesCount <= 2)
                {
                    YMaxNorm();
                    return;
                }

                // The last series is left out of the search so the "10x" trace, which holds
                // every other trace times ten, cannot set the maximum. Series[Count-1] is taken to
                // be that trace, so "10x" must stay the last series added.
                for (int seriesIndex = 0; seriesIndex < allSeriesCount - 1; seriesIndex++ )  //force not to scale to the max of "10x" series.
                {
                    Series series = chartScope.Series[seriesIndex];
                    foreach (DataPoint point in series.Points)
                    {
                        if (point.XValue >= XMin && point.XValue <= XMax)
                        {
                            if ((foundMaxPoint == null) || (point.YValues[0] > foundMaxPoint.YValues[0]))
                            {
                                foundMaxPoint = point;
                            }
                        }
                    }
                }

                if (foundMaxPoint == null) 
                {
                    chartScope.ChartAreas[0].AxisY.Maximum = 11000;
                    UpdateMaxIntensity(11000.0);
                } 
                else 
                {
                    chartScope.ChartAreas[0].AxisY.Maximum = foundMaxPoint.YValues[0];
                    UpdateMaxIntensity(foundMaxPoint.YValues[0]);
                }

                // The zoom keeps the current Y minimum, so only the top of the view moves.
                chartScope.ChartAreas[0].AxisY.ScaleView.Zoom(chartScope.ChartAreas[0].AxisY.Minimum, chartScope.ChartAreas[0].AxisY.Maximum);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error : YNormSpecial()" + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Can be called from any thread; off the UI thread it re-enters itself through Invoke,
        /// which waits until the UI thread has set the text.
        /// </summary>
        public void ChangeHeader(string newheader)
        {
            if (InvokeRequired) { Invoke((MethodInvoker)(() => ChangeHeader(newheader))); return; }   // from the scan thread
            textBoxDecadeRun.Text = newheader;
        }

        /// <summary>
        /// Draws one printed page: a heading chosen by isDecRun, the chart image scaled to the page
        /// below it, and a footer with page number and time.
        /// </summary>
        protected override void printChart(System.Object sender, PrintPageEventArgs ev)
        {
            try
            {
                Size graphSize = chartScope.Size;
                Image img = new Bitmap(graphSize.Width, graphSize.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                using (MemoryStream stream = new MemoryStream())
                {
                    // SaveImage renders the chart into the stream as a BMP, so this path needs no
                    // screen capture, unlike the PDF export.
                    chartScope.SaveImage(stream, ChartImageFormat.Bmp);
                    // A bitmap read from a stream needs the stream for its whole life, so a copy
                    // is kept that outlives it.
                    using (Bitmap streamed = new Bitmap(stream))
                        img = new Bitmap(streamed);
                }

                Font printFont = new Font("Arial", 11);
                Point location = new Point(10, 10);

                string space5 = "          ";
                // The heading starts three lines down; the decade heading is padded with newlines,
                // while the resolution heading also carries the mass and the header box text.
                string pagenum = "\n\n\n";

                if (isDecRun == true)
                {
                    pagenum = pagenum + space5 + "Decade Run for Quadrupole #:" + quadNum;
                    pagenum += "\n\n\n\n\n\n\n\n";
                    ev.Graphics.DrawString(pagenum, printFont, Brushes.Black, location, new StringFormat());
                }
                else
                {
                        pagenum = pagenum + space5 + "Resolution Run for Quadrupole #:" + quadNum;
                        pagenum += "\n";
                        pagenum = pagenum + space5 + "m/z " + resMass;  
                        pagenum += "\n";

                        pagenum = pagenum + space5 + textBoxDecadeRun.Text;
                        pagenum += "\n";

                    ev.Graphics.DrawString(pagenum , printFont, Brushes.Black, location, new StringFormat());
                }

                // The image starts nine font lines below the top: a font height of 17.9 is cast to
                // 17, so Y becomes 10 + 153 = 163.
                location.Y += ((int)printFont.GetHeight(ev.Graphics)) * 9;
                location.X = 50;

                    // The image fills the page width less 100 and the page height less 20 font
                    // lines, leaving room for the footer.
                    ev.Graphics.DrawImage(img, new Rectangle(location.X,
                        location.Y,
                        (ev.PageBounds.Width - 100),
                        (ev.PageBounds.Height - ((int)printFont.GetHeight(ev.Graphics) * 20))));


                    // pagenumber comes from the base form; the total is fixed at 1.
                    string header = "Page " + pagenumber + " of 1     " +
                        space5 + space5 + space5 + space5 +
                        System.DateTime.Now.ToString();

                    // The footer sits four font lines above the bottom edge, starting 50 units
                    // left of centre.
                    location.Y = ev.PageBounds.Height - ((int)printFont.GetHeight(ev.Graphics) * 4);
                    location.X = ev.PageBounds.Width / 2 - 50;
                    ev.Graphics.DrawString(header, printFont, Brushes.Black, location, new StringFormat());

                    img.Dispose();
                
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: printChart() - " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Exports the chart to a PDF in the data folder and opens it: the form is resized, the
        /// chart is captured from the screen, text and image go onto one PdfSharp page, and the
        /// form's size and place are restored afterwards.
        /// </summary>
        protected override void saveToPdfToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The window is returned to normal so the size and location set below take effect;
                // it is maximised again at the end.
                bool wasMaximized = (this.WindowState == FormWindowState.Maximized);

                if (wasMaximized)
                {
                    this.WindowState = FormWindowState.Normal;
                }
                
                //store curr params
                int currWidth = this.Width;
                int currHeight = this.Height;
                Point currLoc = this.Location;
                int chartwidth = this.chartScope.Width;
                int chartheight = this.chartScope.Height;

                //change this form
                Rectangle screen = Screen.GetWorkingArea(chartScope);
                // Half the working area wide and full height; the left edge is placed so the chart
                // plus a sixth of its width ends at the screen's right edge, e.g. right edge 1920
                // and chart width 600 give X = 1920 - 700 = 1220.
                this.Width = (screen.Width / 2);
                this.Height = screen.Height;
                this.Location = new Point((screen.Right - (this.chartScope.Width + (this.chartScope.Width/6))), 0);

                // Repainting first matters because CopyFromScreen copies whatever pixels are on
                // screen at that moment.
                this.Refresh();
                Application.DoEvents();     // Mono: the menu closes and the new size shows before the capture

                Graphics grfx = this.chartScope.CreateGraphics();
                Size graphSize = chartScope.Size;
                Image img = new Bitmap(graphSize.Width, graphSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                Graphics screenGrfx = Graphics.FromImage(img);

                // Copies the chart's on-screen pixels, so anything covering the chart at that
                // moment ends up in the PDF too.
                screenGrfx.CopyFromScreen(this.PointToScreen(this.chartScope.Location), new Point(0, 0), graphSize);

                PdfDocument document = new PdfDocument();

                // The document title is the window title, which holds the quadrupole number and
                // the time the form opened.
                document.Info.Title = Text;

                PdfPage page = document.AddPage();
                XGraphics xgraphics = XGraphics.FromPdfPage(page);

                XFont xfont = new XFont("Arial", 11, XFontStyleEx.BoldItalic);

                XPoint location = new XPoint(10, 10);
                string space5 = "          ";

                // Empty strings draw nothing and only advance location; each step is the font
                // height cast to int and then halved, e.g. 12.6 gives 12 / 2 = 6.
                for (int i = 0; i < 3; i++)
                {
                    xgraphics.DrawString("", xfont, XBrushes.Black, location);
                    location.Y += ((int)xfont.GetHeight() / 2);
                }

                // The decade heading is the title followed by seven half-line steps; the
                // resolution heading is the title, the mass and the header text.
                if (isDecRun == true)
                {
                    xgraphics.DrawString(space5 + "Decade Run for Quarupole #:" + quadNum , xfont, XBrushes.Black, location);
                    location.Y += ((int)xfont.GetHeight() / 2);

                    for (int i = 0; i < 7; i++)
                    {
                        xgraphics.DrawString("", xfont, XBrushes.Black, location);
                        location.Y += ((int)xfont.GetHeight() / 2);
                    }
                }
                else
                {
                    xgraphics.DrawString(space5 + "Resolution Run for Quarupole #:" + quadNum, xfont, XBrushes.Black, location);
                    location.Y += ((int)xfont.GetHeight() / 2);

                    xgraphics.DrawString("", xfont, XBrushes.Black, location);
                    location.Y += ((int)xfont.GetHeight() / 2);

                    xgraphics.DrawString(space5 + "m/z " + resMass , xfont, XBrushes.Black, location);
                    xgraphics.DrawString("", xfont, XBrushes.Black, location);
                    // The m/z line advances a full font height, because the empty string drawn
                    // with it does not move location.
                    location.Y += ((int)xfont.GetHeight());

                    xgraphics.DrawString(space5 + "m/z " + textBoxDecadeRun.Text, xfont, XBrushes.Black, location);
                    
                    for (int i = 0; i < 3; i++)
                    {
                        xgraphics.DrawString("", xfont, XBrushes.Black, location);
                        location.Y += ((int)xfont.GetHeight() / 2);
                    }
                }

                // The captured bitmap reaches PdfSharp as PNG through a stream and is drawn where
                // the heading ended.
                MemoryStream pngStream = new MemoryStream();
                img.Save(pngStream, ImageFormat.Png);
                xgraphics.DrawImage(XImage.FromStream(pngStream), location);

                // The timestamp line goes 0.8 of the captured bitmap's height below the top of the
                // image.
                location.Y = (location.Y + (int)(screenGrfx.VisibleClipBounds.Height * 0.8));
                
                // One timestamp serves both the footer line and the file name.
                string commentLine = System.DateTime.Now.ToString();

                xgraphics.DrawString(space5 + commentLine, xfont, XBrushes.Black, location);

                // Without a configured data folder, the config file path is cut just before
                // "Config" and "Data\\" appended: "C:\\Sel\\Config\\a.cfg" gives
                // "C:\\Sel\\Data\\". A path with no "Config" makes IndexOf return -1, Substring
                // then throws, and the catch reports it.
                string dataDir = "";
                if (GlobalClass.DataDir == null)
                {
                    int configIndex = GlobalClass.caConfigFilePathName.IndexOf("Config");
                    dataDir = GlobalClass.caConfigFilePathName.Substring(0, configIndex);
                    dataDir += "Data\\";
                }
                else
                {
                    dataDir = GlobalClass.DataDir;
                }

                // The '/' and ':' separators in the timestamp become '-' so the text can be used
                // in a file name.
                string fileNoExt = commentLine.Replace('/', '-');
                fileNoExt = fileNoExt.Replace(':', '-');

                //Get the file location and Create file name:
                string fileName = "";
                               
                string finalFileName  = "";
                if (isDecRun == true)
                {
                    fileName = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "Decade Run.pdf");
                    finalFileName = dataDir + "Decade Run " + fileNoExt + ".pdf";
                }
                else
                {
                    fileName = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "Resolution Run.pdf");
                    finalFileName = dataDir + "Resolution Run " + fileNoExt + ".pdf";
                } 


                    
                // Saved first under a fixed name in the working directory, then moved to the
                // timestamped name; File.Move throws when that target already exists, as with two
                // saves sharing the same timestamp text, and the catch reports it.
                document.Save(fileName);

                File.Move(fileName, finalFileName);

                // The PDF opens in the system's default viewer for the file type (Mono hands a
                // document to no viewer itself, so there it goes through xdg-open).
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start("xdg-open", "\"" + finalFileName.Replace('\\', '/') + "\"");
                else
                    Process.Start(finalFileName);

                //restore this form
                if (wasMaximized)
                {
                    this.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    // The chart size is set back explicitly as well, since resizing the form may
                    // have changed it.
                    this.Width = currWidth;
                    this.Height = currHeight;
                    this.Location = currLoc;
                    this.chartScope.Width = chartwidth;
                    this.chartScope.Height = chartheight;
                }

                this.Refresh();

                // These releases and the restore above run only when nothing before them throws.
                grfx.Dispose();
                screenGrfx.Dispose();
                img.Dispose();
                xgraphics.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: saveToPdfToolStripMenuItem_Click() -  " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Charts one mass: the spectra in SpecList are averaged point by point into one series
        /// named "m/z " plus the mass, replacing any earlier series of that name. Every spectrum
        /// needs at least SpecList[0].NumPoints points. An empty list throws at SpecList[0] and is
        /// reported by the catch, as are errors inside Invoke, which Control.Invoke passes back to
        /// the caller.
        /// </summary>
        public void chartDecadeRun(List<Spectrum> SpecList, int massindex, double mass)  
        {
            try
            {
                string SeriesName = "m/z " + mass.ToString();
                MasterSeries = SeriesName;
                resMass = mass;

                int buffernumber = massindex;
                // massindex picks both the colour and the legend item, so it must be a valid index
                // into both.
                Color linecolor = colorbuffer[massindex];

                int datapoints = SpecList[0].NumPoints;
 
                // Seeded from the first spectrum's own limits, then widened by the averaged
                // values.
                double overallMin = SpecList[0].MinIntensity;
                double overallMax = SpecList[0].MaxIntensity;
                int xValue = 0;

                // All chart changes run on the UI thread through Invoke, which blocks the calling
                // thread until they finish.
                this.Invoke((MethodInvoker)delegate
                {

                    //Set up new series
                    if (IsSeriesExist(SeriesName))
                    {
                        // Removing and re-adding puts this series after the others, so Chart10x
                        // walks the masses in the order they were last charted.
                        chartScope.Series.Remove(chartScope.Series.FindByName(SeriesName));
                    }
                    chartScope.Series.Add(new Series(SeriesName));
                    chartScope.Series[SeriesName].ChartArea = "Default";
                    chartScope.Series[SeriesName].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
                    chartScope.Series[SeriesName].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
                    chartScope.Series[SeriesName].IsVisibleInLegend = false;

                    chartScope.Series[SeriesName].Color = linecolor;
                    chartScope.Series[SeriesName].BorderWidth = 2;
                    chartScope.Series[SeriesName].Enabled = true;

                    // The legend item at massindex is tied to this series, renamed, recoloured and
                    // shown.
                    chartScope.Legends[0].CustomItems[buffernumber].Tag = chartScope.Series[SeriesName];
                    chartScope.Legends[0].CustomItems[buffernumber].Name = SeriesName;
                    chartScope.Legends[0].CustomItems[buffernumber].Color = linecolor;
                    chartScope.Legends[0].CustomItems[buffernumber].MarkerStyle = MarkerStyle.None;
                    chartScope.Legends[0].CustomItems[buffernumber].Enabled = true;

                    //Set up new points  (npoints = SpecList[0].NumPoints)
                    double[][] Data = new double[datapoints][];
                    for (int i = 0; i < datapoints; i++)
                    {
                        Data[i] = new double[3];
                        Data[i][0] = SpecList[0].Data[i][0];      //Mass = Mass...
                        for (int j = 0; j <= SpecList.Count - 1; j++)
                        {
                            Data[i][1] += SpecList[j].Data[i][1];     //Intensity     //This is an averaging routine.  Sum them all up and then divide by count.
                        }
                        // E.g. intensities 100, 110 and 120 at one point give 330 / 3 = 110.
                        Data[i][1] = Data[i][1] / SpecList.Count;

                        if (Data[i][1] < overallMin)    //Get minimum constant intensity ...
                        {
                            overallMin = Data[i][1];
                        }
                        if (Data[i][1] > overallMax)    //Get maximum constant intensity ...
                        {
                            overallMax = Data[i][1];
                        }

                        Data[i][2] = SpecList[0].Data[i][2];      //SD = Error...


                        // xValue makes a new line at each mass.
                       xValue = i + 1 + (buffernumber * datapoints);        //Add first value (i = 0) plus 1 to the index of the mass times the number of points
                       chartScope.Series[SeriesName].Points.AddXY(xValue, Data[i][1]); 
                    }

                  

                    EnableCtrls(true);
                    // Interval markings and x-axis per mass.
                    chartScope.ChartAreas[0].AxisX.IntervalAutoMode = IntervalAutoMode.FixedCount;
                    chartScope.ChartAreas[0].AxisX.Interval = datapoints;
                    chartScope.ChartAreas[0].AxisX.RoundAxisValues();
                    chartScope.ChartAreas[0].AxisX.Minimum = 0;
                    // X ends at the band just charted, e.g. massindex 2 with 100 points gives 300;
                    // a later call with a lower index narrows the axis and hides the higher bands.
                    chartScope.ChartAreas[0].AxisX.Maximum = datapoints * (massindex +1);

                    if (overallMin < allmin)
                    {
                        allmin = overallMin;
                    }
                    if (overallMax > allmax)
                    {
                        allmax = overallMax;
                    }

                    // Y spans every mass charted so far, in steps of allmax / 10; e.g. allmax 5000
                    // gives steps of 500.
                    chartScope.ChartAreas[0].AxisY.Minimum = allmin;
                    chartScope.ChartAreas[0].AxisY.Maximum = allmax;

                    chartScope.ChartAreas[0].AxisY.IntervalAutoMode = IntervalAutoMode.FixedCount;
                    chartScope.ChartAreas[0].AxisY.Interval = allmax / 10;

                    UpdateMaxIntensity(allmax);
                    // Rebuilding the 10x trace after each mass keeps it the last series and
                    // covering every band.
                    Chart10x();  //so we have both Solid and 10x at start

                });
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: chartDecadeRun() -  " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Makes a 10x line
        public void Chart10x()
        {
            // Removes any old "10x" series, adds a fresh black one last and fills it with every
            // point of the other series at the same X and ten times the Y, e.g. (205, 40) becomes
            // (205, 400). Because the mass bands follow one another along X, the copies join into
            // one line.
            try
            {
                int numseries = chartScope.Series.Count;
                if (numseries < 1)
                {
                    return;
                }

                string SeriesName = "10x";
                int buffernumber = 9;
                Color linecolor = System.Drawing.Color.Black;

                int datapoints = chartScope.Series[0].Points.Count;
 
                if (IsSeriesExist(SeriesName))
                {
                    chartScope.Series.Remove(chartScope.Series.FindByName(SeriesName));
                }

                // Counted after the old 10x series is gone, so the loop below copies only the mass
                // series; if 10x was the only series, it comes back empty.
                numseries = chartScope.Series.Count;

                chartScope.Series.Add(new Series(SeriesName));
                chartScope.Series[SeriesName].ChartArea = "Default";
                chartScope.Series[SeriesName].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
                chartScope.Series[SeriesName].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
                chartScope.Series[SeriesName].IsVisibleInLegend = false;

                chartScope.Series[SeriesName].Color = linecolor;
                chartScope.Series[SeriesName].BorderWidth = 2;
                chartScope.Series[SeriesName].Enabled = true;

                // Uses legend item 9, the same slot that massindex 9 would take in chartDecadeRun.
                chartScope.Legends[0].CustomItems[buffernumber].Tag = chartScope.Series[SeriesName];
                chartScope.Legends[0].CustomItems[buffernumber].Name = SeriesName;
                chartScope.Legends[0].CustomItems[buffernumber].Color = linecolor;
                chartScope.Legends[0].CustomItems[buffernumber].MarkerStyle = MarkerStyle.None;
                chartScope.Legends[0].CustomItems[buffernumber].Enabled = true;

                // Each series overwrites the same leading rows, so DataPts only stages one point
                // at a time before AddXY.
                double[][] DataPts = new double[datapoints * numseries][];
                for (int seriesindex = 0; seriesindex < numseries; seriesindex++)
                {
                    datapoints = chartScope.Series[seriesindex].Points.Count; 
                
                    for (int i = 0; i < datapoints; i++)
                    {
                        DataPts[i] = new double[2];
                        DataPts[i][0] = chartScope.Series[seriesindex].Points[i].XValue;      //XValues
                        DataPts[i][1] = chartScope.Series[seriesindex].Points[i].YValues[0] * 10; //YValues
                        chartScope.Series[SeriesName].Points.AddXY(DataPts[i][0], DataPts[i][1]);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: chart10x() -  " + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
