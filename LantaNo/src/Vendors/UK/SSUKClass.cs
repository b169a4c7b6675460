/*
 * Fetches daily price history for a symbol by downloading a web page, turns its HTML table into
 * pipe-delimited rows, saves them to a file in the working directory's UK\History folder and
 * announces that file on the feed queue. RequestHistory drives the whole path: it clears the
 * shared _builder and deletes the old file, then downloads the page. ProcessHistory and
 * ProcessRecord append rows to _builder, after which SaveToFile writes the rows and SendToSoftware
 * enqueues a history message. Because every call reuses _builder, one RequestHistory must finish
 * before the next starts on the same instance. Most other interface members have empty bodies.
 */
using System;
using System.Collections.Concurrent;

using System.Text;
using System.Globalization;
using System.Web;
using System.Net;
using System.Net.Http;
using System.IO;
using System.IO.Compression;

using GarvaNor;


namespace LantaNo.Vendors.UK
{
    // *************************************************************************
    // *************************************************************************
    public class SSUKClass : IVendorInterface, IDisposable
    {
        #region Private

        /// <summary>
        /// Both queues are taken from MainForm's shared queues in the constructor; history and
        /// error messages from this class go to _queueFeed.
        /// </summary>
        private SSQueue _queueFeed;
        private SSQueue _queueSoftware;

        private bool _disposed { get; set; } = false;
        private bool _disposing { get; set; } = false;

        #endregion
        #region Public

        public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.UK;

        #endregion
        #region VendorBase

        /// <summary>
        /// Created in the constructor and set to Ready there; Status reports it, and nothing else
        /// in this class changes it.
        /// </summary>
        SSStateClass _state = null;


        // *********************************************************************
        // *********************************************************************
        StringBuilder _builder = new StringBuilder();

        /// <summary>
        /// The state goes to Ready at once, since Connect and Login do nothing for this source.
        /// </summary>
        public SSUKClass()
        {
            _queueFeed = MainForm.QueueFeed;
            _queueSoftware = MainForm.QueueSoftware;

            _state = new SSStateClass(SSEnums.Vendors.UK, _queueFeed);
            _state.Set(SSEnums.ConnectionState.Ready);
        }


        public void Connect(string[] AList)
        {

        }


        public void Disconnect()
        {

        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        // **********************************************
        // **********************************************
        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag makes repeated Dispose or Free calls do nothing; the class owns
            // no objects to release.
            if (!_disposed)
            {
                if (disposing)
                {   // dispose any instantiated objects here
                }

                _disposed = true;
            }
        }


        // **********************************************
        // **********************************************
        public void Free()
        {     // Manual dispose, call directly
            Dispose();
        }


        public void GetQuotes()
        {

        }


        public void LogIt(string ASender, string AMessage)
        {

        }


        public void Login(string[] AList)
        {

        }


        //  https://www.advfn.com/stock-market/london/lse.tm-bancroft/historical/more-historical-data?current=1&Date1=04/02/19&Date2=06/02/19
        public void RequestHistory(string[] AList)
        {
            // Any exception reaching this catch, from the name check, the download or the file
            // write, is logged and also reported as an Error message on the feed queue. Failures
            // inside ProcessRecord and GetField are caught there and never reach it.
            try
            {
                // _builder is shared with ProcessRecord and SaveToFile, so clearing it first keeps
                // rows from an earlier request out of this file.
                _builder.Clear();

                string symbol = SSLibrary.GetValue("symbol", AList);
                string startTime = SSLibrary.GetValue("start_time", AList);
                string stopTime = SSLibrary.GetValue("stop_time", AList);
                string interval = SSLibrary.GetValue("interval", AList);

                // start_time and stop_time are Unix seconds, turned into UTC dates in MM/dd/yy
                // form for the query string. For example, 1549238400 gives 02/04/19 and 0 gives
                // 01/01/70; the time of day is dropped.
                string date1 = DateTimeOffset.FromUnixTimeSeconds(SSLibrary.StrToInt( startTime, 0)).UtcDateTime.ToString("MM/dd/yy", CultureInfo.InvariantCulture);
                string date2 = DateTimeOffset.FromUnixTimeSeconds(SSLibrary.StrToInt(stopTime, 0)).UtcDateTime.ToString("MM/dd/yy", CultureInfo.InvariantCulture);

                // interval only names the output file and is not sent in the URL; symbol 'ABC'
                // with interval 'D' gives 'ABC.D'.
                string fname = symbol + "." + interval;

                // Deleting first means a failed download leaves no old file behind, and the
                // file-name check inside DeleteFile runs before any network request.
                DeleteFile(fname);

                WebClient web = new WebClient();
                string url = "https://www.advfn.com/stock-market/london/" + symbol + "/historical/more-historical-data?current=1&Date1=" + date1 + "&Date2=" + date2;
                string data = web.DownloadString(url);

                ProcessHistory(data);
                SaveToFile(fname);
                SendToSoftware(symbol, interval);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);

                var msg = new SSMessageClass();
                msg.Feed = SSEnums.Vendors.UK.ToString();
                msg.Type = SSEnums.DataPacketType.Error.ToString();
                msg.Caller = "SSUKClass.RequestHistory";
                msg.Header = "No Data";
                msg.Message = ex.Message;
                _queueFeed.Enqueue(msg.ToString(SSEnums.ToStringType.Pipe));
            }
        }


        //  https://www.advfn.com/stock-market/london/lse.tm-bancroft/historical
        private string GetField(string ALine)
        {
            // Returns the text between the first '>' and the next '<'; '<td
            // class="Numeric">113,692</td>' gives '113,692'. With no '>' the search starts at
            // position 0. With no '<' after it, the second Substring throws, the exception is
            // logged and the text after '>' is returned.
            string result = ALine;

            try
            {
                result = result.Substring(ALine.IndexOf('>') + 1);
                result = result.Substring(0, result.IndexOf('<'));
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }

            return result;
        }


        // Oct 5, 2018  >  2018-10-5 00:00:00
        private string GetDate(string ADate)
        {
            // Expects exactly three space-separated parts (month abbreviation, day, year) and
            // returns year-month-day with midnight appended; any other shape returns an empty
            // string. The month match ignores case, an unknown month leaves that part empty and
            // the day is copied without padding, so 'Oct 5 2018' gives '2018-10-5 00:00:00'.
            string result = string.Empty;
            string[] list = ADate.Split(' ');

            if (list.Length == 3)
            {
                string month = string.Empty;
                string day = list[1].Trim();
                string year = list[2].Trim();

                switch (list[0].Trim().ToUpper())
                {
                    case "JAN": month = "01"; break;
                    case "FEB": month = "02"; break;
                    case "MAR": month = "03"; break;
                    case "APR": month = "04"; break;
                    case "MAY": month = "05"; break;
                    case "JUN": month = "06"; break;
                    case "JUL": month = "07"; break;
                    case "AUG": month = "08"; break;
                    case "SEP": month = "09"; break;
                    case "OCT": month = "10"; break;
                    case "NOV": month = "11"; break;
                    case "DEC": month = "12"; break;
                }

                result = year + "-" + month + "-" + day + " 00:00:00";
            }

            return result;
        }


        private string GetValue(string AValue)
        {
            // Drops commas and trims each piece, so '88,404,059' gives '88404059' and '1.24' is
            // unchanged.
            string result = string.Empty;
            string[] list = AValue.Split(',');

            foreach (string item in list)
            {
                result = result + item.Trim();
            }

            return result;
        }


        //  >115.30<                
        //  >115.60<          high
        //  >114.50<          low
        //  >115.60<          open
        //  >-1.00</font>     change
        //  >113,692<         volume
        //  >Oct 5, 2018<     date
        private void ProcessRecord(string[] AList, int AIndex)
        {
            // AIndex points at the volume cell, and the other fields sit at fixed distances above
            // it: close 1, open 2, low 3, high 6, date 7. An AIndex below 7 makes an array read
            // throw before anything is appended, so the error is logged and no row is written.
            try
            {
                // ********* process last close *********
                string volume = GetField(AList[AIndex]); 
                string lastclose = GetField(AList[AIndex - 1]); 
                string open = GetField(AList[AIndex - 2]); 
                string low = GetField(AList[AIndex - 3]); 
                string high = GetField(AList[AIndex - 6]);
                string tdate = GetField(AList[AIndex - 7]);
                volume = GetValue(volume);
                lastclose = GetValue(lastclose);
                open = GetValue(open);
                low = GetValue(low);
                high = GetValue(high);
                tdate = GetDate(tdate);

                // Only rows whose volume has no '.' are written. Each row is
                // low|open|close|high|volume|date|date| followed by CRLF, with the date written
                // twice.
                if (volume.IndexOf(".") < 0)
                {
                    _builder.Append(low).Append("|");
                    _builder.Append(open).Append("|");
                    _builder.Append(lastclose).Append("|");
                    _builder.Append(high).Append("|");
                    _builder.Append(volume).Append("|");
                    _builder.Append(tdate).Append("|");
                    _builder.Append(tdate).Append("|");
                    _builder.Append("\r\n");
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        //  >Dec 17, 2018
        //  >1.24</font>
        //  >1.23</font>
        //  >1.24</font>
        //  >1.25</font>
        //  >-0.01</font>
        //  >88,404,059</
        private void ProcessHistory(string AData)
        {
            string[] list = AData.Split('\n');

            for (int i = list.Length - 1; i >= 0; i--)
            {
                int pos = list[i].IndexOf("<td class=\"Numeric\">");

                if (pos >= 0)
                {
                    ProcessRecord(list, i);
                    i = i - 8;
                }
            }
        }


        private string GetHistoryPath(string ADir, string AFilename)
        {
            // Resolves both paths and throws ArgumentException unless the file lands strictly
            // inside ADir, so '..\x' or an empty name is refused. ADir ends in a separator, which
            // stops a sibling folder with the same name prefix from passing the StartsWith test.
            string baseDir = Path.GetFullPath(ADir);
            string fullname = Path.GetFullPath(ADir + AFilename);

            if (fullname.Length <= baseDir.Length || !fullname.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid history file name: " + AFilename);
            }

            return fullname;
        }


        private void DeleteFile(string AFilename)
        {
            // The name is checked before the folder is created, so a refused name throws without
            // touching the disk.
            string dir = SSLibrary.GetWorkingDirectory() + @"\UK\History\"; ;
            string fname = AFilename;
            string fullname = GetHistoryPath(dir, fname);

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            if (File.Exists(fullname))
            {
                File.Delete(fullname);
            }
        }


        private void SaveToFile(string AFilename)
        {
            string dir = SSLibrary.GetWorkingDirectory() + @"\UK\History\"; ;
            string fname = AFilename;
            string fullname = GetHistoryPath(dir, fname);


            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // Overwrites the file with every row collected in _builder; an empty builder writes an
            // empty file.
            File.WriteAllText(fullname, _builder.ToString());
        }


        private void SendToSoftware(string ASymbol, string AInterval)
        {
            // Builds the same folder and symbol.interval name that SaveToFile wrote, so the
            // enqueued SSHistoryClass message points at the file just saved.
            string dir = SSLibrary.GetWorkingDirectory() + @"\UK\History\";
            string fname =  ASymbol + "." + AInterval;
            string fullname = dir + fname;

            var data = new SSHistoryClass();
            data.Feed = SSEnums.Vendors.UK.ToString();
            data.Symbol = ASymbol;
            data.Interval = AInterval;
            data.Filename = fullname;

            _queueFeed.Enqueue(data.ToString());
        }


        public void Save(string[] AList)
        {
        }


        /// <summary>
        /// Reports the state set in the constructor.
        /// </summary>
        public string Status()
        {       // Get connection status
            return _state.State.ToString();
        }


        public void Subscribe(string ASymbol)
        {

        }


        // ******************************
        // ******************************
        public void TimerUpdate()
        {
        }


        public void Unsubscribe(string ASymbol)
        {

        }
        #endregion
    }
}
