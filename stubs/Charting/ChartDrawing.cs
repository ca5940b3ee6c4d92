// Stands in for Windows Forms charting (System.Windows.Forms.DataVisualization.Charting): layout and plain drawing of the Chart.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    class LegendBox { public LegendItem Item; public Rectangle Box; }

    class ChartLayout { public List<LegendBox> Legend = new List<LegendBox>(); public List<AreaLayout> Areas = new List<AreaLayout>(); }

    /// <summary>Where an area, its plot and its labels go, and the value range shown: the one mapping for drawing and hit testing.</summary>
    class AreaLayout
    {
        public ChartArea Area; public Rectangle Box, Plot, Reset;
        public double X0, X1, Y0, Y1;
        public List<double> XTicks, YTicks, XGrid, YGrid; public string[] XLabels, YLabels;

        public double PixelX(double v) { return Plot.Left + (v - X0) / (X1 - X0) * Plot.Width; }
        public double PixelY(double v) { return Plot.Bottom - (v - Y0) / (Y1 - Y0) * Plot.Height; }
        public double ValueX(int px) { return X0 + (px - Plot.Left) * (X1 - X0) / Plot.Width; }
        public double ValueY(int py) { return Y0 + (Plot.Bottom - py) * (Y1 - Y0) / Plot.Height; }

        public bool Map(DataPoint p, out double px, out double py)
        {
            px = py = 0;
            if (p.IsEmpty || p.YValues.Length == 0) return false;
            px = PixelX(p.XValue); py = PixelY(p.YValues[0]);
            return !double.IsNaN(px + py) && !double.IsInfinity(px + py);
        }
    }

    public partial class Chart
    {
        static readonly Graphics measure = Graphics.FromImage(new Bitmap(1, 1));
        /// <summary>
        /// These are the stub's own colors for series with no color set, not the library's default
        /// palette.
        /// </summary>
        static readonly Color[] palette = { Color.SteelBlue, Color.OrangeRed, Color.ForestGreen, Color.Goldenrod, Color.MediumPurple, Color.Teal, Color.Crimson, Color.SaddleBrown };
        ChartLayout layout;

        Color SeriesColor(Series s) { return s.Color.IsEmpty ? palette[Math.Max(0, Series.IndexOf(s)) % palette.Length] : s.Color; }

        // The layout of the last paint, or a new one after any change.
        ChartLayout GetLayout()
        {
            ChartLayout lay = layout;
            if (lay != null) return lay;
            lay = new ChartLayout();
            Rectangle rest = new Rectangle(2, 2, Math.Max(1, Width - 4), Math.Max(1, Height - 4));
            int lh = Font.Height + 4;
            foreach (Legend lg in Legends)
            {
                if (!lg.Enabled) continue;
                // Series entries always get a line symbol, whatever their chart type, whereas the
                // library draws the legend symbol to match the series' chart type, such as a box
                // for columns.
                List<LegendItem> items = lg.CustomItems.Count > 0 ? lg.CustomItems.Where(i => i.Enabled).ToList()
                    : Series.Where(s => s.Enabled && s.IsVisibleInLegend && (s.Legend == lg.Name || (s.Legend.Length == 0 && Legends.IndexOf(lg) == 0)))
                            .Select(s => new LegendItem { Name = s.Name, Color = SeriesColor(s), ImageStyle = LegendImageStyle.Line }).ToList();
                if (items.Count == 0) continue;
                int[] w = items.Select(i => (int)measure.MeasureString(i.Name, Font).Width + 34).ToArray();
                if (lg.Docking == Docking.Top || lg.Docking == Docking.Bottom)
                {
                    List<List<int>> rows = new List<List<int>> { new List<int>() };
                    int x = 0;
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (x > 0 && x + w[i] > rest.Width) { rows.Add(new List<int>()); x = 0; }
                        rows[rows.Count - 1].Add(i); x += w[i];
                    }
                    int h = rows.Count * lh + 4, top = lg.Docking == Docking.Top ? rest.Top : rest.Bottom - h;
                    for (int r = 0; r < rows.Count; r++)
                    {
                        int left = rest.Left + (rest.Width - rows[r].Sum(i => w[i])) / 2;
                        foreach (int i in rows[r]) { lay.Legend.Add(new LegendBox { Item = items[i], Box = new Rectangle(left, top + 2 + r * lh, w[i], lh) }); left += w[i]; }
                    }
                    rest = new Rectangle(rest.X, lg.Docking == Docking.Top ? rest.Y + h : rest.Y, rest.Width, Math.Max(1, rest.Height - h));
                }
                else
                {
                    int bw = Math.Min(w.Max(), rest.Width / 3), left = lg.Docking == Docking.Right ? rest.Right - bw : rest.Left;
                    for (int i = 0; i < items.Count; i++) lay.Legend.Add(new LegendBox { Item = items[i], Box = new Rectangle(left, rest.Top + 4 + i * lh, bw, lh) });
                    rest = new Rectangle(lg.Docking == Docking.Right ? rest.X : rest.X + bw, rest.Y, Math.Max(1, rest.Width - bw), rest.Height);
                }
            }
            List<ChartArea> autos = ChartAreas.Where(a => a.Position.Auto).ToList();
            foreach (ChartArea a in ChartAreas)
            {
                Rectangle box;
                if (a.Position.Auto)
                {
                    int h = rest.Height / autos.Count;
                    box = new Rectangle(rest.X, rest.Y + autos.IndexOf(a) * h, rest.Width, h);
                }
                else box = new Rectangle((int)(Width * a.Position.X / 100), (int)(Height * a.Position.Y / 100), (int)(Width * a.Position.Width / 100), (int)(Height * a.Position.Height / 100));
                lay.Areas.Add(LayoutArea(a, box));
            }
            return layout = lay;
        }

        AreaLayout LayoutArea(ChartArea a, Rectangle box)
        {
            AreaLayout r = new AreaLayout { Area = a, Box = box };
            Range(a.AxisX, out r.X0, out r.X1);
            Range(a.AxisY, out r.Y0, out r.Y1);
            int fh = Font.Height;
            bool xOn = a.AxisX.Enabled != AxisEnabled.False, yOn = a.AxisY.Enabled != AxisEnabled.False;
            int top = fh / 2 + 4, bottom = 8 + (xOn && a.AxisX.LabelStyle.Enabled ? fh + 2 : 0) + (xOn && a.AxisX.Title.Length > 0 ? fh + 2 : 0);
            int plotH = Math.Max(1, box.Height - top - bottom);
            r.YTicks = Ticks(LabelInterval(a.AxisY), a.AxisY.LabelStyle.IntervalOffset, r.Y0, r.Y1, plotH, 2 * fh + 8);
            r.YLabels = yOn && a.AxisY.LabelStyle.Enabled ? r.YTicks.Select(v => Label(a.AxisY, v)).ToArray() : new string[0];
            int lw = r.YLabels.Length == 0 ? 0 : (int)r.YLabels.Max(s => measure.MeasureString(s, Font).Width) + 2;
            int left = 8 + lw + (yOn && a.AxisY.Title.Length > 0 ? fh + 4 : 0);
            r.Plot = new Rectangle(box.X + left, box.Y + top, Math.Max(1, box.Width - left - 24), plotH);
            double xiv = LabelInterval(a.AxisX);
            for (int spacing = 70, pass = 0; pass < 3; pass++)
            {
                r.XTicks = Ticks(xiv, a.AxisX.LabelStyle.IntervalOffset, r.X0, r.X1, r.Plot.Width, spacing);
                r.XLabels = xOn && a.AxisX.LabelStyle.Enabled ? r.XTicks.Select(v => Label(a.AxisX, v)).ToArray() : new string[0];
                int widest = r.XLabels.Length == 0 ? 0 : (int)r.XLabels.Max(s => measure.MeasureString(s, Font).Width) + 8;
                if (r.XTicks.Count < 2 || r.Plot.Width / (double)r.XTicks.Count >= widest) break;
                spacing = widest + 10; xiv = 0;
            }
            r.XGrid = a.AxisX.MajorGrid.Interval > 0 ? Ticks(a.AxisX.MajorGrid.Interval, 0, r.X0, r.X1, r.Plot.Width, 70) : r.XTicks;
            r.YGrid = a.AxisY.MajorGrid.Interval > 0 ? Ticks(a.AxisY.MajorGrid.Interval, 0, r.Y0, r.Y1, plotH, 2 * fh + 8) : r.YTicks;
            // No scroll bar is drawn and no room is kept for one while an axis is zoomed, whereas
            // the library shows a scroll bar along a zoomed axis by default.
            r.Reset = a.AxisX.ScaleView.IsZoomed || a.AxisY.ScaleView.IsZoomed ? new Rectangle(box.X + 2, box.Bottom - 16, 14, 14) : Rectangle.Empty;
            return r;
        }

        static double LabelInterval(Axis axis) { return axis.LabelStyle.Interval > 0 ? axis.LabelStyle.Interval : axis.Interval; }

        // The shown range of an axis; with no data or limits at all, 0..1.
        static void Range(Axis axis, out double lo, out double hi)
        {
            lo = axis.ScaleView.ViewMinimum; hi = axis.ScaleView.ViewMaximum;
            if (double.IsInfinity(lo)) lo = double.NaN;
            if (double.IsInfinity(hi)) hi = double.NaN;
            if (double.IsNaN(lo) && double.IsNaN(hi)) { lo = 0; hi = 1; }
            else if (double.IsNaN(lo)) lo = hi - 1;
            else if (double.IsNaN(hi)) hi = lo + 1;
            if (lo > hi) { double t = lo; lo = hi; hi = t; }
            if (lo == hi) { double d = lo == 0 ? 1 : Math.Abs(lo) * 0.1; lo -= d; hi += d; }
        }

        // Values lo..hi at multiples of the interval (plus offset); an unset or too fine interval is replaced by a round one about spacing pixels apart.
        static List<double> Ticks(double iv, double offset, double lo, double hi, int pixels, int spacing)
        {
            if (!(iv > 0) || (hi - lo) / iv > pixels / 8.0)
            {
                double raw = (hi - lo) * spacing / Math.Max(1, pixels), p = Math.Pow(10, Math.Floor(Math.Log10(raw))), m = raw / p;
                iv = (m <= 1 ? 1 : m <= 2 ? 2 : m <= 5 ? 5 : 10) * p;
            }
            if (double.IsNaN(offset)) offset = 0;
            List<double> list = new List<double>();
            for (double k = Math.Ceiling((lo - offset) / iv - 1e-9); list.Count < 500; k++)
            {
                double v = k * iv + offset;
                if (v > hi + iv * 1e-9) break;
                list.Add(Math.Abs(v) < iv * 1e-9 ? 0 : v);
            }
            return list;
        }

        static string Label(Axis axis, double v)
        {
            v = Math.Round(v, 10);
            try { return axis.LabelStyle.Format.Length > 0 ? v.ToString(axis.LabelStyle.Format) : v.ToString(); }
            catch (FormatException) { return v.ToString(); }
        }

        void Render(Graphics g)
        {
            g.Clear(BackColor);
            // Only None turns smoothing off, and the text rendering hint is never changed. In the
            // library, the Text and Graphics flags switch smoothing of text and of shapes
            // separately.
            g.SmoothingMode = AntiAliasing == AntiAliasingStyles.None ? SmoothingMode.None : SmoothingMode.AntiAlias;
            ChartLayout lay = GetLayout();
            foreach (AreaLayout r in lay.Areas) DrawArea(g, r);
            DrawAnnotations(g, lay);
            using (Brush text = new SolidBrush(ForeColor))
                foreach (LegendBox b in lay.Legend)
                {
                    LegendItem it = b.Item;
                    Color c = it.Color.IsEmpty ? Color.Gray : it.Color;
                    int cy = b.Box.Top + b.Box.Height / 2;
                    if (it.ImageStyle == LegendImageStyle.Line)
                        using (Pen p = new Pen(c, 3)) g.DrawLine(p, b.Box.Left + 4, cy, b.Box.Left + 26, cy);
                    else
                        using (Brush br = new SolidBrush(c)) { g.FillRectangle(br, b.Box.Left + 6, cy - 5, 18, 10); g.DrawRectangle(Pens.Black, b.Box.Left + 6, cy - 5, 18, 10); }
                    if (it.MarkerStyle == MarkerStyle.Circle)
                        using (Brush br = new SolidBrush(c)) g.FillEllipse(br, b.Box.Left + 11, cy - 4, 8, 8);
                    g.DrawString(it.Name, Font, text, b.Box.Left + 30, cy - Font.Height / 2);
                }
        }

        void DrawArea(Graphics g, AreaLayout r)
        {
            ChartArea a = r.Area; Rectangle P = r.Plot; int fh = Font.Height;
            // Grid lines are always light gray here, whatever color is set on the grid, whereas
            // the library draws them in MajorGrid.LineColor, black by default.
            using (Pen grid = new Pen(Color.LightGray))
            {
                if (a.AxisX.MajorGrid.Enabled) foreach (double v in r.XGrid) { float x = (float)r.PixelX(v); g.DrawLine(grid, x, P.Top, x, P.Bottom); }
                if (a.AxisY.MajorGrid.Enabled) foreach (double v in r.YGrid) { float y = (float)r.PixelY(v); g.DrawLine(grid, P.Left, y, P.Right, y); }
            }
            g.SetClip(P);
            foreach (Series s in SeriesOf(a)) DrawSeries(g, r, s);
            if (a.CursorX.IsUserEnabled && !double.IsNaN(a.CursorX.Position))
                using (Pen p = new Pen(a.CursorX.LineColor)) { float x = (float)r.PixelX(a.CursorX.Position); g.DrawLine(p, x, P.Top, x, P.Bottom); }
            if (a.CursorY.IsUserEnabled && !double.IsNaN(a.CursorY.Position))
                using (Pen p = new Pen(a.CursorY.LineColor)) { float y = (float)r.PixelY(a.CursorY.Position); g.DrawLine(p, P.Left, y, P.Right, y); }
            if (selArea != null && selArea.Area == a)
            {
                int x0 = a.CursorX.IsUserSelectionEnabled ? Math.Min(selStart.X, selEnd.X) : P.Left, x1 = a.CursorX.IsUserSelectionEnabled ? Math.Max(selStart.X, selEnd.X) : P.Right;
                int y0 = a.CursorY.IsUserSelectionEnabled ? Math.Min(selStart.Y, selEnd.Y) : P.Top, y1 = a.CursorY.IsUserSelectionEnabled ? Math.Max(selStart.Y, selEnd.Y) : P.Bottom;
                using (Brush b = new SolidBrush(Color.FromArgb(70, Color.Gray))) g.FillRectangle(b, x0, y0, x1 - x0, y1 - y0);
            }
            g.ResetClip();
            using (Brush text = new SolidBrush(ForeColor))
            using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center })
            using (StringFormat right = new StringFormat { Alignment = StringAlignment.Far })
            {
                if (a.AxisX.Enabled != AxisEnabled.False)
                {
                    g.DrawLine(Pens.Black, P.Left, P.Bottom, P.Right, P.Bottom);
                    for (int i = 0; i < r.XTicks.Count; i++)
                    {
                        float x = (float)r.PixelX(r.XTicks[i]);
                        g.DrawLine(Pens.Black, x, P.Bottom, x, P.Bottom + 4);
                        if (i < r.XLabels.Length) g.DrawString(r.XLabels[i], Font, text, x, P.Bottom + 5, center);
                    }
                    if (a.AxisX.Title.Length > 0) g.DrawString(a.AxisX.Title, Font, text, P.Left + P.Width / 2f, P.Bottom + 7 + (r.XLabels.Length > 0 ? fh + 2 : 0), center);
                }
                if (a.AxisY.Enabled != AxisEnabled.False)
                {
                    g.DrawLine(Pens.Black, P.Left, P.Top, P.Left, P.Bottom);
                    for (int i = 0; i < r.YTicks.Count; i++)
                    {
                        float y = (float)r.PixelY(r.YTicks[i]);
                        g.DrawLine(Pens.Black, P.Left - 4, y, P.Left, y);
                        if (i < r.YLabels.Length) g.DrawString(r.YLabels[i], Font, text, P.Left - 5, y - fh / 2f, right);
                    }
                    if (a.AxisY.Title.Length > 0)
                    {
                        g.TranslateTransform(r.Box.X + 4, P.Top + P.Height / 2f);
                        g.RotateTransform(-90);
                        g.DrawString(a.AxisY.Title, Font, text, 0, 0, center);
                        g.ResetTransform();
                    }
                }
            }
            if (!r.Reset.IsEmpty)
            {
                Rectangle b = r.Reset;
                g.FillRectangle(Brushes.WhiteSmoke, b);
                g.DrawRectangle(Pens.DimGray, b);
                g.DrawEllipse(Pens.Black, b.X + 3, b.Y + 3, 8, 8);
                g.DrawLine(Pens.Black, b.X + 5, b.Y + 7, b.X + 9, b.Y + 7);
            }
        }

        // The series as lines within the plot; segments are clipped to it, empty points break the line.
        void DrawSeries(Graphics g, AreaLayout r, Series s)
        {
            RectangleF clip = r.Plot; clip.Inflate(2, 2);
            List<PointF> run = new List<PointF>();
            // Every series is drawn as a plain line, whatever its chart type, and with no markers
            // or point labels. The library draws each series by its ChartType, such as columns,
            // points or areas.
            using (Pen pen = new Pen(SeriesColor(s), Math.Max(1, s.BorderWidth)))
            {
                // Only Dash is honored, and every other dash style, such as Dot or DashDot, draws
                // solid here, whereas the library draws each style as named.
                if (s.BorderDashStyle == ChartDashStyle.Dash) pen.DashStyle = DashStyle.Dash;
                Action flush = () => { if (run.Count > 1) g.DrawLines(pen, run.ToArray()); run.Clear(); };
                double px0 = 0, py0 = 0; bool have = false; PointF end = PointF.Empty;
                foreach (DataPoint p in s.Points)
                {
                    double px, py;
                    if (!r.Map(p, out px, out py)) { flush(); have = false; continue; }
                    double ax = px0, ay = py0, bx = px, by = py;
                    if (have && ClipSegment(clip, ref ax, ref ay, ref bx, ref by))
                    {
                        PointF A = new PointF((float)ax, (float)ay), B = new PointF((float)bx, (float)by);
                        if (run.Count == 0 || A != end) { flush(); run.Add(A); }
                        PointF last = run[run.Count - 1];
                        if ((int)last.X != (int)B.X || (int)last.Y != (int)B.Y || bx != px || by != py) run.Add(B);
                        end = B;
                    }
                    else if (have) flush();
                    px0 = px; py0 = py; have = true;
                }
                flush();
            }
        }

        static bool ClipSegment(RectangleF r, ref double x0, ref double y0, ref double x1, ref double y1)
        {
            double t0 = 0, t1 = 1, dx = x1 - x0, dy = y1 - y0;
            double[] p = { -dx, dx, -dy, dy }, q = { x0 - r.Left, r.Right - x0, y0 - r.Top, r.Bottom - y0 };
            for (int i = 0; i < 4; i++)
            {
                if (p[i] == 0) { if (q[i] < 0) return false; continue; }
                double t = q[i] / p[i];
                if (p[i] < 0) { if (t > t1) return false; if (t > t0) t0 = t; }
                else { if (t < t0) return false; if (t < t1) t1 = t; }
            }
            double ox = x0, oy = y0;
            x0 = ox + t0 * dx; y0 = oy + t0 * dy; x1 = ox + t1 * dx; y1 = oy + t1 * dy;
            return true;
        }

        void DrawAnnotations(Graphics g, ChartLayout lay)
        {
            foreach (Annotation an in Annotations)
            {
                TextAnnotation ta = an as TextAnnotation;
                DataPoint p = an.AnchorDataPoint;
                Series s = p?.Series;
                // Only text annotations anchored to a data point of an enabled series in this
                // chart are drawn, centered above that point. The library also draws other
                // annotation kinds, as well as annotations placed by X and Y rather than by a data
                // point.
                if (ta == null || !an.Visible || s == null || !s.Enabled || !Series.Contains(s)) continue;
                AreaLayout r = lay.Areas.FirstOrDefault(x => x.Area == AreaOf(s));
                double px, py;
                if (r == null || !r.Map(p, out px, out py) || !r.Plot.Contains((int)px, (int)py)) continue;
                Font f = ta.Font ?? Font;
                SizeF size = g.MeasureString(ta.Text, f);
                float off = an is CalloutAnnotation c ? (float)(c.AnchorOffsetY * Height / 100) : 0;
                RectangleF box = new RectangleF((float)px - size.Width / 2, Math.Max(0, (float)py - off - size.Height), size.Width, size.Height);
                if (off > 0) g.DrawLine(Pens.Gray, (float)px, (float)py, (float)px, box.Bottom);
                if (!an.BackColor.IsEmpty) using (Brush b = new SolidBrush(an.BackColor)) g.FillRectangle(b, box);
                using (Brush b = new SolidBrush(an.ForeColor)) g.DrawString(ta.Text, f, b, box.Location);
            }
        }
    }
}
