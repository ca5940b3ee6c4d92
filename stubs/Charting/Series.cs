// Stands in for Windows Forms charting (System.Windows.Forms.DataVisualization.Charting): series and data points.
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        internal SeriesCollection(Chart c) : base(c, "Series") { }
        public Series Add(string name) { Series s = new Series(name); Add(s); return s; }
    }

    public class Series : ChartNamedElement
    {
        /// <summary>
        /// A new series defaults to Line here. The library's Series defaults to Column.
        /// </summary>
        string area = "", legend = ""; SeriesChartType type = SeriesChartType.Line; bool enabled = true, inLegend = true;
        Color color; int borderWidth = 1; ChartDashStyle dash = ChartDashStyle.Solid;

        public Series() { Points = new DataPointCollection(this); }
        public Series(string name) : this() { Name = name; }

        /// <summary>Name of the chart area it is drawn in; empty = the first area.</summary>
        public string ChartArea { get { return area; } set { area = value ?? ""; Touch(); } }
        /// <summary>Name of the legend it is listed in; empty = the first legend.</summary>
        public string Legend { get { return legend; } set { legend = value ?? ""; Touch(); } }
        public SeriesChartType ChartType { get { return type; } set { type = value; Touch(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Touch(); } }
        public bool IsVisibleInLegend { get { return inLegend; } set { inLegend = value; Touch(); } }
        public Color Color { get { return color; } set { color = value; Touch(); } }
        public int BorderWidth { get { return borderWidth; } set { borderWidth = value; Touch(); } }
        public ChartDashStyle BorderDashStyle { get { return dash; } set { dash = value; Touch(); } }
        public DataPointCollection Points { get; }
        public SmartLabelStyle SmartLabelStyle { get; } = new SmartLabelStyle();
    }

    public class SmartLabelStyle { public bool Enabled { get; set; } = true; }

    public class DataPointCollection : ChartElementCollection<DataPoint>
    {
        internal DataPointCollection(Series s) : base(s) { }
        public int AddXY(double xValue, double yValue) { Add(new DataPoint(xValue, yValue)); return Count - 1; }
    }

    public class DataPoint : ChartElement
    {
        double x; double[] y; bool empty;

        public DataPoint() { y = new double[1]; }
        public DataPoint(double xValue, double yValue) { x = xValue; y = new[] { yValue }; }

        public double XValue { get { return x; } set { x = value; Touch(); } }
        public double[] YValues { get { return y; } set { y = value; Touch(); } }
        /// <summary>An empty point is not drawn; the line breaks there.</summary>
        public bool IsEmpty { get { return empty; } set { empty = value; Touch(); } }
        public DataPoint Clone() { return new DataPoint { x = x, y = (double[])y.Clone(), empty = empty }; }
        internal Series Series { get { return Parent as Series; } }
    }
}
