/*
 * Holds one received account balance record as an order response, with each public field marked by
 * its own numeric Tag.
 */
using BRIRETO.Api.Values.Accounts;
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Accounts
{
    public class BalanceMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public Int32 AccountID;
        [Tag(2)]
        public Int32 CurrencyID;
        [Tag(3)]
        public DateTime Date;
        [Tag(4)]
        public double Amount;
        /// <summary>
        /// Nullable, unlike Amount, so a balance can come without a cash value.
        /// </summary>
        [Tag(5)]
        public double? Cash;
        [Tag(6)]
        public Int64 SnapshotID;
        [Tag(7)]
        public string Comment;
        [Tag(8)]
        public CashChangeReason ChangeReason;

    }
}
