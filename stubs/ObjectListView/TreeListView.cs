// Stands in for ObjectListView's TreeListView (BrightIdeasSoftware): the visible rows of an object tree, with
// indent and a +/- glyph in column 0; clicking the glyph expands or collapses the row.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// Unlike the library's TreeListView, which is a virtual list, this one keeps every visible row
    /// as a real item and inserts or removes items on expand and collapse.
    /// </summary>
    public class TreeListView : ObjectListView
    {
        public delegate bool CanExpandGetterDelegate(object model);
        public delegate IEnumerable ChildrenGetterDelegate(object model);

        private readonly HashSet<object> expanded = new HashSet<object>();

        public CanExpandGetterDelegate CanExpandGetter { get; set; }
        public ChildrenGetterDelegate ChildrenGetter { get; set; }

        public void SetObjects(IEnumerable objects)
        {
            expanded.Clear();
            BeginUpdate();
            Items.Clear();
            AddRows(objects, 0, 0);
            EndUpdate();
        }

        public void ClearObjects()
        {
            SetObjects(new object[0]);
        }

        private int AddRows(IEnumerable rows, int index, int depth)
        {
            if (rows == null)
                return index;
            foreach (object row in rows)
            {
                Items.Insert(index++, MakeItem(row, depth));
                if (expanded.Contains(row))
                    index = AddRows(ChildrenGetter == null ? null : ChildrenGetter(row), index, depth + 1);
            }
            return index;
        }

        private bool CanExpand(object model)
        {
            return CanExpandGetter != null && CanExpandGetter(model);
        }

        public bool IsExpanded(object model)
        {
            return expanded.Contains(model);
        }

        public void Expand(object model)
        {
            if (expanded.Contains(model) || !CanExpand(model))
                return;
            expanded.Add(model);
            int index = IndexOfObject(model);
            if (index < 0)
                return;
            BeginUpdate();
            AddRows(ChildrenGetter == null ? null : ChildrenGetter(model), index + 1, GetItem(index).Depth + 1);
            EndUpdate();
            Invalidate();
        }

        public void Collapse(object model)
        {
            if (!expanded.Remove(model))
                return;
            int index = IndexOfObject(model);
            if (index < 0)
                return;
            int depth = GetItem(index).Depth;
            BeginUpdate();
            while (index + 1 < Items.Count && GetItem(index + 1).Depth > depth)
                Items.RemoveAt(index + 1);
            EndUpdate();
            Invalidate();
        }

        public void ExpandAll()
        {
            for (int i = 0; i < Items.Count; i++)
                Expand(GetItem(i).RowObject);
        }

        protected override string GlyphFor(OLVListItem item)
        {
            if (!CanExpand(item.RowObject))
                return null;
            return expanded.Contains(item.RowObject) ? "-" : "+";
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            OLVListItem item = GetItemAt(e.X, e.Y) as OLVListItem;
            if (item == null || e.Button != MouseButtons.Left || GlyphFor(item) == null)
                return;
            int x = RowLeft(item) + 2 + item.Depth * IndentWidth;
            if (e.X < x || e.X >= x + GlyphWidth)
                return;
            if (IsExpanded(item.RowObject))
                Collapse(item.RowObject);
            else
                Expand(item.RowObject);
        }
    }
}
