/*
 * Opens panels for everyone except users whose entitled asset classes are exactly Forex. The DOM
 * panel marker uses the same rule.
 */
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Classes.PanelAccessibility
{
    public class NonForexPanelAttribute : PanelAccessibilityAttribute
    {
        public override bool Accessible
        {
            get => AssetClassConditions.GetEntitledAssetClasses() != AssetClasses.Forex;
        }
    }

    /// <summary>
    /// Adds no logic, so DOM panels follow the non-Forex rule.
    /// </summary>
    public class DomEnabledPanelAttribute : NonForexPanelAttribute
    {
    }
}
