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
            var path = Path.Combine(Path.GetDirectoryName(typeof(NewsTests).Assembly.Location), "023_ClientsWinForms", "feed.xml");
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
