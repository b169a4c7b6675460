/*
 * Validated hypothetical order used as input to a margin calculation request: a contract, a side
 * and a positive quantity.
 */
using System;
using System.ComponentModel;

using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Margin.Calculation
{
    public sealed class HypoOrder
    {
        public HypoOrder(
            ContractID contractID,
            OrderSide side,
            int qty)
        {
            // Checks run side, then quantity, then contract, so a bad side is reported first. A
            // qty of 0 or -5 throws, while 1 passes.
            if (!GFEnum.IsDefined(side))
                throw new InvalidEnumArgumentException(nameof(side), (int)side, typeof(OrderSide));
            if (qty <= 0)
                throw new ArgumentOutOfRangeException(nameof(qty));

            ContractID = contractID ?? throw new ArgumentNullException(nameof(contractID));
            Side = side;
            Qty = qty;
        }

        public ContractID ContractID { get; }
        public OrderSide Side { get; }
        public int Qty { get; }
    }
}
