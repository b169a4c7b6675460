/*
 * Maps the first leg's order side to the side a dependent leg must take. Mirror flips direction
 * and swaps the opening and closing variant: Buy becomes SellShort, Sell becomes BuyToCover, and
 * the reverse. Invert swaps only Buy and Sell, and Same copies the side unchanged.
 */
using BRIRETO.Domain.Strategies.Values;

namespace BRIRETO.Domain.Strategies
{
	internal abstract class SideDependencyPolicy : ISideDependencyPolicy
	{
		public abstract OrderSide ShouldBe(OrderSide firstLegSide);

		public class Mirror : SideDependencyPolicy
		{
			public override OrderSide ShouldBe(OrderSide firstLegSide)
			{
				switch (firstLegSide)
				{
					case OrderSide.Buy:
						return OrderSide.SellShort;
					case OrderSide.Sell:
						return OrderSide.BuyToCover;
					case OrderSide.BuyToCover:
						return OrderSide.Sell;
					case OrderSide.SellShort:
						return OrderSide.Buy;
					default:
						return OrderSide.None;
				}
			}
		}

		public class Invert : SideDependencyPolicy
		{
			public override OrderSide ShouldBe(OrderSide firstLegSide)
			{
				switch (firstLegSide)
				{
					case OrderSide.Buy:
						return OrderSide.Sell;
					case OrderSide.Sell:
						return OrderSide.Buy;
					// Every other side, including BuyToCover and SellShort, maps to None.
					default:
						return OrderSide.None;
				}
			}
		}

		public class Same : SideDependencyPolicy
		{
			public override OrderSide ShouldBe(OrderSide firstLegSide) { return firstLegSide; }
		}
	}
}
