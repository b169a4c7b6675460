/*
 * Stores base-contract margin messages on the matching base contracts. The initialization path
 * only stores the message. The live path also runs the after-margin step over all accounts, which
 * recomputes positions and defers the notifications.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Msgs.Order.Received.Margins;
using BRIRETO.Api.Msgs.Risk;
using System;
using System.Linq;

namespace BRIRETO.Api.Impl.Margins
{
  internal class ProcessMargin : IProcessMargin
  {
    private readonly IBaseContracts _baseContracts;
    private readonly IAccounts _accounts;
    private readonly IAfterMarginChanged _afterMarginChanged;

    public ProcessMargin(IBaseContracts baseContracts, IAccounts accounts, IAfterMarginChanged afterMarginChanged)
    {
      _baseContracts = baseContracts;
      _accounts = accounts;
      _afterMarginChanged = afterMarginChanged;
    }

    public void Process(MarginsChangedMsg marginsChangedMsg, Action<Action> defer)
    {
      marginsChangedMsg.Margins.NotNull().ForEach(SetMargin);
      _afterMarginChanged.Execute(_accounts.Get().ToList(), defer);
    }

    /// <summary>
    /// The init path stores the margin without recalculating positions or raising events.
    /// </summary>
    public void ProcessInit(MarginMsg marginMsg)
    {
      SetMargin(marginMsg);
    }

    private void SetMargin(MarginMsg marginMsg)
    {
      _baseContracts
        .Get(BaseContractID.Create(marginMsg.BaseContractID))
        .IfSome(bc => { bc.Margin = marginMsg; });
      // The same message also goes to the base contract with the negated ID, if one exists. For ID
      // 42, both 42 and -42 receive it.
      _baseContracts
        .Get(BaseContractID.Create(marginMsg.BaseContractID * -1))
        .IfSome(bc => { bc.Margin = marginMsg; });
    }
  }
}
