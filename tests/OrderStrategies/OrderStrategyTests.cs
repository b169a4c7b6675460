using System.Linq;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.OrderStrategies.OrderActions;
using BRIRETO.Domain.OrderStrategies.Values;
using Xunit;

namespace BRIRETO.Tests.OrderStrategies
{
	public class OrderStrategyTests
	{
		private static FakeContext WithRoot(int qty, double price)
		{
			var context = new FakeContext();
			context.AddOrder(new FakeOrder("root", OrderSide.Buy, qty, OrderType.Limit, price));
			return context;
		}

		[Fact]
		public void BracketSendsStopAndTargetOnParentFillsAndCancelsTheOtherWhenOneFills()
		{
			var context = WithRoot(2, 100);
			context.Execute(
				new SendSingleOrder("target", "root", OrderSide.Sell, new FilledQty("root"), OrderType.Limit, new OffsetPrice("root", 5), 0),
				new SendSingleOrder("stop", "root", OrderSide.Sell, new FilledQty("root"), OrderType.Stop, new OffsetPrice("root", -5), 0),
				new OrderFill("target", new KeepQtyOCO("target", "stop")),
				new OrderFill("stop", new KeepQtyOCO("stop", "target")));
			Assert.Empty(context.Sent);

			context.Fill("root", 1, 100);
			var target = (FakeOrder)context["target"];
			var stop = (FakeOrder)context["stop"];
			Assert.Equal(new[] { "target", "stop" }, context.Sent.Select(o => o.Name));
			Assert.Equal((1, 105.0, OrderSide.Sell), (target.Quantity, target.Price, target.Side));
			Assert.Equal((1, 95.0, OrderType.Stop), (stop.Quantity, stop.Price, stop.Type));

			// the second part of the parent's fill grows the working children, sending no new ones
			context.Fill("root", 1, 102);
			Assert.Equal(2, context.Sent.Count);
			Assert.Equal((2, 106.0), (target.Quantity, target.Price));
			Assert.Equal((2, 96.0), (stop.Quantity, stop.Price));

			context.Fill("target", 1, 106);
			Assert.Equal((1, OrderState.Working), (stop.Quantity - stop.FilledQuantity, stop.State));
			context.Fill("target", 1, 106);
			Assert.Equal(OrderState.Cancelled, stop.State);
			Assert.Equal(OrderState.Completed, target.State);
		}

		[Fact]
		public void PriceTriggerFiresOnceWhenThePriceIsReached()
		{
			var context = WithRoot(1, 100);
			context.Fill("root", 1, 100);
			context.AddOrder(new FakeOrder("stop", OrderSide.Sell, 1, OrderType.Stop, 95));
			context.Execute(new PriceReached("stop", true, new OffsetPrice("root", 10), new ModifyOrderPrice("stop", new OffsetPrice("root", 2))));
			var key = context["stop"].Contract.Key;
			Assert.Single(context.Subscriptions);

			context.Tick(key, 109.5f);
			Assert.Empty(context.Modifies);
			context.Tick(key, 110f);
			Assert.Equal(102, context["stop"].Price);
			Assert.Empty(context.Subscriptions);
			context.Tick(key, 120f);
			Assert.Single(context.Modifies);
		}

		[Fact]
		public void QueuedActionWaitsForPendingCommands()
		{
			var context = WithRoot(1, 100);
			var root = (FakeOrder)context["root"];
			root.HasPendingCommands = true;
			context.Execute(new QueuedOrder("root", new CancelOrder("root")));
			Assert.Equal(OrderState.Working, root.State);
			context.CommandsDone(root);
			Assert.Equal(OrderState.Cancelled, root.State);
		}
	}
}
