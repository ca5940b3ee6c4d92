// Stands in for ObjectListView (BrightIdeasSoftware): the column, the row item and the event arguments.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object AspectGetterDelegate(object rowObject);
    public delegate object ImageGetterDelegate(object rowObject);
    public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }
        public bool IsEditable { get; set; } = true;
        public AspectGetterDelegate AspectGetter { get; set; }
        /// <summary>
        /// This is stored only: nothing in this stub draws images.
        /// </summary>
        public ImageGetterDelegate ImageGetter { get; set; }
        public Font HeaderFont { get; set; }
        public int MinimumWidth { get; set; }
        public string ToolTipText { get; set; }
        public bool FillsFreeSpace { get; set; }

        public object GetValue(object rowObject)
        {
            // Values come only from AspectGetter here, whereas ObjectListView itself falls back to
            // reading the AspectName property when no getter is set.
            return AspectGetter == null ? null : AspectGetter(rowObject);
        }
    }

    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object rowObject, int depth)
        {
            RowObject = rowObject;
            Depth = depth;
        }

        public object RowObject { get; set; }
        internal int Depth { get; }
    }

    public class BeforeSortingEventArgs : EventArgs
    {
        public bool Canceled { get; set; }
    }

    public class CellEditEventArgs : EventArgs
    {
        public CellEditEventArgs(OLVColumn column, OLVListItem item, object value, Rectangle cellBounds)
        {
            Column = column;
            ListViewItem = item;
            Value = value;
            CellBounds = cellBounds;
        }

        public object RowObject { get { return ListViewItem.RowObject; } }
        public OLVColumn Column { get; }
        public OLVListItem ListViewItem { get; }
        public object Value { get; }
        public Rectangle CellBounds { get; }
        public Control Control { get; set; }
        public bool Cancel { get; set; }
    }
}
