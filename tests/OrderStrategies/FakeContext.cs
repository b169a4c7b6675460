using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Tests.OrderStrategies
{
	// Test stand-in of the client's strategy context: orders in memory, events raised by the test.
	internal class FakeContext : IStrategyContext
	{
		private readonly Dictionary<string, FakeOrder> _orders = new Dictionary<string, FakeOrder>();
		public readonly List<FakeOrder> Sent = new List<FakeOrder>();
		public readonly List<FakeDraft> Modifies = new List<FakeDraft>();
		public readonly List<SubscriptionKey> Subscriptions = new List<SubscriptionKey>();

		public event EventHandler<OrderEventArgs> OrderReloaded;
		public event EventHandler<OrderEventArgs> OrderStateChanged;
		public event EventHandler<OrderCommandUpdatedEventArgs> OrderCommandUpdated;
		public event EventHandler<OrderFilledEventArgs> OrderFilled;
		public event EventHandler<PriceReceivedEventArgs> PriceReceived;
		public event EventHandler<TicksReceivedEventArgs> TicksReceived;

		public double MarketPrice => 0;
		public int StrategyID => 1;
		public IEnumerable<IStrategyOrder> Orders => _orders.Values;
		public IStrategyOrder this[string orderName] => _orders.TryGetValue(orderName, out var o) ? o : null;

		public void AddOrder(IStrategyOrder order) => _orders[order.Name] = (FakeOrder)order;

		public IStrategyOrder SendOrder(IOrderDraft draft)
		{
			var d = (FakeDraft)draft;
			var order = new FakeOrder(d.Name, d.Side, d.OrderQuantity, d.OrderType, d.OrderPrice) { Contract = d.Contract };
			Sent.Add(order);
			return order;
		}

		public IOrderCommand ModifyOrder(IStrategyOrder order, IOrderDraft draft, bool activate)
		{
			var o = (FakeOrder)order;
			Modifies.Add((FakeDraft)draft);
			o.Quantity = draft.OrderQuantity;
			o.Price = draft.OrderPrice;
			return null;
		}

		// like the client, the order's events come later, not from within the request
		public void CancelOrder(IStrategyOrder order) => ((FakeOrder)order).State = OrderState.Cancelled;

		public void Execute(params StrategyAction[] actions) => Execute((IEnumerable<StrategyAction>)actions);

		public void Execute(IEnumerable<StrategyAction> actions)
		{
			foreach (var a in actions.ToList())
				a.Execute(this);
		}

		public SubscriptionKey SubscribePrice(IContractKey key) => Subscribe(new SubscriptionKey(key, SubscriptionType.Price));
		public SubscriptionKey SubscribeTicks(IContractKey key) => Subscribe(new SubscriptionKey(key, SubscriptionType.Tick));
		private SubscriptionKey Subscribe(SubscriptionKey key) { Subscriptions.Add(key); return key; }
		public void Unsubscribe(SubscriptionKey key) => Subscriptions.Remove(key);

		public void Fill(string name, int qty, double price)
		{
			var o = _orders[name];
			o.AvgFillPrice = (o.AvgFillPrice * o.FilledQuantity + price * qty) / (o.FilledQuantity + qty);
			o.FilledQuantity += qty;
			if (o.FilledQuantity >= o.Quantity)
				o.State = OrderState.Completed;
			OrderFilled?.Invoke(this, new OrderFilledEventArgs(o, null));
		}

		public void Tick(IContractKey key, float price) =>
			TicksReceived?.Invoke(this, new TicksReceivedEventArgs(new SubscriptionKey(key, SubscriptionType.Tick), new ITick[] { new FakeTick { Price = price } }));

		public void CommandsDone(FakeOrder order)
		{
			order.HasPendingCommands = false;
			OrderCommandUpdated?.Invoke(this, new OrderCommandUpdatedEventArgs(order, null, null));
		}
	}

	internal class FakeOrder : IStrategyOrder
	{
		public FakeOrder(string name, OrderSide side, int qty, OrderType type, double price)
		{
			Name = name;
			Side = side;
			Quantity = qty;
			Type = type;
			Price = price;
			State = OrderState.Working;
		}

		public OrderSide Side { get; }
		public string Name { get; }
		public int ID => 0;
		public int Quantity { get; set; }
		public int FilledQuantity { get; set; }
		public int DependentFilledQty { get; set; }
		public double Price { get; set; }
		public double Price2 => 0;
		public double AvgFillPrice { get; set; }
		public OrderType Type { get; }
		public OrderState State { get; set; }
		public bool IsFinalState => State == OrderState.Completed || State == OrderState.Cancelled;
		public bool IsFilled => FilledQuantity >= Quantity;
		public bool IsBuySide => Side.IsBuySide();
		public bool HasPendingCommands { get; set; }
		public IContract Contract { get; set; } = new FakeContract();
		public IContractKey ContractKey => Contract.Key;
		public IEnumerable<IOrderCommand> Commands => Enumerable.Empty<IOrderCommand>();
		public Lock<object> Lock(bool enterLock = true)
		{
			var l = new Lock<object>(this);
			if (enterLock) l.Enter();
			return l;
		}
		public IOrderVersion GetActiveVersion() => null;

		public IOrderDraft CreateDraft(int strategyID = 0, string orderName = null, bool rootOrder = false, OrderSide? side = null, int? quantity = null,
			OrderType? type = null, double? price = null, double? price2 = null, OrderFlags? flags = null) =>
			new FakeDraft { Name = orderName, Side = side ?? Side, OrderQuantity = quantity ?? Quantity, OrderType = type ?? Type, OrderPrice = price ?? Price, Contract = Contract };

		public IOrderDraft CreateChildDraft(int parentId, int strategyID = 0, string orderName = null, bool rootOrder = false, OrderSide? side = null, int? quantity = null,
			OrderType? type = null, double? price = null, double? price2 = null, OrderFlags? flags = null) =>
			CreateDraft(strategyID, orderName, rootOrder, side, quantity, type, price, price2, flags);
	}

	internal class FakeDraft : IOrderDraft
	{
		public string Name;
		public OrderSide Side;
		public IContract Contract;
		public double OrderPrice { get; set; }
		public double OrderPrice2 => 0;
		public int OrderQuantity { get; set; }
		public OrderType OrderType { get; set; }
		public bool Held { get; set; }
	}

	internal class FakeContract : IContract, IContractKey
	{
		public string Symbol => "F.US.EP";
		public double TickSize => 0.25;
		public bool IsICE => false;
		public ContractKind ContractKind => ContractKind.Future;
		public IContractKey Key => this;
		public int ID => 7;
		public bool Pit => false;
	}

	internal class FakeTick : ITick
	{
		public float Price { get; set; }
	}
}
