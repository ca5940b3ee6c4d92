// Stands in for Windows Forms charting (System.Windows.Forms.DataVisualization.Charting): enums, event data, hit results, printing.
using System.Drawing;
using System.Drawing.Printing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Line, FastLine }
    public enum MarkerStyle { None, Circle }
    /// <summary>
    /// The library's ChartDashStyle also has DashDot, DashDotDot and Dot between Dash and Solid, so
    /// Solid has a different number here.
    /// </summary>
    public enum ChartDashStyle { NotSet, Dash, Solid }
    public enum Docking { Top, Right, Bottom, Left }
    public enum LegendImageStyle { Rectangle, Line }
    public enum IntervalAutoMode { FixedCount, VariableCount }
    public enum DateTimeIntervalType { Auto, Number }
    public enum AxisEnabled { Auto, True, False }
    /// <summary>
    /// Here All is 1. In the library, AntiAliasingStyles is a flags enum in which All (3) combines
    /// Text (1) and Graphics (2).
    /// </summary>
    public enum AntiAliasingStyles { None, All }
    public enum ChartImageFormat { Bmp }
    public enum ChartElementType { Nothing, DataPoint, PlottingArea, Axis, Gridlines, LegendItem }
    public enum ScrollBarButtonType { ZoomReset }

    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; internal set; }
        /// <summary>The DataPoint, LegendItem, ChartArea or Axis hit, else null.</summary>
        public object Object { get; internal set; }
        public int PointIndex { get; internal set; } = -1;
        public Series Series { get; internal set; }
    }

    public class ToolTipEventArgs : EventArgs
    {
        internal ToolTipEventArgs(HitTestResult result) { HitTestResult = result; }
        public HitTestResult HitTestResult { get; }
        public string Text { get; set; } = "";
    }

    public class ViewEventArgs : EventArgs { }

    public class ScrollBarEventArgs : EventArgs
    {
        internal ScrollBarEventArgs(ScrollBarButtonType type) { ButtonType = type; }
        public ScrollBarButtonType ButtonType { get; }
    }

    /// <summary>Prints the chart as drawn (DrawToBitmap), scaled into the page margins.</summary>
    public class PrintingManager
    {
        readonly Chart chart; PrintDocument doc;
        internal PrintingManager(Chart chart) { this.chart = chart; }

        PrintDocument Document
        {
            get
            {
                if (doc == null)
                {
                    doc = new PrintDocument();
                    doc.PrintPage += (s, e) =>
                    {
                        using (Bitmap bmp = chart.Snapshot())
                        {
                            Rectangle m = e.MarginBounds;
                            float k = Math.Min((float)m.Width / bmp.Width, (float)m.Height / bmp.Height);
                            e.Graphics.DrawImage(bmp, m.X, m.Y, bmp.Width * k, bmp.Height * k);
                        }
                    };
                }
                return doc;
            }
        }

        public void PageSetup() { using (PageSetupDialog d = new PageSetupDialog { Document = Document }) d.ShowDialog(chart.FindForm()); }
        // Mono's preview leaves its own print controller on the document, which would keep later prints off the printer.
        public void PrintPreview() { PrintController pc = Document.PrintController; using (PrintPreviewDialog d = new PrintPreviewDialog { Document = Document }) d.ShowDialog(chart.FindForm()); Document.PrintController = pc; }

        public void Print(bool showPrintDialog)
        {
            if (showPrintDialog)
                using (PrintDialog d = new PrintDialog { Document = Document })
                    if (d.ShowDialog(chart.FindForm()) != DialogResult.OK) return;
            Document.Print();
        }
    }
}
