/*
 * Sends a CashAdjustmentMsg built from the request. The account and currency IDs are unwrapped to
 * their raw values, and the amount, reason, comment and revert time are passed unchanged.
 */
using System;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Accounts;

namespace BRIRETO.Api.Internal.Impl
{
    class RequestCashAdjustment
    {
        private readonly ISendMsg _sendMsg;

        public RequestCashAdjustment(ISendMsg sendMsg)
        {
            _sendMsg = sendMsg;
        }

        /// <summary>
        /// Values are copied as given, so a null revertDateTime becomes a null RevertTime and the
        /// amount keeps its sign.
        /// </summary>
        public void Request(AccountID accountID, CurrencyID currencyID, double amount, CashChangeReason changeReason, string comment, DateTime? revertDateTime)
        {
            _sendMsg.Send(new CashAdjustmentMsg
            {
                AccountID = accountID.Value,
                CurrencyID = currencyID.Value,
                Amount = amount,
                ChangeReason = changeReason,
                Comment = comment,
                RevertTime = revertDateTime
            });
        }
    }
}
