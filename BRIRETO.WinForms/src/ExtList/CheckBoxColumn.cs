/*
 * Draws a checkbox glyph, optionally followed by the cell text, in each list cell, and forwards
 * clicks to a caller-supplied handler. A resolver delegate decides per item whether the box is
 * checked, unchecked, disabled or hidden. The mouse overrides only record press state and ask for
 * a redraw. PaintCell then combines that press state, the hover flag and the resolved state to
 * pick a visual style from a static lookup table.
 */
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtListView;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using BRIRETO.WinForms.ExtList;
using CheckedStatesArray = System.Windows.Forms.VisualStyles.CheckBoxState[,];

namespace BRIRETO.WinForms.ExtList {
    public class CheckBoxColumn<T, TCol> : ExtColumn<T, TCol> {
        /// <summary>
        /// Asked for the item's state on every paint and every click, so the displayed state always
        /// comes from the caller's data and is not stored in this column.
        /// </summary>
        protected CheckedStateResolver _resolver;
        protected CheckBoxClick _clickHandler;
        /// <summary>
        /// A single flag for the whole column rather than for each cell. It selects the pressed row
        /// of CheckedStates only while the hovered cell is painted.
        /// </summary>
        private bool _mouseDown;

        public bool RenderText { get; set; }

        /// <summary>
        /// Same as the full constructor, using the inherited DefaultStyle.
        /// </summary>
        public CheckBoxColumn(
                              string title,
                              Field<T, TCol>.ReadCallback readCallback,
                              CheckedStateResolver resolver,
                              CheckBoxClick clickHandler)
            : this(
                   title,
                   DefaultStyle,
                   readCallback,
                   resolver,
                   clickHandler)
        {
        }

        /// <summary>
        /// Wraps the read callback into a field for the base column. The resolver and click handler
        /// are stored without checks and are later called without null checks.
        /// </summary>
        public CheckBoxColumn(
                              string title,
                              ColumnStyle<TCol> style,
                              Field<T, TCol>.ReadCallback readCallback,
                              CheckedStateResolver resolver,
                              CheckBoxClick clickHandler)
            : base(title, 
                   style, 
                   Field<T, TCol>.Create(readCallback)) {
            _resolver = resolver;
            _clickHandler = clickHandler;
        }

        public override void MouseDown(CellActivityInfo<T> info) {
            _mouseDown = true;
            info.NeedRedraw = true;
        }

        public override void MouseUp(CellActivityInfo<T> info) {
            _mouseDown = false;
            info.NeedRedraw = true;
        }

        public override void MouseEnter(CellActivityInfo<T> info) {
            info.NeedRedraw = true;
        }

        public override void MouseLeave(CellActivityInfo<T> info) {
            info.NeedRedraw = true;
        }

        /// <summary>
        /// Rows are the mouse situation (0 idle, 1 hovered, 2 hovered and pressed). Columns are
        /// checked, unchecked, checked-disabled and unchecked-disabled, indexed by the integer
        /// value of the resolved state. The disabled styles repeat in every row, so hovering or
        /// pressing never changes how a disabled box looks.
        /// </summary>
        private static readonly CheckedStatesArray CheckedStates =
            new CheckBoxState[,] {
                                         {
                                          CheckBoxState.CheckedNormal,
                                          CheckBoxState.UncheckedNormal,
                                          CheckBoxState.CheckedDisabled,
                                          CheckBoxState.UncheckedDisabled
                                         },
                                         {
                                          CheckBoxState.CheckedHot,
                                          CheckBoxState.UncheckedHot,
                                          CheckBoxState.CheckedDisabled,
                                          CheckBoxState.UncheckedDisabled
                                         },
                                         {
                                          CheckBoxState.CheckedPressed,
                                          CheckBoxState.UncheckedPressed,
                                          CheckBoxState.CheckedDisabled,
                                          CheckBoxState.UncheckedDisabled
                                         }
                                        };

        public override void PaintCell(DrawListViewSubItemEventArgs e, T item, bool isMouseHovered) {
            var checkedState = _resolver(item);

            // Selected rows get the highlight fill. Unselected rows only get the normal background
            // while the list is enabled.
            if ((e.ItemState & ListViewItemStates.Selected) == ListViewItemStates.Selected) {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            }
            else if (e.Item.ListView.Enabled) {
                e.DrawBackground();
            }

            // Hidden boxes still get their background painted but no glyph. Returning here also
            // keeps NotVisible from being used as a table column.
            if (checkedState == CheckBoxCellState.NotVisible) return;

            // A disabled list forces the disabled styles regardless of what the resolver said.
            if (!e.Item.ListView.Enabled)
                checkedState = checkedState == CheckBoxCellState.Checked
                                   ? CheckBoxCellState.DisabledChecked
                                   : CheckBoxCellState.Disabled;

            var state = CheckedStates[isMouseHovered ? (_mouseDown ? 2 : 1) : 0, (int)checkedState];

            var size = CheckBoxRenderer.GetGlyphSize(e.Graphics, state);
            // With text, the glyph sits at the cell's top-left and the text rectangle starts one
            // glyph width to the right.
            if (RenderText) {
                var bounds = new Rectangle(
                                           e.Bounds.X + size.Width,
                                           e.Bounds.Y,
                                           e.Bounds.Width - size.Width,
                                           e.Bounds.Height);
                CheckBoxRenderer.DrawCheckBox(
                                              e.Graphics,
                                              e.Bounds.Location,
                                              bounds,
                                              e.SubItem.Text,
                                              e.Item.ListView.Font,
                                              TextFormatFlags.Default,
                                              false,
                                              state);
                return;
            }
            // Without text, the glyph is centred. For example, a 100x20 cell with a 13x13 glyph
            // draws at offset (43, 3).
            var pt = new Point(
                               e.Bounds.X + (e.Bounds.Width - size.Width) / 2,
                               e.Bounds.Y + (e.Bounds.Height - size.Height) / 2);
            CheckBoxRenderer.DrawCheckBox(
                                          e.Graphics,
                                          pt,
                                          state);
        }

        /// <summary>
        /// Clicks on disabled or hidden boxes are ignored. Otherwise the handler toggles or changes
        /// the item, and ItemChanged tells the list to refresh it.
        /// </summary>
        public override void MouseClick(CellActivityInfo<T> info) {
            var chState = _resolver(info.Item);
            if (chState == CheckBoxCellState.Disabled ||
                chState == CheckBoxCellState.DisabledChecked ||
                chState == CheckBoxCellState.NotVisible)
                return;
            _clickHandler(info.Item);
            info.ItemChanged = true;
        }

        #region Nested type: CheckBoxClick

        public delegate void CheckBoxClick(T item);

        #endregion

        #region Nested type: CheckedStateResolver

        public delegate CheckBoxCellState CheckedStateResolver(T item);

        #endregion
    }
}
