/*
 * Predefined list column styles for accounts, blocks, clearing houses, contracts, currencies,
 * exchanges, traders and trader categories, each pairing the text shown with the key used for
 * sorting.
 */
using System.Windows.Forms;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using BRIRETO.Clients.WinForms.Views.Contracts;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Traders.Categories;

namespace BRIRETO.Clients.WinForms.Classes.Tools.ColumnStyles
{
    public static class ColumnStyles
    {
        /// <summary>
        /// Builds a new style on each call with the caller's colorer; both the shown text and the
        /// sort order come from the row's Key, the text through its ToString.
        /// </summary>
        public static ColumnStyle<ContractOrHeader> ContractOrHeader(Colorer<ContractOrHeader> colorer)
        {
            return new GenericStyle<ContractOrHeader, ContractSortKey>(colorer, coh => coh.Key);
        }

        /// <summary>
        /// These fields are shared instances; except Contract, each one displays and sorts by the
        /// same string.
        /// </summary>
        public static ColumnStyle<IAccount> Account = new GenericStyle<IAccount>(account => account.Spec);
        public static ColumnStyle<IAccountOrBlock> AccountOrBlock = new GenericStyle<IAccountOrBlock>(accountOrBlock => accountOrBlock.DisplayName);
        public static ColumnStyle<ClearingHouse> ClearingHouse = new GenericStyle<ClearingHouse>(clearingHouse => clearingHouse.Name);
        /// <summary>
        /// Shows the symbol but sorts by SortKey, so contracts follow that key rather than
        /// alphabetical symbol order.
        /// </summary>
        public static ColumnStyle<IContract> Contract = new GenericStyle<IContract, ContractSortKey>(contract => contract.Symbol, contract => contract.SortKey);
        public static ColumnStyle<ICurrency> Currency = new GenericStyle<ICurrency>(currency => currency.Name);
        public static ColumnStyle<Exchange> Exchange = new GenericStyle<Exchange>(exchange => exchange.Name);
        public static ColumnStyle<ITrader> Trader = new GenericStyle<ITrader>(trader => trader.Name);
        public static ColumnStyle<TraderCategory> TraderCategory = new GenericStyle<TraderCategory>(traderCategory => traderCategory.Name);        
    }
}
