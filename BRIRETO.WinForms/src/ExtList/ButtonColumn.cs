/*
 * Puts a small "..." button over whichever cell of this column the mouse is over, and lets the
 * caller edit that row through a callback. The column has one button for all of its rows.
 * MouseEnter moves and shows the button and records the hovered cell. A click passes that recorded
 * cell to the callback and then refreshes it. MouseLeave hides the button.
 */
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtListView;
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.WinForms.ExtList {
    public class ButtonColumn<T, ColT> : ExtColumn<T, ColT> {
        protected EditorButtonCallback _editorCallback;
        protected readonly Button _editorButton = new Button();
        /// <summary>
        /// Holds the cell most recently entered. The click handler reads it, so it is only valid
        /// once MouseEnter has run at least once.
        /// </summary>
        private CellActivityInfo<T> _cellInfo;

        public ButtonColumn(string title,
                            Field<T, ColT>.ReadCallback readCallback,
                            EditorButtonCallback editorCallback)
            : base(title, 
                   DefaultStyle, 
                   Field<T, ColT>.Create(readCallback)) {
            _editorCallback = editorCallback;
            _editorButton.Visible = false;
            _editorButton.Click += new EventHandler(EditorButtonClick);
            _editorButton.Size = new Size(16, 14);
            // A 4-point font lets the "..." text fit inside the 16x14 button.
            _editorButton.Font = new Font(_editorButton.Font.FontFamily, 4, _editorButton.Font.Style);
            _editorButton.Text = "...";
        }

        private void EditorButtonClick(
            object sender, 
            EventArgs e)
        {
            // The callback receives the row object and its list item and subitem, and the cell is
            // redrawn afterwards so it shows any edited value.
            _editorCallback(_cellInfo.Item, _cellInfo.ListItem, _cellInfo.ListSubItem);
            _cellInfo.Update();
        }

        public override void MouseEnter(CellActivityInfo<T> info) {
            // The parent is set on the first hover, because the owning list view is only reachable
            // through the cell info.
            if (_editorButton.Parent == null) _editorButton.Parent = info.ListItem.ListView;
            _cellInfo = info;
            var subItemBounds = info.ListSubItem.Bounds;
            // The button is right-aligned and vertically centred in the subitem. For example,
            // bounds with Right=200, Top=40 and Height=20 give X=184 and Y=40+10-7=43.
            _editorButton.Location = new Point(
                                               subItemBounds.Right - _editorButton.Width,
                                               subItemBounds.Top + subItemBounds.Height / 2 -
                                               _editorButton.Height / 2);
            _editorButton.Tag = _cellInfo.Item;

            _editorButton.Show();
        }

        public override void MouseLeave(CellActivityInfo<T> info) {
            _editorButton.Hide();
        }

        public delegate void EditorButtonCallback(T item, ListViewItem listItem, ListViewItem.ListViewSubItem subItem);
    }
}
