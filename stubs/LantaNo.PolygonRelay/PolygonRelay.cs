// Loopback stand-in for the Polygon credential server and the relay ("T2") server that LantaNo's
// SSPolygonClass streams from (IniFiles\Polygon.ini AuthUrl=http://127.0.0.1:PORT/authorize.php points
// LantaNo at it): a POST with a Username answers the relay list, this server alone (401 without one).
// A plain ws:// server written from the requests LantaNo sends: {"Action":n,"params":..} with the SSPolygonCommon actions
// Authorization ("Software=..,Username=.."), Subscribe and Unsubscribe (a symbol). To each
// authorized session it sends, for the symbols it subscribed, a Trade frame and a PriceTick frame
// (the day's open/high/low/last/volume so far) for every trade given to Trade(), and Heartbeat
// frames. Run alone (mono LantaNo.PolygonRelay.exe [port]) it makes one trade a second for each
// subscribed symbol, the price walking from 50.
// It also stands in for Polygon's aggregates (history) server (Polygon.ini HistoryUrl=http://127.0.0.1:PORT/v2/aggs/ticker):
// GET .../{symbol}/range/{multiplier}/{timespan}/{from}/{to} answers the bars of its own trades of those days.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;
using static SSPolygonCommon.SSEnums;
using Action = SSPolygonCommon.SSEnums.Action;

namespace LantaNo.StandIns
{
    public class PolygonRelay : IDisposable
    {
        public const string ServerName = "T2-Loopback";
        readonly HttpServer _server;
        readonly List<RelaySession> _sessions = new List<RelaySession>();
        readonly Dictionary<string, double[]> _days = new Dictionary<string, double[]>();   // open, high, low, last, volume
        readonly Dictionary<string, List<(long tms, double price, long size)>> _trades = new Dictionary<string, List<(long, double, long)>>();

        public PolygonRelay(int APort)
        {
            _server = new HttpServer(IPAddress.Loopback, APort);
            _server.AddWebSocketService<RelaySession>("/", s => s.Relay = this);
            _server.OnPost += (s, e) =>
            {
                string form = new System.IO.StreamReader(e.Request.InputStream).ReadToEnd();
                bool user = form.Split('&').Any(f => f.StartsWith("Username=") && f.Length > 9);
                e.Response.StatusCode = user ? 200 : 401;
                e.Response.WriteContent(System.Text.Encoding.UTF8.GetBytes(user ? new JArray(new JObject { ["ip"] = "127.0.0.1", ["port"] = Port, ["name"] = ServerName }).ToString() : ""));
            };
            _server.OnGet += (s, e) =>
            {
                string[] path = e.Request.Url.AbsolutePath.Split('/');
                int r = Array.IndexOf(path, "range");
                string symbol = r > 0 ? Uri.UnescapeDataString(path[r - 1]) : "";
                JArray bars;
                try { bars = Bars(symbol, int.Parse(path[r + 1]), path[r + 2], DateTime.Parse(path[r + 3]), DateTime.Parse(path[r + 4]).AddDays(1)); }
                catch (Exception ex) when (ex is IndexOutOfRangeException || ex is FormatException || ex is ArgumentException) { e.Response.StatusCode = 400; return; }
                var json = new JObject { ["ticker"] = symbol, ["queryCount"] = bars.Count, ["resultsCount"] = bars.Count, ["adjusted"] = true, ["results"] = bars, ["status"] = "OK", ["request_id"] = Guid.NewGuid().ToString("N"), ["count"] = bars.Count };
                e.Response.ContentType = "application/json";
                e.Response.WriteContent(System.Text.Encoding.UTF8.GetBytes(json.ToString(Formatting.None)));
            };
            _server.Start();
        }

        public int Port { get { return _server.Port; } }

        public string[] Subscribed()
        {
            lock (_sessions) return _sessions.SelectMany(s => s.Symbols).Distinct().ToArray();
        }

        internal void Add(RelaySession ASession) { lock (_sessions) _sessions.Add(ASession); }
        internal void Remove(RelaySession ASession) { lock (_sessions) _sessions.Remove(ASession); }

        public void Trade(string ASymbol, double APrice, long ASize)
        {
            long tms = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            double[] d;
            lock (_days)
            {
                if (!_days.TryGetValue(ASymbol, out d)) _days[ASymbol] = d = new[] { APrice, APrice, APrice, APrice, 0.0 };
                d[1] = Math.Max(d[1], APrice); d[2] = Math.Min(d[2], APrice); d[3] = APrice; d[4] += ASize;
                d = (double[])d.Clone();
                if (!_trades.ContainsKey(ASymbol)) _trades[ASymbol] = new List<(long, double, long)>();
                _trades[ASymbol].Add((tms, APrice, ASize));
            }
            Send(ASymbol, Frame(PacketType.Trade, new { s = ASymbol, t = APrice, ts = ASize, tms }));
            Send(ASymbol, Frame(PacketType.PriceTick, new { s = ASymbol, o = d[0], h = d[1], l = d[2], t = d[3], v = (long)d[4], tms }));
        }

        // Polygon's aggregates of the trades made from AFrom to ATo (local time): one bar per window that holds trades,
        // {o,h,l,c,v,vw,n,t} with t the window's start (epoch ms, UTC).
        public JArray Bars(string ASymbol, int AMultiplier, string ATimespan, DateTime AFrom, DateTime ATo)
        {
            (long tms, double price, long size)[] trades;
            lock (_days) trades = _trades.ContainsKey(ASymbol) ? _trades[ASymbol].ToArray() : new (long, double, long)[0];
            var bars = new JArray();
            foreach (var bar in trades.Where(t => DateTimeOffset.FromUnixTimeMilliseconds(t.tms).LocalDateTime >= AFrom && DateTimeOffset.FromUnixTimeMilliseconds(t.tms).LocalDateTime < ATo)
                .GroupBy(t => WindowStart(t.tms, AMultiplier, ATimespan)))
            {
                long v = bar.Sum(t => t.size);
                bars.Add(new JObject { ["v"] = v, ["vw"] = Math.Round(bar.Sum(t => t.price * t.size) / v, 4), ["o"] = bar.First().price, ["c"] = bar.Last().price,
                    ["h"] = bar.Max(t => t.price), ["l"] = bar.Min(t => t.price), ["t"] = bar.Key, ["n"] = bar.Count() });
            }
            return bars;
        }

        static long WindowStart(long ATms, int AMultiplier, string ATimespan)
        {
            DateTime t = DateTimeOffset.FromUnixTimeMilliseconds(ATms).UtcDateTime;
            long unit = ATimespan == "minute" ? 60000L : ATimespan == "hour" ? 3600000L : ATimespan == "day" ? 86400000L : 0;
            if (unit > 0) return ATms - ATms % (unit * AMultiplier);
            switch (ATimespan)
            {
                case "week": t = t.Date.AddDays(-(int)t.DayOfWeek); break;
                case "month": t = new DateTime(t.Year, t.Month, 1); break;
                case "quarter": t = new DateTime(t.Year, (t.Month - 1) / 3 * 3 + 1, 1); break;
                case "year": t = new DateTime(t.Year, 1, 1); break;
                default: throw new ArgumentException("timespan " + ATimespan);
            }
            return new DateTimeOffset(t, TimeSpan.Zero).ToUnixTimeMilliseconds();
        }

        public void Heartbeat()
        {
            string frame = Frame(PacketType.Heartbeat, new { });
            RelaySession[] all;
            lock (_sessions) all = _sessions.Where(s => s.Authorized).ToArray();
            foreach (var s in all) s.SendFrame(frame);
        }

        internal static string Frame(PacketType AType, object AFields)
        {
            var json = JObject.FromObject(AFields);
            json["p"] = (int)AType;
            json["sn"] = ServerName;
            json["ms"] = "open";
            return json.ToString(Formatting.None);
        }

        void Send(string ASymbol, string AFrame)
        {
            RelaySession[] to;
            lock (_sessions) to = _sessions.Where(s => s.Authorized && s.Symbols.Contains(ASymbol)).ToArray();
            foreach (var s in to) s.SendFrame(AFrame);
        }

        public void Dispose() { _server.Stop(); }

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
            var relay = new PolygonRelay(port);
            Console.WriteLine("Polygon relay stand-in on ws://127.0.0.1:{0} (AuthUrl=http://127.0.0.1:{0}/authorize.php, HistoryUrl=http://127.0.0.1:{0}/v2/aggs/ticker)", relay.Port);
            var price = new Dictionary<string, double>();
            var random = new Random(1);
            for (int tick = 1; ; tick++)
            {
                Thread.Sleep(1000);
                foreach (string symbol in relay.Subscribed())
                {
                    double p;
                    price[symbol] = p = Math.Round((price.TryGetValue(symbol, out p) ? p : 50.0) + random.Next(-5, 6) / 100.0, 2);
                    relay.Trade(symbol, p, 100 * random.Next(1, 10));
                }
                if (tick % 5 == 0) relay.Heartbeat();
            }
        }
    }

    public class RelaySession : WebSocketBehavior
    {
        internal PolygonRelay Relay { get; set; }
        internal bool Authorized { get; private set; }
        readonly HashSet<string> _symbols = new HashSet<string>();

        internal string[] Symbols { get { lock (_symbols) return _symbols.ToArray(); } }

        internal void SendFrame(string AFrame)
        {
            if (State == WebSocketState.Open) Send(AFrame);
        }

        protected override void OnOpen() { Relay.Add(this); }
        protected override void OnClose(CloseEventArgs e) { Relay.Remove(this); }

        protected override void OnMessage(MessageEventArgs e)
        {
            var request = JObject.Parse(e.Data);
            var action = (Action)(int)request["Action"];
            string param = (string)request["params"];
            switch (action)
            {
                case Action.Authorization:
                    Authorized = true;
                    SendFrame(PolygonRelay.Frame(PacketType.Heartbeat, new { }));
                    break;
                case Action.Subscribe:
                    lock (_symbols) _symbols.Add(param);
                    break;
                case Action.Unsubscribe:
                    lock (_symbols) _symbols.Remove(param);
                    break;
            }
        }
    }
}
