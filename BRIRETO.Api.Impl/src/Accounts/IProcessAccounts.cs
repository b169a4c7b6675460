/*
 * Loads the initial set of accounts from a batch of account messages.
 */
using BRIRETO.Api.Msgs.Accounts;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Accounts
{
    internal interface IProcessAccounts
    {
        void ProcessInit(IReadOnlyList<AccountMsg> accountMsgs);
    }
}
