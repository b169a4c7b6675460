/*
 * Lists how a bracket offset is expressed: in points, in currency, as an exact price, or in ticks.
 */
namespace BRIRETO.Clients.WinForms.Panels.Dom {
  public enum BracketPriceType {
    FactorInPoints, FactorInCurrency, ExactPrice, FactorInTicks,
  }
}
