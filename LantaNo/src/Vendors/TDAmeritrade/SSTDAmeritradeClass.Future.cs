/*
 * Copies one futures quote from a dynamically parsed JSON object into a caller-supplied
 * SSDataClass packet by field-by-field assignment, converting the trade timestamp to both a local
 * time and an epoch value.
 */
using Newtonsoft.Json;
using System;
using System.Data.SqlClient;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;
using WebSocketSharp;

namespace LantaNo.Vendors.TDAmeritrade
{
    public partial class SSTDAmeritradeClass : IVendorInterface, IDisposable
    {
        private void ProcessFuture(dynamic AJson,ref SSDataClass APacket)
        {
            try
            {
                // Assignments run in order, so a conversion failure on any field leaves earlier
                // fields set and later ones untouched.
                APacket.Symbol = AJson.symbol;
                APacket.Description = AJson.description;
                APacket.Low = AJson.lowPriceInDouble;
                APacket.Last = AJson.lastPriceInDouble;
                APacket.Open = AJson.openPriceInDouble;
                APacket.High = AJson.highPriceInDouble;
                APacket.Close = AJson.closePriceInDouble;
                APacket.Volume = AJson.totalVolume;
                APacket.LastSize = AJson.lastSizeInLong;
                APacket.Bid = AJson.bidPriceInDouble;
                APacket.Ask = AJson.askPriceInDouble;
                APacket.BidSize = AJson.bidSizeInLong;
                APacket.AskSize = AJson.askSizeInLong;
                // The settlement price stands in as the previous close.
                APacket.PrevClose = AJson.futureSettlementPrice;
                APacket.Update(SSEnums.PriceFields.Change, AJson.changeInDouble);
                APacket.Delayed = AJson.delayed;
                long tradeTime = AJson.tradeTimeInLong;
                DateTime updateTime = LocalTime(tradeTime);
                APacket.UpdateTime = updateTime;
                // Integer division truncates; a trade time of 1699999 gives 1699.
                APacket.Epoch = tradeTime/1000;
            }
            catch (Exception ex)
            {
                // Symbol appears only if its own assignment succeeded before the failure.
                System.Diagnostics.Trace.TraceError("ProcessFuture failed for " + APacket.Symbol + ": " + ex.Message);
            }
        }

    }
}
