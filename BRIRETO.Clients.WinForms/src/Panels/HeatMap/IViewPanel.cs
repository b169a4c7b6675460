/*
 * Declares what a heat-map view panel exposes. It offers all VolatilityState rows, the selected
 * rows and the single selected row, and RemoveSelected returns a collection of states. It also
 * supports subscription-manager injection, a font refresh and lookup of the selected contract.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.Docking;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap {
  public interface IViewPanel : IColumnSetupListViewContainer {
    State.VolatilityState SelectedVolatilityState { get; }
    ICollection<State.VolatilityState> VolatilityStates { get; }
    ICollection<State.VolatilityState> SelectedVolatilityStates { get; }
    ICollection<State.VolatilityState> RemoveSelected();
    void SetSubscriptionManager(VolatilitySubscriptionManager manager);

    void SetFont();
    IContract GetSelectedContract();
  }
}
