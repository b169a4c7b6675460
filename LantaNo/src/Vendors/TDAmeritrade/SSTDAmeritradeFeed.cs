/*
 * Keeps a list of trimmed ticker symbols with no exact duplicates and, when GetQuotes is called,
 * requests quotes for all of them in one HTTP GET. It then pushes one string per top-level JSON
 * property onto the queue taken from MainForm.QueueFeed at construction. Both Subscribe overloads
 * go through AddSymbol, and Unsubscribe removes a symbol. GetQuotes does nothing until SetAPIKey
 * has stored a non-empty key and at least one symbol is present, and it traces any exception
 * instead of throwing. The form carries only a default designer layout.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net.Http;
using System.Text;
using System.Windows.Forms;

namespace LantaNo.Vendors.TDAmeritrade
{
    public class SSTDAmeritradeFeed : Form
    {
        private string _apiKey = string.Empty;
        private GarvaNor.SSQueue _queueFeed = null;
        private HttpClient _client = new HttpClient();
        private List<string> _symbols = new List<string>();
        private IContainer components = null;

        public SSTDAmeritradeFeed()
        {
            InitializeComponent();
            _queueFeed = MainForm.QueueFeed;
            // Minus one millisecond is HttpClient's infinite timeout, so a stalled request waits
            // indefinitely instead of failing after the default 100 seconds.
            _client.Timeout = TimeSpan.FromMilliseconds(-1);
        }

        private void AddSymbol( string ASymbol )
        {
            string lSymbol = ASymbol.Trim();
            // The default string comparison is case-sensitive, so " MSFT " and "MSFT" collapse
            // into one entry after Trim, while "msft" is kept as a second entry.
            int lIdx = _symbols.IndexOf( lSymbol );
            if ( lIdx < 0)
            {
                _symbols.Add(lSymbol);
            }
        }

        private void AddSymbols( string[] ASymbols )
        {
            foreach (string lSymbol in ASymbols)
            {
                AddSymbol(lSymbol);
            }
        }

        public void Unsubscribe( string ASymbol )
        {
            string lSymbol = ASymbol.Trim();

            int lIdx = _symbols.IndexOf(lSymbol);
            if (lIdx >= 0)
            {
                // AddSymbol prevents duplicates, so removing the first match removes the only one.
                _symbols.Remove(lSymbol);
            }
        }

        public void Subscribe( string[] ASymbols)
        {
            AddSymbols(ASymbols);
        }

        public void Subscribe( string ASymbol )
        {
            // Wrapping the symbol in an array sends it through the same trim and de-duplicate path
            // as the array overload.
            string[] lSymbols = { ASymbol };
            Subscribe(lSymbols);
        }

        public void SetAPIKey( string AApiKey )
        {
            _apiKey = AApiKey;
        }

        private void ParseData( string ARecord, ref SSDataClass AData )
        {
        }

        public async void GetQuotes()
        {
            try
            {
                // A null key makes Length throw, and the catch below traces it.
                if (_apiKey.Length > 0)
                {
                    if (_symbols.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        string lCall = "https://api.tdameritrade.com/v1/marketdata/quotes";

                        foreach (string lSymbol in _symbols)
                        {
                            // Each symbol is followed by a comma, so ["AAPL","MSFT"] gives
                            // "AAPL,MSFT,".
                            sb.Append(lSymbol).Append(",");
                        }

                        lCall += "?apikey=" + _apiKey;
                        // EscapeDataString encodes the commas, turning "AAPL,MSFT," into
                        // "AAPL%2CMSFT%2C". The key is appended unescaped.
                        lCall += "&symbol=" + Uri.EscapeDataString(sb.ToString());

                        string symbols = sb.ToString();
                        HttpResponseMessage httpResponse = await _client.GetAsync(lCall);
                        string content = await httpResponse.Content.ReadAsStringAsync();

                        dynamic data = JsonConvert.DeserializeObject(content);
                        // A top-level JSON array makes this cast throw. A null or empty body gives
                        // null, and the loop below then throws; both cases end in the catch.
                        JObject items = (JObject)data; 

                        // Enumerating a JObject yields one key/value pair per top-level property,
                        // in document order, and its ToString has the form "[key, value]".
                        foreach (var item in items)
                        {
                            string lItem = item.ToString();
                            SSDataClass lPacket = new SSDataClass();
                            ParseData( item.ToString(), ref lPacket );
                            _queueFeed.Enqueue( lPacket.ToString() );
                        }

                        string dataType = data.GetType().ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Name = "SSTDAmeritradeFeed";
            this.Text = "SSTDAmeritradeFeed";
            this.ResumeLayout(false);
        }

    }

}
