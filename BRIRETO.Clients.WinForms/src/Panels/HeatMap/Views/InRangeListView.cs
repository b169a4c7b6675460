/*
 * In-range list view that clears an item's alert state whenever it is added to the list or an
 * update for a shown item arrives.
 */
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Views
{
    public sealed class InRangeListView : HeatMapListViewBase<InRangeList, HeatMapView>
    {
        protected override void OnListChanged(BaseExtList<VolatilityState> sender, ListEventArgs<VolatilityState> args)
        {
            base.OnListChanged(sender, args);
            if(args.ActionType == ListActionType.Add)
                ResetAlertState(args.Item);
        }

        protected override void OnContractVolatilityStateChanged(object sender, VolatilityState state, int index)
        {
            // Every update reported for a shown row resets that row's alert state to None.
            ResetAlertState(state);
        }

        private static void ResetAlertState(VolatilityState state)
        {
            state.AlertState = VolatilityAlertState.None;
        }
    }
}
