/*
 * Admin request changing an account's cash in one currency by Amount, with a comment and a reason.
 */
using System;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Admin.Sent {
    [TopMsgTypeTag(AdminOrderMsgIDs.CashAdjustmentMsg)]
    public class CashAdjustmentMsg:IOrderRequestMsg {
        [Tag(1)]
        public int AccountID;
        [Tag(2)]
        public int CurrencyID;
        [Tag(3)]
        public double Amount;
        [Tag(4)]
        public string Comment;
        [Tag(5)]
        public CashChangeReason ChangeReason;
	    /// <summary>
	    /// Nullable, so the revert time can be left as null instead of holding a time.
	    /// </summary>
	    [Tag(6)]
	    public DateTime? RevertTime;
    }
}
