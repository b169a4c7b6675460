using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using BRIRETO.Tests.ApiLogin;
using GarvaNor;
using LantaNo.StandIns;
using LantaNo.Vendors.Tradovate.WebSocket;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BRIRETO.Tests.LantaNo
{
    public class LantaNoTests
    {
        static string[] States(LantaNoRun ARun, string AFeed)
        {
            return ARun.Received.Where(p => p.StartsWith("Feed=" + AFeed + "|Type=State|"))
                .Select(p => p.Split('|').First(f => f.StartsWith("Message=")).Substring(8)).ToArray();
        }

        [Fact]
        public void ConnectAndSubscribeStreamQuotesFromTheRelaysTrades()
        {
            using (var relay = new PolygonRelay(LantaNoRun.FreeTcpPort()))
            using (var run = new LantaNoRun("Polygon.ini", "AuthUrl=http://127.0.0.1:" + relay.Port + "/authorize.php\n"))
            {
                run.Connect("Polygon", "enabled=true", "username=tester", "software=Tests");
                Assert.NotNull(run.Receive(p => p.StartsWith("Feed=Polygon|Type=State|") && p.Contains("|Message=Connected|")));
                Assert.Equal(new[] { "NotReady", "Ready", "Connecting", "Connected" }, States(run, "Polygon"));

                run.Send("type=subscribe", "feed=Polygon", "symbol=KO");
                for (int i = 0; i < 100 && !relay.Subscribed().Contains("KO"); i++) Thread.Sleep(100);
                relay.Trade("KO", 61.25, 300);
                relay.Trade("KO", 61.5, 200);

                string trade = run.Receive(p => p.StartsWith("Feed=Polygon|Symbol=KO|Type=Feed|Recap=False|") && p.Contains("|Last=61.5|"));
                Assert.Contains("|LastSize=200|", trade);
                string recap = run.Receive(p => p.StartsWith("Feed=Polygon|Symbol=KO|Type=Feed|Recap=True|") && p.Contains("|Last=61.5|"));
                Assert.Contains("|Low=61.25|", recap);
                Assert.Contains("|Open=61.25|High=61.5|Volume=500|", recap);
            }
        }

        [Fact]
        public void PolygonCredentialRequestSignsInWithTheAccountOfTheSettings()
        {
            int port = LantaNoRun.FreeTcpPort();
            var server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            try
            {
                using (var run = new LantaNoRun("Polygon.ini", "AuthUrl=http://127.0.0.1:" + port + "/authorize.php\nAuthUsername=relayuser\nAuthPassword=relaypw\n"))
                {
                    run.Connect("Polygon", "enabled=true", "username=tester", "software=Tests");
                    var ask = server.GetContextAsync();
                    Assert.True(ask.Wait(15000));
                    Assert.Equal("Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("relayuser:relaypw")), ask.Result.Request.Headers["Authorization"]);
                    ask.Result.Response.Close();
                }
            }
            finally
            {
                server.Close();
            }
        }

        [Fact]
        public void GainLogsInToTheTradingServerAndSendsItsQuotes()
        {
            using (var server = new TradingServerFixture())
            using (var run = new LantaNoRun("Gain.ini", "Host=127.0.0.1\nPort=" + server.Server.Port + "\n"))
            {
                run.Connect("Gain", "username=lookup", "password=pw");
                Assert.NotNull(run.Receive(p => p.StartsWith("Feed=Gain|Type=State|") && p.Contains("|Message=Connected|"), 30));
                Assert.Equal(new[] { "NotReady", "Ready", "Connecting", "Connected" }, States(run, "Gain"));

                string symbol = server.Server.Catalog.Contracts[101].Symbol;
                run.Send("type=subscribe", "feed=Gain", "symbol=" + symbol);
                string quote = run.Receive(p => p.StartsWith("Feed=Gain|Symbol=" + symbol + "|Type=Feed|"), 30);
                Assert.NotNull(quote);
                Func<string, double> field = f => double.Parse(quote.Split('|').First(x => x.StartsWith(f + "=")).Substring(f.Length + 1), CultureInfo.InvariantCulture);
                lock (server.Server.Sync)
                    Assert.Contains(server.Server.Walk(server.Server.Catalog.Contracts[101]).Ticks,
                        t => t.Price == field("Last") && t.BidPrice == field("Bid") && t.AskPrice == field("Ask"));
            }
        }

        [Fact]
        public void HistoryWritesTheFileAndSendsItsNotice()
        {
            using (var api = new TDAmeritradeApi(LantaNoRun.FreeTcpPort()))
            using (var run = new LantaNoRun("TDAmeritrade.ini", "ApiUrl=" + api.ApiUrl + "\n"))
            {
                run.Connect("Ameritrade", "apiKey=KEY");
                run.Send("type=history", "feed=Ameritrade", "symbol=KO", "interval=D");

                string notice = run.Receive(p => p.StartsWith("Type=History|"));
                Assert.StartsWith("Type=History|Feed=Ameritrade|", notice);
                Assert.EndsWith(@"\Ameritrade\History\KO.D|", notice);
                var expected = api.LastCandles.Select(c => string.Join("|", new[] { "open", "high", "low", "close", "volume" }
                    .Select(f => Convert.ToString((object)c[f].ToObject<double>(), CultureInfo.InvariantCulture))));
                var written = File.ReadAllLines(Path.Combine(run.Dir, "Ameritrade", "History", "KO.D"))
                    .Select(l => string.Join("|", l.Split('|').Take(5)));
                Assert.Equal(expected, written);
            }
        }

        [Fact]
        public void ConnectNamingAnUnknownFeedStartsNoVendor()
        {
            using (var run = new LantaNoRun())
            {
                run.Connect("Ameritrade", "apiKey=KEY");
                Assert.NotNull(run.Receive(p => p.Contains("|Type=State|") && p.Contains("|Message=Connected|")));
                run.Received.Clear();

                run.Send("type=connect", "feed=NoSuchFeed", "name=Tests", "port=" + run.ClientPort);
                run.Send("type=disconnect", "feed=Ameritrade");

                Assert.NotNull(run.Receive(p => p.Contains("|Type=State|") && p.Contains("|Message=Disconnecting|")));
                Assert.All(run.Received, p => Assert.StartsWith("Feed=Ameritrade|", p));
            }
        }

        [Fact]
        public void AnotherFeedsStatesReachTheClientBesideIG()
        {
            using (var run = new LantaNoRun())
            {
                run.Connect("IG", "environment=demo", "api_key=KEY", "user_id=tester", "password=pw");
                run.Send("type=connect", "feed=Ameritrade", "name=Tests", "port=" + run.ClientPort, "apiKey=KEY");

                Assert.NotNull(run.Receive(p => p.StartsWith("Feed=Ameritrade|Type=State|") && p.Contains("|Message=Connected|")));
                Assert.Equal(new[] { "NotReady", "Ready", "Connecting", "Connected" }, States(run, "Ameritrade"));
            }
        }

        [Fact]
        public void TradovateTradeOfOneContractSendsItsSize()
        {
            using (var api = new TradovateApi(LantaNoRun.FreeTcpPort()))
            using (var run = new LantaNoRun("Tradovate.ini", "AuthUrl=" + api.AuthUrl + "\nWebSocketUrl=" + api.WebSocketUrl + "\n"))
            {
                run.Connect("Tradovate", "username=tester", "password=pw");
                Assert.NotNull(run.Receive(p => p.StartsWith("Feed=Tradovate|Type=State|") && p.Contains("|Message=Connected|")));
                run.Send("type=subscribe", "feed=Tradovate", "symbol=NQZ6");
                for (int i = 0; i < 100 && !api.Subscribed().Contains("NQZ6"); i++) Thread.Sleep(100);
                Thread.Sleep(500);   // the subscription reply reaches LantaNo before the trade

                api.Trade("NQZ6", 4000.25, 1);
                string quote = run.Receive(p => p.StartsWith("Feed=Tradovate|Symbol=NQZ6|Type=Feed|"));
                Assert.Contains("|Last=4000.25|", quote);
                Assert.Contains("|LastSize=1|", quote);
            }
        }

        [Fact]
        public void TradovateWebSocketWorkerIsAuthorizedByTheAuthorizeReplyUntilClosed()
        {
            Func<Func<bool>, bool> waitFor = c => { for (int i = 0; i < 100 && !c(); i++) Thread.Sleep(100); return c(); };
            PropertyInfo log = typeof(global::LantaNo.MainForm).GetProperty("Log");
            object saved = log.GetValue(null);
            log.SetValue(null, new SSLogForm("Tests"));
            try
            {
                using (var api = new TradovateApi(LantaNoRun.FreeTcpPort()))
                {
                    var worker = new WebSocketWorker("Tests", api.WebSocketUrl);
                    try
                    {
                        worker.Connect();
                        Assert.True(waitFor(() => worker.Connected));
                        // the open frame, then the answer to a request before authorize (401)
                        worker.Send("md/subscribeQuote\n1\n\n{\"symbol\":\"NQZ6\"}");
                        Thread.Sleep(1000);
                        Assert.False(worker.Authorized);

                        string token = (string)JObject.Parse(new WebClient().UploadString(api.AuthUrl, "{\"name\":\"tester\",\"password\":\"pw\"}"))["accessToken"];
                        worker.Send("authorize\n2\n\n" + token);
                        Assert.True(waitFor(() => worker.Authorized));

                        worker.Disconnect();
                        Assert.True(waitFor(() => !worker.Connected));
                        Assert.False(worker.Authorized);
                    }
                    finally
                    {
                        worker.Disconnect();
                        waitFor(() => !worker.Connected);
                        Thread.Sleep(500);   // the close is logged
                    }
                }
            }
            finally
            {
                ((IDisposable)log.GetValue(null)).Dispose();
                log.SetValue(null, saved);
            }
        }
    }
}
