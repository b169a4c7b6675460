using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Internal.Impl;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Controls.OrderTicket;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using BRIRETO.WinForms.Docking;
using Xunit;

namespace BRIRETO.Tests.ClientsWinForms
{
    /// <summary>The Trader's client (as Global.Client) logged in to the stand-in trading server, with a main window and workspace.</summary>
    public sealed class TraderFixture : IDisposable
    {
        private TradingServer.Server _server;
        private readonly Form _main = new Form { Size = new System.Drawing.Size(1000, 800) };
        internal readonly IGFAdminClient Client;
        internal readonly IContract Contract;

        public TraderFixture()
        {
            var contracts = Path.Combine(Path.GetDirectoryName(new Uri(typeof(TraderFixture).Assembly.CodeBase).LocalPath), "contracts.txt");
            for (var attempt = 0; _server == null; attempt++)
            {
                _server = new TradingServer.Server(new Random().Next(20000, 60000), new[] { new KeyValuePair<string, string>("trader", "pw") }, contracts, 1) { Log = _ => { } };
                try { _server.Start(); }
                catch (SocketException) when (attempt < 10) { _server.Dispose(); _server = null; }
            }
            Client = GFAdminApi.CreateAdminClient();
            Client.Options.IsGreekCalculationEnabled = true; // as the Trader's start sets it
            Global.Client = Client;
            Global.GlobalConfig.Alerts.ConfirmationOrder = false;
            Client.Connection.Aggregate.Connect(new ConnectionContextBuilder()
                .WithHost("127.0.0.1").WithPort(_server.Port).WithUserName("trader").WithPassword("pw").WithUUID("tests").Build());
            Pump(() => Client.Connection.Aggregate.IsConnected);

            IReadOnlyList<IContract> found = null;
            Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = e.Contracts;
            Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("ES", TextSearchMode.Exact).WithResultCount(10).Build());
            Pump(() => found != null);
            Contract = found.First();
            Client.Subscriptions.Price.Subscribe(Contract.ID);
            Pump(() => Contract.CurrentPrice != null && Contract.CurrentPrice.LastPrice != 0 && Contract.CurrentPrice.BidPrice != 0);

            var workspace = new WorkspaceContainer { Dock = DockStyle.Fill };
            _main.Controls.Add(workspace);
            ViewManager.Manager.Register(workspace, () => null);
            _main.Show();
        }

        /// <summary>A front month off the fixture's ES (other tests count the orders on ES), subscribed to prices.</summary>
        internal IContract Front(string baseSymbol)
        {
            IReadOnlyList<IContract> found = null;
            Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = found ?? e.Contracts;
            Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol(baseSymbol, TextSearchMode.Exact).WithResultCount(10).Build());
            Pump(() => found != null);
            var contract = found.OrderBy(c => c.ExpirationDate).First();
            Client.Subscriptions.Price.Subscribe(contract.ID);
            Pump(() => contract.CurrentPrice != null && contract.CurrentPrice.LastPrice != 0);
            return contract;
        }

        /// <summary>Runs the client's thread and the window messages (as the Trader's timer and loop do) until the condition holds.</summary>
        internal void Pump(Func<bool> until)
        {
            var end = DateTime.UtcNow.AddSeconds(30);
            while (!until())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                Client.Threading.Advance();
                Application.DoEvents();
                Application.RaiseIdle(EventArgs.Empty);
                Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            ViewManager.Manager.ClearAll();
            _main.Close();
            Client.Connection.Aggregate.Disconnect();
            _server.Dispose();
        }
    }

    [Collection("Trader")]
    public class TicketAndDomTests
    {
        private readonly TraderFixture _trader;

        public TicketAndDomTests(TraderFixture trader) => _trader = trader;

        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        [Fact]
        public void Ticket_shows_a_populated_order_as_its_draft_and_refuses_a_quantity_of_zero()
        {
            var contract = _trader.Contract;
            // a click on a quote's bid fills the standard ticket with a sell limit at the bid
            OrderEntry.PopulateOrder(contract, 3, true);
            var entry = Assert.Single(ViewManager.Manager.GetPanels<OrderEntry>());
            var ticket = Assert.Single(Descendants(entry).OfType<AbbreviatedOrderPanel>());
            var draft = ticket.SimpleTicket.GetDraft();
            Assert.Same(contract, draft.Contract);
            Assert.Equal(OrderSide.Sell, draft.Side);
            Assert.Equal(3, draft.Quantity);
            Assert.Equal(OrderType.Limit, draft.Type);
            Assert.Equal(contract.CurrentPrice.BidPrice, draft.Price);
            Assert.True(ticket.SimpleTicket.IsDraftValid());

            OrderEntry.PopulateOrder(contract, 0, false);
            draft = ticket.SimpleTicket.GetDraft();
            Assert.Equal(OrderSide.Buy, draft.Side);
            Assert.Equal(0, draft.Quantity);
            Assert.False(ticket.SimpleTicket.IsDraftValid());
        }

        [Fact]
        public void Dom_ladder_centers_the_last_price_shows_the_volume_at_price_and_a_click_on_a_bid_level_sends_a_buy_limit_there()
        {
            var contract = _trader.Contract;
            var form = DOMPanel.CreatePopup(new DomOptions
            {
                StartupContract = contract.Symbol,
                StartupAccount = _trader.Client.Accounts.Get().Single().Spec,
                CurrentQuantity = 2,
            }, false, false);
            var dom = ViewManager.Manager.GetPanels<DOMPanel>().Single();
            form.Size = new System.Drawing.Size(400, 700);
            _trader.Pump(() => dom.Contract != null && dom.DOMList.LastPrice != 0);
            // its volume column: the day's volume at each traded price, which add up to the quote's day volume
            _trader.Pump(() => contract.Histogram != null && contract.Histogram.TotalVolume == contract.CurrentPrice.TotalVol);
            Assert.True(contract.Histogram.GetVolumeAtPrice((float)contract.CurrentPrice.LastPrice) > 0);

            var ladder = dom.DOMList;
            double last = ladder.LastPrice, step = contract.TickSize;
            var rows = (int)Math.Round((ladder.TopPrice - ladder.BottomPrice) / step) + 1;
            Assert.True(rows > 5);
            Assert.Equal(step, ladder.Step);
            Assert.InRange(last, ladder.BottomPrice, ladder.TopPrice);
            Assert.InRange(ladder.TopPrice - last - (last - ladder.BottomPrice), -2 * step, 2 * step);

            // left click on the bid column two levels below the last price
            var price = last - 2 * step;
            var row = (int)Math.Round((ladder.TopPrice - price) / step);
            var rowHeight = ladder.Font.Height + 2;
            var bid = ladder.Columns.Single(c => c.Column == DOMColumn.Bid);
            var click = new MouseEventArgs(MouseButtons.Left, 1, bid.X + bid.Width / 2, row * rowHeight + rowHeight / 2, 0);
            foreach (var name in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ladder, new object[] { click });

            _trader.Pump(() => _trader.Client.Orders.Get().Any(o => o.Contract.ID == contract.ID && o.Type == OrderType.Limit));
            var order = _trader.Client.Orders.Get().Single(o => o.Contract.ID == contract.ID && o.Type == OrderType.Limit);
            Assert.Equal(OrderSide.Buy, order.Side);
            Assert.Equal(price, order.Price);
            Assert.Equal(2, order.Quantity);
        }

        [Fact]
        public void Dom_options_loaded_from_saved_settings_keep_the_release_time_switched_on()
        {
            var options = new DomOptions { XxxEnable = true, XxxReleaseTimeEnabled = true };
            using (var control = new DOMOptionsControl())
            {
                control.Initialize(null, options, _trader.Contract, true);
                Assert.True(options.XxxReleaseTimeEnabled);
            }
        }
    }
}
