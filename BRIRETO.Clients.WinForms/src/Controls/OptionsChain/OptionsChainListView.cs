/*
 * An owner-drawn, editable list view for an options chain: each ChainItem row holds a call and a
 * put contract on either side of a center column, and a null row is a group header. Painting
 * shades in-the-money cells, outlines the selected option and draws the center column, while mouse
 * and arrow-key handlers keep one selected contract and raise SelectedOptionContractChanged.
 * Column layout comes from three state sets (normal, greeks, puts), and UpdateColumns must run
 * after any of them changes. UpdateColumns rebuilds ColumnStates and VisibleColumnStatesCount, and
 * both painting and reordering use that count to split the display into the call side and the put
 * side. Header painting also detects horizontal scrolling and re-raises it as HorizontalScroll.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using ListView = System.Windows.Forms.ListView;

namespace BRIRETO.Clients.WinForms.Controls.OptionsChain
{
    public class OptionsChainListView : ExtEditableListView<ChainItem, OptionsChainList, OptionsChainView>
    {
        public OptionsChainListView()
        {
            CenterColumnColor = Color.LightGray;
            GroupRowColor = Color.Khaki;
            InMoneyColor = Color.PaleGoldenrod;
            SelectionPen = Pens.Gray;

            // Every text draw in this control shares these flags: text is truncated with an
            // ellipsis and centered horizontally and vertically.
            _textFormatFlags = TextFormatFlags.EndEllipsis;
            _textFormatFlags |= TextFormatFlags.HorizontalCenter;
            _textFormatFlags |= TextFormatFlags.VerticalCenter;

            // Each set reads its current view, then its column visibility is adjusted; the flag
            // passed to AdjustVisibility is false for the normal set and true for the greeks set.
            _columnStatesNormal.CheckCurrentViewBeforeRead();
            OptionsContractView.AdjustVisibility(_columnStatesNormal, false);
            _columnStatesGreeks.CheckCurrentViewBeforeRead();
            OptionsContractView.AdjustVisibility(_columnStatesGreeks, true);

            // The puts set starts as a copy of whichever set ColumnStatesCurrent picks.
            ColumnStatesCurrent.CopyTo(_columnStatesPuts);
        }

        #region Scroll

        /// <summary>
        /// An nBar value of 0 asks Win32 for the horizontal scroll bar position.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetScrollPos(IntPtr hWnd, int nBar);

        private readonly TextFormatFlags _textFormatFlags;
        /// <summary>
        /// The last horizontal scroll position seen, so HorizontalScroll fires only when the
        /// position changes.
        /// </summary>
        private int _leftOffset;

        #endregion Scroll

        #region Colors

        public Color CenterColumnColor { get; set; }

        public Color GroupRowColor { get; set; }

        public Color InMoneyColor { get; set; }

        public Pen SelectionPen { get; set; }

        #endregion Colors

        #region Underlying

        public IContract Underlying { get; set; }

        #endregion Underlying

        #region Selection

        public IContract SelectedOptionContract { get; private set; }

        /// <summary>
        /// The row index of SelectedOptionContract, or -1 when nothing is selected; it lets the old
        /// row be redrawn before the selection moves.
        /// </summary>
        private int _selectedOptionIndex = -1;

        /// <summary>
        /// Set on every mouse down, right clicks included, and null when the hit is not a call or
        /// put cell; the selection itself changes only on a left click.
        /// </summary>
        public IContract ClickedOptionContract { get; private set; }

        #endregion Selection

        #region ColumnStates

        private readonly TColumnStates<IContract, ColumnState> _columnStatesNormal = new TColumnStates<IContract, ColumnState>(new OptionsContractView(false, true));
        private readonly TColumnStates<IContract, ColumnState> _columnStatesGreeks = new TColumnStates<IContract, ColumnState>(new OptionsContractView(true, true));
        private readonly TColumnStates<IContract, ColumnState> _columnStatesPuts = new TColumnStates<IContract, ColumnState>(new OptionsContractView(true, true));

        public TColumnStates<IContract, ColumnState> ColumnStatesNormal => _columnStatesNormal;

        public TColumnStates<IContract, ColumnState> ColumnStatesPuts => _columnStatesPuts;

        public TColumnStates<IContract, ColumnState> ColumnStatesGreeks => _columnStatesGreeks;

        /// <summary>
        /// Call-side states depend on the Greeks flag, but the put side always reads
        /// _columnStatesPuts.
        /// </summary>
        public TColumnStates<IContract, ColumnState> ColumnStatesCurrent => ColumnView.Greeks ? ColumnStatesGreeks : ColumnStatesNormal;

        /// <summary>
        /// Visible first-side states plus one for the center column. In the CallsPuts layout,
        /// display indexes below this value belong to the call side, and this value minus one is
        /// the center column.
        /// </summary>
        public int VisibleColumnStatesCount { get; private set; }

        #endregion

        public OptionsChainView ColumnView => _columnView as OptionsChainView;

        private bool _SynchronizeColumnsOrder = true;
        public bool SynchronizeColumnsOrder
        {
            get => _SynchronizeColumnsOrder;
            set
            {
                if (_SynchronizeColumnsOrder != value)
                {
                    _SynchronizeColumnsOrder = value;
                    // Turning sync on rebuilds the columns, and UpdateColumns then copies the
                    // current set into the puts set. Turning it off leaves the current layout as
                    // it is.
                    if (_SynchronizeColumnsOrder)
                    {
                        UpdateColumns();
                        OnColumnWidthChanged(new ColumnWidthChangedEventArgs(0));
                    }
                }
            }
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            int newLeftOffset;
            try
            {
                newLeftOffset = GetScrollPos(Handle, 0);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                newLeftOffset = _leftOffset; // no user32 (Mono): the header keeps its offset
            }
            // Scrolling is reported before the header is drawn, and only when the offset has
            // changed.
            if (newLeftOffset != _leftOffset)
            {
                OnHorizontalScroll(newLeftOffset);
                _leftOffset = newLeftOffset;
            }

            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        public event Action<int> HorizontalScroll;
        private void OnHorizontalScroll(int offset)
        {
            if (HorizontalScroll != null)
                HorizontalScroll(offset);
        }

        /// <summary>
        /// Only group-header rows (null entries) are painted here; option cells are painted per
        /// sub-item in OnDrawSubItem.
        /// </summary>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            if (!IsInWmPaintMsg)
                return;

            // The header caption comes from the GroupName of the row after the null entry.
            if (List.Count > e.ItemIndex && List[e.ItemIndex] == null)
            {
                string text = List[e.ItemIndex + 1].GroupName;
                using (var brush = new SolidBrush(GroupRowColor))
                    e.Graphics.FillRectangle(brush, e.Bounds);

                int itemLeft = 0;
                int column = 0;
                // In CallsPuts the caption is drawn twice: over the call columns left of the
                // center, and over everything right of it. Example: call widths 60, 60 and 60 with
                // the center (index 3) at width 80 give a first rectangle 180 wide and a second
                // one starting at X+260.
                if (ColumnView.Type == OptionChainType.CallsPuts)
                {
                    column = VisibleColumnStatesCount - 1;
                    for (int i = 0; i < column; i++)
                        itemLeft += Columns[i].Width;

                    var textRect = new Rectangle(e.Bounds.X, e.Bounds.Y, itemLeft, e.Bounds.Height);
                    TextRenderer.DrawText(e.Graphics, text, Font, textRect, Color.Black, _textFormatFlags);
                }

                // In the other layouts column stays 0, so only the first column's width is skipped
                // before the caption.
                itemLeft += Columns[column].Width;
                var textBounds = new Rectangle(e.Bounds.X + itemLeft, e.Bounds.Y, e.Bounds.Width - itemLeft, e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, text, Font, textBounds, Color.Black, _textFormatFlags);
            }
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            if (!IsInWmPaintMsg)
                return;

            // Headers are mapped back to view columns through their Tag; a header with no matching
            // column is left unpainted.
            int columnStateIndex = ColumnView.Columns.IndexOf(e.Header.Tag as IColumn<ChainItem>);
            if (columnStateIndex == -1)
                return;

            var columnType = ColumnView.GetColumnType(columnStateIndex);

            // The center column is painted on every row, group headers included, before the
            // null-row check below.
            if (columnType == OptionChainColumnType.Center)
            {
                DrawCenterColumnItem(e);
                return;
            }

            if (e.ItemIndex >= List.Count || List[e.ItemIndex] == null)
                return;

            bool isPut = columnType == OptionChainColumnType.Put;
            var c = isPut ? List[e.ItemIndex].PutContract : List[e.ItemIndex].CallContract;
            // A row with no contract on this side leaves the cell unpainted.
            if (c == null)
            {
                return;
            }

            bool hasPrice = Underlying?.CurrentPrice != null;

            DrawColumnItem(e, isPut, hasPrice);

            // The outline is drawn only on cells of the side that holds the selected contract.
            if (c == SelectedOptionContract)
                DrawFocusRect(e, columnType);

            string text = e.ItemIndex == -1 ? e.Item.Text : e.SubItem.Text;
            var font = e.ItemIndex == -1 ? e.Item.Font : e.SubItem.Font;
            var color = e.ItemIndex == -1 ? e.Item.ForeColor : e.SubItem.ForeColor;
            TextRenderer.DrawText(e.Graphics, text, font, e.Bounds, color, _textFormatFlags);
        }

        /// <summary>
        /// Outlines the run of adjacent same-type cells as one box. Every cell gets top and bottom
        /// lines, only the first cell of the run gets a left edge, and only the last gets a right
        /// edge.
        /// </summary>
        private void DrawFocusRect(DrawListViewSubItemEventArgs e, OptionChainColumnType clickedColType)
        {
            bool isLeftSame = e.Header.Index != 0 && ColumnView.GetColumnType(ToColumnIndex(e.Header.Index - 1)) == clickedColType;
            bool isRightItem = e.Header.Index == Columns.Count - 1 || ColumnView.GetColumnType(ToColumnIndex(e.Header.Index + 1)) != clickedColType;
            // The right edge of the call side is inset by 2 pixels instead of 1.
            int shift = isRightItem && clickedColType == OptionChainColumnType.Call ? 2 : 1;
            e.Graphics.DrawLine(SelectionPen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Right - shift, e.Bounds.Top);
            e.Graphics.DrawLine(SelectionPen, e.Bounds.Left, e.Bounds.Bottom - 1, e.Bounds.Right - shift, e.Bounds.Bottom - 1);
            if (!isLeftSame)
                e.Graphics.DrawLine(SelectionPen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Left, e.Bounds.Bottom - 1);
            if (isRightItem)
                e.Graphics.DrawLine(SelectionPen, e.Bounds.Right - shift, e.Bounds.Top, e.Bounds.Right - shift, e.Bounds.Bottom - 1);
        }

        /// <summary>
        /// Converts a header position to its index in ColumnView.Columns through the header Tag;
        /// the result is -1 when the Tag is not one of the view's columns.
        /// </summary>
        private int ToColumnIndex(int headerIndex) => ColumnView.Columns.IndexOf(Columns[headerIndex].Tag as IColumn<ChainItem>);


        /// <summary>
        /// Shades in-the-money cells: a put when the last price is below its strike, a call when it
        /// is at or above its strike. Example: with a last price of 100, a put at 105 and a call at
        /// 95 are shaded, but a call at 105 is not. Other cells get the default background.
        /// </summary>
        private void DrawColumnItem(DrawListViewSubItemEventArgs e, bool isPut, bool hasPrice)
        {
            // A cell with the list's default background uses InMoneyColor directly; a cell with
            // its own background blends that color with InMoneyColor.
            using (var brush = new SolidBrush(e.SubItem.BackColor == e.Item.ListView.BackColor ? InMoneyColor : Tools.MixColor(e.SubItem.BackColor, InMoneyColor, 2)))
            {
                if (hasPrice & isPut && Underlying.CurrentPrice.LastPrice < List[e.ItemIndex].PutContract.Strike)
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                    return;
                }
                if (hasPrice && !isPut && Underlying.CurrentPrice.LastPrice >= List[e.ItemIndex].CallContract.Strike)
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                    return;
                }
                e.DrawBackground();
            }
        }

        private void DrawCenterColumnItem(DrawListViewSubItemEventArgs e)
        {
            using (var brush = new SolidBrush(CenterColumnColor))
                e.Graphics.FillRectangle(brush, e.Bounds);

            // Text is drawn only for real rows; group headers get just the fill and borders.
            if (List.Count > e.ItemIndex && List[e.ItemIndex] != null)
                TextRenderer.DrawText(e.Graphics, ((IColumn<ChainItem>)e.Header.Tag).GetString(List[e.ItemIndex]), Font, e.Bounds, Color.Black, _textFormatFlags);
            // Gray vertical lines on both edges frame the center column, and the last row adds a
            // bottom line to close it.
            e.Graphics.DrawLine(Pens.Gray, e.Bounds.Left - 1, e.Bounds.Top, e.Bounds.Left - 1, e.Bounds.Bottom);
            e.Graphics.DrawLine(Pens.Gray, e.Bounds.Right - 1, e.Bounds.Top, e.Bounds.Right - 1, e.Bounds.Bottom);
            if (e.ItemIndex == List.Count - 1)
                e.Graphics.DrawLine(Pens.Gray, e.Bounds.Left - 1, e.Bounds.Bottom, e.Bounds.Right - 1, e.Bounds.Bottom);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var hit = HitTest(e.X, e.Y);
            IContract contract = null;
            if (hit.Item != null && hit.SubItem != null)
            {
                // The row object comes from the item Tag, and the column type comes from the
                // sub-item's position, so a click on the center column or a group row yields a
                // null contract.
                var item = (ChainItem)hit.Item.Tag;
                if (item != null)
                {
                    int colInd = hit.Item.SubItems.IndexOf(hit.SubItem);
                    var colType = ColumnView.GetColumnType(ToColumnIndex(colInd));
                    contract = colType == OptionChainColumnType.Call ? item.CallContract
                        : colType == OptionChainColumnType.Put ? item.PutContract : null;
                }
            }

            ClickedOptionContract = contract;

            // A left click on a different cell clears or changes the selection. The old and the
            // new rows are both redrawn so the outline moves, and then the change event is raised.
            if ((e.Button & MouseButtons.Left) != 0 && SelectedOptionContract != contract)
            {
                SelectedOptionContract = contract;
                RedrawItem(_selectedOptionIndex);
                _selectedOptionIndex = hit.Item?.Index ?? -1;
                RedrawItem(_selectedOptionIndex);

                OnSelectedOptionContractChanged();
            }
            base.OnMouseDown(e);
        }

        /// <summary>A double click on the bid or ask of an option fills an order ticket with it.</summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var hit = HitTest(e.X, e.Y);
            // Acts only when the preceding mouse down hit a call or put cell; a true flag is
            // passed for the Bid column.
            if (ClickedOptionContract == null || hit.Item == null || hit.SubItem == null)
                return;
            var title = (Columns[hit.Item.SubItems.IndexOf(hit.SubItem)].Tag as IColumn<ChainItem>)?.Title.Trim();
            if (title == "Bid" || title == "Ask")
                ColumnView.RaisePopulate(ClickedOptionContract, title == "Bid");
        }

        private void RedrawItem(int ind)
        {
            // Out-of-range indexes, including -1, are ignored.
            if (ind >= 0 && ind < List.Count)
                RedrawItems(ind, ind, true);
        }

        private void OnSelectedOptionContractChanged()
        {
            SelectedOptionContractChanged?.Invoke(SelectedOptionContract);
        }

        public delegate void ContractChangedHandler(IContract contract);
        public event ContractChangedHandler SelectedOptionContractChanged;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            IContract newOptionContract = null;
            int newIndex = -1;

            // With no selection, Down picks the topmost call, or the topmost put when no row has a
            // call.
            if (SelectedOptionContract == null)
            {
                if (e.KeyCode == Keys.Down && List.Count >= 0)
                {
                    newOptionContract = GetFirstOption(0, true, true, false, out newIndex)
                        ?? GetFirstOption(0, true, true, true, out newIndex);
                }
            }
            else
            {
                // Up and Down move to the nearest row in that direction with a contract on the
                // same side, skipping group rows.
                if (e.KeyCode == Keys.Down)
                    newOptionContract = GetFirstOption(_selectedOptionIndex, true, false, SelectedOptionContract.IsPut, out newIndex);
                if (e.KeyCode == Keys.Up)
                    newOptionContract = GetFirstOption(_selectedOptionIndex, false, false, SelectedOptionContract.IsPut, out newIndex);
                // Left from a put jumps to a call on the same row or below, else to the nearest
                // one above. Right from a call does the same toward puts.
                if (e.KeyCode == Keys.Left && SelectedOptionContract.IsPut)
                    newOptionContract = GetFirstOption(_selectedOptionIndex, true, true, false, out newIndex)
                        ?? GetFirstOption(_selectedOptionIndex, false, false, false, out newIndex);
                if (e.KeyCode == Keys.Right && !SelectedOptionContract.IsPut)
                    newOptionContract = GetFirstOption(_selectedOptionIndex, true, true, true, out newIndex)
                        ?? GetFirstOption(_selectedOptionIndex, false, false, true, out newIndex);
            }

            if (newOptionContract != null)
            {
                // Keyboard moves set both the clicked and the selected contract, and they redraw
                // the old and new rows just as a click does.
                ClickedOptionContract = SelectedOptionContract = newOptionContract;
                RedrawItem(_selectedOptionIndex);
                _selectedOptionIndex = newIndex;
                if (newIndex > 0)
                    EnsureVisible(newIndex);
                RedrawItem(_selectedOptionIndex);

                OnSelectedOptionContractChanged();
            }

            // The base SelectedObject follows the row of the selected option.
            if (_selectedOptionIndex >= 0 && _selectedOptionIndex < List.Count)
                SelectedObject = List[_selectedOptionIndex];
        }

        /// <summary>
        /// Steps one row at a time from startIndex, or from the next row in the search direction
        /// when useFirst is false, and skips null rows. It returns the first contract found on the
        /// requested side, or null with newInd set to -1. Example: startIndex 4 searching down with
        /// useFirst false checks rows 5, 6 and so on.
        /// </summary>
        private IContract GetFirstOption(int startIndex, bool isSearchDown, bool useFirst, bool isSearchPut, out int newInd)
        {
            var indDelta = isSearchDown ? 1 : -1;
            if (!useFirst)
                startIndex += indDelta;
            while (startIndex < List.Count && startIndex >= 0)
            {
                var item = List[startIndex];
                if (item != null)
                {
                    if (isSearchPut && item.PutContract != null)
                    {
                        newInd = startIndex;
                        return List[startIndex].PutContract;
                    }
                    if (!isSearchPut && item.CallContract != null)
                    {
                        newInd = startIndex;
                        return List[startIndex].CallContract;
                    }
                }
                startIndex += indDelta;
            }
            newInd = -1;
            return null;
        }

        protected override void OnColumnReordered(ColumnReorderedEventArgs e)
        {
            // The list view's own reorder is always cancelled; an accepted move is applied to the
            // state sets and the columns are rebuilt.
            e.Cancel = true;
            var clickedType = ColumnView.GetColumnType(ToColumnIndex(e.OldDisplayIndex));
            var newType = ColumnView.GetColumnType(ToColumnIndex(e.NewDisplayIndex));
            // Only moves within one column type are honored, such as call onto call.
            if (clickedType == newType)
            {
                // With sync on, both sets move with the same indexes; with it off, only the set on
                // the dragged side moves.
                if (_SynchronizeColumnsOrder || clickedType == OptionChainColumnType.Call)
                    ColumnStatesCurrent.MoveColumnState(GetColumnStateIndex(e.OldDisplayIndex), GetColumnStateIndex(e.NewDisplayIndex));

                if (_SynchronizeColumnsOrder || clickedType == OptionChainColumnType.Put)
                    _columnStatesPuts.MoveColumnState(GetColumnStateIndex(e.OldDisplayIndex), GetColumnStateIndex(e.NewDisplayIndex));

                UpdateColumns();
                OnColumnWidthChanged(new ColumnWidthChangedEventArgs(e.NewDisplayIndex));
            }
        }

        /// <summary>
        /// Converts a display index to a position within its side's state set. Example: in
        /// CallsPuts with three visible calls the count is 4, so display 2 maps to call state 2 and
        /// display 5 maps to put state 1. In other layouts the first-side mapping also subtracts 1.
        /// </summary>
        private int GetColumnStateIndex(int displayIndex) => displayIndex < VisibleColumnStatesCount
            ? displayIndex - (ColumnView.Type == OptionChainType.CallsPuts ? 0 : 1)
            : displayIndex - VisibleColumnStatesCount;

        public void SetupColumns()
        {
            // The columns are rebuilt only when the selector returns true.
            if (OptionsChainColumnSelector.Execute(this, OptionChainColumnType.Call))
            {
                UpdateColumns();
                OnColumnWidthChanged(new ColumnWidthChangedEventArgs(0));
            }
        }

        public void UpdateColumns()
        {
            // UpdateFlag stays true while ColumnStates is cleared and refilled, and it is reset
            // before ResetView.
            ColumnStates.UpdateFlag = true;
            ColumnStates.Clear();

            if (_SynchronizeColumnsOrder)
            {
                // With sync on, the puts set mirrors the current call-side set whenever puts are
                // shown.
                if (ColumnView.Type == OptionChainType.CallsPuts || ColumnView.Type == OptionChainType.Puts)
                    ColumnStatesCurrent.CopyTo(_columnStatesPuts);
            }

            var availableStates = GetAvailableStates();
            var availableStatesArr = availableStates.ToArray();

            // indexTo places each state at its position in the state set rather than its position
            // in the view. Example: with view columns A, B, center and call-state order B, A, the
            // list becomes B, A, center.
            var stateList = new List<ColumnState>(ColumnView.Columns.Count);
            int[] indexTo = new int[ColumnView.Columns.Count];

            int middleIndex = 0;
            foreach (var column in ColumnView.Columns)
            {
                if (column == ColumnView.CenterColumn)
                {
                    indexTo[stateList.Count] = stateList.Count;
                    stateList.Add(new ColumnState { Title = column.Title });
                    // Columns after the center are matched against the second-side states, offset
                    // by the number of entries before them.
                    middleIndex = stateList.Count;
                    availableStates = GetAvailableStates(true);
                    continue;
                }

                int i = 0;
                foreach (var vst in availableStates)
                {
                    if (column.Title.Trim() == vst.Title)
                    {
                        indexTo[i + middleIndex] = stateList.Count;
                        stateList.Add(new ColumnState { Title = column.Title, Visible = vst.Visible, Width = vst.Width });
                        break;
                    }
                    i++;
                }
            }

            for (int i = 0; i < stateList.Count; i++)
                ColumnStates.Add(stateList[indexTo[i]]);

            // Starts at 1 for the center column and counts only the visible first-side states.
            int visibleColumnCount = 1;
            foreach (var vst in availableStatesArr)
                if (vst.Visible)
                    visibleColumnCount++;

            VisibleColumnStatesCount = visibleColumnCount;

            ColumnStates.UpdateFlag = false;
            ResetView();
            OnColumnWidthChanged(null);
        }

        /// <summary>
        /// Returns the states of the chosen set whose titles appear among the view's trimmed column
        /// titles, in the set's order. The puts set is used for the second side in CallsPuts and
        /// for every call in the Puts layout; otherwise the current normal or greeks set is used.
        /// </summary>
        private List<ColumnState> GetAvailableStates(bool secondSide = false)
        {
            var availableColumnViewTitles = ColumnView.Columns.ConvertAll(c => c.Title.Trim());

            TColumnStates<IContract, ColumnState> source = ColumnStatesCurrent;
            if (ColumnView.Type == OptionChainType.CallsPuts & secondSide || ColumnView.Type == OptionChainType.Puts)
                source = ColumnStatesPuts;

            return source.Where(cs => availableColumnViewTitles.Contains(cs.Title)).ToList();

        }
    }
}
