/*
 * Contract for an alert behaviour: its type, its description, and a bool-returning update plus a
 * reset of a VolatilityState's alerted state.
 */
namespace BRIRETO.Clients.WinForms.Panels.HeatMap.State.Behaviors {
  public interface IAlertStateBehavior {
    AlertStateBehaviorType Type { get; }

    bool UpdateAlertedState(VolatilityState state);
    void ResetAlertedState(VolatilityState state);
    string GetDescription();
  }
}
