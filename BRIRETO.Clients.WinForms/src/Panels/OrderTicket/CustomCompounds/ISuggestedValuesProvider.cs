/*
 * Updates suggested values for the leg at index, given a second leg position passed as
 * referenceIndex.
 */
namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds {
  internal interface ISuggestedValuesProvider {
    void UpdateSuggestedValues<T>(T[] legs, int index, int referenceIndex) where T : ISuggestedCompoundLeg;
  }
}
