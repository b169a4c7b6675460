/*
 * Alert status of a volatility row; None, at value zero, is the default.
 */
namespace BRIRETO.Clients.WinForms.Panels.HeatMap.State {
  public enum VolatilityAlertState {
    None,
    Alerted,
    Muted
  }
}
