/*
 * Adds a fixed offset to a named order's filled price, using the generic Add operation over two
 * strategy values. Without a default price, 0 is used when the order has none; the static Get
 * falls back to the market price instead.
 */
namespace BRIRETO.Domain.OrderStrategies
{
	public class OffsetPrice : StrategyValueOperation<double>.Add
	{
		protected OffsetPrice(StrategyValue<double> price, double offset) : base(price, offset)
		{
		}

		public OffsetPrice(string orderName, double offset) : this(orderName, offset, 0)
		{
		}

		public OffsetPrice(string orderName, double offset, StrategyValue<double> defaultPrice) : this(new FilledPrice(orderName, defaultPrice), offset)
		{
		}

		public static double Get(string orderName, double offset, IStrategyContext context)
		{
			return new OffsetPrice(orderName, offset, new MarketPrice()).Get(context);
		}
	}
}
