/*
 * Draws a vertically scrolling price ladder, one row per price step, split into order, bid/ask,
 * center price and optional histogram columns, and turns mouse input into cell events for the
 * host. Cell contents live in PricedCellList collections keyed by integer tick index (price
 * divided by Step, rounded), so adding, removing, drawing and hit-testing all meet at
 * GetPriceIndex. BasePrice is the price of the top row; Scroll and CenterPrice move it, and its
 * setter may widen the price column and rerun InitFont. InitFont sizes rows and cells from the
 * font, and ApplyOptions turns those widths into the Columns layout that DrawItem, GetColumn and
 * GetRect walk. The Tracked prices are built with this control as their handler, and
 * OnValueChanged repaints only the old and new rows of a changed value.
 */
namespace BRIRETO.Clients.WinForms.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using LanguageExt;
    using static LanguageExt.Prelude;
    using BRIRETO.Clients.WinForms.Panels.Dom;
    using BRIRETO.Clients.WinForms.Properties;
    using BRIRETO.Domain.Common.Logging;

    /// <summary>
    /// Painting is fully custom: the background pass is suppressed and OnPaint fills every row
    /// itself.
    /// </summary>
    public class DOMListBox : Panel, ITrackHandler
    {
        public event HighlightedCallback Highlighted;

        public event FormatPriceDelegate FormatPrice;

        /// <summary>
        /// Each of these receives a CellMouseEventArgs built by GetEventArgs; CellDragged and
        /// CellsMarked fire only when a left-button drag or right-button selection ends in the
        /// column where it began.
        /// </summary>
        public event CellMouseDelegate CellClicked, CellMouseUp, CellMouseMove, CellMouseDown, CellDragged, CellsMarked, CellSelecting;

        public event CellHasAlertDelegate CellAlerted;

        public ToolTip ToolTip;
        public bool ShowLastVolume = true;
        public bool ShowPnLColumn = true;
        public bool HighlightLastPrice = true;
        public Color VolumeHistogramBackgroundColor = Color.White;
        public Color LastPriceBackgroundColor = Color.LightYellow;
        /// <summary>
        /// Each list maps a tick index to what is shown at that price in one column; GetList pairs
        /// LeftOrders with BuyOrder, RightOrders with SellOrder, and Bids, Asks and Histogram with
        /// their namesakes. The phantom lists are drawn under the order lists in the same cells.
        /// </summary>
        public readonly PricedCellList LeftOrders = new PricedCellList();
        public readonly PricedCellList RightOrders = new PricedCellList();
        public readonly PricedCellList Bids = new PricedCellList();
        public readonly PricedCellList Asks = new PricedCellList();
        public readonly PricedCellList Histogram = new PricedCellList();
        public readonly PricedCellList LeftPhantoms = new PricedCellList();
        public readonly PricedCellList RightPhantoms = new PricedCellList();
        /// <summary>
        /// Within this class entries are added only through AddToSelection, and the list is cleared
        /// whenever a drag or selection ends on mouse up.
        /// </summary>
        public readonly List<OrderCell> Selection = new List<OrderCell>();

        /// <summary>
        /// Минимальное число знакомест для колонки цены
        /// </summary>
        private const int MinPriceColumnLength = 8;

        /// <summary>
        /// Минимальное число знакомест для колонок бид/аск
        /// </summary>
        private const int MinAskBidColumnLength = 4;

        /// <summary>
        /// Tolerance used by EqualPrices after both prices have been snapped to the Step grid.
        /// </summary>
        private const double eps = 0.00000001;

        /// <summary>
        /// Character count used to measure the price text; it follows the longer of the formatted
        /// top and bottom prices but never drops below MinPriceColumnLength.
        /// </summary>
        private int PriceColumnLength { get; set; } = MinPriceColumnLength;

        /// <summary>
        /// Необходимое сжатие в случае, если включили шод кома
        /// </summary>
        public int ShrinkNeeded;

        /// <summary>
        /// Price distance between neighbouring rows; most price arithmetic here divides or
        /// multiplies by it, and zero makes the PnL width fall back to its minimum.
        /// </summary>
        public double Step;

        /// <summary>
        /// PosPrice carries direction in its sign: positive marks a long entry, negative a short
        /// one, and its absolute value is the row price where the marker is drawn.
        /// </summary>
        public Tracked LastPrice, CurrentPrice, AskPrice, BidPrice, HighPrice, LowPrice, PosPrice;

        /// <summary>
        /// Текущая колонка
        /// </summary>
        public DOMColumn CurrentCol;

        /// <summary>
        /// Центрирование
        /// </summary>
        public bool AutoCenter;

        /// <summary>
        /// Отображать гистограмму
        /// </summary>
        public bool ShowVolumeHistogram;

        /// <summary>
        /// Выделять входную цену
        /// </summary>
        public bool HighlightEntryPrice;

        /// <summary>
        /// Supplies the PnL text for a row price; it is read both to size the PnL area and to draw
        /// each row's PnL.
        /// </summary>
        public FormattedPrePnLGetter GetFormattedPnL;
        public Color EntryLongPriceBackgroundColor;
        public Color EntryShortPriceBackgroundColor;

        /// <summary>
        /// Chooses where ApplyOptions inserts the histogram: Left, LeftCenter and RightCenter place
        /// it before BuyOrder, after Bid and after Center; any other value leaves it after
        /// SellOrder.
        /// </summary>
        public HistogramPosition HistogramPosition;

        public OrderCell CurrentObject;

        /// <summary>
        /// Left-to-right layout built by ApplyOptions; each entry's X is the sum of the widths
        /// before it.
        /// </summary>
        public DOMColumnInfo[] Columns;
        private Pen _highPen;
        private Pen _lowPen;
        private Font _cachedFont;
        private DOMColumn _selColumn;
        private DOMColumn _dragColumn;
        /// <summary>
        /// Row price where a left-button drag began; on release an equal price counts as a click
        /// and a different one as a drag.
        /// </summary>
        private double _dragPrice;
        /// <summary>
        /// Row height in pixels, the font height plus 2; ItemCount, hit-testing and row rectangles
        /// all divide or multiply by it.
        /// </summary>
        private int _itemHeight;
        private double _basePrice;
        private StringFormat _fmt;
        private Font _boldFont;
        /// <summary>
        /// Histogram visibility seen by the previous InitFont run, used to notice the moment it is
        /// switched on or off.
        /// </summary>
        private bool _lastHistStatus;
        private IContainer components;

        /// <summary>
        /// _subColumnWidth is the width of one bid, ask or last-volume cell; the order and
        /// histogram widths are derived from it.
        /// </summary>
        private int _centerWidth, _pnLColumnWidth, _subColumnWidth, _lastVolume;
        /// <summary>
        /// Spare width recorded when the histogram is switched on; int.MaxValue means nothing is
        /// recorded.
        /// </summary>
        private int _delta = int.MaxValue;
        /// <summary>
        /// Last pointer position, -1 when outside; Scroll reuses it to refresh the hover after rows
        /// move, and drawable cells receive the X.
        /// </summary>
        private int _lastX = -1;
        private int _lastY = -1;

        /// <summary>
        /// _fpreset from the C runtime resets the floating point unit state; Init calls it once and
        /// ignores any failure, such as the library not loading.
        /// </summary>
        [DllImport("msvcrt.dll")]
        private static extern void _fpreset();
        /// <summary>
        /// Digit count of the widest bid or ask value seen; None falls back to
        /// MinAskBidColumnLength.
        /// </summary>
        private Option<int> _maxAskBidDigitsCount = None;

        /// <summary>
        /// Adds the control to the given container, which then disposes it with the container, and
        /// builds the same state as the parameterless constructor.
        /// </summary>
        public DOMListBox(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            Init();
        }

        public DOMListBox()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Left empty because OnPaint fills every row with the Opaque style set, so erasing first
        /// would only add flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs a) { }

        /// <summary>
        /// Font captured on first use; InitFont clears it so a changed Font property is picked up
        /// on the next measurement.
        /// </summary>
        private Font CachedFont
        {
            get { return _cachedFont ?? (_cachedFont = Font); }
        }

        /// <summary>
        /// The very long AutoPopDelay keeps a tooltip up for as long as the pointer rests on the
        /// control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // ToolTip
            // 
            this.ToolTip.AutoPopDelay = 5000000;
            this.ToolTip.InitialDelay = 500;
            this.ToolTip.ReshowDelay = 500;
            this.ToolTip.ShowAlways = true;
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Ширина кнопочного столбца
        /// </summary>
        public int CenterColumnWidth { get { return _centerWidth; } }

        /// <summary>
        /// Half of the width left after the center and histogram. While the histogram width is not
        /// clamped this is two sub-column widths: width 400, center 100 and sub 30 give histogram
        /// 180 and (400 - 100 - 180) / 2 = 60.
        /// </summary>
        public int LeftColumnWidth { get { return (ClientRectangle.Width - CenterColumnWidth - HistogramColumnWidth) / 2; } }

        /// <summary>
        /// The histogram takes all width not used by the center and four sub-column-sized cells
        /// (bid, ask and the two order columns), clamped at zero, and zero when hidden.
        /// </summary>
        public int HistogramColumnWidth { get { return Math.Max(0, ShowVolumeHistogram ? ClientRectangle.Width - CenterColumnWidth - _subColumnWidth * 2 * 2 : 0); } }

        /// <summary>
        /// Recomputes row height, cell widths and the minimum control size from the font, the
        /// bid/ask digit count and the PnL text. It is rerun here when the price text length or the
        /// widest bid/ask value changes; Columns only reflects the new widths once ApplyOptions
        /// runs again.
        /// </summary>
        public void InitFont()
        {
            _cachedFont = null;
            _itemHeight = CachedFont.Height + 2;
            var oldBoldFont = _boldFont;
            _boldFont = new Font(CachedFont.FontFamily, CachedFont.Size, CachedFont.Style | FontStyle.Bold);
            oldBoldFont?.Dispose();
            // Bold digit text plus 4 pixels of padding sizes each bid, ask and last-volume cell.
            _subColumnWidth = GetTextWidth(AskBidColumnLength, _boldFont) + 4;

            var width = GetTextWidth(PriceColumnLength, _boldFont) + 4;

            //минимальная ширина колонки PnL
            _pnLColumnWidth = GetPnLColumnWidth(_boldFont);
            width += _pnLColumnWidth;

            // The center holds the optional last-volume cell, the price text and the PnL text,
            // plus a 1-pixel separator.
            _centerWidth = (ShowLastVolume ? _subColumnWidth : 0) + width + 1;
            // Narrowest usable layout: the center plus four sub-columns with their separators, and
            // one more sub-column when the histogram is shown.
            int totalWidth = _centerWidth + (_subColumnWidth + 1) * 4 + (ShowVolumeHistogram ? _subColumnWidth : 0);

            // On the switch to a visible histogram, record the spare width; a negative value means
            // the control was narrower than the new minimum.
            if (_lastHistStatus != ShowVolumeHistogram && ShowVolumeHistogram)
            {
                _delta = ClientRectangle.Width - totalWidth;
            }

            // Minimum height fits five rows including their border lines.
            MinimumSize = new Size(totalWidth, (_itemHeight + 1) * 5);

            // On the switch back to hidden, a recorded shortfall is published once through
            // ShrinkNeeded and the record is cleared; in every other call ShrinkNeeded returns to
            // 0.
            if (_lastHistStatus != ShowVolumeHistogram && !ShowVolumeHistogram && _delta < 0)
            {
                ShrinkNeeded = _delta;
                _delta = int.MaxValue;
            }
            else
            {
                ShrinkNeeded = 0;
            }

            _lastHistStatus = ShowVolumeHistogram;
        }

        /// <summary>
        /// Получить ширину надписи из определенного количества цифр
        /// </summary>
        private int GetTextWidth(int digitsCount, Font font)
        {
            // Measures a string of digitsCount '9' characters as a sample digit run in the given
            // font.
            return TextRenderer.MeasureText(string.Empty.PadLeft(digitsCount, '9'), font).Width;
        }

        /// <summary>
        /// Sizes the PnL area from the longer of the PnL texts at the top and bottom rows, falling
        /// back to the width of one "0" plus 2 when the column is hidden, nothing can be formatted
        /// yet, or either text is empty.
        /// </summary>
        private int GetPnLColumnWidth(Font font)
        {
            int minWidth = TextRenderer.MeasureText("0", font).Width + 2;

            if (!ShowPnLColumn)
            {
                return minWidth;
            }

            // BasePrice and Step start at zero, so the InitFont call made from Init ends in one of
            // these fallbacks.
            if (GetFormattedPnL == null || BasePrice == 0 || Step == 0)
            {
                return minWidth;
            }

            var top = GetFormattedPnL(BasePrice);
            var bottom = GetFormattedPnL(BottomPrice);

            if (top == string.Empty || bottom == string.Empty)
            {
                return minWidth;
            }

            // Only string lengths are compared, and a tie goes to the top text.
            var text = top.Length >= bottom.Length ? top : bottom;
            return TextRenderer.MeasureText(text, font).Width + 2;
        }

        /// <summary>
        /// Order matters here: the Tracked prices must exist before any painting reads them, and
        /// InitFont must set the widths before ApplyOptions lays them out.
        /// </summary>
        private void Init()
        {
            try
            {
                // Any exception, including one from loading the library, is swallowed so
                // construction continues.
                _fpreset();
            }
            catch
            {
                // ignored
            }
            LastPrice = new Tracked(this);
            CurrentPrice = new Tracked(this);
            AskPrice = new Tracked(this);
            BidPrice = new Tracked(this);
            HighPrice = new Tracked(this);
            LowPrice = new Tracked(this);
            PosPrice = new Tracked(this);

            InitFont();

            // Opaque with the empty OnPaintBackground leaves all painting to OnPaint, and the
            // double-buffer styles keep the row-by-row drawing from flickering.
            SetStyle(
                ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw |
                ControlStyles.StandardClick | ControlStyles.Selectable | ControlStyles.UserMouse |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            // One shared format centers text both ways; every text draw uses it and drawable cells
            // receive it.
            _fmt = new StringFormat();
            _fmt.LineAlignment = _fmt.Alignment = StringAlignment.Center;

            _highPen = new Pen(Color.Maroon) { DashStyle = DashStyle.Dash };
            _lowPen = new Pen(Color.DarkGreen) { DashStyle = DashStyle.Dash };

            ApplyOptions();
        }

        /// <summary>
        /// Number of whole rows that fit; OnPaint draws one more so a partly visible last row is
        /// also filled.
        /// </summary>
        private int ItemCount
        {
            get { return ClientRectangle.Height / _itemHeight; }
        }

        /// <summary>
        /// Price of the top row. Each assignment reformats the top and bottom prices through
        /// FormatPrice and reruns InitFont when the needed length changes, so scrolling to prices
        /// with more characters widens the center.
        /// </summary>
        private double BasePrice
        {
            get { return _basePrice; }
            set
            {
                _basePrice = value;
                var length = Math.Max(MinPriceColumnLength, Math.Max(FormatPrice(TopPrice).Length, FormatPrice(BottomPrice).Length));

                if (length != PriceColumnLength)
                {
                    PriceColumnLength = length;
                    InitFont();
                }
            }
        }

        public double TopPrice
        {
            get { return BasePrice; }
        }

        private int AskBidColumnLength { get { return _maxAskBidDigitsCount.IfNone(MinAskBidColumnLength); } }

        /// <summary>
        /// Price of the last whole row: base 100, Step 0.5 and 20 rows give 100 - 19 * 0.5 = 90.5.
        /// </summary>
        public double BottomPrice
        {
            get { return BasePrice - (ItemCount - 1) * Step; }
        }

        /// <summary>
        /// Assigning the current value does nothing; otherwise only the last price row is
        /// repainted.
        /// </summary>
        public int LastVolume
        {
            get { return _lastVolume; }
            set
            {
                if (value == _lastVolume)
                {
                    return;
                }

                _lastVolume = value;
                InvalidateCell(LastPrice);
            }
        }

        /// <summary>
        /// Builds Columns left to right. prev remembers the last regular column placed and selects
        /// the next; the histogram is inserted where HistogramPosition says, and exitAfter stops a
        /// second insertion. Since prev is not advanced past the histogram, the next pass hits the
        /// same case again and now takes the regular column, so LeftCenter yields BuyOrder, Bid,
        /// Histogram, Center, Ask, SellOrder.
        /// </summary>
        public void ApplyOptions()
        {
            // One slot per DOMColumn name except one, and one fewer again when the histogram is
            // hidden; the loop ends when the slots are filled.
            var n = Enum.GetNames(typeof(DOMColumn)).Length - 1;
            n = ShowVolumeHistogram ? n : n - 1;
            Columns = new DOMColumnInfo[n];

            int x = 0;
            bool exitAfter = false;
            var prev = DOMColumn.None;

            for (int i = 0; i < Columns.Length; i++)
            {
                var c = new DOMColumnInfo();
                switch (prev)
                {
                    case DOMColumn.None:
                        c.Column = ShowVolumeHistogram && HistogramPosition == HistogramPosition.Left && !exitAfter ? DOMColumn.Histogram : DOMColumn.BuyOrder;
                        break;
                    case DOMColumn.BuyOrder:
                        c.Column = DOMColumn.Bid;
                        break;
                    case DOMColumn.Bid:
                        c.Column = ShowVolumeHistogram && HistogramPosition == HistogramPosition.LeftCenter && !exitAfter ? DOMColumn.Histogram : DOMColumn.Center;
                        break;
                    case DOMColumn.Center:
                        c.Column = ShowVolumeHistogram && HistogramPosition == HistogramPosition.RightCenter && !exitAfter ? DOMColumn.Histogram : DOMColumn.Ask;
                        break;
                    case DOMColumn.Ask:
                        c.Column = DOMColumn.SellOrder;
                        break;
                    case DOMColumn.SellOrder:
                        c.Column = DOMColumn.Histogram;
                        break;
                }

                switch (c.Column)
                {
                    case DOMColumn.BuyOrder:
                        c.Width = System.Math.Max(0, LeftColumnWidth - _subColumnWidth);
                        break;
                    case DOMColumn.SellOrder:
                        // Without the histogram the sell column takes the remaining width,
                        // absorbing the odd pixel of the halving: width 401, center 100 and sub 30
                        // give left 150, buy 120 and sell 401 - 150 - 100 - 30 = 121.
                        c.Width = ShowVolumeHistogram ? System.Math.Max(0, LeftColumnWidth - _subColumnWidth) : ClientRectangle.Width - LeftColumnWidth - CenterColumnWidth - _subColumnWidth;
                        break;
                    case DOMColumn.Bid:
                    case DOMColumn.Ask:
                        c.Width = _subColumnWidth;
                        break;
                    case DOMColumn.Center:
                        c.Width = CenterColumnWidth;
                        break;
                    case DOMColumn.Histogram:
                        c.Width = HistogramColumnWidth;
                        break;
                }
                c.X = x;
                x += c.Width;
                if (c.Column == DOMColumn.Histogram)
                {
                    exitAfter = true;
                }
                else
                {
                    prev = c.Column;
                }

                Columns[i] = c;
            }
        }

        /// <summary>
        /// Moves the view by delta rows, a positive delta showing lower prices, and unless force is
        /// set pulls the view back so the last price stays on screen. The hover is refreshed and
        /// the control repainted only when something moved.
        /// </summary>
        public void Scroll(int delta, bool force = false)
        {
            bool changed = delta != 0;
            BasePrice -= delta * Step;
            if (ItemCount > 0 && !force)
            {
                var p = GetLastPrice();
                if (BasePrice < p)
                {
                    // Last price above the top row: its tick becomes the top row, e.g. Step 0.5
                    // and last price 100 give BasePrice 100.
                    BasePrice = (int)(p / Step) * Step;
                    changed = true;
                }
                // Last price below the bottom row: its tick becomes the bottom row, e.g. Step 0.5,
                // 20 rows and last price 100 give 100 + 19 * 0.5 = 109.5.
                if (BasePrice - (ItemCount - 1) * Step > p)
                {
                    BasePrice = (int)(p / Step) * Step + (ItemCount - 1) * Step;
                    changed = true;
                }
            }
            if (changed)
            {
                UpdateHover(_lastX, _lastY);
                Invalidate();
            }
        }

        /// <summary>
        /// Paints one row: its border, the dashed high and low marks, then each column at the X and
        /// width stored in Columns. Each column first asks Highlighted whether to use a host color,
        /// starting from OrderColorer.clHeld.
        /// </summary>
        private void DrawItem(Rectangle rect, System.Drawing.Graphics g, int index)
        {
            double price = BasePrice - index * Step;
            g.DrawRectangle(Pens.Silver, rect);
            if (EqualPrices(HighPrice, price))
            {
                g.DrawLine(_highPen, rect.Left, rect.Top, rect.Right, rect.Top);
            }
            // Drawn on the top edge of the row one step below LowPrice, which is the bottom edge
            // of the low row; the high mark sits on the top edge of the high row.
            if (EqualPrices(LowPrice - Step, price))
            {
                g.DrawLine(_lowPen, rect.Left, rect.Top, rect.Right, rect.Top);
            }
            // Moves the fill area below the top border line so the silver row separator stays
            // visible.
            rect.Height -= 1;
            rect.Y += 1;

            foreach (var ci in Columns)
            {
                rect.X = ci.X;
                rect.Width = ci.Width;
                var color = BRIRETO.Clients.WinForms.Views.Orders.OrderColorer.clHeld;
                switch (ci.Column)
                {
                    case DOMColumn.Histogram:
                        using (var brush = new SolidBrush(VolumeHistogramBackgroundColor))
                        {
                            g.FillRectangle(brush, rect);
                        }
                        g.DrawLine(Pens.Silver, rect.X, rect.Top, rect.X, rect.Bottom);
                        g.DrawLine(Pens.Silver, rect.X + rect.Width - 1, rect.Top, rect.X + rect.Width - 1, rect.Bottom);
                        rect.X++;
                        rect.Width -= 2;
                        // Histogram content is drawn between its two vertical borders.
                        FindAndDrawItems(g, rect, CachedFont, Brushes.Black, Histogram, price);
                        break;

                    case DOMColumn.BuyOrder:
                        var isHighlighted = RaiseHighlighted(DOMColumn.BuyOrder, price, ref color);
                        if (isHighlighted)
                        {
                            using (var brush = new SolidBrush(color))
                            {
                                g.FillRectangle(brush, rect);
                            }
                        }
                        else
                        {
                            g.FillRectangle(Brushes.White, rect);
                        }
                        // The grab handle shows only on the hovered row of the column where the
                        // drag began.
                        if (CurrentCol == DOMColumn.BuyOrder && EqualPrices(CurrentPrice, price) && Dragging && _dragColumn == CurrentCol)
                        {
                            ControlPaint.DrawGrabHandle(g, rect, true, true);
                        }
                        // Phantoms are drawn first so a real order at the same tick paints over
                        // them; order text turns white on a highlighted background.
                        FindAndDrawItems(g, rect, CachedFont, Brushes.SteelBlue, LeftPhantoms, price);
                        FindAndDrawItems(g, rect, CachedFont, isHighlighted ? Brushes.White : Brushes.Black, LeftOrders, price);
                        break;

                    case DOMColumn.Bid:
                        if (RaiseHighlighted(DOMColumn.Bid, price, ref color))
                        {
                            using (var brush = new SolidBrush(color))
                            {
                                g.FillRectangle(brush, rect);
                            }
                        }
                        else
                        {
                            g.FillRectangle(Brushes.DarkGreen, rect);
                        }
                        if (CurrentCol == DOMColumn.Bid && EqualPrices(CurrentPrice, price))
                        {
                            ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Etched);
                        }
                        FindAndDrawItems(g, rect, _boldFont, Brushes.White, Bids, price);
                        break;

                    case DOMColumn.Center:
                        var back = Brushes.LightGray;
                        var foreb = Brushes.Black;
                        var pricef = foreb;
                        if (EqualPrices(AskPrice, price))
                        {
                            pricef = Brushes.Red;
                        }
                        if (EqualPrices(BidPrice, price))
                        {
                            pricef = Brushes.Green;
                        }
                        // Entry highlight marks the row of |PosPrice|; the last-price highlight
                        // checked next replaces it when both fall on the same row.
                        if (PosPrice != 0 && EqualPrices(Math.Abs(PosPrice), price) && HighlightEntryPrice)
                        {
                            back = PosPrice > 0 ? new SolidBrush(EntryLongPriceBackgroundColor) : new SolidBrush(EntryShortPriceBackgroundColor);
                        }
                        if (EqualPrices(LastPrice, price) && HighlightLastPrice)
                        {
                            back = new SolidBrush(LastPriceBackgroundColor);
                        }

                        // The last-volume cell takes the first sub-column width of the center; the
                        // volume number and its box appear only on the last price row, and the
                        // code after this works on the remaining price area.
                        if (ShowLastVolume)
                        {
                            rect.Width = _subColumnWidth - 1;
                            g.FillRectangle(back, rect);
                            if (EqualPrices(LastPrice, price))
                            {
                                var drawingRect = rect;
                                drawingRect.Width -= 1;
                                drawingRect.Height -= 1;
                                g.DrawRectangle(Pens.Black, drawingRect);
                                g.DrawString(LastVolume.ToString(), CachedFont, foreb, rect, _fmt);
                            }
                            rect.X += _subColumnWidth;
                            rect.Width = _centerWidth - _subColumnWidth;
                        }
                        g.FillRectangle(back, rect);
                        // Brushes.LightGray is a shared system brush and must not be disposed; any
                        // other back brush was created above for this row.
                        if (back != Brushes.LightGray) back.Dispose();
                        if (RaiseHighlighted(DOMColumn.Center, price, ref color))
                        {
                            ControlPaint.DrawBorder3D(g, rect, Border3DStyle.SunkenOuter);
                        }
                        if (EqualPrices(CurrentPrice, price))
                        {
                            ControlPaint.DrawFocusRectangle(g, rect);
                        }
                        var priceFont = Font;
                        if (EqualPrices(LastPrice, price))
                        {
                            priceFont = _boldFont;
                        }

                        if (FormatPrice != null)
                        {
                            if (ShowPnLColumn)
                            {
                                // The price text gets the width left after reserving
                                // _pnLColumnWidth on the right for the PnL text, with a silver
                                // divider between them.
                                var priceRectangle = new Rectangle(rect.Left, rect.Y, rect.Width - _pnLColumnWidth, rect.Height);
                                var pnLRectangle = new Rectangle(priceRectangle.Right, rect.Y, _pnLColumnWidth, rect.Height);

                                g.DrawString(FormatPrice(price), priceFont, pricef, priceRectangle, _fmt);

                                g.DrawLine(Pens.Silver, pnLRectangle.Left, pnLRectangle.Top, pnLRectangle.Left, pnLRectangle.Bottom);

                                g.DrawString(GetFormattedPnL(price), priceFont, foreb, pnLRectangle, _fmt);
                            }
                            else
                            {
                                g.DrawString(FormatPrice(price), priceFont, pricef, rect, _fmt);
                            }
                        }

                        if (ShowLastVolume)
                        {
                            g.DrawLine(Pens.Silver, rect.Left - 1, rect.Top, rect.Left - 1, rect.Bottom);
                        }

                        // Position marker: a right-pointing triangle on the left edge for a long
                        // position, a left-pointing one on the right edge for a short, as tall as
                        // the row and half a row wide.
                        if (PosPrice != 0 && EqualPrices(Math.Abs(PosPrice), price))
                        {
                            var poly = new Point[3];
                            if (PosPrice > 0)
                            {
                                poly[0] = new Point(rect.Left + 1, rect.Top);
                                poly[1] = new Point(rect.Left + 1 + rect.Height / 2, rect.Top + rect.Height / 2);
                                poly[2] = new Point(rect.Left + 1, rect.Bottom - 1);
                            }
                            else
                            {
                                poly[0] = new Point(rect.Right - 1, rect.Top);
                                poly[1] = new Point(rect.Right - 1 - rect.Height / 2, rect.Top + rect.Height / 2);
                                poly[2] = new Point(rect.Right - 1, rect.Bottom - 1);
                            }
                            g.FillPolygon(Brushes.Black, poly);
                        }

                        // The alert icon is centered vertically and straddles the left edge of the
                        // price area, half of it over the cell to the left.
                        if (HasAlert(price))
                        {
                            Image alertImage = Resources.Alerts;
                            g.DrawImage(alertImage, rect.Left - alertImage.Width / 2f, rect.Y + (rect.Height - alertImage.Height) / 2f);
                        }
                        break;

                    case DOMColumn.Ask:
                        if (RaiseHighlighted(DOMColumn.Ask, price, ref color))
                        {
                            using (var brush = new SolidBrush(color))
                            {
                                g.FillRectangle(brush, rect);
                            }
                        }
                        else
                        {
                            g.FillRectangle(Brushes.Maroon, rect);
                        }
                        FindAndDrawItems(g, rect, _boldFont, Brushes.White, Asks, price);
                        if (CurrentCol == DOMColumn.Ask && EqualPrices(CurrentPrice, price))
                        {
                            ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Etched);
                        }
                        break;

                    case DOMColumn.SellOrder:
                        isHighlighted = RaiseHighlighted(DOMColumn.SellOrder, price, ref color);
                        if (isHighlighted)
                        {
                            using (var brush = new SolidBrush(color))
                            {
                                g.FillRectangle(brush, rect);
                            }
                        }
                        else
                        {
                            g.FillRectangle(Brushes.White, rect);
                        }
                        if (CurrentCol == DOMColumn.SellOrder && EqualPrices(CurrentPrice, price) && Dragging && _dragColumn == CurrentCol)
                        {
                            ControlPaint.DrawGrabHandle(g, rect, true, true);
                        }
                        FindAndDrawItems(g, rect, CachedFont, Brushes.SteelBlue, RightPhantoms, price);
                        FindAndDrawItems(g, rect, CachedFont, isHighlighted ? Brushes.White : Brushes.Black, RightOrders, price);
                        break;
                }
            }
        }

        private bool HasAlert(double price)
        {
            // With no handler attached, no price has an alert.
            return CellAlerted != null && CellAlerted(price);
        }

        /// <summary>
        /// Returns false with color untouched when nobody listens; callers use the possibly changed
        /// color only when this returns true.
        /// </summary>
        private bool RaiseHighlighted(DOMColumn col, double price, ref Color color)
        {
            return Highlighted != null && Highlighted(col, price, ref color);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            // Draws rows 0 through ItemCount inclusive and skips rows outside the invalidated
            // area, so single-cell repaints stay cheap.
            for (int i = 0; i <= ItemCount; i++)
            {
                var rect = GetFullItemRect(i);
                if (rect.IntersectsWith(e.ClipRectangle))
                {
                    DrawItem(rect, e.Graphics, i);
                }
            }
        }

        /// <summary>
        /// Tick index used as the key of every PricedCellList: Step 0.25 and price 100.26 give
        /// round(401.04) = 401, so nearby prices that round to the same tick share one entry.
        /// </summary>
        public int GetPriceIndex(double price)
        {
            return (int)Math.Round(price / Step);
        }

        public void AddItem(PricedCellList list, double price, HistCell item)
        {
            AddItem(list, price, item, item.Value);
        }

        public void AddItem(PricedCellList list, double price, int item)
        {
            AddItem(list, price, item, item);
        }

        private void AddItem(PricedCellList list, double price, object item, int itemValue)
        {
            // Only bid and ask values can widen the bid/ask cells.
            if (list == Asks || list == Bids)
            {
                UpdateMaxDigitsCount(itemValue);
            }

            // A later item at the same tick replaces the earlier one.
            list[GetPriceIndex(price)] = item;
        }

        /// <summary>
        /// Widens the bid/ask cells when a value has more digits than they fit: 12345 gives
        /// floor(4.09 + 1) = 5 digits, more than the default 4, so the count is stored and InitFont
        /// remeasures. The count only grows here; Clean is the way back to the default.
        /// </summary>
        private void UpdateMaxDigitsCount(int value)
        {
            var digitsCount = (int)Math.Floor(Math.Log10(value) + 1);
            if (digitsCount <= AskBidColumnLength)
            {
                return;
            }

            _maxAskBidDigitsCount = digitsCount;

            InitFont();
        }

        /// <summary>
        /// Clears the market data lists and drops the widened bid/ask digit count; order, phantom
        /// and selection lists are kept, and widths stay as they are until InitFont runs again.
        /// </summary>
        public void Clean()
        {
            Bids.Clear();
            Asks.Clear();
            Histogram.Clear();
            _maxAskBidDigitsCount = None;
        }

        /// <summary>
        /// A price with no entry is ignored.
        /// </summary>
        public void RemoveItem(PricedCellList list, double price)
        {
            var index = GetPriceIndex(price);

            if (list.ContainsKey(index))
            {
                list.Remove(index);
            }
        }

        /// <summary>
        /// Draws whatever is stored at the row's tick, if anything. IDrawable items paint
        /// themselves and also get the last pointer X; any other item is drawn as centered ToString
        /// text.
        /// </summary>
        private void FindAndDrawItems(System.Drawing.Graphics g, Rectangle rect, Font font, Brush brush, PricedCellList list, double price)
        {
            int index = GetPriceIndex(price);

            if (!list.ContainsKey(index))
            {
                return;
            }

            var item = list[index];
            var drawable = item as IDrawable;
            if (drawable != null)
            {
                drawable.Draw(this, g, rect, font, brush, _fmt, _lastX);
            }
            else
            {
                if (rect.IntersectsWith(ClientRectangle))
                {
                    g.DrawString(item.ToString(), font, brush, rect, _fmt);
                }
            }
        }

        /// <summary>
        /// Lets a stored cell object take over its own drawing inside the cell rectangle, using the
        /// font, brush and centered format the control passes in.
        /// </summary>
        public interface IDrawable
        {
            void Draw(DOMListBox list, System.Drawing.Graphics g, Rectangle rect, Font font, Brush brush, StringFormat format, int cursorX);
        }

        public delegate string CurrencyStringGetter();
        public delegate string FormatPriceDelegate(double price);
        public delegate string FormattedPrePnLGetter(double price);
        /// <summary>
        /// Returning true tells the caller to paint the cell background with the color the handler
        /// left in the ref parameter.
        /// </summary>
        public delegate bool HighlightedCallback(DOMColumn col, double price, ref Color color);

        /// <summary>
        /// Обновить данные про высветку ячеек DoM-а,
        /// поднять необходимые события.
        /// </summary>
        private void UpdateHover(int x, int y)
        {
            // Maps the pointer to a row price and a column and writes CurrentCol and CurrentPrice
            // only when either changed; a pointer outside the client area gives price 0, and the
            // -1 from OnMouseLeave gives column None.
            double price;
            if (ClientRectangle.Contains(x, y))
            {
                price = BasePrice - Math.Floor(1D * y / _itemHeight) * Step;
            }
            else
            {
                price = 0;
            }
            DOMColumn column = GetColumn(x);
            if (!EqualPrices(price, CurrentPrice) || column != CurrentCol)
            {
                CurrentCol = column;
                CurrentPrice.Value = price;
            }
            _lastX = x;
            _lastY = y;
        }

        /// <summary>
        /// Row rectangle for a price: base 100, Step 0.5 and price 99.5 give index round(0.5 / 0.5)
        /// = 1, the second row.
        /// </summary>
        private Rectangle GetFullItemRect(double price)
        {
            return GetFullItemRect(GetPriceIndex(BasePrice - price));
        }

        /// <summary>
        /// Spans the control's full width, so invalidating it repaints every column of the row.
        /// </summary>
        private Rectangle GetFullItemRect(int index)
        {
            return new Rectangle(0, index * _itemHeight, Width, _itemHeight);
        }

        /// <summary>
        /// Snaps both prices to the Step grid before comparing, so prices that round to the same
        /// tick are equal; an exception is logged and counted as not equal.
        /// </summary>
        private bool EqualPrices(double price1, double price2)
        {
            try
            {
                price1 = Math.Round(price1 / Step) * Step;
                price2 = Math.Round(price2 / Step) * Step;

                return Math.Abs(price1 - price2) < eps;
            }
            catch (Exception e)
            {
                Log.WriteLine(Severity.Error, "{0}", e);
            }
            return false;
        }

        /// <summary>
        /// Центрирование цены уровня последнего трейда
        /// </summary>
        public void CenterPrice()
        {
            // Puts the last price's tick in the middle row: Step 0.5, last price 100 and 21 rows
            // give 100 + (21 / 2) * 0.5 = 105, so 100 lands on row 10 of 0 to 20. Nothing happens
            // with no price at all, and BasePrice changes only when it moves by a tick.
            double price = GetLastPrice();
            if (price == 0)
            {
                return;
            }
            double newBasePrice = (int)(price / Step) * Step + ItemCount / 2 * Step;
            if (!EqualPrices(newBasePrice, BasePrice))
            {
                BasePrice = newBasePrice;
                Invalidate();
            }
        }

        /// <summary>
        /// With no last price, falls back to the bid/ask midpoint, then the bid alone, then the
        /// ask, which may itself be 0.
        /// </summary>
        private double GetLastPrice()
        {
            var price = LastPrice.Value;
            if (price == 0)
            {
                if (BidPrice != 0 && AskPrice != 0)
                {
                    price = (BidPrice + AskPrice) / 2;
                }
                else if (BidPrice != 0)
                {
                    price = BidPrice;
                }
                else
                {
                    price = AskPrice;
                }
            }

            return price;
        }
        #region event handlers
        /// <summary>
        /// Column widths depend on the client width, so the layout is rebuilt before Resize
        /// handlers run; with AutoCenter the last price is recentered for the new row count.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            ApplyOptions();
            base.OnResize(e);
            Invalidate();
            if (AutoCenter)
            {
                CenterPrice();
            }
        }

        /// <summary>
        /// Hit-tests the pointer: row from Y, that row's price, column from X, the cell rectangle
        /// in that column, and the item stored at the row's tick; the center column has no list, so
        /// its Cell stays null.
        /// </summary>
        private CellMouseEventArgs GetEventArgs(MouseEventArgs e)
        {
            CellMouseEventArgs ce = new CellMouseEventArgs(e);
            int index = (int)Math.Floor(e.Y / (double)_itemHeight);
            ce.Price = BasePrice - index * Step;
            ce.Column = GetColumn(e.X);
            ce.Rect = GetRect(ce.Column, index);
            PricedCellList list = GetList(ce.Column);
            int priceIndex = GetPriceIndex(ce.Price);
            ce.Cell = null;
            if (list != null && list.ContainsKey(priceIndex))
            {
                ce.Cell = list[priceIndex];
            }
            return ce;
        }

        public bool Selecting { get; private set; }

        public bool Dragging { get; private set; }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            CurrentObject = null;
            UpdateHover(-1, -1);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // A standard 120-unit wheel notch scrolls by the system's lines-per-notch setting,
            // wheel up showing higher prices; force skips the last-price clamp so the user can
            // scroll it off screen.
            Scroll(-e.Delta * SystemInformation.MouseWheelScrollLines / 120, true);
            UpdateHover(e.X, e.Y);
        }

        /// <summary>
        /// Left press on a filled order cell starts a drag unless a selection is running; right
        /// press in either order column starts a selection unless a drag is running, marking the
        /// pressed cell only if it is filled. CellMouseDown fires for every press in any column.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            var ce = GetEventArgs(e);
            if (ce.Column == DOMColumn.BuyOrder || ce.Column == DOMColumn.SellOrder)
            {
                if (ce.Cell != null && ce.Button == MouseButtons.Left && !Selecting)
                {
                    CellSelection(ce);
                    Dragging = true;
                    _dragColumn = ce.Column;
                    _dragPrice = ce.Price;
                }
                else if (ce.Button == MouseButtons.Right && !Dragging)
                {
                    if (ce.Cell != null) //Select only non-empty cells
                    {
                        CellSelection(ce);
                    }
                    Selecting = true;
                    _selColumn = ce.Column;
                }
            }
            if (CellMouseDown != null)
            {
                CellMouseDown(ce);
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// CellMouseUp always fires first. A plain click raises CellClicked; a drag ends as
        /// CellDragged when released in its column at another price, or as CellClicked at the same
        /// price; a selection ends as CellsMarked when released in its column with something in
        /// Selection. Both modes clear Selection and repaint.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            CellMouseEventArgs ce = GetEventArgs(e);
            if (CellMouseUp != null)
            {
                CellMouseUp(ce);
            }
            if (!Dragging && !Selecting)
            {
                if (CellClicked != null)
                {
                    CellClicked(ce);
                }
            }
            if (Dragging)
            {
                if (ce.Column == _dragColumn && ce.Price != _dragPrice)
                {
                    if (CellDragged != null)
                    {
                        CellDragged(ce);
                    }
                }
                if (ce.Column == _dragColumn && ce.Price == _dragPrice && CellClicked != null)
                {
                    CellClicked(ce);
                }
                Dragging = false;
                Selection.Clear();
                Invalidate();
            }
            else if (Selecting)
            {
                if (ce.Column == _selColumn && Selection.Count > 0 && CellsMarked != null)
                {
                    CellsMarked(ce);
                }
                Selecting = false;
                Selection.Clear();
                Invalidate();
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// While selecting, every move over a filled cell in the selection column repeats
        /// CellSelection, even for a cell already visited; the hover is updated after CellMouseMove
        /// handlers run.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            CellMouseEventArgs ce = GetEventArgs(e);
            if (Selecting && ce.Column == _selColumn && ce.Cell != null)
            {
                CellSelection(ce);
            }
            if (CellMouseMove != null)
            {
                CellMouseMove(ce);
            }
            UpdateHover(e.X, e.Y);
        }

        /// <summary>
        /// Raises CellSelecting and repaints only that cell; whether the cell enters Selection is
        /// left to the handlers.
        /// </summary>
        private void CellSelection(CellMouseEventArgs ce)
        {
            if (CellSelecting != null)
            {
                CellSelecting(ce);
            }
            Invalidate(ce.Rect);
        }

        /// <summary>
        /// A cell already present is ignored, so a cell added only through here appears once.
        /// </summary>
        public void AddToSelection(OrderCell data)
        {
            if (!ObjectSelected(data))
            {
                Selection.Add(data);
            }
        }

        public bool ObjectSelected(OrderCell data)
        {
            return Selection.IndexOf(data) != -1;
        }
        #endregion

        /// <summary>
        /// Получить колонку по координате.
        /// </summary>
        public DOMColumn GetColumn(int x)
        {
            // Walks the columns subtracting widths and returns the last one entered: widths 30,
            // 30, 100 and x = 45 give the second column, while x = 30 still gives the first, so a
            // boundary pixel belongs to the left column. x of 0 or less gives None, and x past the
            // last column gives the last one.
            DOMColumn column = DOMColumn.None;
            foreach (DOMColumnInfo ci in Columns)
            {
                if (x <= 0)
                {
                    break;
                }
                column = ci.Column;
                x -= ci.Width;
            }
            return column;
        }

        /// <summary>
        /// Returns an empty rectangle when col is not in the layout, such as None or a hidden
        /// histogram.
        /// </summary>
        private Rectangle GetRect(DOMColumn col, int index)
        {
            Rectangle rect = new Rectangle(0, 0, 0, 0);
            int t = index * _itemHeight;
            foreach (DOMColumnInfo ci in Columns)
            {
                if (ci.Column == col)
                {
                    rect = new Rectangle(ci.X, t, ci.Width, _itemHeight);
                    break;
                }
            }
            return rect;
        }

        /// <summary>
        /// The center column and None have no cell list, so callers get null and must check it.
        /// </summary>
        private PricedCellList GetList(DOMColumn col)
        {
            PricedCellList list = null;
            switch (col)
            {
                case DOMColumn.BuyOrder:
                    list = LeftOrders;
                    break;
                case DOMColumn.Bid:
                    list = Bids;
                    break;
                case DOMColumn.Center:
                    list = null;
                    break;
                case DOMColumn.Ask:
                    list = Asks;
                    break;
                case DOMColumn.SellOrder:
                    list = RightOrders;
                    break;
                case DOMColumn.Histogram:
                    list = Histogram;
                    break;
            }
            return list;
        }

        private void InvalidateCell(double price)
        {
            Invalidate(GetFullItemRect(price));
        }

        /// <summary>
        /// index is a tick index as from GetPriceIndex, not a row: base 100 and Step 0.5 give base
        /// tick 200, so tick 199 repaints row 1.
        /// </summary>
        public void InvalidateCell(int index)
        {
            Invalidate(GetFullItemRect(GetPriceIndex(BasePrice) - index));
        }

        /// <summary>
        /// Repaints the whole client area as one region.
        /// </summary>
        public void Invalidate()
        {
            Invalidate(ClientRectangle);
        }

        /// <summary>
        /// Receives a tracked value's old and new prices; the old row is repainted only when it is
        /// a different tick, the new row always.
        /// </summary>
        public void OnValueChanged(double oldValue, double newValue)
        {
            if (!EqualPrices(oldValue, newValue))
            {
                InvalidateCell(oldValue);
            }
            InvalidateCell(newValue);
        }
    }
}
