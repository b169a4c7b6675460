using System;
using System.IO;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.News;
using BRIRETO.Clients.WinForms.News.Providers;
using Moq;
using Xunit;

namespace BRIRETO.Tests.ClientsWinForms
{
    public class NewsTests
    {
        [Fact]
        public void A_stored_RSS_feed_file_is_read_into_news_items()
        {
            var path = Path.Combine(Path.GetDirectoryName(typeof(NewsTests).Assembly.Location), "ClientsWinForms", "feed.xml");
            NewsPluginStorage.Instance.Feeds.Clear();
            NewsPluginStorage.Instance.Feeds.Add(new StoredFeed(path, "Desk"));

            var items = new TopNewsProvider().Search().ToList();

            Assert.Equal(new[] { "ES rallies on rate hopes", "Gold flat" }, items.Select(i => i.Title));
            var es = items[0];
            Assert.Equal("Desk", es.Feed);
            Assert.Equal("http://news.example/es-rallies", es.Url);
            Assert.Equal("Example Wire", es.Source);
            Assert.Equal(new DateTime(2003, 6, 10, 9, 0, 0), es.Date.ToUniversalTime()); // -0500 zone
            Assert.Equal(new DateTime(2003, 6, 10, 11, 30, 0), items[1].Date.ToUniversalTime());
            // the same story read again is the same item (the news store keeps it once)
            Assert.Contains(new TopNewsProvider().Search().First(), items);
            Assert.Single(new TopNewsProvider().Search("ESZ9", "ES"));
        }
    }

    public class PriceAlertTests
    {
        [Fact]
        public void A_price_alert_fires_once_when_the_price_reaches_its_level()
        {
            var contract = new Mock<IContract>();
            contract.SetupGet(c => c.Symbol).Returns("ESZ9");
            contract.SetupGet(c => c.TickSize).Returns(0.25);
            var list = new PriceAlertList();
            var above = new PriceAlert(contract.Object, 100, 1, "above");
            var below = new PriceAlert(contract.Object, 90, -1, "below");
            list.Add(above);
            list.Add(below);
            var fired = new System.Collections.Generic.List<PriceAlert>();
            list.AlertTriggered += (_, e) => fired.Add(e.Value);

            list.Check(contract.Object, 99.75);
            Assert.Empty(fired);
            Assert.Same(above, list.Find(contract.Object, 100.1)); // within half a tick

            list.Check(contract.Object, 100.25);
            list.Check(contract.Object, 101);
            Assert.Equal(new[] { above }, fired);
            Assert.Equal(new[] { below }, list);

            list.Check(contract.Object, 89);
            Assert.Equal(new[] { above, below }, fired);
            Assert.True(list.Empty);
        }
    }
}

namespace BRIRETO.Tests.ClientsWinForms
{
    using BRIRETO.Api;
    using BRIRETO.Api.Orders;
    using BRIRETO.Api.Values.Orders;
    using BRIRETO.Api.Users;
    using BRIRETO.Clients.WinForms.Classes.Alerts;
    using BRIRETO.Clients.WinForms.Classes.Filters;
    using BRIRETO.Clients.WinForms.Classes.Filters.Events;
    using BRIRETO.Clients.WinForms.Classes.Handlers;

    public class AlertRuleTests
    {
        [Fact]
        public void An_alert_rule_fires_on_a_matching_order_event_only()
        {
            var orders = new Mock<IOrdersApi>();
            var client = new Mock<ITalriTia>();
            client.SetupGet(c => c.Orders).Returns(orders.Object);
            var order = new Mock<IOrder>();
            order.SetupGet(o => o.CurrentState).Returns(OrderState.Rejected);
            order.Setup(o => o.ToString()).Returns("#7 Buy 1 ESZ9 LMT");
            var presentation = Global.GlobalConfig.AlertPresentations[EventType.OrderRejected];
            presentation.Level = PresentationLevel.SoundOnly;
            presentation.FirstConfigItem.Filter = "ESZ9";
            var alerts = new System.Collections.Generic.List<string>();

            using (var manager = new SimpleEventManager(client.Object))
            {
                manager.Alerted += (type, message, config) => alerts.Add(type + ": " + message);
                void Reject() => orders.Raise(o => o.OrderStateChanged += null, client.Object, new OrderStateChangedEventArgs(order.Object, OrderState.Working));

                Reject();
                Assert.Single(alerts);
                Assert.StartsWith("OrderRejected:", alerts[0]);
                Assert.EndsWith("#7 Buy 1 ESZ9 LMT", alerts[0]);

                presentation.FirstConfigItem.Filter = "NQ"; // the rule's filter no longer matches
                Reject();
                presentation.FirstConfigItem.Filter = "";
                presentation.Level = PresentationLevel.NoPresentation; // switched off
                Reject();
                Assert.Single(alerts);
            }
        }

        [Fact]
        public void The_event_list_keeps_two_different_events_of_one_hash_code_apart()
        {
            var manager = new EventManager();
            // user 0's event and the order event of the same type both hash to the type alone
            var userEvent = new UserEvent(EventType.OrderRejected, UserID.Create(0), Event.EventText);
            var ordersEvent = new OrdersEvent(EventType.OrderRejected);
            Assert.Same(userEvent, manager.GetEvent(userEvent));

            Assert.Same(ordersEvent, manager.GetTypedEvent(ordersEvent));
            Assert.Same(ordersEvent, manager.GetTypedEvent(new OrdersEvent(EventType.OrderRejected)));
            Assert.Equal(new Event[] { userEvent, ordersEvent }, manager.EventList);
        }
    }
}
