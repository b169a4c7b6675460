/*
 * Declares the contract for zeroing out an account, where a kind string selects the variant.
 */
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.Internal.Impl.Commands
{
    internal interface ISendZeroOutCommand
    {
        void ZeroOut(AccountID accountID, string kind);
    }
}
