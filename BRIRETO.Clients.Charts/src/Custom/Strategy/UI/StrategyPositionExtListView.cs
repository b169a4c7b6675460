/*
 * Strategy positions list view bound to the host's shared position list, or to a new empty list
 * when the host has none. It uses foreground custom coloring.
 */
using BRIRETO.WinForms.ExtListView;
using BRIRETO.Clients.Charts.Custom.Strategy.UI;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    public class StrategyPositionExtListView : ExtListView<StrategyPosition, StrategyPositionList, SignalPositionExtView>
    {
        public StrategyPositionExtListView() : base(Host.StrategyPositions ?? new StrategyPositionList())
        {
            _CustomColor = CustomColor.Fore;
        }
    }
}
