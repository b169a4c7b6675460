/*
 * A two-valued enum choosing the buy or sell side of a bracket.
 */
namespace BRIRETO.Clients.WinForms.Panels.Dom {
  public enum BracketSide {
    BuyBracket, SellBracket
  }
}
