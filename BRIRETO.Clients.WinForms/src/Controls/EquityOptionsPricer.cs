using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Domain.Strategies;

namespace BRIRETO.Clients.WinForms.Controls
{
    /// <summary>
    /// Shows the net bid and ask of a custom compound's legs; clicking one hands its price on
    /// through BidAskClicked.
    /// </summary>
    public class EquityOptionsPricer : UserControl
    {
        private readonly Button _bid = new Button { Dock = DockStyle.Fill, UseVisualStyleBackColor = true };
        private readonly Button _ask = new Button { Dock = DockStyle.Fill, UseVisualStyleBackColor = true };
        private List<PricerItem> _items = new List<PricerItem>();
        private IStrategyPolicy _strategy;
        private double _bidPrice, _askPrice;

        public event EventHandler<BidAskClickedHandlerEventArgs> BidAskClicked;

        public EquityOptionsPricer()
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            table.Controls.Add(_bid, 0, 0);
            table.Controls.Add(_ask, 1, 0);
            Controls.Add(table);
            Size = new Size(200, 30);
            _bid.Click += (s, e) => BidAskClicked?.Invoke(this, new BidAskClickedHandlerEventArgs { IsBid = true, Price = Bid });
            _ask.Click += (s, e) => BidAskClicked?.Invoke(this, new BidAskClickedHandlerEventArgs { IsBid = false, Price = Ask });
            ShowPrices();
        }

        public double Bid
        {
            get => _bidPrice;
            set { _bidPrice = value; ShowPrices(); }
        }

        public double Ask
        {
            get => _askPrice;
            set { _askPrice = value; ShowPrices(); }
        }

        public void UpdatePricer(List<PricerItem> items, IStrategyPolicy strategy)
        {
            _items = items ?? new List<PricerItem>();
            _strategy = strategy;
            UpdatePricer();
        }

        /// <summary>Recomputes the net prices of the legs from their current quotes.</summary>
        public void UpdatePricer()
        {
            if (_items.Count == 0)
            {
                _bidPrice = _askPrice = 0;
            }
            else
            {
                var prices = EquityOptionsPrices.CalculatePrices(_items, _strategy != null);
                _bidPrice = prices.Bid;
                _askPrice = prices.Ask;
            }
            ShowPrices();
        }

        private void ShowPrices()
        {
            var contract = _items.Find(i => i.Contract != null)?.Contract;
            _bid.Text = BRIRETO.WinForms.Classes.Resources.Localize("Bid") + ": " + (contract?.PriceToString(_bidPrice) ?? _bidPrice.ToString("0.00"));
            _ask.Text = BRIRETO.WinForms.Classes.Resources.Localize("Ask") + ": " + (contract?.PriceToString(_askPrice) ?? _askPrice.ToString("0.00"));
        }
    }
}
