/*
 * Fits the scope chart's axes to the plotted data. Most routines scan the points of either the
 * master series (named by MasterSeries, with the first series as fallback) or all series, often
 * only those inside the current X view window. They find extreme values, write them to the axis
 * Minimum or Maximum, and re-zoom the scale view to match. Afterwards UpdateTextMinMax copies the
 * resulting bounds into MinX, MaxX, MinY and MaxY, and the peak-finding routines pass the top
 * value to UpdateMaxIntensity. AutoCreepFixMode chooses between YMaxNorm and CreepFunction from
 * the mode combo box text, and errors in the larger routines are reported in a message box rather
 * than rethrown.
 */
namespace Selnotor
{
    using System;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;

    public partial class frmScope : Form
    {
        /// <summary>
        /// Sets the Y axis maximum to the highest Y among master-series points whose X lies inside
        /// the visible X window, both ends inclusive. Only the top moves: the Y view is re-zoomed
        /// from its current minimum up to the new maximum. Example: a visible X window of 0..50
        /// holding Y values 3, 42 and 17 gives AxisY.Maximum 42, and the view spans its old bottom
        /// up to 42.
        /// </summary>
        public void YMaxNorm()
        {
            try
            {
                if (this.chartScope.ChartAreas[0] == null)
                {
                    return;
                }
                // Ends of the visible X window; points outside it are ignored even when they are
                // higher.
                double viewMinimum = this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                double viewMaximum = this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                DataPoint point = null;
                if (this.chartScope.Series.Count == 0)
                {
                    return;
                }
                Series series = null;
                // The named master series is used when it exists; otherwise the first series in
                // the collection takes its place.
                if (this.IsSeriesExist(this.MasterSeries))
                {
                    series = this.chartScope.Series[this.MasterSeries];
                }
                else
                {
                    series = this.chartScope.Series[0];
                }
                foreach (DataPoint point2 in series.Points)
                {
                    if ((point2.XValue >= viewMinimum) && (point2.XValue <= viewMaximum))
                    {
                        // Strict greater-than keeps the earliest point when several share the top
                        // Y value.
                        if ((point == null) || (point2.YValues[0] > point.YValues[0]))
                        {
                            point = point2;
                        }
                    }
                }
                // With no point in the window, because the series is empty or the window lies past
                // the data, a fixed ceiling of 10000 is used instead.
                if (point == null)
                {
                    this.chartScope.ChartAreas[0].AxisY.Maximum = 10000.0;
                    this.UpdateMaxIntensity(10000.0);
                }
                else
                {
                    this.chartScope.ChartAreas[0].AxisY.Maximum = point.YValues[0];
                    this.UpdateMaxIntensity(point.YValues[0]);
                }
                // The zoom has to follow the Maximum change so the visible Y range reaches the new
                // top; UpdateTextMinMax runs after it so it reads the zoomed view.
                this.chartScope.ChartAreas[0].AxisY.ScaleView.Zoom(this.chartScope.ChartAreas[0].AxisY.ScaleView.ViewMinimum, this.chartScope.ChartAreas[0].AxisY.Maximum);
                this.UpdateTextMinMax();
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "Error : YMaxNorm()" + exception.Message + "\n" + exception.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Fits both ends of the Y axis to the lowest and highest Y found across every series
        /// within the visible X window, then zooms the Y view to exactly that span. Example: points
        /// with Y values 5, 30 and 12 inside the window give Minimum 5 and Maximum 30.
        /// </summary>
        public void YnormFunction()
        {
            try
            {
                if (this.chartScope.ChartAreas[0] == null)
                {
                    return;
                }
                double viewMinimum = this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                double viewMaximum = this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                DataPoint point = null;
                DataPoint point2 = null;
                if (this.chartScope.Series.Count == 0)
                {
                    return;
                }
                // Unlike YMaxNorm, every series counts here, so the fitted range covers all traces
                // inside the window.
                foreach (Series series in this.chartScope.Series)
                {
                    foreach (DataPoint point3 in series.Points)
                    {
                        if ((point3.XValue >= viewMinimum) && (point3.XValue <= viewMaximum))
                        {
                            if ((point == null) || (point3.YValues[0] > point.YValues[0]))
                            {
                                point = point3;
                            }
                            if ((point2 == null) || (point3.YValues[0] < point2.YValues[0]))
                            {
                                point2 = point3;
                            }
                        }
                    }
                }
                // When no point falls in the window, the maximum defaults to 10000 and the
                // minimum, below, defaults to 0.
                if (point == null)
                {
                    this.chartScope.ChartAreas[0].AxisY.Maximum = 10000.0;
                    this.UpdateMaxIntensity(10000.0);
                }
                else
                {
                    this.chartScope.ChartAreas[0].AxisY.Maximum = point.YValues[0];
                    this.UpdateMaxIntensity(point.YValues[0]);
                }
                if (point2 == null)
                {
                    this.chartScope.ChartAreas[0].AxisY.Minimum = 0.0;
                }
                else
                {
                    this.chartScope.ChartAreas[0].AxisY.Minimum = point2.YValues[0];
                }
                // Both ends come from the axis values just set, so the view matches the new bounds
                // exactly.
                this.chartScope.ChartAreas[0].AxisY.ScaleView.Zoom(this.chartScope.ChartAreas[0].AxisY.Minimum, this.chartScope.ChartAreas[0].AxisY.Maximum);
                this.UpdateTextMinMax();
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "Error : YnormFunction()" + exception.Message + "\n" + exception.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Returns the point with the largest X among the series, or null when there are no series
        /// or any lookup throws.
        /// </summary>
        private DataPoint getXMaxDataPoint()
        {
            try
            {
                DataPoint point = null;
                foreach (Series series in this.chartScope.Series)
                {
                    // Only each series' last point is compared, so the result is the largest X
                    // only when points are stored in rising X order. An empty series makes the
                    // index throw, and the whole call then returns null.
                    if ((point == null) || (series.Points[series.Points.Count - 1].XValue > point.XValue))
                    {
                        point = series.Points[series.Points.Count - 1];
                    }
                }
                return point;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Mirror of getXMaxDataPoint: compares only each series' first point and returns the one
        /// with the smallest X.
        /// </summary>
        private DataPoint getXMinDataPoint()
        {
            try
            {
                DataPoint point = null;
                foreach (Series series in this.chartScope.Series)
                {
                    if ((point == null) || (series.Points[0].XValue < point.XValue))
                    {
                        point = series.Points[0];
                    }
                }
                return point;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Scans every point of one series and returns the first point holding the highest Y. It
        /// returns null for an empty series, and also when the scan throws, for example on a null
        /// series.
        /// </summary>
        private DataPoint getYMaxDataPoint(Series mySeries)
        {
            try
            {
                DataPoint point = null;
                foreach (DataPoint point2 in mySeries.Points)
                {
                    if ((point == null) || (point2.YValues[0] > point.YValues[0]))
                    {
                        point = point2;
                    }
                }
                return point;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same scan as getYMaxDataPoint with the comparison reversed, returning the first point
        /// holding the lowest Y.
        /// </summary>
        private DataPoint getYMinDataPoint(Series mySeries)
        {
            try
            {
                DataPoint point = null;
                foreach (DataPoint point2 in mySeries.Points)
                {
                    if ((point == null) || (point2.YValues[0] < point.YValues[0]))
                    {
                        point = point2;
                    }
                }
                return point;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the X axis bounds directly without touching the scale view. An empty or reversed
        /// range, where Xmin &gt;= Xmax, is ignored, and any exception is swallowed without a
        /// message.
        /// </summary>
        public void adjustMinMaxScope(double Xmin, double Xmax)
        {
            try
            {
                if (Xmin >= Xmax)
                {
                    return;
                }
                this.chartScope.ChartAreas[0].AxisX.Minimum = Xmin;
                this.chartScope.ChartAreas[0].AxisX.Maximum = Xmax;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fits both axes to all data in every series, ignoring the current view. It rounds the
        /// extremes to multiples of ten, zooms both views to those bounds and sets the Y grid step
        /// to a tenth of the rounded maximum. If every series is empty, the Y extreme points stay
        /// null, and the dereference below throws into the catch, which shows the message box.
        /// </summary>
        public void XYNormalize()
        {
            try
            {
                if (this.chartScope.ChartAreas[0] == null)
                {
                    return;
                }
                DataPoint point = null;
                DataPoint point2 = null;
                // Seeded with opposite extremes so that the first point always replaces them.
                double xMax = double.MinValue;
                double xMin = double.MaxValue;
                if (this.chartScope.Series.Count == 0)
                {
                    return;
                }
                Series series = null;
                for (int i = 0; i < this.chartScope.Series.Count; i++)
                {
                    series = this.chartScope.Series[i];
                    foreach (DataPoint point3 in series.Points)
                    {
                        if ((point == null) || (point3.YValues[0] > point.YValues[0]))
                        {
                            point = point3;
                        }
                        if ((point2 == null) || (point3.YValues[0] < point2.YValues[0]))
                        {
                            point2 = point3;
                        }
                        // The X extremes are kept apart from the Y extreme points, so no chart
                        // point is changed.
                        if (point3.XValue > xMax)
                        {
                            xMax = point3.XValue;
                        }
                        if (point3.XValue < xMin)
                        {
                            xMin = point3.XValue;
                        }
                    }
                }
                // Convert.ToInt32 rounds to the nearest whole number, then the integer division
                // truncates toward zero. Example: xMin 123 gives (123-5)/10*10 = 110, and xMax 127
                // gives (127+5)/10*10 = 130.
                int num2 = ((Convert.ToInt32(xMin) - 5) / 10) * 10;
                int num3 = ((Convert.ToInt32(xMax) + 5) / 10) * 10;
                // The same rounding applies to Y. Example: a Y range of 8..96 becomes (8-5)/10*10
                // = 0 and (96+5)/10*10 = 100.
                int num4 = ((Convert.ToInt32(point2.YValues[0]) - 5) / 10) * 10;
                int num5 = ((Convert.ToInt32(point.YValues[0]) + 5) / 10) * 10;
                this.chartScope.ChartAreas[0].AxisX.Minimum = num2;
                this.chartScope.ChartAreas[0].AxisX.Maximum = num3;
                this.chartScope.ChartAreas[0].AxisY.Minimum = num4;
                this.chartScope.ChartAreas[0].AxisY.Maximum = num5;
                // The format shows at most two decimals followed by " mV", so 12.345 shows as
                // "12.35 mV".
                this.lblIntensityMax.Text = string.Format("{0:0.## mV}", point.YValues[0]);
                this.chartScope.ChartAreas[0].AxisX.ScaleView.Zoom((double)num2, (double)num3);
                this.chartScope.ChartAreas[0].AxisY.ScaleView.Zoom((double)num4, (double)num5);
                // Integer division before the cast: a rounded maximum of 130 gives a grid interval
                // of 13, and a maximum below 10 gives an interval of 0.
                this.chartScope.ChartAreas[0].AxisY.MajorGrid.Interval = (double)(num5 / 10);
                this.UpdateTextMinMax();
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "Error : XYNormalize()" + exception.Message + "\n" + exception.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Fits the X axis to the full X range of the master series, or of the first series, using
        /// all its points rather than only the visible ones, and zooms the X view to match. Y is
        /// left unchanged.
        /// </summary>
        public void XNormalize()
        {
            try
            {
                if (this.chartScope.ChartAreas[0] == null)
                {
                    return;
                }
                if (this.chartScope.Series.Count == 0)
                {
                    return;
                }
                Series series = null;
                if (this.IsSeriesExist(this.MasterSeries))
                {
                    series = this.chartScope.Series[this.MasterSeries];
                }
                else
                {
                    series = this.chartScope.Series[0];
                }
                // An empty series leaves the axis as it is, and UpdateTextMinMax is not called.
                if (series.Points.Count != 0)
                {
                    double xValue = series.Points[0].XValue;
                    double num2 = series.Points[0].XValue;
                    foreach (DataPoint point in series.Points)
                    {
                        if (point.XValue > xValue)
                        {
                            xValue = point.XValue;
                        }
                        if (point.XValue < num2)
                        {
                            num2 = point.XValue;
                        }
                    }
                    this.chartScope.ChartAreas[0].AxisX.Minimum = num2;
                    this.chartScope.ChartAreas[0].AxisX.Maximum = xValue;
                    this.chartScope.ChartAreas[0].AxisX.ScaleView.Zoom(num2, xValue);
                    this.UpdateTextMinMax();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "Error : XNormalize()" + exception.Message + "\n" + exception.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Lifts the Y axis minimum to the lowest Y among master-series points inside the visible X
        /// window, or sets it to 0 when there are none. The top of the Y view stays where it was.
        /// </summary>
        public void ZeroFunction()
        {
            try
            {
                if (this.chartScope.ChartAreas[0] == null)
                {
                    return;
                }
                double viewMinimum = this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                double viewMaximum = this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                DataPoint point = null;
                if (this.chartScope.Series.Count == 0)
                {
                    return;
                }
                Series series = null;
                if (this.IsSeriesExist(this.MasterSeries))
                {
                    series = this.chartScope.Series[this.MasterSeries];
                }
                else
                {
                    series = this.chartScope.Series[0];
                }
                foreach (DataPoint point2 in series.Points)
                {
                    if ((point2.XValue >= viewMinimum) && (point2.XValue <= viewMaximum))
                    {
                        if ((point == null) || (point2.YValues[0] < point.YValues[0]))
                        {
                            point = point2;
                        }
                    }
                }
                if (point == null)
                {
                    this.chartScope.ChartAreas[0].AxisY.Minimum = 0.0;
                }
                else
                {
                    this.chartScope.ChartAreas[0].AxisY.Minimum = point.YValues[0];
                }
                // The current view maximum is reused so that only the bottom edge of the view
                // moves.
                this.chartScope.ChartAreas[0].AxisY.ScaleView.Zoom(this.chartScope.ChartAreas[0].AxisY.Minimum, this.chartScope.ChartAreas[0].AxisY.ScaleView.ViewMaximum);
                this.UpdateTextMinMax();
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "Error : ZeroFunction()" + exception.Message + "\n" + exception.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Sets the bottom of the Y axis from the whole master series, ignoring the X window. It
        /// does not use the current view.
        /// </summary>
        public void BaselineFunction()
        {
            try
            {
                if (this.chartScope.ChartAreas[0] == null)
                {
                    return;
                }
                double num = 10000.0;
                double num2 = 0.0;
                double num3 = 0.0;
                Series series = null;
                if (this.chartScope.Series.Count == 0)
                {
                    return;
                }
                if (this.IsSeriesExist(this.MasterSeries))
                {
                    series = this.chartScope.Series[this.MasterSeries];
                }
                else
                {
                    series = this.chartScope.Series[0];
                }
                if (series != null)
                {
                    // Both extremes start from the first point; an empty series makes this index
                    // throw, and the catch reports it in a message box.
                    num = num2 = series.Points[0].YValues[0];
                    foreach (DataPoint point in series.Points)
                    {
                        if (point.YValues[0] > num)
                        {
                            num = point.YValues[0];
                        }
                        if (point.YValues[0] < num2)
                        {
                            num2 = point.YValues[0];
                        }
                    }
                }
                // With a positive maximum, the bottom sits 5% of it below zero: a maximum of 200
                // gives Minimum -10, and the view runs from -10 up to its current top. Otherwise
                // the minimum becomes the lowest Y, and the view ends at the negated maximum: a
                // maximum of -20 with a lowest value of -80 gives a view of -80..20.
                if (num > 0.0)
                {
                    num3 = num * 0.05;
                    this.chartScope.ChartAreas[0].AxisY.Minimum = -num3;
                    this.chartScope.ChartAreas[0].AxisY.ScaleView.Zoom(this.chartScope.ChartAreas[0].AxisY.Minimum, this.chartScope.ChartAreas[0].AxisY.ScaleView.ViewMaximum);
                }
                else
                {
                    num3 = 0.0;
                    this.chartScope.ChartAreas[0].AxisY.Minimum = num2;
                    this.chartScope.ChartAreas[0].AxisY.ScaleView.Zoom(this.chartScope.ChartAreas[0].AxisY.Minimum, -num);
                }
                this.UpdateTextMinMax();
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "Error : BaselineFunction()" + exception.Message + "\n" + exception.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Finds the highest Y among master-series points inside the visible X window and only ever
        /// raises the Y axis maximum to it. A peak lower than the current maximum leaves the axis
        /// and view alone.
        /// </summary>
        private void CreepFunction()
        {
            try
            {
                if (this.chartScope.ChartAreas[0] == null)
                {
                    return;
                }
                double viewMinimum = this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                double viewMaximum = this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                DataPoint point = null;
                DataPoint point2 = null;
                if (this.chartScope.Series.Count == 0)
                {
                    return;
                }
                Series series = null;
                if (this.IsSeriesExist(this.MasterSeries))
                {
                    series = this.chartScope.Series[this.MasterSeries];
                }
                else
                {
                    series = this.chartScope.Series[0];
                }
                foreach (DataPoint point3 in series.Points)
                {
                    if ((point3.XValue >= viewMinimum) && (point3.XValue <= viewMaximum))
                    {
                        if ((point == null) || (point3.YValues[0] > point.YValues[0]))
                        {
                            point = point3;
                        }
                        if ((point2 == null) || (point3.YValues[0] < point2.YValues[0]))
                        {
                            point2 = point3;
                        }
                    }
                }
                // With no point in the visible X window there is no peak to follow.
                if (point == null)
                {
                    return;
                }
                // The axis and the view change only when the new peak exceeds the current maximum,
                // so the ceiling can grow but never shrinks here.
                if (this.chartScope.ChartAreas[0].AxisY.Maximum < point.YValues[0])
                {
                    this.chartScope.ChartAreas[0].AxisY.Maximum = point.YValues[0];
                    this.chartScope.ChartAreas[0].AxisY.ScaleView.Zoom(this.chartScope.ChartAreas[0].AxisY.ScaleView.ViewMinimum, this.chartScope.ChartAreas[0].AxisY.Maximum);
                    this.UpdateTextMinMax();
                }
                // Runs whether or not the axis grew, so the reported maximum follows the current
                // peak even while the axis stays put.
                this.UpdateMaxIntensity(point.YValues[0]);
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "Error: CreepFunction() -  " + exception.Message + "\n" + exception.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Chooses the Y scaling step from the mode combo box: "Auto" refits the maximum with
        /// YMaxNorm each time, "Creep" only lets it grow through CreepFunction, and any other text
        /// leaves the axes as they are.
        /// </summary>
        private void AutoCreepFixMode()
        {
            try
            {
                string text1 = this.cboScopeMode.Text;
                if (text1 != null)
                {
                    if (text1 == "Auto")
                    {
                        this.YMaxNorm();
                    }
                    else if (text1 == "Creep")
                    {
                        this.CreepFunction();
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "Error: AutoCreepFixMode() -  " + exception.Message + "\n" + exception.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Copies the chart's current bounds into MinX, MaxX, MinY and MaxY. It uses the scale-view
        /// bounds when the X view minimum is a number, and falls back to the axis Minimum and
        /// Maximum when it is NaN.
        /// </summary>
        private void UpdateTextMinMax()
        {
            try
            {
                string name = base.Name;
                if ((name != null) && (name == "TOF Time"))
                {
                    // Whether or not the form's name is "TOF Time", the choice between view bounds
                    // and axis bounds rests on this same NaN test of the X view. The Y values
                    // follow that X test too.
                    if (!double.IsNaN(this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum))
                    {
                        this.MinX = this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                        this.MaxX = this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                        this.MinY = this.chartScope.ChartAreas[0].AxisY.ScaleView.ViewMinimum;
                        this.MaxY = this.chartScope.ChartAreas[0].AxisY.ScaleView.ViewMaximum;
                    }
                    else
                    {
                        this.MinX = this.chartScope.ChartAreas[0].AxisX.Minimum;
                        this.MaxX = this.chartScope.ChartAreas[0].AxisX.Maximum;
                        this.MinY = this.chartScope.ChartAreas[0].AxisY.Minimum;
                        this.MaxY = this.chartScope.ChartAreas[0].AxisY.Maximum;
                    }
                }
                else if (!double.IsNaN(this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum))
                {
                    this.MinX = this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                    this.MaxX = this.chartScope.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                    this.MinY = this.chartScope.ChartAreas[0].AxisY.ScaleView.ViewMinimum;
                    this.MaxY = this.chartScope.ChartAreas[0].AxisY.ScaleView.ViewMaximum;
                }
                else
                {
                    this.MinX = this.chartScope.ChartAreas[0].AxisX.Minimum;
                    this.MaxX = this.chartScope.ChartAreas[0].AxisX.Maximum;
                    this.MinY = this.chartScope.ChartAreas[0].AxisY.Minimum;
                    this.MaxY = this.chartScope.ChartAreas[0].AxisY.Maximum;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "Error: UpdateTextMinMax() - " + exception.Message + "\n" + exception.StackTrace, "Selnotor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name. Callers check with it first, so that the
        /// name lookup on Series only runs for a name that is present; otherwise they fall back to
        /// the first series.
        /// </summary>
        public bool IsSeriesExist(string SeriesName)
        {
            foreach (Series series in this.chartScope.Series)
            {
                if (series.Name == SeriesName)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
