/*
 * Plots analog input readings as one line per device, with X in seconds and Y in the configured
 * scale units, on a chart form that reuses the frmScope base with its scope-only buttons hidden.
 * The Load handler sets the first axis ranges from the ScaleLow and ScaleHigh values in the tune
 * XML. Each call to UpdateAnalogInChart then adds one point, creating the line on a device's first
 * reading and widening the axes when a point falls outside them. Three dictionaries keyed by
 * device id, plus a shared latest X, hold per-line state; StopDrawingReadback drops one device's
 * state and the clear button drops it all.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace Selnotor
{
    public class frmAnalogIns : Selnotor.frmScope
    {
        private System.ComponentModel.IContainer components = null;

        public frmAnalogIns()
        {
            try
            {
                // The designer setup must run first, because the rest of the constructor changes
                // controls it creates.
                InitializeComponent();

                this.Text = "Analog In Readbacks";
                fileToolStripMenuItem.Visible = false;
                buttonMeter.Visible = false;
                buttonAcquire.Visible = false;
                EnableCtrls(true);
                clearButton.Visible = true;
                buttonDisplay.Visible = false;

                // Readings are drawn as received, without rescaling.
                ScalingFactor = 1;
            }
            catch (Exception x)
            {
                MessageBox.Show(this, "frmAnalogIns() Error: " + x.Message + "\n\n" + x.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void frmAnalogIns_Load(object sender, EventArgs e)
        {
            // Set some axi settings
            this.chartScope.ChartAreas["Default"].AxisX.Title = "Seconds";
            this.chartScope.ChartAreas["Default"].AxisY.Title = "Values";
            this.chartScope.ChartAreas["Default"].AxisX.Minimum = 0;
            this.chartScope.ChartAreas["Default"].AxisX.Maximum = 10;
            // Set default min and maximum for Y axis
            setYAxises();
        }
        /// <summary>
        /// Sets the Y range to the lowest ScaleLow and highest ScaleHigh over every AnalogIn
        /// element, so that every input fits at the start; for example, inputs scaled -10..10 and
        /// 0..5 give a Y range of -10 to 10.
        /// </summary>
        private void setYAxises()
        {
            try
            {
                int  _Min = int.MaxValue, _Max = int.MinValue;
                String _Xpath = "//SelnotorElement/IOType/AnalogIn";
                XmlNodeList nodes = GlobalClass.XmlWrkTuneDoc.SelectNodes(_Xpath);
                int _TmpMin, _TmpMax;
                foreach (XmlNode node in nodes)
                {
                    // A missing ScaleLow or ScaleHigh node, or text that is not an integer, throws
                    // here and ends up in the error box below.
                    _TmpMin = Convert.ToInt32(node.SelectSingleNode("./ScaleLow").InnerText);
                    if (_Min > _TmpMin)
                    {
                        _Min = _TmpMin;
                    }

                    _TmpMax = Convert.ToInt32(node.SelectSingleNode("./ScaleHigh").InnerText);
                    if (_Max < _TmpMax)
                    {
                        _Max = _TmpMax;
                    }
                }

                chartScope.ChartAreas["Default"].AxisY.Minimum = _Min;
                chartScope.ChartAreas["Default"].AxisY.Maximum = _Max;
            }
            catch (Exception x)
            {
                MessageBox.Show(this, "setYAxises() Error: " + x.Message + "\n\n" + x.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        // Key is device-id, value is last x value
        private Dictionary<int, double> linesLastX = new Dictionary<int, double>();
        /// <summary>
        /// Only removed or cleared by the code shown here; nothing shown adds to it.
        /// </summary>
        private Dictionary<int, Color> lineColors = new Dictionary<int, Color>();
        /// <summary>
        /// Device id to the series name, which is the element's Alias and is used to find the
        /// series on later readings.
        /// </summary>
        private Dictionary<int, string> lineNames = new Dictionary<int, string>();
        /// <summary>
        /// Largest X reached by any line, so a newly added line starts level with the furthest one
        /// instead of at zero.
        /// </summary>
        private double lastXForAll = 0;
        /// <summary>
        /// Each line advances its own X by its interval; a new line starts at the latest X of any
        /// line.
        /// </summary>
        public void UpdateAnalogInChart(int id, double millisecs, double value)
        {
            try
            {
                double lastX;
                // A device's first reading is drawn at the shared latest X without adding its
                // interval; only later readings advance by millisecs.
                if (!linesLastX.TryGetValue(id, out lastX))
                {
                    linesLastX.Add(id, lastX = this.lastXForAll);
                    // The device id must match an ElementID in the tune XML; if no Alias node is
                    // found, the lookup below throws and the error box is shown.
                    String _XPath = "//SelnotorElement[ElementID=\"" + id.ToString() + "\"]/Alias";
                    String _SeriesName = GlobalClass.XmlWrkTuneDoc.SelectSingleNode(_XPath).InnerText;
                    lineNames.Add(id, _SeriesName);
                    // Create series for new line
                    if (chartScope.Series.FindByName(_SeriesName) == null)
                    {
                        chartScope.Series.Add(new Series(_SeriesName));
                        chartScope.Series[_SeriesName].ChartArea = "Default";
                        chartScope.Series[_SeriesName].ChartType = SeriesChartType.Line;
                        chartScope.Series[_SeriesName].IsVisibleInLegend = true;
                    }
                }
                else
                {
                    // For example, a line at 2.0 s and millisecs of 500 give x = 2.5 s.
                    lastX += millisecs / 1000;            // convert millisecs to seconds
                    // Replaces the stored X with the advanced one.
                    linesLastX.Remove(id);
                    linesLastX.Add(id, lastX);
                    this.lastXForAll = Math.Max(this.lastXForAll, lastX);
                }
                String _SeriesName2;
                lineNames.TryGetValue(id, out _SeriesName2);
                // The series name comes from lineNames, which was filled either in this call or on
                // the device's first reading.
                chartScope.Series[_SeriesName2].Points.AddXY(lastX, value);

                // Verify that we don't need to change the scales due to this added value
                if (value < chartScope.ChartAreas["Default"].AxisY.Minimum)
                    chartScope.ChartAreas["Default"].AxisY.Minimum = value - 1;
                if (value > chartScope.ChartAreas["Default"].AxisY.Maximum)
                    chartScope.ChartAreas["Default"].AxisY.Maximum = value + 1;
                // The X range grows by one step per call, so it can fall behind if points advance
                // faster than two intervals at a time; for example, with a maximum of 10 s, x = 10
                // and 500 ms, the maximum becomes 11 s.
                if (chartScope.ChartAreas["Default"].AxisX.Maximum <= lastX)
                    chartScope.ChartAreas["Default"].AxisX.Maximum += (millisecs / 1000) * 2;      // extend by two update intervals, saving some updates and improving chart performance
            }
            catch (Exception x)
            {
                MessageBox.Show(this, "UpdateAnalogInChart() Error: " + x.Message + "\n\n" + x.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Forgets a device's X and name but leaves its series and points on the chart; if the
        /// device reports again, it starts at the shared latest X and FindByName reuses the
        /// existing series.
        /// </summary>
        public void StopDrawingReadback(int id)
        {
            try
            {
                linesLastX.Remove(id);
                lineNames.Remove(id);
                lineColors.Remove(id);
            }
            catch (Exception x)
            {
                MessageBox.Show(this, "StopDrawingReadback() Error: " + x.Message + "\n\n" + x.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #region Overridden Inherited Classes
        protected override void clearButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Also resets the shared X so new lines start at zero; the axis ranges keep their
                // current values.
                linesLastX.Clear();
                lineNames.Clear();
                lineColors.Clear();
                chartScope.Series.Clear();
                lastXForAll = 0;
            }
            catch (Exception x)
            {
                MessageBox.Show(this, "clearButton_Click() Error: " + x.Message + "\n\n" + x.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        protected override void buttonDisplay_Click(object sender, EventArgs e)
        {
            // Do nothing, no fft in analog ins chart
        }
        #endregion

        /// <summary>
        /// Cancelling the close and hiding instead keeps this instance and its plotted series for
        /// the next time the form is shown.
        /// </summary>
        private void frmAnalogIns_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Visible = false;
            e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the bottom-docked legend with ten disabled custom items, sets the base form's
        /// range properties and wires the Load and FormClosing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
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
            ((System.ComponentModel.ISupportInitialize)(this.chartScope)).BeginInit();
            this.SuspendLayout();
            // 
            // chartScope
            // 
            this.chartScope.AntiAliasing = System.Windows.Forms.DataVisualization.Charting.AntiAliasingStyles.None;
            legendItem1.Color = System.Drawing.Color.LightBlue;
            legendItem1.Enabled = false;
            legendItem1.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem1.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem1.Name = "Line Style Item 0";
            legendItem1.ShadowOffset = 1;
            legendItem2.Color = System.Drawing.Color.LightBlue;
            legendItem2.Enabled = false;
            legendItem2.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem2.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem2.Name = "Line Style Item 1";
            legendItem2.ShadowOffset = 1;
            legendItem3.Color = System.Drawing.Color.LightBlue;
            legendItem3.Enabled = false;
            legendItem3.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem3.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem3.Name = "Line Style Item 2";
            legendItem3.ShadowOffset = 1;
            legendItem4.Color = System.Drawing.Color.LightBlue;
            legendItem4.Enabled = false;
            legendItem4.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem4.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem4.Name = "Line Style Item 3";
            legendItem4.ShadowOffset = 1;
            legendItem5.Color = System.Drawing.Color.LightBlue;
            legendItem5.Enabled = false;
            legendItem5.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem5.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem5.Name = "Line Style Item 4";
            legendItem5.ShadowOffset = 1;
            legendItem6.Color = System.Drawing.Color.LightBlue;
            legendItem6.Enabled = false;
            legendItem6.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem6.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem6.Name = "Line Style Item 5";
            legendItem6.ShadowOffset = 1;
            legendItem7.Color = System.Drawing.Color.LightBlue;
            legendItem7.Enabled = false;
            legendItem7.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem7.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem7.Name = "Line Style Item 6";
            legendItem7.ShadowOffset = 1;
            legendItem8.Color = System.Drawing.Color.LightBlue;
            legendItem8.Enabled = false;
            legendItem8.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem8.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem8.Name = "Line Style Item 7";
            legendItem8.ShadowOffset = 1;
            legendItem9.Color = System.Drawing.Color.LightBlue;
            legendItem9.Enabled = false;
            legendItem9.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem9.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            legendItem9.Name = "Line Style Item 8";
            legendItem9.ShadowOffset = 1;
            legendItem10.Color = System.Drawing.Color.LightBlue;
            legendItem10.Enabled = false;
            legendItem10.ImageStyle = System.Windows.Forms.DataVisualization.Charting.LegendImageStyle.Line;
            legendItem10.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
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
            legend1.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Bottom;
            legend1.Name = "scopeLegend";
            this.chartScope.Legends.Add(legend1);
            // 
            // frmAnalogIns
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(747, 396);
            this.MaxX = 50D;
            this.MaxY = 11000D;
            this.MinX = -1D;
            this.MinY = -11000D;
            this.Name = "frmAnalogIns";
            this.Load += new System.EventHandler(this.frmAnalogIns_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAnalogIns_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.chartScope)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
