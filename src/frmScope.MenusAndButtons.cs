/*
 * Handles the scope form's menu and button events: subtracting a second CSV from the current one
 * point by point, clearing and exporting named chart series, printing the chart, and applying axis
 * ranges and Y zoom steps. Most handlers wrap their work in try/catch and show any exception, with
 * its stack trace, in a message box instead of letting it propagate. The subtraction path rebuilds
 * one named series, walks both files in X order, then calls the form's chart formatting and
 * normalisation helpers. Printing uses a PrintDocument whose page handler renders chartScope into
 * a bitmap; the report variant first resizes the form and chart to suit the page and restores them
 * afterwards. The axis text boxes all funnel into textChangedXYMinMax, which widens axis limits
 * when needed and then zooms the view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Selnotor
{
    public partial class frmScope : Form
    {
        /// <summary>
        /// Asks the user for a CSV file and replaces the series named seriesName with Y(curCsvFile)
        /// minus Y(chosen file), taken only at X values present in both files. Each line is read as
        /// "x,y" text in a merge walk, so matches are found only when both files are sorted by
        /// ascending X. If the dialog is cancelled, no series is touched.
        /// </summary>
        private void loadAndSubtract(string seriesName)
        {
            // Declared outside the try so the finally block can reach whichever reader was opened,
            // including when the second open fails after the first succeeded.
            StreamReader origFile = null;
            StreamReader subsFile = null;
            try
            {
                 
                string path = "";
                // With no DataDir set, the folder is derived from the config path: the text before
                // the first "Config" plus "Data". Example: "D:\Scope\Config\scope.ini" gives
                // "D:\Scope\" + "Data" = "D:\Scope\Data". If "Config" is not in the path, IndexOf
                // returns -1, Substring throws and the catch reports it.
                if (GlobalClass.DataDir == null)
                {
                    int i;
                    i = GlobalClass.caConfigFilePathName.IndexOf("Config");
                    path = GlobalClass.caConfigFilePathName.Substring(0, i);
                    path = path + "Data";

                }
                else
                {
                    path = GlobalClass.DataDir;
                }
                this.openFileDialog1.InitialDirectory = path;

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // Removing an existing series of the same name first means a repeated
                    // subtraction replaces the earlier result instead of adding a second series
                    // under that name.
                    if(IsSeriesExist(seriesName))
                        chartScope.Series.Remove(chartScope.Series[seriesName]);
                    Color seriescolor =Color.Red ;
                    chartScope.Series.Add(new Series(seriesName));
                    
                    chartScope.Series[seriesName].ChartArea = "Default";
                    chartScope.Series[seriesName].ChartType = SeriesChartType.Line;
                    chartScope.Series[seriesName].IsVisibleInLegend = false;
                    chartScope.Series[seriesName].Color = seriescolor;

                    StatusUpdate(string.Format("Loading {0}", seriesName));
                    ProgressBarAdjuster(openFileDialog1.FileName); //travers the file to load points and set progressbar max and min values            
        
                    List<xyPt> CentroidedData = new List<xyPt>();
                    // Profile display draws a 1-pixel line; any other display type gets width 2.
                    chartScope.Series[seriesName].BorderWidth = specDisplayType == SpectrumDisplayType.Profile ? 1 : 2;
          
                    
                    origFile = File.OpenText(curCsvFile);
                    subsFile = File.OpenText(openFileDialog1.FileName);
                    string origstr;
                    string substr;
                    double valX1,valX2,diff;

                    if ((origstr= origFile.ReadLine())==null)
                         throw new Exception ("Cannot open original CSV file");
                    if((substr=subsFile.ReadLine())==null)
                         throw new Exception ("Cannot open CVS file for Y value subtractions.");
                    string[] s1=origstr.Split(',');
                    string[] s2=substr.Split(',');
                    double minX,maxX,minY,maxY;

                    minX=double.MaxValue;
                    maxX=double.MinValue;
                    minY=double.MaxValue;
                    maxY=double.MinValue;

                    bool keepgoing=true;
                    // A new list is created on every run and receives every difference point,
                    // whatever the display type.
                    lastSetOfPnts=new List<xyPt>();
                    // Merge walk: when the X values are equal, one difference point is emitted and
                    // both files advance; otherwise only the file with the smaller X advances
                    // until it catches up. Example: original X 1,2,3 against subtrahend X 2,3,4
                    // yields points at X=2 and X=3 only. The loop ends as soon as either file runs
                    // out.
                    do 
                    {   
                        s1 = origstr.Split(',');
                        s2 = substr.Split(',');
                        valX1=Convert.ToDouble(s1[0]);
                        valX2 = Convert.ToDouble(s2[0]);

                        if(valX1==valX2)
                        {
                            if(valX2<minX)
                                minX=valX2;
                            if(valX2>maxX)
                                maxX=valX2;
                            // Example: original line "10.5,5.0" and subtrahend line "10.5,1.5"
                            // give diff 3.5, plotted at X 10.5.
                            diff = Convert.ToDouble(s1[1]) - Convert.ToDouble(s2[1]);

                            if(diff<minY)
                                minY=diff;
                            if(diff>maxY)
                                maxY=diff;

                            // Profile points go straight into the series; otherwise they are
                            // gathered in CentroidedData for a single centroid chart call after
                            // the loop.
                            if (specDisplayType == SpectrumDisplayType.Profile)
                                chartScope.Series[seriesName].Points.AddXY(valX1, diff);
                            else
                                CentroidedData.Add(new xyPt(valX1, diff)); 
                            lastSetOfPnts.Add(new xyPt(valX1, diff));
                            // With ||, the subtrahend file is not read once the original file has
                            // ended, and the loop stops. The null check that follows keeps
                            // updateStatus_Tick from being given null.
                            if ((origstr = origFile.ReadLine()) == null || (substr = subsFile.ReadLine()) == null)
                                keepgoing = false;
                            if (origstr != null)
                                updateStatus_Tick(origstr);
                            chartScope.Invalidate();
                        }
                        else if(valX1<valX2)
                        {
                            // The original file is behind in X, so only it advances; reaching its
                            // end stops the walk, and the remaining subtrahend lines are ignored.
                            keepgoing = ((origstr = origFile.ReadLine()) == null)? false:true;
                            if(keepgoing)
                                s1 = origstr.Split(',');
                        }
                        else if(valX1>valX2)
                        {
                            // The subtrahend file is behind in X, so only it advances; reaching
                            // its end stops the walk, and the remaining original lines are
                            // ignored.
                            keepgoing = ((substr = subsFile.ReadLine()) == null) ? false : true;
                            if(keepgoing)                              
                                s2 = substr.Split(',');
                        }
                    } while (keepgoing);

                    // lastSeries and, further down, lastScopeLoaded both record this series name
                    // for the rest of the form.
                    lastSeries = seriesName;
                    origFile.Close();
                    subsFile.Close();


                    // Only the Centroid display type turns the collected points into a chart here.
                    if (specDisplayType == SpectrumDisplayType.Centroid)
                        CreateGenericCentroidChart(CentroidedData, seriesName);

                    // The bar is shown full once the walk ends and is reset to 0 after the status
                    // message.
                    scopeProgBar.Value = scopeProgBar.Maximum;
                    //on an unlikely off chance that specData has no data points..
                    if (chartScope.Series[seriesName].Points.Count != 0)
                    {
                        //set axis etc..
                        Format_Chart_CSV();

                        YMaxNorm();
                    }

                    StatusUpdate("CSV file subtracted");
                    scopeProgBar.Value = 0;
                    // EnableCtrls(true) is called only while btnBaseline is disabled.
                    this.Enabled = true;
                    lastScopeLoaded = seriesName;
                    if (!btnBaseline.Enabled)
                        EnableCtrls(true);
               }
            }
            catch (Exception eX)
            {
                // Any failure, including a bad number in either file, ends up here. The files are
                // closed in the finally block below on every path.
                MessageBox.Show(this, "Error : loadAndSubtract() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (origFile != null)
                    origFile.Close();
                if (subsFile != null)
                    subsFile.Close();
            }
        }



        //load data file and substract data series A. 
        private void bufferAToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            loadAndSubtract("BufferA");
        }


        //Clear buffer B
        protected void bufferBToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Clearing BufferB hides both of its menu items, the clear item and the subtract item.
            // When no series remain, export and subtract are hidden too and lastScopeLoaded is
            // reset; when fewer than two remain, the clear-all item is hidden. Example: with
            // RealTime and BufferB plotted, clearing BufferB leaves one series, so clear-all is
            // hidden while export stays visible.
            ClearSeries("BufferB");
            bufferBToolStripMenuItem1.Visible = false;
            bufferBToolStripMenuItem2.Visible = false;
            if (chartScope.Series.Count == 0)
            {
                exportCSVToolStripMenuItem.Visible = false;
                loadAndSubtractToolStripMenuItem.Visible = false;
                lastScopeLoaded = null;  //if no files are present, then null out lastloaded.
            }
            if (chartScope.Series.Count < 2)
                allFilesToolStripMenuItem.Visible = false;

        }


        private void bufferBToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Same as the BufferA item, but the result goes into the series named BufferB.
            loadAndSubtract("BufferB");
        }




        //clear all series from chart. pass variable "ALL"
        protected void allFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ClearSeries("All");
            // After every series is removed, the chained assignments hide the buffer clear and
            // subtract items, export and clear-all, setting each to false.
            bufferAToolStripMenuItem2.Visible =
                bufferBToolStripMenuItem1.Visible =
                exportCSVToolStripMenuItem.Visible =
                allFilesToolStripMenuItem.Visible = false;

            bufferAToolStripMenuItem3.Visible =
                bufferBToolStripMenuItem2.Visible =
                loadAndSubtractToolStripMenuItem.Visible = false;

            lastScopeLoaded = null;  //if no files are present, then null out lastloaded.
        }

        //saving Series
        protected void realTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The loop keeps the index of the last series named "RealTime". Both the no-data and
            // the no-match cases throw ArgumentException, which the catch below turns into a
            // message box, so nothing is saved in either case.
            try
            {
                if (chartScope.ChartAreas[0] != null && chartScope.Series.Count > 0)
                {
                    int seriesIndex = -1;
                    for (int i = 0; i < chartScope.Series.Count; i++)
                    {
                        if (chartScope.Series[i].Name == "RealTime")
                            seriesIndex = i;
                    }
                    if (seriesIndex == -1)
                        throw new ArgumentException("No real ime data is plotted.");
                    SaveScopeSeriestoCSV(seriesIndex);
                }
                else
                {
                    throw new ArgumentException("No data is present.");
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error : realTimeToolStripMenuItem_Click() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        /// <summary>
        /// Same lookup and save as the RealTime item, for the series named "Average".
        /// </summary>
        protected void averageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (chartScope.ChartAreas[0] != null && chartScope.Series.Count > 0)
                {
                    int seriesIndex = -1;
                    for (int i = 0; i < chartScope.Series.Count; i++)
                    {
                        if (chartScope.Series[i].Name == "Average")
                            seriesIndex = i;
                    }
                    if (seriesIndex == -1)
                        throw new ArgumentException("No Average data is plotted.");
                    SaveScopeSeriestoCSV(seriesIndex);
                }
                else
                {
                    throw new ArgumentException("No data is present.");
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error : averageToolStripMenuItem_Click() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


       
        /// <summary>
        /// Same lookup and save as the RealTime item, for the series named "Review".
        /// </summary>
        protected void reviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (chartScope.ChartAreas[0] != null && chartScope.Series.Count > 0)
                {
                    int seriesIndex = -1;
                    for (int i = 0; i < chartScope.Series.Count; i++)
                    {
                        if (chartScope.Series[i].Name == "Review")
                            seriesIndex = i;
                    }
                    if (seriesIndex == -1)
                        throw new ArgumentException("No Review data is plotted.");
                    SaveScopeSeriestoCSV(seriesIndex);
                }
                else
                {
                    throw new ArgumentException("No data is present.");
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error : SaveReviewCSV() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Saves each series in chart order, one SaveScopeSeriestoCSV call per index; an exception
        /// from one series stops the remaining saves and is shown in the message box.
        /// </summary>
        private void allDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
           try
            {
                if (chartScope.ChartAreas[0] != null && chartScope.Series.Count > 0)
                {
                    for(int i=0;i<chartScope.Series.Count ; i++)
                    {
                        SaveScopeSeriestoCSV(i);
                    }
                }
                else
                {
                    throw new ArgumentException("No data is present.");
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error : SaveAllDataCSV() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void pageSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Uses the chart control's own printing manager to show the page setup dialog.
            chartScope.Printing.PageSetup();
           
        }


        //this method will let the user choose a printer and print Chart
        private void printReviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the chart control's print preview dialog.
            chartScope.Printing.PrintPreview();
        }

        private void printToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Passing true makes the chart control show the printer selection dialog before
            // printing.
            chartScope.Printing.Print(true);
        }

        //Quickprint a Page using forms load, pulls a new prinout engine that displays Chart and Menu
        private void quickPrintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Moves the form to the top of its screen's working area, with its left edge one and a
            // half chart widths in from the right edge, prints, then restores the saved location.
            // Example: working area right 1920 and chart width 800 give x = 1920 - 1200 = 720. If
            // Print throws, the restore line is skipped and the form stays at the moved location.
            try
            {
                // remember location
                Point loc = this.Location;
                Rectangle workingArea = Screen.GetWorkingArea(this.chartScope);
                int x = workingArea.Right - (int)(this.chartScope.Width * 1.5);
                this.Location = new Point(x, 0);

                //set print output 
                pagenumber = 1;
                // PrintDocument.Print raises PrintPage once per page; printChart never sets
                // HasMorePages, so exactly one page is printed.
                PrintDocument pd = new PrintDocument();
                pd.PrintPage += new PrintPageEventHandler(printChart);
                pd.Print();

                //restore location
                this.Location = loc;
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: quickPrintToolStripMenuItem_Click - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Renders the chart to an in-memory BMP and draws three things on the page: the form title
        /// near the top, the chart image scaled into a rectangle below it, and a footer holding the
        /// page number and the current time. Any failure is shown in a message box and the page is
        /// left as drawn so far.
        /// </summary>
        protected virtual void printChart(object sender, PrintPageEventArgs ev)
        {
            try
            {
                Size sizeChart = chartScope.Size;
                System.Drawing.Image img = new System.Drawing.Bitmap(sizeChart.Width, sizeChart.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                using (MemoryStream image_stream = new MemoryStream())
                {
                    chartScope.SaveImage(image_stream, ChartImageFormat.Bmp);
                    // A copy is kept, as a bitmap read from a stream needs the stream for its
                    // whole life.
                    using (System.Drawing.Bitmap streamed = new System.Drawing.Bitmap(image_stream))
                        img = new System.Drawing.Bitmap(streamed);
                }
                Font printFont = new Font("Arial", 10);
                Point point1 = new Point(10, 10);
                // The padding string pushes the title and footer text to the right; the title also
                // starts three blank lines below the point (10,10).
                string space = "          ";
                ev.Graphics.DrawString("\n\n\n" + space + this.Text, printFont, Brushes.Black, point1, new StringFormat());
                // Draw image.
                point1.Y += (int)printFont.GetHeight(ev.Graphics) * 9;
                point1.X = 50;
                // The image is drawn at X 50 and is page width minus 100 wide, leaving 50 on each
                // side; its height is page height minus font height times defalutCentWidth.
                ev.Graphics.DrawImage(img, new Rectangle(point1.X, point1.Y, ev.PageBounds.Width - 100, ev.PageBounds.Height - (int)printFont.GetHeight(ev.Graphics) * defalutCentWidth));
                // Draw 'Page' - number at the end of every page.
                point1.Y = ev.PageBounds.Height - (int)printFont.GetHeight(ev.Graphics) * 4;
                point1.X = ev.PageBounds.Width / 2 - 50;
                string PageNum = "Page " + pagenumber + " of 1     " + space + space + space + space + System.DateTime.Now.ToString();
                ev.Graphics.DrawString(PageNum, printFont, Brushes.Black, point1, new StringFormat());

                // Clean up.
                img.Dispose();
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: printChart() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Prints one page through printChartFixed; unlike the quick print, the form is not moved
        /// before the job starts.
        /// </summary>
        private void printReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                //set print output 
                pagenumber = 1;
                PrintDocument pd = new PrintDocument();
                pd.PrintPage += new PrintPageEventHandler(printChartFixed);
                pd.Print();
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: printReportToolStripMenuItem_Click - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
       
        /// <summary>
        /// Runs while the page is being printed: it leaves the maximized state, sizes the form to
        /// two-thirds of the working area's width and its full height, sizes the chart to the page
        /// bounds minus 200 wide and minus 350 high, refreshes so the chart lays out at that size,
        /// prints through printChart, then restores. Example: a Letter page of 850 x 1100
        /// hundredths of an inch gives a 650 x 750 chart.
        /// </summary>
        private void printChartFixed(object sender, PrintPageEventArgs ev)
        {
            try
            {
                //remember location so it can be reset on exit
                bool isMaximized = (this.WindowState == FormWindowState.Maximized);

                // The window is set to Normal first so that the size and location set below apply
                // to the visible window.
                if (isMaximized)
                    this.WindowState = FormWindowState.Normal;
                
                var originalWidth = this.Width;
                var originalHeight = this.Height;
                var originalPoint = this.Location;
                int chartOriginalWidth = this.chartScope.Width;
                int chartOriginalHeight = this.chartScope.Height;


                ////relocate within working area
                Rectangle workingArea = Screen.GetWorkingArea(this.chartScope);
                this.Width = (int)(workingArea.Width*0.66);
                this.Height = workingArea.Height;
                // The X position uses the chart width as it stands now, before the chart is
                // resized for the page below.
                this.Location = new Point(workingArea.Right - this.chartScope.Width, 0);
                this.Refresh();

                chartScope.Width = ev.PageBounds.Width-200;
                chartScope.Height = ev.PageBounds.Height-350;
                chartScope.Refresh();
                printChart(sender, ev);

                // A form that was maximized is just re-maximized; the saved form and chart sizes
                // are applied only in the other branch.
                if (isMaximized)
                    this.WindowState = FormWindowState.Maximized;
                else
                {   // restore sizes
                    this.Width = originalWidth;
                    this.Height = originalHeight;
                    this.Location = originalPoint;
                    this.chartScope.Width = chartOriginalWidth;
                    this.chartScope.Height = chartOriginalHeight;
                }
                this.Refresh();
        

            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: printChartFixed() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void fileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
        }


        //------------------------------------------------------------------------------
        //SCOPE MODULE

        protected virtual void btnNorm_Click(object sender, EventArgs e)
        {
            YMaxNorm();
        }
        protected void btnZero_Click(object sender, EventArgs e)
        {
            ZeroFunction();
         }

        private void btnBaseline_Click(object sender, EventArgs e)
        {
            BaselineFunction();
        }
        private void testAcquire_Click(object sender, EventArgs e)
        {
            PlotTest();
        }


        private void buttonMeter_Click(object sender, EventArgs e)
        {
            // Shows the meter dialog modelessly on every click.
            dlgMeter.Show();
        }

        private void checkBoxPeak_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The Peak flag follows the checkbox: checked sets every series to Line, unchecked
                // to FastLine, the chart's lighter-weight line type. Annotations are cleared in
                // both cases.
                Peak = ((CheckBox)sender).Checked;
                if (Peak == true)
                    foreach (Series ser in chartScope.Series)
                        ser.ChartType = SeriesChartType.Line;
                else
                    foreach (Series ser in chartScope.Series)
                        ser.ChartType = SeriesChartType.FastLine;

                chartScope.Annotations.Clear();
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: checkBoxPeak_CheckedChanged() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        protected virtual void buttonDisplay_Click(object sender, EventArgs e)
        {
            // The display dialog is created once and reused; InitControls runs on every click, so
            // the dialog is refilled from the current state even when it is already open.
            if (this.dlgScopeDisplay == null)
                dlgScopeDisplay = new frmScopeDisplay(this);
            if (!dlgScopeDisplay.Visible)
                dlgScopeDisplay.Show();
            dlgScopeDisplay.InitControls();
            dlgScopeDisplay.Focus();
        }

        public void EnableAckButton(bool state)
        {
            // Lets other forms, such as the acquire dialog, turn the Acquire button on or off.
            buttonAcquire.Enabled = state;
        }

        protected void buttonAcquire_Click(object sender, EventArgs e)
        {
            // The acquire dialog is created once and shown modally with ShowDialog, so the scope
            // form waits until it closes; a click while it is visible does nothing.
            if (this.dlgScopeAck == null)
                this.dlgScopeAck = new frmScopeAcquire(this);
            if (!dlgScopeAck.Visible)
                dlgScopeAck.ShowDialog();
        }

        //Handles the ResetZoom button in scrollbar.  Turns zoom back to fixed scale when recaling button is pressed.
        private void chartScope_AxisScrollBarClicked(object sender, ScrollBarEventArgs e)
        {
            try
            {
                // ZoomReset(0) undoes all stored zoom steps on both axes, not just the last one.
                if (e.ButtonType == ScrollBarButtonType.ZoomReset)
                {
                    chartScope.ChartAreas[0].AxisX.ScaleView.ZoomReset(0);
                    chartScope.ChartAreas[0].AxisY.ScaleView.ZoomReset(0);
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: textChangedXYMinMax() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        //handles zoom events
        private void chartScope_AxisViewChanged(object sender, ViewEventArgs e)
        {
            // Called after a zoom or scroll on the chart, so the min/max text boxes show the new
            // view.
            UpdateTextMinMax();
        }
        protected void textChangedXYMinMax()
        {
            try
            {
                // An empty or inverted range returns silently and changes nothing, e.g. MinX 10
                // with MaxX 10.
                if (MinX >= MaxX || MinY >= MaxY)
                    return;

                //X min
                if (MinX < chartScope.ChartAreas[0].AxisX.Minimum)
                    chartScope.ChartAreas[0].AxisX.Minimum = MinX;
                else
                {
                    DataPoint ptres = getXMinDataPoint();
                    if (ptres == null)
                    {
                        chartScope.ChartAreas[0].AxisX.Minimum = MinX;
                    }
                    else
                    {
                        chartScope.ChartAreas[0].AxisX.Minimum = ptres.XValue;
                    }
                }

                //Ymin. zoom in with lowering Y min value is allowed
                if (MinY < chartScope.ChartAreas[0].AxisY.Minimum)
                    chartScope.ChartAreas[0].AxisY.Minimum = MinY;

                //Max X    
                if (MaxX > chartScope.ChartAreas[0].AxisX.Maximum)
                    chartScope.ChartAreas[0].AxisX.Maximum = MaxX;
                else
                {
                    DataPoint ptres = getXMaxDataPoint();
                    if (ptres == null)
                    {
                        chartScope.ChartAreas[0].AxisX.Maximum = MaxX;
                    }
                    else
                    {
                        chartScope.ChartAreas[0].AxisX.Maximum = ptres.XValue;
                    }
                }

                //Max Y
                if (MaxY > chartScope.ChartAreas[0].AxisY.Maximum)
                    chartScope.ChartAreas[0].AxisY.Maximum = MaxY;
         
                // After the axis limits cover the request, the view is zoomed to exactly
                // MinX..MaxX and MinY..MaxY.
                chartScope.ChartAreas["Default"].AxisX.ScaleView.Zoom(MinX, MaxX);
                chartScope.ChartAreas["Default"].AxisY.ScaleView.Zoom(MinY, MaxY);
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: textChangedXYMinMax() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        /// <summary>
        /// Each range text box applies its value on Enter and again when it loses focus;
        /// SuppressKeyPress stops Enter from being passed on to the text box.
        /// </summary>
        private void txtMaxX_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    textChangedXYMinMax();
                    e.SuppressKeyPress = true;
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: txtMaxX_KeyDown() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        private void txtMaxX_Leave(object sender, EventArgs e)
        {
            textChangedXYMinMax();
        }
        private void txtMinX_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    textChangedXYMinMax();
                    e.SuppressKeyPress = true;
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: txtMinX_KeyDown() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        private void txtMinX_Leave(object sender, EventArgs e)
        {
            textChangedXYMinMax();
        }
        /// <summary>
        /// Same Enter handling for the Y range boxes.
        /// </summary>
        private void txtMinY_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    textChangedXYMinMax();
                    e.SuppressKeyPress = true;
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: txtMinY_KeyDown() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        private void txtMaxY_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    textChangedXYMinMax();
                    e.SuppressKeyPress = true;
                }
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: txtMaxY_KeyDown() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        private void txtMaxY_Leave(object sender, EventArgs e)
        {
            textChangedXYMinMax();
        }
        private void txtMinY_Leave(object sender, EventArgs e)
        {
            textChangedXYMinMax();
        }
        /// <summary>
        /// Every zoom button calls this, so the scope mode box shows "Fixed" after a manual zoom.
        /// </summary>
        private void ChangetoFix()
        {
            cboScopeMode.SelectedItem = "Fixed";
        }
        //zoom functions
        protected void ZoomIn10_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the view maximum is divided and the minimum stays put: view 0..100 becomes
                // 0..90.9 with 1.1.
                double percent = 1.1;
                this.chartScope.ChartAreas[0].AxisY.ScaleView.Zoom(chartScope.ChartAreas["Default"].AxisY.ScaleView.ViewMinimum, this.chartScope.ChartAreas["Default"].AxisY.ScaleView.ViewMaximum / percent);
                ChangetoFix();
                UpdateTextMinMax();
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: ZoomIn10_Click() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        protected void ZoomIn50_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as the 10% zoom with a divisor of 2: view 0..100 becomes 0..50.
                double percent = 2;
                this.chartScope.ChartAreas[0].AxisY.ScaleView.Zoom(chartScope.ChartAreas["Default"].AxisY.ScaleView.ViewMinimum, this.chartScope.ChartAreas["Default"].AxisY.ScaleView.ViewMaximum / percent);
                UpdateTextMinMax();
                ChangetoFix();
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: ZoomIn50_Click() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        protected void ZoomOut10_Click(object sender, EventArgs e)
        {
            try
            {
                // Here min holds the current view maximum and max the view minimum; the top
                // becomes |top x 1.1| and the bottom is unchanged. Example: view 0..100 becomes
                // 0..110, and the axis Maximum is raised to 110 first if it was lower, so the zoom
                // can go past the old axis limit. A view top of -10 gives 11.
                double percent = 1.1;
                double min = chartScope.ChartAreas[0].AxisY.ScaleView.ViewMaximum;
                double max = chartScope.ChartAreas[0].AxisY.ScaleView.ViewMinimum;
                min = Math.Abs(min * percent);
                if (min > chartScope.ChartAreas[0].AxisY.Maximum)
                {
                    chartScope.ChartAreas[0].AxisY.Maximum = min;
                }
                this.chartScope.ChartAreas["Default"].AxisY.ScaleView.Zoom(max, min);
                UpdateTextMinMax();
                ChangetoFix();
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: ZoomOut10_Click() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        protected void btnUZoom50x_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as the 10% zoom out with factor 2: view 0..100 becomes 0..200, raising the
                // axis Maximum if needed.
                double percent = 2;
                double min = chartScope.ChartAreas[0].AxisY.ScaleView.ViewMaximum;
                double max = chartScope.ChartAreas[0].AxisY.ScaleView.ViewMinimum;
                min = Math.Abs(min * percent);
                if (min > chartScope.ChartAreas[0].AxisY.Maximum)
                {
                    chartScope.ChartAreas[0].AxisY.Maximum = min;
                }
                this.chartScope.ChartAreas["Default"].AxisY.ScaleView.Zoom(max, min);
                UpdateTextMinMax();
                ChangetoFix();
            }
            catch (Exception eX)
            {
                MessageBox.Show(this, "Error: btnUZoom50x_Click() - " + eX.Message + "\n" + eX.StackTrace, "Selnotor",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
      

        protected void UpdateMaxIntensity(double value)
        {
            // Shows thousands separators and three decimals, rounded: 12345.6789 becomes
            // "12,345.679 mV" with an English culture; the separators follow the current culture.
            lblIntensityMax.Text = string.Format("{0:#,0.000} mV", value);
        }
    }
}
