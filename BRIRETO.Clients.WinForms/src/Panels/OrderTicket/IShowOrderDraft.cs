/*
 * Shows a UIOrderDraft and lists the ContractKind values supported for populating.
 */
using System.Collections.Generic;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket {
  public interface IShowOrderDraft {
    void ShowOrderDraft(UIOrderDraft orderDraft);
    IEnumerable<ContractKind> SupportedContractKindsForPopulating { get; }
  }
}
