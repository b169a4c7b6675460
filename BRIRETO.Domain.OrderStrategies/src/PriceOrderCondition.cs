/*
 * Base for order conditions that also watch prices; LastPrice stays NaN until the first price is
 * seen.
 */
namespace BRIRETO.Domain.OrderStrategies
{
	public abstract class PriceOrderCondition<TTracker> : OrderCondition<TTracker>
		where TTracker:ConditionTracker
	{
		protected PriceOrderCondition(string orderName, params StrategyAction[] actions) : base(orderName, actions)
		{
			LastPrice = double.NaN;
		}

		public double LastPrice { get; protected set; }
	}
}
