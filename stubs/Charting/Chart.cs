// Stands in for Windows Forms charting (System.Windows.Forms.DataVisualization.Charting): the Chart control, its mouse handling and hit testing.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public partial class Chart : Control, ISupportInitialize
    {
        readonly Timer repaint = new Timer { Interval = 50 };
        volatile bool dirty;
        AntiAliasingStyles antiAliasing = AntiAliasingStyles.All;
        ToolTip tip; string tipText = "";
        AreaLayout selArea; Point selStart, selEnd;

        public Chart()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection(this);
            Legends = new LegendCollection(this);
            Annotations = new AnnotationCollection(this);
            Printing = new PrintingManager(this);
            repaint.Tick += (s, e) => { if (dirty) { dirty = false; Invalidate(); } };
        }

        public ChartAreaCollection ChartAreas { get; }
        public SeriesCollection Series { get; }
        public LegendCollection Legends { get; }
        public AnnotationCollection Annotations { get; }
        public PrintingManager Printing { get; }
        public AntiAliasingStyles AntiAliasing { get { return antiAliasing; } set { antiAliasing = value; Dirty(); } }

        public event EventHandler<ToolTipEventArgs> GetToolTipText;
        public event EventHandler<ViewEventArgs> AxisViewChanged;
        public event EventHandler<ScrollBarEventArgs> AxisScrollBarClicked;

        public void BeginInit() { }
        public void EndInit() { Dirty(); }

        // Any change of the chart's content: the layout is redone and a repaint follows on the next timer tick.
        internal void Dirty() { layout = null; dirty = true; }

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); repaint.Start(); }
        protected override void OnHandleDestroyed(EventArgs e) { repaint.Stop(); base.OnHandleDestroyed(e); }
        protected override void OnResize(EventArgs e) { layout = null; base.OnResize(e); }
        protected override void OnFontChanged(EventArgs e) { layout = null; base.OnFontChanged(e); }
        protected override void Dispose(bool disposing) { if (disposing) { repaint.Dispose(); tip?.Dispose(); } base.Dispose(disposing); }

        protected override void OnPaint(PaintEventArgs e)
        {
            layout = null;
            Render(e.Graphics);
            base.OnPaint(e);
        }

        public void SaveImage(Stream imageStream, ChartImageFormat format)
        {
            // Always writes a BMP and ignores format, whereas the library's SaveImage encodes in
            // the requested ChartImageFormat, such as Png or Jpeg.
            using (Bitmap bmp = Snapshot()) bmp.Save(imageStream, ImageFormat.Bmp);
        }

        internal Bitmap Snapshot()
        {
            Bitmap bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
            return bmp;
        }

        /// <summary>The element under pixel (x, y), by the same layout the drawing uses.</summary>
        public HitTestResult HitTest(int x, int y)
        {
            // Reports only these: legend items, data points within 4 pixels of a point or of the
            // line between two points, the plotting area, and the bands left of and below it as
            // axes. The library also reports element types such as gridlines, axis labels, titles
            // and annotations.
            ChartLayout lay = GetLayout();
            foreach (LegendBox b in lay.Legend)
                if (b.Box.Contains(x, y)) return new HitTestResult { ChartElementType = ChartElementType.LegendItem, Object = b.Item };
            const double tol = 4;
            for (int k = lay.Areas.Count - 1; k >= 0; k--)
            {
                AreaLayout r = lay.Areas[k];
                if (r.Reset.Contains(x, y)) return new HitTestResult();
                RectangleF near = r.Plot; near.Inflate((float)tol, (float)tol);
                if (!near.Contains(x, y)) continue;
                Series bestS = null; int bestI = -1; double best = tol;
                foreach (Series s in SeriesOf(r.Area))
                {
                    double px0 = 0, py0 = 0; bool have = false;
                    for (int i = 0; i < s.Points.Count; i++)
                    {
                        DataPoint p = s.Points[i];
                        double px, py;
                        if (!r.Map(p, out px, out py)) { have = false; continue; }
                        double d = Math.Abs(px - x) <= best ? Math.Sqrt((px - x) * (px - x) + (py - y) * (py - y)) : double.MaxValue;
                        if (d <= best) { best = d; bestS = s; bestI = i; }
                        if (have && !(Math.Max(px0, px) < x - best || Math.Min(px0, px) > x + best))
                        {
                            double ds = SegmentDistance(x, y, px0, py0, px, py);
                            if (ds <= best)
                            {
                                best = ds; bestS = s;
                                bool first = (px0 - x) * (px0 - x) + (py0 - y) * (py0 - y) < (px - x) * (px - x) + (py - y) * (py - y);
                                bestI = first ? i - 1 : i;
                            }
                        }
                        px0 = px; py0 = py; have = true;
                    }
                }
                if (bestS != null)
                    return new HitTestResult { ChartElementType = ChartElementType.DataPoint, Object = bestS.Points[bestI], PointIndex = bestI, Series = bestS };
                if (r.Plot.Contains(x, y)) return new HitTestResult { ChartElementType = ChartElementType.PlottingArea, Object = r.Area };
            }
            foreach (AreaLayout r in lay.Areas)
            {
                if (!r.Box.Contains(x, y)) continue;
                if (x < r.Plot.Left && y >= r.Plot.Top && y <= r.Plot.Bottom) return new HitTestResult { ChartElementType = ChartElementType.Axis, Object = r.Area.AxisY };
                if (y > r.Plot.Bottom && x >= r.Plot.Left && x <= r.Plot.Right) return new HitTestResult { ChartElementType = ChartElementType.Axis, Object = r.Area.AxisX };
            }
            return new HitTestResult();
        }

        static double SegmentDistance(double x, double y, double x0, double y0, double x1, double y1)
        {
            double dx = x1 - x0, dy = y1 - y0, len = dx * dx + dy * dy;
            double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - x0) * dx + (y - y0) * dy) / len));
            double ex = x0 + t * dx - x, ey = y0 + t * dy - y;
            return Math.Sqrt(ex * ex + ey * ey);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                foreach (AreaLayout r in GetLayout().Areas)
                {
                    // The reset button is this stub's own small box at the area's lower-left
                    // corner, whereas the library puts its zoom-reset button on the axis scroll
                    // bar.
                    if (r.Reset.Contains(e.Location)) { ResetClicked(r.Area); break; }
                    if (!r.Plot.Contains(e.Location)) continue;
                    ChartArea a = r.Area;
                    if (a.CursorX.IsUserEnabled) a.CursorX.Position = a.CursorX.Snap(r.ValueX(e.X));
                    if (a.CursorY.IsUserEnabled) a.CursorY.Position = a.CursorY.Snap(r.ValueY(e.Y));
                    if (a.CursorX.IsUserSelectionEnabled || a.CursorY.IsUserSelectionEnabled) { selArea = r; selStart = selEnd = e.Location; }
                    Invalidate();
                    break;
                }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (selArea != null) { selEnd = Clamp(e.Location, selArea.Plot); Invalidate(); }
            if (GetToolTipText != null)
            {
                ToolTipEventArgs t = new ToolTipEventArgs(HitTest(e.X, e.Y));
                GetToolTipText(this, t);
                string text = t.Text ?? "";
                if (text != tipText)
                {
                    tipText = text;
                    if (tip == null) tip = new ToolTip();
                    if (text.Length > 0) tip.Show(text, this, e.X + 12, e.Y + 18); else tip.Hide(this);
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (tipText.Length > 0) { tipText = ""; tip.Hide(this); }
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (selArea != null && e.Button == MouseButtons.Left)
            {
                AreaLayout r = selArea; selArea = null;
                selEnd = Clamp(e.Location, r.Plot);
                ChartArea a = r.Area;
                if (a.CursorX.IsUserSelectionEnabled && a.AxisX.ScaleView.Zoomable && Math.Abs(selEnd.X - selStart.X) > 3)
                    UserZoom(a.AxisX, a.CursorX, r.ValueX(selStart.X), r.ValueX(selEnd.X));
                if (a.CursorY.IsUserSelectionEnabled && a.AxisY.ScaleView.Zoomable && Math.Abs(selEnd.Y - selStart.Y) > 3)
                    UserZoom(a.AxisY, a.CursorY, r.ValueY(selStart.Y), r.ValueY(selEnd.Y));
                Invalidate();
            }
            base.OnMouseUp(e);
        }

        static Point Clamp(Point p, Rectangle r)
        {
            return new Point(Math.Max(r.Left, Math.Min(r.Right, p.X)), Math.Max(r.Top, Math.Min(r.Bottom, p.Y)));
        }

        void UserZoom(Axis axis, Cursor cursor, double v0, double v1)
        {
            double lo = cursor.Snap(Math.Min(v0, v1)), hi = cursor.Snap(Math.Max(v0, v1));
            if (!(hi > lo)) return;
            axis.ScaleView.Zoom(lo, hi);
            // The event args here carry no data, whereas the library's ViewEventArgs name the
            // axis, the chart area and the new view position and size.
            AxisViewChanged?.Invoke(this, new ViewEventArgs());
        }

        // The reset-zoom button of a zoomed area: raises AxisScrollBarClicked for each zoomed axis, or undoes one zoom if nobody handles it.
        void ResetClicked(ChartArea a)
        {
            foreach (Axis axis in new[] { a.AxisX, a.AxisY })
            {
                if (!axis.ScaleView.IsZoomed) continue;
                // These args carry only the button type, and any attached handler stops the
                // built-in reset by its presence alone. In the library, the args also name the
                // axis and chart area, and the reset is skipped only when a handler sets
                // IsHandled.
                if (AxisScrollBarClicked != null) AxisScrollBarClicked(this, new ScrollBarEventArgs(ScrollBarButtonType.ZoomReset));
                else axis.ScaleView.ZoomReset();
            }
            Invalidate();
        }

        internal ChartArea AreaOf(Series s)
        {
            ChartArea a = ChartAreas.FindByName(s.ChartArea);
            return a ?? (s.ChartArea.Length == 0 && ChartAreas.Count > 0 ? ChartAreas[0] : null);
        }

        System.Collections.Generic.IEnumerable<Series> SeriesOf(ChartArea a)
        {
            foreach (Series s in Series) if (s.Enabled && AreaOf(s) == a) yield return s;
        }
    }
}
