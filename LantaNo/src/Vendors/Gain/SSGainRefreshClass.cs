/*
 * Fetches one historical bar series for a single symbol and interval through the client's bar
 * subscriptions and saves it as a pipe-delimited text file. The constructor parses the request
 * arguments, recreates the output file, opens a writer on it and hooks BarsReceived. Execute then
 * looks up the contract and subscribes with a one-time duration. Bars_BarsReceived buffers each
 * non-empty batch in _stringBuilder; a batch with zero bars makes it write the buffer, enqueue an
 * SSHistoryClass string on the shared queue and dispose. Separately, a one-second timer disposes
 * the object once thirty seconds have passed since construction, whichever comes first.
 */
using BRIRETO;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Values.Subscriptions;
using GarvaNor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Timers;
using System.Windows.Forms;


namespace LantaNo.Vendors.Gain
{
   public class SSGainRefreshClass : IDisposable
   {
      public string Name { get; private set; } = "SSGainRefreshClass";


      /// <summary>
      /// Queue handed in by the caller; a completed refresh puts exactly one SSHistoryClass string
      /// on it.
      /// </summary>
      private SSQueue _queue = null;
      private ITalriTia _client = null;
      private SSEnums.Vendors _feed = SSEnums.Vendors.Gain;
      /// <summary>
      /// Rows from every batch collect here and stay in memory; only the zero-bar batch writes them
      /// to _stringWriter.
      /// </summary>
      private StringBuilder _stringBuilder = null;
      private System.IO.StreamWriter _stringWriter = null;
      private string _symbol { get; set; } = string.Empty;
      /// <summary>
      /// Upper-cased and trimmed in the constructor, so IsIntraday and the switch in Execute see
      /// "D" even when the argument was "d".
      /// </summary>
      private string _interval { get; set; } = string.Empty;
      private string _directory { get; set; } = string.Empty;
      private string _filename { get; set; } = string.Empty;
      private string _file { get; set; } = string.Empty;
      /// <summary>
      /// A Windows Forms timer raises Tick through the message loop of the thread that created it;
      /// here it only drives the thirty-second cut-off.
      /// </summary>
      private System.Windows.Forms.Timer _timer { get; set; } = new System.Windows.Forms.Timer();
      private DateTime _stopTime { get; set; } = DateTime.MinValue;
      private DateTime _startTime { get; set; } = DateTime.MinValue;
      /// <summary>
      /// Fixed when the instance is created, thirty seconds ahead on the local clock; Timer_Tick
      /// compares it with DateTime.Now, so a refresh has about thirty seconds to finish.
      /// </summary>
      private DateTime _hardKill { get; set; } = DateTime.Now.AddSeconds(30);
      private bool _disposed { get; set; } = false;
      /// <summary>
      /// Set by Execute; its ID lets Bars_BarsReceived drop batches from other subscriptions on the
      /// same client for the same symbol.
      /// </summary>
      private IBarSubscription _subscription { get; set; } = null;

      /// <summary>
      /// Refresh Command Line:
      /// ref VENDOR symbol=X interval=Y stop_time=1709238000 start_time=1709075400
      /// (times in epoch seconds)
      /// </summary>
      public SSGainRefreshClass(ITalriTia AClient, string[] AList, SSQueue AQueue)
      {
         try
         {
            // Ticking starts before any argument is parsed, so the thirty-second limit applies
            // even when the rest of construction throws.
            _timer.Interval = 1000;
            _timer.Tick += Timer_Tick;
            _timer.Enabled = true;

            string listText = string.Empty;
            foreach (string s in AList)
            { listText += s + " | "; }
            MainForm.Log.Info(MethodBase.GetCurrentMethod(), "ARequest List[]: " + listText);

            _queue = AQueue;
            _client = AClient;
            _symbol = SSLibrary.GetValue("Symbol", AList);
            _interval = SSLibrary.GetValue("Interval", AList).ToUpper().Trim();
            _directory = SSLibrary.GetWorkingDirectory() + @"\Gain\History\";
            _filename = _symbol + "." + _interval;
            _file = _directory + _filename;
            // Parsed here, but Execute overwrites _stopTime with DateTime.UtcNow before any
            // request is made.
            _stopTime = GetDateFromEpochString(SSLibrary.GetValue("stop_time", AList));
            // A missing or non-positive start_time leaves DateTime.MinValue, which Execute reads
            // as "use a default start" and which lets every bar through the filter in
            // Bars_BarsReceived.
            _startTime = GetDateFromEpochString(SSLibrary.GetValue("start_time", AList));

            if (!System.IO.Directory.Exists(_directory))
               System.IO.Directory.CreateDirectory(_directory);

            // Removing the old file keeps rows from an earlier refresh out of the new series.
            if (System.IO.File.Exists(_file))
               System.IO.File.Delete(_file);

            _stringBuilder = new StringBuilder();
            _stringWriter = new System.IO.StreamWriter(_file);

            // The handler is attached before Execute subscribes, so no batch can arrive
            // unobserved; Dispose detaches it again.
            _client.Subscriptions.Bars.BarsReceived += Bars_BarsReceived;
         }
         catch (Exception ex)
         {
            // A failure is only logged: fields after the failing step keep their defaults and
            // later calls run against that partial state.
            MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
         }
      }


      private void Timer_Tick(object sender, EventArgs e)
      {
         try
         {
            DateTime now = DateTime.Now;
            // CompareTo turns negative once _hardKill lies in the past; the timer is disabled
            // before Dispose so no further tick repeats the call.
            if (_hardKill.CompareTo(now) < 0)
            {
               _timer.Enabled = false;
               Dispose();
            }   
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }


      protected virtual void Dispose(bool ADisposing)
      {
         try
         {
            // The flag makes repeat calls harmless: the timer, a failed Execute and the handler
            // can each call Dispose, and only the first releases anything.
            if (_disposed)
            {
               MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Already Disposed");
               return;
            }
            if (ADisposing)
            {
               _timer.Tick -= Timer_Tick;
               _timer.Enabled = false;
               _timer.Dispose();
               // Closing the file here does not write what is still in _stringBuilder, so a
               // refresh cut off by the timer leaves the output file empty and queues nothing.
               if (_stringWriter != null)
               {
                  _stringWriter.Dispose();
                  _stringWriter = null;
               }
               // Detaching stops later batches from reaching the closed writer or the nulled
               // builder.
               _client.Subscriptions.Bars.BarsReceived -= Bars_BarsReceived;
               MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Finished Refreshing " + _symbol + "." + _interval + " -- Disposing SSGainRefreshClass");
            }

            _disposed = true;
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void Dispose()
      {
         try
         {
            Dispose(true);

         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      /// <summary>
      /// Converts epoch seconds to a UTC DateTime, e.g. "86400" gives exactly one day past the
      /// epoch. Any value StrToInt turns into zero or less, and any exception, returns
      /// DateTime.MinValue.
      /// </summary>
      private DateTime GetDateFromEpochString(string AEpochStr)
      {
         DateTime result = DateTime.MinValue;
         try
         {
            int i = SSLibrary.StrToInt(AEpochStr);
            if (i > 0)
            {
               result = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(i);  //0 seconds <=> January 1st, 1970 | midnight |UTC
            }     
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
         return result;
      }

      private bool IsIntraday()
      {
         bool result = true;
         try
         {
            // The comparison is case-sensitive and relies on the constructor's upper-casing; any
            // other value, such as a minute count like "5", counts as intraday.
            if (_interval == "D" || _interval == "W" || _interval == "M" || _interval == "Q" || _interval == "Y")
               result = false;
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");  }

         return result;
      }

      /// <summary>
      /// Execute reads this only in its non-intraday branch, so there it always yields 365 days.
      /// </summary>
      private int GetDaysBack()
      {
         int result = 365;
         try
         {
            if (IsIntraday())
            {
               result = 90;
            }
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }

         return result;
      }

      /// <summary>
      /// Builds and sends one bar subscription whose duration runs from a start time to now; the
      /// bars arrive later through Bars_BarsReceived, not from this call.
      /// </summary>
      public void Execute()
      {
         try
         {
            int daysBack = GetDaysBack();
            bool isIntraday = IsIntraday();

            Duration duration = null;
            BarDescription barDescription = null;
            Continuity continuity = Continuity.OneTime;

            IContract contract = _client.Contracts.Get(_symbol);
            // An unknown symbol ends the refresh at once: the object is disposed, nothing is
            // queued, and the empty output file stays on disk.
            if (contract == null)
            {
               Dispose();
               MainForm.Log.Warn(MethodBase.GetCurrentMethod(), _symbol + ": Contract is null");
               return;
            }

            // Every request ends at the moment of this call, in UTC, whatever stop_time said.
            _stopTime = DateTime.UtcNow;

            if (isIntraday)
            {
               // The interval is read as a bar length in minutes, with 30 passed as StrToInt's
               // second argument. For example "5" takes the branch below with a default start five
               // days back, while "30" or "60" defaults to ninety days back; an explicit
               // start_time overrides both defaults.
               int interval = SSLibrary.StrToInt(_interval, 30);

               if (interval < 15)
               {
                  if (_startTime.CompareTo(DateTime.MinValue) == 0)
                     _startTime = DateTime.UtcNow.AddDays(-5);

                  duration = _client.Subscriptions.Bars.Duration.Create(_startTime, _stopTime, continuity);
               }
               else
               {
                  if (_startTime.CompareTo(DateTime.MinValue) == 0)
                     _startTime = DateTime.UtcNow.AddDays(-90);

                  duration = _client.Subscriptions.Bars.Duration.Create(_startTime, _stopTime, continuity);
               }

               MainForm.Log.Info(MethodBase.GetCurrentMethod(), $"Symbol: {_symbol}   Contract ID: {contract.ID}");
               MainForm.Log.Info(MethodBase.GetCurrentMethod(), $"Refresh Request from: {_startTime} to {_stopTime}");

               barDescription = _client.Subscriptions.Bars.Description.CreateMinutes(interval);
               _subscription = _client.Subscriptions.Bars.Subscribe(contract.ID, duration, barDescription);
            }
            else
            {
               // Only D, W and M have a matching description; Q and Y fall through to one-day bars
               // just below.
               switch (_interval)
               {
                  case "D": barDescription = _client.Subscriptions.Bars.Description.CreateDays(1); break;
                  case "W": barDescription = _client.Subscriptions.Bars.Description.CreateWeeks(1);  break;
                  case "M": barDescription = _client.Subscriptions.Bars.Description.CreateMonths(1);  break;
               }

               if (barDescription == null)
                  barDescription = _client.Subscriptions.Bars.Description.CreateDays(1);

               // The non-intraday request always starts 365 days back whatever start_time said,
               // though Bars_BarsReceived still drops bars closing before _startTime.
               DateTime startTime = DateTime.UtcNow.AddDays(daysBack * -1);
               duration = _client.Subscriptions.Bars.Duration.Create(startTime, _stopTime, continuity);

               MainForm.Log.Info(MethodBase.GetCurrentMethod(), $"Symbol: {_symbol}   Contract ID: {contract.ID}");
               _subscription = _client.Subscriptions.Bars.Subscribe(contract.ID, duration, barDescription);
            }
         }
         catch (Exception ex)
         {
            // Disposing at once means the timer and the event handler do not stay active for the
            // rest of the thirty seconds after a failed request.
            Dispose();
            MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
         }
      }

      private ISubscriptionsApi[] GetOneTimeSubscriptions(params SubscriptionType[] ASubscriptionTypes)
      {
         ISubscriptionsApi[] result = null;
         try
         {
            if (_client != null)
            {
               result = _client.Subscriptions.AsArray();

               foreach (ISubscriptionsApi a in result)
               { var dummy = a; }
            }

         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
         return result;
      }

      private void Unsubscribe(string ASymbol)
      {
         try
         {
            if (_client == null) return;

            var subscriptionTypes1 = new SubscriptionType[] { SubscriptionType.Tick };
            IEnumerable<ISubscription> onetimeTickSubscriptions = _client.Subscriptions.Get().Where(subscription => subscription.Duration.Continuity == Continuity.OneTime
            && subscriptionTypes1.Contains(subscription.Description.Type));

            var onetimeTickCount = onetimeTickSubscriptions.Count();
            MainForm.Log.Info(MethodBase.GetCurrentMethod(), $"Current Tick Subscriptions: {onetimeTickCount}");

            IBarSubscriptionApi[] barSubscriptions = _client.Subscriptions.Bars.AsArray();
            foreach (IBarSubscriptionApi bar in barSubscriptions)
            {
            }
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      /// <summary>
      /// Each call carries one batch for some bar subscription on the shared client, so both checks
      /// below are needed to keep only this refresh's bars. A batch with bars is buffered; a batch
      /// with none is treated as the end of the series and triggers the file write, the queue entry
      /// and disposal.
      /// </summary>
      private void Bars_BarsReceived(ITalriTia client, BarsReceivedEventArgs e)
      {
         try
         {
            if (e.Subscription.Contract.Symbol != _symbol)
            {
               MainForm.Log.Warn(MethodBase.GetCurrentMethod(), "e.Subscription.Contract.Symbol: " + e.Subscription.Contract.Symbol + " != _symbol: " + _symbol);
               return;
            }
            if (e.Subscription.ID != _subscription?.ID)   // another refresh's bars
               return;

            // Keyed by local close time, the list removes duplicate times within this batch and
            // yields the bars in ascending order for writing; a later batch with the same times
            // adds its rows again.
            SortedList<DateTime, Bar> list = new SortedList<DateTime, Bar>();
            int cnt = e.Bars.Count;
            string lastClose = string.Empty;
            string dateTimeFormat = "yyyy-MM-dd HH:mm:ss";

            if (!System.IO.Directory.Exists(_directory))
               System.IO.Directory.CreateDirectory(_directory);

            MainForm.InitRegionSettings();
            MainForm.Log.Info(MethodBase.GetCurrentMethod(), $"{_symbol} bar count: {cnt} for Time Interval: {_interval}");
            if (cnt > 0)
            {
               int tossedBarCount = 0;
               foreach (var bar in e.Bars)
               {
                  DateTime ct = bar.CloseTimestamp;
                  DateTime dt = ct.ToLocalTime();

                  int ix = list.IndexOfKey(dt);
                  if (ix >= 0)   // do nothing if found
                     continue;

                  ct = bar.CloseTimestamp;
                  // DateTime comparison uses raw ticks and ignores Kind, so CloseTimestamp is
                  // measured against the UTC _startTime; with _startTime at MinValue nothing is
                  // tossed.
                  if (ct.CompareTo(_startTime) < 0)   //Toss any bar row that is less than the first date (startTime) (refresh request)
                  {
                     tossedBarCount++;
                  }
                  else
                  {
                     list.Add(dt, bar);
                  }
               }

               MainForm.Log.Info(MethodBase.GetCurrentMethod(), $"Tossed Bar Count (due to Refresh Request Start Date > Bar.Date): {tossedBarCount}");

               foreach (Bar bar in list.Values)
               {
                  DateTime closeUTC = bar.CloseTimestamp;
                  string closeUTCStr = closeUTC.ToString(dateTimeFormat);
                  DateTime closeLocal = bar.CloseTimestamp;
                  closeLocal = closeLocal.ToLocalTime();

                  string closeLocalStr = closeLocal.ToString(dateTimeFormat);

                  // Each row is Open|High|Low|Close|Volume|local close|UTC close| followed by
                  // CRLF. Convert.ToDecimal throws OverflowException for a NaN or infinite price,
                  // which sends the whole batch to the catch below.
                  _stringBuilder.Append($"{Convert.ToDecimal(bar.Open)}|");
                  _stringBuilder.Append($"{Convert.ToDecimal(bar.High)}|");
                  _stringBuilder.Append($"{Convert.ToDecimal(bar.Low)}|");
                  _stringBuilder.Append($"{Convert.ToDecimal(bar.Close)}|");
                  _stringBuilder.Append($"{Convert.ToDecimal(bar.Volume)}|");
                  _stringBuilder.Append($"{closeLocalStr}|");
                  _stringBuilder.Append($"{closeUTCStr}|");
                  _stringBuilder.Append("\r\n");

                  // double.CompareTo treats NaN as equal to NaN, so NaN closes are skipped when
                  // recording lastClose.
                  if (bar.Close.CompareTo(double.NaN) != 0)
                     lastClose = bar.Close.ToString();
               }
            }
            else
            {
               // All buffered batches reach disk in this one write; the writer and builder are
               // then released and set to null, so nothing may use them afterwards.
               _stringWriter.Write(_stringBuilder.ToString());
               _stringWriter.Flush();
               _stringWriter.Close();
               _stringWriter.Dispose();
               _stringWriter = null;
               _stringBuilder.Clear();
               _stringBuilder = null;

               SSHistoryClass history = new SSHistoryClass();
               string sym = e.Subscription.Contract.Symbol;
               string folder = SSLibrary.GetWorkingDirectory() + @"\Gain\History";
               string filename = folder + @"\" + sym + "." + _interval;

               if (!System.IO.Directory.Exists(folder))
                  System.IO.Directory.CreateDirectory(folder);

               history.Feed = _feed.ToString();
               history.Symbol = sym;
               history.Interval = _interval;
               // history.ToString() is what the queue consumer receives; Feed comes from _feed,
               // which nothing in this class reassigns, so it is always Gain.
               history.Filename = _file;

               MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Symbol: " + sym + "  Interval: " + _interval + "  Close: " + lastClose);
               MainForm.Log.Info(MethodBase.GetCurrentMethod(), "filename: " + _filename);

               _queue.Enqueue(history.ToString());
               Dispose();
            }
         }
         catch (Exception ex)
         {
            // A failure while buffering ends the refresh before the file is written or anything is
            // queued.
            Dispose();
            MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
         }
      }

   }
}
