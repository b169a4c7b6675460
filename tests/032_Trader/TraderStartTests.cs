using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.Clients.Trader.Composition;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Dialogs.Startup;
using Xunit;

namespace BRIRETO.Tests.Trader
{
    public class TraderStartTests
    {
        [Fact]
        public void StartPath_ComposesAndVerifiesTheContainer()
        {
            var container = TraderCompositionRoot.Compose();
            container.Verify();
            Assert.NotNull(StaticAccess.Rollback);
            Assert.NotNull(StaticAccess.CheckPasswordExpiration);
        }

        /// <summary>Program.Main against the stand-in server: log on through the dialog, then the View menu lists the panel categories.</summary>
        [Fact]
        public void MainWindow_LogsInToTheStandIn_AndListsThePanelCategories()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "trader-test-" + Guid.NewGuid().ToString("N"))).FullName);
            var contracts = Path.Combine(Path.GetDirectoryName(new Uri(typeof(TraderStartTests).Assembly.CodeBase).LocalPath), "contracts.txt");
            TradingServer.Server server = null;
            for (var attempt = 0; server == null; attempt++)
            {
                server = new TradingServer.Server(new Random().Next(20000, 60000), new[] { new KeyValuePair<string, string>("demo", "demo") }.ToList(), contracts, 1) { Log = _ => { } };
                try { server.Start(); }
                catch (SocketException) when (attempt < 10) { server.Dispose(); server = null; }
            }

            using (server)
            {
                var main = typeof(TraderCompositionRoot).Assembly.GetType("BRIRETO.Clients.Trader.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
                Exception failure = null;
                var ui = new Thread(() =>
                {
                    try { main.Invoke(null, new object[] { new[] { "-do-not-check-update", "-server", "127.0.0.1:" + server.Port } }); }
                    catch (Exception e) { failure = e; }
                });
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();

                var logon = (LogonDialog)WaitFor(() => Application.OpenForms.OfType<LogonDialog>().FirstOrDefault());
                logon.Invoke(new System.Action(() =>
                {
                    var boxes = logon.Controls.OfType<TextBox>().ToList();
                    boxes[0].Text = "demo";
                    boxes[1].Text = "demo";
                    logon.AcceptButton.PerformClick();
                }));
                WaitFor(() => Global.Client != null && Global.Client.Connection.Aggregate.IsConnected ? "connected" : null);

                var mainForm = (Form)WaitFor(() => Application.OpenForms.OfType<BRIRETO.Clients.Trader.MainForm>().FirstOrDefault());
                string[] viewItems = null;
                mainForm.Invoke(new System.Action(() =>
                {
                    var view = (ToolStripMenuItem)mainForm.MainMenuStrip.Items["viewToolStripMenuItem"];
                    view.ShowDropDown();
                    viewItems = view.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                    view.HideDropDown();
                }));
                Assert.Contains("Quotes", viewItems);
                Assert.Contains("Positions", viewItems);
                Assert.Contains("Working Orders", viewItems);
                Assert.Contains("Order Tickets", viewItems);

                mainForm.Invoke(new System.Action(Application.Exit));
                Assert.True(ui.Join(TimeSpan.FromSeconds(30)), "the Trader did not exit");
                Assert.Null(failure);
            }
        }

        private static object WaitFor(Func<object> get)
        {
            var end = DateTime.UtcNow.AddSeconds(60);
            object result;
            while ((result = get()) == null)
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                Thread.Sleep(100);
            }
            return result;
        }
    }
}
