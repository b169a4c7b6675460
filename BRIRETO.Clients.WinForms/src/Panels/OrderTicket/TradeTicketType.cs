/*
 * Wraps a ticket type with an optional Property whose camel casing is expanded for display,
 * falling back to the enum name; the panel attribute grants access only while the global asset
 * policy has OSO set.
 */
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using BRIRETO.Domain.Common;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
    public struct ExtUITicketType
    {
        public UITicketType TicketType;
        public string Property;

        public override string ToString()
        {
            return BRIRETO.Domain.Common.Tools.ExpandCamelCasing(Property ?? TicketType.ToString());
        }
    }

    internal class OSOEnabledPanelAttribute : PanelAccessibilityAttribute
    {
        public override bool Accessible => AssetClassConditions.GetGlobalPolicy().OSO;
    }
}
