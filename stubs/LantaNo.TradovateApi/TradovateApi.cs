// Loopback stand-in for Tradovate's servers as LantaNo's SSTradovateClass uses them
// (IniFiles\Tradovate.ini AuthUrl=http://127.0.0.1:PORT/v1/auth/accesstokenrequest and
// WebSocketUrl=ws://127.0.0.1:PORT/v1/websocket point LantaNo at it), written from its requests:
//   POST /v1/auth/accesstokenrequest {name,password,..} -> {"accessToken":..} (or {"errorText":..}
//       without name or password);
//   WebSocket /v1/websocket, text frames "endpoint\nid\n\nbody": "o" on open; authorize (the token)
//       -> a[{"s":200,"i":id}]; md/subscribeQuote {"symbol":..} -> a[{"s":200,"i":id,"d":{"mode",
//       "subscriptionId"}}], then a[{"e":"md","d":{"quotes":[..]}}] for each trade given to Trade();
//       md/getChart {symbol,chartDescription,timeRange} -> a[{"s":200,"i":id,..}] and a[{"e":"chart",
//       "d":{"charts":[{"id":..,"bars":[..]}]}}] with one bar per elementSize minutes of the range
//       (DailyBar: days, from the range's first midnight; at most 400); "[]" heartbeats are taken
//       silently. Requests before authorize get s=401.
// Run alone (mono LantaNo.TradovateApi.exe [port]) it makes one trade a second per subscribed
// symbol, the price walking from 4000.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace LantaNo.StandIns
{
    public class TradovateApi : IDisposable
    {
        readonly HttpServer _server;
        readonly HashSet<string> _tokens = new HashSet<string>();
        readonly List<TradovateSession> _sessions = new List<TradovateSession>();
        readonly Dictionary<string, double[]> _days = new Dictionary<string, double[]>();   // open, high, low, volume
        int _nextId = 1000;

        public TradovateApi(int APort)
        {
            _server = new HttpServer(IPAddress.Loopback, APort);
            _server.OnPost += OnPost;
            _server.AddWebSocketService<TradovateSession>("/v1/websocket", s => s.Api = this);
            _server.Start();
        }

        public string AuthUrl { get { return "http://127.0.0.1:" + _server.Port + "/v1/auth/accesstokenrequest"; } }
        public string WebSocketUrl { get { return "ws://127.0.0.1:" + _server.Port + "/v1/websocket"; } }

        internal int NextId() { return Interlocked.Increment(ref _nextId); }
        internal bool IsToken(string AToken) { lock (_tokens) return _tokens.Contains(AToken); }
        internal void Add(TradovateSession ASession) { lock (_sessions) _sessions.Add(ASession); }
        internal void Remove(TradovateSession ASession) { lock (_sessions) _sessions.Remove(ASession); }

        public string[] Subscribed()
        {
            lock (_sessions) return _sessions.SelectMany(s => s.Symbols).Distinct().ToArray();
        }

        void OnPost(object sender, HttpRequestEventArgs e)
        {
            JObject request;
            using (var reader = new StreamReader(e.Request.InputStream)) request = JObject.Parse(reader.ReadToEnd());
            JObject answer;
            if (string.IsNullOrEmpty((string)request["name"]) || string.IsNullOrEmpty((string)request["password"]))
                answer = new JObject { ["errorText"] = "Incorrect username or password" };
            else
            {
                string token = Guid.NewGuid().ToString("N");
                lock (_tokens) _tokens.Add(token);
                answer = new JObject { ["accessToken"] = token, ["mdAccessToken"] = token, ["expirationTime"] = DateTime.UtcNow.AddHours(1).ToString("o"), ["userStatus"] = "Active", ["userId"] = "1", ["name"] = request["name"] };
            }
            byte[] body = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            e.Response.ContentType = "application/json";
            e.Response.ContentLength64 = body.Length;
            e.Response.OutputStream.Write(body, 0, body.Length);
            e.Response.Close();
        }

        public void Trade(string ASymbol, double APrice, int ASize)
        {
            double[] d;
            lock (_days)
            {
                if (!_days.TryGetValue(ASymbol, out d)) _days[ASymbol] = d = new[] { APrice, APrice, APrice, 0.0 };
                d[1] = Math.Max(d[1], APrice); d[2] = Math.Min(d[2], APrice); d[3] += ASize;
                d = (double[])d.Clone();
            }
            TradovateSession[] to;
            lock (_sessions) to = _sessions.ToArray();
            foreach (var s in to)
            {
                int id;
                if (!s.SubscriptionId(ASymbol, out id)) continue;
                var entries = new JObject
                {
                    ["Bid"] = new JObject { ["price"] = APrice - 0.25, ["size"] = 5 },
                    ["Offer"] = new JObject { ["price"] = APrice + 0.25, ["size"] = 5 },
                    ["Trade"] = new JObject { ["price"] = APrice, ["size"] = ASize },
                    ["OpeningPrice"] = new JObject { ["price"] = d[0] },
                    ["SettlementPrice"] = new JObject { ["price"] = d[0] },
                    ["TotalTradeVolume"] = new JObject { ["size"] = (int)d[3] },
                    ["OpenInterest"] = new JObject { ["size"] = 0 },
                    ["HighPrice"] = new JObject { ["price"] = d[1] },
                    ["LowPrice"] = new JObject { ["price"] = d[2] }
                };
                var quote = new JObject { ["id"] = id, ["timestamp"] = DateTime.UtcNow.ToString("o"), ["contractId"] = id, ["entries"] = entries };
                s.SendEvent("md", new JObject { ["quotes"] = new JArray(quote) });
            }
        }

        public void Dispose() { _server.Stop(); }

        static void Main(string[] args)
        {
            var api = new TradovateApi(args.Length > 0 ? int.Parse(args[0]) : 8087);
            Console.WriteLine("Tradovate stand-in: AuthUrl={0} WebSocketUrl={1}", api.AuthUrl, api.WebSocketUrl);
            var price = new Dictionary<string, double>();
            var random = new Random(1);
            while (true)
            {
                Thread.Sleep(1000);
                foreach (string symbol in api.Subscribed())
                {
                    double p;
                    price[symbol] = p = (price.TryGetValue(symbol, out p) ? p : 4000.0) + random.Next(-2, 3) * 0.25;
                    api.Trade(symbol, p, random.Next(1, 10));
                }
            }
        }
    }

    public class TradovateSession : WebSocketBehavior
    {
        internal TradovateApi Api { get; set; }
        bool _authorized;
        readonly Dictionary<string, int> _symbols = new Dictionary<string, int>();

        internal string[] Symbols { get { lock (_symbols) return _symbols.Keys.ToArray(); } }
        internal bool SubscriptionId(string ASymbol, out int AId) { lock (_symbols) return _symbols.TryGetValue(ASymbol, out AId); }

        void SendFrame(JObject AMessage)
        {
            if (State == WebSocketState.Open) Send("a[" + AMessage.ToString(Formatting.None) + "]");
        }

        internal void SendEvent(string AEvent, JObject AData) { SendFrame(new JObject { ["e"] = AEvent, ["d"] = AData }); }

        void Reply(int AId, int AStatus, JToken AData = null)
        {
            var reply = new JObject { ["s"] = AStatus, ["i"] = AId };
            if (AData != null) reply["d"] = AData;
            SendFrame(reply);
        }

        protected override void OnOpen() { Api.Add(this); Send("o"); }
        protected override void OnClose(CloseEventArgs e) { Api.Remove(this); }

        protected override void OnMessage(MessageEventArgs e)
        {
            if (e.Data == "[]") return;
            string[] parts = e.Data.Split('\n');
            int id;
            if (parts.Length < 2 || !int.TryParse(parts[1], out id)) return;
            string endpoint = parts[0].ToLowerInvariant(), body = parts.Length > 3 ? parts[3] : "";
            if (endpoint == "authorize")
            {
                _authorized = Api.IsToken(body);
                Reply(id, _authorized ? 200 : 401);
                return;
            }
            if (!_authorized)
            {
                Reply(id, 401, "Access is denied");
                return;
            }
            var request = JObject.Parse(body);
            switch (endpoint)
            {
                case "md/subscribequote":
                    int subscription = Api.NextId();
                    lock (_symbols) _symbols[(string)request["symbol"]] = subscription;
                    Reply(id, 200, new JObject { ["mode"] = "RealTime", ["subscriptionId"] = subscription });
                    break;
                case "md/getchart":
                    int chart = Api.NextId();
                    Reply(id, 200, new JObject { ["historicalId"] = chart, ["realtimeId"] = chart });
                    SendEvent("chart", new JObject { ["charts"] = new JArray(new JObject { ["id"] = chart, ["bars"] = Bars(request) }) });
                    break;
                default:
                    Reply(id, 404, "Unknown endpoint " + endpoint);
                    break;
            }
        }

        static JArray Bars(JObject ARequest)
        {
            int size = Math.Max(1, (int?)ARequest["chartDescription"]?["elementSize"] ?? 1);
            bool daily = (string)ARequest["chartDescription"]?["underlyingType"] == "DailyBar";
            DateTime from = DateTime.Parse((string)ARequest["timeRange"]["asFarAsTimestamp"]);
            DateTime to = DateTime.Parse((string)ARequest["timeRange"]["closestTimestamp"]);
            var bars = new JArray();
            double price = 4000.0;
            for (DateTime t = daily ? from.Date : from; t < to && bars.Count < 400; t = daily ? t.AddDays(size) : t.AddMinutes(size))
            {
                double close = price + (bars.Count % 5 - 2) * 0.25;
                bars.Add(new JObject { ["timestamp"] = t.ToString("yyyy-MM-ddTHH:mm:ssZ"), ["open"] = price, ["high"] = Math.Max(price, close) + 0.25, ["low"] = Math.Min(price, close) - 0.25, ["close"] = close, ["upVolume"] = 10, ["downVolume"] = 5, ["upTicks"] = 4, ["downTicks"] = 2, ["bidVolume"] = 6, ["offerVolume"] = 9 });
                price = close;
            }
            return bars;
        }
    }
}
