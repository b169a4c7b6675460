/*
 * Declares one call that requests a cash adjustment on an account in a given currency with a
 * reason and comment.
 */
using System;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Values.Accounts;

namespace BRIRETO.Api.Internal {

    public interface ICashManagementApi {
        /// <summary>
        /// revertDateTime is nullable, so a request may be made with no revert time.
        /// </summary>
        void RequestAdjustment(AccountID accountID, CurrencyID currencyID, double amount, CashChangeReason changeReason, string comment, DateTime? revertDateTime);
    }

}
