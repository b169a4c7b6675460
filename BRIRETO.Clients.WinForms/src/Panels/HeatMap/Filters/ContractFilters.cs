/*
 * Predicates over VolatilityState used as list filters. They keep default contracts, drop excluded
 * contracts, keep contracts whose absolute volatility exceeds their threshold, or keep the
 * remaining contracts.
 */
using Filter = BRIRETO.Filtering.Filters.Filter<BRIRETO.Clients.WinForms.Panels.HeatMap.State.VolatilityState>;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Filters
{
    internal sealed class DefaultContractsFilter : Filter
    {
        public override bool Test(VolatilityState item)
        {
            return item.ContractVolatility.IsDefault;
        }
    }

    internal sealed class ExcludedContractFilter : Filter
    {
        public override bool Test(VolatilityState item)
        {
            return !item.IsExcluded;
        }
    }

    internal class VolatileContractFilter : Filter
    {
        public override bool Test(VolatilityState item)
        {
            return item.IsVolatile;
        }
    }

    /// <summary>
    /// Inverts the inherited volatility test, so a contract whose absolute volatility exactly
    /// equals its threshold counts as in range.
    /// </summary>
    internal sealed class InRangeContractFilter : VolatileContractFilter
    {
        public override bool Test(VolatilityState item)
        {
            return !base.Test(item);
        }
    }
}
