/*
 * Marks a panel as accessible only when the global client's properties report CustomCompounds,
 * Options and Compounds as defined. Accessible re-evaluates this on every read, so it follows
 * later changes to those properties.
 */
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
    public sealed class CustomCompoundOrderPanelAttribute : PanelAccessibilityAttribute
    {
        public override bool Accessible => IsAccessible();

        public static bool IsAccessible() => Global.Client.Properties.IsDefined("CustomCompounds")
                                          && Global.Client.Properties.IsDefined("Options")
                                          && Global.Client.Properties.IsDefined("Compounds");
    }
}
