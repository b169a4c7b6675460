/*
 * Holds the quote state for one symbol. The constructor fixes Symbol and RequestId, while mode,
 * subscription id, prices, sizes, epoch and update time are public settable properties for callers
 * to fill.
 */
using Newtonsoft.Json;
using GarvaNor;
using LantaNo.Vendors.Tradovate.History;
using System;
using System.Reflection;

namespace LantaNo.Vendors.Tradovate.Quotes
{
    public class SymbolClass
    {
        public int RequestId { get; private set; }
        public string Symbol { get; private set; }

        public string Mode { get; set; }
        public Int64 SubscriptionId { get; set; }
        public double Bid { get; set; }
        public double Ask { get; set; }
        public double Low { get; set; }
        public double Open { get; set; }
        public double Last { get; set; }
        public double High { get; set; }
        public double Yesterday { get; set; }
        public int BidSize { get; set; }
        public int AskSize { get; set; }
        public int LastSize { get; set; }
        public int Volume { get; set; }

        public Int64 Epoch { get; set; }

        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// Separate storage for the previous bid and ask and their sizes; nothing here copies
        /// current values into them, so they change only when a caller assigns them.
        /// </summary>
        public double PrevBid { get; set; }
        public double PrevAsk { get; set; }
        public int PrevBidSize { get; set; }
        public int PrevAskSize { get; set; }


        public SymbolClass(string ASymbol, int ARequestId)
        {
            try
            {
                Symbol = ASymbol;
                RequestId = ARequestId;
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }
    }

}
