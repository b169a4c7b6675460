/*
 * Selects which buy and sell buttons appear: market, bid and ask, both, or none.
 */
namespace BRIRETO.Clients.WinForms.Panels.Dom {
  public enum BuySellButtonsShowStyle {
    Mkt, BidAsk, Both, None
  }
}
