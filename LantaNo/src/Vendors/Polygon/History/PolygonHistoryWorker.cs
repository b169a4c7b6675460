/*
 * Downloads aggregate bars for one symbol and interval from the Polygon REST aggregates endpoint
 * and appends them to a pipe-delimited file. The constructor reads Symbol and Interval from the
 * argument list, fixes the output path and deletes any old file. Download builds the range request
 * from GetStartDate, GetMultiplier and GetTimespan, appends each successful page with AppendToFile
 * and follows next_url recursively. After the last page it enqueues an SSHistoryClass string on
 * MainForm.QueueFeed; a failed response or exception is logged and stops the chain without
 * queuing.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using GarvaNor;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;

namespace LantaNo.Vendors.Polygon.History
{
   public class PolygonHistoryWorker
   {
      public string Symbol { get; private set; }
      public string Interval { get; private set; }
      public string Filename { get; private set; }
      /// <summary>
      /// Later methods treat this as a bar length in minutes only when it is above zero.
      /// </summary>
      public int IntradayInterval { get; private set; } = 0;
      public SSEnums.Vendors Vendor = SSEnums.Vendors.Polygon;

      /// <summary>
      /// Appended as the apikey query parameter to the first request and to every next_url.
      /// </summary>
      private string ApiKey { get; set; } = "YOUR_API_KEY";

      public PolygonHistoryWorker(string[] AList)
      {
         try
         {
            Symbol = SSLibrary.GetValue("Symbol", AList);
            Interval = SSLibrary.GetValue("Interval", AList);
            IntradayInterval = SSLibrary.StrToInt(Interval);
            // SetFilename has to run before DeleteExistingFile, which reads Filename; since
            // AppendToFile only appends, each worker starts from an empty file.
            SetFilename();
            DeleteExistingFile();
         }
         catch (Exception ex)
         {
            MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
         }
      }

      /// <summary>
      /// Chooses how far back the request reaches, on local time: 12 years for D, 50 years for W,
      /// M, Q and Y. For minute counts it is 10 days below 60 and 90 days from 60 up, e.g. "15" and
      /// "30" both give ten days and "60" or "120" ninety.
      /// </summary>
      private DateTime GetStartDate()
      {
         DateTime result = DateTime.Now.AddDays(-10);
         try
         {
            switch (Interval)
            {
               case "D": result = DateTime.Now.AddYears(-12); break;
               case "W": result = DateTime.Now.AddYears(-50); break;
               case "M": result = DateTime.Now.AddYears(-50); break;
               case "Q": result = DateTime.Now.AddYears(-50); break;
               case "Y": result = DateTime.Now.AddYears(-50); break;
               default:
                  int i = SSLibrary.StrToInt(Interval);
                  if (i >= 30) result = DateTime.Now.AddDays(-10);
                  if (i >= 60) result = DateTime.Now.AddDays(-90);
                  break;
            }

         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }

         return result;
      }

      /// <summary>
      /// Every positive minute count except 60 is sent as the multiplier, e.g. "15" gives 15; 60
      /// becomes 1 because GetTimespan turns it into "hour", and daily and longer intervals use 1.
      /// </summary>
      private int GetMultiplier()
      {
         int result = 1;
         try
         {
            result = IntradayInterval > 0 && IntradayInterval != 60 ? IntradayInterval : 1;
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
         return result;
      }

      /// <summary>
      /// Maps the interval to the timespan segment of the request path; a value matching nothing
      /// returns "D" unchanged.
      /// </summary>
      private string GetTimespan()
      {
         string result = "D";
         try
         {
            // The IntradayInterval checks come first, so "60" gives "hour" and "5" gives "minute"
            // before the letter codes are looked at.
            if (IntradayInterval > 0 && IntradayInterval != 60)
               result = "minute";
            else if (IntradayInterval == 60)
               result = "hour";
            else
            if (Interval == "D") result = "day";
            else if (Interval == "W") result = "week";
            else if (Interval == "M") result = "month";
            else if (Interval == "Q") result = "quarter";
            else if (Interval == "Y") result = "year";
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }


         return result;
      }

      /// <summary>
      /// Builds the path and query that follow the base URL, e.g. for symbol X with Interval "5":
      /// /X/range/5/minute/&lt;start&gt;/&lt;today&gt;?adjusted=true&amp;sort=asc&amp;limit=5000&amp;apikey=&lt;key&gt;,
      /// with both dates as yyyy-MM-dd.
      /// </summary>
      private string GetParameters(string ASymbol)
      {
         string result = string.Empty;
         try
         {
            StringBuilder sb = new StringBuilder();

            DateTime Today1  = DateTime.Now;
            DateTime Start = GetStartDate();
            int Multiplier = GetMultiplier();
            string Timespan = GetTimespan();

            sb.Append(string.Format("/{0}/range/{1}/{2}", ASymbol, Multiplier, Timespan));
            sb.Append(string.Format("/{0:yyyy-MM-dd}", Start));
            sb.Append(string.Format("/{0:yyyy-MM-dd}", Today1));
            sb.Append("?adjusted=true");   //indicates if results should be adjusted for splits - can be 'true' or 'false'
            sb.Append("&sort=asc");        //can be 'asc' or 'desc'
            // Caps the bars in one response; longer ranges come back in pages linked by next_url,
            // which Download follows.
            sb.Append("&limit=5000");
            sb.Append("&apikey=" + ApiKey);

            result = sb.ToString();
            sb.Clear();
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }

         return result;
      }

      private void DeleteExistingFile()
      {
         try
         {
            if (File.Exists(Filename))
               File.Delete(Filename);
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      private void SetFilename()
      {
         string result = string.Empty;
         try
         {
            string sym = SSLibrary.GetSafeSymbol(Symbol);
            // GetSafeSymbol is applied first, so the file name can differ from Symbol; GetFilename
            // gets a Downloads\<Vendor>\ folder and the name <symbol>.<interval>.
            Filename = SSLibrary.GetFilename(@"\Downloads\" + Vendor + @"\", sym + "." + Interval);
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      private void AppendToFile(PolygonHistoryClass AJson)
      {
         try
         {
            StringBuilder sb = new StringBuilder();
            string sym = SSLibrary.GetSafeSymbol(Symbol);

            // A response without results writes nothing, yet Download still follows next_url or
            // queues the file.
            if (AJson.results == null)
            {
               MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Error writing to file. results is null.", "");
               return;
            }

            int len = AJson.results.Count;
            for (int i = 0; i < len; i++)
            {
               var d = AJson.results[i];
               DateTime dt = SSLibrary.GetDateTimeFromEpochMSec(d.t);             //UTC
               dt = DateTime.SpecifyKind(dt, DateTimeKind.Utc);

               // Daily and longer bar times are shifted forward by one period, e.g. a D bar
               // stamped 04:00 UTC is written as 04:00 UTC the next day; Y bars move one day, and
               // minute and hour bars keep their stamp.
               switch (Interval)
               {
                  case "D": dt = dt.AddDays(1); break;
                  case "M": dt = dt.AddMonths(1); break;
                  case "W": dt = dt.AddDays(7); break;
                  case "Q": dt = dt.AddMonths(3); break;
                  case "Y": dt = dt.AddDays(1); break;
               }

               // The local column is derived from the shifted UTC time, so both time columns name
               // the same instant.
               DateTimeOffset dto = new DateTimeOffset(dt).ToLocalTime(); //LOCAL

               sb.Append(string.Format("{0}|", d.o));
               sb.Append(string.Format("{0}|", d.h));
               sb.Append(string.Format("{0}|", d.l));
               sb.Append(string.Format("{0}|", d.c));
               sb.Append(string.Format("{0}|", d.v));
               sb.Append(string.Format("{0:yyyy-MM-dd HH:mm:ss}|", dto));      //Saving: Local Time
               sb.AppendLine(string.Format("{0:yyyy-MM-dd HH:mm:ss}|", dt));    //Saving: UTC Time
            }

            // Each page is appended after the previous one, so pages land in the file in the order
            // they were fetched.
            File.AppendAllText(Filename, sb.ToString());

            sb.Clear();
            MainForm.Log.Info(MethodBase.GetCurrentMethod(), String.Format("Saved: {0}  {1}", Filename, Vendor), "");
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public async Task Download(string AUrl)
      {
         try
         {
            string symbol = Symbol.Trim();
            // A new HttpClient is created on every call, including each recursive page.
            HttpClient client = new HttpClient();
            string parameters = GetParameters(symbol);
            string request = AUrl.Contains("?") ? AUrl : AUrl + parameters;   // a next_url is already whole

            var response = await client.GetAsync(request);

            string Content = await response.Content.ReadAsStringAsync();
            System.Net.HttpStatusCode statusCode = response.StatusCode;
            string status = response.StatusCode.ToString();

            MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Downloading: " + symbol, Vendor.ToString());

            if (response.IsSuccessStatusCode)
            {
               // Deserialization matches JSON keys to PolygonHistoryClass properties by name.
               PolygonHistoryClass json = JsonConvert.DeserializeObject<PolygonHistoryClass>(Content);
               AppendToFile(json);

               if (json.next_url != null)
               {
                  // The key is added to next_url before recursing; each page is awaited in turn
                  // and adds one level of recursion.
                  string nextRequest = json.next_url + "&apikey=" + ApiKey;
                  await Download(nextRequest);
               }
               else
               {
                  SSHistoryClass history = new SSHistoryClass();
                  history.Feed = Vendor.ToString();
                  history.Symbol = Symbol;
                  history.Interval = Interval;
                  history.Filename = Filename;

                  // Only the last page queues the entry, so the consumer is told about the file
                  // after every page has been appended.
                  MainForm.QueueFeed.Enqueue(history.ToString());
               }
            }
            else
            {
               string msg = String.Format("An error occured while downloading from {0}. The response.IsSuccessStatusCode was not true", Vendor);
               msg += String.Format("response.StatusCode = {0}\n", response.StatusCode);
               msg += "response.ReasonPhrase = " + response.ReasonPhrase + "\n";
               msg += String.Format("{0}.ExecuteAsync Error: response.IsSuccessCode = {1}\n", Vendor, response.IsSuccessStatusCode);

               MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Status: " + msg, "");
            }
         }
         catch (TaskCanceledException timeoutEx)
         {
            MainForm.Log.Error(MethodBase.GetCurrentMethod(), String.Format("{0}", timeoutEx),"");
         }
         catch (Exception ex)
         {
            MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
         }
      }
   }
}
