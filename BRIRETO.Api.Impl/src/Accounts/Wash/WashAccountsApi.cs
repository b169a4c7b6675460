/*
 * Client-facing view of the wash accounts that converts each domain account with ToClient on every
 * call.
 */
using BRIRETO.Api.Accounts;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Utils;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Accounts.Wash
{
    internal class WashAccountsApi : IWashAccountsApi
    {
        private readonly IWashAccounts _washAccounts;

        public WashAccountsApi(IWashAccounts washAccounts)
        {
            _washAccounts = washAccounts;
        }

        public IReadOnlyList<IAccount> Get() =>
            _washAccounts.Get().Select(DomainToClientTransforms.ToClient).ToList();
        /// <summary>
        /// Returns null rather than an Option when the ID is not found, because ValueUnsafe turns
        /// None into null.
        /// </summary>
        public IAccount Get(AccountID id) =>
            _washAccounts.Get(id).Map(DomainToClientTransforms.ToClient).ValueUnsafe();
        /// <summary>
        /// The name is used as an account number for the store lookup, and a miss gives null.
        /// </summary>
        public IAccount Get(string name) =>
            _washAccounts.Get(name).Map(DomainToClientTransforms.ToClient).ValueUnsafe();
    }
}
