/*
 * Margin calculation input: an account plus hypothetical positions and orders. All three are
 * required to be non-null, but empty lists are accepted. The lists are kept by reference, so later
 * changes to a mutable list passed in show through Positions and Orders.
 */
using BRIRETO.Api.Accounts;
using System;
using System.Collections.Generic;

namespace BRIRETO.Api.Margin.Calculation
{
    public sealed class MarginCalculationRequest
    {
        public MarginCalculationRequest(
            AccountID id,
            IReadOnlyList<HypoPosition> hypoPositions,
            IReadOnlyList<HypoOrder> hypoOrders)
        {
            AccountId = id ?? throw new ArgumentNullException(nameof(id));
            Positions = hypoPositions ?? throw new ArgumentNullException(nameof(hypoPositions));
            Orders = hypoOrders ?? throw new ArgumentNullException(nameof(hypoOrders));
        }

        public AccountID AccountId { get; }
        public IReadOnlyList<HypoPosition> Positions { get; }
        public IReadOnlyList<HypoOrder> Orders { get; }
    }
}
