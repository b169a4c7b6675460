/*
 * A signed quantity at a price; positive means bought and negative means sold. Split keeps part of
 * the quantity here and returns the rest.
 */
using System;
using BRIRETO.Api.Positions;

namespace BRIRETO.Api.Impl.Positions
{
	internal class PositionFill
	{
		public int Quantity { get; protected set; }

		public double Price { get; internal set; }

		public int AbsQuantity => Math.Abs(Quantity);

		public PositionFill(int quantity, double price)
		{
			Quantity = quantity;
			Price = price;
		}

		/// <summary>
		/// The kept amount takes the original sign; e.g. Quantity -5 with Split(2) leaves -2 here
		/// and returns -3.
		/// </summary>
		internal virtual PositionFill Split(int newPositionQty)
		{
			newPositionQty *= Math.Sign(Quantity);
			var newPositionFill = new PositionFill(Quantity - newPositionQty, Price);
			Quantity = newPositionQty;
			return newPositionFill;
		}
	}
}
