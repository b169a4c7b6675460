/*
 * Fills the caller's SSDataClass packet, passed by ref, with ETF quote fields read from a dynamic
 * JSON object, then derives its update time and epoch from the trade timestamp. Any exception is
 * traced and swallowed, so the packet can be left partly updated.
 */
using System;
using System.Net.WebSockets;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

using static LantaNo.SSDataClass;

namespace LantaNo.Vendors.TDAmeritrade
{
    public partial class SSTDAmeritradeClass : IVendorInterface, IDisposable
    {
        /********************ETFs********************/
        #region ETFs
        private void ProcessEtf(dynamic AJson, ref SSDataClass APacket)
        {
            // Each assignment is a dynamic conversion, so a missing or mistyped field throws and
            // skips every later copy.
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

                // Net change is applied through Update with the Change price field.
                APacket.Update(SSEnums.PriceFields.Change, AJson.netChange);
                APacket.Volume = AJson.totalVolume;

                APacket.Bid = AJson.bidPrice;
                APacket.BidSize = AJson.bidSize;
                APacket.Ask = AJson.askPrice;
                APacket.AskSize = AJson.askSize;

                // The value is treated as milliseconds, so integer division stores whole seconds:
                // 1700000000123 becomes 1700000000.
                long epoch = AJson.tradeTimeInLong;
                DateTime dt_Update = LocalTime(epoch);

                APacket.UpdateTime = dt_Update;
                APacket.Epoch = epoch / 1000;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("ProcessEtf failed for " + APacket.Symbol + ": " + ex.Message);
            }
        }
        #endregion
    }

}
