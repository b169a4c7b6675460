/*
 * Shows an order, reports through a bool whether an order is supported, and returns the order's
 * ExtUITicketType.
 */
using BRIRETO.Api.Orders;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket {
  public interface IShowOrder {
    void ShowOrder(IOrder order);
    bool IsOrderSupported(IOrder order);

    ExtUITicketType GetTicketType(IOrder order);
  }
}
