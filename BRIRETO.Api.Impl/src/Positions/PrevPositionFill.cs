/*
 * A fill standing for a previous position carried into the fill list. Its quantity and price come
 * from the given VolPrice, which is kept as the source and must not be null.
 */
using System;
using BRIRETO.Api.Positions;

namespace BRIRETO.Api.Impl.Positions
{
	internal class PrevPositionFill : PositionFill
	{
		public VolPrice SourcePreviousPosition { get; }

		public PrevPositionFill(VolPrice prev) : this(prev.Volume, prev.Price, prev)
		{
		}

		private PrevPositionFill(int quantity, double price, VolPrice prev) : base(quantity, price)
		{
			SourcePreviousPosition = prev ?? throw new ArgumentNullException(nameof(prev));
		}

		/// <summary>
		/// Works like the base split, but the returned remainder keeps the same source previous
		/// position, so both halves still refer to it.
		/// </summary>
		internal override PositionFill Split(int newPositionQty)
		{
			int newQty = newPositionQty * Math.Sign(Quantity);
			var newPositionFill = new PrevPositionFill(Quantity - newQty, Price, SourcePreviousPosition);
			Quantity = newQty;
			return newPositionFill;
		}
	}
}
