/*
 * A price with a signed quantity; the side-taking constructor keeps buys positive and negates
 * sells, so selling 5 stores -5.
 */
using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Domain.OrderStrategies
{
	public class OrderItem
	{
		public readonly double Price;

		public readonly int Quantity;

		public OrderItem(OrderSide side, int qty, double price) : this(side.IsBuySide() ? qty : -qty, price)
		{
		}

		public OrderItem(int qty, double price)
		{
			Quantity = qty;
			Price = price;
		}
	}
}
