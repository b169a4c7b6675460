using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BRIRETO.Api.Internal.Layers;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Orders;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Clients.MarketReplay;
using BRIRETO.Clients.MarketReplay.StoredItems;
using BRIRETO.Clients.MarketReplay.UI;
using BRIRETO.WinForms.Storage;
using Xunit;

namespace BRIRETO.Tests.Plugins
{
    [Collection("Plug-ins")]
    public class MarketReplayTests
    {
        private readonly TraderSession _session;

        public MarketReplayTests(TraderSession session) => _session = session;

        /// <summary>Keeps the quotes the replay layer hands on toward the API (it sits below that layer).</summary>
        private sealed class QuoteSpy : MessageLayer
        {
            public readonly List<QuoteMsg> Quotes = new List<QuoteMsg>();
            public override int Priority => -200;

            public override void SendDownstream(IMsg msg)
            {
                if (msg is QuoteMsg quote)
                    Quotes.Add(quote);
                base.SendDownstream(msg);
            }
        }

        private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        [Fact]
        public void RecordsTheStandInsQuotesAndReadsThemBackEqual() => TraderSession.Run(() =>
        {
            var contract = _session.ES;
            var spy = new QuoteSpy();
            _session.Client.Subscriptions.Price.Subscribe(contract.ID);
            _session.Pump(() => contract.CurrentPrice != null);
            _session.Client.Connection.AddLayer(spy); // after the quote that gave the price (the session's snapshot)
            var (bid, ask) = (contract.CurrentPrice.BidPrice, contract.CurrentPrice.AskPrice);
            var config = _session.MarketReplay.GetConfiguration();
            config.RecordingEnabled = true;
            _session.Pump(() => spy.Quotes.Count >= 4);
            config.RecordingEnabled = false; // closes the session's files

            config.PlaySession = config.Sessions.Single().Folder;
            var reader = new MarketReplayLayer(config, () => _session.Context).PriceStorage.GetReader<StoredPrice>(new Key(SubscriptionType.Price, contract.ID.Value), true);
            var stored = reader.Read(DateTime.MinValue, DateTime.MaxValue).Cast<StoredPrice>().Select(p => p.Data).ToList();
            reader.Close();

            // the first quote opens the session: the price the contract had then comes first, as its snapshot
            Assert.Equal((bid, ask), (stored[0].BidPrice, stored[0].AskPrice));
            Assert.Equal(spy.Quotes.Select(BRIRETO.Net.Serializer.Serialize), stored.Skip(1).Select(BRIRETO.Net.Serializer.Serialize));
        });

        [Fact]
        public void RecordsOnScheduleFromItsStartToItsStopTime() => TraderSession.Run(() =>
        {
            _session.Client.Subscriptions.Price.Subscribe(_session.ES.ID);
            var config = _session.MarketReplay.GetConfiguration();
            var (start, stop) = (DateTime.Now.AddSeconds(5), DateTime.Now.AddSeconds(10));
            // the player's Configuration: Record on schedule opens the schedule dialog (every day, with a stop time): start and stop times, OK; then OK
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                if (!(Application.OpenForms.OfType<Scheduler>().FirstOrDefault() is { } dialog)) return;
                timer.Stop();
                var control = Field<Control>(dialog, "schedulerControl");
                Field<DateTimePicker>(control, "dtpStartTime").Value = start;
                Field<DateTimePicker>(control, "dtpStopTime").Value = stop;
                Field<Button>(dialog, "btOk").PerformClick();
            };
            timer.Start();
            using var form = new ConfigurationForm(config);
            form.Show();
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Field<CheckBox>(form, "chbRecordOnSchedule"), new object[] { EventArgs.Empty });
            Field<Button>(form, "btnOK").PerformClick();
            timer.Dispose();

            Assert.False(config.Schedule.IsOnceRunSchedule);
            // the layer's timer runs a second ahead of the schedule
            _session.Pump(() => config.RecordingEnabled);
            Assert.True(DateTime.Now >= start.AddSeconds(-1));
            _session.Pump(() => !config.RecordingEnabled);
            Assert.True(DateTime.Now >= stop.AddSeconds(-1));
            var session = config.Sessions.Single(s => s.Timestamp >= start.AddSeconds(-6));
            Assert.InRange(session.Timestamp, start.AddSeconds(-2), stop);
            Assert.InRange(session.Timestamp + session.Range, start, stop.AddSeconds(1));
            Assert.Contains(_session.ES.Symbol, session.Prices);
            config.Schedule = null;
        });

        [Fact]
        public void ReadingARangeBackLeavesTheReplayWhereItWas() => TraderSession.Run(() =>
        {
            var config = new MarketReplayConfig { PlaySession = "range-" + Guid.NewGuid().ToString("N") };
            var key = new Key(SubscriptionType.Price, _session.ES.ID.Value);
            var folder = PriceStorage.StoragePath + config.PlaySession;
            var start = new DateTime(2020, 1, 2, 15, 0, 0, DateTimeKind.Utc);
            Directory.CreateDirectory(folder);
            try
            {
                // a recorded session of six quotes, a second apart, as the writer stores them
                using (var file = new BinaryWriter(File.Create(folder + @"\" + key + ".data")))
                    for (var i = 0; i < 6; i++)
                    {
                        var bytes = BRIRETO.Net.Serializer.Serialize(new StoredPrice(new QuoteMsg { ContractID = key.ContractID }) { Timestamp = start.AddSeconds(i) });
                        file.Write(bytes.Length);
                        file.Write(bytes);
                    }
                var reader = new MarketReplayLayer(config, () => _session.Context).PriceStorage.GetReader<StoredPrice>(key, true);
                var played = reader.GetResponses(start.AddSeconds(2)); // the replay has played the first two
                reader.Read(start, start.AddSeconds(4)); // a history request in between
                played.AddRange(reader.GetResponses(DateTime.MaxValue));
                reader.Close();

                Assert.Equal(Enumerable.Range(0, 6).Select(i => start.AddSeconds(i)), played.Select(p => p.Timestamp));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        });

        [Fact]
        public void SendsAnOrderVersionWithItsOwnDeltaTicks() => TraderSession.Run(() =>
        {
            var layer = new MarketReplayLayer(new MarketReplayConfig(), () => _session.Context);
            var sent = new List<IMsg>();
            layer.DownstreamLayer = new MsgSpy(sent);
            // the version the replay sends after a modify, a stop-limit's conversion or a trailing stop's move
            typeof(MarketReplayLayer).GetMethod("SendDownstream", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(OrderVersionMsg) }, null)
                .Invoke(layer, new object[] { new OrderVersionMsg { ID = 7, OrderID = 5, Quantity = 1, Type = OrderType.StopLimit, Price = 10, Price2 = 11, DeltaTicks = 2, DeltaTicks2 = 3 } });

            var version = sent.OfType<NewOrderVersionMsg>().Single();
            Assert.Equal((7, (int?)2, (int?)3), (version.ID, version.DeltaTicks, version.DeltaTicks2));
        });

        private sealed class MsgSpy : MessageLayer
        {
            private readonly List<IMsg> _sent;
            public MsgSpy(List<IMsg> sent) => _sent = sent;
            public override void SendDownstream(IMsg msg) => _sent.Add(msg);
        }

        [Fact]
        public void SettingsReadBackUnderACommaCultureWhileReplaying()
        {
            var config = new MarketReplayConfig { SpeedMultiplier = 0.5, RecordingEnabled = true, Enabled = true };
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var storage = new XmlStorage();
                storage.Register(config);
                var file = new StringWriter();
                storage.Save(file);
                var loaded = new MarketReplayConfig();
                var other = new XmlStorage();
                other.Register(loaded);
                other.Load(() => new MemoryStream(Encoding.UTF8.GetBytes(file.ToString())));

                Assert.Equal(0.5, loaded.SpeedMultiplier);
                Assert.True(loaded.RecordingEnabled); // the user's recording setting, kept while a replay ran
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
