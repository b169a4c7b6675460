/*
 * Lists volatility states that pass both the excluded-contract filter and the in-range filter,
 * which are combined with And.
 */
using BRIRETO.Clients.WinForms.Panels.HeatMap.Filters;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Views
{
    public sealed class InRangeList : HeatMapListBase
    {
        public InRangeList()
        {
            Filter = Singleton<ExcludedContractFilter>.Instance.And(Singleton<InRangeContractFilter>.Instance);
        }
    }
}
