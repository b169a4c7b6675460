/*
 * Fetches current quotes for every symbol in _symbols from a REST endpoint and turns each returned
 * quote into a feed packet. GetQuotes builds one comma-joined request, parses the JSON reply and
 * hands it to ProcessQuotes. ProcessQuotes picks a per-asset-type filler for each entry and
 * enqueues the packet's text on the shared _queueFeed. The four interval helpers each map the same
 * interval codes to one part of a price-history request. GetLocalBarTime passes a bar time back
 * with its Kind unchanged.
 */
#define TRACE

using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GarvaNor;
using System.Net.Http;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Win32;
using System.Dynamic;

namespace LantaNo.Vendors.TDAmeritrade {
    //=======================================
    public partial class SSTDAmeritradeClass : IVendorInterface {

        /// <summary>
        /// Expects a parsed JSON object whose properties hold one quote object each, so enumerating
        /// it yields name/value pairs. One exception stops the whole remaining batch, because the
        /// try wraps the loop rather than each item.
        /// </summary>
        private void ProcessQuotes(dynamic AItems) {
            try {
                foreach (dynamic item in AItems) {
                    JToken j = item.Value;
                    // The value is re-serialized and parsed again, so d is a standalone dynamic
                    // object for the Process* method to read.
                    var d = JsonConvert.DeserializeObject<dynamic>(j.ToString());
                    // Each quote gets a fresh packet, so no fields carry over from the previous
                    // symbol.
                    SSDataClass sd = new SSDataClass();
                    sd.Type = SSEnums.DataPacketType.Feed.ToString();
                    sd.Feed = SSEnums.Vendors.Ameritrade.ToString();
                    // Reading a property that is absent gives null. An unmatched or null type goes
                    // to default, leaving sd with only Type and Feed set.
                    string assetType = d.assetType;
                    switch (assetType) {
                        case "ETF":
                            ProcessEtf(d, ref sd);
                            break;
                        case "INDEX":
                            ProcessIndex(d, ref sd);
                            break;
                        case "FOREX":
                            ProcessForex(d, ref sd);
                            break;
                        case "EQUITY":
                            ProcessEquity(d, ref sd);
                            break;
                        case "OPTION":
                            ProcessOption(d, ref sd);
                            break;
                        case "FUTURE":
                            ProcessFuture(d, ref sd);
                            break;
                        case "INDICATOR":
                            ProcessIndicator(d, ref sd);
                            break;
                        case "MUTUAL_FUND":
                            ProcessMutualFund(d, ref sd);
                            break;
                        case "FUTURE_OPTION":
                            ProcessFutureOption(d, ref sd);
                            break;
                        default:
                            break;
                    }
                    // Only packets whose filler set a non-blank Symbol are queued. If Symbol is
                    // null, Trim throws and the catch ends the loop.
                    if (sd.Symbol.Trim().Length>0) {
                        // Packets whose text carries the server's rate-limit message are dropped
                        // instead of being passed on as quotes.
                        if (sd.ToString().IndexOf("transactions per seconds restriction reached") < 0) {
                            _queueFeed.Enqueue(sd.ToString());
                        }
                    } else {

                    }
                }
            } catch (Exception ex) {
                // The raw input is logged with the exception to show which batch failed.
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, AItems.ToString());
            }
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it or see its errors. Failures
        /// after the request starts are caught and logged below. It returns at once when there is
        /// no API key or no symbols.
        /// </summary>
        public async void GetQuotes() {
            if (_apiKey.Length == 0) return;
            if (_symbols.Count==0) {
                return;
            }
            string content = string.Empty;
            StringBuilder sb = new StringBuilder();
            string uri = _apiUrl + "/marketdata/quotes";
            // Joins the non-blank symbols with commas. For example, ["AAPL","MSFT"] gives
            // "AAPL,MSFT".
            for (int i = 0; i < _symbols.Count; i++) {
                string symbol = _symbols[i];
                if (symbol.Trim().Length == 0) {
                    continue;
                }
                sb.Append(symbol);
                if (i < _symbols.Count - 1) {
                    sb.Append(",");
                }
            }
            uri += "?apikey=" + _apiKey;
            // Escaping turns the commas into %2C, so the whole list travels as one query value.
            uri += "&symbol=" + Uri.EscapeDataString(sb.ToString());
            
            string htmlContent = null;
            try {
                string symbols = sb.ToString();
                // This sets a process-wide ServicePointManager value, so it also applies to other
                // connections made after it.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var result = await _client.GetAsync(uri);
                htmlContent = await result.Content.ReadAsStringAsync();
                var data = JsonConvert.DeserializeObject<dynamic>(htmlContent);
                ProcessQuotes(data);
            } catch (Exception ex) {
                // Cancelling on the shared _client also ends any other request that is in flight
                // on it.
                _client.CancelPendingRequests();
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
                // The API key is masked before the URI is written to the log.
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Exception uri: " + uri.Replace(_apiKey, "***"), "");
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), content, "");
                // The raw response, if one was read before the failure, is logged to show what
                // could not be parsed.
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), htmlContent ?? string.Empty, "");
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), "**************", "");
            }
        }

        /// <summary>
        /// The four helpers together give one request shape per code. For example, "15" gives
        /// minute, 15, day and 10, while "W" gives weekly, 1, year and 20. An unknown code gives an
        /// empty string from each helper.
        /// </summary>
        private string GetFrequencyType(string AInterval) {
            string result = string.Empty;
            switch (AInterval) {
                case "1":
                    result = "minute";
                    break;
                case "5":
                    result = "minute";
                    break;
                case "10":
                    result = "minute";
                    break;
                case "15":
                    result = "minute";
                    break;
                case "30":
                    result = "minute";
                    break;
                case "D":
                    result = "daily";
                    break;
                case "W":
                    result = "weekly";
                    break;
                case "M":
                    result = "monthly";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Intraday codes pass their own number through as the frequency. D, W and M each use 1 of
        /// their frequency type.
        /// </summary>
        private string GetFrequency(string AInterval) {
            string result = string.Empty;
            switch (AInterval) {
                case "1":
                    result = "1";
                    break;
                case "5":
                    result = "5";
                    break;
                case "10":
                    result = "10";
                    break;
                case "15":
                    result = "15";
                    break;
                case "30":
                    result = "30";
                    break;
                case "D":
                    result = "1";
                    break;
                case "W":
                    result = "1";
                    break;
                case "M":
                    result = "1";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Intraday intervals are measured over days and D/W/M over years, so the period counts in
        /// GetPeriod are read in these units.
        /// </summary>
        private string GetPeriodType(string AInterval) {
            string result = string.Empty;
            switch (AInterval) {
                case "1":
                    result = "day";
                    break;
                case "5":
                    result = "day";
                    break;
                case "10":
                    result = "day";
                    break;
                case "15":
                    result = "day";
                    break;
                case "30":
                    result = "day";
                    break;
                case "D":
                    result = "year";
                    break;
                case "W":
                    result = "year";
                    break;
                case "M":
                    result = "year";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Every code asks for 10 periods except W and M, which ask for 20 years.
        /// </summary>
        private string GetPeriod(string AInterval) {
            string result = string.Empty;
            switch (AInterval) {
                case "1":
                    result = "10";
                    break;
                case "5":
                    result = "10";
                    break;
                case "10":
                    result = "10";
                    break;
                case "15":
                    result = "10";
                    break;
                case "30":
                    result = "10";
                    break;
                case "D":
                    result = "10";
                    break;
                case "W":
                    result = "20";
                    break;
                case "M":
                    result = "20";
                    break;
            }
            return result;
        }

        /// <summary>
        /// The result is ABarTime exactly as passed, with its Kind untouched. DateTime.MinValue is
        /// returned only if the assignment in the try fails.
        /// </summary>
        private DateTime GetLocalBarTime(DateTime ABarTime) {
            DateTime Result = DateTime.MinValue;
            DateTime NewBarTime = DateTime.SpecifyKind(ABarTime, DateTimeKind.Unspecified);
            try {                
                Result = ABarTime;                
            }
            catch (Exception ex) {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }
            return Result;
        }
    }
}
