/*
 * Requests historical bars over a shared market-data WebSocket and turns the reply into a
 * pipe-delimited file. RequestHistory builds a HistoryRequestClass from the symbol and interval
 * arguments. It takes a request id from the parent SSTradovateClass counter and sends an
 * md/getChart frame. ProcessChartData takes the decoded reply and passes the bars of each chart to
 * ProcessHistoryBars. That method writes the file and enqueues an SSHistoryClass description on
 * MainForm.QueueFeed. File naming uses the symbol and interval stored by the latest RequestHistory
 * call, so that call must come first.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GarvaNor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using WebSocket4Net;

namespace LantaNo.Vendors.Tradovate.History
{
    public class HistoryJson
    {
        public List<Bar> bars { get; set; }
    }

    public class Histogram
    {
    }

    public class Bar
    {
        public DateTime timestamp { get; set; }
        public double open { get; set; }
        public double high { get; set; }
        public double low { get; set; }
        public double close { get; set; }
        public double upVolume { get; set; }
        public double downVolume { get; set; }
        public double upTicks { get; set; }
        public double downTicks { get; set; }
        public Histogram histogram { get; set; }
        public double bidVolume { get; set; }
        public double offerVolume { get; set; }
    }


    /// <summary>
    /// The nested objects are created up front so RequestHistory can assign their members directly;
    /// serialization nests them under chartDescription and timeRange.
    /// </summary>
    public class HistoryRequestClass
    {
        public class ChartDescription
        {
            public string underlyingType { get; set; }
            public int elementSize { get; set; }
            public string elementSizeUnit { get; set; }
            public bool withHistogram { get; set; }
        }

        public class TimeRange
        {
            public string closestTimestamp { get; set; }
            public string asFarAsTimestamp { get; set; }
        }

        public string symbol { get; set; }
        public ChartDescription chartDescription { get; set; } = new ChartDescription();
        public TimeRange timeRange { get; set; } = new TimeRange();
    }


    public class HistoryWorker : IDisposable
    {
        private SSTradovateClass Parent { get; set; } = null;
        private WebSocket4Net.WebSocket FeedSocket { get; set; } = null;
        /// <summary>
        /// Set by RequestHistory and read by ProcessHistoryBars to name the output, so bars are
        /// labeled with the most recent request's symbol and interval.
        /// </summary>
        private string FeedSymbol { get; set; } = "";
        private string Interval { get; set; } = "";
        public HistoryWorker(SSTradovateClass AParent, WebSocket4Net.WebSocket AFeedSocket)
        {
            try
            {
                Parent = AParent;
                FeedSocket = AFeedSocket;
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }


        public void Dispose()
        {
            try
            {
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        public void RequestHistory(string[] AList)
        {
            try
            {
                HistoryRequestClass history = new HistoryRequestClass();

                // Post-increment takes the parent's current counter and then advances it, e.g. a
                // counter of 5 sends id 5 and leaves 6 for the next request.
                int RequestId = Parent.RequestId++;

                history.symbol = FeedSymbol = SSLibrary.GetValue("symbol", AList);
                Interval = SSLibrary.GetValue("interval", AList);

                // Only the exact string "D" selects daily bars of size 1; any other interval is
                // parsed as a minute count, e.g. "5" gives MinuteBar with elementSize 5.
                bool daily = Interval == "D";

                history.chartDescription.underlyingType = daily ? "DailyBar" : "MinuteBar";
                history.chartDescription.elementSize = daily ? 1 : SSLibrary.StrToInt(Interval);
                history.chartDescription.elementSizeUnit = "UnderlyingUnits";
                history.chartDescription.withHistogram = false;

                // Times are UTC, cut to the minute, with a literal T. For a minute interval at
                // 14:00 the range runs from 13:00 back to 12:00. For daily bars it runs from 13:00
                // back 365 days.
                history.timeRange.closestTimestamp = DateTime.UtcNow.AddMinutes(-60.0).ToString("yyyy-MM-ddTHH:mm");
                history.timeRange.asFarAsTimestamp = (daily ? DateTime.UtcNow.AddDays(-365.0) : DateTime.UtcNow.AddMinutes(-120.0)).ToString("yyyy-MM-ddTHH:mm");

                string jsonHistory = JsonConvert.SerializeObject(history);
                // The frame holds the endpoint, the request id, an empty line, then the JSON body,
                // separated by newlines.
                string text = string.Format("md/getChart\n{0}\n\n{1}", RequestId, jsonHistory);
                FeedSocket.Send(text);
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        private void ProcessHistoryBars(List<Bar> ABars)
        {
            try
            {
                // Missing or empty bars log an error and return before any file is written or
                // anything is queued.
                if ((ABars == null) || (ABars.Count == 0))
                {
                    MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Bar Count is Zero", "");
                    return;
                }

                int Count = 0;

                // For example, symbol ABC with interval 5 gives the file name ABC.5 under the
                // History folder.
                string HistoryName = FeedSymbol + "." + Interval;

                StringBuilder Builder = new StringBuilder();
                string AppPath = SSLibrary.GetWorkingDirectory() + @"\Tradovate\History";
                string Filename = AppPath + @"\" + HistoryName;

                foreach (Bar bar in ABars)
                {
                    Count++;
                    // Each line holds open, high, low, close, total volume (up plus down, e.g. 120
                    // + 80 gives 200) and the timestamp twice, each followed by a pipe; values use
                    // the current culture's default text format.
                    Builder.Append(bar.open).Append("|");
                    Builder.Append(bar.high).Append("|");
                    Builder.Append(bar.low).Append("|");
                    Builder.Append(bar.close).Append("|");
                    Builder.Append(bar.upVolume + bar.downVolume).Append("|");
                    Builder.Append(bar.timestamp).Append("|");
                    Builder.Append(bar.timestamp).Append("|");
                    Builder.AppendLine();
                }

                if (!Directory.Exists(AppPath))
                {
                    Directory.CreateDirectory(AppPath);
                }
                // WriteAllText replaces any existing file of that name, so each reply overwrites
                // the earlier history for the same symbol and interval.
                File.WriteAllText(Filename, Builder.ToString());

                SSHistoryClass Content = new SSHistoryClass();
                Content.Feed = SSEnums.Vendors.Tradovate.ToString();
                Content.Symbol = FeedSymbol;
                Content.Interval = Interval;
                Content.Filename = Filename;

                MainForm.QueueFeed.Enqueue(Content.ToString());
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }


        public void ProcessChartData(Object AJson)
        {
            try
            {
                // If d cannot be read or is null, the member access throws and the catch logs it;
                // a null charts value simply skips processing.
                dynamic message = AJson;
                var d = message.d;

                var charts = d.charts;

                if (charts != null)
                {
                    // charts is re-parsed from its text so each element can be handled as a
                    // JObject; every element writes to the same file name, so with several charts
                    // the last one's bars remain on disk.
                    JArray chart = JArray.Parse(charts.ToString());

                    foreach (JObject jo in chart)
                    {
                        HistoryJson history = JsonConvert.DeserializeObject<HistoryJson>(jo.ToString());
                        ProcessHistoryBars(history.bars);
                    }
                }
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }
    }


}
