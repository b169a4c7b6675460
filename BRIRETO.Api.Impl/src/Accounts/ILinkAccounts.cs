/*
 * Links account messages into parent and subaccount trees, and retries links that waited on a
 * parent account.
 */
using BRIRETO.Api.Msgs.Accounts;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Accounts
{
    internal interface ILinkAccounts
    {
        void Link(IReadOnlyList<AccountMsg> accountMsgs);
        void LinkPending();
    }
}
