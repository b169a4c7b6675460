/*
 * Marks every account holding a non-null average position for P&L recalculation and re-averages
 * each such position at once. It then hands a callback to the caller's defer function, which
 * raises a change event per position and a summary event per balance currency. The recalculation
 * is synchronous and the notifications run only when the caller invokes the deferred action, so
 * listeners see averages that are already updated.
 */
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Margin;
using System;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Margins
{
  internal class AfterMarginChanged : IAfterMarginChanged
  {
    private readonly IRaiseAvgPositionChangedEvent _raiseAvgPositionChangedEvent;
    private readonly IRaisePositionSummaryChangedEvent _raisePositionSummaryChangedEvent;

    public AfterMarginChanged(
      IRaiseAvgPositionChangedEvent raiseAvgPositionChangedEvent,
      IRaisePositionSummaryChangedEvent raisePositionSummaryChangedEvent)
    {
      _raiseAvgPositionChangedEvent = raiseAvgPositionChangedEvent;
      _raisePositionSummaryChangedEvent = raisePositionSummaryChangedEvent;
    }

    public void Execute(IReadOnlyList<Account> accounts, Action<Action> defer)
    {
      foreach(var account in accounts)
      {
        foreach(var avgPosition in account.AvgPositions.Values)
        {
          if(avgPosition != null)
          {
            // The flag is set only for accounts that have at least one non-null average position;
            // other accounts keep their current value.
            account.NeedToRecalcPL = true;
            avgPosition.PreCalculateAverage(false);
          }
        }
      }

      // The closure captures the same list, so the events cover whatever accounts and positions it
      // holds when defer runs the action.
      defer(() =>
      {
        foreach(var account in accounts)
        {
          foreach(var avgPosition in account.AvgPositions.Values)
          {
            if(avgPosition != null)
            {
              _raiseAvgPositionChangedEvent.Raise(account, avgPosition, true);
            }
          }
          foreach(var currency in account.Balances.Keys)
          {
            RaisePositionSummaryChanged(account, currency);
          }
        }
      });
    }

    private void RaisePositionSummaryChanged(Account account, Api.Currencies.ICurrency currency)
    {
      _raisePositionSummaryChangedEvent.Raise(account.ToClient(), currency);
    }
  }
}
