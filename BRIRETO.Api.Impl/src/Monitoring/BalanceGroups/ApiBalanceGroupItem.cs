/*
 * Adapts an internal BalanceGroupItem to IBalanceGroupItem, converting its accounts to client
 * objects on every read.
 */
using System.Collections.Generic;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Impl.Accounts;


namespace BRIRETO.Api.Impl.Monitoring.BalanceGroups
{
    internal class ApiBalanceGroupItem : IBalanceGroupItem
    {
        private readonly BalanceGroupItem _backing;

        public IReadOnlyList<IAccount> Accounts => _backing.Accounts.Select(DomainToClientTransforms.ToClient).ToReadOnlyList();

        /// <summary>
        /// Text comes from the item's ToString rather than from a stored field.
        /// </summary>
        public string Text => _backing.ToString();

        public ApiBalanceGroupItem(BalanceGroupItem balanceGroupItem)
        {
            _backing = balanceGroupItem;
        }
    }
}
