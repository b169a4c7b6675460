/*
 * Extension checks that tell whether an account belongs to an account-or-block target, either as
 * its single account or as a key in its allocation block's items.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Classes
{
    public static class AccountOrBlockFuncs
    {
        public static bool ContainsAccount(this IAccountOrBlock accountOrBlock, IAccount account)
            => accountOrBlock != null
                && ( accountOrBlock.Account?.ID == account?.ID
                    || accountOrBlock.AllocationBlock?.Items.ContainsKey(account.ID) == true);

        /// <summary>
        /// Looks up the entry for the account's asset class and is true only when that entry exists
        /// and itself contains the account, so an asset class with no entry gives false.
        /// </summary>
        public static bool ContainsAccount(this IMultiAssetAccountOrBlock accountOrBlock, IAccount account)
            => accountOrBlock
                .GetAob(AssetClassConditions.GetAssetClass(account))
                .Where(aob => aob.ContainsAccount(account))
                .IsSome;
    }
}
