/*
 * Draws the scope chart: live TOF and quadrupole spectra, their running average, a zero baseline,
 * voltage trends and peak statistics, plus screen capture of the chart. The public Plot methods
 * are called from outside the UI thread. Each one wraps its chart work in a delegate run through
 * Invoke, and sets the scan's ScopeBusy flag around the call. Live data always goes into series
 * whose names start with "RealTime", which are rebuilt for every spectrum and then fitted by
 * NormalizeYAxis. Average, Baseline and the voltage trends claim fixed CustomItems slots of the
 * first legend (1, 2 and OptBufferNumber), and ClearSeries only disables those slots, so the slot
 * indices stay valid. GetRTData feeds the Average series through GetPeakInfo and ResolutionFinder
 * to fill the GlobalClass peak fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Reflection;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Selnotor
{
    public partial class frmScope : Form
    {
        #region controlActions
        // Change of state of the peak pick toggle switch.

        private void chkPeakPick_CheckedChanged(object sender, EventArgs e)
        {
            // The Peak flag only switches how the existing series are drawn; no data is changed
            // here.
            try
            {
                if (Peak)
                {
                    // Line is the slower chart type, used while peak picking is on.
                    foreach (Series series in chartScope.Series)
                    {
                        series.ChartType = SeriesChartType.Line;
                    }
                }
                else
                {
                    // Returning to FastLine also drops every annotation, so callout labels go away
                    // together with peak-pick mode.
                    foreach (Series series in chartScope.Series)
                    {
                        series.ChartType = SeriesChartType.FastLine;
                    }
                    chartScope.Annotations.Clear();
                }
            }
            catch (Exception exe)
            {
                // Errors are shown to the user rather than rethrown, so an event handler failure
                // never ends the form.
                MessageBox.Show(this, "Error : chkPeakPick_CheckedChanged() - " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // method to clear all the series and labels
        public void ClearSeries(string seriesName)
        {
            // Removes one named series, or the whole chart for "All", and hides its labels and
            // legend entry.
            try
            {
                // If no series has the given name, oSeries stays this new, empty Series, which is
                // not in the chart.
                Series oSeries = new Series();
                // With duplicate names, the last match wins, because the loop does not stop at the
                // first one.
                foreach (Series _oSeries in chartScope.Series)
                {
                    if (_oSeries.Name == seriesName)
                    {
                        oSeries = _oSeries;
                    }
                }

                // Of all the names, only "All" has its own action; the other cases break and fall
                // through to the per-series removal below.
                switch (seriesName)
                {
                    case "RealTime":
                        break;
                    case "Average":
                        break;
                    case "Baseline":
                        break;
                    case "BufferA":
                        break;
                    case "BufferB":
                        break;
                    case "All":
                        // Clears series, legends and annotations together and rebuilds the default
                        // layout, then returns so the per-series steps are skipped.
                        this.chartScope.Series.Clear();
                        this.chartScope.Legends.Clear();
                        this.chartScope.Annotations.Clear();
                        Format_Chart_Default();
                        StatusUpdate("Files unloaded from buffers");
                        return;
                }                    

                // removing the point based annotations (labels) that belong to the selected series
                foreach (CalloutAnnotation _callout in this.chartScope.Annotations)
                {
                    // Callouts are matched to the series through their anchor point, so a label
                    // anchored to another series stays visible.
                    if (oSeries.Points.Contains(_callout.AnchorDataPoint))
                    {
                        // Labels are hidden, not removed, which leaves the annotation collection
                        // unchanged while it is being enumerated.
                        _callout.Visible = false;
                    }
                }

                //remove the series from the chart
                this.chartScope.Series.Remove(oSeries);
                
                //remove the item from the legends
                foreach (LegendItem item in this.chartScope.Legends[0].CustomItems)
                {
                    // Legend items are disabled rather than removed, so CustomItems indices 1, 2
                    // and the OptBufferNumber slots used elsewhere keep pointing at the same
                    // entries.
                    if (item.Tag == oSeries)
                    {
                        item.Enabled = false;
                    }
                }

                //if there are no elements present on the scope, add the default series
                if (this.chartScope.Series.Count < 1)
                {
                    // Restores the default chart once the last series is gone, so the scope is
                    // never left with no series.
                    Format_Chart_Default();
                }
            }
            catch (Exception exe)
            {
                MessageBox.Show(this, "Error : ClearSeries() - " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Scope_Functions_TOF
        // plot the real time data, delegate created as per msdn help for cross thread operations.
        public void PlotTOFData(string XAxisType, SpectrumTOF_MT TOFSpec)
        {
            // The early exits come before ScopeBusy is set, so a skipped call leaves the flag
            // untouched.
            if (GlobalClass.TOFScan.IsScanning == false)
                return;

            if (GlobalClass.TOFScan.TOFSpecList == null)
                return;

            // you are disposing the form and doing stuffs in between, so just exit here
            if (this.chartScope.IsDisposed)
                return;

            if (this.IsDisposed)
                return;

            // Other code can read ScopeBusy to see that a spectrum is being drawn; it is cleared
            // after the catch.
            GlobalClass.TOFScan.ScopeBusy = true;
            // Control.Invoke passes an exception thrown inside the delegate back to this thread,
            // so this catch also reports failures in the drawing code.
            try
            {
                int datapoints = TOFSpec.NumPoints;
                string seriesName = "RealTime";
                int buffernumber = 0;
                Color linecolor = Color.Red;

                MethodInvoker dataSeriesRunner = delegate
                {
                    // Loops until FindByName finds nothing, so every series named RealTime is
                    // removed; the new series below therefore starts empty.
                    Series realtimeseries = chartScope.Series.FindByName("RealTime");
                    while (realtimeseries != null)
                    {
                        chartScope.Series.Remove(realtimeseries);
                        realtimeseries = chartScope.Series.FindByName("RealTime");
                    }

                    chartScope.Series.Add(new Series("RealTime"));
                    chartScope.Series["RealTime"].ChartArea = "Default";
                    chartScope.Series["RealTime"].ChartType = SeriesChartType.FastLine;
                    chartScope.Series["RealTime"].ChartType = SeriesChartType.Line;
                    chartScope.Series["RealTime"].IsVisibleInLegend = false;
                    chartScope.Series["RealTime"].Color = Color.Red;
                    chartScope.Series["RealTime"].BorderWidth = 3;
                    // "Time" plots column 0 of each Data row as X; any other value takes the mass
                    // branch, which plots column 2.
                    if (XAxisType == "Time")
                    {
                        switch (specDisplayType)
                        {
                            case SpectrumDisplayType.Centroid:
                                List<xyPt> xyPts = new List<xyPt>();
                                // Centroid display builds (time, intensity) pairs and leaves
                                // drawing them to CreateGenericCentroidChart.
                                for (int i = 0; i < TOFSpec.NumPoints; i++)
                                {
                                    xyPts.Add(new xyPt(TOFSpec.Data[i][0], TOFSpec.Data[i][1]));
                                }
                                CreateGenericCentroidChart(xyPts, "RealTime");
                                break;
                            case SpectrumDisplayType.Profile:
                                var results = new double[TOFSpec.NumPoints];
                                // Profile display adds every sample straight to the series, in
                                // index order.
                                for (int i = 0; i < TOFSpec.NumPoints; i++)
                                {
                                    results[i] = TOFSpec.Data[i][1];
                                    chartScope.Series["RealTime"].Points.AddXY(TOFSpec.Data[i][0], TOFSpec.Data[i][1]);
                                }
                                break;
                        }
                        chartScope.ChartAreas[0].AxisX.Title = "Time (μsec)";
                        // The X range runs exactly from the first to the last sample time; with
                        // NumPoints of 0 the index NumPoints - 1 throws, and the catch reports it.
                        chartScope.ChartAreas[0].AxisX.Minimum = TOFSpec.Data[0][0];
                        chartScope.ChartAreas[0].AxisX.Maximum = TOFSpec.Data[TOFSpec.NumPoints - 1][0];

                        // Ten percent of the peak is added above and below; for example,
                        // MaxIntensity 500 and YTrimMin 20 give a Y range of -30 to 550.
                        chartScope.ChartAreas[0].AxisY.Maximum = TOFSpec.MaxIntensity + TOFSpec.MaxIntensity * 0.1;
                        chartScope.ChartAreas[0].AxisY.Minimum = TOFSpec.YTrimMin - TOFSpec.MaxIntensity * 0.1;

                        // Unless RealTime has no points, NormalizeYAxis replaces the Y limits just
                        // set with limits fitted to the plotted points.
                        NormalizeYAxis();
                        Format_Chart_Norm();
                        AutoCreepFixMode();

                        // The counter is incremented once per spectrum drawn, in this branch and
                        // in the mass branch.
                        GlobalClass.TOFScan.SPECTRUM_COUNTER++;
                    }
                    else //(XAxisType == "Mass")
                    {
                        double[] results = new double[2];
                        results[1] = TOFSpec.MaxIntensity;
                        results[0] = TOFSpec.MinIntensity;
                        switch (specDisplayType)
                        {
                            // Centroid display pairs m/z (column 2) with intensity (column 1).
                            case SpectrumDisplayType.Centroid:
                                List<xyPt> xyPts = new List<xyPt>();
                                for (int i = 0; i < TOFSpec.NumPoints; i++)
                                {
                                    xyPts.Add(new xyPt(TOFSpec.Data[i][2], TOFSpec.Data[i][1]));
                                }
                                // A spectrum holding more than one raw record is drawn as a stack
                                // of traces; otherwise only the centroid trace is drawn.
                                if(TOFSpec.TOFRawSpecs.Count > 1)
                                    CreateStackPlot(xyPts, TOFSpec);
                                else
                                    CreateGenericCentroidChart(xyPts, "RealTime");
                                break;
                            case SpectrumDisplayType.Profile:
                                for (int i = 0; i < TOFSpec.NumPoints; i++)
                                {
                                    chartScope.Series["RealTime"].Points.AddXY(TOFSpec.Data[i][2], TOFSpec.Data[i][1]);
                                }
                                break;
                        }
                        // Labels are anchored to points of the RealTime series by index, so they
                        // are added once this call's points are plotted.
                        if (GlobalClass.TOFScan.topLabels.Count > 0)
                            foreach (KeyValuePair<string, double> pair in GlobalClass.TOFScan.topLabels)
                            {
                                CalloutAnnotation _callout = new CalloutAnnotation();
                                _callout.ClipToChartArea = chartScope.ChartAreas[0].Name;
                                _callout.AnchorOffsetY = 10;
                                _callout.Text = pair.Key;
                                _callout.BackColor = Color.Transparent;
                                _callout.ForeColor = Color.Black;
                                _callout.Font = new Font("Cambria", 7f, FontStyle.Regular);
                                _callout.Alignment = ContentAlignment.TopCenter;
                                // The label's value is cast to an int and used as a point index
                                // into RealTime; for example, 12.7 selects point 12.
                                _callout.AnchorDataPoint = chartScope.Series["RealTime"].Points[(int)pair.Value];
                                chartScope.Annotations.Add(_callout);
                            }

                        chartScope.ChartAreas[0].AxisX.Title = "m/z";
                        // The "#,#" format shows Y labels as whole numbers with group separators.
                        chartScope.ChartAreas[0].AxisY.LabelStyle.Format = "#,#";

                        // When the Max flag is set, the configured YMaxAxis value sets the X
                        // maximum instead of the data.
                        if (TOFSpec.TOFParam.Max)
                        {
                            chartScope.ChartAreas[0].AxisX.Maximum = TOFSpec.TOFParam.YMaxAxis;
                        }
                        else
                        {
                            if (specDisplayType == SpectrumDisplayType.Profile)
                            {
                                chartScope.ChartAreas[0].AxisX.Maximum = TOFSpec.Data[TOFSpec.NumPoints - 1][2];
                            }
                            else
                            {
                                // Centroid display adds 10 to the right edge of the X axis; for
                                // example, a last m/z of 500 gives a maximum of 510.
                                chartScope.ChartAreas[0].AxisX.Maximum = TOFSpec.Data[TOFSpec.NumPoints - 1][2] + 10;
                            }
                        }

                        if (TOFSpec.TOFParam.Min)
                        {
                            chartScope.ChartAreas[0].AxisX.Minimum = TOFSpec.TOFParam.YMinAxis;
                        }
                        else
                        {
                            if (specDisplayType == SpectrumDisplayType.Profile)
                            {
                                chartScope.ChartAreas[0].AxisX.Minimum = TOFSpec.Data[0][2];
                            }
                            else
                            {
                                // Centroid display moves the left edge 5 below the first m/z; for
                                // example, 20 gives a minimum of 15.
                                chartScope.ChartAreas[0].AxisX.Minimum = TOFSpec.Data[0][2] - 5;
                            }
                        }
                        chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.##";
                        
                        chartScope.ChartAreas[0].AxisY.Maximum = TOFSpec.MaxIntensity + TOFSpec.MaxIntensity * 0.1;
                        chartScope.ChartAreas[0].AxisY.Minimum = TOFSpec.YTrimMin - TOFSpec.MaxIntensity * 0.1;

                        NormalizeYAxis();
                        Format_Chart_Norm();
                        AutoCreepFixMode();
                        GlobalClass.TOFScan.SPECTRUM_COUNTER++;
                    }

                    // Shows the spectrum counter, two blank lines, then the buffer name.
                    lblScanNum.Text = GlobalClass.TOFScan.SPECTRUM_COUNTER + "\n\n" + "(Buffer #1)";
                    EnableCtrls(true);

                    // Lag is checked only once the spectrum list holds more than three entries.
                    if (GlobalClass.TOFScan.TOFSpecList.Count > 3)
                    {
                        if (checkForExcessiveDelays(TOFSpec.AcqTime))
                        {
                            StatusUpdate("Selnotor is unable to keep up with acquisition");
                        }
                    }
                };

                // Invoke the Anonymous Runner
                if (!GlobalClass.TOFScan.IsScanning)
                    return;
                // Invoke blocks until the delegate has finished on the UI thread, so ScopeBusy
                // stays true for the whole redraw.
                this.Invoke(dataSeriesRunner);
            }
            catch (Exception exe)
            {
                MessageBox.Show(this, "Error: PlotTOFTimeData() -  " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
            GlobalClass.TOFScan.ScopeBusy = false;
        }

        // Fits the Y axis to the live traces ("RealTime", "RealTime1".."n") with a tenth of the
        // peak as margin; the whole axis is shown unless the scope is in Fixed mode.
        private void NormalizeYAxis()
        {
            // The seed values make min greater than max when no RealTime point exists; the test
            // below uses that to return without changing the axis.
            double min = double.MaxValue, max = double.MinValue;
            foreach (Series series in chartScope.Series)
            {
                // The prefix test matches the stacked traces "RealTime1".."n" as well as
                // "RealTime" itself.
                if (!series.Name.StartsWith("RealTime"))
                    continue;
                foreach (DataPoint point in series.Points)
                {
                    min = Math.Min(min, point.YValues[0]);
                    max = Math.Max(max, point.YValues[0]);
                }
            }
            if (min > max)
                return;
            // For example, points from -50 to 200 give a margin of 20 and an axis of -70 to 220;
            // an all-zero trace gets a margin of 1, so the axis runs from -1 to 1.
            double margin = Math.Max(Math.Abs(max), Math.Abs(min)) * 0.1;
            if (margin == 0)
                margin = 1;
            var axisY = chartScope.ChartAreas["Default"].AxisY;
            axisY.Maximum = max + margin;
            axisY.Minimum = min - margin;
            // In Fixed mode the scale view is left as the user set it; in every other mode it
            // zooms out to the newly fitted range.
            if (cboScopeMode.Text != "Fixed")
                axisY.ScaleView.Zoom(axisY.Minimum, axisY.Maximum);
            UpdateTextMinMax();
        }

        // Centroided spectrum as "RealTime"; each raw record of TOFRawSpecs as profile
        // "RealTime1".."n", every trace lifted 1.1 peak heights above the one below.
        private void CreateStackPlot(List<xyPt> xyPts, SpectrumTOF_MT TOFSpec)
        {
            CreateGenericCentroidChart(xyPts, "RealTime");
            // For example, MaxIntensity 100 gives a step of 110, so record 1 is lifted by 110 and
            // record 3 by 330.
            double step = Math.Abs(TOFSpec.MaxIntensity) * 1.1;
            int n = 1;
            for (; n <= TOFSpec.TOFRawSpecs.Count; n++)
            {
                string name = "RealTime" + n.ToString();
                Series series = chartScope.Series.FindByName(name);
                if (series == null)
                {
                    series = new Series(name);
                    series.ChartArea = "Default";
                    series.ChartType = SeriesChartType.FastLine;
                    series.IsVisibleInLegend = false;
                    // Colours cycle through buffercolor; with ten colours, record 10 uses colour
                    // 0.
                    series.Color = buffercolor[n % buffercolor.Length];
                    chartScope.Series.Add(series);
                }
                // An existing trace is reused, so its old points are cleared first.
                series.Points.Clear();
                double[] raw = TOFSpec.TOFRawSpecs[n - 1];
                // Stops at the shorter of the raw record and NumPoints, because the X values come
                // from Data.
                for (int i = 0; i < raw.Length && i < TOFSpec.NumPoints; i++)
                    series.Points.AddXY(TOFSpec.Data[i][2], raw[i] + step * n);
            }
            // traces left from a spectrum with more records
            for (Series old; (old = chartScope.Series.FindByName("RealTime" + n.ToString())) != null; n++)
                chartScope.Series.Remove(old);
        }

        /// <summary>
        /// Holds the smallest lag seen so far; it starts at TimeSpan.MaxValue, so the first call
        /// always sets it.
        /// </summary>
        private TimeSpan shortestTOFLag = TimeSpan.MaxValue;

        // True when a spectrum reaches the scope over 10 s later than the quickest one did,
        // i.e. the display has fallen behind the acquisition.
        private bool checkForExcessiveDelays(DateTime acqTime)
        {
            // Lag is the time from acquisition to now, measured on the local clock.
            TimeSpan lag = DateTime.Now - acqTime;
            if (lag < shortestTOFLag)
                shortestTOFLag = lag;
            // For example, a fastest lag of 0.5 s and a current lag of 11 s differ by 10.5 s,
            // which exceeds 10 and returns true.
            return lag - shortestTOFLag > TimeSpan.FromSeconds(10);
        }
        #endregion

        #region Scope_Functions_Quad
        /// <summary>
        /// Draws the newest quadrupole spectrum as RealTime and, when Averaging is on, adds the
        /// running average.
        /// </summary>
        public void PlotQuadReducedData()
        {
            if (GlobalClass.QuadScan.QuadSpecList == null)
                return;

            // ScopeBusy is set before the try and cleared after the catch.
            GlobalClass.QuadScan.ScopeBusy = true;
            try
            {
                Spectrum QuadSpec = new Spectrum();
                // The spectrum drawn is the last one in QuadSpecList; the new Spectrum made just
                // above is discarded.
                QuadSpec = GlobalClass.QuadScan.QuadSpecList[GlobalClass.QuadScan.QuadSpecList.Count - 1];
                int datapoints = QuadSpec.NumPoints;
                string seriesName = "RealTime";
                int buffernumber = 0;
                Color linecolor = Color.Red;

                double[] results = new double[2];
                results[1] = QuadSpec.MaxIntensity;
                results[0] = QuadSpec.MinIntensity;
                // The average is taken over the spectra of this scan: a scan restarted meanwhile
                // refills the list.
                List<Spectrum> specList = new List<Spectrum>(GlobalClass.QuadScan.QuadSpecList);

                MethodInvoker dataSeriesRunner = delegate
                {
                    const System.Windows.Forms.DataVisualization.Charting.SeriesChartType charttype = SeriesChartType.FastLine;
                    const System.Windows.Forms.DataVisualization.Charting.MarkerStyle markerstyle = MarkerStyle.None;

                    // Removes every RealTime series left over, including stacked or TOF traces of
                    // the same name, before adding a fresh one.
                    Series realtimeseries = chartScope.Series.FindByName("RealTime");
                    while (realtimeseries != null)
                    {
                        chartScope.Series.Remove(realtimeseries);
                        realtimeseries = chartScope.Series.FindByName("RealTime");
                    }

                    chartScope.Series.Add(new Series("RealTime"));
                    chartScope.Series[seriesName].ChartArea = "Default";
                    chartScope.Series[seriesName].ChartType = charttype;
                    chartScope.Series[seriesName].ChartType = SeriesChartType.FastLine;
                    chartScope.Series[seriesName].IsVisibleInLegend = false;
                    chartScope.Series[seriesName].Color = linecolor;

                    // The X axis pads the m/z range by 2 on each side; for example, a range of 1
                    // to 100 becomes -1 to 102.
                    var adjStart = QuadSpec.Data[0][2] - 2;
                    var adjEnd = QuadSpec.Data[QuadSpec.Data.Length - 1][2] + 2;

                    chartScope.ChartAreas[buffernumber].AxisX.Minimum = adjStart;
                    chartScope.ChartAreas[buffernumber].AxisX.Maximum = adjEnd;

                    // Centroid display goes through CreateGenericCentroidChart; profile display
                    // adds the raw points directly.
                    if (SpecDisplayType == SpectrumDisplayType.Centroid)
                    {
                        List<xyPt> xyPts = new List<xyPt>();
                        for (int ch = 0; ch < datapoints; ch++)
                        {
                            xyPts.Add(new xyPt(QuadSpec.Data[ch][2], QuadSpec.Data[ch][1]));
                        }
                        CreateGenericCentroidChart(xyPts, seriesName);
                    }
                    else if (SpecDisplayType == SpectrumDisplayType.Profile)
                    {
                        for (int ch = 0; ch < datapoints; ch++)
                        {
                            chartScope.Series[seriesName].Points.AddXY(QuadSpec.Data[ch][2], QuadSpec.Data[ch][1]);
                        }
                    }

                    NormalizeYAxis();
                    Format_Chart_Norm();
                    // The label shows the spectrum count; PlotAverageData may then append the
                    // averaged count to it.
                    lblScanNum.Text = String.Format("{0:0}", GlobalClass.QuadScan.SpecCount);
                    EnableCtrls(true);
                    // Runs inside the UI delegate, on the copy of the list taken before Invoke.
                    if (Averaging)
                        PlotAverageData(specList);

                    // Calibration statistics replace the label only when no QGA scan is running
                    // and the cal-fit box is checked.
                    if (GlobalClass.QGAScan == null || GlobalClass.QGAScan.IsScanning == false)
                    {
                        if (chkShowCalFit.Checked == true)
                        {
                            // The spectrum at index Start is passed as both the first and the last
                            // spectrum.
                            lblScanNum.Text = UpdateStats(GlobalClass.QuadScan.QuadSpecList[GlobalClass.QuadScan.Start], GlobalClass.QuadScan.QuadSpecList[GlobalClass.QuadScan.Start]);
                        }
                    }
                };

                // Invoke the Anonymous Runner
                this.Invoke(dataSeriesRunner);
            }

            catch (Exception exe)
            {
                MessageBox.Show(this, "Error: PlotQuadReducedData() -  " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
            // Reached after both success and a reported error, so the flag does not stay set after
            // a failure.
            GlobalClass.QuadScan.ScopeBusy = false;
        }

        // Text for lblScanNum: the scan number first (Format_Chart_Norm parses it), then the
        // peak of the newer spectrum and its m/z shift from the older one.
        private string UpdateStats(Spectrum first, Spectrum last)
        {
            // For example, ScanNum 12, Maxmz 28.013, MaxIntensity 153.27 and a first Maxmz of
            // 27.99 give "12", "(m/z 28.01", "153.3 mV" and "shift 0.02)" on separate lines.
            return string.Format("{0}\n(m/z {1:0.00}\n{2:0.0} mV\nshift {3:0.00})", last.ScanNum, last.Maxmz, last.MaxIntensity, last.Maxmz - first.Maxmz);
        }

        #endregion

        #region Scope_Functions_General
        // function to plot the average spectrum, plots the arithmetic mean of the peak intensities
        public void PlotAverageData(List<Spectrum> SpecList)
        {
            // Averages the spectra point by point into the "Average" series; every spectrum must
            // have at least as many points as the first.
            try
            {
                string seriesName = "Average";
                int buffernumber = 1; //the average is allocated an item in the legend.
                Color linecolor = Color.Blue;

                // An empty list throws here, and the catch reports it before anything is drawn.
                int datapoints = SpecList[0].NumPoints;
                double MinIntensity = SpecList[0].MinIntensity;
                double MaxIntensity = SpecList[0].MaxIntensity;

                // removing any old series
                if (IsSeriesExist(seriesName))
                {
                    // The old Average series is removed, not cleared, so its settings are rebuilt
                    // from scratch below.
                    this.chartScope.Series.Remove(this.chartScope.Series.FindByName(seriesName));
                }

                // add a new series
                this.chartScope.Series.Add(new Series(seriesName));
                this.chartScope.Series[seriesName].ChartArea = "Default";
                this.chartScope.Series[seriesName].ChartType = SeriesChartType.FastLine;
                this.chartScope.Series[seriesName].ChartType = SeriesChartType.Line;
                this.chartScope.Series[seriesName].IsVisibleInLegend = false;
                this.chartScope.Series[seriesName].Color = linecolor;
                this.chartScope.Series[seriesName].BorderWidth = 2;
                // SeriesEnable[1] keeps the user's show/hide choice for the average when the
                // series is rebuilt.
                this.chartScope.Series[seriesName].Enabled = SeriesEnable[buffernumber];

                // make the change visible in the legend
                this.chartScope.Legends[0].CustomItems[buffernumber].Tag = this.chartScope.Series[seriesName];
                this.chartScope.Legends[0].CustomItems[buffernumber].Name = seriesName;
                this.chartScope.Legends[0].CustomItems[buffernumber].Color = linecolor;
                this.chartScope.Legends[0].CustomItems[buffernumber].MarkerStyle = MarkerStyle.None;
                this.chartScope.Legends[0].CustomItems[buffernumber].Enabled = true;
                double[][] data = new double[datapoints][];
                List<xyPt> xyPts = new List<xyPt>();

                // This final setting gives profile traces width 1 and centroid traces width 2,
                // replacing the width set above.
                chartScope.Series[seriesName].BorderWidth = SpecDisplayType == SpectrumDisplayType.Profile ? 1 : 2;
                for (int i = 0; i < datapoints; i++)
                {
                    data[i] = new double[3];
                    data[i][0] = SpecList[0].Data[i][0];

                    // arithmetic mean of the peaks
                    for (int j = 0; j < SpecList.Count; j++)
                    {
                        // The sum starts from the zero that a new double array holds; for example,
                        // values 3, 6 and 9 sum to 18 and average to 6.
                        data[i][1] += SpecList[j].Data[i][1];
                    }

                    data[i][1] = data[i][1] / (double)SpecList.Count;

                    // update min and max values per spectrum
                    if (data[i][1] < MinIntensity)
                    {
                        MinIntensity = data[i][1];
                    }
                    if (data[i][1] > MaxIntensity)
                    {
                        MaxIntensity = data[i][1];
                    }

                    // The X columns are copied from the first spectrum, so all spectra are assumed
                    // to share its axis.
                    data[i][2] = SpecList[0].Data[i][2];
                    
                    // The x axis is chosen by the window: the TOF Time scope uses column 0,
                    // every other window uses column 2.
                    if (this.Name == "TOF Time")
                    {
                        if (specDisplayType == SpectrumDisplayType.Profile)
                        {
                            chartScope.Series[seriesName].Points.AddXY(data[i][0], data[i][1]);
                        }
                        else
                        {
                            xyPts.Add(new xyPt(data[i][0], data[i][1]));
                        }
                    }
                    else
                    {
                        if (specDisplayType == SpectrumDisplayType.Profile)
                        {
                            chartScope.Series[seriesName].Points.AddXY(data[i][2], data[i][1]);
                        }
                        else
                        {
                            xyPts.Add(new xyPt(data[i][2], data[i][1]));
                        }
                    }
                }
                // Centroid points are collected during the loop and drawn once it has finished.
                if (specDisplayType == SpectrumDisplayType.Centroid)
                {
                    CreateGenericCentroidChart(xyPts, seriesName);
                }

                // Appends the number of averaged spectra to the label the caller has already set,
                // so this call must follow that setting.
                lblScanNum.Text += " (" + string.Format("{0:0}", SpecList.Count) + ")";
            }
            catch (Exception exe)
            {
                MessageBox.Show(this, "Error: PlotAverageData(List<Spectrum>) -  " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
        }        

        // function to plot the baseline on the scope
        public void PlotBaseline()
        {
            try
            {
                // The baseline is drawn only when some other series is already on the chart.
                if (chartScope.Series.Count < 1) //no point in drawing a line with no other data present
                {
                    return;
                }
                string seriesName = "Baseline";
                int buffernumber = 2; //the baseline is allocated an item in the legend.
                Color linecolor = Color.Aqua;

                // The series and legend slot 2 are set up only the first time; later calls reuse
                // them.
                if (!IsSeriesExist(seriesName))//adding a new series for the baseline
                {
                    this.chartScope.Series.Add(new Series(seriesName));
                    this.chartScope.Series[seriesName].ChartArea = "Default";
                    this.chartScope.Series[seriesName].ChartType = SeriesChartType.FastLine;
                    this.chartScope.Series[seriesName].ChartType = SeriesChartType.Line;
                    this.chartScope.Series[seriesName].IsVisibleInLegend = false;
                    this.chartScope.Series[seriesName].Color = linecolor;
                    this.chartScope.Series[seriesName].BorderWidth = 1;
                    this.chartScope.Series[seriesName].BorderDashStyle = ChartDashStyle.Dash;

                    this.chartScope.Legends[0].CustomItems[buffernumber].Tag = this.chartScope.Series[seriesName];
                    this.chartScope.Legends[0].CustomItems[buffernumber].Name = seriesName;
                    this.chartScope.Legends[0].CustomItems[buffernumber].Color = linecolor;
                    this.chartScope.Legends[0].CustomItems[buffernumber].MarkerStyle = MarkerStyle.None;
                    this.chartScope.Legends[0].CustomItems[buffernumber].Enabled = true;
                }

                //add the two points required to plot the line across the length of the scope.
                chartScope.Series[seriesName].Points.AddXY(0,0);
                // The maximum is read when the call is made, so a later change of the X range does
                // not stretch the line.
                double XMax = chartScope.ChartAreas[0].AxisX.Maximum; 
                chartScope.Series[seriesName].Points.AddXY(XMax,0);
            }
            catch (Exception exe)
            {
                MessageBox.Show(this, "Error: PlotBaseline() -  " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Appends one (voltage, intensity) point to the trend series named by ID, creating the
        /// series the first time.
        /// </summary>
        public void PlotMaxData(double voltage, double Intensity, string ID)
        {
            string SeriesName;

            try
            {
                SeriesName = ID;
            
                this.Invoke(new MethodInvoker(delegate()
                {
                    if (!IsSeriesExist(SeriesName))
                    {
                        // Slots wrap after 9 back to 0; clearButton_Click sets the number to -1,
                        // so the first new series gets slot 0.
                        OptBufferNumber = OptBufferNumber + 1; //incrementing the buffer number if the buffer did not exist before
                        if (OptBufferNumber >= 10)
                            OptBufferNumber = 0;
                        // The same index selects both the colour and the legend slot, so the two
                        // always match.
                        Color linecolor = buffercolor[OptBufferNumber]; //selecting the color out of the pre-defined array

                        // add a new series from the incoming connstring
                        chartScope.Series.Add(new Series(SeriesName));
                        chartScope.Series[SeriesName].ChartArea = "Default";
                        chartScope.Series[SeriesName].ChartType = SeriesChartType.FastLine;
                        chartScope.Series[SeriesName].ChartType = SeriesChartType.Line;
                        chartScope.Series[SeriesName].IsVisibleInLegend = false;
                        chartScope.Series[SeriesName].Color = linecolor;
                        chartScope.Series[SeriesName].BorderWidth = 2;

                        chartScope.ChartAreas["Default"].AxisX.Title = "Voltage";
                        chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.#";

                        // choosing a color for the buffer and making it visible on the legend
                        chartScope.Legends[0].CustomItems[OptBufferNumber].Tag = chartScope.Series[SeriesName];
                        chartScope.Legends[0].CustomItems[OptBufferNumber].Name = SeriesName;
                        chartScope.Legends[0].CustomItems[OptBufferNumber].Color = linecolor;
                        chartScope.Legends[0].CustomItems[OptBufferNumber].MarkerStyle = MarkerStyle.None;
                        chartScope.Legends[0].CustomItems[OptBufferNumber].Enabled = true;
                    }

                    // finding out the Maximum and Minimum of arrays
                    if (voltage >= chartScope.ChartAreas["Default"].AxisX.Maximum)
                    {
                        chartScope.ChartAreas["Default"].AxisX.Maximum = voltage;
                    }
                    if (voltage <= chartScope.ChartAreas["Default"].AxisX.Minimum)
                    {
                        chartScope.ChartAreas["Default"].AxisX.Minimum = voltage;
                    }

                    //adding the new points to the series 
                    chartScope.Series[SeriesName].Points.AddXY(voltage, Intensity);

                    // normalizing the Y axis
                    YMaxNorm();
                }
            ));

            }
            catch (Exception exe)
            {
                MessageBox.Show(this, "Error: PlotMaxData() -  " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fills BufferA with 1000 synthetic points and formats the chart as for real data.
        /// </summary>
        private void PlotTest()
        {
            double[][] data = new double[1000][];
            string seriesName = "BufferA";
            int buffernumber = 0;
            Color linecolor = Color.Red;

            //remove the existing series and legends
            if (IsSeriesExist(seriesName))
            {
                this.chartScope.Series.Remove(this.chartScope.Series.FindByName(seriesName));
            }

            //adds a new series onto the chart
            chartScope.Series.Add(new Series(seriesName));
            chartScope.Series[seriesName].ChartArea = "Default";
            chartScope.Series[seriesName].ChartType = SeriesChartType.FastLine;
            chartScope.Series[seriesName].ChartType = SeriesChartType.Line;
            chartScope.Series[seriesName].IsVisibleInLegend = false;
            chartScope.Series[seriesName].Color = linecolor;

            chartScope.ChartAreas["Default"].AxisX.Title = "m/z";
            chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = "#,#.#";

            // make the change visible in the legend
            chartScope.Legends[0].CustomItems[buffernumber].Tag = chartScope.Series[seriesName];
            // The legend entry is named "RealTime" although the series it points to is BufferA.
            chartScope.Legends[0].CustomItems[buffernumber].Name = "RealTime";
            chartScope.Legends[0].CustomItems[buffernumber].Color = linecolor;
            chartScope.Legends[0].CustomItems[buffernumber].MarkerStyle = MarkerStyle.None;
            chartScope.Legends[0].CustomItems[buffernumber].Enabled = true;

            //plotting the data on to the scope
            for (int i = 0; i < 1000; i++)
            {
                data[i] = new double[3];
                data[i][0] = i;
                // i / 100 is integer division, so the Y values form steps: 0 for i = 0 to 99, 1
                // for 100 to 199, up to 9.
                data[i][1] = i / 100;
                data[i][2] = i;

                chartScope.Series[seriesName].Points.AddXY(data[i][2], data[i][1]);
            }

            Format_Chart_Norm();
            AutoCreepFixMode();
        }

        public void SomeoneModifiedQGA()
        {
            try
            {
                // A running QGA scan is stopped first, through DlgMain.
                if (GlobalClass.QGAScan != null && GlobalClass.QGAScan.IsScanning)
                {
                    DlgMain.SetQGA(false);
                }
                if (dlgScopeDisplay != null)
                {
                    // The display dialog is reinitialised only if one exists.
                    dlgScopeDisplay.InitControls();
                }
                QGAlineColors = null;
            }
            catch (Exception exe)
            {
                MessageBox.Show(this, "Error: SomeoneModifiedQGA() -  " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
        }

        // adds a point that is not drawn, to break the line of the series
        public void AddEmptyPoint(double xpoint, double ypoint, string SeriesName)
        {
            try
            {
                // The point is added and then flagged through its index, both on the UI thread, so
                // the flagged point is the one just added.
                this.Invoke(new MethodInvoker(delegate()
                {
                    chartScope.Series[SeriesName].Points.AddXY(xpoint, ypoint);
                    int pointCount = chartScope.Series[SeriesName].Points.Count;
                    chartScope.Series[SeriesName].Points[pointCount - 1].IsEmpty = true;
                }));
            }
            catch (Exception exe)
            {
                MessageBox.Show(this, "Error: AddEmptyPoint() -  " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Records the current time in ticks as NIClass.StartTimeinTicks.
            NIClass.StartTimeinTicks = DateTime.Now.Ticks;
        }

        public void setStatusTxt(string statMsg)
        {
            statusScope.Text = statMsg;
        }

        public void DoneSaving(string message)
        {
            // Updates the status bar and stops acquisition through dlgScopeAck when that dialog
            // exists.
            this.Invoke(new MethodInvoker(delegate()
            {
                statusScope.Text = message;
                if (dlgScopeAck != null)
                {
                    dlgScopeAck.StopAcquistion();
                }
            }));
        }

        public void UpdateMeter(double spectrumMean)
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                // The meter is updated only while its dialog is visible.
                if (dlgMeter.Visible)
                {
                    dlgMeter.updateMeter(spectrumMean);
                }
            }));
        }

        public virtual void UpdateDisplay()
        {
            textChangedXYMinMax();
        }

        public void ShowMessage(string message)
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                StatusUpdate(message);
            }));
        }

        public void enableOptimization()
        {
            optimizeToolStripMenuItem.Visible = true;
        }

        public void disableOptimization()
        {
            optimizeToolStripMenuItem.Visible = false;
        }

        protected void optimizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // TempScope's series are cleared before it is shown, so it opens on an empty chart.
            TempScope.chartScope.Series.Clear();
            TempScope.Show();
            TempScope.Visible = true;
        }

        protected virtual void clearButton_Click(object sender, EventArgs e)
        {
            ClearSeries("All");
            // -1 makes the next trend series from PlotMaxData take slot 0.
            OptBufferNumber = -1;
        }

        // reads the average series and stores the peak statistics
        public void GetRTData()
        {
            try
            {
                // Does nothing when there is no Average series; otherwise the peak statistics come
                // from the averaged trace.
                this.Invoke(new MethodInvoker(delegate()
                {
                    if (IsSeriesExist("Average"))
                    {
                        int pointCount = chartScope.Series["Average"].Points.Count;
                        DataPoint[] points = new DataPoint[pointCount];
                        double[,] data = new double[pointCount, 2];
                        double[] peakInfo = new double[4];
                        for (int i = 0; i < pointCount; i++)
                        {
                            // Points are cloned first, then copied into an x,y array in the form
                            // GetPeakInfo expects.
                            points[i] = chartScope.Series["Average"].Points[i].Clone();
                        }
                        for (int i = 0; i < pointCount; i++)
                        {
                            data[i, 0] = points[i].XValue;
                            data[i, 1] = points[i].YValues[0];
                        }
                        // The result order is mass, height, width, resolution, and it is stored in
                        // that order in the fields below.
                        peakInfo = GetPeakInfo(data);
                        GlobalClass.PeakHeight = peakInfo[1];
                        GlobalClass.PeakWidth = peakInfo[2];
                        GlobalClass.PeakMass = peakInfo[0];
                        GlobalClass.PeakResolution = peakInfo[3];
                    }
                }));
            }
            catch (Exception exe)
            {
                MessageBox.Show(this, "Error: GetRTData() -  " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
        }

        // returns mass, height, width and resolution of the highest peak
        public double[] GetPeakInfo(double[,] data)
        {
            double[] peakInfo = new double[4];
            int peakIndex = 0;
            for (int i = 0; i < data.GetLength(0); i++)
            {
                // Using >= means ties go to the later index; for example, Y values 1, 5, 5, 2
                // choose index 2.
                if (data[i, 1] >= data[peakIndex, 1])
                {
                    peakIndex = i;
                }
            }
            // On empty data, ResolutionFinder reads index 0, throws, shows the error and returns
            // four zeros.
            peakInfo = ResolutionFinder(data, peakIndex);
            return peakInfo;
        }

        private double[] ResolutionFinder(double[,] data, int peakindex)
        {
            // Finds the half-height crossings on each side of the peak, then works out width and
            // resolution; a failure returns whatever has been filled in so far.
            double[] peakInfo = new double[4];
            try
            {
                int index = peakindex;
                int leftIndex = 0;
                int rightIndex = data.GetLength(0) - 1;

                // first point right of the peak at or below half height
                for (; index < data.GetLength(0) - 1; index++)
                {
                    if (data[peakindex, 1] * 0.5 >= data[index, 1])
                    {
                        rightIndex = index;
                        break;
                    }
                }

                // first point left of the peak at or below half height
                index = peakindex;
                // Index 0 is never examined, so leftIndex of 0 means that no half-height point was
                // found on the left.
                for (; index > 0; index--)
                {
                    if (data[peakindex, 1] * 0.5 >= data[index, 1])
                    {
                        leftIndex = index;
                        break;
                    }
                }

                peakInfo[0] = data[peakindex, 0];
                peakInfo[1] = data[peakindex, 1];
                // When a crossing lies at either end of the data, the width is the plain X
                // distance between the two indices, with no interpolation.
                if (leftIndex == 0 || rightIndex == data.GetLength(0) - 1)
                {
                    peakInfo[2] = data[rightIndex, 0] - data[leftIndex, 0];
                    peakInfo[3] = peakInfo[0] / peakInfo[2];
                }
                else
                {
                    // For example, X 10 to 14 and Y 0, 4, 10, 4, 0 give a peak at index 2, half
                    // height 5, left index 1 and right index 3; interpolating gives crossings at
                    // 11.167 and 12.833, a width of 1.667 and a resolution of 12 / 1.667 = 7.2.
                    peakInfo[2] = Getwidth(leftIndex, rightIndex, peakindex, data);
                    peakInfo[3] = GetResolution(leftIndex, rightIndex, peakindex, data);
                }
                return peakInfo;
            }
            catch (Exception exe)
            {
                MessageBox.Show(this, "Error: ResolutionFinder() - " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                return peakInfo;
            }
        }

        /// <summary>
        /// Slope of the segment from point leftindexpos to the next point; an index past the end
        /// gives NaN through the catch.
        /// </summary>
        private double getSlope_resolution(int leftindexpos, double[,] data)
        {
            try
            {
                double y1 = data[leftindexpos, 1];
                double y2 = data[leftindexpos + 1, 1];
                double x1 = data[leftindexpos, 0];
                double x2 = data[leftindexpos + 1, 0];
                // Equal X values divide by zero and give an infinity or NaN, not an exception.
                return (y2 - y1) / (x2 - x1);
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        private double getYintercept(int leftindexpos, double[,] data)
        {
            try
            {
                double y1 = data[leftindexpos, 1];
                double x1 = data[leftindexpos, 0];
                // Intercept of that same segment, taken as y1 - slope * x1.
                return y1 - getSlope_resolution(leftindexpos, data) * x1;
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        // x value where the line through two neighbouring points reaches half the peak height
        private double GetXmid(int leftindexpos, int Topindex, double[,] data)
        {
            try
            {
                double halfHeight = data[Topindex, 1] * 0.5;
                // Solves halfHeight = slope * x + intercept for x on the segment starting at
                // leftindexpos.
                return (halfHeight - getYintercept(leftindexpos, data)) / getSlope_resolution(leftindexpos, data);
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        private double Getwidth(int leftpoint, int rightpoint, int toppoint, double[,] data)
        {
            try
            {
                // The right crossing lies on the segment from rightpoint - 1 to rightpoint, and
                // the left crossing on the segment from leftpoint to leftpoint + 1.
                return GetXmid(rightpoint - 1, toppoint, data) - GetXmid(leftpoint, toppoint, data);
            }
            catch (Exception exe)
            {
                MessageBox.Show(this, "Error: Getwidth() - " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                return double.NaN;
            }
        }

        private double GetResolution(int leftpoint, int rightpoint, int toppoint, double[,] data)
        {
            try
            {
                double peakPosition = data[toppoint, 0];
                // Resolution is the peak position divided by the full width at half maximum,
                // worked out as in ResolutionFinder.
                return peakPosition / Getwidth(leftpoint, rightpoint, toppoint, data);
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }

        // captures the chart into scopeImage, resizing the form temporarily
        public void GetScopeForPrint()
        {
            try
            {
                // Width, Height and Location act on a Normal window, so a maximized form is
                // restored first and maximized again after the capture.
                bool wasMaximized = WindowState == FormWindowState.Maximized;
                if (wasMaximized)
                {
                    WindowState = FormWindowState.Normal;
                }
                int oldWidth = this.Width;
                int oldHeight = this.Height;
                Point oldLocation = Location;
                Rectangle workingArea = System.Windows.Forms.Screen.GetWorkingArea(chartScope);
                // For example, a 1920 x 1040 working area gives a form 1267 pixels wide and 1040
                // high.
                this.Width = (int)(workingArea.Width * 0.66);
                this.Height = workingArea.Height;
                // The form is placed at the top of the screen, with the chart's width taken back
                // from the right edge of the working area.
                Location = new Point(workingArea.Right - chartScope.Width, 0);
                BringToFront();             // the capture copies the screen: no other window over the chart
                this.Refresh();
                Application.DoEvents();     // Mono: the new size and place show before the capture

                Size chartSize = chartScope.Size;
                // The bitmap matches the chart's on-screen size and is kept in scopeImage after
                // this method returns.
                scopeImage = new Bitmap(chartSize.Width, chartSize.Height, PixelFormat.Format24bppRgb);
                Graphics graphics = Graphics.FromImage(scopeImage);
                // This copies screen pixels, not a chart render, so the form is brought to the
                // front above.
                graphics.CopyFromScreen(this.PointToScreen(chartScope.Location), new Point(0, 0), chartSize);

                // The form's earlier state, size and place are restored once the pixels have been
                // copied.
                if (wasMaximized)
                {
                    WindowState = FormWindowState.Maximized;
                }
                else
                {
                    this.Width = oldWidth;
                    this.Height = oldHeight;
                    Location = oldLocation;
                }
                this.Refresh();
                graphics.Dispose();
            }
            catch (Exception exe)
            {
                MessageBox.Show(this, "Error: GetScopeForPrint() -  " + exe.Message + "\n" + exe.StackTrace, "Selnotor", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }
        }
        #endregion

        #region menuItems
        /// <summary>
        /// These handlers are empty here; they are declared virtual so a derived form can supply
        /// the behaviour.
        /// </summary>
        protected virtual void fileToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
        }

        protected virtual void trendRealTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected virtual void trendReviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected virtual void spectralReviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected virtual void saveToPdfToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
