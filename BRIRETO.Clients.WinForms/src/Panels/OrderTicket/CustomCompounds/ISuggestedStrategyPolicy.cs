/*
 * A strategy policy whose update receives the whole array of suggested legs together with the
 * index of the leg that changed.
 */
using BRIRETO.Domain.Strategies;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds {
  internal interface ISuggestedStrategyPolicy : IStrategyPolicy {
    void UpdateSuggestedValues<T>(T[] suggestedLegs, int changedLegIndex) where T : ISuggestedCompoundLeg;
  }
}
