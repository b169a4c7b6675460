/*
 * Copies one forex quote, read from a JSON object through dynamic member access, into the caller's
 * SSDataClass packet passed by reference.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using LantaNo;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using WebSocket4Net;
using System.Web;
using System.Security.Principal;
namespace LantaNo.Vendors.TDAmeritrade
{
    public partial class SSTDAmeritradeClass : IVendorInterface, IDisposable
    {

        private void ProcessForex(object AJson, ref SSDataClass APacket)
        {
            try
            {
                // Members bind at runtime, so a missing or wrongly typed field fails only when its
                // line runs.
                dynamic lJson = AJson;
                APacket.Symbol = lJson.symbol;
                APacket.Description = lJson.description;
                APacket.Bid = lJson.bidPriceInDouble;
                APacket.Ask = lJson.askPriceInDouble;
                APacket.Last = lJson.lastPriceInDouble;
                APacket.AskSize = lJson.askSizeInLong;
                APacket.Volume = lJson.totalVolume;
                APacket.LastSize = lJson.lastSizeInLong;
                APacket.High = lJson.highPriceInDouble;
                APacket.Low = lJson.lowPriceInDouble;
                APacket.Close = lJson.closePriceInDouble;
                APacket.Open = lJson.openPriceInDouble;
                // Change is written through Update with its field id rather than by direct
                // assignment.
                APacket.Update(SSEnums.PriceFields.Change, lJson.changeInDouble);



                APacket.Delayed = lJson.delayed;
                // The trade time is in milliseconds; integer division truncates Epoch to whole
                // seconds, so 1999 gives 1.
                long lMS = lJson.tradeTimeInLong;
                DateTime lUpdateTime = LocalTime(lMS);
                APacket.UpdateTime = lUpdateTime;
                APacket.Epoch = lMS / 1000;

            }
            catch (Exception ex)
            {
                // Fields assigned before the failing line stay in the packet, so Symbol usually
                // names the quote that failed.
                System.Diagnostics.Trace.TraceError("ProcessForex failed for " + APacket.Symbol + ": " + ex.Message);
            }

        }
    }
}
