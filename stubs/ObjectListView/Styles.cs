// Stands in for ObjectListView (BrightIdeasSoftware): the style objects the designer sets; they change nothing here.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class CellStyle
    {
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public FontStyle FontStyle { get; set; }
    }

    public class HyperlinkStyle : Component
    {
        public CellStyle Normal { get; set; }
        public CellStyle Over { get; set; }
        public CellStyle Visited { get; set; }
        public Cursor OverCursor { get; set; }
    }

    public class BaseRenderer
    {
    }
}
