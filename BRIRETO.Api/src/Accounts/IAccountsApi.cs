/*
 * Finds accounts as a full list, by AccountID or by name, and reaches wash accounts through Wash.
 * It raises events when an account's summary, balance, or average or detailed positions change.
 * Both position events use PositionChangedEventArgs.
 */
using System.Collections.Generic;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Accounts
{
    public interface IAccountsApi
    {
        event GFApiEventHandler<AccountSummaryChangedEventArgs> AccountSummaryChanged;
        event GFApiEventHandler<BalanceChangedEventArgs> BalanceChanged;
        event GFApiEventHandler<PositionChangedEventArgs> AvgPositionChanged;
        event GFApiEventHandler<PositionChangedEventArgs> DetailedPositionChanged;
        IWashAccountsApi Wash { get; }
        IReadOnlyList<IAccount> Get();
        IAccount Get(AccountID id);
        IAccount Get(string name);
    }
}
