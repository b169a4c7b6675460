/*
 * Order-side response with an account's statement figures in one currency at a date: a net
 * liquidating value and a currency rate.
 */
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Accounts
{
    [TopMsgTypeTag(TopMsgType.StatementBalances)]
    public class StatementBalanceMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public int AccountID;

        [Tag(2)]
        public int CurrencyID;

        [Tag(3)]
        public DateTime Date;

        [Tag(4)]
        public double NetLiquidatingValue;

        [Tag(5)]
        public double CurrencyRate;
    }
}
