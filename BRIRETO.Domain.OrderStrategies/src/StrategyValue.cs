namespace BRIRETO.Domain.OrderStrategies
{
	/// <summary>
	/// A value a strategy reads when it acts (a quantity, a price). The plain form is a constant;
	/// subclasses compute it from the context's orders and prices.
	/// </summary>
	public class StrategyValue<T>
	{
		private readonly T _value;

		protected StrategyValue()
		{
		}

		public StrategyValue(T value)
		{
			_value = value;
		}

		public virtual T Get(IStrategyContext context) => _value;

		/// <summary>The value as shown before the strategy runs (e.g. of the order still working).</summary>
		public virtual T GetSpecial(IStrategyContext context) => Get(context);

		public static implicit operator StrategyValue<T>(T value) => new StrategyValue<T>(value);
	}

	public class ConstValue<T> : StrategyValue<T>
	{
		public ConstValue(T value) : base(value)
		{
		}
	}

	/// <summary>A value read from one of the strategy's orders, by name; the type's default while it is not there.</summary>
	public abstract class OrderValue<T> : StrategyValue<T>
	{
		public readonly string OrderName;

		protected OrderValue(string orderName)
		{
			OrderName = orderName;
		}

		public abstract T Get(IStrategyOrder order);

		public override T Get(IStrategyContext context)
		{
			var order = context[OrderName];
			return order != null ? Get(order) : default(T);
		}
	}
}
