/*
 * Extends alert behaviour with trigger handling: per-state trigger updates, a reset of all
 * triggers, and a CanResetTriggers flag.
 */
namespace BRIRETO.Clients.WinForms.Panels.HeatMap.State.Behaviors {
  public interface ITriggeredAlertStateBehavior : IAlertStateBehavior {
    bool CanResetTriggers { get; }

    void ResetTriggers();
    void UpdateTriggerState(VolatilityState state);
  }
}
