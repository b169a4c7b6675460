using System;
using System.Collections.Generic;
using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Domain.OrderStrategies
{
	/// <summary>
	/// What a running strategy sees: its orders by name, their events, prices, and order sending.
	/// The client implements it over its order and subscription managers.
	/// </summary>
	public interface IStrategyContext
	{
		event EventHandler<OrderEventArgs> OrderReloaded;

		event EventHandler<OrderEventArgs> OrderStateChanged;

		event EventHandler<OrderCommandUpdatedEventArgs> OrderCommandUpdated;

		event EventHandler<OrderFilledEventArgs> OrderFilled;

		event EventHandler<PriceReceivedEventArgs> PriceReceived;

		event EventHandler<TicksReceivedEventArgs> TicksReceived;

		double MarketPrice { get; }

		int StrategyID { get; }

		IEnumerable<IStrategyOrder> Orders { get; }

		IStrategyOrder this[string orderName] { get; }

		void AddOrder(IStrategyOrder order);

		IStrategyOrder SendOrder(IOrderDraft draft);

		IOrderCommand ModifyOrder(IStrategyOrder order, IOrderDraft draft, bool activate);

		void CancelOrder(IStrategyOrder order);

		void Execute(params StrategyAction[] actions);

		void Execute(IEnumerable<StrategyAction> actions);

		SubscriptionKey SubscribePrice(IContractKey contractKey);

		SubscriptionKey SubscribeTicks(IContractKey contractKey);

		void Unsubscribe(SubscriptionKey key);
	}

	public interface IStrategyOrder
	{
		string Name { get; }

		int ID { get; }

		int Quantity { get; }

		int FilledQuantity { get; }

		/// <summary>Part of the fills already covered by dependent orders that completed.</summary>
		int DependentFilledQty { get; set; }

		double Price { get; }

		double Price2 { get; }

		double AvgFillPrice { get; }

		OrderType Type { get; }

		OrderState State { get; }

		bool IsFinalState { get; }

		bool IsFilled { get; }

		bool IsBuySide { get; }

		bool HasPendingCommands { get; }

		IContract Contract { get; }

		IContractKey ContractKey { get; }

		IEnumerable<IOrderCommand> Commands { get; }

		Lock<object> Lock(bool enterLock = true);

		IOrderVersion GetActiveVersion();

		IOrderDraft CreateDraft(int strategyID = 0, string orderName = null, bool rootOrder = false, OrderSide? side = null, int? quantity = null,
			OrderType? type = null, double? price = null, double? price2 = null, OrderFlags? flags = null);

		IOrderDraft CreateChildDraft(int parentId, int strategyID = 0, string orderName = null, bool rootOrder = false, OrderSide? side = null, int? quantity = null,
			OrderType? type = null, double? price = null, double? price2 = null, OrderFlags? flags = null);
	}

	public interface IFill
	{
		int ID { get; }

		int OrderID { get; }
	}

	public interface IQuote
	{
		double? LastPrice { get; }

		double? AskPrice { get; }

		double? BidPrice { get; }
	}

	public interface ITick
	{
		float Price { get; }
	}

	public class SubscriptionKey
	{
		public SubscriptionKey(IContractKey contractKey, SubscriptionType type)
		{
			ContractKey = contractKey;
			Type = type;
		}

		public IContractKey ContractKey { get; }

		public SubscriptionType Type { get; }

		/// <summary>What the subscriber keeps to undo the subscription; not part of the key.</summary>
		public object MetaData { get; set; }

		public override bool Equals(object obj) =>
			obj is SubscriptionKey other && Type == other.Type && Equals(ContractKey, other.ContractKey);

		public override int GetHashCode() => (ContractKey?.GetHashCode() ?? 0) * 31 + (int)Type;
	}
}
