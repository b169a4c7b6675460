/*
 * Shows chosen cells as hyperlinks: blue text, a hand cursor and a slightly tinted background
 * while hovered. A left click on such a cell invokes a caller-supplied action. The isLink
 * predicate is checked separately on each color request, click, enter and leave, so a cell can
 * change between link and plain text as the item changes.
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
    public class LinkColumn<T, TCol> : ExtColumn<T, TCol> {
        private Predicate<T> _isLink;
        private Action<T> _clickHandler;
        /// <summary>
        /// Set only by the copying constructor. When present, text comes from the copied column
        /// instead of this one's field.
        /// </summary>
        private readonly Column<T, TCol> _copy;

        public LinkColumn(Column<T, TCol> copy, Predicate<T> isLink, Action<T> clickHandler)
            : base(copy) {
            _copy = copy;
            Init(isLink, clickHandler);
        }

        public LinkColumn(string title,
                          Field<T, TCol> field,
                          Predicate<T> isLink, Action<T> clickHandler) : base(title, DefaultStyle, field) {
            Init(isLink, clickHandler);
        }

        public LinkColumn(string title, Field<T, TCol>.ReadCallback readCallback, Predicate<T> isLink, Action<T> clickHandler)
            : base(title, DefaultStyle, new DelegateField<T, TCol>(readCallback)) {
            Init(isLink, clickHandler);
        }

        private void Init(Predicate<T> isLink, Action<T> clickHandler) {
            _isLink = isLink;
            _clickHandler = clickHandler;
        }

        /// <summary>
        /// Only the color changes for links. Non-link cells keep whatever the base column returns.
        /// </summary>
        public override Color GetColor(T item) {
            return _isLink(item) ? Color.Blue : base.GetColor(item);
        }

        public override string GetString(T item) {
            if (_copy == null) return base.GetString(item);
            return _copy.GetString(item);
        }

        /// <summary>
        /// The base handling always runs first. The action fires only for the left button and only
        /// if the item is currently a link.
        /// </summary>
        public override void MouseClick(CellActivityInfo<T> info) {
            base.MouseClick(info);
            if (info.MouseArgs.Button == MouseButtons.Left && _isLink(info.Item)) {
                _clickHandler(info.Item);
            }
        }

        public override void MouseEnter(CellActivityInfo<T> info) {
            if (_isLink(info.Item)) {
                info.ListItem.ListView.Cursor = Cursors.Hand;
                // The hover tint mixes the list background with gray. MouseLeave below resets it
                // to the plain list background.
                info.ListSubItem.BackColor = Tools.MixColor(info.ListItem.ListView.BackColor, Color.Gray, 5);
                info.NeedRedraw = true;
            }
        }

        /// <summary>
        /// Only link cells restore the cursor and background. This relies on the item still being a
        /// link when the mouse leaves.
        /// </summary>
        public override void MouseLeave(CellActivityInfo<T> info) {
            if (_isLink(info.Item)) {
                info.ListItem.ListView.Cursor = Cursors.Default;
                info.ListSubItem.BackColor = info.ListItem.ListView.BackColor;
                info.NeedRedraw = true;
            }
        }
    }
}
