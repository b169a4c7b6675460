using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using Xunit;

namespace BRIRETO.Tests.ApiValues
{
    public class ValuesTests
    {
        [Fact]
        public void ContractKindHelpersSortKindsIntoFamilies()
        {
            Assert.True(ContractKind.Option.IsOption());
            Assert.False(ContractKind.OptionsCompound.IsOption());
            Assert.True(ContractKind.OptionsCompound.HasOptionLegs());
            foreach (var k in new[] { ContractKind.GenericCompound, ContractKind.FutureCompound, ContractKind.OptionsCompound, ContractKind.CustomCompound })
                Assert.True(k.IsCompound());
            Assert.False(ContractKind.Future.IsCompound());
            Assert.False(ContractKind.Forex.IsCompound());
            Assert.True(ContractKind.CustomCompound.IsCustomCompound());
            Assert.True(ContractKind.FutureCompound.IsFuturesCompound() && ContractKind.FutureCompound.HasOnlyFutureLegs());
            Assert.True(ContractKind.Continuous.IsMarginal());
            Assert.False(ContractKind.Option.IsMarginal());
            // numbers fixed by the liquidation mirror, and the order the abbreviated ticket relies on
            Assert.Equal(1, (int)ContractKind.Future);
            Assert.Equal(259, (int)ContractKind.CustomCompound);
            Assert.True(ContractKind.Spread < ContractKind.StandardTrigger && ContractKind.StandardTrigger < ContractKind.GenericCompound);
        }

        [Fact]
        public void WorkingStatesLieBeforeTheFinalOnes()
        {
            Assert.True(OrderState.Working.IsWorking());
            Assert.True(OrderState.PartiallyFilled.IsWorking());
            Assert.False(OrderState.Waiting.IsWorking());
            Assert.False(OrderState.Filled.IsWorking());
            Assert.False(OrderState.Cancelled.IsWorking());
            Assert.True(OrderState.Working < OrderState.Filled && OrderState.Routed < OrderState.Working);
            Assert.True(OrderState.Cancelled >= OrderState.Filled && OrderState.Rejected >= OrderState.Filled);
        }

        [Fact]
        public void ShortSidesMapBothWays()
        {
            Assert.Equal(OrderSide.SellShort, OrderSide.Sell.WithShort(true));
            Assert.Equal(OrderSide.BuyToCover, OrderSide.Buy.WithShort(true));
            Assert.Equal(OrderSide.Sell, OrderSide.Sell.WithShort(false));
            Assert.Equal(OrderSide.Buy, OrderSide.BuyToCover.WithoutShort());
            Assert.True(OrderSide.BuyToCover.IsBuySide() && OrderSide.BuyToCover.IsShortSide() && !OrderSide.BuyToCover.IsOpenSide());
            Assert.True(OrderSide.SellShort.IsOpenSide() && !OrderSide.SellShort.IsBuySide());
            Assert.False(OrderSide.Sell.IsShortSide());
        }

        [Fact]
        public void PriceCountFollowsTheOrderType()
        {
            Assert.Equal(0, OrderType.Market.GetPriceCount());
            Assert.Equal(0, OrderType.MarketOnClose.GetPriceCount());
            Assert.Equal(1, OrderType.Limit.GetPriceCount());
            Assert.Equal(1, OrderType.MarketIfTouched.GetPriceCount());
            Assert.Equal(2, OrderType.StopLimit.GetPriceCount());
            Assert.Equal(2, OrderType.TrailingStopLimit.GetPriceCount());
        }
    }
}
