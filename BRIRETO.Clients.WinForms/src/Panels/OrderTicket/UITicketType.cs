/*
 * Ticket kinds, numbered 0 to 4; Complex carries a Description attribute of Spread for display
 * text.
 */
using System.ComponentModel;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket {
  [TypeConverter(typeof(LocalizedEnumConverter))]
  public enum UITicketType { Standard, OSO, OCO, [Description("Spread")]Complex , UDS }
}
