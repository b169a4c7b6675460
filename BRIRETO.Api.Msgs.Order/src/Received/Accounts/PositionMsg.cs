/*
 * Order-side response giving an account's position in one contract, with long and short quantities
 * held in separate fields.
 */
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Accounts

{

    [TopMsgTypeTag(TopMsgType.Position)]
    public class PositionMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public int AccountID;

        [Tag(2)]
        public int ContractID;

        [Tag(3)]
        public int LongPosition;

        [Tag(4)]
        public int ShortPosition;

        /// <summary>
        /// The long and short sides each have their own average price field.
        /// </summary>
        [Tag(5)]
        public double AvgPriceLong;

        [Tag(6)]
        public double AvgPriceShort;

        [Tag(7)]
        public DateTime Timestamp;

    }
}
