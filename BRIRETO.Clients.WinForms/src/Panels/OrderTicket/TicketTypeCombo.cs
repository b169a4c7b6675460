/*
 * A combo of ExtUITicketType items, each displayed through the shared localized formatter set in
 * the constructor.
 */
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
    public class TicketTypeCombo : ExtCombo<ExtUITicketType>
    {
        public TicketTypeCombo()
        {
            m_Formatter = Singleton<LocalizedFormatter<ExtUITicketType>>.Instance;
        }
    }
}
