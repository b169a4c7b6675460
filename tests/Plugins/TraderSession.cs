using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Internal.Impl;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Clients.AutoX;
using BRIRETO.Clients.DdeApi;
using BRIRETO.Clients.MarketReplay;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using Xunit;
using Global = BRIRETO.Clients.WinForms.Classes.Global.Global;

namespace BRIRETO.Tests.Plugins
{
    /// <summary>The plug-in tests share one Trader-like session (the Trader has one client and one UI thread), alone.</summary>
    [CollectionDefinition("Plug-ins", DisableParallelization = true)]
    public class PluginsCollection : ICollectionFixture<TraderSession>
    {
    }

    /// <summary>
    /// The stand-in trading server and, on one UI thread, the Trader's client (Global.Client) with the plug-ins joined as its
    /// main window joins them (AutoX, Market Replay before the connection, the DDE manager), logged in, with the front ES contract.
    /// </summary>
    public sealed class TraderSession : IDisposable
    {
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
        private readonly string _home = Path.Combine(Path.GetTempPath(), "plugins-" + Guid.NewGuid().ToString("N"));
        internal TradingServer.Server Server;
        internal IGFAdminClient Client;
        internal ConnectionContext Context;
        internal MarketReplayPlugin MarketReplay;
        internal Manager Dde;
        internal IContract ES;

        static TraderSession()
        {
            var ui = new Thread(() =>
            {
                // the message loop goes on between the tests: later ones may post to controls made here. It ends with the
                // session: a second thread reading the display's events takes ones that the Trader's thread waits for
                while (!Work.IsCompleted)
                {
                    if (Work.TryTake(out var action, 10))
                        action();
                    Application.DoEvents();
                }
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
        }

        /// <summary>Runs the body on the UI thread and waits for it.</summary>
        internal static void Run(Action body)
        {
            ExceptionDispatchInfo failure = null;
            using var done = new ManualResetEventSlim();
            Work.Add(() =>
            {
                try { body(); }
                catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
                finally { done.Set(); }
            });
            done.Wait();
            failure?.Throw();
        }

        public TraderSession() => Run(() =>
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _home);
            Directory.CreateDirectory(FolderInfo.AppLocalDataFolder); // the data folder the plug-ins log to (with the Trader's subpath once Program.Main ran)
            var contracts = Path.Combine(Path.GetDirectoryName(new Uri(typeof(TraderSession).Assembly.CodeBase).LocalPath), "contracts.txt");
            for (var attempt = 0; Server == null; attempt++)
            {
                Server = new TradingServer.Server(new Random().Next(20000, 60000), new[] { new KeyValuePair<string, string>("trader", "pw") }, contracts, 1) { Log = _ => { } };
                try { Server.Start(); }
                catch (SocketException) when (attempt < 10) { Server.Dispose(); Server = null; }
            }
            Context = new ConnectionContextBuilder().WithHost("127.0.0.1").WithPort(Server.Port).WithUserName("trader").WithPassword("pw").WithUUID("tests").Build();

            ResetHubs();
            // list changes reach the views at once (the Trader's deferredEvents=false): the deferred ones go through one
            // process-wide invoke control, bound to whichever test thread made it first
            UIGlobal.OptimizedEvents = false;
            Client = GFAdminApi.CreateAdminClient();
            Global.Client = Client;
            Global.LoggedUserName = "trader";
            Global.GlobalConfig.Alerts.ConfirmationOrder = false; // the Trader's "send the following order?", answered "do not ask again"

            new AutoXPlugin().Initialize(Client, ViewManager.Manager);
            MarketReplay = new MarketReplayPlugin();
            MarketReplay.Initialize(Client, () => Context);
            Dde = new Manager(Client);

            Client.Connection.Aggregate.Connect(Context);
            Pump(() => Client.Connection.Aggregate.IsConnected);
            IReadOnlyList<IContract> found = null;
            Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = e.Contracts;
            Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("ES", TextSearchMode.Exact).WithResultCount(10).Build());
            Pump(() => found != null);
            ES = found.First();
        });

        /// <summary>Logs on again after a test logged off, and looks the front ES up anew: the client loads its contracts afresh at each log on.</summary>
        internal void LogOnAgain()
        {
            Client.Connection.Aggregate.Connect(Context);
            Pump(() => Client.Connection.Aggregate.IsConnected);
            IReadOnlyList<IContract> found = null;
            Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = e.Contracts;
            Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("ES", TextSearchMode.Exact).WithResultCount(10).Build());
            Pump(() => found != null);
            ES = found.First();
        }

        /// <summary>The hubs are made once, over the first Global.Client: other test classes set theirs before or after this session.</summary>
        private static void ResetHubs()
        {
            foreach (var hub in typeof(Hub).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => f.FieldType.Name.EndsWith("Hub") && f.FieldType != typeof(Hub)))
                hub.SetValue(null, null);
        }

        /// <summary>Runs the client's thread and the UI thread's window messages (as the Trader's timer and loop do) until the condition holds.</summary>
        internal void Pump(Func<bool> until)
        {
            var end = DateTime.UtcNow.AddSeconds(30);
            while (!until())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                Client.Threading.Advance();
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public void Dispose() => Run(() =>
        {
            Client.Connection.Aggregate.Disconnect();
            Server.Dispose();
            ResetHubs();
            UIGlobal.OptimizedEvents = true;
            if (Directory.Exists(_home))
                Directory.Delete(_home, true);
            Work.CompleteAdding();
        });
    }
}
