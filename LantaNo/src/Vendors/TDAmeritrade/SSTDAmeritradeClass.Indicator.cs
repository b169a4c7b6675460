/*
 * Fills a quote packet from a dynamic JSON object. It converts the trade time, given in epoch
 * milliseconds, to a local timestamp and to whole seconds. Any error is traced rather than
 * rethrown, so the packet may be left partly filled.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.ExceptionServices;
using WebSocket4Net;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Remoting.Messaging;
using Newtonsoft.Json.Linq;
using Microsoft.CSharp.RuntimeBinder;

namespace LantaNo.Vendors.TDAmeritrade
{
    public partial class SSTDAmeritradeClass : IVendorInterface, IDisposable
    {
        /// <summary>
        /// Each field is bound and converted at runtime, so a missing or mistyped field throws at
        /// that line and the fields set before it remain.
        /// </summary>
        private void ProcessIndicator(dynamic AJson, ref SSDataClass APacket)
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

                // Net change is passed through Update rather than set as a property.
                APacket.Update(SSEnums.PriceFields.Change, AJson.netChange);

                APacket.Volume = AJson.totalVolume;

                APacket.Delayed = AJson.delayed;

                long epoch = AJson.tradeTimeInLong;

                DateTime dt = LocalTime(epoch);

                APacket.UpdateTime = dt;

                // Integer division drops the milliseconds, so 5999 becomes 5.
                APacket.Epoch = epoch / 1000;
              

                

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("ProcessIndicator failed for " + APacket.Symbol + ": " + ex.Message);
            }
        }


    }
}
