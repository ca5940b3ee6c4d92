// Stands in for ObjectListView (BrightIdeasSoftware): a ListView of row objects, shown through the columns'
// AspectGetters, with cell editing started by a double-click. It never sorts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum CellEditActivateMode { None, DoubleClick }

        private CellEditEventArgs editArgs;
        private bool selectionPending;

        public ObjectListView()
        {
            base.OwnerDraw = true;
        }

        public event EventHandler SelectionChanged;
        public event EventHandler<BeforeSortingEventArgs> BeforeSorting;
        public event CellEditEventHandler CellEditStarting;
        public event CellEditEventHandler CellEditFinishing;

        public CellEditActivateMode CellEditActivation { get; set; }
        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();
        /// <summary>
        /// This is stored only: an empty list shows no message here, unlike ObjectListView.
        /// </summary>
        public string EmptyListMsg { get; set; }
        public Font EmptyListMsgFont { get; set; }
        public bool RevealAfterExpand { get; set; }
        public bool SelectColumnsOnRightClick { get; set; }
        public bool ShowItemCountOnGroups { get; set; }
        public bool UseCellFormatEvents { get; set; }

        // Rows are real items and this list always draws them itself, so these two are only kept.
        public new bool VirtualMode { get; set; }
        public new bool OwnerDraw { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        public OLVListItem SelectedItem
        {
            get { return SelectedIndices.Count > 0 ? (OLVListItem)Items[SelectedIndices[0]] : null; }
        }

        public int TopItemIndex
        {
            get { return TopItem == null ? 0 : TopItem.Index; }
        }

        public OLVListItem GetItem(int index)
        {
            return (OLVListItem)Items[index];
        }

        protected OLVListItem MakeItem(object rowObject, int depth)
        {
            OLVListItem item = new OLVListItem(rowObject, depth);
            for (int i = 1; i < Columns.Count; i++)
                item.SubItems.Add("");
            FillItem(item);
            return item;
        }

        private void FillItem(OLVListItem item)
        {
            for (int i = 0; i < Columns.Count && i < item.SubItems.Count; i++)
            {
                OLVColumn column = Columns[i] as OLVColumn;
                item.SubItems[i].Text = column == null ? "" : Convert.ToString(column.GetValue(item.RowObject));
            }
        }

        public void RefreshItem(OLVListItem item)
        {
            if (item == null)
                return;
            FillItem(item);
            Invalidate(item.Bounds);
        }

        public void RefreshObject(object rowObject)
        {
            int index = IndexOfObject(rowObject);
            if (index >= 0)
                RefreshItem(GetItem(index));
        }

        protected int IndexOfObject(object rowObject)
        {
            for (int i = 0; i < Items.Count; i++)
                if (GetItem(i).RowObject == rowObject)
                    return i;
            return -1;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // One change of selection can raise several SelectedIndexChanged; SelectionChanged comes once after them.
            if (!IsHandleCreated)
            {
                SelectionChanged?.Invoke(this, EventArgs.Empty);
                return;
            }
            if (selectionPending)
                return;
            selectionPending = true;
            BeginInvoke((MethodInvoker)delegate
            {
                selectionPending = false;
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            });
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            // Canceled is never read and the list is not sorted afterwards, whereas ObjectListView
            // sorts by the clicked column unless a handler cancels.
            BeforeSorting?.Invoke(this, new BeforeSortingEventArgs());
            base.OnColumnClick(e);
        }

        #region Drawing
        protected virtual string GlyphFor(OLVListItem item)
        {
            return null;
        }

        protected const int IndentWidth = 16;
        protected const int GlyphWidth = 14;

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
        }

        /// <summary>
        /// Only text is drawn, in the list's own font and colours, so cell formatting and the
        /// columns' header fonts have no effect here.
        /// </summary>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            OLVListItem item = (OLVListItem)e.Item;
            bool selected = item.Selected;
            Rectangle r = e.Bounds;
            if (e.ColumnIndex == 0 && Columns.Count > 0)
                r.Width = Columns[0].Width;
            using (Brush back = new SolidBrush(selected ? SystemColors.Highlight : BackColor))
                e.Graphics.FillRectangle(back, r);
            Color fore = selected ? SystemColors.HighlightText : ForeColor;
            if (e.ColumnIndex == 0)
            {
                int x = r.X + 2 + item.Depth * IndentWidth;
                string glyph = GlyphFor(item);
                if (glyph != null)
                    TextRenderer.DrawText(e.Graphics, glyph, Font, new Rectangle(x, r.Y, GlyphWidth, r.Height), fore,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                r = Rectangle.FromLTRB(x + GlyphWidth, r.Y, r.Right, r.Bottom);
            }
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, r, fore,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        // Left edge of column 0 for this row, in client coordinates.
        protected int RowLeft(OLVListItem item)
        {
            return item.GetBounds(ItemBoundsPortion.Entire).X;
        }
        #endregion

        #region Cell editing
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (CellEditActivation == CellEditActivateMode.DoubleClick && e.Button == MouseButtons.Left)
                StartCellEdit(e.Location);
        }

        private void StartCellEdit(Point p)
        {
            OLVListItem item = GetItemAt(p.X, p.Y) as OLVListItem;
            if (item == null)
                return;
            int col = 0, x = RowLeft(item);
            while (col < Columns.Count && p.X >= x + Columns[col].Width)
                x += Columns[col++].Width;
            OLVColumn column = col < Columns.Count ? Columns[col] as OLVColumn : null;
            if (column == null || !column.IsEditable)
                return;
            FinishCellEdit(false);

            Rectangle bounds = item.GetBounds(ItemBoundsPortion.Entire);
            bounds = new Rectangle(x, bounds.Y, Columns[col].Width, bounds.Height);
            CellEditEventArgs args = new CellEditEventArgs(column, item, column.GetValue(item.RowObject), bounds);
            // Every column gets a plain TextBox editor here, whatever the value's type, while
            // ObjectListView picks an editor by type; a CellEditStarting handler may still replace
            // or cancel it.
            args.Control = new TextBox { Bounds = bounds, Font = Font, Text = Convert.ToString(args.Value) };
            CellEditStarting?.Invoke(this, args);
            if (args.Cancel || args.Control == null)
            {
                if (args.Control != null)
                    args.Control.Dispose();
                return;
            }
            editArgs = args;
            Controls.Add(args.Control);
            args.Control.BringToFront();
            args.Control.Leave += Editor_Leave;
            args.Control.Select();
        }

        private void Editor_Leave(object sender, EventArgs e)
        {
            // Focus is still moving; the edit ends once it has settled outside the editor.
            BeginInvoke((MethodInvoker)delegate
            {
                if (editArgs != null && editArgs.Control == sender && !editArgs.Control.ContainsFocus)
                    FinishCellEdit(false);
            });
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (editArgs != null && (keyData == Keys.Enter || keyData == Keys.Escape))
            {
                FinishCellEdit(keyData == Keys.Escape);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            FinishCellEdit(false);
            base.OnMouseDown(e);
        }

        private void FinishCellEdit(bool cancel)
        {
            CellEditEventArgs args = editArgs;
            if (args == null)
                return;
            editArgs = null;
            // The list takes focus first, so the editor's own Leave handlers run before Finishing.
            if (args.Control.ContainsFocus)
                Focus();
            args.Cancel = cancel;
            CellEditFinishing?.Invoke(this, args);
            if (!args.Cancel)
            {
                // Only a property named exactly by AspectName on the row object is written, from
                // the editor's text through Convert.ChangeType, while ObjectListView also follows
                // dotted aspect names; text that does not convert throws here.
                PropertyInfo aspect = args.RowObject.GetType().GetProperty(args.Column.AspectName ?? "");
                if (aspect != null && aspect.CanWrite)
                    aspect.SetValue(args.RowObject, Convert.ChangeType(args.Control.Text, aspect.PropertyType));
            }
            Controls.Remove(args.Control);
            args.Control.Dispose();
            RefreshItem(args.ListViewItem);
        }
        #endregion
    }
}
