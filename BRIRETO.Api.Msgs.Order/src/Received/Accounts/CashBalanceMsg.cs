/*
 * Order-side response reporting an account's balance in one currency at a date, with a snapshot
 * identifier.
 */
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Accounts
{

    [TopMsgTypeTag(TopMsgType.CashBalance)]
    ///<summary>
    /// cash of an account in a currency
    ///</summary>
    public class CashBalanceMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public int AccountID;

        [Tag(2)]
        public int CurrencyID;

        [Tag(3)]
        public DateTime Date;

        [Tag(4)]
        public double Amount;

        /// <summary>
        /// Nullable unlike Amount, so a message can leave it unset.
        /// </summary>
        [Tag(5)]
        public double? Cash;

        [Tag(6)]
        public long SnapshotID;

    }
}
