/*
 * Updates suggested values for a single leg of any ISuggestedCompoundLeg type.
 */
namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds {
  internal interface ISuggestedValuesPolicy {
    void UpdateSuggestedValues<T>(T leg) where T : ISuggestedCompoundLeg;
  }
}
