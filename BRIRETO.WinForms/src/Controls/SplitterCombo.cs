/*
 * Owner-draws a combo box whose list may hold ListSplitter markers, which are drawn as gray
 * divider lines and cannot stay selected. The constructor fixes DrawMode to OwnerDrawFixed and the
 * public setter ignores assignments, so OnDrawItem handles all painting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Controls
{
    public class SplitterCombo : ComboBox
    {
        public static readonly ListSplitter Splitter = new ListSplitter();

        public SplitterCombo()
        {
            base.DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // An index of -1 means there is no item to draw, so nothing is painted.
            if (e.Index == -1) { return; }

            object item = Items[e.Index];

            if (item is ListSplitter)
            {
                // Splitters get a line across the middle of their bounds, with no background or
                // text.
                e.Graphics.DrawLine(Pens.Gray, e.Bounds.X, e.Bounds.Y + e.Bounds.Height / 2, e.Bounds.Width, e.Bounds.Y + e.Bounds.Height / 2);
                return;
            }


            e.DrawBackground();

            Brush brush = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? Brushes.White : Brushes.Black;

            e.Graphics.DrawString(item.ToString(), e.Font, brush, e.Bounds.X, e.Bounds.Y);
        }

        public new DrawMode DrawMode
        {
            get
            {
                return base.DrawMode;
            }
            // Assignments are dropped so the owner-draw mode set in the constructor stays in
            // force.
            set
            {
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Selecting a splitter clears the selection, and the base event is not raised for it.
            if (SelectedItem is ListSplitter)
            {
                SelectedItem = null;
            }
            else
                base.OnSelectedIndexChanged(e);
        }

        /// <summary>
        /// Yields only items of type T, skipping splitters and any other types.
        /// </summary>
        public IEnumerable<T> GetItems<T>() where T : class
        {
            foreach (var item in Items)
                if (item is T t)
                    yield return t;
        }

        public class ListSplitter
        {

        }
    }
}
