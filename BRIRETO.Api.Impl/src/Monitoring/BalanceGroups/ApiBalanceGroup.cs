/*
 * Wraps an internal BalanceGroup behind the IBalanceGroup interface. Text and completeness are
 * forwarded as they are, while the group's domain accounts and items are converted to client
 * objects through DomainToClientTransforms on every read.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Impl.Accounts;


namespace BRIRETO.Api.Impl.Monitoring.BalanceGroups
{
    internal class ApiBalanceGroup : IBalanceGroup
    {
        private readonly BalanceGroup _backing;

        /// <summary>
        /// The client projection is rebuilt on each enumeration, but the backing group builds its
        /// own account list once and caches it.
        /// </summary>
        public IEnumerable<IAccount> Accounts => _backing.Accounts.Select(DomainToClientTransforms.ToClient);

        public IReadOnlyList<IBalanceGroupItem> Items => _backing.Items.Select(DomainToClientTransforms.ToClient).ToList();

        public string Text => _backing.Text;

        public bool IsComplete => _backing.IsComplete;

        public ApiBalanceGroup(BalanceGroup balanceGroup)
        {
            _backing = balanceGroup;
        }

        /// <summary>
        /// Matches by account ID rather than by reference, so any IAccount carrying a matching ID
        /// counts as contained.
        /// </summary>
        public bool Contains(IAccount account)
        {
            return _backing.Contains(account.ID);
        }

        public override string ToString()
        {
            return _backing.ToString();
        }
    }
}
