/*
 * Forwards cash adjustment requests, with every argument unchanged, to RequestCashAdjustment,
 * which builds and sends the message. Nothing is converted or checked here, so a null
 * revertDateTime or any amount, including zero or a negative value, reaches that class as given.
 */
using System;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl.Currencies;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Accounts;

namespace BRIRETO.Api.Internal.Impl
{
    class CashManagementApi : ICashManagementApi
    {
        private readonly RequestCashAdjustment _requestCashAdjustment;

        public CashManagementApi(RequestCashAdjustment requestCashAdjustment)
        {
            _requestCashAdjustment = requestCashAdjustment;
        }

        public void RequestAdjustment(AccountID accountID, CurrencyID currencyID, double amount, CashChangeReason changeReason, string comment, DateTime? revertDateTime) =>
            _requestCashAdjustment.Request(accountID, currencyID, amount, changeReason, comment, revertDateTime);
    }
}
