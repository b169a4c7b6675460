/*
 * Processes a new price for a contract against an optional earlier price and returns pairs of
 * currency and account.
 */
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Currencies;
using System;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Prices
{
    internal interface IProcessPrice
    {
        /// <summary>
        /// defer accepts Action values, so work can be handed to the caller instead of being run
        /// here.
        /// </summary>
        List<(ICurrency currency, Account account)> Process(Contract contract, Price newPrice,
            Option<Price> oldPrice, Action<Action> defer);
    }
}
