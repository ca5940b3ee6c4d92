/*
 * Shows one trend-review scan as a chart on a scope form whose meter and acquire buttons are
 * hidden. DisplaySpectrum rebuilds the single "Review" series from a jagged array. It plots either
 * the third column against mass or the first column's cumulative time gaps against microseconds,
 * then sets the axis ranges and caches its arguments. UpdateDisplay replays those cached
 * arguments, so a change to the display options redraws the same scan. The owning trend-review
 * form is kept so this form and the display-options dialog can ask it whether a time axis exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.ComponentModel;
namespace Selnotor
{
    public class frmTrendSpectrum : frmScope
    {
        /// <summary>
        /// The fields from here through lastMaxIntensity cache the arguments of the last successful
        /// DisplaySpectrum call so UpdateDisplay can redraw without the caller. lastStartMass and
        /// lastEndMass hold startX and endX even when the time axis was shown.
        /// </summary>
        private double[][] lastSpecData = null;
        private int lastScanNum = 0;
        private double lastStartMass = 0.0;
        private double lastEndMass = 0.0;
        private double lastMinIntensity = 0.0;
        private double lastMaxIntensity = 0.0;
        private frmTrendReview dlgParent = null;
        private frmTrendDisplay dlgTrendDisplay;
        private IContainer components;
        /// <summary>
        /// Single series name, reused as MasterSeries and removed and re-added on every redraw.
        /// </summary>
        private string seriesName = "Review";
        public frmTrendSpectrum(frmTrendReview dlgParentIn)
        {
            this.InitializeComponent();
            // A scaling factor of 1.0 plots intensities as given until it is changed elsewhere.
            this.buttonMeter.Visible = false;
            this.buttonAcquire.Visible = false;
            this.EnableCtrls(true);
            this.ScalingFactor = 1.0;
            this.dlgParent = dlgParentIn;
        }
        public bool HasTimeAxis()
        {
            return this.dlgParent.HasTimeAxis();
        }
        /// <summary>
        /// Converts the time difference between two consecutive samples into a running X position.
        /// The samples' times are in ns, so multiplying by 0.001 yields microseconds; with a
        /// 10,000 ns gap, 10 is added to lastX.
        /// </summary>
        private double calcXAxisForTime(long lstTime, long curTime, double lastX)
        {
            try
            {
                TimeSpan current = new TimeSpan(curTime);
                TimeSpan last = new TimeSpan(lstTime);
                TimeSpan gap = current.Subtract(last);
                // gap.Ticks equals curTime minus lstTime, because TimeSpan only wraps the raw
                // values. An overflowing subtraction throws OverflowException, which is caught
                // below.
                return gap.Ticks * 0.001 + lastX;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: calcXAxisForTime() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // The caller uses -1.0 as this sample's X, so the next sample's offset is added
                // onto -1.
                return -1.0;
            }
        }
        public override void UpdateDisplay()
        {
            // Uses the current XAxisDisplay rather than the cached one, so switching axis type
            // redraws the cached scan in the new mode. Before any scan is shown, lastSpecData is
            // null and only the axes are set.
            DisplaySpectrum(this.lastSpecData, this.lastScanNum, this.lastStartMass, this.lastEndMass, this.lastMinIntensity, this.lastMaxIntensity, base.XAxisDisplay);
        }
        public void DisplaySpectrum(double[][] specData, int scanNum, double startX, double endX, double minIntensity, double maxIntensity, frmScope.XAxis xAxisIn)
        {
            try
            {
                base.XAxisDisplay = xAxisIn;
                double timeMax = 0.0;
                List<frmScope.xyPt> plotData = new List<frmScope.xyPt>();
                this.Text = "Trend Review Spectrum " + scanNum.ToString();
                // Removing the old series first keeps points from the previous scan from being
                // appended to the new one.
                if (base.IsSeriesExist(this.seriesName))
                {
                    base.chartScope.Series.Remove(base.chartScope.Series[this.seriesName]);
                }
                base.MasterSeries = this.seriesName;
                Color color = Color.Red;
                color = Color.Blue;
                base.chartScope.Series.Add(new Series(this.seriesName));
                base.chartScope.Series[this.seriesName].ChartArea = "Default";
                base.chartScope.Series[this.seriesName].ChartType = SeriesChartType.Line;
                base.chartScope.Series[this.seriesName].IsVisibleInLegend = false;
                base.chartScope.Series[this.seriesName].Color = color;
                base.chartScope.ChartAreas["Default"].AxisX.Title = ((base.XAxisDisplay == frmScope.XAxis.Mass) ? "Mass" : "Microseconds");
                base.StatusUpdate(string.Format("Loading {0}", this.seriesName));
                // Profile draws a thin line; centroid output uses width 2.
                base.chartScope.Series[this.seriesName].BorderWidth = ((base.SpecDisplayType == frmScope.SpectrumDisplayType.Profile) ? 1 : 2);
                if (specData != null)
                {
                    if (base.XAxisDisplay == frmScope.XAxis.Mass)
                    {
                        for (int index = 0; index < specData.Length; ++index)
                        {
                            double[] point = specData[index];
                            // In mass mode, profile points go straight into the series while
                            // centroid points are collected in plotData for
                            // CreateGenericCentroidChart.
                            if (base.SpecDisplayType == frmScope.SpectrumDisplayType.Profile)
                            {
                                base.chartScope.Series[this.seriesName].Points.AddXY(point[2], point[1] * base.ScalingFactor);
                            }
                            else
                            {
                                plotData.Add(new frmScope.xyPt(point[2], point[1] * base.ScalingFactor));
                            }
                            // The status tick and chart invalidation run once per point here, but
                            // not in the time branch.
                            this.updateStatus_Tick();
                            base.chartScope.Invalidate();
                        }
                    }
                    else if (base.XAxisDisplay == frmScope.XAxis.Time)
                    {
                        // time stays 0.0 when specData holds a single sample, so the X axis
                        // maximum becomes 0.
                        double time = 0.0;
                        // Index 0 must exist in time mode; an empty array throws and is reported
                        // by the catch below.
                        base.chartScope.Series[this.seriesName].Points.AddXY(0.0, specData[0][1] * base.ScalingFactor);
                        plotData.Add(new frmScope.xyPt(0.0, specData[0][1] * base.ScalingFactor));
                        for (int scanIdx = 1; scanIdx < specData.Count<double[]>(); ++scanIdx)
                        {
                            // Each X is the previous sample's X plus the scaled time gap. With
                            // times 0, 10000 and 25000 the points land at X 0, 10 and 25, and
                            // timeMax ends at 25.
                            time = this.calcXAxisForTime((long)specData[scanIdx - 1][0], (long)specData[scanIdx][0], plotData.Count != 0 ? plotData[scanIdx - 1].X : 0.0);
                            if (base.SpecDisplayType == frmScope.SpectrumDisplayType.Profile)
                            {
                                base.chartScope.Series[this.seriesName].Points.AddXY(time, specData[scanIdx][1] * base.ScalingFactor);
                            }
                            plotData.Add(new frmScope.xyPt(time, specData[scanIdx][1] * base.ScalingFactor));
                        }
                        // The last cumulative X becomes the axis maximum, so the time axis spans
                        // exactly from 0 to the final sample.
                        timeMax = time;
                    }
                    if (base.SpecDisplayType == frmScope.SpectrumDisplayType.Centroid)
                    {
                        this.CreateGenericCentroidChart(plotData, this.seriesName);
                    }
                }
                // The progress bar is shown full while the axes are applied, then reset to 0 once
                // loading is reported.
                base.scopeProgBar.Value = base.scopeProgBar.Maximum;
                base.chartScope.ChartAreas["Default"].AxisX.Title = ((base.XAxisDisplay == frmScope.XAxis.Mass) ? "Mass" : "Microseconds");
                base.chartScope.ChartAreas["Default"].AxisY.Title = "Intensity";
                // Mass labels use digit grouping with one decimal; time labels are whole
                // microseconds.
                base.chartScope.ChartAreas["Default"].AxisX.LabelStyle.Format = ((base.XAxisDisplay == frmScope.XAxis.Mass) ? "#,#.#" : "#");
                // Mass mode bounds the axis with the caller's startX and endX, while time mode
                // always starts at 0.
                base.chartScope.ChartAreas["Default"].AxisX.Minimum = ((base.XAxisDisplay == frmScope.XAxis.Mass) ? startX : 0.0);
                base.chartScope.ChartAreas["Default"].AxisX.Maximum = ((base.XAxisDisplay == frmScope.XAxis.Mass) ? endX : timeMax);
                base.chartScope.ChartAreas["Default"].AxisY.Minimum = minIntensity;
                base.chartScope.ChartAreas["Default"].AxisY.Maximum = maxIntensity;
                this.UpdateMaxIntensity(maxIntensity);
                base.StatusUpdate("Spectrum Loaded");
                base.scopeProgBar.Value = 0;
                this.Enabled = true;
                // The cache is written only after every step above succeeds, so after an exception
                // UpdateDisplay still redraws the previous scan.
                this.lastSpecData = specData;
                this.lastScanNum = scanNum;
                this.lastStartMass = startX;
                this.lastEndMass = endX;
                this.lastMinIntensity = minIntensity;
                this.lastMaxIntensity = maxIntensity;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: DisplaySpectrum() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        protected override void buttonDisplay_Click(object sender, EventArgs e)
        {
            try
            {
                // The options dialog is created on the first click and reused afterwards; later
                // clicks only refresh its time controls from the parent.
                if (this.dlgTrendDisplay == null)
                {
                    this.dlgTrendDisplay = new frmTrendDisplay(this, this.dlgParent.HasTimeAxis());
                }
                else
                {
                    this.dlgTrendDisplay.ToggleTofTimeCtrls(this.dlgParent.HasTimeAxis());
                }
                // A form that is already visible cannot be shown modally, since ShowDialog would
                // throw InvalidOperationException.
                if (this.dlgTrendDisplay.Visible)
                    return;
                this.dlgTrendDisplay.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: buttonDisplay_Click() - " + ex.Message + "\n" + ex.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on managed disposal, before the base form
            // cleans up.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Adds a bottom-docked legend with ten disabled custom line items, then sets the client
        /// size and the MinX, MaxX, MinY and MaxY bounds. The chart edits sit between BeginInit and
        /// EndInit, with layout suspended until all of them are done.
        /// </summary>
        private void InitializeComponent()
        {
            Legend legend = new Legend();
            LegendItem legendItem1 = new LegendItem();
            LegendItem legendItem2 = new LegendItem();
            LegendItem legendItem3 = new LegendItem();
            LegendItem legendItem4 = new LegendItem();
            LegendItem legendItem5 = new LegendItem();
            LegendItem legendItem6 = new LegendItem();
            LegendItem legendItem7 = new LegendItem();
            LegendItem legendItem8 = new LegendItem();
            LegendItem legendItem9 = new LegendItem();
            LegendItem legendItem10 = new LegendItem();
            this.chartScope.BeginInit();
            this.SuspendLayout();
            this.chartScope.AntiAliasing = AntiAliasingStyles.None;
            legendItem1.Color = Color.LightBlue;
            legendItem1.Enabled = false;
            legendItem1.ImageStyle = LegendImageStyle.Line;
            legendItem1.MarkerStyle = MarkerStyle.Circle;
            legendItem1.Name = "Line Style Item 0";
            legendItem1.ShadowOffset = 1;
            legendItem2.Color = Color.LightBlue;
            legendItem2.Enabled = false;
            legendItem2.ImageStyle = LegendImageStyle.Line;
            legendItem2.MarkerStyle = MarkerStyle.Circle;
            legendItem2.Name = "Line Style Item 1";
            legendItem2.ShadowOffset = 1;
            legendItem3.Color = Color.LightBlue;
            legendItem3.Enabled = false;
            legendItem3.ImageStyle = LegendImageStyle.Line;
            legendItem3.MarkerStyle = MarkerStyle.Circle;
            legendItem3.Name = "Line Style Item 2";
            legendItem3.ShadowOffset = 1;
            legendItem4.Color = Color.LightBlue;
            legendItem4.Enabled = false;
            legendItem4.ImageStyle = LegendImageStyle.Line;
            legendItem4.MarkerStyle = MarkerStyle.Circle;
            legendItem4.Name = "Line Style Item 3";
            legendItem4.ShadowOffset = 1;
            legendItem5.Color = Color.LightBlue;
            legendItem5.Enabled = false;
            legendItem5.ImageStyle = LegendImageStyle.Line;
            legendItem5.MarkerStyle = MarkerStyle.Circle;
            legendItem5.Name = "Line Style Item 4";
            legendItem5.ShadowOffset = 1;
            legendItem6.Color = Color.LightBlue;
            legendItem6.Enabled = false;
            legendItem6.ImageStyle = LegendImageStyle.Line;
            legendItem6.MarkerStyle = MarkerStyle.Circle;
            legendItem6.Name = "Line Style Item 5";
            legendItem6.ShadowOffset = 1;
            legendItem7.Color = Color.LightBlue;
            legendItem7.Enabled = false;
            legendItem7.ImageStyle = LegendImageStyle.Line;
            legendItem7.MarkerStyle = MarkerStyle.Circle;
            legendItem7.Name = "Line Style Item 6";
            legendItem7.ShadowOffset = 1;
            legendItem8.Color = Color.LightBlue;
            legendItem8.Enabled = false;
            legendItem8.ImageStyle = LegendImageStyle.Line;
            legendItem8.MarkerStyle = MarkerStyle.Circle;
            legendItem8.Name = "Line Style Item 7";
            legendItem8.ShadowOffset = 1;
            legendItem9.Color = Color.LightBlue;
            legendItem9.Enabled = false;
            legendItem9.ImageStyle = LegendImageStyle.Line;
            legendItem9.MarkerStyle = MarkerStyle.Circle;
            legendItem9.Name = "Line Style Item 8";
            legendItem9.ShadowOffset = 1;
            legendItem10.Color = Color.LightBlue;
            legendItem10.Enabled = false;
            legendItem10.ImageStyle = LegendImageStyle.Line;
            legendItem10.MarkerStyle = MarkerStyle.Circle;
            legendItem10.Name = "Line Style Item 9";
            legendItem10.ShadowOffset = 1;
            legend.CustomItems.Add(legendItem1);
            legend.CustomItems.Add(legendItem2);
            legend.CustomItems.Add(legendItem3);
            legend.CustomItems.Add(legendItem4);
            legend.CustomItems.Add(legendItem5);
            legend.CustomItems.Add(legendItem6);
            legend.CustomItems.Add(legendItem7);
            legend.CustomItems.Add(legendItem8);
            legend.CustomItems.Add(legendItem9);
            legend.CustomItems.Add(legendItem10);
            legend.Docking = Docking.Bottom;
            legend.Name = "scopeLegend";
            this.chartScope.Legends.Add(legend);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.ClientSize = new Size(747, 396);
            this.MaxX = 50.0;
            this.MaxY = 11000.0;
            this.MinX = -1.0;
            this.MinY = -11000.0;
            this.Name = "frmTrendSpectrum";
            this.chartScope.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
