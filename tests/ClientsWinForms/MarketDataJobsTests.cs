using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Clients.Trader.Panels;
using BRIRETO.Clients.WinForms.Controls.OptionsChain;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Panels.HeatMap;
using BRIRETO.Clients.WinForms.Views.Contracts;
using BRIRETO.WinForms.Docking;
using Xunit;

namespace BRIRETO.Tests.ClientsWinForms
{
    /// <summary>The market-data screens on the stand-in's walks: contracts, option chain greeks, heat map, daily history, quote figures.</summary>
    [Collection("Trader")]
    public class MarketDataJobsTests : IDisposable
    {
        private readonly TraderFixture _trader;

        public MarketDataJobsTests(TraderFixture trader) => _trader = trader;

        public void Dispose() => ViewManager.Manager.ClearAll();

        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        [Fact]
        public void Contracts_view_lists_the_base_contracts_with_their_symbols_exchange_and_tick()
        {
            var panel = new ContractListPanel();
            ViewManager.Manager.Activate(panel);
            var es = Assert.Single(panel.ListView.List.Where(b => b.ID == _trader.Contract.BaseContract.ID));
            var view = panel.ListView.ColumnView;
            Assert.All(panel.ListView.List, b => Assert.Equal(b.Symbol, view["Symbol"].GetString(b)));
            Assert.Equal("ES", view["Symbol"].GetString(es));
            Assert.Equal("E-mini S&P 500", view["Description"].GetString(es));
            Assert.Equal("CME", view["Exchange"].GetString(es));
            Assert.Equal("0.25", view["Tick Size"].GetString(es));
        }

        [Fact]
        public void Option_chain_of_the_stored_underlying_computes_a_call_delta_from_the_servers_implied_volatility()
        {
            // as restored from a saved workspace: the chain looks its underlying up by symbol
            var panel = new OptionsChainPanel { UnderlyingSymbol = _trader.Contract.Symbol };
            ViewManager.Manager.Activate(panel);
            _trader.Pump(() => panel.Underlying.IsSome);
            Assert.Equal(_trader.Contract.ID, panel.Underlying.Map(u => u.ID).IfNone(() => null));

            var list = Descendants(panel).OfType<OptionsChainListView>().Single().List;
            _trader.Pump(() => list.Any(r => r?.CallContract.Greeks != null && (r.CallContract.Greeks.Fields & GreekFields.Delta) != 0));
            var greeks = list.First(r => r?.CallContract.Greeks != null && (r.CallContract.Greeks.Fields & GreekFields.Delta) != 0).CallContract.Greeks;
            Assert.InRange(greeks.MarketImpliedVolatility, 0.01, 2);
            Assert.InRange(greeks.Delta, 0.0001, 0.9999);
            Assert.True(greeks.Gamma > 0 && greeks.Vega > 0 && greeks.Theta < 0);
        }

        [Fact]
        public void Heat_map_lists_the_futures_with_their_volatility_and_range()
        {
            var panel = new HeatMapPanel();
            ViewManager.Manager.Activate(panel);
            var lists = Descendants(panel).OfType<InRangeViewPanel>().Select(p => p.ListView.List.AsEnumerable())
                .Concat(Descendants(panel).OfType<VolatileViewPanel>().Select(p => p.ListView.List.AsEnumerable())).ToList();
            Assert.Equal(2, lists.Count);
            _trader.Pump(() => lists.Any(l => l.Any(s => s.Symbol == _trader.Contract.Symbol)));

            var es = lists.SelectMany(l => l).Single(s => s.Symbol == _trader.Contract.Symbol).ContractVolatility;
            Assert.True(es.IsDefault && es.IsValid);
            Assert.True(es.Threshold > 0 && es.Threshold < 0.05);
            Assert.InRange(es.Volatility, -0.05, 0.05);
        }

        [Fact]
        public void Heat_map_figures_follow_the_stand_ins_steps_and_a_contract_moves_between_its_lists()
        {
            var panel = new HeatMapPanel();
            ViewManager.Manager.Activate(panel);
            var volatileView = Descendants(panel).OfType<VolatileViewPanel>().Single().ListView;
            var inRange = Descendants(panel).OfType<InRangeViewPanel>().Single().ListView.List;
            _trader.Pump(() => inRange.Union(volatileView.List).Any(s => s.Symbol == _trader.Contract.Symbol));
            var listed = inRange.Union(volatileView.List).ToList();
            var wasVolatile = volatileView.List.ToList();
            var es = listed.Single(s => s.Symbol == _trader.Contract.Symbol);
            string Chg() => volatileView.ColumnView["Chg"].GetString(es);
            string QuotesChg() => _trader.Contract.PriceToString(_trader.Contract.CurrentPrice.LastPrice - _trader.Contract.CurrentPrice.Settlement);
            var (chg, volatility) = (Chg(), es.ContractVolatility.Volatility);

            // another Chg, the Quotes' of the same step, and another volatility; then a contract crosses its threshold
            _trader.Pump(() => Chg() != chg && Chg() == QuotesChg() && es.ContractVolatility.Volatility != volatility);
            _trader.Pump(() => listed.Any(s => volatileView.List.Contains(s) != wasVolatile.Contains(s)));
            Assert.All(listed, s => Assert.Equal((s.IsVolatile, !s.IsVolatile), (volatileView.List.Contains(s), inRange.Contains(s))));
        }

        [Fact]
        public void Daily_history_shows_a_bar_a_day_for_the_front_future()
        {
            HistoricalQuotesDialog.Execute(_trader.Contract);
            var panel = ViewManager.Manager.GetPanels<HistoricalQuotesDialog>().Single();
            var list = Descendants(panel).OfType<HistoricalPricesListView>().Single().List;
            _trader.Pump(() => list.Count() >= 7);

            var bars = list.ToList();
            Assert.Equal(bars.Count, bars.Select(b => b.CloseTimestamp.Date).Distinct().Count());
            Assert.All(bars, b => Assert.True(b.Low <= b.Open && b.Open <= b.High && b.Low <= b.Close && b.Close <= b.High));
            Assert.Contains(_trader.Contract.Symbol, panel.HeaderText);
        }

        [Fact]
        public void Quotes_show_the_change_from_the_prior_settlement_and_its_percentage()
        {
            var contract = _trader.Contract;
            var panel = new QuoteListPanel();
            ViewManager.Manager.Activate(panel);
            panel.InsertContract(contract, false);
            var row = panel.ListView.List.Cast<ContractOrHeader>().Single(r => r.Contract?.ID == contract.ID);
            var view = panel.ListView.ColumnView;
            _trader.Pump(() => view["Chg"].GetString(row) != "");

            var price = contract.CurrentPrice;
            Assert.Equal(contract.PriceToString(price.Settlement), view["Prior Settle"].GetString(row));
            Assert.Equal(contract.PriceToString(price.LastPrice - price.Settlement), view["Chg"].GetString(row));
            Assert.Equal(((price.LastPrice - price.Settlement) / price.Settlement).ToString("0.##%"), view["Chg%"].GetString(row));
        }
    }
}
