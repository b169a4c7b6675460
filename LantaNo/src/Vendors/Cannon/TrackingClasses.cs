/*
 * Message classes for trade data. TradeDataResponse carries the list of TRADE records for incoming
 * trades. TradeSubscribeRequest is the outgoing request tagged "SUBSCRIBE_TRADES" for one epic.
 */
using System.Collections.Generic;

namespace LantaNo.Vendors.Cannon
{
    /////////////////////////////////////////////
    //    TRADE DATA RESPONSE
    /////////////////////////////////////////////

    //INCOMING
    public class TradeDataResponse : ResponseBase
    {
        public List<TRADE> TRADES { get; set; }
    }

    public class TRADE
    {
        public string EXCH_SYM { get; set; }
        public int SEQUENCE_NUMBER { get; set; }
        public int AGGRESSOR_SIDE { get; set; }
        public bool CANCELED { get; set; }
        /// <summary>
        /// PRICE and CHANGE are strings and SEND_TIME is object, so any numeric or time conversion
        /// is left to the code reading a TRADE.
        /// </summary>
        public string PRICE { get; set; }
        public object SEND_TIME { get; set; }
        public int SIZE { get; set; }
        public string TRADE_DATE { get; set; }
        public int TICK_DIRECTION { get; set; }
        public string CHANGE { get; set; }
        public bool IS_SETTLEMENT_TRADE { get; set; }
        public string SYSTEM_PRICED_TYPE { get; set; }
        public string INVESTIGATIVE_STATUS { get; set; }
        public string BLOCK_TRADE_TYPE { get; set; }
    }

    /////////////////////////////////////////////
    //    Trade Subscribe REQUEST
    /////////////////////////////////////////////

    //OUTGOING
    public class TradeSubscribeRequest : RequestBase
    {
        public List<string> EXCH_SYMS { get; set; }
        public TradeSubscribeRequest(string AEpic) : base("SUBSCRIBE_TRADES")
        {
            // The constructor puts the single epic into a one-element list.
            EXCH_SYMS = new List<string>() { AEpic };
        }
    }
}
