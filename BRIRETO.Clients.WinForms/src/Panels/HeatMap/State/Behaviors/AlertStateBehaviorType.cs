/*
 * Names the alert behaviours; Description attributes supply display text for the two multi-word
 * entries.
 */
using System.ComponentModel;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.State.Behaviors {
  public enum AlertStateBehaviorType {
    [Description("No action")]
    NoAction,
    [Description("Any change")]
    AnyChange,
    State,
    Bucket,
    Login,
    Session,
    Day
  }
}
