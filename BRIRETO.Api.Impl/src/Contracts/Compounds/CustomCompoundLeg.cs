/*
 * A compound leg whose signed quantity follows its order side.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Contracts.Legs;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Api.Impl.Contracts.Compounds
{
    internal class CustomCompoundLeg : Leg
    {
        public OrderSide Side { get; }

        internal bool IsBuy => Side.IsBuySide();

        internal bool IsLong => !Side.IsShortSide();

        internal bool IsToOpen => Side.IsOpenSide();

        /// <summary>
        /// The sign of qty is ignored. A buy side stores +|qty| and any other side stores -|qty|,
        /// so a non-buy side with 3 or -3 gives -3. The weight is always 1.
        /// </summary>
        internal CustomCompoundLeg(Contract contract, OrderSide side, int qty) : base(
            contract,
            side.IsBuySide() 
                ? Math.Abs(qty)
                : - Math.Abs(qty),
            1)
        {
            Side = side;
        }

        public override string ToString() => $"{Side} {Quantity} {Contract?.Symbol ?? "unknown"}";
    }
}
