using System.Linq;
using System.Net;
using System.Net.Sockets;
using BRIRETO.Clients.AutoX;
using BRIRETO.Clients.AutoX.Maps.Account;
using BRIRETO.Clients.AutoX.Maps.Symbol;
using BRIRETO.Clients.AutoX.Panels.Log;
using BRIRETO.Clients.AutoX.Panels.QueuedMessages;
using BRIRETO.Clients.AutoX.TS;
using Xunit;

namespace BRIRETO.Tests.Plugins
{
    [Collection("Plug-ins")]
    public class AutoXLogTests
    {
        private readonly TraderSession _session;

        public AutoXLogTests(TraderSession session) => _session = session;

        [Fact]
        public void LogPanelListsTheReceivedMailWithItsSignalAndWhatWasDone() => TraderSession.Run(() =>
        {
            var config = CaptureManager.Instance.Config;
            var port = config.ListenPort;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            config.ListenPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            config.Confirmation = false;
            config.SendMode = SendMode.AsIs;
            var mapping = new AccountMapping("Swing.tsw", _session.Client.Accounts.Get().Single().Spec);
            mapping.SymbolMappings.Add(new SymbolMapping("ES") { Continuous = _session.ES.Symbol });
            config.AccountMappings.Add(mapping);
            CaptureManager.Instance.Activated = true;
            try
            {
                AutoXTests.SendMail(config.ListenPort, config.FromField,
                    "TradeStation - Strategy Active Order for @ES",
                    "Order: Sell 1 @ES @ 5100 Limit",
                    "Signal: SwingSE",
                    "Workspace: Swing.tsw",
                    "Interval: 15 min.");
                _session.Pump(() => CaptureManager.Instance.Logs.Any(l => l.Signal == "SwingSE" && l.Message == "Sent"));

                // the list the AutoX Log panel (View > AutoX > AutoX Log) shows; the panel itself would keep its filter process-wide
                using var list = new LogListView();
                Assert.Contains("Signal", list.ColumnView.Columns.Select(c => c.Title));
                var row = list.List.Cast<Log>().Single(l => l.Signal == "SwingSE" && l.Message == "Sent");
                Assert.Equal("Swing.tsw", list.ColumnView["Workspace"].GetString(row));
                Assert.Equal(row.Order.ID.ToString(), list.ColumnView["Order #"].GetString(row));
            }
            finally
            {
                CaptureManager.Instance.Activated = false;
                config.ListenPort = port;
                config.AccountMappings.Remove(mapping);
                CaptureManager.Instance.Logs.Clear(); // as AutoXTests leaves it
            }
        });

        [Fact]
        public void QueuedOrdersListTheQueuedMailsSymbolOrderAndSignal() => TraderSession.Run(() =>
        {
            // a mail that came while the Trader was off line waits in the queue that Plug-ins > AutoX > Queued Orders shows
            CaptureManager.Instance.MessageQueue.Add(TSMessage.Parse(new[]
                { "TradeStation - Strategy Active Order for @ES", "Order: Sell 1 @ES @ 5100 Limit", "Signal: SwingSE", "Workspace: Swing.tsw", "Interval: 15 min." }));
            try
            {
                using var list = new TSMessageListView();
                var row = list.List.Cast<TSMessage>().Single();
                Assert.Equal(new[] { "@ES", "Sell 1 @ES @ 5100 Limit", "SwingSE", "Swing.tsw" },
                    new[] { "Symbol", "Order", "Signal", "Workspace" }.Select(c => list.ColumnView[c].GetString(row)));
            }
            finally { CaptureManager.Instance.MessageQueue.Clear(); }
        });
    }
}
