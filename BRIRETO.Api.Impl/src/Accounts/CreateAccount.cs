/*
 * Builds a domain Account from an account message by copying its fields across. The trader,
 * clearing house, base and default currencies, P&L mode source and log are supplied by the caller.
 */
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Traders;
using BRIRETO.Api.Msgs.Accounts;
using System;

namespace BRIRETO.Api.Impl.Accounts
{
    internal static class CreateAccount
    {
        /// <summary>
        /// getPLMode is passed as a delegate, so the account reads the options P&amp;L mode when it
        /// calls it rather than fixing it at creation.
        /// </summary>
        public static Account Create(AccountMsg accountMsg, LanguageExt.Option<Trader> trader, Api.ClearingHouses.ClearingHouse clearingHouse, Api.Currencies.ICurrency baseCurrency,
            Api.Currencies.ICurrency defaultCurrency, Func<Api.Options.OptionsPLCalculationMode> getPLMode, IApiLog log) =>
            new Account(Api.Accounts.AccountID.Create(accountMsg.ID), accountMsg.Spec, accountMsg.Type,
                accountMsg.PostAllocationPermission, accountMsg.IsMargined, accountMsg.MarginCallExempt,
                accountMsg.MarginDisplayPercentage, accountMsg.MarginAccountType, accountMsg.RiskProviderID,
                trader, clearingHouse, baseCurrency, defaultCurrency, accountMsg.IsReadOnly, getPLMode, log);
    }
}
