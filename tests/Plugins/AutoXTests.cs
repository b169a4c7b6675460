using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.AutoX.Maps.Account;
using BRIRETO.Clients.AutoX.Maps.Symbol;
using BRIRETO.Clients.AutoX.TS;
using Xunit;

namespace BRIRETO.Tests.Plugins
{
    [Collection("Plug-ins")]
    public class AutoXTests
    {
        private readonly TraderSession _session;

        public AutoXTests(TraderSession session) => _session = session;

        /// <summary>The charting program's side: one mail over SMTP to the capture listener.</summary>
        internal static void SendMail(int port, string from, params string[] body)
        {
            using var client = new TcpClient("127.0.0.1", port);
            var reader = new StreamReader(client.GetStream());
            var writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
            void Say(string line)
            {
                writer.WriteLine(line);
                reader.ReadLine();
            }
            reader.ReadLine();
            Say("HELO charting");
            Say("MAIL FROM:<" + from + ">");
            Say("RCPT TO:<trader@localhost>");
            Say("DATA");
            writer.WriteLine("From: " + from);
            writer.WriteLine("Subject: " + body[0]);
            writer.WriteLine();
            foreach (var line in body)
                writer.WriteLine(line);
            Say(".");
            Say("QUIT");
        }

        [Fact]
        public void AnAlertMailToTheListenerBecomesTheOrderItDescribes() => TraderSession.Run(() =>
        {
            var contract = _session.ES;
            var account = _session.Client.Accounts.Get().Single();
            var config = CaptureManager.Instance.Config;
            var port = config.ListenPort;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            config.ListenPort = ((IPEndPoint)listener.LocalEndpoint).Port; // the default, 25, needs root
            listener.Stop();
            config.Confirmation = false;
            config.SendMode = SendMode.AsIs;
            var mapping = new AccountMapping("Breakout.tsw", account.Spec);
            mapping.SymbolMappings.Add(new SymbolMapping("ES") { Continuous = contract.Symbol });
            config.AccountMappings.Add(mapping);
            CaptureManager.Instance.Activated = true; // Capture Activated
            Assert.True(CaptureManager.Instance.Activated);

            SendMail(config.ListenPort, config.FromField,
                "TradeStation - Strategy Active Order for @ES",
                "Order: Buy 2 @ES @ 4900 Limit",
                "Signal: BreakoutLE",
                "Workspace: Breakout.tsw",
                "Interval: 5 min.");
            _session.Pump(() => _session.Client.Orders.Get().Any(o => o.Comments.StartsWith("AutoX: BreakoutLE") && o.CurrentState == OrderState.Working));
            var order = _session.Client.Orders.Get().Single(o => o.Comments.StartsWith("AutoX: BreakoutLE"));
            Assert.Equal(OrderSide.Buy, order.Side);
            Assert.Equal(2, order.Quantity);
            Assert.Equal(OrderType.Limit, order.Type);
            Assert.Equal(4900, order.Price);
            Assert.Equal(contract, order.Contract);
            Assert.Equal(account, order.Account);
            Assert.Equal("AutoX: BreakoutLE, 5 min., @ES", order.Comments);
            CaptureManager.Instance.Activated = false;
            // the settings are process-wide (the Trader's settings form takes ports up to 16000)
            config.ListenPort = port;
            config.AccountMappings.Remove(mapping);
            CaptureManager.Instance.Logs.Clear(); // its rows name this session's orders, which the Trader's log panel would read from its own thread
        });

        [Fact]
        public void MailsQueuedWhileLoggedOffAreSentAsOrdersAfterLoggingOnAgain() => TraderSession.Run(() =>
        {
            var config = CaptureManager.Instance.Config;
            var port = config.ListenPort;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            config.ListenPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            config.Confirmation = false;
            config.SendMode = SendMode.AsIs;
            var mapping = new AccountMapping("Queued.tsw", _session.Client.Accounts.Get().Single().Spec);
            mapping.SymbolMappings.Add(new SymbolMapping("ES") { Continuous = _session.ES.Symbol });
            config.AccountMappings.Add(mapping);
            CaptureManager.Instance.Activated = true;
            try
            {
                _session.Client.Connection.Aggregate.Disconnect(); // File > Logoff
                foreach (var signal in new[] { "QueuedLE", "QueuedSE" })
                    SendMail(config.ListenPort, config.FromField, "TradeStation - Strategy Active Order for @ES",
                        signal == "QueuedLE" ? "Order: Buy 1 @ES @ 4800 Limit" : "Order: Sell 1 @ES @ 5200 Limit",
                        "Signal: " + signal, "Workspace: Queued.tsw", "Interval: 5 min.");
                _session.Pump(() => CaptureManager.Instance.MessageQueue.Count == 2);

                _session.LogOnAgain();
                var orders = _session.Server.Traders["trader"].Orders.Values;
                _session.Pump(() => { lock (_session.Server.Sync) return orders.Count(o => o.Created.Comments.StartsWith("AutoX: Queued")) == 2; });
                Assert.True(CaptureManager.Instance.MessageQueue.Empty);
                Assert.Contains(CaptureManager.Instance.Logs, l => l.Message == "Queued messages have been pushed");
                Assert.Equal(new[] { "QueuedLE", "QueuedSE" }, CaptureManager.Instance.Logs.Where(l => l.Message == "Sent").Select(l => l.Signal).OrderBy(s => s));
            }
            finally
            {
                CaptureManager.Instance.Activated = false;
                config.ListenPort = port;
                config.AccountMappings.Remove(mapping);
                CaptureManager.Instance.Logs.Clear();
            }
        });
    }
}
