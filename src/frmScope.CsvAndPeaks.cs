/*
 * Formats the scope chart's axes, loads CSV files into the lettered buffer series, saves a series
 * back to CSV, and measures the peak under a chosen X pixel. The loaders add a series to
 * chartScope, fill a legend slot, chart the data in centroid or profile form and make that series
 * MasterSeries, then reformat the axes and rescale Y. The peak finder hit-tests the chart to find
 * a data point and writes its X and Y to statusScope. The peak search then reads MasterSeries, so
 * it depends on a loader having set that name first. The resolution helpers interpolate
 * half-height crossings from pairs of neighbouring points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;
using System.Management;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Timers;
using System.Diagnostics;
using System.ServiceModel;

namespace Selnotor
{
    public partial class frmScope : Form
    {
        #region Chart Formatting
        /// <summary>
        /// The X axis is normalised only when no scan number is shown or the scan is the first one.
        /// From the second scan on, the current X range is kept, except on the QGA trend's time axis.
        /// </summary>
        public void Format_Chart_Norm()
        {
            try
            {
                // scanxofy receives the position of '(' in the scan label, so a label like "3(10)"
                // is parsed only up to that character, giving 3. A label without '(' is parsed
                // whole.
                int scanxofy = 0;
                int currentscannum = 0;
                if (lblScanNum.Text != "")
                {
                    if ((scanxofy = lblScanNum.Text.IndexOf('(')) != -1)                    
                    {
                        currentscannum = int.Parse(lblScanNum.Text.Substring(0, scanxofy));
                    }
                    else
                    {
                        currentscannum = int.Parse(lblScanNum.Text);
                    }
               
                }
                // An empty label or a scan number of 0 or 1 resets the X range. A label such as
                // "5(10)" keeps the current view. A label that int.Parse cannot read throws before
                // this point and is reported by the catch below.
                if (lblScanNum.Text == "" || currentscannum < 2)
                {
                    XNormalize();
                }
                chartScope.ChartAreas["Default"].AxisX.Enabled = AxisEnabled.True;
                chartScope.ChartAreas["Default"].AxisX.MajorGrid.Enabled = Xmajorgrid;
                chartScope.ChartAreas["Default"].AxisX.Interval = 0.0;
                chartScope.ChartAreas["Default"].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
                chartScope.ChartAreas["Default"].AxisX.MajorTickMark.Interval = 0.0;
                chartScope.ChartAreas["Default"].AxisX.IsMarksNextToAxis = true;
                chartScope.ChartAreas["Default"].AxisX.IsMarginVisible = true;
                chartScope.ChartAreas["Default"].AxisX.LabelStyle.IsEndLabelVisible = true;
                chartScope.ChartAreas["Default"].AxisX.LabelStyle.Interval = 0.0;
                chartScope.ChartAreas["Default"].AxisX.LabelStyle.IntervalOffset = 0.0;
                chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.#";
                chartScope.ChartAreas["Default"].AxisX.Title = "m/z";
                // The form's Name picks the axis titles and the X label format. Any Name not
                // listed gets "Intensity (mV)" on Y and keeps the "m/z" title and "#,#.#" format
                // set above.
                switch (Name)
                {

                    case "TOF Time":
                        chartScope.ChartAreas["Default"].AxisX.Title = "Flight Time (ns)";
                        chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.000";
                        chartScope.ChartAreas["Default"].AxisY.Title = "Intensity (mV)";
                        break;
                    case "Trend Review":
                        chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#";
                        chartScope.ChartAreas["Default"].AxisY.Title = "TIC";
                        break;
                    case "Trend Review Spectrum":
                        chartScope.ChartAreas["Default"].AxisY.Title = "Intensity";
                        break;
                    case "QGA":
                        chartScope.ChartAreas["Default"].AxisY.Title = "Intensity";
                        // In the QGA window the X title follows the display mode: Scanning shows
                        // "m/z", and every other mode shows "Time".
                        chartScope.ChartAreas["Default"].AxisX.Title = GlobalClass.QGAScan.QGADisplayMode == RgaWindow.QGAModes.Scanning ? "m/z" : "Time";
                        if (GlobalClass.QGAScan.QGADisplayMode == RgaWindow.QGAModes.Trend)
                            XNormalize();   // the time axis grows with every scan
                        break;
                    default:
                        chartScope.ChartAreas["Default"].AxisY.Title = "Intensity (mV)";
                        break;
                }
                chartScope.ChartAreas["Default"].AxisY.Enabled = AxisEnabled.True;
                chartScope.ChartAreas["Default"].AxisY.MajorGrid.Enabled = Ymajorgrid;
                chartScope.ChartAreas["Default"].AxisY.IsMarginVisible = true;
                chartScope.ChartAreas["Default"].CursorX.IsUserEnabled = true;
                chartScope.ChartAreas["Default"].CursorY.IsUserEnabled = true;

                chartScope.ChartAreas["Default"].AxisY.IsMarksNextToAxis = true;


                chartScope.ChartAreas[0].CursorY.IntervalType = DateTimeIntervalType.Auto;
                chartScope.ChartAreas["Default"].CursorX.LineColor = Color.Blue;
                chartScope.ChartAreas["Default"].CursorY.LineColor = Color.Blue;
                chartScope.ChartAreas["Default"].CursorX.IsUserSelectionEnabled = true;
                chartScope.ChartAreas["Default"].CursorY.IsUserSelectionEnabled = true;
                chartScope.ChartAreas["Default"].AxisX.ScaleView.Zoomable = true;
                chartScope.ChartAreas["Default"].AxisY.ScaleView.Zoomable = true;
                chartScope.ChartAreas["Default"].AxisX.ScrollBar.IsPositionedInside = false;
                chartScope.ChartAreas["Default"].AxisY.ScrollBar.IsPositionedInside = false;
                // Y tick labels are hidden, although the Y axis, its grid and its title stay
                // enabled.
                chartScope.ChartAreas["Default"].AxisY.LabelStyle.Enabled = false;     
                UpdateTextMinMax();
            }
            catch (Exception e)
            {
                // Label parse errors and any chart setting error end here, so the settings after
                // the failing line are skipped.
                MessageBox.Show(this, "Error: Format_Chart_Norm() - "
                                    + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// Loads one user-picked CSV file into the buffer series named "Buffer" plus the letter
        /// FileBuffer. FileBuffer also chooses the colour and the legend custom item used. When the
        /// chart loader reports loadAll, all files picked in the dialog are handed to the profile
        /// scope form.
        /// </summary>
        private void LoadCSVFile(string FileBuffer)
        {
            try
            {
                string tempdir = "";
                // With no data folder set, the path is cut just before the first "Config" and
                // "Data" is appended, so "root\Config\settings" gives "root\Data". If the path has
                // no "Config", IndexOf returns -1, Substring throws, and the catch reports it.
                if (GlobalClass.DataDir == null)
                {
                    //if no data dir then use the Data folder beside the Config folder
                    int configpos = GlobalClass.caConfigFilePathName.IndexOf("Config");
                    tempdir = GlobalClass.caConfigFilePathName.Substring(0, configpos);
                    tempdir += "Data";
                }
                else
                {
                    tempdir = GlobalClass.DataDir;
                }
                openFileDialog1.InitialDirectory = tempdir;

                DialogResult results = openFileDialog1.ShowDialog();
                // A cancelled dialog returns before any series, menu item or legend item is
                // touched.
                if (results != DialogResult.OK)
                {
                    return;
                }

                string SeriesName = string.Format("Buffer{0}", FileBuffer);

                // An existing series of the same name is removed first, so loading the same buffer
                // again replaces it instead of failing on a duplicate name in Series.Add.
                if (IsSeriesExist(SeriesName))
                {
                    chartScope.Series.Remove(chartScope.Series[SeriesName]);
                }
                curCsvFile = openFileDialog1.FileName;
                bool loadAll = false;
                // seriesnum is an index into the legend's CustomItems: A uses 3, B uses 4, C uses
                // 5 and D uses 6. Any other letter keeps 3 and orange, the same slot and colour as
                // A.
                int seriesnum = 3;
                Color seriescol = Color.Orange;
                switch (FileBuffer)
                {
                    case "A":
                        exportCSVToolStripMenuItem.Visible = bufferAToolStripMenuItem2.Visible = true;
                        // "All files" is offered only when the other of the A/B buffers is already
                        // on the chart. Loading A checks for BufferB, and loading B checks for
                        // BufferA.
                        allFilesToolStripMenuItem.Visible = (chartScope.Series.FindByName("BufferB") != null);

                        bufferAToolStripMenuItem3.Visible = true;
                        break;
                    case "B":
                        exportCSVToolStripMenuItem.Visible = true;
                        bufferBToolStripMenuItem1.Visible = true;
                        allFilesToolStripMenuItem.Visible = (chartScope.Series.FindByName("BufferA") != null);
                        bufferBToolStripMenuItem2.Visible = true;
                        seriescol = Color.Green;
                        seriesnum = 4;
                        break;
                    case "C":
                        seriescol = Color.Yellow;
                        seriesnum = 5;
                        break;
                    case "D":
                        seriescol = Color.Violet;
                        seriesnum = 6;
                        break;
                }
                loadAndSubtractToolStripMenuItem.Visible = true;
                chartScope.Series.Add(new Series(SeriesName));
                chartScope.Series[SeriesName].ChartArea = "Default";
                chartScope.Series[SeriesName].ChartType = SeriesChartType.Line;
                // The series itself is hidden from the legend. The custom item filled below stands
                // in for it, tagged with the series and named after the file.
                chartScope.Series[SeriesName].IsVisibleInLegend = false;

                chartScope.Series[SeriesName].Color = seriescol;
                chartScope.Legends[0].CustomItems[seriesnum].Tag = chartScope.Series[SeriesName];
                chartScope.Legends[0].CustomItems[seriesnum].Name = openFileDialog1.SafeFileName;
                chartScope.Legends[0].CustomItems[seriesnum].Color = seriescol;
                chartScope.Legends[0].CustomItems[seriesnum].MarkerStyle = MarkerStyle.None;
                chartScope.Legends[0].CustomItems[seriesnum].Enabled = true;

                StatusUpdate(string.Format( "Loading {0}", SeriesName));
                ProgressBarAdjuster(openFileDialog1.FileName);
                // The display type decides whether the file is drawn as centroid or profile data.
                // Either loader may set loadAll through the ref argument.
                if (specDisplayType == SpectrumDisplayType.Centroid)
                {
                    createCVSCentroidChart(SeriesName, ref loadAll);
                }
                else
                {
                    createCVSProfileChart(SeriesName, ref loadAll);
                }
                lastSeries = SeriesName;
                scopeProgBar.Value = scopeProgBar.Maximum;
                // Setting MasterSeries here is what points the later peak search at this buffer.
                MasterSeries = SeriesName;
                Format_Chart_CSV();
                YMaxNorm();
                
                StatusUpdate("CSV File Loaded");
                scopeProgBar.Value = 0;
                
                // The form is enabled on this success path and again in the catch.
                this.Enabled = true;
                // When loadAll is set, every file picked in the dialog is passed to the profile
                // scope form under this same series name, and that form rescales its own Y axis.
                if (loadAll)
                {
                    frmScope form = GlobalClass.DlgMain.dlgScopeProf;
                    form.Show();

                    form.Focus();
                    form.LoadCSVFile(openFileDialog1.FileNames, SeriesName);

                    form.YMaxNorm();
                }
                lastScopeLoaded = SeriesName;
                // SeriesEnable uses the same index as the legend slot, so for an unmatched letter
                // it marks slot 3 as well.
                SeriesEnable[seriesnum] = true;
                // The other controls are switched on only while the baseline button is still
                // disabled, so calling this on later loads does nothing.
                if (!btnBaseline.Enabled)
                {
                    EnableCtrls(true);
                }
                
                
            }
            catch (Exception ex)
            {
                // Any failure shows the form name with the message, and the form is re-enabled so
                // it does not stay locked.
                MessageBox.Show(Name + " " + ex.Message);
                this.Enabled = true;
            }
        }
        /// <summary>
        /// Loads several files into one named series, for calls from another scope form's loader.
        /// Unlike the single-file overload it has no try/catch, so an exception goes to the caller.
        /// </summary>
        private void LoadCSVFile(string[] filenames, string seriesName)
        {
            // Both names are set before the loop, so each file's loading already treats seriesName
            // as the master series.
            lastScopeLoaded = MasterSeries = seriesName;
           
            foreach (string filename in filenames)
            {
                // On each pass the named series is removed and re-added before that file is
                // charted.
                if (IsSeriesExist(seriesName))
                {
                    chartScope.Series.Remove(chartScope.Series[seriesName]);
                }
                chartScope.Series.Add(new Series(seriesName));
                chartScope.Series[seriesName].ChartArea = "Default";
                chartScope.Series[seriesName].ChartType = SeriesChartType.Line;

                int seriesnum = 3;
                Color seriescol = Color.Orange;
                // The cases compare the full series name. "BufferA" and any unmatched name keep
                // slot 3 and orange.
                switch (seriesName)
                {
                    case "BufferA":
                        break;
                    case "BufferB":
                        seriescol = Color.Green;
                        seriesnum = 4;
                        break;
                    case "C":
                        seriescol = Color.Yellow;
                        seriesnum = 5;
                        break;
                    case "D":
                        seriescol = Color.Violet;
                        seriesnum = 6;
                        break;
                }
                chartScope.Series[seriesName].IsVisibleInLegend = false;
                chartScope.Series[seriesName].Color = seriescol;

                // The legend text is the part after the last backslash, e.g. "dir\run1.csv" gives
                // "run1.csv".
                string[] temp = filename.Split('\\');

                chartScope.Legends[0].CustomItems[seriesnum].Tag = chartScope.Series[seriesName];
                chartScope.Legends[0].CustomItems[seriesnum].Name = temp[temp.Length - 1];
                chartScope.Legends[0].CustomItems[seriesnum].Color = seriescol;
                chartScope.Legends[0].CustomItems[seriesnum].MarkerStyle = MarkerStyle.None;
                chartScope.Legends[0].CustomItems[seriesnum].Enabled = true;

                StatusUpdate(string.Format("Loading {0}", filename));
                ProgressBarAdjuster(filename);
              
                if (specDisplayType == SpectrumDisplayType.Centroid)
                {
                    createCVSCentroidChart(filename, seriesName);
                }
                else
                {
                    createCVSProfileChart(filename, seriesName);
                }
                lastSeries = seriesName;
            }
            // Axis formatting and Y rescaling run once, after the last file.
            Format_Chart_CSV();
            YMaxNorm();

            StatusUpdate("CSV File Loaded");
            scopeProgBar.Value = 0;
            if (!btnBaseline.Enabled)
            {
                EnableCtrls(true);
            }
        }
        /// <summary>
        /// Advances the progress bar by one step, going back to Minimum once it reaches Maximum.
        /// </summary>
        protected void updateStatus_Tick()
        {
            if (scopeProgBar.Value == scopeProgBar.Maximum)
            {
                scopeProgBar.Value = scopeProgBar.Minimum;
            }
            scopeProgBar.Value++;
        }

        /// <summary>
        /// Advances by the string's length and wraps early. With Maximum 100, Value 95 and a
        /// 10-character input, 105 &gt;= 100, so Value resets to Minimum (say 0) and then becomes
        /// 10.
        /// </summary>
        protected void updateStatus_Tick(string input)
        {
            if (scopeProgBar.Maximum <= scopeProgBar.Value + input.Length)
            {
                scopeProgBar.Value = scopeProgBar.Minimum;
            }
            scopeProgBar.Value += input.Length;
        }

        /// <summary>
        /// Same wrap rule as the string overload, using a count instead of a length.
        /// </summary>
        private void updateStatus_Tick(int input)
        {
            if (scopeProgBar.Maximum <= scopeProgBar.Value + input)
            {
                scopeProgBar.Value = scopeProgBar.Minimum;
            }
            scopeProgBar.Value += input;
        }
        /// <summary>
        /// Applies the same axis settings as Format_Chart_Norm. The differences are that the X
        /// range is always reset first, the QGA case never resets it again, and there is no
        /// try/catch, so errors reach the caller.
        /// </summary>
        public void Format_Chart_CSV()
        {

            XNormalize();
                chartScope.ChartAreas["Default"].AxisX.Enabled = AxisEnabled.True;
                chartScope.ChartAreas["Default"].AxisX.MajorGrid.Enabled = Xmajorgrid;
                chartScope.ChartAreas["Default"].AxisX.Interval = 0.0;
                chartScope.ChartAreas["Default"].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
                chartScope.ChartAreas["Default"].AxisX.MajorTickMark.Interval = 0.0;
                chartScope.ChartAreas["Default"].AxisX.IsMarksNextToAxis = true;
                chartScope.ChartAreas["Default"].AxisX.IsMarginVisible = true;
                chartScope.ChartAreas["Default"].AxisX.LabelStyle.IsEndLabelVisible = true;
                chartScope.ChartAreas["Default"].AxisX.LabelStyle.Interval = 0.0;
                chartScope.ChartAreas["Default"].AxisX.LabelStyle.IntervalOffset = 0.0;
                chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.#";
                chartScope.ChartAreas["Default"].AxisX.Title = "m/z";
                switch (Name)
                {

                    case "TOF Time":
                        chartScope.ChartAreas["Default"].AxisX.Title = "Flight Time (ns)";
                        chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.000";
                        chartScope.ChartAreas["Default"].AxisY.Title = "Intensity (mV)";
                        break;
                    case "Trend Review":
                        chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#";
                        chartScope.ChartAreas["Default"].AxisY.Title = "TIC";
                        break;
                    case "Trend Review Spectrum":
                        chartScope.ChartAreas["Default"].AxisY.Title = "Intensity";
                        break;
                    case "QGA":
                        chartScope.ChartAreas["Default"].AxisY.Title = "Intensity";
                        chartScope.ChartAreas["Default"].AxisX.Title = GlobalClass.QGAScan.QGADisplayMode == RgaWindow.QGAModes.Scanning ? "m/z" : "Time";
                        break;
                    default:
                        chartScope.ChartAreas["Default"].AxisY.Title = "Intensity (mV)";
                        break;
                }
                chartScope.ChartAreas["Default"].AxisY.Enabled = AxisEnabled.True;
                chartScope.ChartAreas["Default"].AxisY.MajorGrid.Enabled = Ymajorgrid;
                chartScope.ChartAreas["Default"].AxisY.IsMarginVisible = true;
                chartScope.ChartAreas["Default"].CursorX.IsUserEnabled = true;
                chartScope.ChartAreas["Default"].CursorY.IsUserEnabled = true;

                chartScope.ChartAreas["Default"].AxisY.IsMarksNextToAxis = true;

                chartScope.ChartAreas[0].CursorY.IntervalType = DateTimeIntervalType.Auto;
                chartScope.ChartAreas["Default"].CursorX.LineColor = Color.Blue;
                chartScope.ChartAreas["Default"].CursorY.LineColor = Color.Blue;
                chartScope.ChartAreas["Default"].CursorX.IsUserSelectionEnabled = true;
                chartScope.ChartAreas["Default"].CursorY.IsUserSelectionEnabled = true;
                chartScope.ChartAreas["Default"].AxisX.ScaleView.Zoomable = true;
                chartScope.ChartAreas["Default"].AxisY.ScaleView.Zoomable = true;
                chartScope.ChartAreas["Default"].AxisX.ScrollBar.IsPositionedInside = false;
                chartScope.ChartAreas["Default"].AxisY.ScrollBar.IsPositionedInside = false;
                chartScope.ChartAreas["Default"].AxisY.LabelStyle.Enabled = false;           
                UpdateTextMinMax();
          
        }

        /// <summary>
        /// Writes one chart series, chosen by its index in Series rather than its name, to a CSV
        /// file of "X,Y" lines. Errors, including a bad index, are shown in a message box.
        /// </summary>
        private void SaveScopeSeriestoCSV(int SeriesNum)
        {
            try
            {
                SaveFileDialog ScopeMSData = new SaveFileDialog();

                ScopeMSData.DefaultExt = ".csv";
                string tempdir = "";
                if (GlobalClass.DataDir == null)
                {
                    //if no data dir then use the Data folder beside the Config folder
                    int configpos = GlobalClass.caConfigFilePathName.IndexOf("Config");
                    tempdir = GlobalClass.caConfigFilePathName.Substring(0, configpos);
                    tempdir += "Data";
                }
                else
                {
                    tempdir = GlobalClass.DataDir;
                }
                ScopeMSData.InitialDirectory = tempdir;
                ScopeMSData.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";


                DialogResult results = ScopeMSData.ShowDialog();
                if (results != DialogResult.OK)
                {
                    return;
                }

                FileInfo csvFile = new FileInfo(ScopeMSData.FileName);

                // An existing file is not overwritten. The name gets a timestamp inserted before
                // its extension, so "run.csv" becomes "run_" plus the yyyyMMddhhmmss stamp plus
                // ".csv".
                if (csvFile.Exists)
                {
                    // Split on '.' uses the first piece as the base name and the second piece as
                    // the extension.
                    string[] tempfilename = csvFile.Name.Split('.'); //minus off .csv extension
                    csvFile = new FileInfo(Path.Combine(csvFile.DirectoryName, string.Format("{0}_{1}.{2}", tempfilename[0], DateTime.Now.ToString("yyyyMMddhhmmss"),
                                                                         tempfilename[1])));
                }

                // CreateText opens a new UTF-8 text file. The using block closes it even if
                // writing a point throws.
                using (StreamWriter sw = csvFile.CreateText())
                {
                    foreach (DataPoint point in chartScope.Series[SeriesNum].Points)
                    {
                        // Only the first Y value of each point is written. The numbers use the
                        // current culture's default formatting.
                        sw.WriteLine(string.Format("{0},{1}", point.XValue, point.YValues[0]));
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error : SaveScopeSeriestoCSV() - "
                                        + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }


        private void LoadTemporalCSV()
        {
        }

        #endregion


        #region Utility Methods

       
        /// <summary>
        /// update the StatusBar with a new message
        /// </summary>
        /// <param name="s"></param>
        protected void StatusUpdate(string s)
        {
            // Invalidate asks the status control to repaint, so the new text is drawn on its next
            // paint.
            try
            {
                statusScope.Text = s;
                statusScope.Invalidate();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: StatusUpdate() - "
                                    + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the text between "Time:" and the first " ns". For " || Time: 1,234.5 ns ..." the
        /// start is just after "Time:" and the length is one more than the gap, so the result is "
        /// 1,234.5 " with a space on each side. If either marker is missing, the offsets go wrong,
        /// and an exception shows a message box and returns "no read".
        /// </summary>
        private string SpliceAnnotationText(string Textme)
        {
            try
            {
                string SpliceMyDamn = Textme.Substring(Textme.IndexOf("Time:", 0) + 5,
                                                       Textme.IndexOf(" ns", 0) - 4 - Textme.IndexOf("Time:", 0));
                return SpliceMyDamn;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Error: SpliceAnnotationText() - "
                                    + e.Message + "\n" + e.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "no read";
            }
        }
        #endregion
        #region Peak Finder Stuff
        /// <summary>
        /// Takes an X pixel on the chart and tests pixels from the top down, up to the form's
        /// height, until one hits a data point. The first hit's X and Y go to the status text, and
        /// the peak statistics are then appended. If no pixel hits a point, the status text is left
        /// as it was.
        /// </summary>
        private void scopePeakFinder(int xAxis)
        {
            try
            {
                int i = 0;

                while (i < this.Size.Height)
                {
                    // HitTest takes chart client coordinates, so xAxis must be in the chart's own
                    // pixel space.
                    HitTestResult result = chartScope.HitTest(xAxis, i);
                    if (result.Object is DataPoint)
                    {
                        if (this.Name == "TOF Time")
                        {
                            try
                            {
                                // The text is read from the series that was hit. Any exception
                                // while reading is ignored, so the status text is left unchanged.
                                if (chartScope.Series[0].Points.Count < (result.PointIndex - 1))
                                {
                                    statusScope.Text = result.Series.Points[result.PointIndex].XValue.ToString("#,# ns") + ", "
                                                    + result.Series.Points[result.PointIndex].YValues[0].ToString("0.### mV");
                                }
                                else
                                {
                                    statusScope.Text = result.Series.Points[result.PointIndex].XValue.ToString("#,# ns") + ", "
                                            + result.Series.Points[result.PointIndex].YValues[0].ToString("0.### mV");
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            // Outside the TOF window the status text has one of two forms, chosen
                            // by comparing Series[0]'s point count with the hit index. One form is
                            // prefixed with "m/z" and the other is not.
                            if (chartScope.Series[0].Points.Count < (result.PointIndex - 1))
                            {
                                statusScope.Text = result.Series.Points[result.PointIndex].XValue.ToString("0.### amu") + ", "
                                              + result.Series.Points[result.PointIndex].YValues[0].ToString("0.### mV");
                            }
                            else
                            {
                                statusScope.Text = "m/z " +result.Series.Points[result.PointIndex].XValue.ToString("0.###") + " amu, "
                                        + result.Series.Points[result.PointIndex].YValues[0].ToString("0.### mV");
                            }
                        }
                        
                        // Only the first hit is measured. The break stops the scan, so lower
                        // pixels are never tested.
                        scopeResolutionFinder(result);
                        break;
                    }
                    i++;
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: scopePeakFinder() - "
                                    + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Climbs from the hit index to a local maximum of MasterSeries and finds the points where
        /// the signal falls to half that maximum on each side. Trace for Y [0,2,6,10,6,2,0]
        /// starting at index 1: the right walk raises the max to index 3 and stops at index 5 (2
        /// &lt;= 5), the left walk from 3 stops at index 1, and both maxima match, so the peak is 3
        /// with edges 1 and 5.
        /// </summary>
        private void scopeResolutionFinder(HitTestResult startPoint)
        {
            try
            {
                int if3istrue = startPoint.PointIndex;//position of start of data
                // The hit index from whichever series was hit is used as an index into
                // MasterSeries.
                DataPoint curMax = chartScope.Series[MasterSeries].Points[if3istrue];
                int leftPoint = 0;
                int rightPoint = 0;

                int tempcurmaxpos = if3istrue;

                int prevtempcurmaxpos = -1;

                // Each pass walks right and then left from the best maximum so far. The loop ends
                // when a pass finds no higher point, because the two positions are then equal.
                while (tempcurmaxpos != prevtempcurmaxpos)
                {
                    tempcurmaxpos = if3istrue;

                    // The right walk stops one short of the last point. If the signal never falls
                    // to half before then, rightPoint is left at its previous value, which is 0 on
                    // the first pass.
                    while (if3istrue < chartScope.Series[MasterSeries].Points.Count - 1)
                    {
                        if (curMax.YValues[0] < chartScope.Series[MasterSeries].Points[if3istrue].YValues[0])
                        {
                            curMax = chartScope.Series[MasterSeries].Points[if3istrue];
                            tempcurmaxpos = if3istrue;
                        }
                        // A point at or below half of the running maximum marks the right edge.
                        // The running maximum can still rise until that point is reached.
                        if (curMax.YValues[0] * .5 >= chartScope.Series[MasterSeries].Points[if3istrue].YValues[0])
                        {
                            rightPoint = if3istrue; //found right point at half height
                            break;
                        }
                        if3istrue++;
                    }

                    // The left walk starts from the maximum found on the right. prevtempcurmaxpos
                    // moves only when a higher point appears, so its Y is never below the
                    // right-hand maximum. Index 0 is never tested, so leftPoint stays 0 if no
                    // half-height point is found.
                    prevtempcurmaxpos = tempcurmaxpos;
                    if3istrue = tempcurmaxpos;
                    while (if3istrue > 0)
                    {
                        if (curMax.YValues[0] < chartScope.Series[MasterSeries].Points[if3istrue].YValues[0])
                        {
                            curMax = chartScope.Series[MasterSeries].Points[if3istrue];
                            prevtempcurmaxpos = if3istrue;
                        }
                        if (curMax.YValues[0] * .5 >= chartScope.Series[MasterSeries].Points[if3istrue].YValues[0])
                        {
                            leftPoint = if3istrue; //found left point at half height
                            break;
                        }
                        if3istrue--;
                    }
                    // A higher left-hand maximum becomes the start of another pass, with curMax
                    // reset to that point below.
                    if (chartScope.Series[MasterSeries].Points[prevtempcurmaxpos].YValues[0] > chartScope.Series[MasterSeries].Points[tempcurmaxpos].YValues[0])
                    {
                        if3istrue = prevtempcurmaxpos;
                    }
                    else if (chartScope.Series[MasterSeries].Points[prevtempcurmaxpos].YValues[0] < chartScope.Series[MasterSeries].Points[tempcurmaxpos].YValues[0])
                    {
                        if3istrue = tempcurmaxpos;
                    }
                    else
                    {
                        // Equal heights end the search: making the two positions equal stops the
                        // loop, and prevtempcurmaxpos is taken as the peak.
                        tempcurmaxpos = prevtempcurmaxpos;
                    }
                    curMax = chartScope.Series[MasterSeries].Points[if3istrue];
                }
                // Smart labels let the chart move this series' labels so they do not overlap.
                chartScope.Series[MasterSeries].SmartLabelStyle.Enabled = true;
                string value = "";
              
                // The window picks the units. The TOF Time scope reports nanoseconds (its time is
                // kept for Copy), and any other window reports amu.
                if(this.Name == "TOF Time")
                { value=string.Format(" || Time: {0:#,#.#} ns  Height: {1:0.#} mV  Width: {2:#,#} ns  Resolution: {3:0}  Valley: {4:0.##}% || ",
                                                chartScope.Series[MasterSeries].Points[prevtempcurmaxpos].XValue,
                                                chartScope.Series[MasterSeries].Points[prevtempcurmaxpos].YValues[0],
                                                Getwidth(leftPoint, rightPoint, prevtempcurmaxpos, MasterSeries),
                                                GetResolution(leftPoint, rightPoint, prevtempcurmaxpos, MasterSeries),
                                                GetValley(prevtempcurmaxpos, rightPoint, MasterSeries));
                  // Only the time text, cut out by SpliceAnnotationText, is kept in GlobalVar, not
                  // the whole summary.
                  GlobalClass.GlobalVar = SpliceAnnotationText(value);
                }
                else
                {
                 // Outside the TOF window the same five figures are reported with amu units. The
                 // peak is the point at prevtempcurmaxpos.
                 value=string.Format(" || Mass: {0:0.###} amu  Height: {1:0.#} mV  Width: {2:#,0.###} amu  Resolution: {3:0.##}  Valley: {4:0.##}% || ",
                                                chartScope.Series[MasterSeries].Points[prevtempcurmaxpos].XValue,
                                                chartScope.Series[MasterSeries].Points[prevtempcurmaxpos].YValues[0],
                                                Getwidth(leftPoint, rightPoint, prevtempcurmaxpos, MasterSeries),
                                                GetResolution(leftPoint, rightPoint, prevtempcurmaxpos, MasterSeries),
                                                GetValley(prevtempcurmaxpos, rightPoint, MasterSeries));
                }
                 

                // The summary is appended, so the status text shows the hit point first and then
                // the peak figures.
                statusScope.Text += value;
            }
            catch (Exception er)
            {
                MessageBox.Show(this, "Error: scopeResolutionFinder() - "
                                    + er.Message + "\n" + er.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Slope of the straight line from point leftindexpos to the next point. For (100,2) and
        /// (101,6) it is (6-2)/(101-100) = 4. An index past the end throws and returns NaN. Equal X
        /// values give infinity or NaN from the double division, not an exception.
        /// </summary>
        private double getSlope_resolution(int leftindexpos, string seriesIndex)
        {
            //index = chart index
            try
            {
                double leftindex = chartScope.Series[seriesIndex].Points[leftindexpos].YValues[0];

                double rightindex = chartScope.Series[seriesIndex].Points[leftindexpos + 1].YValues[0];
                double leftindexx = chartScope.Series[seriesIndex].Points[leftindexpos].XValue;
                double rightindexx = chartScope.Series[seriesIndex].Points[leftindexpos + 1].XValue;
                return (rightindex - leftindex) / (rightindexx - leftindexx);
            }
            catch (Exception)
            {
                return double.NaN;
            }

        }

        /// <summary>
        /// Y intercept b = y - m*x of the same segment. For (100,2) with slope 4 it is 2 - 400 =
        /// -398.
        /// </summary>
        private double getYintercept(int leftindexpos, string seriesIndex)
        {
            //index = chart index
            try
            {
                double leftindex = chartScope.Series[seriesIndex].Points[leftindexpos].YValues[0];
                double leftindexx = chartScope.Series[seriesIndex].Points[leftindexpos].XValue;
                return leftindex - getSlope_resolution(leftindexpos, seriesIndex) * leftindexx;
            }
            catch (Exception)
            {
                return double.NaN;
            }
            
        }

        /// <summary>
        /// X where that segment reaches half the top point's height: (half - b) / m. With top Y 10,
        /// half is 5, and the segment above gives (5 + 398) / 4 = 100.75.
        /// </summary>
        private double GetXmid(int leftindexpos, int Topindex, string seriesIndex)
        {
            //index = chart index
            try
            {
                double toppoout2per = chartScope.Series[seriesIndex].Points[Topindex].YValues[0] * .5;
                return (toppoout2per - getYintercept(leftindexpos, seriesIndex)) / getSlope_resolution(leftindexpos, seriesIndex);
            }
            catch (Exception)
            {
                return double.NaN;
            }
            
        }

        /// <summary>
        /// Full width at half height. The right crossing is interpolated on the segment ending at
        /// rightpoint, and the left crossing on the segment starting at leftpoint. With X = 100 +
        /// index and Y [0,2,6,10,6,2,0], edges 1 and 5 give crossings 101.75 and 104.25, so the
        /// width is 2.5.
        /// </summary>
        private double Getwidth(int leftpoint, int rightpoint, int toppoint, string seriesIndex)
        {
            try
            {
                return GetXmid((rightpoint - 1), toppoint, seriesIndex) - GetXmid(leftpoint, toppoint, seriesIndex);
            }
            catch (Exception err)
            {
                Console.WriteLine("error in getwidth");
                MessageBox.Show(this, "Error: Getwidth() - "
                                    + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return double.NaN;
            }
        }

        /// <summary>
        /// Resolution is the peak's X divided by its width. With the peak at X 103 and width 2.5 it
        /// is 41.2. A zero width gives infinity from the double division, not an exception.
        /// </summary>
        private double GetResolution(int leftpoint, int rightpoint, int toppoint, string seriesIndex)
        {
            try
            {
                double topwidth = chartScope.Series[seriesIndex].Points[toppoint].XValue;
                return topwidth / Getwidth(leftpoint, rightpoint, toppoint, seriesIndex);
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Valley as a percentage: the lowest Y right of the peak, within 1 X unit of the top,
        /// divided by the highest Y that follows it within 1.25 X units.
        /// </summary>
        private double GetValley(int toppoint, int rightpoint, string seriesIndex)
        {
            try
            {
                double returnValue = 0;
                int valleyPoint = rightpoint;
                double nextMaxPoint = 1;

                // The first scan searches from rightpoint onward for the lowest point with X below
                // the top's X + 1. If rightpoint is already beyond that, the valley stays at
                // rightpoint.
                while (rightpoint < chartScope.Series[seriesIndex].Points.Count &&
                       (chartScope.Series[seriesIndex].Points[rightpoint].XValue <
                       (chartScope.Series[seriesIndex].Points[toppoint].XValue + 1)))
                {
                    if (chartScope.Series[seriesIndex].Points[rightpoint].YValues[0] < chartScope.Series[seriesIndex].Points[valleyPoint].YValues[0])
                    {
                        valleyPoint = rightpoint;
                    }
                    rightpoint++;
                }
                rightpoint = valleyPoint;

                // nextMaxPoint starts at the valley's own height, so if nothing later is higher
                // the result is 100.
                nextMaxPoint = returnValue = chartScope.Series[seriesIndex].Points[valleyPoint].YValues[0];


                // The second scan starts at the valley and keeps the highest Y with X below the
                // top's X + 1.25.
                while (rightpoint < chartScope.Series[seriesIndex].Points.Count &&
                       (chartScope.Series[seriesIndex].Points[rightpoint].XValue < (chartScope.Series[seriesIndex].Points[toppoint].XValue + 1.25)))
                {
                    if (chartScope.Series[seriesIndex].Points[rightpoint].YValues[0] > nextMaxPoint)
                    {
                        nextMaxPoint = chartScope.Series[seriesIndex].Points[rightpoint].YValues[0];
                    }
                    rightpoint++;
                }

                // A valley of 2 with a later maximum of 8 gives 25. A valley and maximum that are
                // both 0 give NaN from 0/0 rather than an exception.
                return (returnValue / nextMaxPoint) * 100;
            }
            catch (Exception err)
            {
                // An index error, for example from a rightpoint past the end, shows a message box
                // and reports a valley of 0.
                MessageBox.Show(this, "Error: GetValley() - "
                                    + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            
        }

        #endregion


    }
}
