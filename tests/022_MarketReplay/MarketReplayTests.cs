using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Internal.Layers;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Clients.MarketReplay;
using BRIRETO.Clients.MarketReplay.StoredItems;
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

        [Fact]
        public void RecordsTheStandInsQuotesAndReadsThemBackEqual() => TraderSession.Run(() =>
        {
            var contract = _session.ES;
            var spy = new QuoteSpy();
            _session.Client.Connection.AddLayer(spy);
            _session.Client.Subscriptions.Price.Subscribe(contract.ID);
            _session.Pump(() => contract.CurrentPrice != null);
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
    }
}
