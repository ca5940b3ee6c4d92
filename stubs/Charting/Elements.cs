// Stands in for Windows Forms charting (System.Windows.Forms.DataVisualization.Charting): collections, chart areas and axes.
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public abstract class ChartElement
    {
        internal object Parent;
        internal Chart Owner { get { object o = Parent; while (o is ChartElement e) o = e.Parent; return o as Chart; } }
        internal void Touch() { Owner?.Dirty(); }
    }

    public abstract class ChartNamedElement : ChartElement
    {
        string name = "";
        public string Name { get { return name; } set { name = value ?? ""; Touch(); } }
    }

    public class ChartElementCollection<T> : Collection<T> where T : ChartElement
    {
        internal readonly object Owner;
        internal ChartElementCollection(object owner) { Owner = owner; }
        void Touch() { if (Owner is Chart c) c.Dirty(); else (Owner as ChartElement)?.Touch(); }
        internal virtual void Check(T item, int index) { if (item == null) throw new ArgumentNullException("item"); }
        protected override void InsertItem(int index, T item) { Check(item, -1); base.InsertItem(index, item); item.Parent = Owner; Touch(); }
        protected override void SetItem(int index, T item) { Check(item, index); this[index].Parent = null; base.SetItem(index, item); item.Parent = Owner; Touch(); }
        protected override void RemoveItem(int index) { this[index].Parent = null; base.RemoveItem(index); Touch(); }
        protected override void ClearItems() { foreach (T item in this) item.Parent = null; base.ClearItems(); Touch(); }
    }

    /// <summary>Elements found by index or by unique name; an unnamed element gets Prefix + number.</summary>
    public class ChartNamedElementCollection<T> : ChartElementCollection<T> where T : ChartNamedElement
    {
        readonly string prefix;
        internal ChartNamedElementCollection(object owner, string prefix) : base(owner) { this.prefix = prefix; }

        public T this[string name]
        {
            get
            {
                int i = IndexOf(name);
                if (i < 0) throw new ArgumentException("A chart element with the name '" + name + "' could not be found in the '" + GetType().Name + "'.");
                return this[i];
            }
            set { int i = IndexOf(name); if (i < 0) Add(value); else this[i] = value; }
        }

        public int IndexOf(string name) { for (int i = 0; i < Count; i++) if (this[i].Name == name) return i; return -1; }
        public T FindByName(string name) { int i = IndexOf(name); return i < 0 ? null : this[i]; }

        internal override void Check(T item, int index)
        {
            base.Check(item, index);
            if (item.Name.Length == 0) { int n = Count + 1; while (IndexOf(prefix + n) >= 0) n++; item.Name = prefix + n; }
            int j = IndexOf(item.Name);
            if (j >= 0 && j != index) throw new ArgumentException("A chart element with the name '" + item.Name + "' already exists in the '" + GetType().Name + "'.");
        }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea> { internal ChartAreaCollection(Chart c) : base(c, "ChartArea") { } }

    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
        {
            AxisX = new Axis(this, true); AxisY = new Axis(this, false);
            CursorX = new Cursor { Parent = this }; CursorY = new Cursor { Parent = this };
            Position = new ElementPosition { Parent = this };
        }
        public Axis AxisX { get; }
        public Axis AxisY { get; }
        public Cursor CursorX { get; }
        public Cursor CursorY { get; }
        public ElementPosition Position { get; }
    }

    /// <summary>Where a chart area sits: Auto fills the space left by the legends, else X/Y/Width/Height in percent of the chart.</summary>
    public class ElementPosition : ChartElement
    {
        bool auto = true; float x, y, w, h;
        public bool Auto { get { return auto; } set { auto = value; Touch(); } }
        public float X { get { return x; } set { x = value; Auto = false; } }
        public float Y { get { return y; } set { y = value; Auto = false; } }
        public float Width { get { return w; } set { w = value; Auto = false; } }
        public float Height { get { return h; } set { h = value; Auto = false; } }
    }

    public class Axis : ChartElement
    {
        internal readonly bool IsX;
        double min = double.NaN, max = double.NaN, interval; string title = ""; AxisEnabled enabled; bool round;

        internal Axis(ChartArea area, bool isX)
        {
            Parent = area; IsX = isX;
            LabelStyle = new LabelStyle { Parent = this }; MajorGrid = new Grid { Parent = this }; MajorTickMark = new TickMark { Parent = this };
            ScaleView = new AxisScaleView { Parent = this }; ScrollBar = new AxisScrollBar();
        }

        /// <summary>Lowest value of the axis; NaN lets the data decide.</summary>
        public double Minimum { get { return min; } set { min = value; Touch(); } }
        public double Maximum { get { return max; } set { max = value; Touch(); } }
        public string Title { get { return title; } set { title = value ?? ""; Touch(); } }
        public AxisEnabled Enabled { get { return enabled; } set { enabled = value; Touch(); } }
        public double Interval { get { return interval; } set { interval = value; Touch(); } }
        public IntervalAutoMode IntervalAutoMode { get; set; }
        /// <summary>
        /// IsMarginVisible, IntervalAutoMode and IsMarksNextToAxis are only stored here, and the
        /// automatic range in Limits ignores them. In the library, IsMarginVisible set to true
        /// widens the automatic range by a margin beyond the data.
        /// </summary>
        public bool IsMarginVisible { get; set; } = true;
        public bool IsMarksNextToAxis { get; set; } = true;
        public LabelStyle LabelStyle { get; }
        public Grid MajorGrid { get; }
        public TickMark MajorTickMark { get; }
        public AxisScaleView ScaleView { get; }
        public AxisScrollBar ScrollBar { get; }

        /// <summary>Automatic limits are rounded out to the interval.</summary>
        public void RoundAxisValues() { round = true; Touch(); }

        // Limits when not zoomed: the set Minimum/Maximum, else the range of the enabled series' points in this area.
        internal double Lo { get { double lo, hi; Limits(out lo, out hi); return lo; } }
        internal double Hi { get { double lo, hi; Limits(out lo, out hi); return hi; } }

        void Limits(out double lo, out double hi)
        {
            lo = min; hi = max;
            if (!double.IsNaN(lo) && !double.IsNaN(hi)) return;
            double dlo = double.NaN, dhi = double.NaN;
            Chart chart = Owner;
            if (chart != null)
                foreach (Series s in chart.Series)
                {
                    if (!s.Enabled || chart.AreaOf(s) != Parent) continue;
                    foreach (DataPoint p in s.Points)
                    {
                        if (p.IsEmpty) continue;
                        double v = IsX ? p.XValue : (p.YValues.Length > 0 ? p.YValues[0] : double.NaN);
                        if (double.IsNaN(v) || double.IsInfinity(v)) continue;
                        if (!(v >= dlo)) dlo = v;
                        if (!(v <= dhi)) dhi = v;
                    }
                }
            if (round && interval > 0) { dlo = Math.Floor(dlo / interval) * interval; dhi = Math.Ceiling(dhi / interval) * interval; }
            if (double.IsNaN(lo)) lo = dlo;
            if (double.IsNaN(hi)) hi = dhi;
        }
    }

    public class LabelStyle : ChartElement
    {
        string format = ""; bool enabled = true;
        public bool Enabled { get { return enabled; } set { enabled = value; Touch(); } }
        public string Format { get { return format; } set { format = value ?? ""; Touch(); } }
        public double Interval { get; set; }
        public double IntervalOffset { get; set; }
        public bool IsEndLabelVisible { get; set; } = true;
    }

    public class Grid : ChartElement
    {
        bool enabled = true;
        public bool Enabled { get { return enabled; } set { enabled = value; Touch(); } }
        /// <summary>0 = same as the labels.</summary>
        public double Interval { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
    }

    public class TickMark : Grid { }

    public class AxisScrollBar { public bool IsPositionedInside { get; set; } = true; }

    /// <summary>The visible part of an axis. Each Zoom is kept so ZoomReset() can step back one zoom.</summary>
    public class AxisScaleView : ChartElement
    {
        readonly System.Collections.Generic.List<double[]> history = new System.Collections.Generic.List<double[]>();
        double[] view;

        public bool Zoomable { get; set; } = true;
        /// <summary>
        /// This is internal here. In the library, IsZoomed is a public property of AxisScaleView.
        /// </summary>
        internal bool IsZoomed { get { return view != null; } }
        public double ViewMinimum { get { return view != null ? view[0] : ((Axis)Parent).Lo; } }
        public double ViewMaximum { get { return view != null ? view[1] : ((Axis)Parent).Hi; } }

        public void Zoom(double viewStart, double viewEnd)
        {
            history.Add(view);
            view = new[] { Math.Min(viewStart, viewEnd), Math.Max(viewStart, viewEnd) };
            Touch();
        }

        public void ZoomReset() { ZoomReset(1); }

        /// <summary>Undoes the last numberOfViews zooms; 0 undoes them all.</summary>
        public void ZoomReset(int numberOfViews)
        {
            if (numberOfViews <= 0 || numberOfViews >= history.Count) { history.Clear(); view = null; }
            else { view = history[history.Count - numberOfViews]; history.RemoveRange(history.Count - numberOfViews, numberOfViews); }
            Touch();
        }
    }

    /// <summary>A user cursor of a chart area: a click places it, a drag selects a range (snapped to Interval) to zoom into.</summary>
    public class Cursor : ChartElement
    {
        /// <summary>
        /// This is an internal field here. The library's Cursor exposes Position as a public
        /// property and has SetCursorPosition to move it.
        /// </summary>
        internal double Position = double.NaN;
        public double Interval { get; set; } = 1;
        public DateTimeIntervalType IntervalType { get; set; }
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
        public Color LineColor { get; set; } = Color.Red;
        internal double Snap(double v) { return Interval > 0 ? Math.Round(v / Interval) * Interval : v; }
    }
}
