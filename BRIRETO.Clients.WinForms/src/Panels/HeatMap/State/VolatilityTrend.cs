/*
 * Direction of volatility change; None, at value zero, is the default.
 */
namespace BRIRETO.Clients.WinForms.Panels.HeatMap.State {
  public enum VolatilityTrend {
    None,
    Positive,
    Negative
  }
}
