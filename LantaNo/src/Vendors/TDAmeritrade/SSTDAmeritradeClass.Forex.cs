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
                SSDataClass lPacket = APacket;
                dynamic lJson = AJson;
                lPacket.Symbol = lJson.symbol;
                lPacket.Description = lJson.description;
                lPacket.Bid = lJson.bidPriceInDouble;
                lPacket.Ask = lJson.askPriceInDouble;
                lPacket.Last = lJson.lastPriceInDouble;
                lPacket.AskSize = lJson.askSizeInLong;
                lPacket.Volume = lJson.totalVolume;
                lPacket.LastSize = lJson.lastSizeInLong;
                lPacket.High = lJson.highPriceInDouble;
                lPacket.Low = lJson.lowPriceInDouble;
                lPacket.Close = lJson.closePriceInDouble;
                lPacket.Open = lJson.openPriceInDouble;
                lPacket.Update(SSEnums.PriceFields.Change, lJson.changeInDouble);



                lPacket.Delayed = lJson.delayed;
                long lMS = lJson.tradeTimeInLong;
                DateTime lUpdateTime = LocalTime(lMS);
                APacket.UpdateTime = lUpdateTime;
                APacket.Epoch = lMS / 1000;

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("ProcessForex failed for " + APacket.Symbol + ": " + ex.Message);
            }

        }
    }
}
