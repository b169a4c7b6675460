/*
 * Shared comparers for accounts, account-or-blocks, contracts and traders, each ordering by a
 * single key through GenericComparer: Spec for the first two, SortKey for contracts and Name for
 * traders.
 */
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Api.Traders;

namespace BRIRETO.Clients.WinForms.Classes.Tools.Comparers
{
    public static class Comparers
    {
        public static IComparer<IAccount> Account = new GenericComparer<IAccount, string>(account => account.Spec);
        public static IComparer<IAccountOrBlock> AccountOrBlock = new GenericComparer<IAccountOrBlock, string>(accountOrBlock => accountOrBlock.Spec);
        public static IComparer<IContract> Contract = new GenericComparer<IContract, ContractSortKey>(contract => contract.SortKey);
        public static IComparer<ITrader> Trader = new GenericComparer<ITrader, string>(trader => trader.Name);
    }
}
