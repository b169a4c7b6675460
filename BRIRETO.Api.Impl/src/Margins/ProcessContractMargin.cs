/*
 * Copies per-contract initial and maintenance margins from a change message onto matching
 * contracts and ignores IDs with no contract. It then runs the shared after-margin step over a
 * snapshot of all accounts, which recomputes averages now and defers the events.
 */
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Msgs.Order.Received.Margins;
using System;
using System.Linq;

namespace BRIRETO.Api.Impl.Margins
{
  internal class ProcessContractMargin : IProcessContractMargin
  {
    private readonly IContracts _contracts;
    private readonly IAccounts _accounts;
    private readonly IAfterMarginChanged _afterMarginChanged;

    public ProcessContractMargin(IContracts contracts, IAccounts accounts, IAfterMarginChanged afterMarginChanged)
    {
      _contracts = contracts;
      _accounts = accounts;
      _afterMarginChanged = afterMarginChanged;
    }

    public void Process(ContractMarginsChangedMsg msg, Action<Action> defer)
    {
      msg.ContractMargins.NotNull().ForEach(SetMargin);
      // ToList copies the accounts, so the deferred events walk a fixed list even if the account
      // set changes before they run.
      _afterMarginChanged.Execute(_accounts.Get().ToList(), defer);
    }

    private void SetMargin(BRIRETO.Api.Msgs.Contracts.ContractMarginMsg margin)
    {
      _contracts.Get(BRIRETO.Api.Contracts.ContractID.Create(margin.ContractID))
        .IfSome(contract =>
        {
          contract.InitialMargin = margin.Initial;
          contract.MaintenanceMargin = margin.Maintenance;
        });
    }
  }
}
