/*
 * A compound leg with suggested values: a write-only suggested quantity, a read-write multiplier,
 * and a setter for the suggested strike range.
 */
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Domain.Strategies;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds {
  public interface ISuggestedCompoundLeg : ICompoundLeg {
    int SuggestedQty { set; }
    int Multiplier { get; set; }

    void SetSuggestedStrike(StrikeRange value);
  }
}
