/*
 * Tracks quote subscriptions over a Tradovate websocket and turns incoming quote messages into
 * pipe-delimited feed packets. SubscribeToSymbol records a symbol under a new request id taken
 * from the parent's counter and sends the subscribe request. ProcessSubscriptionMessage matches
 * the reply by that request id and either stores the subscription id or drops the symbol if the
 * reply carries error text. ProcessMarketData splits each quote batch and hands every quote to
 * ProcessQuote, which finds the symbol by subscription id, compares each field with the last
 * stored value and enqueues a packet onto MainForm.QueueFeed only when something changed. Every
 * method catches its own exceptions and logs them instead of throwing.
 */
using Newtonsoft.Json;
using GarvaNor;
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using WebSocket4Net;
using LantaNo.Vendors.Tradovate;

namespace LantaNo.Vendors.Tradovate.Quotes
{
    public class QuoteWorker : IDisposable
    {
        /// <summary>
        /// Owner of the RequestId counter that SubscribeToSymbol reads and advances, so request ids
        /// come from the parent's sequence rather than one kept here.
        /// </summary>
        private SSTradovateClass Parent { get; set; } = null;
        /// <summary>
        /// Connection used to send subscribe requests; when it is null, SubscribeToSymbol logs an
        /// error and sends nothing.
        /// </summary>
        private WebSocket4Net.WebSocket Socket { get; set; } = null;
        /// <summary>
        /// One entry per symbol name, holding its request id, subscription id and the last seen
        /// quote values that ProcessQuote compares against; lookups are linear scans and the first
        /// match wins.
        /// </summary>
        private List<SymbolClass> Symbols { get; set; } = new List<SymbolClass>();

        public QuoteWorker(SSTradovateClass AParent, WebSocket4Net.WebSocket ASocket)
        {
            try
            {
                Parent = AParent;
                Socket = ASocket;
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// No cleanup is done here; neither the socket nor the symbol list is released.
        /// </summary>
        public void Dispose()
        {
            try
            {

            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Finds the entry created for a subscribe request so its reply can be matched; returns
        /// null when no entry has that id, for example after a rejection removed it.
        /// </summary>
        private SymbolClass GetSymbolFromRequestId(int ARequestId)
        {
            SymbolClass ret = null;

            try
            {
                foreach(SymbolClass kvp in Symbols)
                {
                    if(kvp.RequestId == ARequestId)
                    {
                        ret = kvp;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }

            return ret;
        }

        /// <summary>
        /// Converts to UTC first, then takes seconds since 1970-01-01 UTC with the fraction
        /// truncated by the cast, so a time 90.7 seconds after that instant gives 90; returns 0 if
        /// conversion throws.
        /// </summary>
        private long LocalTimeToEpoch(DateTime ALocalTime)
        {
            long ret = 0;

            try
            {
                DateTime utcTime = ALocalTime.ToUniversalTime();
                ret = (int)(utcTime - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }

            return ret;
        }

        /// <summary>
        /// Treats the value as UTC by giving it a zero offset and returns Unix seconds, so
        /// 1970-01-01 00:02:00 gives 120; returns 0 and logs if building the offset value throws.
        /// </summary>
        private long UTCDateTimeToEpoch(DateTime AUTCTime)
        {
            long ret = 0;

            try
            {
                DateTime utcTime = DateTime.SpecifyKind(AUTCTime, DateTimeKind.Utc);
                DateTimeOffset offsetTime = new DateTimeOffset(AUTCTime, TimeSpan.Zero);                
                ret = offsetTime.ToUnixTimeSeconds();
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }

            return ret;
        }

        /// <summary>
        /// Matches a quote's id against the subscription id stored from the subscribe reply; null
        /// means the quote belongs to no tracked symbol.
        /// </summary>
        private SymbolClass GetSymbolWithSubscriptionId(int ASubscriptionId)
        {
            SymbolClass symbol = null;
            try
            {
                
                foreach(SymbolClass kvp in Symbols)
                {
                    if(kvp.SubscriptionId == ASubscriptionId)
                    {
                        symbol = kvp;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }

            return symbol;
        }

        private void ProcessQuote(QuoteJson AQuote)
        {
            try
            {
                bool sendUpdate = false;

                // Quotes for subscriptions not in the list are dropped without logging.
                SymbolClass symbol = GetSymbolWithSubscriptionId(AQuote.id);

                if (symbol == null)
                    return;

                // Only values that changed since the previous quote are set on this packet,
                // besides its symbol, feed and type.
                SSDataClass ssData = new SSDataClass();
                ssData.Symbol = symbol.Symbol;
                ssData.Feed = SSEnums.Vendors.Tradovate.ToString();
                ssData.Type = SSEnums.DataPacketType.Feed.ToString();
                // Bid and ask are stored here unconditionally and compared later against PrevBid
                // and PrevAsk, because these fields are overwritten before any comparison can use
                // them.
                symbol.Bid = AQuote.entries.Bid.price;
                symbol.BidSize = AQuote.entries.Bid.size;
                symbol.Ask = AQuote.entries.Offer.price;
                symbol.AskSize = AQuote.entries.Offer.size;

                // CompareTo returns 0 only on equality, so a change in either direction marks an
                // update, and the stored value is replaced so the next quote is compared against
                // it.
                if (AQuote.entries.HighPrice.price.CompareTo(symbol.High) != 0)
                {
                    sendUpdate = true;
                    symbol.High = AQuote.entries.HighPrice.price;
                    ssData.High = symbol.High;
                }
                if (AQuote.entries.LowPrice.price.CompareTo(symbol.Low) != 0)
                {
                    sendUpdate = true;
                    symbol.Low = AQuote.entries.LowPrice.price;
                    ssData.Low = symbol.Low;
                }
                if (AQuote.entries.OpeningPrice.price.CompareTo(symbol.Open) != 0)
                {
                    sendUpdate = true;
                    symbol.Open = AQuote.entries.OpeningPrice.price;
                    ssData.Open = symbol.Open;
                }
                if (AQuote.entries.SettlementPrice.price.CompareTo(symbol.Yesterday) != 0)
                {
                    sendUpdate = true;
                    symbol.Yesterday = AQuote.entries.SettlementPrice.price;
                    ssData.PrevClose = symbol.Yesterday;
                }
                // A changed total volume is read as a new trade, so last price, volume and trade
                // size are sent together; a total volume of 0 takes this branch on every quote
                // even when unchanged.
                if (AQuote.entries.TotalTradeVolume.size != symbol.Volume || AQuote.entries.TotalTradeVolume.size == 0)
                {
                    sendUpdate = true;
                    symbol.Last = AQuote.entries.Trade.price;
                    ssData.Last = symbol.Last;
                    symbol.Volume = AQuote.entries.TotalTradeVolume.size;
                    ssData.Volume = symbol.Volume;
                    symbol.LastSize = AQuote.entries.Trade.size;
                    // A trade size of 0 or less is stored but left out of the packet; the bid and
                    // ask size checks below follow the same rule.
                    if(symbol.LastSize > 0)
                        ssData.LastSize = symbol.LastSize;
                }
                // For example, PrevBid 100.25 and a new bid 100.50 set the flag and copy 100.50
                // into PrevBid and the packet; a following quote still at 100.50 leaves the bid
                // out.
                if (symbol.Bid.CompareTo(symbol.PrevBid) != 0)
                {
                    sendUpdate = true;
                    symbol.PrevBid = symbol.Bid;
                    ssData.Bid = symbol.Bid;
                }
                if (symbol.BidSize != symbol.PrevBidSize)
                {
                    sendUpdate = true;
                    symbol.PrevBidSize = symbol.BidSize;
                    if (symbol.BidSize > 0)
                        ssData.BidSize = symbol.BidSize;
                }
                if (symbol.Ask.CompareTo( symbol.PrevAsk) != 0)
                {
                    sendUpdate = true;
                    symbol.PrevAsk = symbol.Ask;
                    ssData.Ask = symbol.Ask;
                }
                if(symbol.AskSize != symbol.PrevAskSize)
                {
                    sendUpdate = true;
                    symbol.PrevAskSize = symbol.AskSize;
                    if (symbol.AskSize > 0)
                        ssData.AskSize = symbol.AskSize;
                }
                // Timestamp and epoch are sent only with packets that carry a change; an identical
                // quote sends nothing.
                if (sendUpdate)
                {
                    symbol.UpdateTime = AQuote.timestamp;
                    symbol.Epoch = UTCDateTimeToEpoch(symbol.UpdateTime);
                    ssData.Epoch = symbol.Epoch;
                    ssData.Message = symbol.UpdateTime.ToString();
                    // The packet goes onto the shared feed queue as a pipe-formatted string rather
                    // than being sent directly.
                    MainForm.QueueFeed.Enqueue(ssData.ToString(SSEnums.ToStringType.Pipe));
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Handles a reply to a subscribe request; replies whose status is not 200 are ignored
        /// without logging.
        /// </summary>
        public void ProcessSubscriptionMessage(dynamic AJson)
        {
            try
            {
                string error = null;
                int statusCode = AJson.s;
                if (statusCode == 200)
                {
                    // This echoes the request id sent by SubscribeToSymbol and is the only link
                    // between the reply and its symbol.
                    int requestId = AJson.i;
                    //payload in {d} will contain {subscriptionId: 0}
                    dynamic response = AJson.d;
                    if (response != null)
                    {
                        //check if it was a rejection
                        error = response.errorText;
                    }

                    // A rejection removes the symbol, so a later SubscribeToSymbol for the same
                    // name is not refused as already subscribed.
                    if(error != null && error.Length > 0)
                    {
                        string code = response.errorCode;
                        MainForm.Log.Error(MethodBase.GetCurrentMethod(), error + ": " + code);
                        SymbolClass rejected = GetSymbolFromRequestId(requestId);
                        if (rejected != null)
                            Symbols.Remove(rejected);
                        return;
                    }
                    else
                    {
                        SymbolClass symbol = GetSymbolFromRequestId(requestId);
                        if (symbol != null)
                        {
                            symbol.Mode = response.mode;
                            // ProcessQuote matches incoming quote ids against this value, so a
                            // symbol's quotes are routed only once its reply has set it.
                            symbol.SubscriptionId = response.subscriptionId;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Adds an entry only when none has that name; a duplicate name leaves the existing entry
        /// and its request id unchanged.
        /// </summary>
        private void AddSymbol(string ASymbol, int ARequestId)
        {
            try
            {
                bool exists = false;
                foreach (SymbolClass kvp in Symbols)
                {
                    if (kvp.Symbol == ASymbol)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    SymbolClass symbol = new SymbolClass(ASymbol, ARequestId);                    
                    Symbols.Add(symbol);
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private SymbolClass GetSymbolWithSymbolName(string ASymbol)
        {
            SymbolClass ret = null;
            try
            {
                foreach (SymbolClass kvp in Symbols)
                {
                    if (kvp.Symbol == ASymbol)
                    {
                        ret = kvp;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }

            return ret;
        }

        /// <summary>
        /// Sends one subscribe request per symbol name; a name already in the list is logged and
        /// skipped, whether or not its reply has arrived.
        /// </summary>
        public void SubscribeToSymbol(string ASymbol)
        {
            try
            {
                if (Socket == null)
                {
                    MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Socket == null. Cannot Subscribe to " + ASymbol);
                    return;
                }

                SymbolClass symbol = GetSymbolWithSymbolName(ASymbol);
                if(symbol != null)
                {
                    MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Already subscribed to " + ASymbol);
                    return;
                }
                
                // Post-increment sends the counter's current value and advances it for the next
                // request, so a counter at 7 sends 7 and leaves 8.
                int requestId = Parent.RequestId++;
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Subscribe to " + ASymbol);
                // The entry is added before sending, so the reply, matched by request id, finds
                // it.
                AddSymbol(ASymbol, requestId);

                string subData = JsonConvert.SerializeObject(new { symbol = ASymbol });
                // The frame is the endpoint line, the request id line, an empty line, then the
                // JSON body; request id 7 and symbol ABC give a body of {"symbol":"ABC"}.
                string message = string.Format("md/subscribeQuote\n{0}\n\n{1}", requestId, subData);
                Socket.Send(message);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Expects the payload in d with a quotes array; messages without quotes are ignored.
        /// </summary>
        public void ProcessMarketData(dynamic AJson)
        {
            try
            {
                dynamic data = AJson.d;
                dynamic quotes = data.quotes;
                if (quotes != null)
                {
                    // The dynamic value is round-tripped through its string form so each element
                    // can be deserialized into QuoteJson; a deserialization error stops the rest
                    // of the batch, since the catch is outside the loop.
                    JArray jArray = JArray.Parse(quotes.ToString());
                    foreach (JObject kvp in jArray)
                    {
                        QuoteJson qJson = JsonConvert.DeserializeObject<QuoteJson>(kvp.ToString());
                        ProcessQuote(qJson);
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

    }
}
