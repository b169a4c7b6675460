/*
 * Downloads history for one symbol from a URL taken from a key/value argument list and writes it
 * under the working directory's Schwab\History folder. The constructor reads the symbol, interval
 * and request values. Process fetches the request URL and, on a success status, stores the body in
 * Content and calls SaveToFile. SaveToFile builds the file name from the cleaned symbol and the
 * interval, refuses any path that resolves outside the folder, replaces the file and queues a
 * history record on MainForm.QueueFeed. Failures are logged rather than thrown.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using GarvaNor;

namespace LantaNo.Vendors.Schwab
{
    public class SSFutureHistoryClass
    {
        private string Symbol { get; set; } = string.Empty;
        private string Content { get; set; } = string.Empty;
        private string Interval { get; set; } = string.Empty;
        private string RequestUrl { get; set; } = string.Empty;

        /// <summary>
        /// Values are looked up by key in the argument list; Process and SaveToFile read only these
        /// three fields and Content.
        /// </summary>
        public SSFutureHistoryClass(string[] AList)
        {
            Symbol = SSLibrary.GetValue("symbol", AList);
            Interval = SSLibrary.GetValue("interval", AList);
            RequestUrl = SSLibrary.GetValue("request", AList);
        }
        /// <summary>
        /// Because this is async void, callers cannot await it or observe its exceptions; the catch
        /// below is the only place an error is seen.
        /// </summary>
        public async void Process()
        {
            try
            {
                // A request value that is not an absolute URI makes the Uri constructor throw, so
                // the catch logs it and no file is written.
                var uri = new Uri(RequestUrl);
                // GetAsync is waited on with .Result, so this thread blocks until the response
                // headers arrive; a network failure arrives wrapped in an AggregateException and
                // is logged by the catch.
                using (HttpClient client = new HttpClient())
                using (var response = client.GetAsync(uri).Result)
                if (response.IsSuccessStatusCode)
                {
                    // The body is kept in Content because SaveToFile takes no arguments and writes
                    // that field as it stands.
                    Content = await response.Content.ReadAsStringAsync();
                    SaveToFile();
                }
                else
                {
                    MainForm.Log.Error(MethodBase.GetCurrentMethod(), $"Download Failed. Response: {response}");
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Trims the symbol and turns each '*' into '_', so " ES*1 " becomes "ES_1" for use in a
        /// file name.
        /// </summary>
        private string CleanSymbol()
        {
            string result = Symbol.Trim();
            try
            {
                result = result.Replace("*", "_");
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
            return result;
        }

        /// <summary>
        /// Resolves both paths to absolute form and checks, ignoring case, that the file path
        /// starts with the folder plus a trailing separator. The added separator stops a sibling
        /// such as History2 from passing as History, and a symbol holding ..\ resolves outside and
        /// fails.
        /// </summary>
        private static bool IsInsideFolder(string AFolder, string APath)
        {
            string root = Path.GetFullPath(AFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(APath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        private void SaveToFile()
        {
            try
            {
                string symbol = CleanSymbol();
                // Fully qualified because LantaNo.Vendors.Schwab declares its own SSHistoryClass,
                // which an unqualified name would pick.
                LantaNo.SSHistoryClass history = new LantaNo.SSHistoryClass();
                string folder = SSLibrary.GetWorkingDirectory() + $@"\{SSEnums.Vendors.Schwab}\History";
                // For symbol ES*1 and interval D this gives the working directory plus
                // \Schwab\History\ES_1.D.
                string path = folder + "\\" + symbol + "." + Interval;
                if (!IsInsideFolder(folder, path))
                {
                    MainForm.Log.Error(MethodBase.GetCurrentMethod(), $"Invalid history file name: {symbol}.{Interval}");
                    return;
                }
                // The record carries the raw Symbol, while Filename points at the cleaned name.
                history.Symbol = Symbol;
                history.Filename = path;
                history.Feed = SSEnums.Vendors.Schwab.ToString();
                MainForm.InitRegionSettings();
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                // Any earlier file for this symbol and interval is deleted first, so each download
                // replaces it.
                if( File.Exists(path))
                {
                    File.Delete(path);
                }
                File.WriteAllText(path, Content);
                // Queued only after the write succeeds; an exception above skips this and is
                // logged.
                MainForm.QueueFeed.Enqueue(history.ToString());
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }
    }
}
