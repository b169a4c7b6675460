/*
 * Raises a position summary change for an account in one currency.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Currencies;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaisePositionSummaryChangedEvent
    {
        void Raise(IAccount account, ICurrency currency);
    }
}
