using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Margins;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Domain.Options.Greeks;
using Xunit;

namespace BRIRETO.Tests.ApiImpl
{
    public class RuleTests
    {
        private static readonly ContractID ES = ContractID.Create(101);

        private static OrderCreatedMsg Order(int id, OrderSide side) => new OrderCreatedMsg
            { OrderID = id, RefOrderID = id, ContractID = 101, AccountID = 1, UserID = 7, Side = side, Timestamp = DateTime.UtcNow.AddMinutes(-10) };

        private static OrderFillMsg Fill(int id, int orderID, int qty, double price) => new OrderFillMsg
        {
            ID = id, OrderID = orderID, Quantity = qty, Price = price, ContractID = 101, FillType = FillType.Regular, IsActive = true,
            CommissionCurrencyID = 1, Timestamp = DateTime.UtcNow.AddMinutes(id - 20)
        };

        [Fact]
        public void FillsPairIntoPositionsWithRealizedAndOpenProfit()
        {
            var api = new ApiHarness().Login(m =>
            {
                m.Orders = new List<OrderCreatedMsg> { Order(1, OrderSide.Buy), Order(2, OrderSide.Sell) };
                m.Fills = new List<OrderFillMsg> { Fill(11, 1, 2, 5000), Fill(12, 2, 1, 5004) };
                m.Positions = new List<PositionMsg> { new PositionMsg { AccountID = 1, ContractID = 101, LongPosition = 1, AvgPriceLong = 5000 } };
            });
            var account = api.Client.Accounts.Get(new AccountID(1));

            // Bought 2 at 5000, sold 1 at 5004: one closed lot (1 x 4 points x 50) and one lot open at 5000.
            var detailed = account.DetailedPositions.Values.Single();
            Assert.Equal(2, detailed.Count);
            Assert.Equal(0, detailed[0].Net.Volume);
            Assert.Equal(200, detailed[0].NetGain, 6);
            Assert.Equal(1, detailed[1].Net.Volume);
            Assert.Equal(5000, detailed[1].Net.Price, 6);

            var average = account.AvgPositions.Values.Single();
            Assert.Equal(200, average.NetGain, 6);

            api.Quote(new QuoteMsg { ContractID = 101, LastPrice = 5010, LastDateTime = DateTime.UtcNow, BidPrice = 5009.75, AskPrice = 5010.25 });
            average = api.Client.Accounts.Get(new AccountID(1)).AvgPositions.Values.Single();
            Assert.Equal(500, average.OTE, 6);
            Assert.Equal(700, average.Gain, 6);
        }

        [Fact]
        public void PositionMarginFollowsTheBaseContractMargin()
        {
            var api = new ApiHarness().Login(m =>
            {
                m.Margins = new List<MarginMsg> { new MarginMsg { BaseContractID = 1, Initial = 5000, Maintenance = 4000 } };
                m.Positions = new List<PositionMsg> { new PositionMsg { AccountID = 1, ContractID = 101, ShortPosition = 2, AvgPriceShort = 5000 } };
            });
            BRIRETO.Api.Positions.IPosition Position() => api.Client.Accounts.Get(new AccountID(1)).AvgPositions.Values.Single();

            Assert.Equal(10000, Position().InitialMargin, 6);
            Assert.Equal(8000, Position().MaintenanceMargin, 6);

            api.Receive(new MarginsChangedMsg { Margins = new List<MarginMsg> { new MarginMsg { BaseContractID = 1, Initial = 6000, Maintenance = 4500 } } });
            Assert.Equal(12000, Position().InitialMargin, 6);
            Assert.Equal(9000, Position().MaintenanceMargin, 6);
        }

        [Fact]
        public void GreeksOfAnOptionComeFromItsModelOverTheUnderlyingMid()
        {
            var api = new ApiHarness();
            api.Client.Connection.Aggregate.Disconnect();
            api.Client.Options.IsGreekCalculationEnabled = true; // only while disconnected
            api.Connect();
            api.Login();
            api.Quote(new QuoteMsg { ContractID = 101, BidPrice = 4999.75, AskPrice = 5000.25 });
            api.Quote(new ImpliedVolatilityMsg { ContractID = 401, Market = 0.2, Model = ImpliedVolatilityModel.BlackScholesFutures });

            var greeks = api.Client.Contracts.Get(ContractID.Create(401)).Greeks;
            var expected = new BlackScholes(true).Calculate(
                new OptionData { Strike = 5000, UnderlyingPrice = 5000, Volatility = 0.2, ExpirationUtc = ApiHarness.Expiration }, 0, 0);
            Assert.Equal(expected.TheoreticalPrice.Value, greeks.TheoreticalPrice, 3);
            Assert.Equal(expected.Delta.Value, greeks.Delta, 4);
            Assert.Equal(expected.Gamma.Value, greeks.Gamma, 4);
            Assert.Equal(expected.Vega.Value, greeks.Vega, 3);
            Assert.Equal(0.2, greeks.MarketImpliedVolatility, 9);
            Assert.True(greeks.Fields.HasFlag(GreekFields.Delta | GreekFields.TheoreticalPrice | GreekFields.ImpliedVolatility));

            // The server clears the market volatility: no volatility left, so the greeks become invalid.
            api.Quote(new ImpliedVolatilityMsg { ContractID = 401, Model = ImpliedVolatilityModel.BlackScholesFutures, Cleared = ImpliedVolatilityFields.Market });
            Assert.Equal(GreekFields.None, greeks.Fields);
        }

        [Fact]
        public void HistogramUpdatesSetTheVolumeOfTheirLevels()
        {
            var api = new ApiHarness().Login();
            api.Client.Subscriptions.SuspendUpdates();
            var subscription = api.Client.Subscriptions.Histogram.Subscribe(ES);
            IHistogram received = null;
            api.Client.Subscriptions.Histogram.HistogramReceived += (c, e) => received = e.Histogram;

            PriceLevelMsg L(float price, uint size) => new PriceLevelMsg { Price = price, Size = size };
            api.Quote(new HistogramMsg { SubscriptionID = subscription.ID.Value, Levels = { L(5000, 10), L(5000.25f, 30) } });
            api.Quote(new HistogramMsg { SubscriptionID = subscription.ID.Value, Levels = { L(5000.25f, 0), L(5000.5f, 20) } });

            Assert.Equal(2, received.Count);
            Assert.Equal(30, received.TotalVolume);
            Assert.Equal(20, received.MaxVolume);
            Assert.Equal((5000 * 10 + 5000.5 * 20) / 30, received.WeighedAverage, 6);
            Assert.Equal(0, received.GetVolumeAtPrice(5000.25f));
            Assert.Equal(20, received.GetVolumeAtPrice(5000.5f));
        }

        [Fact]
        public void VolatilityQuotesReportTheListOnAFullUpdateThenEachChange()
        {
            var api = new ApiHarness().Login();
            var volatility = api.Client.Contracts.Volatility;
            var lists = new List<IReadOnlyList<IContractVolatility>>();
            var changes = new List<IContractVolatility>();
            volatility.VolatilitySubscriptionChanged += (c, e) => lists.Add(e.Volatilities);
            volatility.ContractVolatilityChanged += (c, e) => changes.Add(e.Volatility);

            ContractVolatilityMsg V(string symbol, double value) => new ContractVolatilityMsg { EleSymbol = symbol, Volatility = value, IsValid = true };
            api.Quote(new VolatilityResponseMsg { IsSubscribed = true, IsFullUpdate = true, ContractsVolatility = new List<ContractVolatilityMsg> { V("ESZ5", 1.5), V("CLZ5", 3) } });
            api.Quote(new VolatilityResponseMsg { IsSubscribed = true, ContractsVolatility = new List<ContractVolatilityMsg> { V("ESZ5", 2.5) } });

            Assert.True(volatility.IsSubscribed);
            Assert.Equal(new[] { "ESZ5", "CLZ5" }, lists.Single().Select(v => v.Symbol));
            Assert.Equal(2.5, changes.Single().Volatility);
            Assert.Equal(new[] { 2.5, 3 }, volatility.Get().Select(v => v.Volatility));
        }
    }
}
