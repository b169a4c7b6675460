using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Clients.Trader.Classes;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs.PeriodicMailNotification;
using BRIRETO.Clients.WinForms.News;
using BRIRETO.Clients.WinForms.News.UI;
using BRIRETO.Clients.WinForms.Panels.MarginCalculator;
using BRIRETO.Tests.Trader;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Classes.Mail;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Storage;
using Xunit;

namespace BRIRETO.Tests.ClientsWinForms
{
    internal static class Fields
    {
        internal static T Get<T>(object o, string name) where T : class =>
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(o) as T;
    }

    [Collection("Trader")]
    public class OtherScreensTests : IDisposable
    {
        private readonly TraderFixture _trader;

        public OtherScreensTests(TraderFixture trader) => _trader = trader;

        public void Dispose() => ViewManager.Manager.ClearAll();

        /// <summary>The amount of a money text ("$35,597.50").</summary>
        private static double Money(string text) => double.Parse(text.TrimStart('$'), NumberStyles.Any, CultureInfo.InvariantCulture);

        /// <summary>Two contracts' positions: the stand-in margins each on quantity x contract size x last price x 5%, maintenance 80% of that.</summary>
        [Fact]
        public void Margin_calculator_shows_the_margin_of_two_contracts()
        {
            Assert.True(_trader.Client.Properties.ContainsKey("MarginCalculator"));
            var es = _trader.Front("ES");
            var cl = _trader.Front("CL");
            var panel = new MarginCalculatorPanel();
            ViewManager.Manager.Activate(panel);
            var list = Fields.Get<HypoPositionExtListView>(panel, "lvPositions").List;
            list.Add(new HypoPosition(es) { Qty = 2, Enabled = true });
            list.Add(new HypoPosition(cl) { Qty = -3, Enabled = true });
            var initial = Fields.Get<TextBox>(panel, "tbInitial");
            var maintenance = Fields.Get<TextBox>(panel, "tbMaint");
            initial.Text = "";
            Fields.Get<BRIRETO.WinForms.ActionList.Action>(panel, "actRequestCalculations").Execute();
            _trader.Pump(() => initial.Text.Any(char.IsDigit) && Money(initial.Text) > 0);

            var expected = (2 * es.ContractSize * es.CurrentPrice.LastPrice + 3 * cl.ContractSize * cl.CurrentPrice.LastPrice) * 0.05;
            Assert.InRange(Money(initial.Text), expected * 0.95, expected * 1.05); // the walks may step between
            Assert.Equal(Money(initial.Text) * 0.8, Money(maintenance.Text), 0);
        }

        /// <summary>Clearing the news list's selection (a click on the selected item) keeps the shown item; another item still shows.</summary>
        [Fact]
        public void Deselecting_a_news_item_leaves_the_panel_usable()
        {
            var path = Path.Combine(Path.GetDirectoryName(typeof(OtherScreensTests).Assembly.Location), "ClientsWinForms", "feed.xml");
            NewsPluginStorage.Instance.Feeds.Clear();
            NewsPluginStorage.Instance.Feeds.Add(new StoredFeed(path, "Desk"));
            NewsPluginStorage.Instance.NumOfDays = 100000; // the feed's stories are of 2003
            var panel = new FinancialNewsPanel();
            ViewManager.Manager.Activate(panel);
            var news = Fields.Get<NewsItemListView>(panel, "listViewNews");
            var title = Fields.Get<LinkLabel>(panel, "linkLabelTitle");
            _trader.Pump(() => news.List.Count == 2);

            news.SelectedObject = news.List.First(i => i.Title == "Gold flat");
            _trader.Pump(() => title.Text == "Gold flat");
            news.SelectedItems.Clear();
            _trader.Pump(() => true);
            Assert.Equal("Gold flat", title.Text);
            news.SelectedObject = news.List.First(i => i.Title != "Gold flat");
            _trader.Pump(() => title.Text == "ES rallies on rate hopes");
        }

        /// <summary>A Turbo Order line as it is copied and pasted: a limit order's execution instruction is read back from its own column.</summary>
        [Fact]
        public void A_parked_limit_order_line_reads_back_its_execution_instruction()
        {
            var line = OrderDraftSerializableToCsv.Serialize(new OrderDraftSerializable
            {
                AccountOrBlockSpec = "A1", Side = BRIRETO.Api.Values.Orders.OrderSide.Buy, Quantity = 2, Symbol = "GCZ6",
                Type = BRIRETO.Api.Values.Orders.OrderType.Limit, PriceString = "1900.5", ExecInst = BRIRETO.Api.Values.Orders.ExecInst.MarketPrice
            });
            var read = OrderDraftSerializableToCsv.Deserialize(line);
            Assert.Equal(BRIRETO.Api.Values.Orders.ExecInst.MarketPrice, read.ExecInst);
            Assert.Equal("1900.5", read.PriceString);
        }

        /// <summary>A notification window shows each unread notification of its channel, also after one whose channel the client does not know.</summary>
        [Fact]
        public void A_notification_window_shows_its_unread_notifications_after_one_of_an_unknown_channel()
        {
            var desk = new BRIRETO.Api.Messaging.Notifications.NotificationChannel(BRIRETO.Api.Messaging.Notifications.ChannelID.Create(1), "Desk");
            var gone = new BRIRETO.Api.Messaging.Notifications.NotificationChannel(BRIRETO.Api.Messaging.Notifications.ChannelID.Create(2), "Gone");
            BRIRETO.Api.Messaging.Notifications.NotificationMessage Message(int id, BRIRETO.Api.Messaging.Notifications.NotificationChannel channel) =>
                new BRIRETO.Api.Messaging.Notifications.NotificationMessage(BRIRETO.Api.Messaging.Notifications.NotificationMessageID.Create(id), "note " + id, DateTime.Now, channel, false, null);
            var client = new Moq.Mock<BRIRETO.Api.Internal.IGFAdminClient> { DefaultValue = Moq.DefaultValue.Mock };
            client.As<ITalriTia>().Setup(c => c.Messaging.Notifications.Channels.Get(desk.ID)).Returns(desk);
            var getClient = new Moq.Mock<IGetClient>();
            getClient.Setup(g => g.Get()).Returns(client.Object);
            var notifications = new Moq.Mock<BRIRETO.Clients.WinForms.Panels.Chat.IGetNotifications>();
            notifications.Setup(n => n.GetAll()).Returns(new BRIRETO.Api.Messaging.Notifications.NotificationMessage[0]);
            notifications.Setup(n => n.GetUnread()).Returns(new[] { Message(1, gone), Message(2, desk) });
            var received = new Moq.Mock<BRIRETO.Clients.WinForms.Panels.Chat.INotificationReceivedEvent>();
            var view = new Moq.Mock<BRIRETO.Clients.WinForms.Panels.Chat.ISingleNotificationPanelView>();
            view.SetupGet(v => v.ReceiverName).Returns("Desk");
            var shown = new List<string>();
            view.Setup(v => v.AddMessage(Moq.It.IsAny<BRIRETO.Api.Messaging.Notifications.NotificationMessage>())).Callback<BRIRETO.Api.Messaging.Notifications.NotificationMessage>(m => shown.Add(m.Message));
            var presenter = new BRIRETO.Clients.WinForms.Panels.Chat.SingleNotificationPanelPresenter(notifications.Object,
                new Moq.Mock<BRIRETO.Clients.WinForms.Panels.Chat.IMarkNotificationRead>().Object, new Moq.Mock<ILoginCompleteEvent>().Object, received.Object, getClient.Object);

            presenter.Attach(view.Object);
            received.Raise(r => r.NotificationReceived += null);
            Assert.Equal(new[] { "note 2" }, shown);
        }

        /// <summary>A chat window with one user shows the user's own messages to that user only, not those to another user.</summary>
        [Fact]
        public void A_chat_window_shows_only_the_own_messages_to_its_receiver()
        {
            var me = new BRIRETO.Api.Users.CurrentUser(BRIRETO.Api.Users.UserID.Create(1), "Me", "", false, DateTime.MaxValue);
            var desk = new BRIRETO.Api.Users.User(BRIRETO.Api.Users.UserID.Create(2), "Desk", true);
            var floor = new BRIRETO.Api.Users.User(BRIRETO.Api.Users.UserID.Create(3), "Floor", true);
            var client = new Moq.Mock<BRIRETO.Api.Internal.IGFAdminClient> { DefaultValue = Moq.DefaultValue.Mock };
            client.As<ITalriTia>().Setup(c => c.Connection.Order.CurrentUser).Returns(me);
            var getClient = new Moq.Mock<IGetClient>();
            getClient.Setup(g => g.Get()).Returns(client.Object);
            var messages = new Moq.Mock<BRIRETO.Clients.WinForms.Panels.Chat.IGetChatMessages>();
            messages.Setup(m => m.GetAll()).Returns(new[]
            {
                new ChatMessage("to desk", me, desk, DateTime.UtcNow, false),
                new ChatMessage("to floor", me, floor, DateTime.UtcNow, false),
                new ChatMessage("from desk", desk, me, DateTime.UtcNow, false),
            });
            var view = new Moq.Mock<BRIRETO.Clients.WinForms.Panels.Chat.ISingleChatPanelView>();
            view.SetupGet(v => v.ReceiverName).Returns("Desk");
            var shown = new List<string>();
            view.Setup(v => v.AddOutgoingMessage(Moq.It.IsAny<ChatMessage>())).Callback<ChatMessage>(m => shown.Add(m.Message));
            view.Setup(v => v.AddIncomingMessage(Moq.It.IsAny<ChatMessage>())).Callback<ChatMessage>(m => shown.Add(m.Message));
            var presenter = new BRIRETO.Clients.WinForms.Panels.Chat.SingleChatPanelPresenter(messages.Object,
                new Moq.Mock<BRIRETO.Clients.WinForms.Panels.Chat.IMarkChatMessageRead>().Object, new Moq.Mock<ILoginCompleteEvent>().Object,
                new Moq.Mock<BRIRETO.Clients.WinForms.Panels.Chat.IChatMessageReceivedEvent>().Object, getClient.Object);

            presenter.Attach(view.Object);
            Assert.Equal(new[] { "to desk", "from desk" }, shown);
        }

        /// <summary>Overnight Margin Calculator without its compare page: a new layout of the panel leaves its window's width.</summary>
        [Fact]
        public void Overnight_margin_calculator_leaves_its_windows_width_on_a_new_layout()
        {
            var panel = new OvernightMarginCalculatorPanel();
            ViewManager.Manager.Activate(panel);
            var window = panel.TopLevelControl;
            var width = window.Width;
            try
            {
                window.Width = 1200;
                panel.UpdateMinSize();
                Assert.Equal(1200, window.Width);
            }
            finally { window.Width = width; }
        }
    }

    [Collection("WinForms")]
    public class MailSettingsStorageTests
    {
        private static readonly FieldInfo StorageField = typeof(UIGlobal).GetField("_storage", BindingFlags.Static | BindingFlags.NonPublic);

        /// <summary>As the Trader keeps them: the settings file is saved at the start (the versioned copy), the user then adds an e-mail group
        /// and a scheduled mail notification, and the file is saved again; both are there when the file is loaded on the next start.</summary>
        [Fact]
        public void Email_groups_and_the_mail_schedule_survive_a_save_and_load_of_the_settings_file()
        {
            var previous = StorageField.GetValue(null);
            var file = Path.Combine(Path.GetTempPath(), "mail-settings-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                StorageField.SetValue(null, null);
                var config = new Config();
                UIGlobal.Storage.Register(new XmlSerializableWrapper<Config>(config));
                var schedule = MailNotificationScheduleStorage.Load();
                UIGlobal.Storage.Save(file);

                config.MailSettings.Groups.Add(new MailGroup { Name = "Desk", Addresses = "desk@example.com" });
                schedule.Add(new MailNotification { MailNotificationGroup = "Desk", MailNotificationTypes = new List<NotificationType>() });
                MailNotificationScheduleStorage.Save();
                UIGlobal.Storage.Save(file);

                StorageField.SetValue(null, null);
                var loaded = new Config();
                UIGlobal.Storage.Register(new XmlSerializableWrapper<Config>(loaded));
                UIGlobal.Storage.Load(file);
                Assert.Equal("desk@example.com", loaded.MailSettings.Groups.Single(g => g.Name == "Desk").Addresses);
                Assert.Equal("Desk", MailNotificationScheduleStorage.Load().Single().MailNotificationGroup);
            }
            finally
            {
                StorageField.SetValue(null, previous);
                File.Delete(file);
            }
        }
    }
}

namespace BRIRETO.Tests.Trader
{
    using BRIRETO.Clients.Trader.Composition;
    using BRIRETO.Clients.WinForms.Classes.Handlers;

    [Collection("Trader start")]
    public class OtherScreensTraderTests
    {
        private readonly TraderProcess _trader;

        public OtherScreensTraderTests(TraderProcess trader) => _trader = trader;

        /// <summary>The stand-in's second user logs on beside the running Trader (demo): its chat message arrives in the Trader's chat messages
        /// (what the chat panel and the status bar's Chat item show), from its sender; each sees the other as an online relation.</summary>
        [Fact]
        public void A_chat_message_of_another_logged_on_user_arrives_at_the_Trader()
        {
            var desk = BRIRETO.Api.Impl.GFApi.CreateClient();
            void Pump(Func<bool> until)
            {
                var end = DateTime.UtcNow.AddSeconds(60);
                while (!until())
                {
                    Assert.True(DateTime.UtcNow < end, "timed out");
                    desk.Threading.Advance();
                    Thread.Sleep(10);
                }
            }

            try
            {
                desk.Connection.Aggregate.Connect(new ConnectionContextBuilder()
                    .WithHost("127.0.0.1").WithPort(_trader.ServerPort).WithUserName("desk").WithPassword("pw").WithUUID("chat-desk").Build());
                Pump(() => desk.Connection.Aggregate.IsConnected);
                Assert.Single(desk.Connection.Sessions.GetLoggedInUserSessions());
                var demo = desk.Users.Get().Single(u => u.Name == "demo");
                Assert.True(demo.IsOnline);
                Assert.True(_trader.Ui(() => Global.Client.Users.Get().Single(u => u.Name == "desk").IsOnline));

                desk.Messaging.Chat.SendMessage(demo.ID, "lunch at noon?");
                var received = (ChatMessage)TraderProcess.WaitFor(() => _trader.Ui(() => StaticAccess.GetChatMessages.GetAll().FirstOrDefault(m => m.Message == "lunch at noon?")), "the chat message");
                Assert.Equal("desk", received.FromUser.Name);
                Assert.Equal("demo", received.ToUser.Name);
            }
            finally
            {
                desk.Connection.Aggregate.Disconnect();
            }
        }

        /// <summary>A price alert of the running Trader that the price has crossed is handed to its alerts, as the Price Alert event.</summary>
        [Fact]
        public void A_crossed_price_alert_reaches_the_alerts_event_path()
        {
            var client = Global.Client;
            IReadOnlyList<IContract> found = null;
            _trader.Ui(() =>
            {
                client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = found ?? e.Contracts;
                client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("GC", TextSearchMode.Exact).WithResultCount(10).Build());
                return 0;
            });
            var contract = (IContract)TraderProcess.WaitFor(() => found?.First(), "the looked-up contract");
            // as a quote board does: subscribed while the test looks, then dropped (a subscription left open holds the Trader's exit)
            var subscription = _trader.Ui(() => client.Subscriptions.Price.Subscribe(contract.ID));
            try
            {
                TraderProcess.WaitFor(() => contract.CurrentPrice != null && contract.CurrentPrice.LastPrice != 0 ? "priced" : null, "the contract's price");

                var events = BRIRETO.Tests.ClientsWinForms.Fields.Get<SimpleEventManager>(_trader.Main, "_simpleEventManager");
                var alerted = new List<string>();
                _trader.Ui(() =>
                {
                    events.Alerted += (type, message, config) => alerted.Add(type + ": " + message);
                    // at or above a level far under the price: the next price crosses it
                    Global.GlobalConfig.PriceAlerts.Add(new PriceAlert(contract, contract.CurrentPrice.LastPrice / 2, 1, "half"));
                    return 0;
                });
                var alert = (string)TraderProcess.WaitFor(() => _trader.Ui(() => alerted.FirstOrDefault()), "the price alert");
                Assert.StartsWith("PriceAlert:", alert);
                Assert.Contains(contract.Symbol, alert);
                Assert.EndsWith("half", alert);
                Assert.True(_trader.Ui(() => Global.GlobalConfig.PriceAlerts.Empty));
            }
            finally
            {
                _trader.Ui(() => { subscription.Unsubscribe(); return 0; });
            }
        }
    }
}
