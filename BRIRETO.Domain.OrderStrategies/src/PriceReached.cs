/*
 * Fires its actions once the order contract's price reaches a target: at or above it when greater
 * is set, otherwise at or below. The tolerance is a hundredth of the contract tick size.
 */
namespace BRIRETO.Domain.OrderStrategies
{
	public class PriceReached : PriceOrderCondition<PriceTracker>
	{
        private readonly StrategyValue<double> _price;
        private readonly bool _greater;
        private readonly OrderContractEps _eps;

		public PriceReached(string orderName, bool greater, StrategyValue<double> price , params StrategyAction[] actions)
            : base(orderName,  actions)
        {
            _price = price;
            _greater = greater;
            _eps = new OrderContractEps(orderName);
        }

		protected override PriceTracker CreateTracker(IStrategyContext context)
		{
			return new PriceTracker(context, OrderName, OrderChanged, OrderFilled, Stopped, PriceChanged);
		}

		private bool PriceChanged(IStrategyContext context, double price)
		{
			if (double.IsNaN(price))
				return false;
			LastPrice = price;
		    var eps = _eps.Get(context);
		    var curSignal = _price.Get(context);
		    var delta = price - curSignal;
            // Example: target 100, tick 0.25 so eps is 0.0025, greater set: price 99.998 gives
            // delta -0.002 > -0.0025, so it fires.
            if (_greater && delta > -eps || !_greater && delta < eps)
            {
				Fire(context);
				return true;
			}
			return false;
		}

	    protected override bool OrderChanged(IStrategyContext context, IStrategyOrder order)
	    {
	        // A final order state stops tracking; otherwise the last price is rechecked against
	        // the target, which may have changed. NaN means no price yet.
	        return order.IsFinalState || PriceChanged(context, LastPrice);
	    }
	}
}
