/*
 * Applies a portfolio margin message to the account it names and logs when no such account exists.
 * Live messages queue a portfolio-margin-changed event through the caller's defer callback.
 * Initialization messages update the account without any event and pass no defer.
 */
using System;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Risk;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Utils;

namespace BRIRETO.Api.Impl.Margins
{
  internal class ProcessPortfolioMargin : IProcessPortfolioMargin
  {
    private readonly IAccounts _accounts;
    private readonly IRaisePortfolioMarginChangedEvent _raisePortfolioMarginChangedEvent;
    private readonly IApiLog _log;

    public ProcessPortfolioMargin(
      IAccounts accounts, IRaisePortfolioMarginChangedEvent raisePortfolioMarginChangedEvent, IApiLog log)
    {
      _accounts = accounts;
      _raisePortfolioMarginChangedEvent = raisePortfolioMarginChangedEvent;
      _log = log;
    }

    public void Process(PortfolioMarginMsg marginMsg, Action<Action> defer)
    {
      UpdatePortfolioMargin(marginMsg, false, defer);
    }

    public void ProcessInit(PortfolioMarginMsg marginMsg)
    {
      // The null defer is never invoked, because isInit set to true skips the only call to it.
      UpdatePortfolioMargin(marginMsg, true, null);
    }

    private void UpdatePortfolioMargin(PortfolioMarginMsg marginMsg, Boolean isInit, Action<Action> defer)
    {
      _accounts.Get(AccountID.Create(marginMsg.AccountID)).Match(account =>
      {
        account.UpdatePortfolioMargin(marginMsg);
        if(!isInit)
        {
          // The account is captured, so the event carries its client view as it stands when the
          // deferred action runs.
          defer(() => { _raisePortfolioMarginChangedEvent.Raise(account.ToClient()); });
        }
      }, () =>
      {
        // A missing account only produces a log line; no event is queued.
        _log.LogCore($"Account not found, portfolio margin {marginMsg}");
      });
    }
  }
}
