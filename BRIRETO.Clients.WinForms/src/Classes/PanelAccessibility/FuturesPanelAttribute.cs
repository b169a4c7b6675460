/*
 * Opens a panel only when the user is entitled to futures.
 */
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Classes.PanelAccessibility
{
    public class FuturesPanelAttribute : PanelAccessibilityAttribute
    {
        public override bool Accessible => AssetClassConditions.IsFuturesEntitled();
    }
}
