/*
 * Refreshes every account's total balance and flags accounts with average positions for P&L
 * recalculation. A second pass then raises detailed-position, average-position and per-currency
 * summary events for each account. Because of the two passes, every balance is refreshed before
 * any listener runs. Unlike the after-margin path, events here fire immediately instead of through
 * defer, and positions are not re-averaged.
 */
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Positions;
using LanguageExt.UnsafeValueAccess;
using System.Linq;

namespace BRIRETO.Api.Impl.Margins
{
  internal class RecalculatePositions : IRecalculatePositions
  {
    private readonly IAccounts _accounts;
    private readonly IRaiseAvgPositionChangedEvent _raiseAvgPositionChangedEvent;
    private readonly IRaisePositionSummaryChangedEvent _raisePositionSummaryChangedEvent;
    private readonly IRaiseDetailedPositionChangedEvent _raiseDetailedPositionChangedEvent;

    public RecalculatePositions(
      IAccounts accounts,
      IRaiseAvgPositionChangedEvent raiseAvgPositionChangedEvent,
      IRaisePositionSummaryChangedEvent raisePositionSummaryChangedEvent,
      IRaiseDetailedPositionChangedEvent raiseDetailedPositionChangedEvent)
    {
      _accounts = accounts;
      _raiseAvgPositionChangedEvent = raiseAvgPositionChangedEvent;
      _raisePositionSummaryChangedEvent = raisePositionSummaryChangedEvent;
      _raiseDetailedPositionChangedEvent = raiseDetailedPositionChangedEvent;
    }

    public void Recalculate()
    {
      foreach(var account in _accounts.Get())
      {
        account.RefreshTotalBalance();
        // Count includes null entries, so an account whose only average positions are null is
        // still flagged even though no event is raised for them below.
        if(account.AvgPositions.Count > 0)
        {
          account.NeedToRecalcPL = true;
        }
      }

      // _accounts.Get() is called again, so this pass walks the accounts it returns at that point.
      foreach(var account in _accounts.Get())
      {
        account.DetailedPositions.Positions
          .ForEach(position => { RaiseDetailedPositionChangedEvent(account, position); });

        account.AvgPositions.Values.Where(position => position != null)
          .ForEach(position => { _raiseAvgPositionChangedEvent.Raise(account, position, true); });
        foreach(var currency in account.Balances.Keys)
        {
          RaisePositionSummaryChanged(account, currency);
        }
      }
    }

    private void RaiseDetailedPositionChangedEvent(Accounts.Account account, LanguageExt.Option<Positions.Position> position)
    {
      // A None position reaches the event as null, because ValueUnsafe yields the default instead
      // of throwing.
      _raiseDetailedPositionChangedEvent.Raise(account.ToClient(), position.Map<IPosition>(p => p.ToClient()).ValueUnsafe());
    }

    private void RaisePositionSummaryChanged(Accounts.Account account, Api.Currencies.ICurrency currency)
    {
      _raisePositionSummaryChangedEvent.Raise(account.ToClient(), currency);
    }
  }
}
