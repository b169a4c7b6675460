/*
 * Provides order-based strategy values: weighted, filled, working and total quantities, fill and
 * order prices, market price and a tick-based tolerance. Each OrderValue reads from an order
 * resolved by name, while MarketPrice reads the context. WeightedQty scales a subclass's base
 * quantity by a multiplier, rounding only when the product is within GFTools.Eps of an integer and
 * truncating otherwise; the negative form keeps the remainder.
 */
using System;

namespace BRIRETO.Domain.OrderStrategies
{
	public abstract class WeightedQty: OrderValue<int>
	{
   		public abstract int GetQuantity(IStrategyOrder context);
   		private readonly bool Negative;
        private readonly double Multiplier ;

		public WeightedQty(string orderName, double multiplier, bool negative): base(orderName)
		{
			Multiplier = multiplier;
			Negative = negative;
		}

		/// <summary>
		/// Example: 10 × 0.3 may give 2.9999999999999996, which rounds to 3 when the gap is below
		/// Eps, while 2.6 is truncated to 2.
		/// </summary>
		static int RoundEPS(double p)
		{
			var r = System.Math.Round(p);
			if (System.Math.Abs(r - p) < GFTools.Eps)
				return (int)r;
			return (int)p;
		}

		public override int Get(IStrategyOrder order)
		{
			var qty = GetQuantity(order);
			var result = RoundEPS(qty * Multiplier);
			// The negative form returns the complement: quantity 10 with multiplier 0.3 gives 3,
			// then 10 - 3 = 7.
			if (Negative)
				result = qty - result;
			return result;
		}

		public override int GetSpecial(IStrategyContext context)
		{
			var order = context[OrderName];
			// Uses the remaining quantity and rounds after subtracting: quantity 10, filled 4,
			// multiplier 0.5, negative gives 6 - 3 = 3.
			var qty = order.Quantity - order.FilledQuantity;
			return RoundEPS(Negative ? qty - qty * Multiplier : qty * Multiplier);
		}
	}

	public class ConstWeightedQty : WeightedQty
	{
   		private readonly OrderValue<int> Qty;

		public ConstWeightedQty(OrderValue<int> qty, double multiplier, bool negative)
			: base(qty.OrderName, multiplier, negative)
		{
			Qty = qty;
		}

		public override int GetQuantity(IStrategyOrder order)
		{
			return Qty.Get(order);
		}
	}

	public class FilledQty: WeightedQty
	{
		public FilledQty(string orderName): this(orderName, 1, false)
		{}

		public FilledQty(string orderName, double multiplier, bool negative)
			: base(orderName, multiplier, negative)
		{
		}

		public override int GetQuantity(IStrategyOrder order)
		{
			// Filled quantity not yet counted for dependent orders: 8 filled with 5 dependent
			// gives 3.
			return order.FilledQuantity - order.DependentFilledQty;
		}
	}
		
	public class MarketPrice : StrategyValue<double>
	{
		public override double Get(IStrategyContext context)
		{
			return context.MarketPrice;
		}
	}

	public class FilledPrice: OrderValue<double>
	{
		private readonly StrategyValue<double> DefaultPrice;

		public FilledPrice(string orderName, StrategyValue<double> defaultPrice)
			: base(orderName)
		{
		    DefaultPrice = defaultPrice;
		}

	    public override double Get(IStrategyContext context)
	    {
	        var price = base.Get(context);
	        // A NaN price falls back to DefaultPrice, or to 0 when there is none.
	        if (double.IsNaN(price))
	            price = DefaultPrice != null ? DefaultPrice.Get(context) : 0;

	        return price;
	    }

	    public override double Get(IStrategyOrder order)
		{
			// An unfilled order reports its own price if that is positive, otherwise NaN, so the
			// context overload substitutes the default.
			if (order.FilledQuantity <= 0)
				return order.Price > 0.0 ? order.Price : double.NaN;
			return order.AvgFillPrice;
		}
	}

	public class OrderPrice: OrderValue<double>
	{
		public OrderPrice(string orderName)
			: base(orderName)
		{}

		public override double Get(IStrategyOrder order)
		{
			return order.Price;
		}
	}

	public class OrderPrice2: OrderValue<double>
	{
		public OrderPrice2(string orderName)
			: base(orderName)
		{}

		public override double Get(IStrategyOrder order)
		{
			return order.Price2;
		}
	}

	public class WorkingQty: OrderValue<int>
	{
		public WorkingQty(string orderName)
			: base(orderName)
		{
		}

		public override int Get(IStrategyOrder order)
		{
			return order.Quantity - order.FilledQuantity;
		}
	}

	public class TotalQty: OrderValue<int>
	{
		public TotalQty(string orderName)
			: base(orderName)
		{
		}

		public override int Get(IStrategyOrder order)
		{
			return order.Quantity;
		}
	}

	public class FilledOrConstQty: FilledQty
	{
       private readonly ConstWeightedQty InitialQty;

		public FilledOrConstQty(string orderName, double multiplier, bool negative, OrderValue<int> initialQty)
			: base(orderName, multiplier, negative)
		{
			InitialQty = new ConstWeightedQty(initialQty, multiplier, negative);
		}

		public override int Get(IStrategyContext context)
		{
			var qty = base.Get(context);
			// A zero weighted filled quantity falls back to the weighted initial quantity, so an
			// unfilled order still yields a size.
			return qty != 0 ? qty : InitialQty.Get(context);
		}
	}

	public class OrderQuantity : OrderValue<int>
	{
        public OrderQuantity(string orderName): base(orderName)
        {
        }

		public override int Get(IStrategyOrder order)
		{
		    return order.Quantity;
		}
	}

    public class OrderContractEps : OrderValue<double>
    {
        public OrderContractEps(string orderName) : base(orderName)
        {
        }

        private double _Eps = double.NaN;
        public override double Get(IStrategyOrder order)
        {
            // Computed once from the first order seen and cached; the tolerance is a hundredth of
            // the tick size.
            if (double.IsNaN(_Eps))
                _Eps = order.Contract.TickSize / 100;
            return _Eps;
        }
    }
}
