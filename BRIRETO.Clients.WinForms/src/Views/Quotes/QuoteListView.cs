/*
 * Shows a list of contracts and text header rows as an owner-drawn list that can also be inverted,
 * with columns laid out as rows. All painting reads colors, fonts, grid and highlight options from
 * the parent panel's display settings, so the control must sit inside that panel before it paints.
 * Header rows are renamed through a hidden text box that is shown on double-click and raises
 * HeaderChanged when Enter is pressed. Rows can be reordered by dragging within the list, which
 * raises LocalDrop, or can receive contracts dropped from elsewhere, which are inserted at the
 * drop point unless already present. _isDrag tells these two drop cases apart.
 */
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Views.Contracts;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Views.Quotes
{
    public class QuoteListView : InversedExtListView<ContractOrHeader, QuoteList, QuotesView>, IManualDropView
    {
        /// <summary>
        /// Turns on owner drawing and builds the hidden header editor as a child of this control.
        /// Dropping is allowed only in the normal row layout, and editing starts only from the
        /// double-click handler, never from a single mouse click.
        /// </summary>
        public QuoteListView() : base() {
            HeaderRedrawing = true;

            AllowDrop = !ColumnsAsRows;
            OwnerDraw = true;

            heditor = new TextBox 
            {
                Visible = false, 
                Parent = this as Control, 
                BorderStyle = BorderStyle.FixedSingle 
            };
            // Losing focus cancels the header edit. Enter commits it and Escape cancels it.
            heditor.LostFocus += new EventHandler(this.heditor_LostFocus);
            heditor.KeyDown += new KeyEventHandler(this.heditor_KeyDown);

            ShowEditorOnMouseClick = false;
            HideEditorOnListItemChanged = false;
            AcceptChangesOnEnter = true;
        }

        /// <summary>
        /// When false, dragging from this list still runs the base item-drag handling but starts no
        /// drag-and-drop operation.
        /// </summary>
        public bool EnableDragDrop
        {
            get;
            set;
        }

        /// <summary>
        /// Saved column state titled "Settle" is retitled "Prior Settle" before the base migration
        /// runs, so such state lands on the "Prior Settle" column.
        /// </summary>
        protected override void MigrateColumnState(ColumnState state)
        {
            if (state.Title == "Settle") state.Title = "Prior Settle";

            base.MigrateColumnState(state);
        }

        /// <summary>
        /// Text box laid over a header row while its title is being edited. It stays hidden at all
        /// other times.
        /// </summary>
        public TextBox heditor;

        public delegate void OnHeaderChangedEvent();
        /// <summary>
        /// Raised after Enter writes the edited text into a header row.
        /// </summary>
        public event OnHeaderChangedEvent HeaderChanged;

        public delegate void OnLocalDragDropEventHandler();
        /// <summary>
        /// Raised after rows dragged from this list are dropped back into it and reordered.
        /// </summary>
        public event OnLocalDragDropEventHandler LocalDrop;
        
        public const string HeaderPrefix = "header: ";

        #region HeaderLogic

        /// <summary>
        /// Enter writes the text into the selected row only if that row is still a header, then
        /// hides the editor. Escape hides it and leaves the header text unchanged. Any other key
        /// falls through to normal typing.
        /// </summary>
        private void heditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ContractOrHeader cohEdit = SelectedObject;

                if (cohEdit != null && cohEdit.IsHeader)
                {
                    cohEdit.Header = heditor.Text;
                    if (HeaderChanged != null) HeaderChanged();
                }

                heditor.Visible = false;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                heditor.Visible = false;
            }
        }

        /// <summary>
        /// Requires the parent to be a QuoteListPanel. Each access reads that panel's current
        /// settings, so changes made there show on the next paint.
        /// </summary>
        protected QuotesDisplayConfig DisplaySettings
        {
            get { return (Parent as QuoteListPanel).DisplaySettings; }
        }

        /// <summary>
        /// Cached grid pens used only by DrawGridLines. They start gray and are replaced only by
        /// ApplyDisplaySettings.
        /// </summary>
        private Pen _verGridPen = new Pen(Color.Gray);
        private Pen _horGridPen = new Pen(Color.Gray);

        /// <summary>
        /// Wraps a null contract. The drawing code substitutes it for null list entries so it can
        /// read members such as Tracker and IsHeader without null checks.
        /// </summary>
        static readonly ContractOrHeader Empty = new ContractOrHeader((IContract)null);

        /// <summary>
        /// Must be called after the grid colors in the display settings change, because
        /// DrawGridLines keeps drawing with these cached pens until then. The old pens are disposed
        /// before they are replaced.
        /// </summary>
        public void ApplyDisplaySettings()
        {
            _verGridPen.Dispose();
            _horGridPen.Dispose();
            _verGridPen = new Pen(DisplaySettings.VerticalGridColor.Color);
            _horGridPen = new Pen(DisplaySettings.HorizontalGridColor.Color);
        }
        #region OnDrawItem

        /// <summary>
        /// Paints the whole-row layer. Header rows get a background in the selected or header color
        /// plus their text, and every row gets top/bottom and left/right edge lines when the grids
        /// are enabled. Nothing is drawn unless IsInWmPaintMsg is set.
        /// </summary>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            if (!IsInWmPaintMsg)
                return;

            ContractOrHeader contractOrHeader = e.Item?.Tag as ContractOrHeader;

            if (contractOrHeader != null && contractOrHeader.IsHeader)
            {
                using (Brush backbrush = new SolidBrush(e.Item.Selected
                    ? DisplaySettings.SelectedRowColor.Color
                    : DisplaySettings.HeaderRowColor.Color))
                {
                    e.Graphics.FillRectangle(backbrush, e.Bounds);
                }

                // Left-aligned, vertically centered, with an ellipsis when too long. NoPrefix
                // makes an ampersand in a header print literally instead of marking a mnemonic.
                TextFormatFlags flags = TextFormatFlags.Default;

                flags |= TextFormatFlags.WordEllipsis;
                flags |= TextFormatFlags.NoPrefix;
                flags |= TextFormatFlags.VerticalCenter;

                TextRenderer.DrawText(e.Graphics, contractOrHeader.Header, DisplaySettings.HeaderFont, e.Bounds, DisplaySettings.HeaderFontColor.Color, flags);
            }

            // These row-edge lines use pens built from the current settings rather than the cached
            // pens.
            if (DisplaySettings.ShowHorizontalGrid)
            {
                using (Pen pen = new Pen(DisplaySettings.HorizontalGridColor.Color))
                {
                    e.Graphics.DrawLine(pen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Right, e.Bounds.Top);
                    e.Graphics.DrawLine(pen, e.Bounds.Left, e.Bounds.Bottom, e.Bounds.Right, e.Bounds.Bottom);
                }
            }

            if (DisplaySettings.ShowVerticalGrid)
            {
                using (Pen pen = new Pen(DisplaySettings.VerticalGridColor.Color))
                {
                    e.Graphics.DrawLine(pen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Left, e.Bounds.Bottom);
                    e.Graphics.DrawLine(pen, e.Bounds.Right, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
                }
            }
        }

        private void FillCell(DrawListViewSubItemEventArgs e, Color color)
        {
            FillCell(e.Graphics, e.Bounds, color);
        }

        /// <summary>
        /// Both FillCell overloads create and dispose a solid brush on every call.
        /// </summary>
        private void FillCell(Graphics graphics, Rectangle rectangle, Color color)
        {
            using (Brush backbrush = new SolidBrush(color))
            {
                graphics.FillRectangle(backbrush, rectangle);
            }
        }

        /// <summary>
        /// Marks a cell with a tick color. Outlining draws a 2-pixel frame inside the cell and Cell
        /// fills the whole cell. A Transparent color or HighlightMethod.None draws nothing.
        /// </summary>
        private void HighlightCell(Graphics graphics, Rectangle rectangle, Color color)
        {
            HighlightMethod hm = DisplaySettings.HighlightMethod; 
            if (color != Color.Transparent && hm != HighlightMethod.None)
                if (hm == HighlightMethod.Outlining)
                {
                    using (Pen pen = new Pen(color, 2))
                    {
                        Rectangle r = new Rectangle(rectangle.Location, rectangle.Size);
                        // Shifting by 1 and shrinking by 2 on each side turns a 100x20 cell at
                        // (0,0) into a frame at (3,3) sized 96x16. This keeps the thick pen just
                        // inside the cell instead of on its border.
                        r.Offset(1, 1);
                        r.Inflate(-2, -2);

                        graphics.DrawRectangle(pen, r);
                    }
                }
                else if (hm == HighlightMethod.Cell)
                {
                    FillCell(graphics, rectangle, color);
                }
        }


        /// <summary>
        /// Owner drawing is set again after every layout change, since all cell painting here
        /// depends on it.
        /// </summary>
        public override bool ColumnsAsRows
        {
            get
            {
                return base.ColumnsAsRows;
            }
            set
            {
                base.ColumnsAsRows = value;
                OwnerDraw = true;
            }
        }

        /// <summary>
        /// Sends each cell to the inverted or the normal layout painter. Nothing is drawn unless
        /// IsInWmPaintMsg is set.
        /// </summary>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            if (!IsInWmPaintMsg)
            {
                return;
            }

            if (ColumnsAsRows)
            {
                OnDrawSubItemInverse(e);
                return;
            }

            OnDrawSubItemHorizontally(e);
        }

        /// <summary>
        /// In the inverted layout each ListViewItem is one data column, and e.Item.Text is that
        /// column's name. The first subitem holds the title, and each later subitem is one
        /// contract, so the subitem position minus one is the index into List.
        /// </summary>
        protected void OnDrawSubItemInverse(DrawListViewSubItemEventArgs e)
        {
            string columnname = e.Item.Text;
            int index = e.Item.SubItems.IndexOf(e.SubItem) - 1;

            if (index < 0)
            {
                DrawHeaderItem(e);
                return;
            }

            // Subitems past the end of the list are left blank.
            if (index >= List.Count)
            {
                return;
            }

            // Only the first selected index counts as selected here. For example, with indices 2
            // and 5 selected, only contract 2 is drawn as selected.
            bool selected = SelectedIndices.Any() && SelectedIndices[0] == index;

            Color backgroundColor = GetCellColor(index, columnname, selected);
            Color foreColor = GetHighlightCellColor(index, columnname, selected);

            FillCell(e.Graphics, e.Bounds, backgroundColor);
            HighlightCell(e.Graphics, e.Bounds, foreColor);

            ContractOrHeader contractOrHeader = List[index] ?? Empty;

            // A header contract fills the full height of its column with the selected or header
            // color. Its text is drawn vertically across all items and turned 180 degrees, so it
            // reads bottom to top instead of top to bottom.
            if (contractOrHeader.IsHeader)
            {
                FillCell(e.Graphics, e.Bounds, selected ? DisplaySettings.SelectedRowColor.Color : DisplaySettings.HeaderRowColor.Color);

                Rectangle rect = e.Bounds;

                using (Brush brush = new SolidBrush(DisplaySettings.HeaderFontColor.Color))
                {
                    // The column rectangle comes from the first item's cell and is stretched by
                    // the item count. For example, an 18-pixel cell with 12 items gives a
                    // rectangle 216 pixels tall.
                    Rectangle r = this.Items[0].SubItems[e.Item.SubItems.IndexOf(e.SubItem)].Bounds;
                    r.Height = r.Height * this.Items.Count;

                    StringFormat sf = new StringFormat(StringFormatFlags.DirectionVertical);
                    sf.Alignment |= StringAlignment.Far;

                    Matrix transform = e.Graphics.Transform;
                    try
                    {
                        // Moves the origin to the bottom-right corner of that rectangle before
                        // rotating, so text drawn into (0,0,width,height) covers the same area the
                        // right way up after the turn.
                        e.Graphics.TranslateTransform(r.X + r.Width, r.Y + r.Height);
                        e.Graphics.RotateTransform(180);
                        Rectangle rout = new Rectangle(0, 0, r.Width, r.Height);

                        e.Graphics.DrawString(contractOrHeader.Header, DisplaySettings.HeaderFont, brush, rout, sf);
                    }
                    finally
                    {
                        // The saved matrix is a copy returned by the Transform getter, so it is
                        // disposed once it has been restored.
                        e.Graphics.Transform = transform;
                        transform.Dispose();
                        sf.Dispose();
                    }
                }

                // The grid options swap axes in this layout. The vertical-grid option draws only
                // the line closing the bottom of the last item, and the horizontal-grid option
                // draws the cell's left and right edges, so a header column shows no lines between
                // items.
                if (DisplaySettings.ShowVerticalGrid)
                {
                    using (Pen pen = new Pen(DisplaySettings.VerticalGridColor.Color))
                    {
                        if (e.Item.Index == Items.Count - 1)
                        {
                            e.Graphics.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
                        }
                    }
                }

                if (DisplaySettings.ShowHorizontalGrid)
                {
                    using (Pen pen = new Pen(DisplaySettings.HorizontalGridColor.Color))
                    {
                        e.Graphics.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom);
                        e.Graphics.DrawLine(pen, rect.Right, rect.Top, rect.Right, rect.Bottom);
                    }
                }
            }
            else
            {
                // The Trend column is drawn as a chart by the contract's tracker instead of as
                // text.
                if (columnname == "Trend")
                {
                    contractOrHeader.Tracker.DrawTrend(e.Graphics, e.Bounds, DisplaySettings);
                    DrawGridLines(e.Graphics, e.Bounds);
                }
                else
                {
                    TextFormatFlags flags = TextFormatFlags.HorizontalCenter;

                    flags |= TextFormatFlags.WordEllipsis;
                    flags |= TextFormatFlags.NoPrefix;
                    flags |= TextFormatFlags.VerticalCenter;

                    TextRenderer.DrawText(e.Graphics, e.SubItem.Text, DisplaySettings.DefaultFont, e.Bounds, GetHighlightTextColor(index, columnname, e.SubItem, selected), flags);

                    DrawGridLines(e.Graphics, e.Bounds);
                }
            }
        }

        /// <summary>
        /// A selected cell uses the system highlight text color only when the selection color is
        /// the system highlight color, and the default font color otherwise. An unselected cell
        /// keeps the subitem's own fore color. The row and column arguments are not read.
        /// </summary>
        private Color GetHighlightTextColor(int rowindex, string colname, ListViewItem.ListViewSubItem subitem, bool selected)
        {
            if (selected)
            {
                return DisplaySettings.SelectedRowColor.Color == SystemColors.Highlight
                    ? SystemColors.HighlightText
                    : DisplaySettings.DefaultFontColor.Color;
            }

            return subitem.ForeColor;
        }

        /// <summary>
        /// Picks a tick color from the tracker's flags: up or down for Ask and Bid, and new high or
        /// new low for Last. The up and new-high flags win when both flags are set. Any other
        /// column, or no flag set, gives Transparent, which HighlightCell treats as no highlight.
        /// </summary>
        private Color GetHighlightCellColor(int rowindex, string colname, bool selected)
        {
            ContractOrHeader coh = List[rowindex] ?? Empty;

            if (colname == "Ask")
            {
                if (coh.Tracker.IsUpAsk) return DisplaySettings.UpTickColor.Color;
                else if (coh.Tracker.IsDownAsk) return DisplaySettings.DownTickColor.Color;
            }
            else if (colname == "Bid")
            {
                if (coh.Tracker.IsUpBid) return DisplaySettings.UpTickColor.Color;
                else if (coh.Tracker.IsDownBid) return DisplaySettings.DownTickColor.Color;
            }
            else if (colname == "Last")
            {
                if (coh.Tracker.IsNewHigh) return DisplaySettings.NewHighColor.Color;
                else if (coh.Tracker.IsNewLow) return DisplaySettings.NewLowColor.Color;
            }

            return Color.Transparent;
        }


        /// <summary>
        /// Resolves the background in this order: the column's custom color for the current
        /// CustomColor mode, then the default column's color if that is Empty. Selection overrides
        /// both. If the result is still Empty, the rotating row color applies. In any other
        /// CustomColor mode, only selection and row rotation decide.
        /// </summary>
        private Color GetCellColor(int rowindex, string colname, bool selected)
        {
            Color backgroundColor = Color.Empty;

            ContractOrHeader coh = List[rowindex];
            IColumn<ContractOrHeader> column = ColumnView[colname];

            if (CustomColor == BRIRETO.WinForms.ExtListView.CustomColor.Back)
            {
                backgroundColor = column.GetColor(coh);
                if (backgroundColor == Color.Empty)
                {
                    backgroundColor = ColumnView.DefaultColumn.GetColor(coh);
                }
            }
            else if (CustomColor == BRIRETO.WinForms.ExtListView.CustomColor.BackAndFore)
            {
                backgroundColor = column.GetBackColor(coh);

                if (backgroundColor == Color.Empty)
                {
                    backgroundColor = ColumnView.DefaultColumn.GetBackColor(coh);
                }
            }

            // The raw entry, null or not, is what the column color calls received. Empty replaces
            // a null entry only for the row-rotation step.
            if (coh == null) coh = Empty;

            if (selected)
            {
                backgroundColor = DisplaySettings.SelectedRowColor.Color;
            }

            if (backgroundColor == Color.Empty)
            {
                backgroundColor = GetRotateColor(rowindex, coh);
            }

            return backgroundColor;
        }

        /// <summary>
        /// With rotation on, rows alternate in bands of RowsToRotateEvenRowColor, which must be
        /// nonzero. With a band of 2, rows 0-1 get OddRowColor, rows 2-3 EvenRowColor, and rows 4-5
        /// OddRowColor again. With rotation off, null or empty entries get OddRowColor and all
        /// others EvenRowColor.
        /// </summary>
        private Color GetRotateColor(int rowindex, ContractOrHeader coh)
        {
            Color backgroundColor = Color.Transparent;

            if (DisplaySettings.RotateEvenRowColor)
            {
                backgroundColor = (rowindex / DisplaySettings.RowsToRotateEvenRowColor) % 2 == 1
                    ? DisplaySettings.EvenRowColor.Color
                    : DisplaySettings.OddRowColor.Color;
            }
            else
            {
                if (coh == null || coh.IsEmpty)
                {
                    backgroundColor = DisplaySettings.OddRowColor.Color;
                }
                else
                {
                    backgroundColor = DisplaySettings.EvenRowColor.Color;
                }
            }

            return backgroundColor;
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            base.OnDrawColumnHeader(e);
        }

        /// <summary>
        /// Draws an inverted row's first cell, the column title, in the control's own font and the
        /// system text color instead of the display settings.
        /// </summary>
        private void DrawHeaderItem(DrawListViewSubItemEventArgs e)
        {
            TextFormatFlags flags = TextFormatFlags.Default;

            flags |= TextFormatFlags.WordEllipsis;
            flags |= TextFormatFlags.NoPrefix;
            flags |= TextFormatFlags.VerticalCenter;

            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, e.Bounds, SystemColors.ControlText, flags);
        }

        /// <summary>
        /// Unless symbols are laid out as columns, each in-range row and all of its subitems get
        /// the rotating row background. This way rows painted by the base drawing path still
        /// alternate colors.
        /// </summary>
        protected override ListViewItem CreateItem(int index)
        {
            var item = base.CreateItem(index);

            if (!DisplaySettings.SymbolsAsColumns)
            {
                if (index >= 0 && index < List.Count)
                {
                    item.UseItemStyleForSubItems = true;

                    item.BackColor = GetRotateColor(index, List[index]);

                    for (int i = 0; i < item.SubItems.Count; i++)
                    {
                        item.SubItems[i].BackColor = item.BackColor;
                    }
                }
            }

            return item;
        }

        protected void OnDrawSubItemHorizontally(DrawListViewSubItemEventArgs e)
        {
            if(e.Item == null)
                return;

            ContractOrHeader contractOrHeader = e.Item.Tag as ContractOrHeader;

            // Header rows are skipped here because OnDrawItem already painted them across the full
            // row.
            if (contractOrHeader != null && contractOrHeader.IsHeader)
                return;

            if (contractOrHeader == null) contractOrHeader = Empty;

            string columnname = Columns[e.ColumnIndex].Name;

            // Uses the base drawing only when nothing custom applies. That means the column is not
            // Trend, it has no tick highlight, the selection uses the system highlight color, and
            // both grids are off. If any of these differs, the cell is fully owner-painted.
            if (
                (columnname != "Trend") &&
                (!(columnname == "Ask" || (columnname == "Bid") || (columnname == "Last")) || DisplaySettings.HighlightMethod == HighlightMethod.None) &&
                (DisplaySettings.SelectedRowColor.Color == SystemColors.Highlight) &&
                (!DisplaySettings.ShowVerticalGrid) &&
                (!DisplaySettings.ShowHorizontalGrid))
            {
                base.OnDrawSubItem(e);
            }
            else
            {
                bool selected = e.Item.Selected;

                Color backgroundColor = GetCellColor(e.ItemIndex, columnname, selected);
                Color foreColor = GetHighlightCellColor(e.ItemIndex, columnname, selected);

                // With Cell highlighting and an active tick color, the background fill is skipped
                // because HighlightCell fills the cell with the tick color anyway.
                if (foreColor == Color.Transparent || DisplaySettings.HighlightMethod != HighlightMethod.Cell)
                {
                    FillCell(e, backgroundColor);
                }

                HighlightCell(e.Graphics, e.Bounds, foreColor);

                if (columnname == "Trend")
                {
                    contractOrHeader.Tracker.DrawTrend(e.Graphics, e.Bounds, DisplaySettings);
                }
                else
                {
                    ColumnHeader ch = Columns[e.ColumnIndex];

                    // Text alignment follows the column header. Anything other than Left or Center
                    // is drawn right-aligned.
                    TextFormatFlags flags = (ch.TextAlign == HorizontalAlignment.Left
                        ? TextFormatFlags.Default
                        : ch.TextAlign == HorizontalAlignment.Center
                        ? TextFormatFlags.HorizontalCenter
                        : TextFormatFlags.Right);

                    flags |= TextFormatFlags.WordEllipsis;
                    flags |= TextFormatFlags.NoPrefix;
                    flags |= TextFormatFlags.VerticalCenter;

                    // A highlighted, unselected cell uses the default font color over its tick
                    // color. Selected or unhighlighted cells take their color from
                    // GetHighlightTextColor.
                    Color fontColor = foreColor == Color.Transparent || foreColor == Color.Empty || selected
                        ? GetHighlightTextColor(e.ItemIndex, columnname, e.SubItem, selected)
                        : DisplaySettings.DefaultFontColor.Color;

                    TextRenderer.DrawText(e.Graphics, e.SubItem.Text, DisplaySettings.DefaultFont, e.Bounds, fontColor, flags);
                }


                DrawGridLines(e.Graphics, e.Bounds);
            }
        }
        #endregion

        /// <summary>
        /// When both grids are on and the cached pens share a color, one rectangle draws all four
        /// edges. Otherwise the options swap in the inverted layout: normally the horizontal option
        /// draws the top and bottom edges, but with ColumnsAsRows those edges follow the vertical
        /// option and its pen, and the side edges follow the horizontal one.
        /// </summary>
        private void DrawGridLines(Graphics g, Rectangle r)
        {
            if (DisplaySettings.ShowVerticalGrid && DisplaySettings.ShowHorizontalGrid && _verGridPen.Color == _horGridPen.Color)
            {
                g.DrawRectangle(_horGridPen, r);
                return;
            }

            if (ColumnsAsRows ? DisplaySettings.ShowVerticalGrid : DisplaySettings.ShowHorizontalGrid)
            {
                Pen p = ColumnsAsRows ? _verGridPen : _horGridPen;
                g.DrawLine(p, r.Left, r.Top, r.Right, r.Top);
                g.DrawLine(p, r.Left, r.Bottom, r.Right, r.Bottom);
            }

            if (ColumnsAsRows ? DisplaySettings.ShowHorizontalGrid : DisplaySettings.ShowVerticalGrid)
            {
                Pen p = ColumnsAsRows ? _horGridPen : _verGridPen;
                g.DrawLine(p, r.Left, r.Top, r.Left, r.Bottom);
                g.DrawLine(p, r.Right, r.Top, r.Right, r.Bottom);
            }
        }

        #endregion
        #region Drag and Drop

        #region DragSource

        /// <summary>
        /// Drags start only in the normal layout. _isDrag stays set for the whole blocking
        /// DoDragDrop call, so a drop back onto this list is treated as a reorder. The finally
        /// block clears it even if the drag throws.
        /// </summary>
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            if (ColumnsAsRows)
            {
                return;
            }

            // Dropping is enabled so the dragged rows can land back on this list.
            AllowDrop = true;

            try
            {
                _isDrag = true;
                base.OnItemDrag(e);

                if (EnableDragDrop)
                {
                    DataObject obj = new DataObject();

                    // The payload is the selected contracts in SelectedIndices order. It is stored
                    // under the List<ContractOrHeader> type key that GetAllowedDropEffects and
                    // OnDragDrop look for.
                    obj.SetData(typeof(List<ContractOrHeader>), SelectedIndices.Cast<int>().Select(i => List[i]).ToList());

                    DoDragDrop(obj, DragDropEffects.Move);
                }
            }
            finally
            {
                _isDrag = false;
            }
            // Owner drawing is turned back on once the drag operation has returned.
            OwnerDraw = true;
        }
        #endregion
        #region TargetSource

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            drgevent.Effect = GetAllowedDropEffects(drgevent);
        }

        /// <summary>
        /// While dragging, the item under the cursor is scrolled into view and the list is
        /// repainted. The effect is set first so an early return still reports one. _inDragOver
        /// makes a nested call return without scrolling or refreshing, and any exception sets the
        /// effect to None.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            e.Effect = GetAllowedDropEffects(e);

            Point Position;

            try
            {
                if (_inDragOver)
                    return;

                _inDragOver = true;

                // e.X and e.Y are screen coordinates, so they are converted to client space before
                // hit-testing.
                Position = PointToClient(new Point(e.X, e.Y));

                ListViewItem item = GetItemAt(Position.X, Position.Y);

                if (item == null)
                    return;

                item.EnsureVisible();

                Refresh();

                e.Effect = GetAllowedDropEffects(e);
            }
            catch
            {
                e.Effect = DragDropEffects.None;
            }
            finally
            {
                _inDragOver = false;
            }
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            Point pointPosition = PointToClient(new Point(e.X, e.Y));

            // The drop index is the item under the cursor, or the end of the list when the drop
            // lands below the last item.
            int index = GetItemAt(pointPosition.X, pointPosition.Y)?.Index ?? ItemsCount;

            BeginUpdate();

            try
            {
                // Reorders within this list. Selected rows are cloned into a working list at the
                // drop index and the originals are removed. For example, A B C D with B selected,
                // dropped on D at index 3, becomes A B C B' D and then A C B' D. The contracts are
                // then written back from the items' tags in that order, and the moved rows are
                // selected again.
                if (_isDrag)
                {
                    List<ListViewItem> selectedItems = new List<ListViewItem>();
                    List<ListViewItem> items = new List<ListViewItem>();

                    for (int i = 0; i < List.Count; i++)
                    {
                        // Tags are refreshed from List first, because the new order is read back
                        // from them, clones included.
                        Items[i].Tag = List[i];

                        items.Add(Items[i]);

                        if (Items[i].Selected)
                            selectedItems.Add(Items[i]);
                    }

                    var indexedItems = new List<ListViewItem>();

                    foreach (ListViewItem lvitem in selectedItems)
                    {
                        var clone = (ListViewItem)lvitem.Clone();
                        items.Insert(index, clone);

                        indexedItems.Add(clone);

                        index++;
                    }

                    foreach (ListViewItem selectedItem in selectedItems)
                    {
                        items.Remove(selectedItem);
                    }

                    // The selection is rebuilt so that it points at the moved rows in their new
                    // positions.
                    SelectedIndices.Clear();

                    for (int i = 0; i < List.Count; i++)
                    {
                        List.SetContract(i, items[i].Tag as ContractOrHeader);

                        if (indexedItems.Contains(items[i]))
                        {
                            SelectedIndices.Add(i);
                        }
                    }

                    ClearCache(-1);

                    Refresh();

                    if (LocalDrop != null)
                        LocalDrop();
                }
                else
                {
                    // A drop from elsewhere is tried first as contract-or-header items, then as
                    // plain contracts wrapped in new ContractOrHeader objects.
                    if (!TryInsert<ContractOrHeader>(index, e.Data, ch => ch))
                    {
                        TryInsert<IContract>(index, e.Data, c => new ContractOrHeader(c));
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Returns false if the format is absent or the payload is a COM object. Otherwise each
        /// item not already listed is cloned and inserted in payload order from the drop index
        /// onward. A transparent-proxy item stops the loop and returns false, leaving earlier items
        /// inserted. Otherwise the result is true, even when every item already existed and nothing
        /// was added.
        /// </summary>
        private bool TryInsert<T>(int dropIndex, IDataObject data, Converter<T, ContractOrHeader> getCoH)
        {
            if (data.GetDataPresent(typeof(List<T>)))
            {
                object drag = data.GetData(typeof(List<T>));

                if (drag.GetType().IsCOMObject)
                    return false;

                foreach (T coh in (List<T>)drag)
                {
                    if (System.Runtime.Remoting.RemotingServices.IsTransparentProxy(coh))
                        return false;

                    ContractOrHeader cohTransformed = getCoH(coh);
                    if (!Exists(cohTransformed))
                    {
                        // A clone is inserted, not the dragged object itself, so the source and
                        // this list hold different instances. A null conversion result inserts
                        // null.
                        List.Insert(dropIndex, cohTransformed == null ? null : getCoH(coh).Clone());
                        dropIndex++;
                    }
                }

                return true;
            }

            return false;
        }


        /// <summary>
        /// Wraps the contract in a new object and searches with IndexOf, so a match depends on the
        /// wrapper's equality rather than on finding the same instance.
        /// </summary>
        public bool Exists(IContract contract)
        {
            return Exists(new ContractOrHeader(contract));
        }

        public bool Exists(ContractOrHeader coh)
        {
            return List.IndexOf(coh) > -1;
        }


        #endregion      
        #endregion
        #region ListView Events

        
        /// <summary>
        /// In the inverted layout every click resets the columns before the base click handling
        /// runs.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (ColumnsAsRows) ResetColumns();

            base.OnClick(e);
        }

        /// <summary>
        /// Closes any open cell editor first. Then a header row is edited in the dedicated text
        /// box, and any other row opens the normal editor for the clicked cell.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            if (CurrentEditor != null) HideEditor(true);

            ContractOrHeader cohEdit = SelectedObject;

            if (cohEdit != null && cohEdit.IsHeader)
            {
                ListViewItem cursorItem = CursorItem;
                EditItem = cursorItem;

                // Initialize and show the TextBox
                heditor.Font = DisplaySettings.HeaderFont;
                heditor.Text = cohEdit.Header;
                heditor.Bounds = cursorItem.Bounds;
                // A single-line text box can keep a height set by its font. In that case it is
                // centered on the row, so a 20-pixel box over a 30-pixel row moves down 5 pixels.
                if (heditor.Bounds.Height != cursorItem.Bounds.Height)
                {
                    Rectangle r = heditor.Bounds;
                    r.Y = cursorItem.Bounds.Y + (cursorItem.Bounds.Height - r.Height) / 2;
                    heditor.Bounds = r;
                }
                heditor.Visible = true;
                heditor.Focus();
                heditor.Select();
            }
            else
            {
                ShowEditor(CursorItem, CursorSubItem);
            }
        }

        private void heditor_LostFocus(object sender, EventArgs e)
        {
            heditor.Visible = false;
        }

        /// <summary>
        /// Keeps the header text box over the edited row whenever the base moves its editors.
        /// Returns early if the edited item no longer exists.
        /// </summary>
        protected override void MoveEditor()
        {
            base.MoveEditor();

            if (EditItem == null || EditItem.Index >= Items.Count)
                return;

            ContractOrHeader cohEdit = SelectedObject;

            if (cohEdit != null && cohEdit.IsHeader)
            {
                heditor.Bounds = EditItem.Bounds;
            }
        }

        #endregion

        /// <summary>
        /// Guards OnDragOver against nested calls.
        /// </summary>
        private bool _inDragOver;
        /// <summary>
        /// Set only while this list is the source of an active drag.
        /// </summary>
        private bool _isDrag;
        /// <summary>
        /// Lets another control pass a drop to this list. The drop position is still computed from
        /// the event's screen coordinates relative to this control.
        /// </summary>
        public void DoManualDrop(DragEventArgs drgevent)
        {
            OnDragDrop(drgevent);
        }

        /// <summary>
        /// This list's own rows dropped back onto it report Move. Contract-or-header lists from any
        /// other source, and plain contract lists, report Copy. Anything else is refused.
        /// </summary>
        public DragDropEffects GetAllowedDropEffects(DragEventArgs drgevent)
        {
            if (drgevent.Data.GetDataPresent(typeof(List<ContractOrHeader>)))
            {
                return _isDrag
                    ? DragDropEffects.Move
                    : DragDropEffects.Copy;
            }

            if (drgevent.Data.GetDataPresent(typeof(List<IContract>)))
            {
                return DragDropEffects.Copy;
            }

            return DragDropEffects.None;
        }
    }
}
