/*
 * Models one row of a contract list that holds either a contract or a header caption, with
 * sorting, equality and a per-row price history. Rows are built from a header string, from a
 * contract, or by copying another row; a row built from a null contract is neither and counts as
 * empty. The nested PriceTracker receives ticks through AddPrice, keeps up to eleven recent
 * TickPrice snapshots, exposes bid and ask direction plus new high and low flags, and paints
 * recent last-price moves as a strip of colored bars in DrawTrend.
 */
using System.Collections.Generic;
using System.Drawing;
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Views.Contracts
{
    public class ContractOrHeader : System.IComparable<ContractOrHeader>
    {
        /// <summary>
        /// Set by the header constructor, or by the copy constructor when the source has no
        /// contract; IsHeader also requires Contract to be null.
        /// </summary>
        private readonly bool _isheader;
        /// <summary>
        /// Each instance starts with its own empty tracker; Clone and the copy constructor do not
        /// carry price history over.
        /// </summary>
        public PriceTracker Tracker { get; } = new PriceTracker();

        public ContractOrHeader(string header)
        {
            Header = header;
            _isheader = true;
        }

        public ContractOrHeader(IContract contract)
        {
            Contract = contract;
            Header = string.Empty;
            _isheader = false;
        }

        /// <summary>
        /// Contract is assigned before _isheader, so IsContract already reflects the source; a copy
        /// of an empty row keeps Header string.Empty and becomes a header.
        /// </summary>
        public ContractOrHeader(ContractOrHeader ch)
        {
            Contract = ch.Contract;
            Header = ch.Header;
            _isheader = !IsContract;
        }

        public IContract Contract { get; }

        public string Header { get; set; }

        /// <summary>
        /// Headers sort under their caption with both numeric parts zero; contracts use their own
        /// SortKey.
        /// </summary>
        public ContractSortKey Key
        {
            get
            {
                if (!IsContract)
                {
                    return new ContractSortKey(Header, 0, 0);
                }
                return Contract.SortKey;
            }
        }

        public bool IsContract => !object.ReferenceEquals(Contract, null);
        public bool IsEmpty => !IsHeader && !IsContract;
        public bool IsHeader => !IsContract && _isheader;

        public string Trend
        {
            get { return "...."; }
        }

        internal ContractOrHeader Clone()
        {
            return new ContractOrHeader(this);
        }

        /// <summary>
        /// Hashes the contract when present and the caption otherwise, matching the fields that
        /// Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            if (IsContract)
            {
                return Contract.GetHashCode();
            }
            return Header.GetHashCode();
        }

        /// <summary>
        /// Two rows are equal when both hold the same contract reference, both are headers with the
        /// same caption, or both are empty; any other object falls back to reference equality, so
        /// it is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ContractOrHeader member = obj as ContractOrHeader;
            if (member != null)
            {
                if (IsContract && member.IsContract) return Contract == member.Contract;
                else if (IsHeader && member.IsHeader) return Header == member.Header;
                else if (IsEmpty && member.IsEmpty) return true;
                return false;
            }
            else
            {
                return base.Equals(obj);
            }
        }

        public override string ToString()
        {
            if (IsContract)
            {
                return Contract.ToString();
            }
            return Header;
        }

        /// <summary>
        /// Orders empty rows first, then contracts by their ToString text, then headers by caption.
        /// For example, a contract row compared with a header falls through to the final return -1,
        /// and the header compared with that contract returns 1.
        /// </summary>
        public int CompareTo(ContractOrHeader other)
        {
            if (other == null) return 1;
            if (IsContract && other.IsContract)
            {
                return Contract.ToString().CompareTo(other.Contract.ToString());
            }
            else if (IsHeader && other.IsHeader)
            {
                return string.Compare(Header, other.Header);
            }
            else if (IsEmpty && other.IsEmpty)
            {
                return 0;
            }
            else if (IsHeader && !other.IsHeader)
            {
                return 1;
            }
            else if (IsEmpty && !other.IsEmpty)
            {
                return -1;
            }
            else if (!IsHeader && !other.IsHeader)
            {
                return 1;
            }
            return -1;
        }

        public class PriceTracker
        {
            /// <summary>
            /// _prices keeps every accepted tick; _lastPrices keeps only ticks whose last price
            /// changed with a newer timestamp, and it is the list that feeds the trend bars.
            /// </summary>
            private readonly List<TickPrice> _prices = new List<TickPrice>();
            private readonly List<TickPrice> _lastPrices = new List<TickPrice>();
            /// <summary>
            /// Both histories are trimmed to this many entries, which gives DrawTrend at most ten
            /// price changes to draw.
            /// </summary>
            private readonly int size = 11;

            /// <summary>
            /// True when the latest accepted tick's last price equals its own high price; false
            /// while there are no ticks.
            /// </summary>
            public bool IsNewHigh
            {
                get
                {
                    if (_prices.Count == 0) return false;
                    var cur = _prices[_prices.Count - 1];
                    return cur.LastPrice == cur.HighPrice;
                }
            }

            public bool IsNewLow
            {
                get
                {
                    if (_prices.Count == 0) return false;
                    var cur = _prices[_prices.Count - 1];
                    return cur.LastPrice == cur.LowPrice;
                }
            }

            public bool IsUpAsk { get; private set; }
            public bool IsDownAsk { get; private set; }
            public bool IsUpBid { get; private set; }
            public bool IsDownBid { get; private set; }

            public void AddPrice(IPrice price)
            {
                // Hidden and PnL-only quotes are dropped before any history or direction flag
                // changes.
                if (price.Hidden || price.PnLOnly)
                    return;
                var p = new TickPrice(price);
                _prices.Add(p);
                // The first accepted tick always seeds _lastPrices; later ones need the LastPrice
                // field flag, a later timestamp than the previous entry and a different last
                // price.
                if (_lastPrices.Count > 0)
                {
                    var last = _lastPrices[_lastPrices.Count - 1];
                    if (price.Fields.HasFlag(PriceFields.LastPrice)
                        && last.LastDateTime < price.LastDateTime
                        && last.LastPrice != price.LastPrice
                    ) _lastPrices.Add(p);
                }
                else _lastPrices.Add(p);
                
                // Each call adds at most one tick per list, so removing the single oldest entry
                // keeps each list at eleven.
                if (_prices.Count > size)
                {
                    _prices.RemoveAt(0);
                }
                if (_lastPrices.Count > size)
                {
                    _lastPrices.RemoveAt(0);
                }

                // Direction flags compare the newest two ticks; an unchanged price clears both
                // flags for that side, and with a single tick the flags stay false.
                if (_prices.Count >= 2)
                {
                    var pSize = _prices.Count;
                    var current = _prices[pSize - 1];
                    var prev = _prices[pSize - 2];
                    IsUpAsk = current.AskPrice > prev.AskPrice;
                    IsDownAsk = current.AskPrice < prev.AskPrice;
                    IsUpBid = current.BidPrice > prev.BidPrice;
                    IsDownBid = current.BidPrice < prev.BidPrice;
                }
            }

            public void DrawTrend(Graphics g, Rectangle r, QuotesDisplayConfig config)
            {
                // The rectangle is split into size - 1 slots after a one-pixel inset on each side:
                // a width of 102 gives bars 10 pixels wide.
                var w = (r.Width - 2) / (size - 1.0f);
                if (_lastPrices.Count >= 2)
                {
                    var pen = new Pen(Color.Black);
                    var upBrush = new SolidBrush(config.UpTickColor.Color);
                    var downBrush = new SolidBrush(config.DownTickColor.Color);
                    Brush b = upBrush;
                    int cnt = _lastPrices.Count;
                    // Bars run from the newest change on the left to older ones on the right; bar
                    // i compares entry cnt-1-i with the entry before it, and a tie keeps the
                    // previous brush, which starts as the up color.
                    for (int i = 0; i < cnt - 1; i++)
                    {
                        int cmp = _lastPrices[cnt - 1 - i].LastPrice.CompareTo(_lastPrices[(cnt - 2) - i].LastPrice);
                        if (cmp == -1) b = downBrush;
                        else if (cmp == 1) b = upBrush;
                        var rect = new RectangleF(r.Left + 1 + w * i, r.Top + 1, w, r.Height - 2);
                        g.FillRectangle(b, rect);
                        g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);

                    }
                    upBrush.Dispose();
                    downBrush.Dispose();
                    pen.Dispose();
                }
            }
        }

        /// <summary>
        /// Copies the price values at the moment of the tick, so the stored history is unaffected
        /// by later changes to the IPrice it came from.
        /// </summary>
        public class TickPrice
        {
            public double AskPrice;

            public double BidPrice;

            public double LastPrice;

            public double HighPrice;

            public double LowPrice;

            public System.DateTime LastDateTime;

            public PriceFields Fields;

            public TickPrice(IPrice price)
            {
                AskPrice = price.AskPrice;
                BidPrice = price.BidPrice;
                LastPrice = price.LastPrice;
                HighPrice = price.HighPrice;
                LowPrice = price.LowPrice;
                Fields = price.Fields;
                LastDateTime = price.LastDateTime;
            }
        }
    }
}
