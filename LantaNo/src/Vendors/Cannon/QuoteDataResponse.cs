/*
 * Describes a quote data message whose QUOTES list holds one QUOTE entry per symbol. Besides its
 * own MID, the message carries MID_REF, which is absent from the heartbeat and server-ready
 * shapes.
 */
using System.Collections.Generic;

namespace LantaNo.Vendors.Cannon
{
    public class QuoteDataResponse
    {
        public string MESSAGE { get; set; }
        public long MID_REF { get; set; }
        public long MID { get; set; }
        public bool TO_BE_CONTINUED { get; set; }

        /// <summary>
        /// No initializer, so this stays null unless something assigns it.
        /// </summary>
        public List<QUOTE> QUOTES { get; set; }
    }

    public class QUOTE
    {
        public string EXCH_SYM { get; set; }
        /// <summary>
        /// Prices such as LAST, CHANGE, BID, ASK, OPEN, HIGH and LOW are kept as strings, so
        /// nothing here parses them into numbers.
        /// </summary>
        public string LAST { get; set; }
        public int SIZE { get; set; }
        public string CHANGE { get; set; }
        public int OPEN_INTEREST { get; set; }
        public int TOTAL_VOLUME { get; set; }
        public int AGGRESSOR_SIDE { get; set; }
        public int TICK_DIRECTION { get; set; }
        public string BID { get; set; }
        /// <summary>
        /// The two quote times are typed object, so they accept a value of any type.
        /// </summary>
        public object BID_TIME { get; set; }
        public int BID_SIZE { get; set; }
        public string ASK { get; set; }
        public object ASK_TIME { get; set; }
        public int ASK_SIZE { get; set; }
        public int ASK_ORDER_COUNT { get; set; }
        public int IMPLIED_BID_ORDER_COUNT { get; set; }
        public long TRADE_DATE_TIME { get; set; }

        public string OPEN { get; set; }
        public string HIGH { get; set; }
        public string LOW { get; set; }
    }
}
