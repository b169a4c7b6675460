/*
 * Turns price-history requests into files on disk and queue messages. RequestHistory reads its
 * parameters from a string array, sends futures-style symbols (leading '/') to the BarChart
 * history class, and otherwise builds a price-history query URL and fetches it over the shared
 * HTTP client. ProcessHistory pulls the bar array out of the JSON reply and hands it to
 * ProcessBars, which writes one pipe-delimited line per bar under the working directory.
 * ProcessBars then enqueues a history descriptor on _queueFeed, the same queue the BarChart path
 * is given.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Http;
using GarvaNor;
using Newtonsoft.Json;
using System.Reflection;
using Newtonsoft.Json.Linq;
using System.IO;
using Newtonsoft.Json.Converters;

namespace LantaNo.Vendors.TDAmeritrade
{
    public partial class SSTDAmeritradeClass : IVendorInterface , IDisposable
    {
        /// <summary>
        /// Writes ABars to &lt;working
        /// dir&gt;\&lt;vendor&gt;\History\&lt;symbol&gt;.&lt;interval&gt;, then announces the file
        /// on _queueFeed; any exception is logged and nothing is enqueued.
        /// </summary>
        private void ProcessBars(string ASymbol , string AInterval , SSAmeritradeBar[] ABars) 
        {
            try
            {
                string ameritrade = SSEnums.Vendors.Ameritrade.ToString();

                string path = SSLibrary.GetWorkingDirectory() + "\\" + ameritrade + "\\History\\";

                string filename = ASymbol + "." + AInterval;

                string fullname = path + filename;

                string basePath = Path.GetFullPath(path);

                // Resolving both paths rejects a symbol or interval whose name would land outside
                // the History folder, for example one containing "..\\".
                if (!Path.GetFullPath(fullname).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                {
                    MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Invalid history file name: " + filename, "");
                    return;
                }

                StringBuilder sb = new StringBuilder();

                if( !Directory.Exists( path))
                {
                    Directory.CreateDirectory( path); 

                    MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Creating Directory: " + path, "");
                }

                // The StreamWriter(string) constructor replaces any existing file, so each request
                // rewrites the whole history for that symbol and interval.
                StreamWriter sw = new StreamWriter(fullname);

                MainForm.Log.Info( MethodBase.GetCurrentMethod() , "Saving to file: " + fullname , "");

                foreach (SSAmeritradeBar b in ABars)
                {
                    long datetime = b.datetime;

                    DateTime eastern = LocalTime( datetime );

                    DateTime local = LocalTime(datetime);

                    // Only daily bars get 13 hours added, and only to the first of the two time
                    // columns; the second keeps the unadjusted value.
                    if (AInterval == "D")
                    {
                        eastern = eastern.AddHours(13);
                    }

                    // Each line has seven fields in the order
                    // open|high|low|close|volume|time|time, ends with a trailing pipe, and then a
                    // CRLF.
                    sb.Append(b.open).Append("|");
                    sb.Append(b.high).Append("|");
                    sb.Append(b.low).Append("|");
                    sb.Append(b.close).Append("|");
                    sb.Append(b.volume).Append("|");
                    sb.Append( eastern.ToString( "yyyy-MM-dd HH:mm:ss")).Append("|");
                    sb.Append( local.ToString("yyyy-MM-dd HH:mm:ss")).Append("|");
                    sb.Append("\r\n");
                }

                sw.Write(sb.ToString());
                sw.Flush();
                sw.Close();
                sw.Dispose();
                sw = null;

                sb.Clear();
                sb = null;

                // The descriptor is built only after the file is closed, so a consumer reading the
                // queue finds the file complete.
                SSHistoryClass history = new SSHistoryClass();

                history.Feed = SSEnums.Vendors.Ameritrade.ToString();

                history.Symbol = ASymbol;

                history.Interval = AInterval;

                history.Filename = fullname;

                this._queueFeed.Enqueue(history.ToString());
            }
            catch (Exception e)
            {
                MainForm.Log.Exception( MethodBase.GetCurrentMethod() , e , "");
            }
        }

        /// <summary>
        /// Only the first member of AData is used: its value is parsed into bars and the loop
        /// breaks. If AData has no members, nothing is written and the logged count stays 0.
        /// </summary>
        private void ProcessHistory( string ASymbol , string AInterval , dynamic AData)
        {
            int barCount = 0;

            MainForm.Log.Info( MethodBase.GetCurrentMethod() , "symbol:" + ASymbol + "   interval:" + AInterval, "");

            try
            {
                foreach (dynamic candle in AData)
                {
                    barCount++;
                    JToken token = candle.Value;

                    dynamic bar_object = JsonConvert.DeserializeObject(token.ToString());

                    SSAmeritradeBar[] bars = JsonConvert.DeserializeObject<SSAmeritradeBar[]>(bar_object.ToString());

                    // This replaces the loop counter with the real bar count, so the final log
                    // line reports bars rather than members.
                    barCount = bars.Count();

                    ProcessBars( ASymbol , AInterval , bars);

                    break;
                }
            }
            catch (Exception e )
            {
                MainForm.Log.Exception( MethodBase.GetCurrentMethod() , e , "");
            }

            MainForm.Log.Info( MethodBase.GetCurrentMethod() , "symbol:" + ASymbol + "   interval:" + AInterval +"   BarCount:" +  barCount.ToString() , "");
        }

        /// <summary>
        /// Subtracting ignores DateTimeKind, so the caller must pass a UTC time. Fractions are
        /// truncated: 00:01:30.9 past the epoch gives 90.
        /// </summary>
        private long DateTimeToEpoch(DateTime ATime)
        {
            DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0);

            TimeSpan epoch = ATime - Jan1st1970;

            return (long)epoch.TotalSeconds;
        }

        public async void RequestHistory(string[] AList)
        {
            try
            {
                string symbol = SSLibrary.GetValue("Symbol", AList);

                // Only a '/' in the first position counts; that request goes to BarChart and never
                // needs the API key.
                if( symbol.IndexOf( '/') == 0)
                {
                    BarChart.SSBarChartHistoryClass history = new BarChart.SSBarChartHistoryClass(AList, this._queueFeed);

                    history.RequestHistory();
                }
                else
                {
                    if (_apiKey.Length == 0)
                    {
                        MainForm.Log.Info(MethodBase.GetCurrentMethod(), "APIKey is blank.", "");
                        return;
                    }


                    // Seconds are scaled to milliseconds because the query expects millisecond
                    // timestamps. This value is used only when no start or stop is given.
                    long epochMilliseconds = DateTimeToEpoch( DateTime.UtcNow) * 1000L;


                    string interval = SSLibrary.GetValue("interval", AList);
                    string sync = SSLibrary.GetValue("sync", AList);
                    string start = SSLibrary.GetValue("start", AList);
                    string stop = SSLibrary.GetValue("stop", AList);
                    string count = SSLibrary.GetValue("count", AList);

                    string uri = _apiUrl + "/marketdata/" + symbol + "/pricehistory";
                    string frequencyType = this.GetFrequencyType(interval);
                    string frequency = this.GetFrequency(interval);
                    string periodType = this.GetPeriodType(interval);
                    string period = this.GetPeriod( interval);
                    string endDate = epochMilliseconds.ToString(); 

                    uri += "?apikey=" + _apiKey;
                    uri += "&frequencyType=" + frequencyType;
                    uri += "&periodType=" + periodType;
                    uri += "&needExtendedHoursData=true";

                    // If either start or stop is present, the explicit range is used and
                    // period/frequency are left out. An empty one is converted through StrToLong
                    // and sent as well.
                    if (start.Length == 0 && stop.Length == 0)
                    {
                        uri += "&period=" + period;
                        uri += "&frequency=" + frequency;
                        uri += "&endDate=" + endDate;
                    }
                    else
                    {
                        // start and stop arrive in seconds, so a stop of "60" is sent as
                        // endDate=60000.
                        long endTimeInLong = SSLibrary.StrToLong( stop , 0) * 1000L ;
                        long startTimeInLong = SSLibrary.StrToLong( start , 0) * 1000L;

                        uri += "&endDate=" + endTimeInLong.ToString();
                        uri += "&startDate=" + startTimeInLong.ToString();
                    }

                    HttpResponseMessage result = await this._client.GetAsync(uri);

                    string htmlContent = await result.Content.ReadAsStringAsync();

                    // The raw reply is parsed as dynamic JSON. The HTTP status is not checked
                    // here, so an error body goes through ProcessHistory too.
                    ProcessHistory(symbol, interval, JsonConvert.DeserializeObject(htmlContent));
                }
            }
            catch (Exception e)
            {                
                MainForm.Log.Exception( MethodBase.GetCurrentMethod() , e , "");
            }
        }
    }
}
