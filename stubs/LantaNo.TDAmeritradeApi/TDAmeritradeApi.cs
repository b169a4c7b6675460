// Loopback stand-in for the TD Ameritrade market-data REST API that LantaNo's SSTDAmeritradeClass
// calls (IniFiles\TDAmeritrade.ini ApiUrl=http://127.0.0.1:PORT/v1 points LantaNo at it), written
// from its requests:
//   GET /v1/marketdata/quotes?apikey=..&symbol=A,B   -> {"A":{quote},...}: each symbol trades once
//       per request, the price walking from 50, and the quote is built from its trades so far;
//   GET /v1/marketdata/SYM/pricehistory?apikey=..&frequencyType=..&frequency=..&endDate=..
//       (or &startDate=..)                          -> {"candles":[...],"symbol":..,"empty":false}:
//       ten candles of the asked frequency ending at endDate.
// A request without apikey gets 401. Run alone: mono LantaNo.TDAmeritradeApi.exe [port].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using WebSocketSharp.Server;

namespace LantaNo.StandIns
{
    public class TDAmeritradeApi : IDisposable
    {
        readonly HttpServer _server;
        readonly Dictionary<string, JObject> _quotes = new Dictionary<string, JObject>();

        public TDAmeritradeApi(int APort)
        {
            _server = new HttpServer(IPAddress.Loopback, APort);
            _server.OnGet += OnGet;
            _server.Start();
        }

        public string ApiUrl { get { return "http://127.0.0.1:" + _server.Port + "/v1"; } }

        // The candles of the last pricehistory answer.
        public JArray LastCandles { get; private set; }

        void OnGet(object sender, HttpRequestEventArgs e)
        {
            var query = e.Request.QueryString;
            string[] path = e.Request.Url.AbsolutePath.Trim('/').Split('/');
            JToken answer;
            int status = 200;
            if (string.IsNullOrEmpty(query["apikey"]))
            {
                status = 401;
                answer = new JObject { ["error"] = "apikey missing" };
            }
            else if (path.Length == 3 && path[2] == "quotes")
                answer = Quotes((query["symbol"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            else if (path.Length == 4 && path[3] == "pricehistory")
                answer = History(path[2], query["frequencyType"], query["frequency"], query["endDate"]);
            else
            {
                status = 404;
                answer = new JObject { ["error"] = "not found" };
            }
            byte[] body = Encoding.UTF8.GetBytes(answer.ToString());
            e.Response.StatusCode = status;
            e.Response.ContentType = "application/json";
            e.Response.ContentLength64 = body.Length;
            e.Response.OutputStream.Write(body, 0, body.Length);
            e.Response.Close();
        }

        JObject Quotes(string[] ASymbols)
        {
            var result = new JObject();
            lock (_quotes)
                foreach (string symbol in ASymbols)
                {
                    JObject q;
                    if (!_quotes.TryGetValue(symbol, out q))
                        _quotes[symbol] = q = new JObject { ["assetType"] = "EQUITY", ["symbol"] = symbol, ["description"] = symbol, ["lastPrice"] = 50.0, ["openPrice"] = 50.0, ["highPrice"] = 50.0, ["lowPrice"] = 50.0, ["closePrice"] = 50.0, ["totalVolume"] = 0L, ["delayed"] = false };
                    double last = Math.Round((double)q["lastPrice"] + ((long)q["totalVolume"] / 100 % 5 - 2) / 100.0, 2);
                    long size = 100;
                    q["lastPrice"] = last;
                    q["lastSize"] = size;
                    q["highPrice"] = Math.Max((double)q["highPrice"], last);
                    q["lowPrice"] = Math.Min((double)q["lowPrice"], last);
                    q["totalVolume"] = (long)q["totalVolume"] + size;
                    q["bidPrice"] = last - 0.01;
                    q["askPrice"] = last + 0.01;
                    q["bidSize"] = 1;
                    q["askSize"] = 1;
                    q["netChange"] = Math.Round(last - (double)q["closePrice"], 2);
                    q["tradeTimeInLong"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    result[symbol] = q.DeepClone();
                }
            return result;
        }

        JObject History(string ASymbol, string AFrequencyType, string AFrequency, string AEndDate)
        {
            long end;
            var last = long.TryParse(AEndDate, out end) ? DateTimeOffset.FromUnixTimeMilliseconds(end) : DateTimeOffset.UtcNow;
            int frequency;
            if (!int.TryParse(AFrequency, out frequency) || frequency < 1) frequency = 1;
            var candles = new JArray();
            double price = 50.0;
            for (int i = 9; i >= 0; i--)
            {
                DateTimeOffset time;
                switch (AFrequencyType)
                {
                    case "minute": time = last.AddMinutes(-i * frequency); break;
                    case "weekly": time = last.AddDays(-7 * i); break;
                    case "monthly": time = last.AddMonths(-i); break;
                    default: time = last.AddDays(-i); break;
                }
                double close = Math.Round(price + ((i * 7 + ASymbol.Length) % 5 - 2) / 4.0, 2);
                candles.Add(new JObject { ["open"] = price, ["high"] = Math.Max(price, close) + 0.25, ["low"] = Math.Min(price, close) - 0.25, ["close"] = close, ["volume"] = 1000L * (10 - i), ["datetime"] = time.ToUnixTimeMilliseconds() });
                price = close;
            }
            LastCandles = candles;
            return new JObject { ["candles"] = candles, ["symbol"] = ASymbol, ["empty"] = false };
        }

        public void Dispose() { _server.Stop(); }

        static void Main(string[] args)
        {
            var api = new TDAmeritradeApi(args.Length > 0 ? int.Parse(args[0]) : 8086);
            Console.WriteLine("TD Ameritrade API stand-in at {0}", api.ApiUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
