using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Trader.Composition;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Dialogs.Startup;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("BRIRETO.Tests.Trader.TraderStartLast", "BRIRETO.Tests")]

namespace BRIRETO.Tests.Trader
{
    /// <summary>Program.Main against the stand-in server, logged on through its Log On dialog as demo/demo.</summary>
    public sealed class TraderProcess : IDisposable
    {
        private readonly TradingServer.Server _server;
        private readonly Thread _ui;
        private Exception _failure;
        internal readonly Form Main;

        /// <summary>The settings store (UIGlobal.Storage) takes each settings type once: the Trader and the plug-in tests register the same.</summary>
        private static void FreshStorage() => typeof(BRIRETO.WinForms.Classes.UIGlobal).GetField("_storage", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);

        public TraderProcess()
        {
            FreshStorage();
            var home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "trader-test-" + Guid.NewGuid().ToString("N"))).FullName;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            var contracts = Path.Combine(Path.GetDirectoryName(new Uri(typeof(TraderProcess).Assembly.CodeBase).LocalPath), "contracts.txt");
            for (var attempt = 0; _server == null; attempt++)
            {
                _server = new TradingServer.Server(new Random().Next(20000, 60000), new[] { new KeyValuePair<string, string>("demo", "demo"), new KeyValuePair<string, string>("desk", "pw"), new KeyValuePair<string, string>("manager", "pw") }.ToList(), contracts, 1) { Log = _ => { } };
                try { _server.Start(); }
                catch (SocketException) when (attempt < 10) { _server.Dispose(); _server = null; }
            }

            var main = typeof(TraderCompositionRoot).Assembly.GetType("BRIRETO.Clients.Trader.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            _ui = new Thread(() =>
            {
                try { main.Invoke(null, new object[] { new[] { "-do-not-check-update", "-server", "127.0.0.1:" + _server.Port } }); }
                catch (Exception e) { _failure = e; }
            });
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.IsBackground = true;
            _ui.Start();

            var logon = (LogonDialog)WaitFor(() => Application.OpenForms.OfType<LogonDialog>().FirstOrDefault());
            logon.Invoke(new System.Action(() =>
            {
                var boxes = logon.Controls.OfType<TextBox>().ToList();
                boxes[0].Text = "demo";
                boxes[1].Text = "demo";
                logon.AcceptButton.PerformClick();
            }));
            WaitFor(() => Global.Client != null && Global.Client.Connection.Aggregate.IsConnected ? "connected" : null);
            Main = (Form)WaitFor(() => Application.OpenForms.OfType<BRIRETO.Clients.Trader.MainForm>().FirstOrDefault());
            // the main window is listed while its thread still joins the plug-ins: that thread answers once it is done
            Ui(() => 0);
        }

        internal T Ui<T>(Func<T> f) => (T)Main.Invoke(f);

        /// <summary>The stand-in's order port (a second user, desk/pw, logs on beside the Trader).</summary>
        internal int ServerPort => _server.Port;

        /// <summary>Closes the windows the Trader opened besides the main window (modal questions first: they stop the rest).</summary>
        internal void CloseOthers(ICollection<Form> keep) =>
            Ui(() => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f != Main && !keep.Contains(f)).Reverse().ToList()) f.Close(); return 0; });

        internal static object WaitFor(Func<object> get, string what = null)
        {
            var end = DateTime.UtcNow.AddSeconds(60);
            object result = null;
            // another thread's forms are read while the Trader opens or closes one: a changed list is read again
            while ((result = Read(get)) == null)
            {
                Assert.True(DateTime.UtcNow < end, "timed out" + (what == null ? "" : " waiting for " + what));
                Thread.Sleep(100);
            }
            return result;
        }

        private static object Read(Func<object> get)
        {
            try { return get(); } catch (InvalidOperationException) { return null; }
        }

        public void Dispose()
        {
            CloseOthers(new Form[0]);
            Main.BeginInvoke(new System.Action(Application.Exit));
            // exiting may ask (save the changed workspace?): the question is closed
            var end = DateTime.UtcNow.AddSeconds(30);
            bool exited;
            while (!(exited = _ui.Join(300)) && DateTime.UtcNow < end)
                try { CloseOthers(new Form[0]); } catch (Exception e) when (e is ObjectDisposedException || e is InvalidOperationException) { }
            _server.Dispose();
            // the profile folders and stored settings Program.Main chose: later tests (plug-ins) keep their own
            typeof(BRIRETO.WinForms.Classes.FolderInfo).GetField("_appFolderPart", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, string.Empty);
            FreshStorage();
            Assert.True(exited, "the Trader did not exit");
            Assert.Null(_failure);
        }
    }

    /// <summary>Program.Main takes over the process-wide globals (client, view manager, message loop): it runs alone.</summary>
    [CollectionDefinition("Trader start", DisableParallelization = true)]
    public class TraderStartCollection : ICollectionFixture<TraderProcess> { }

    /// <summary>Runs the Trader's collection last: the plug-ins it joins keep process-wide singletons (AutoX's capture manager) bound to its client.</summary>
    public class TraderStartLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections) =>
            collections.OrderBy(c => c.DisplayName.Contains("TraderCompositionTests") ? -1 : c.DisplayName.Contains("Trader start") ? 1 : 0).ToList();
    }

    /// <summary>Composes as Program.Main does, before (not beside) the Trader's run: composing sets the charts' and the Trader's process-wide services anew.</summary>
    public class TraderCompositionTests
    {
        [Fact]
        public void StartPath_ComposesAndVerifiesTheContainer()
        {
            var container = TraderCompositionRoot.Compose();
            container.Verify();
            Assert.NotNull(StaticAccess.Rollback);
            Assert.NotNull(StaticAccess.CheckPasswordExpiration);
        }
    }

    [Collection("Trader start")]
    public class TraderStartTests
    {
        private readonly TraderProcess _trader;

        public TraderStartTests(TraderProcess trader) => _trader = trader;

        [Fact]
        public void MainWindow_ShowsLoggedIn_AndItsViewMenuListsThePanelCategories()
        {
            var status = _trader.Ui(() => _trader.Main.Controls.OfType<StatusStrip>().Single().Items["lbConnection"].Text);
            Assert.Equal("Connected", status);
            var viewItems = _trader.Ui(() =>
            {
                var view = (ToolStripMenuItem)_trader.Main.MainMenuStrip.Items["viewToolStripMenuItem"];
                view.ShowDropDown();
                var texts = view.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                view.HideDropDown();
                return texts;
            });
            Assert.Contains("Quotes", viewItems);
            Assert.Contains("Positions", viewItems);
            Assert.Contains("Working Orders", viewItems);
            Assert.Contains("Order Tickets", viewItems);
        }

        /// <summary>Every enabled item of the main menu (but log on/off, exit, roll back and New Chart, walked by its own test), the plug-ins' ones too, opens its screen without an error.</summary>
        [Fact]
        public void EachMainMenuItem_OpensItsScreenWithoutAnError()
        {
            var skip = new[] { "Log On...", "Log Off", "Exit", "Roll Back to the Previous Version...", "File > New > Chart" };
            var failures = new List<string>();
            var keep = new Form[0];
            _trader.CloseOthers(keep);
            var walked = new List<string>();
            foreach (var (item, path) in Leaves(_trader.Main.MainMenuStrip.Items, ""))
            {
                walked.Add(path);
                if (skip.Any(path.EndsWith))
                    continue;
                var click = _trader.Main.BeginInvoke(new System.Action(() =>
                {
                    try { item.PerformClick(); }
                    catch (Exception e) { failures.Add(path + ": " + e.GetBaseException().Message); }
                }));
                // a modal screen holds the click: it is looked at, then closed
                var end = DateTime.UtcNow.AddSeconds(30);
                while (!click.IsCompleted && DateTime.UtcNow < end)
                {
                    Thread.Sleep(300);
                    Check(path, failures);
                    _trader.CloseOthers(keep);
                }
                Thread.Sleep(300);
                Check(path, failures);
                _trader.CloseOthers(keep);
            }
            Assert.True(failures.Count == 0, string.Join("\n", failures));
            // the plug-ins' menus are among them (AutoX, Market Replay, DDE, charts)
            Assert.Empty(new[] { "Plug-ins > AutoX > Capture Settings...", "Plug-ins > AutoX > Log", "Plug-ins > Market Replay", "Tools > Allow DDE", "View > AutoX > AutoX Log", "View > Custom Indicators > Custom Indicator Library" }
                .Where(plugin => !walked.Any(p => p.EndsWith(plugin))));
        }

        /// <summary>File > New > Chart: the symbol lookup finds ES, its OK opens the contract's chart with the server's bars, and a moving average added from the chart's indicator menu (its settings dialog confirmed) is plotted over them, then removed.</summary>
        [Fact]
        public void FileNewChart_OpensTheLookedUpContractsChartWithBars_AndTakesAndDropsAnIndicator()
        {
            // the charts' data hub is one per process and listens to the client it met first: the chart tests' clients came before this one
            _trader.Ui(() => { foreach (var hook in new[] { "Unhook", "Hook" }) typeof(DataHub).GetMethod(hook, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(DataHub.Instance, null); return 0; });
            _trader.CloseOthers(new Form[0]);
            // enabled once the logged-in user's properties allow charts
            var item = (ToolStripItem)TraderProcess.WaitFor(() => Leaves(_trader.Main.MainMenuStrip.Items, "").FirstOrDefault(l => l.Item2 == " > File > New > Chart").Item1, "File > New > Chart to be enabled");
            _trader.Main.BeginInvoke(new System.Action(item.PerformClick));

            var lookup = (SymbolLookupForm)TraderProcess.WaitFor(() => Application.OpenForms.OfType<SymbolLookupForm>().FirstOrDefault(), "the symbol lookup");
            lookup.Invoke(new System.Action(() =>
            {
                Field<Control>(lookup, "edSearchText").Text = "ES";
                Field<Button>(lookup, "btGo").PerformClick();
            }));
            // the first found row is selected: OK takes it
            var contract = (IContract)TraderProcess.WaitFor(() => _trader.Ui(() => Field<LookupSymbolListView>(lookup, "lvContracts").SelectedObjects.FirstOrDefault()), "a found contract");
            Assert.StartsWith("ES", contract.Symbol);
            lookup.Invoke(new System.Action(Field<Button>(lookup, "btOk").PerformClick));

            var chart = (ChartPanel)TraderProcess.WaitFor(() => _trader.Ui(() => ViewManager.Manager.GetPanels<ChartPanel>().FirstOrDefault(c => c.Profile.MasterSeries.MainSeries.Count > 20)), "the chart's bars");
            Assert.Equal(contract, chart.Contract);

            var add = Field<BRIRETO.WinForms.ActionList.Action>(chart, "actIndicatorAdd");
            var average = _trader.Ui(() => add.Cases.Cast<object>().First(c => Field<TimeSeriesContext>(c, "TimeSeriesContext")?.TimeSeriesType == typeof(MovingAverage)));
            _trader.Main.BeginInvoke(new System.Action(() => typeof(BRIRETO.WinForms.ActionList.Action).GetMethod("OnCaseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(add, new[] { add, average })));
            var settings = (Form)TraderProcess.WaitFor(() => Application.OpenForms.OfType<BRIRETO.Clients.Charts.Dialogs.PropertyDialog>().FirstOrDefault(), "the indicator's settings");
            settings.Invoke(new System.Action(settings.AcceptButton.PerformClick));

            var plotted = (MovingAverage)TraderProcess.WaitFor(() => _trader.Ui(() => chart.Profile.Indicators.OfType<MovingAverage>().FirstOrDefault(a => a.MainSeries.Count == chart.Profile.MasterSeries.MainSeries.Count)), "the average's values");
            Assert.NotNull(plotted.MainSeries.AssignedArea);

            // the average selected, Remove (its question answered yes) takes it off the chart
            _trader.Ui(() => { typeof(BRIRETO.Clients.Charts.Controls.Chart.ChartControl).GetProperty("SelectedSeries").SetValue(chart.ChartControl, plotted.MainSeries); return 0; });
            _trader.Main.BeginInvoke(new System.Action(Field<BRIRETO.WinForms.ActionList.Action>(chart, "actRemove").Execute));
            var question = (Form)TraderProcess.WaitFor(() => Application.OpenForms.OfType<BRIRETO.WinForms.Dialogs.Messages.MessageDialog>().FirstOrDefault(), "the removal's question");
            question.Invoke(new System.Action(Field<Button>(question, "btnOK").PerformClick));
            TraderProcess.WaitFor(() => _trader.Ui(() => chart.Profile.Indicators.Contains(plotted) ? null : "removed"), "the average's removal");

            // closed without the question whether to keep it as a template (its "do not ask again")
            Global.GlobalConfig.Alerts.ConfirmationSaveChartTemplate = false;
            var window = (DockForm)_trader.Ui(() => chart.FindForm());
            window.BeginInvoke(new System.Action(window.Close));
            TraderProcess.WaitFor(() => _trader.Ui(() => ViewManager.Manager.GetPanels<ChartPanel>().Contains(chart) ? null : "closed"), "the chart to close");
        }

        private static T Field<T>(object o, string name) where T : class =>
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(o) as T;

        private void Check(string path, List<string> failures) =>
            failures.AddRange(_trader.Ui(() => Application.OpenForms.OfType<ErrorAlertDialog>()
                .Select(d => path + ": " + d.Controls.OfType<TextBox>().First().Text).ToList()));

        private IEnumerable<(ToolStripMenuItem, string)> Leaves(ToolStripItemCollection items, string path)
        {
            foreach (var item in _trader.Ui(() => items.OfType<ToolStripMenuItem>().Where(i => i.Available && i.Enabled).ToList()))
            {
                var name = path + " > " + _trader.Ui(() => item.Text.Replace("&", ""));
                // drop-downs filled on opening (View) are opened first
                var children = _trader.Ui(() => { item.ShowDropDown(); var c = item.DropDownItems; item.HideDropDown(); return c; });
                if (_trader.Ui(() => children.Count) == 0)
                    yield return (item, name);
                else
                    foreach (var leaf in Leaves(children, name))
                        yield return leaf;
            }
        }
    }
}
