/*
 * Handles the scope chart's mouse, tooltip and context-menu events, converts times of flight to
 * mass with a three-coefficient calibration, and writes calibrated or zoomed data to CSV.
 * Calibration runs in two windows: the "TOF Time" window hands its BufferA series to the main
 * window's dlgScopeProf, whose MassCalibrateCSVFile clears the shared
 * GlobalClass.TimeIntensityMass list and refills it with one time, intensity, mass row per point.
 * saveCalibratedCSV later writes that same list, so it only has data after a calibration has run.
 * Both conversions read their coefficients from the shared GlobalClass.XmlCalTOFDoc under a lock.
 * MouseMove records whether the left button is held in mousedrag, and MouseUp reads that flag to
 * tell a click from a drag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using NationalInstruments;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Windows.Forms.DataVisualization.Charting;

using LuaInterface;

namespace Selnotor
{
    public partial class frmScope : Form
    {
        /// <summary>
        /// Only data points get a tooltip; other elements leave e.Text untouched. With "#,# ns" an
        /// X of 1234.4 shows as "1,234 ns", and with "0.### pA" a Y of 0.12345 shows as "0.123 pA".
        /// </summary>
        private void chartScope_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            try
            {
                // Check selected chart element and set the proper tooltip.

                ChartElementType mySeries = e.HitTestResult.ChartElementType;

                if (mySeries == ChartElementType.DataPoint)
                {
                    // The tooltip format depends on the window. The TOF Time trace shows
                    // nanoseconds, and any other window shows m/z.
                    if (this.Name == "TOF Time")
                    {
                        e.Text = e.HitTestResult.Series.Points[e.HitTestResult.PointIndex].XValue.ToString("#,# ns") + "\n\r" + e.HitTestResult.Series.Points[e.HitTestResult.PointIndex].YValues[0].ToString("0.### pA");
                        return;
                    }
                    else
                    {
                        e.Text = "m/z " + e.HitTestResult.Series.Points[e.HitTestResult.PointIndex].XValue.ToString("0.###") + "\n\r" + e.HitTestResult.Series.Points[e.HitTestResult.PointIndex].YValues[0].ToString("0.### pA");
                        return;
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: chartScope_GetToolTipText() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The menu items are shown or hidden each time the menu opens, going by the window's Name:
        /// the "TOF Time" window offers time-to-mass and copy, and every other window offers
        /// recalibrate.
        /// </summary>
        private void contextScope_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (this.Name == "TOF Time")
                {
                    timeToMassToolStripMenuItem.Visible = true;
                    recalibrateToolStripMenuItem.Visible = false;
                    copyToolStripMenuItem1.Visible = true;
                }
                else
                {
                    timeToMassToolStripMenuItem.Visible = false;
                    recalibrateToolStripMenuItem.Visible = true;
                    copyToolStripMenuItem1.Visible = false;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : contextScope_Opening()" + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Function that will apply the mass calibrated points into actul X Axis values
        /// loosely based upon the LoadCSVFile function
        /// </summary>
        /// <param name="mySeries"></param>
        private void MassCalibrateCSVFile(Series mySeries)
        {
            // Rebuilds the series of the same name in this chart from the given series. Each
            // source point becomes a row [time, intensity, mass] in GlobalClass.TimeIntensityMass,
            // and the chart plots mass against intensity. The source series itself is not changed.
            try
            {
                lastScopeLoaded = mySeries.Name;
                //Checks if series already exists
                if (IsSeriesExist(mySeries.Name))
                {
                    chartScope.Series.Remove(chartScope.Series[mySeries.Name]);
                }
                
                chartScope.Series.Add(new Series(mySeries.Name));
                chartScope.Series[mySeries.Name].ChartArea = "Default";
                chartScope.Series[mySeries.Name].ChartType = SeriesChartType.Line;
                chartScope.Series[mySeries.Name].IsVisibleInLegend = false;
                // The list must be emptied before the loop, because counter starts at 0 and
                // indexes the row each AddtoTimeIntMassList call has just appended. Leftover rows
                // would make the chart read stale values.
                ResetTimeIntMass();
                int counter = 0;
                List<xyPt> points = new List<xyPt>();
                // Profile lines are drawn 1 pixel wide and any other display type 2 pixels wide.
                chartScope.Series[mySeries.Name].BorderWidth = (SpecDisplayType == SpectrumDisplayType.Profile) ? 1 : 2;
                foreach (DataPoint pnt in mySeries.Points)
                {

                    AddtoTimeIntMassList(pnt);
                    if (specDisplayType == SpectrumDisplayType.Profile)
                    {
                        //Profile Display Option
                        chartScope.Series[mySeries.Name].Points.AddXY(GlobalClass.TimeIntensityMass[counter][2], GlobalClass.TimeIntensityMass[counter][1]);
                    }
                    else
                    {
                        // In centroid mode the points are only collected here and drawn after the
                        // loop by CreateGenericCentroidChart.
                        points.Add(new xyPt(GlobalClass.TimeIntensityMass[counter][2], GlobalClass.TimeIntensityMass[counter][1]));

                    }
                    // lastSetOfPnts gets every point in both display modes and is not cleared in
                    // this method, so it keeps whatever it held before.
                    lastSetOfPnts.Add(new xyPt(GlobalClass.TimeIntensityMass[counter][2], GlobalClass.TimeIntensityMass[counter][1]));
                   
                    counter++;
                }
                if (specDisplayType == SpectrumDisplayType.Centroid)
                {
                    CreateGenericCentroidChart(points, mySeries.Name);
                }
                lastSeries = mySeries.Name;
                scopeProgBar.Value = scopeProgBar.Maximum;
                // Legend custom item 0 is tied to the new series through Tag. chartScope_MouseDown
                // uses that Tag to hide or show the series when the legend item is clicked.
                chartScope.Legends[0].CustomItems[0].Tag = chartScope.Series[mySeries.Name];
                chartScope.Legends[0].CustomItems[0].Name = mySeries.Name;
                chartScope.Legends[0].CustomItems[0].Color = mySeries.Color;
                chartScope.Legends[0].CustomItems[0].MarkerStyle = MarkerStyle.None;
                chartScope.Legends[0].CustomItems[0].Enabled = true;

                Format_Chart_CSV();
                YMaxNorm();

                StatusUpdate("Mass calibration applied");


            }
            catch (Exception)
            {
                // A failure is only written to the console, with no message box, so the chart can
                // be left with a partly built series.
                Console.WriteLine("Problem with mass calibration");

            }
        }
        /// <summary>
        /// Converts a double into mass using the calibration coeficients
        /// </summary>
        /// <param name="dblTimePoint"></param>
        /// <returns></returns>
        private double TimetoMass(double dblTimePoint)
        {
            // The coefficients are read again from the XML on every call, so calibrating a series
            // does three node lookups under the lock for each point.
            double[] coeff = new double[3];
            XmlNode xmlnTOF;
            // The calibration document is locked while the three coefficients are read, so they
            // come from one consistent state of the shared document. A missing CalCoef node
            // causes a NullReferenceException, and text that is not a number causes a
            // FormatException.
            lock (GlobalClass.XmlCalTOFDoc)
            {
                xmlnTOF = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef1");
                coeff[0] = double.Parse(xmlnTOF.InnerText);
                xmlnTOF = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef2");
                coeff[1] = double.Parse(xmlnTOF.InnerText);
                xmlnTOF = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef3");
                coeff[2] = double.Parse(xmlnTOF.InnerText);
            }    
            
            // mass = (t/1000·a + b)² + c with a, b, c from CalCoef1 to CalCoef3. For example, with
            // a = 2, b = 1, c = 0.5 and t = 3000: 3000/1000 = 3, 3·2 + 1 = 7, 7² = 49, and 49 +
            // 0.5 gives 49.5.
            return ((dblTimePoint / 1000 * coeff[0] + coeff[1]) * (dblTimePoint / 1000 * coeff[0] + coeff[1])) + coeff[2];
        }
        /// <summary>
        /// Converts a double of Mass to Time
        /// </summary>
        /// <param name="mass"></param>
        /// <returns></returns>
        private double MasstoTime(double mass)
        {
            // t = (sqrt(m-c) - b)/a 
        double []coeff = new double[3];
            // The coefficients are read the same way as in TimetoMass and are subject to the same
            // failures.
            XmlNode xmlnTOF;
            lock (GlobalClass.XmlCalTOFDoc)
            {
                xmlnTOF = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef1");
                coeff[0] = double.Parse(xmlnTOF.InnerText);
                xmlnTOF = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef2");
                coeff[1] = double.Parse(xmlnTOF.InnerText);
                xmlnTOF = GlobalClass.XmlCalTOFDoc.SelectSingleNode("//TOFCal/CalCoef3");
                coeff[2] = double.Parse(xmlnTOF.InnerText);
            }    
            
            // This undoes TimetoMass, including its /1000 time scaling.
            // When mass is below coeff[2], Math.Sqrt returns NaN and no exception is raised.
            return (Math.Sqrt(mass - coeff[2]) - coeff[1]) / coeff[0] * 1000;
        }

        /// <summary>
        /// Adds the contents of the string to the Time, Int, and Mass List
        /// </summary>
        /// <param name="input"></param>
        private void AddtoTimeIntMassList(string input)
        {
            // The input must hold at least two comma-separated numbers, and any further fields are
            // ignored. With fewer fields the index throws. For example, "2000,0.5" with a = 2, b =
            // 1, c = 0.5 adds [2000, 0.5, 25.5].
            string[] strBreakDown = input.Split(',');
             double[] xyMass = new double[3];
             xyMass[0] = double.Parse(strBreakDown[0]);
             xyMass[1] = double.Parse(strBreakDown[1]);
             xyMass[2] = TimetoMass(Convert.ToDouble(strBreakDown[0]));
             GlobalClass.TimeIntensityMass.Add(xyMass);

        }

        /// <summary>
        /// Builds the same row layout as the string overload, taking the time from the point's X
        /// and the intensity from its first Y value.
        /// </summary>
        private void AddtoTimeIntMassList(DataPoint point)
        {
             double[] xyMass = new double[3];
             xyMass[0] = point.XValue;
             xyMass[1] = point.YValues[0];
             xyMass[2] = TimetoMass(Convert.ToDouble(point.XValue));
             GlobalClass.TimeIntensityMass.Add(xyMass);
             

        }

        private void ResetTimeIntMass()
        {
            // Clear empties the list and TrimExcess then drops its spare capacity, so a large
            // earlier spectrum does not keep its memory.
            GlobalClass.TimeIntensityMass.Clear();
            GlobalClass.TimeIntensityMass.TrimExcess();

        }
        /// <summary>
        /// Calculates the maximum progress bar value from a file
        /// </summary>
        /// <param name="filename"></param>
        protected void ProgressBarAdjuster(string filename)
        {
            // The bar's maximum becomes the file's size in bytes and its value goes back to 0. If
            // the file is missing, reading Length throws and the error ends in the message box.
            try
            {
               
                FileInfo fInfo = new FileInfo(filename);
                scopeProgBar.Maximum = (int)fInfo.Length;
                scopeProgBar.Value = 0;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : ProgressBarAdjuster()" + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }
        private void ProgressBarAdjuster(int value)
        {
            try
            {
                // Sets the maximum to a caller-given count instead of a file size, then rewinds
                // the value to 0.
                scopeProgBar.Maximum = value;
                scopeProgBar.Value = 0;

                
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : ProgressBarAdjuster()" + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                
            }
        }

        protected virtual void chartScope_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // The flag is rewritten on every move, so it records whether the left button was
                // held during the last movement before MouseUp reads it.
                if (e.Button == MouseButtons.Left) //If dragging
                {
                    mousedrag = true;
                }
                else
                {
                    mousedrag = false;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : chartScope_MouseMove()" + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        protected virtual void chartScope_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Right-button releases are left to the context menu.
                if (e.Button == MouseButtons.Right)
                {
                    return;
                }

                HitTestResult result = chartScope.HitTest(e.X, e.Y);

                // Only releases over the plot area, an axis, gridlines or a data point continue;
                // clicks on the legend, title or elsewhere end here.
                switch (result.ChartElementType)
                {
                    case ChartElementType.PlottingArea:
                    case ChartElementType.Axis:
                    case ChartElementType.Gridlines:
                    case ChartElementType.DataPoint:
                        break;
                    default:
                        return;
                }

                if (!this.mousedrag)
                {
                    if (this.Peak)
                    {
                        // In peak mode the pixel X is first stored in xAxisForStat, and the same
                        // value is then passed to scopePeakFinder.
                        this.scopePeakFinder(this.xAxisForStat = e.X);
                    }
                    else
                    {
                        // Hit-tests every pixel row of the clicked column from the top down, from
                        // 0 up to the form's height, and stops at the first data point found. The
                        // readout takes that point's index but reads the values from MasterSeries,
                        // after checking that the index is within MasterSeries. With "0.###",
                        // 123.45678 shows as "123.457".
                        for (int y = 0; y < this.Size.Height; y++)
                        {
                            HitTestResult result2 = chartScope.HitTest(e.X, y);
                            if (result2.Object is DataPoint && this.chartScope.Series[this.MasterSeries].Points.Count > result2.PointIndex)
                            {
                                statusScope.Text = "";
                                toolStripXYLabel.Text = this.chartScope.Series[this.MasterSeries].Points[result2.PointIndex].XValue.ToString("0.###") + ", " + this.chartScope.Series[this.MasterSeries].Points[result2.PointIndex].YValues[0].ToString("0.###");
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : chartScope_MouseUp()" + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        protected virtual void chartScope_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Legend toggling below is only active in peak mode.
                if (!Peak) return;

                HitTestResult result = chartScope.HitTest(e.X, e.Y);
                if (result != null && result.Object != null && result.Object is LegendItem)
                {
                    LegendItem legendItem = (LegendItem)result.Object;
                    // The series comes from the Tag that the load methods set on the legend's
                    // custom item.
                    Series series = (Series)legendItem.Tag;

                    if (series != null)
                    {
                        DataPoint point = null;
                        // Only the first annotation is considered. Its anchor point follows the
                        // series' visibility, but only when that point belongs to the series being
                        // toggled.
                        if (chartScope.Annotations.Count > 0)
                        {
                            point = chartScope.Annotations[0].AnchorDataPoint;
                        }

                        if (series.Enabled)
                        {
                            series.Enabled = false;
                            if (series.Points.Contains(point))
                            {
                                chartScope.Annotations[0].Visible = false;
                            }
                        }
                        else
                        {
                            series.Enabled = true;
                            if (series.Points.Contains(point))
                            {
                                chartScope.Annotations[0].Visible = true;
                            }
                        }
                    }
                }

                // The legend toggle above has already run for any button; a right click only skips
                // the repaint.
                if(e.Button == MouseButtons.Right)
                {
                    return;
                }
                // Forces a repaint so a toggled series or annotation shows its new state.
                chartScope.Invalidate();
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error: chartScope_MouseDown() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// Converts time to mass using the calibration cofs
        /// </summary>
        private void timeToMassToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The Series collection is searched by name, so a chart without "BufferA" stops
                // here with a hint rather than throwing on the indexer below.
                bool seriesExists = false;
                foreach (Series myseries in this.chartScope.Series)
                {
                    if (myseries.Name == "BufferA")
                    {
                        seriesExists = true;
                        break;
                    }
                }
                if (!seriesExists)
                {
                    MessageBox.Show(this, "Load a file in Buffer A", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The result goes to the main window's "TOF Mass" scope, shown or not yet shown.
                frmScope timeMass = GlobalClass.DlgMain.dlgScopeProf;
                timeMass.Show();
                // This window's open-file name is copied to the target window's file dialog.
                timeMass.openFileDialog1.FileName = openFileDialog1.FileName;

                // The target window builds its own series from BufferA's points and fills the
                // shared TimeIntensityMass list; the series in this window is left unchanged.
                timeMass.MassCalibrateCSVFile(chartScope.Series["BufferA"]);


            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : timeToMassToolStripMenuItem_Click() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }


        private void saveCalibratedCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveCalibratedCSV();
        }
        private void saveCalibratedCSV()
        {
            try
            {
                // Throwing here sends the error to the catch block, so the user sees the message
                // box rather than getting an empty file.
                if (GlobalClass.TimeIntensityMass.Count == 0)
                {
                    throw new ArgumentException("a CSV file must be loaded and calibrated");
                }
                string strStartingDir = "";
                if (GlobalClass.DataDir == null)
                {
                    // Without a DataDir, the folder is the config path cut at its first "Config",
                    // with "Data" appended; for example "root\Config\settings.xml" gives
                    // "root\Data". A path without "Config" makes IndexOf return −1, and Substring
                    // then throws.
                    int location = GlobalClass.caConfigFilePathName.IndexOf("Config");

                    strStartingDir = GlobalClass.caConfigFilePathName.Substring(0, location);
                    strStartingDir += "Data";
                }
                else
                {
                    strStartingDir = GlobalClass.DataDir;
                }
                saveFileDialog1.InitialDirectory = strStartingDir;
                // An empty name falls back to "data.csv", which then becomes
                // "data_calibrated.csv".
                if (saveFileDialog1.FileName == "")
                {
                    saveFileDialog1.FileName = "data.csv";
                }
                // The name is split into the path without its extension and the extension itself,
                // dot included. For example, "run.1.csv" turns into "run.1_calibrated.csv".
                string extension = Path.GetExtension(saveFileDialog1.FileName);
                string[] parts = { saveFileDialog1.FileName.Substring(0, saveFileDialog1.FileName.Length - extension.Length), extension };

                saveFileDialog1.FileName = string.Format("{0}_calibrated{1}", parts[0], parts[1]);

                if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                {
                    // On cancel, the name without the suffix is put back. After a successful save
                    // the dialog keeps the suffixed name, and the next call starts from that name.
                    saveFileDialog1.FileName = string.Format("{0}{1}", parts[0], parts[1]);
                    return;
                }
                if (File.Exists(saveFileDialog1.FileName)) // if __.csv exists, name it __calibrated_DateAdded.csv
                {
                    // The timestamped name is built from parts, which come from the name proposed
                    // before the dialog opened, not from the file the user picked, so an existing
                    // file is never overwritten.
                    saveFileDialog1.FileName = string.Format("{0}_calibrated_{1}{2}", parts[0],System.DateTime.Now.ToString("yyyyMMddhhmmss"), parts[1]);

                }
                using (StreamWriter output = File.CreateText(saveFileDialog1.FileName))
                {
                    for (int i = 0; i < GlobalClass.TimeIntensityMass.Count; i++)
                    {
                        // Each row holds the time with one decimal, the intensity divided by 1000
                        // with four decimals, and the mass with four decimals. For example, [2000,
                        // 500, 25.5] is written as "2000.0,0.5000,25.5000".
                        output.WriteLine(string.Format("{0:0.0},{1:0.0000},{2:0.0000}", GlobalClass.TimeIntensityMass[i][0],
                            (GlobalClass.TimeIntensityMass[i][1]) / 1000, GlobalClass.TimeIntensityMass[i][2]));

                    }

                }
                MessageBox.Show(this, "CSV file created", "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : saveCalibratedCSV() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Console.WriteLine(err.Message);
            }
        }

        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            try
            {

                // ZoomReset(0) clears every stored zoom step on both axes and returns to the full
                // view. UpdateTextMinMax runs after the reset so it sees the new view.
                chartScope.ChartAreas[0].AxisX.ScaleView.ZoomReset(0);
                chartScope.ChartAreas[0].AxisY.ScaleView.ZoomReset(0);
                UpdateTextMinMax();
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : toolStripMenuItem3_Click() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Writes the currently visible X range of the first series to a CSV file.
            ExportZoomData();
        }
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                // ZoomReset() with no argument undoes one zoom step at a time on each axis, unlike
                // the full reset in toolStripMenuItem3_Click.
                chartScope.ChartAreas[0].AxisX.ScaleView.ZoomReset();
                chartScope.ChartAreas[0].AxisY.ScaleView.ZoomReset();
                UpdateTextMinMax();
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : toolStripMenuItem1_Click() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        private void ExportZoomData()
        {
            try
            {
                //if the chartscope isn't null
                if (chartScope.ChartAreas[0] == null)
                {
                    return;
                }
                //If the chart Scope chart is less than 1 size
                if (chartScope.Series.Count == 0)
                {
                    return;
                }
                // The export window is the visible X range of the view. Points on either edge are
                // included, and only Series[0] is written, whatever other series the chart holds.
                double minAxisX = chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                double maxAxisX = chartScope.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                string strStartingDir = "";
                // The starting folder follows the same rule as in saveCalibratedCSV.
                if (GlobalClass.DataDir == null)
                {
                    int location = GlobalClass.caConfigFilePathName.IndexOf("Config");

                    strStartingDir = GlobalClass.caConfigFilePathName.Substring(0, location);
                    strStartingDir += "Data";
                }
                else
                {
                    strStartingDir = GlobalClass.DataDir;
                }
                saveFileDialog1.InitialDirectory = strStartingDir;
                if (saveFileDialog1.ShowDialog() != DialogResult.OK) { return; }
                FileInfo outputFile = new FileInfo(saveFileDialog1.FileName);
                if (outputFile.Exists)
                {
                    // Only the first two dot-separated pieces of the name are kept, so "run.csv"
                    // becomes "run_<timestamp>.csv" and "a.b.csv" becomes "a_<timestamp>.b". A
                    // name with no dot has no parts[1]; the index then throws and the error
                    // reaches the catch block.
                    string[] parts = outputFile.Name.Split('.');
                    outputFile = new FileInfo(Path.Combine(outputFile.DirectoryName, string.Format("{0}_{1}.{2}", parts[0], System.DateTime.Now.ToString("yyyyMMddhhmmss"), parts[1])));

                }
                using (StreamWriter output = outputFile.CreateText())
                {
                    foreach (DataPoint point in chartScope.Series[0].Points)
                    {
                        if (point.XValue >= minAxisX && point.XValue <= maxAxisX)
                        {
                            // X is written with the default number format, and Y is divided by
                            // 1000.
                            output.WriteLine(string.Format("{0},{1}", point.XValue, (point.YValues[0] / 1000)));
                        }
                    }
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : ExportZoomData() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private void copyToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty GlobalVar clears the clipboard instead of copying an empty string. Any
                // other value is copied as it stands.
                if (GlobalClass.GlobalVar == "")
                {
                    Clipboard.Clear();
                    return;
                }
                Clipboard.SetText(GlobalClass.GlobalVar);
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : copyToolStripMenuItem1_Click() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }


        private void recalibrateToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

      



        private void LoadandInvert(string FileBuffer)
        {
            try
            {
                // The starting folder follows the same rule as in saveCalibratedCSV.
                string strStartingDir = "";
                if (GlobalClass.DataDir == null)
                {
                    int location = GlobalClass.caConfigFilePathName.IndexOf("Config");

                    strStartingDir = GlobalClass.caConfigFilePathName.Substring(0, location);
                    strStartingDir += "Data";
                }
                else
                {
                    strStartingDir = GlobalClass.DataDir;
                }
                openFileDialog1.InitialDirectory = strStartingDir;
                if (openFileDialog1.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The buffer letter names the series; "A" gives "BufferA". An older series of that
                // name is removed first, so reloading replaces it.
                string tempSeries = "Buffer" + FileBuffer;
                if (IsSeriesExist(tempSeries))
                {
                    chartScope.Series.Remove(chartScope.Series[tempSeries]);
                }
                bool isMASS = false;
                // index selects the legend custom item: A uses item 3 in red, and B, C and D use
                // items 4, 5 and 6 in blue. Any other letter keeps red and item 3.
                int index = 3;
                Color seriesColor = Color.Red;
                switch (FileBuffer)
                {
                    case "A":
                        break;
                    case "B":
                        seriesColor = Color.Blue;
                        index = 4;
                        break;
                    case "C":
                        seriesColor = Color.Blue;
                        index = 5;
                        break;
                    case "D":
                        seriesColor = Color.Blue;
                        index = 6;
                        break;
                }

                chartScope.Series.Add(new Series(tempSeries));
                chartScope.Series[tempSeries].ChartArea = "Default";
                chartScope.Series[tempSeries].ChartType = SeriesChartType.Line;
                chartScope.Series[tempSeries].IsVisibleInLegend = false;
                chartScope.Series[tempSeries].Color = seriesColor;
                


                StatusUpdate(string.Format("Loading {0}", tempSeries));
                ProgressBarAdjuster(openFileDialog1.FileName);


                // The chart builders fill the series from the chosen file and may set isMASS
                // through the ref parameter. When it is set, the same file is also loaded into the
                // mass window below.
                if (specDisplayType == SpectrumDisplayType.Centroid) //Checks for centroid
                {
                    createCVSCentroidChart(tempSeries, ref isMASS);
                }
                else //defaults to Profile
                {
                    createCVSProfileChart(tempSeries, ref isMASS);
                }
                lastSeries = tempSeries;
                // InvertSeries returns a new Series carrying the same name, and it replaces the
                // loaded one by that name.
                chartScope.Series[tempSeries] = InvertSeries(chartScope.Series[tempSeries]);
                scopeProgBar.Value = scopeProgBar.Maximum;
                // The legend item is tied to the inverted series, not the one first loaded, so
                // legend clicks toggle what is actually drawn.
                chartScope.Legends[0].CustomItems[index].Tag = chartScope.Series[tempSeries];
                chartScope.Legends[0].CustomItems[index].Name = openFileDialog1.SafeFileName;
                chartScope.Legends[0].CustomItems[index].Color = seriesColor;
                chartScope.Legends[0].CustomItems[index].MarkerStyle = MarkerStyle.None;
                chartScope.Legends[0].CustomItems[index].Enabled = true;
                Format_Chart_CSV();
                YMaxNorm();
                StatusUpdate("CSV File Loaded");
                // The bar is first shown full and then rewound to 0, ready for the next load.
                scopeProgBar.Value = 0;
                this.Enabled = true;
                if (isMASS)
                {
                    frmScope timeMass = GlobalClass.DlgMain.dlgScopeProf;
                    timeMass.Show();
                    timeMass.Focus();
                    // All selected file names are passed on, and the resulting series is inverted
                    // and given a legend entry in the same way as in this window.
                    timeMass.LoadCSVFile(openFileDialog1.FileNames, tempSeries);
                    timeMass.chartScope.Series[tempSeries] = timeMass.InvertSeries(timeMass.chartScope.Series[tempSeries]);

                    timeMass.chartScope.Legends[0].CustomItems[index].Tag = timeMass.chartScope.Series[tempSeries];
                    timeMass.chartScope.Legends[0].CustomItems[index].Name = openFileDialog1.SafeFileName;
                    timeMass.chartScope.Legends[0].CustomItems[index].Color = seriesColor;
                    timeMass.chartScope.Legends[0].CustomItems[index].MarkerStyle = MarkerStyle.None;
                    timeMass.chartScope.Legends[0].CustomItems[index].Enabled = true;

                    timeMass.YMaxNorm();


                }
               
                    // This chained assignment makes both the export menu and its Buffer A item
                    // visible.
                    exportCSVToolStripMenuItem.Visible = bufferAToolStripMenuItem2.Visible = true;

                    // The all-files export is offered only once the chart holds more than one
                    // series.
                    if (chartScope.Series.Count > 1)
                    {
                        allFilesToolStripMenuItem.Visible = true;
                    }
                
                lastScopeLoaded = tempSeries;
                if (!btnBaseline.Enabled)
                {
                    // The controls are enabled only if the baseline button shows they are
                    // currently off.
                    EnableCtrls(true);
                }

            }
            catch (Exception err)
            {
                // Errors show the window's name and the message, and the form is enabled again so
                // it is not left disabled.
                MessageBox.Show(this.Name + " " +  err.Message);
                this.Enabled = true;
            }
            
        }
        /// <summary>
        /// Obtains the most minimum and maximum values from the records
        /// </summary>
        /// <param name="records"></param>
        private double[] GetMaxMinValues(AnalogWaveform<double>[] records)
        {
            // Returns {minimum, maximum} of the samples in the first record only; any further
            // records are ignored. For example, samples 3, −1, 5 give {−1, 5}. If records is
            // empty, the first read throws, the message box shows, and the array comes back as {0,
            // 0}.
            double[] scopeData = new double[2];
            try 
	        {
		        scopeData[0] = records[0].Samples[0].Value;
                scopeData[1] = records[0].Samples[0].Value;

                for (int z = 0; z < records[0].SampleCount; z++)
                {
                    if (records[0].Samples[z].Value <= scopeData[0])
                    {
                        scopeData[0] = records[0].Samples[z].Value;
                    }
                    if (records[0].Samples[z].Value >= scopeData[1])
                    {
                        scopeData[1] = records[0].Samples[z].Value;
                    }
                }
                return scopeData;
                
	        }            
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : GetMaxMinValues() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return scopeData;
            }
            
        }

        /// <summary>
        /// Flips the series into inverted (-1) by multiplying the values, 
        /// and calculates (y-max) - (y-min) + value
        /// </summary>
        /// <param name="mySeries"></param>
        /// <returns></returns>
        private Series InvertSeries(Series mySeries)
        {
            // Mirrors each Y value about the midpoint of the series' range as yMax + yMin − y, so
            // the range stays the same while peaks become dips. For example, with yMin 2 and yMax
            // 10, the value 10 becomes 2 and 4 becomes 8. X values are copied unchanged.
            Series tempSeries = new Series();
            try
            {
                DataPoint yMax = getYMaxDataPoint(mySeries);
                DataPoint yMin = getYMinDataPoint(mySeries);
                // The name is copied so that the caller can store the result back under the same
                // series key.
                tempSeries.Name = mySeries.Name;
                tempSeries.ChartType = SeriesChartType.Line;
                tempSeries.IsVisibleInLegend = false;
                tempSeries.Color = mySeries.Color;
                foreach (DataPoint point in mySeries.Points)
                {
                    DataPoint tempPoint = new DataPoint();
                    tempPoint.XValue = point.XValue;
                    tempPoint.YValues[0] = (point.YValues[0] * -1) + (yMax.YValues[0] + yMin.YValues[0]);

                    tempSeries.Points.Add(tempPoint);

                }
                return tempSeries;

            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error : InvertSeries() - " + err.Message + "\n" + err.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On error, the series is returned as far as it was filled, possibly empty, after
                // the message box.
                return tempSeries;
            }
            
        }

    }
}
