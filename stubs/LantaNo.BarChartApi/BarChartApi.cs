// Loopback stand-in for the BarChart history server whose URL comes in LantaNo's HISTORY command
// (url=http://127.0.0.1:PORT/history; SSBarChartHistoryClass, reached for '/' symbols), written
// from its request: GET url?apikey=..&symbol=..&startDate=..&type=minutes|daily|weekly|monthly|
// quarterly|yearly[&interval=N] answers {"status":{"code":200,..},"results":[ten bars ending today]};
// without apikey or symbol the status is an error and results is null.
// Run alone: mono LantaNo.BarChartApi.exe [port].
using System;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using WebSocketSharp.Server;

namespace LantaNo.StandIns
{
    public class BarChartApi : IDisposable
    {
        readonly HttpServer _server;

        public BarChartApi(int APort)
        {
            _server = new HttpServer(IPAddress.Loopback, APort);
            _server.OnGet += OnGet;
            _server.Start();
        }

        public string Url { get { return "http://127.0.0.1:" + _server.Port + "/history"; } }

        void OnGet(object sender, HttpRequestEventArgs e)
        {
            var query = e.Request.QueryString;
            string symbol = query["symbol"];
            JObject answer;
            if (string.IsNullOrEmpty(query["apikey"]) || string.IsNullOrEmpty(symbol))
                answer = new JObject { ["status"] = new JObject { ["code"] = 400, ["message"] = "apikey and symbol are required" }, ["results"] = null };
            else
                answer = new JObject { ["status"] = new JObject { ["code"] = 200, ["message"] = "Success." }, ["results"] = Bars(symbol, query["type"], query["interval"]) };
            byte[] body = Encoding.UTF8.GetBytes(answer.ToString());
            e.Response.ContentType = "application/json";
            e.Response.ContentLength64 = body.Length;
            e.Response.OutputStream.Write(body, 0, body.Length);
            e.Response.Close();
        }

        static JArray Bars(string ASymbol, string AType, string AInterval)
        {
            int minutes;
            if (!int.TryParse(AInterval, out minutes) || minutes < 1) minutes = 1;
            var today = DateTime.UtcNow.Date.AddHours(14);
            var bars = new JArray();
            double price = 100.0;
            for (int i = 9; i >= 0; i--)
            {
                DateTime time;
                switch (AType)
                {
                    case "minutes": time = today.AddMinutes(-i * minutes); break;
                    case "weekly": time = today.AddDays(-7 * i); break;
                    case "monthly": time = today.AddMonths(-i); break;
                    case "quarterly": time = today.AddMonths(-3 * i); break;
                    case "yearly": time = today.AddYears(-i); break;
                    default: time = today.AddDays(-i); break;
                }
                double close = Math.Round(price + ((i * 3 + ASymbol.Length) % 5 - 2) / 4.0, 2);
                bars.Add(new JObject { ["symbol"] = ASymbol, ["timestamp"] = time, ["tradingDay"] = time.ToString("yyyy-MM-dd"), ["open"] = price, ["high"] = Math.Max(price, close) + 0.25, ["low"] = Math.Min(price, close) - 0.25, ["close"] = close, ["volume"] = 500 * (10 - i), ["openInterest"] = 0 });
                price = close;
            }
            return bars;
        }

        public void Dispose() { _server.Stop(); }

        static void Main(string[] args)
        {
            var api = new BarChartApi(args.Length > 0 ? int.Parse(args[0]) : 8088);
            Console.WriteLine("BarChart history stand-in at {0}", api.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
