/*
 * Builds parent and subaccount links among stored accounts from account messages. A message names
 * a parent only through its UbixParty field, under the conditions in GetParentAccountNumber.
 * Messages without a parent are processed first and mark their accounts as roots; messages with a
 * parent follow. When a parent number does not resolve to a stored account, the message is queued
 * and retried by LinkPending.
 */
using BRIRETO.Api.Msgs.Accounts;
using LanguageExt;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;

using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Accounts
{
    internal class LinkAccounts : ILinkAccounts
    {
        private readonly IAccounts _accounts;
        /// <summary>
        /// Messages whose parent account was not found in the store; each is removed once it links.
        /// </summary>
        private readonly List<AccountMsg> _pendingLinkAccounts = new List<AccountMsg>();

        public LinkAccounts(IAccounts accounts)
        {
            _accounts = accounts;
        }

        public void LinkPending()
        {
            // Iterates over a copy, because Link removes entries from _pendingLinkAccounts, and
            // changing a List while enumerating it throws.
            Link(_pendingLinkAccounts.ToList());
        }

        public void Link(IReadOnlyList<AccountMsg> accountMsgs)
        {
            // Root messages go first, so their accounts have Root set to None before any child
            // checks its parent.
            accountMsgs
                .Where(account => GetParentAccountNumber(account) == null)
                .ForEachU(Link);

            accountMsgs
                .Where(account => GetParentAccountNumber(account) != null)
                .ForEachU(Link);
        }

        /// <summary>
        /// A message whose own account is not in the store is skipped entirely, and it is neither
        /// linked nor queued.
        /// </summary>
        private Unit Link(AccountMsg msg) =>
            _accounts.Get(AccountID.Create(msg.ID))
                .IfSome(child =>
                    GetParentAccountNumber(msg)
                        .Match(
                            parentAccount =>
                                _accounts.Get(parentAccount).Match(
                                    parent =>
                                    {
                                        // Children attach only to a parent that has no root of its
                                        // own, so trees stay one level deep. A child whose parent
                                        // is itself a subaccount is left unlinked.
                                        if (!parent.Root.IsSome)
                                        {
                                            if (_pendingLinkAccounts.Contains(msg)) _pendingLinkAccounts.Remove(msg);
                                            AddSubaccount(parent, child);
                                        }
                                    },
                                    () =>
                                    {
                                        // Queued only once; the Contains check relies on
                                        // AccountMsg equality.
                                        if (!_pendingLinkAccounts.Contains(msg)) _pendingLinkAccounts.Add(msg);
                                    }),
                            () => child.Root = None)); // must be the root account

        private void AddSubaccount(Account parent, Account child)
        {
            parent.Root = None;
            child.Root = parent;

            if (!parent.Subaccounts.ContainsKey(child.ID)) parent.Subaccounts.Add(child);
        }

        /// <summary>
        /// Example: Spec "A1" with UbixParty "A1", "" or "  " yields None. With UbixParty "B2" on a
        /// margined account it yields "B2"; on a non-margined account it yields None.
        /// </summary>
        public Option<string> GetParentAccountNumber(AccountMsg msg) =>
            msg.IsMargined && !string.IsNullOrEmpty(msg.UbixParty) && msg.UbixParty != msg.Spec && msg.UbixParty.Trim().Length > 0
                ? Optional(msg.UbixParty)
                : None;
    }
}
