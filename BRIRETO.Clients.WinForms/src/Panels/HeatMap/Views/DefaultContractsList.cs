/*
 * Keeps a heat-map list whose items pass the default-contracts filter. Its empty hook means it
 * never subscribes to per-contract volatility updates, so rows refresh only when the list is
 * reloaded.
 */
using BRIRETO.Clients.WinForms.Panels.HeatMap.Filters;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.WinForms.ExtList.ListEventActions;
using System.Windows.Forms.VisualStyles;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Views
{
    public sealed class DefaultContractsList : HeatMapListBase
    {
        public DefaultContractsList()
        {
            Filter = Singleton<Filters.DefaultContractsFilter>.Instance;
        }

        protected override void DoSubscribeVolatilityUpdates()
        {

        }
    }
}
