/*
 * Fills a price packet from a dynamic mutual-fund quote by copying each JSON member onto the
 * matching packet field. It then derives the update time and an epoch value from the trade
 * timestamp. Errors are traced rather than rethrown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GarvaNor;
using LantaNo;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Timers;
using System.Web;
using System.Windows.Forms;
using WebSocketSharp;

namespace LantaNo.Vendors.TDAmeritrade
{
    public partial class SSTDAmeritradeClass : IVendorInterface, IDisposable
    {
        private void ProcessMutualFund(dynamic AJson, ref SSDataClass APacket
                                                             )
        {
            // Each assignment converts a dynamic member at runtime, so a failed conversion stops
            // the copy partway: fields set earlier stay updated and later ones keep their old
            // values.
            try
            {
                APacket.Symbol = AJson.symbol;
                APacket.Description = AJson.description;
                APacket.Close = AJson.closePrice;
                APacket.Update(SSEnums.PriceFields.Change, AJson.netChange);
                APacket.Volume = AJson.totalVolume;
                APacket.PERatio = AJson.peRatio;
                APacket.DividendAmount = AJson.divAmount;
                APacket.DividendYield = AJson.divYield;
                APacket.DividendDate = AJson.divDate;
                APacket.Delayed = AJson.delayed;

                long TimeValue = AJson.tradeTimeInLong;
                DateTime dt = LocalTime(TimeValue);
                APacket.UpdateTime = dt;
                // Integer division drops the last three digits, so 1700000123456 gives 1700000123.
                APacket.Epoch = TimeValue / 1000;
            }
            catch (Exception ex)
            {
                // Symbol here is the previous value if the failure happened on the first
                // assignment.
                System.Diagnostics.Trace.TraceError("ProcessMutualFund failed for " + APacket.Symbol + ": " + ex.Message);
            }
        }

        private void ProcessFutureOption(dynamic json, ref SSDataClass packet)
        {
        }

        private void ProcessOption(dynamic json, ref SSDataClass packet)
        {
        }
    }
}
