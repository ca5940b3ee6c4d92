// Stands in for Windows Forms charting (System.Windows.Forms.DataVisualization.Charting): legends and annotations.
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class LegendCollection : ChartNamedElementCollection<Legend> { internal LegendCollection(Chart c) : base(c, "Legend") { } }

    /// <summary>Lists its enabled custom items if it has any, else the series that show in it.</summary>
    public class Legend : ChartNamedElement
    {
        Docking docking = Docking.Right; bool enabled = true;
        public Legend() { CustomItems = new LegendItemsCollection(this); }
        public Legend(string name) : this() { Name = name; }
        public LegendItemsCollection CustomItems { get; }
        public Docking Docking { get { return docking; } set { docking = value; Touch(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Touch(); } }
    }

    public class LegendItemsCollection : ChartElementCollection<LegendItem> { internal LegendItemsCollection(Legend l) : base(l) { } }

    /// <summary>One legend line: Name is its text, drawn beside a swatch in Color.</summary>
    public class LegendItem : ChartNamedElement
    {
        Color color; bool enabled = true;
        public Color Color { get { return color; } set { color = value; Touch(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Touch(); } }
        public LegendImageStyle ImageStyle { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public int ShadowOffset { get; set; }
        public object Tag { get; set; }
    }

    public class AnnotationCollection : ChartElementCollection<Annotation> { internal AnnotationCollection(Chart c) : base(c) { } }

    public abstract class Annotation : ChartElement
    {
        DataPoint anchor; bool visible = true;
        /// <summary>The point it is drawn at; it is hidden while that point is not in view.</summary>
        public DataPoint AnchorDataPoint { get { return anchor; } set { anchor = value; Touch(); } }
        public bool Visible { get { return visible; } set { visible = value; Touch(); } }
        public string ClipToChartArea { get; set; } = "";
        public Color ForeColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.Empty;
        public ContentAlignment Alignment { get; set; } = ContentAlignment.MiddleCenter;
    }

    public class TextAnnotation : Annotation
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; }
    }

    /// <summary>Text above its anchor point by AnchorOffsetY percent of the chart height, joined to it by a line.</summary>
    public class CalloutAnnotation : TextAnnotation
    {
        public double AnchorOffsetY { get; set; }
    }
}
