/*
 * Balance groups are built by IBalanceGroupApi from one account, one trader, or a list of items.
 * Each item comes from CreateItem and exposes its own accounts and text. A group offers its
 * accounts, its items, a text, a completeness flag and a Contains test for an account.
 */
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Traders;

namespace BRIRETO.Api.Internal.Monitoring.BalanceGroups {

    public interface IBalanceGroup {
        bool Contains(IAccount account);
        IEnumerable<IAccount> Accounts { get; }
        IReadOnlyList<IBalanceGroupItem> Items { get; }
        string Text { get; }
        bool IsComplete { get; }
    }

    public interface IBalanceGroupApi {
        IBalanceGroup Create(IAccount account);
        IBalanceGroup Create(ITrader trader);
        /// <summary>
        /// Combines items made by the CreateItem overloads into a single group.
        /// </summary>
        IBalanceGroup Create(IList<IBalanceGroupItem> items);

        IBalanceGroupItem CreateItem(IAccount account);
        IBalanceGroupItem CreateItem(ITrader trader);
    }

    public interface IBalanceGroupItem {
        IReadOnlyList<IAccount> Accounts { get; }
        string Text { get; }
    }
}
