/*
 * Copies one equity quote from a dynamic JSON object into the caller's SSDataClass packet, field
 * by field, then derives the update time and epoch seconds from the trade timestamp. A failed
 * conversion is traced rather than thrown, which leaves the packet partly filled.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace LantaNo.Vendors.TDAmeritrade
{
    public partial class SSTDAmeritradeClass : IVendorInterface, IDisposable
    {
        private void ProcessEquity(dynamic AJson, ref SSDataClass APacket)
        {
            try
            {
                APacket.Symbol = AJson.symbol;
                APacket.Description = AJson.description;
                APacket.Low = AJson.lowPrice;
                APacket.Last = AJson.lastPrice;
                APacket.Open = AJson.openPrice;
                APacket.High = AJson.highPrice;
                APacket.Close = AJson.closePrice;
                APacket.Volume = AJson.totalVolume;
                APacket.Delayed = AJson.delayed;
                APacket.LastSize = AJson.lastSize;
                APacket.Bid = AJson.bidPrice;
                APacket.Ask = AJson.askPrice;
                APacket.BidSize = AJson.bidSize;
                APacket.AskSize = AJson.askSize;
                // PrevClose is filled from closePrice, the same source as Close.
                APacket.PrevClose = AJson.closePrice;
                APacket.NetChange = AJson.netChange;
                APacket.Update(SSEnums.PriceFields.Change, AJson.netChange);
                long Tick = AJson.tradeTimeInLong;
                DateTime dt = LocalTime(Tick);
                APacket.UpdateTime = dt;
                // The trade time is taken as milliseconds, so integer division gives whole
                // seconds: 1700000000123 becomes 1700000000.
                APacket.Epoch = Tick / 1000;
            }
            catch (Exception ex)
            {
                // Fields assigned before the failing one keep their new values.
                System.Diagnostics.Trace.TraceError("ProcessEquity failed for " + APacket.Symbol + ": " + ex.Message);
            }
        }
    }
}
