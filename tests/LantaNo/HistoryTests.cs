using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using BRIRETO.Tests.ApiLogin;
using LantaNo.StandIns;
using Xunit;

namespace BRIRETO.Tests.LantaNo
{
    public class HistoryTests
    {
        [Fact]
        public void PolygonHistoryWritesTheBarsOfTheRelaysTrades()
        {
            using (var relay = new PolygonRelay(LantaNoRun.FreeTcpPort()))
            using (var run = new LantaNoRun("Polygon.ini", "AuthUrl=http://127.0.0.1:" + relay.Port + "/authorize.php\nHistoryUrl=http://127.0.0.1:" + relay.Port + "/v2/aggs/ticker\n"))
            {
                run.Connect("Polygon", "enabled=true", "username=tester", "software=Tests");
                Assert.NotNull(run.Receive(p => p.StartsWith("Feed=Polygon|Type=State|") && p.Contains("|Message=Connected|")));
                relay.Trade("KO", 61.25, 300);
                relay.Trade("KO", 61.75, 200);
                relay.Trade("KO", 61.5, 100);
                relay.Trade("PEP", 170.5, 400);

                foreach (string symbol in new[] { "KO", "PEP" })
                    run.Send("type=history", "feed=Polygon", "symbol=" + symbol, "interval=1");
                foreach (string symbol in new[] { "KO", "PEP" })
                {
                    string notice = "Type=History|Feed=Polygon|Symbol=" + symbol + "|Filename=" + Path.Combine(run.Dir, "Downloads", "Polygon", symbol + ".1") + "|";
                    Assert.True(run.Received.Contains(notice) || run.Receive(p => p == notice) != null);   // the two come in either order
                }

                // O|H|L|C|V of each minute's bar; the trades may fall into two minutes
                double[][] bars = File.ReadAllLines(Path.Combine(run.Dir, "Downloads", "Polygon", "KO.1"))
                    .Select(l => l.Split('|').Take(5).Select(f => double.Parse(f, CultureInfo.InvariantCulture)).ToArray()).ToArray();
                Assert.Equal(new[] { 61.25, 61.75, 61.25, 61.5, 600 }, new[] { bars.First()[0], bars.Max(b => b[1]), bars.Min(b => b[2]), bars.Last()[3], bars.Sum(b => b[4]) });
                Assert.StartsWith("170.5|170.5|170.5|170.5|400|", File.ReadAllText(Path.Combine(run.Dir, "Downloads", "Polygon", "PEP.1")));
            }
        }

        [Fact]
        public void PolygonHistoryAsksForTheRangeOfItsInterval()
        {
            int port = LantaNoRun.FreeTcpPort();
            var server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            try
            {
                using (var relay = new PolygonRelay(LantaNoRun.FreeTcpPort()))
                using (var run = new LantaNoRun("Polygon.ini", "AuthUrl=http://127.0.0.1:" + relay.Port + "/authorize.php\nHistoryUrl=http://127.0.0.1:" + port + "/v2/aggs/ticker\n"))
                {
                    run.Connect("Polygon", "enabled=true", "username=tester", "software=Tests");
                    Assert.NotNull(run.Receive(p => p.StartsWith("Feed=Polygon|Type=State|") && p.Contains("|Message=Connected|")));
                    // a request's range: .../KO/range/{multiplier}/{timespan}/{from}/{to}
                    Func<string, string[]> range = AInterval =>
                    {
                        run.Send("type=history", "feed=Polygon", "symbol=KO", "interval=" + AInterval);
                        var ask = server.GetContextAsync();
                        Assert.True(ask.Wait(15000));
                        string[] path = ask.Result.Request.Url.AbsolutePath.Split('/');
                        ask.Result.Response.Close();
                        return path.Skip(Array.IndexOf(path, "range") + 1).ToArray();
                    };
                    // quarterly bars start as far back as monthly ones
                    Assert.Equal(range("M")[2], range("Q")[2]);
                    // an hourly chart asks for bars of one hour
                    Assert.Equal(new[] { "1", "hour" }, range("60").Take(2).ToArray());
                    // a two-hour chart asks for bars of 120 minutes
                    Assert.Equal(new[] { "120", "minute" }, range("120").Take(2).ToArray());
                }
            }
            finally
            {
                server.Close();
            }
        }

        [Fact]
        public void TradovateHistoryAsksAndWritesTheCommandsSymbolAndInterval()
        {
            using (var api = new TradovateApi(LantaNoRun.FreeTcpPort()))
            using (var run = new LantaNoRun("Tradovate.ini", "AuthUrl=" + api.AuthUrl + "\nWebSocketUrl=" + api.WebSocketUrl + "\n"))
            {
                run.Connect("Tradovate", "username=tester", "password=pw");
                Assert.NotNull(run.Receive(p => p.StartsWith("Feed=Tradovate|Type=State|") && p.Contains("|Message=Connected|")));
                run.Send("type=history", "feed=Tradovate", "symbol=NQZ6", "interval=5");

                string notice = run.Receive(p => p.StartsWith("Type=History|"));
                Assert.StartsWith("Type=History|Feed=Tradovate|Symbol=NQZ6|", notice);
                Assert.EndsWith(@"\Tradovate\History\NQZ6.5|", notice);
                // the stand-in answers one bar per elementSize minutes of the hour asked for
                Assert.Equal(12, File.ReadAllLines(Path.Combine(run.Dir, "Tradovate", "History", "NQZ6.5")).Length);

                // the daily interval asks for daily bars: one a day
                run.Send("type=history", "feed=Tradovate", "symbol=ESZ6", "interval=D");
                Assert.EndsWith(@"\Tradovate\History\ESZ6.D|", run.Receive(p => p.StartsWith("Type=History|Feed=Tradovate|Symbol=ESZ6|")));
                DateTime[] times = File.ReadAllLines(Path.Combine(run.Dir, "Tradovate", "History", "ESZ6.D")).Select(l => DateTime.Parse(l.Split('|')[5])).ToArray();
                Assert.True(times.Length > 1);
                Assert.All(times.Skip(1).Zip(times, (b, a) => b - a), d => Assert.Equal(TimeSpan.FromDays(1), d));
            }
        }

        [Fact]
        public void TDAmeritradeHistoryNoticeNamesTheSymbolAndEachBarItsTime()
        {
            // LantaNo runs in a zone outside UTC
            string zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "America/New_York");
            try
            {
                using (var api = new TDAmeritradeApi(LantaNoRun.FreeTcpPort()))
                using (var run = new LantaNoRun("TDAmeritrade.ini", "ApiUrl=" + api.ApiUrl + "\n"))
                {
                    run.Connect("Ameritrade", "apiKey=KEY");
                    long asked = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    run.Send("type=history", "feed=Ameritrade", "symbol=KO", "interval=5");

                    Assert.StartsWith("Type=History|Feed=Ameritrade|Symbol=KO|Filename=", run.Receive(p => p.StartsWith("Type=History|")));
                    // the history ends now (the stand-in's last candle is at the request's end)
                    Assert.InRange((long)api.LastCandles.Last["datetime"], asked - 1000, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                    // the last column: the candle's time (epoch milliseconds) as LantaNo's local time
                    var newYork = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
                    var expected = api.LastCandles.Select(c => TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeMilliseconds((long)c["datetime"]), newYork).ToString("yyyy-MM-dd HH:mm:ss"));
                    Assert.Equal(expected, File.ReadAllLines(Path.Combine(run.Dir, "Ameritrade", "History", "KO.5")).Select(l => l.Split('|')[6]));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
            }
        }

        [Fact]
        public void GainDailyHistoryWritesOneBarADay()
        {
            using (var server = new TradingServerFixture())
            using (var run = new LantaNoRun("Gain.ini", "Host=127.0.0.1\nPort=" + server.Server.Port + "\n"))
            {
                run.Connect("Gain", "username=lookup", "password=pw");
                Assert.NotNull(run.Receive(p => p.StartsWith("Feed=Gain|Type=State|") && p.Contains("|Message=Connected|"), 30));
                // the history asks for a contract the client knows: one subscribed
                string symbol = server.Server.Catalog.Contracts[101].Symbol;
                run.Send("type=subscribe", "feed=Gain", "symbol=" + symbol);
                Assert.NotNull(run.Receive(p => p.StartsWith("Feed=Gain|Symbol=" + symbol + "|Type=Feed|"), 30));
                run.Send("type=history", "feed=Gain", "symbol=" + symbol, "interval=D");

                Assert.NotNull(run.Receive(p => p.StartsWith("Type=History|Feed=Gain|Symbol=" + symbol + "|"), 30));
                // the stand-in's week of history in daily bars: one a day (the last column: the bar's close, UTC)
                DateTime[] days = File.ReadAllLines(Path.Combine(run.Dir, "Gain", "History", symbol + ".D")).Select(l => DateTime.Parse(l.Split('|')[6]).Date).ToArray();
                Assert.True(days.Length > 1);
                Assert.All(days.Skip(1).Zip(days, (b, a) => b - a), d => Assert.Equal(TimeSpan.FromDays(1), d));
            }
        }

        [Fact]
        public void GainHistoriesOfOneSymbolAtTwoIntervalsWriteEachItsOwnBars()
        {
            using (var server = new TradingServerFixture())
            using (var run = new LantaNoRun("Gain.ini", "Host=127.0.0.1\nPort=" + server.Server.Port + "\n"))
            {
                run.Connect("Gain", "username=lookup", "password=pw");
                Assert.NotNull(run.Receive(p => p.StartsWith("Feed=Gain|Type=State|") && p.Contains("|Message=Connected|"), 30));
                string symbol = server.Server.Catalog.Contracts[101].Symbol;
                run.Send("type=subscribe", "feed=Gain", "symbol=" + symbol);
                Assert.NotNull(run.Receive(p => p.StartsWith("Feed=Gain|Symbol=" + symbol + "|Type=Feed|"), 30));
                // the two run at once
                run.Send("type=history", "feed=Gain", "symbol=" + symbol, "interval=5");
                run.Send("type=history", "feed=Gain", "symbol=" + symbol, "interval=D");
                foreach (string interval in new[] { "5", "D" })
                    Assert.True(run.Received.Any(p => p.StartsWith("Type=History|Feed=Gain|Symbol=" + symbol + "|") && p.EndsWith("." + interval + "|"))
                        || run.Receive(p => p.StartsWith("Type=History|Feed=Gain|Symbol=" + symbol + "|") && p.EndsWith("." + interval + "|"), 30) != null);

                // each file holds the bars of its own interval (the last column: the bar's close, UTC)
                foreach (string interval in new[] { "5", "D" })
                {
                    DateTime[] times = File.ReadAllLines(Path.Combine(run.Dir, "Gain", "History", symbol + "." + interval)).Select(l => DateTime.Parse(l.Split('|')[6])).ToArray();
                    if (interval == "D") times = times.Select(t => t.Date).ToArray();
                    Assert.True(times.Length > 1);
                    if (interval == "D")
                        Assert.All(times.Skip(1).Zip(times, (b, a) => b - a), d => Assert.Equal(TimeSpan.FromDays(1), d));
                    else   // the last bar closes now
                        Assert.All(times.Skip(1).Zip(times, (b, a) => b - a), d => Assert.InRange(d, TimeSpan.FromTicks(1), TimeSpan.FromMinutes(5)));
                }
            }
        }
    }
}
