/*
 * Records live market data and plays it back for a replay layer. Incoming DOM, histogram, quote
 * and tick messages are written through one Writer per Key, which is a subscription type plus a
 * contract. The first writer of a session stamps the start time, purges old sessions and writes a
 * snapshot of every current subscription. Subscribe and unsubscribe requests create or mark one
 * reader per Key, and GetResponses pulls stored items from those readers up to a cut-off time. A
 * per-contract set of internal tick subscriptions keeps tick recording running for tick and bar
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Clients.MarketReplay.StoredItems;
using BRIRETO.Clients.MarketReplay.Ticks;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.MarketReplay
{
    class PriceStorage
    {
        /// <summary>
        /// The version is part of StoragePath, so changing it makes recordings go to, and be looked
        /// for in, a separate folder.
        /// </summary>
        internal const string FormatVersion = "3.4.0.0_1.0.0.0";

        internal readonly MarketReplayLayer MarketReplayLayer;
        /// <summary>
        /// Counts DOM messages written since the last full DOM message; when it reaches 10, the
        /// next write is preceded by a snapshot.
        /// </summary>
        private int _domCounter;
        /// <summary>
        /// Same role as _domCounter for histograms; WriteHistogramSnapshot resets it.
        /// </summary>
        private int _histogramCounter;

        /// <summary>
        /// Writers stay open until Close(writers: true) clears this map, and the next writer
        /// created after that starts a new session.
        /// </summary>
        private readonly Dictionary<Key, Writer> _writers = new Dictionary<Key, Writer>();
        /// <summary>
        /// A reader's SubscriptionID marks its state: requests set it to a positive ID or to -1,
        /// and only readers whose ID is not 0 are read in GetResponses.
        /// </summary>
        private readonly Dictionary<Key, ReaderBase> _readers = new Dictionary<Key, ReaderBase>();
        private readonly TickSubscriptions _internalTickSubscriptions = new TickSubscriptions();

        internal PriceStorage(MarketReplayLayer marketReplayLayer)
        {
            MarketReplayLayer = marketReplayLayer;
        }

        /// <summary>
        /// Built as the local application data folder plus the fixed sub-path and FormatVersion,
        /// ending in a backslash.
        /// </summary>
        public static string StoragePath => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\TORLAFEN\MarketReplay\" + FormatVersion + @"\";
        internal MarketReplayConfig Config => MarketReplayLayer.Config;
        private ITalriTia Client => Global.Client;

        /// <summary>
        /// Returns null when the client doesn't know the subscription; otherwise the key is built
        /// from the subscription's type and its contract ID.
        /// </summary>
        private Writer GetWriter(SubscriptionID subscriptionID)
        {
            var subscription = Client.Subscriptions.Get(subscriptionID);
            return subscription == null ? null : GetWriter(new Key(subscription.Description.Type, subscription.Contract.ID.Value));
        }

        private Writer GetWriter(Key key)
        {
            if (_writers.TryGetValue(key, out var writer))
            {
                return writer;
            }

            writer = new Writer(key, WriterOnError);
            // The writer is added before the first-writer check, so the snapshot's nested writes
            // find it or see a count above 1 and do not start the snapshot again.
            _writers.Add(key, writer);

            // Runs only for the first writer after the map was empty, which opens a new recording
            // session.
            if (_writers.Count == 1)
            {
                Config.StartRecording = DateTime.Now;
                Cleanup();
                WriteSnapshot();
            }

            return writer;
        }

        /// <summary>
        /// An existing reader is returned cast to Reader&lt;T&gt;, which gives null if it holds
        /// another item type; with orCreate false a missing key also gives null. A reader without a
        /// BaseReader is not cached, so a later call tries again.
        /// </summary>
        internal Reader<T> GetReader<T>(Key key, bool orCreate) where T : StoredItem, new()
        {
            if (_readers.TryGetValue(key, out var reader) || !orCreate)
            {
                return reader as Reader<T>;
            }

            var newReader = new Reader<T>(this, key);

            if (newReader.BaseReader == null)
            {
                return null;
            }

            _readers.Add(key, newReader);
            return newReader;
        }

        /// <summary>
        /// DOM, histogram and quote messages always return false. Ticks return what WriteTicks
        /// decides, and bars return true only for a non-empty list. Bars are not recorded here.
        /// </summary>
        public bool Write(IMsg msg)
        {
            switch (msg)
            {
                case DomMsg domMsg:
                    WriteDomFull(domMsg);
                    return false;
                case HistogramMsg histogramMsg:
                    WriteHistogram(histogramMsg);
                    return false;
                case QuoteMsg quoteMsg:
                    WriteQuote(quoteMsg);
                    return false;
                case TicksMsg ticksMsg:
                    return WriteTicks(ticksMsg);
                case BarsMsg barsMsg:
                    return barsMsg.Bars != null && barsMsg.Bars.Count > 0;
            }

            return false;
        }

        /// <summary>
        /// True only for the bar and daily-bar subscription types listed; every other type,
        /// including Tick, is false.
        /// </summary>
        internal static bool IsHistorical(SubscriptionType subscriptionType)
        {
            switch (subscriptionType)
            {
                case SubscriptionType.Bar:
                case SubscriptionType.DailyBarBuiltFromMADs:
                case SubscriptionType.DailyBarBuiltFromMADsDiscardDirtyBars:
                case SubscriptionType.DailyBarBuiltFromMADsNoHalts:
                case SubscriptionType.DailyBarBuiltFromMADsNoHaltsDiscardDirtyBars:
                case SubscriptionType.DailyBarBuiltFromMADsReceivedQuotesOnly:
                case SubscriptionType.DailyBarBuiltFromMADsReceivedQuotesOnlyDiscardDirtyBars:
                case SubscriptionType.DailyBarBuiltFromMADsReceivedQuotesOnlyNoHalts:
                case SubscriptionType.DailyBarBuiltFromMADsReceivedQuotesOnlyNoHaltsDiscardDirtyBars:
                    return true;
            }

            return false;
        }

        private void WriteSnapshot()
        {
            var subscriptions = Client.Subscriptions.Get().ToList();
            // false sorts before true, so live subscriptions are handled before the historical bar
            // ones.
            subscriptions.Sort((x, y) => IsHistorical(x.Description.Type).CompareTo(IsHistorical(y.Description.Type)));

            foreach (var clientSubscription in subscriptions)
            {
                if (clientSubscription.Contract == null)
                {
                    continue;
                }

                var subscriptionType = clientSubscription.Description.Type;
                switch (subscriptionType)
                {
                    case SubscriptionType.Price:
                        // Turns the contract's current price into a quote message and writes it as
                        // the session's first price.
                        var lastCurrentPrice = clientSubscription.Contract.CurrentPrice;
                        if (lastCurrentPrice != null)
                        {
                            WriteQuote(new QuoteMsg
                            {
                                ContractID = clientSubscription.Contract.ID.Value,
                                LastPrice = lastCurrentPrice.LastPrice,
                                LastVol = lastCurrentPrice.LastVol,
                                AskPrice = lastCurrentPrice.AskPrice,
                                AskVol = lastCurrentPrice.AskVol,
                                BidPrice = lastCurrentPrice.BidPrice,
                                BidVol = lastCurrentPrice.BidVol,
                                TotalVol = lastCurrentPrice.TotalVol,
                                LastDateTime = lastCurrentPrice.LastDateTime,
                                OpenPrice = lastCurrentPrice.OpenPrice,
                                HighPrice = lastCurrentPrice.HighPrice,
                                LowPrice = lastCurrentPrice.LowPrice,
                                Change = lastCurrentPrice.Change,
                                ChangePercent = lastCurrentPrice.ChangePercent,
                                OpenInterest = lastCurrentPrice.OpenInterest,
                                Settlement = lastCurrentPrice.Settlement,
                                Hidden = false
                            });
                        }
                        break;
                    case SubscriptionType.Histogram:
                        if (clientSubscription.Contract.Histogram == null)
                        {
                            continue;
                        }

                        // The histogram's session start is today's date plus the contract's start
                        // time, converted to UTC. If the session has not started yet, yesterday's
                        // start is used; for example, at 09:00 with a 17:00 start time, the stamp
                        // is 17:00 on the day before.
                        var timestamp = (DateTime.Today + clientSubscription.Contract.StartTime).ToUniversalTime();
                        if (DateTime.UtcNow < timestamp)
                        {
                            timestamp = timestamp.AddDays(-1);
                        }
                        WriteHistogramSnapshot(clientSubscription.ID, timestamp, clientSubscription.Contract);
                        break;
                    case SubscriptionType.DOM:
                        if (clientSubscription.Contract.DOM == null)
                        {
                            continue;
                        }

                        WriteDOMSnapshot(clientSubscription.Contract);
                        break;
                    case SubscriptionType.Tick:
                    case SubscriptionType.Bar:
                    case SubscriptionType.DailyBarBuiltFromMADs:
                    case SubscriptionType.DailyBarBuiltFromMADsDiscardDirtyBars:
                    case SubscriptionType.DailyBarBuiltFromMADsNoHalts:
                    case SubscriptionType.DailyBarBuiltFromMADsNoHaltsDiscardDirtyBars:
                    case SubscriptionType.DailyBarBuiltFromMADsReceivedQuotesOnly:
                    case SubscriptionType.DailyBarBuiltFromMADsReceivedQuotesOnlyDiscardDirtyBars:
                    case SubscriptionType.DailyBarBuiltFromMADsReceivedQuotesOnlyNoHalts:
                    case SubscriptionType.DailyBarBuiltFromMADsReceivedQuotesOnlyNoHaltsDiscardDirtyBars:
                        // Only continuous tick and bar subscriptions start tick recording.
                        if (clientSubscription.Duration.Continuity == Continuity.Continuous)
                        {
                            StartUpdateTicks(clientSubscription);
                        }
                        break;
                }
            }
        }

        private void WriteHistogramSnapshot(SubscriptionID subscriptionID, DateTime timestamp, IContract contract)
        {
            // The reset makes the nested WriteHistogram record the snapshot with a count of 1.
            _histogramCounter = 0;
            WriteHistogram(new HistogramMsg
            {
                SubscriptionID = subscriptionID.Value,
                Levels = GetLevels(contract.Histogram).ToList(),
                Timestamp = timestamp
            });
        }

        /// <summary>
        /// Pairs each price with the size at the same index, so sizes must have at least as many
        /// entries as prices.
        /// </summary>
        private static List<PriceLevelMsg> GetLevels(IReadOnlyList<float> prices, IReadOnlyList<uint> sizes)
        {
            return prices.Select((price, index) => new PriceLevelMsg { Price = price, Size = sizes[index] }).ToList();
        }

        /// <summary>
        /// Lazy; each histogram volume is cast to uint.
        /// </summary>
        private IEnumerable<PriceLevelMsg> GetLevels(IHistogram histogram)
        {
            for (var i = 0; i < histogram.Count; i++)
            {
                yield return new PriceLevelMsg
                {
                    Price = histogram.GetPriceAt(i),
                    Size = (uint)histogram.GetVolumeAt(i)
                };
            }
        }

        /// <summary>
        /// A full message resets the count. Following that, the count reaches 10 after the full
        /// message and nine deltas, so the 11th message is preceded by a snapshot of the contract's
        /// current DOM, and the count is 1 again after that message.
        /// </summary>
        private void WriteDomFull(DomMsg domMsg)
        {
            if (domMsg.Delta == false)
            {
                _domCounter = 0;
            }

            if (_domCounter == 10)
            {
                _domCounter = 0;
                var subscription = Client.Subscriptions.Get(SubscriptionID.Create(domMsg.SubscriptionID));
                if (subscription != null)
                {
                    WriteDOMSnapshot(subscription.Contract);
                }
            }

            WriteDOM(domMsg);
            _domCounter++;
        }

        private void WriteDOM(DomMsg domMsg)
        {
            var key = new Key(SubscriptionType.DOM, domMsg.ContractID);
            // Messages whose key has no contract are dropped without a writer being created.
            if (key.Contract != null)
            {
                Write(key, () => new StoredDOM(domMsg));
            }
        }

        private void WriteDOMSnapshot(IContract contract)
        {
            WriteDOM(new DomMsg
            {
                Asks = GetLevels(contract.DOM.AskLevels, contract.DOM.AskSizes),
                Bids = GetLevels(contract.DOM.BidLevels, contract.DOM.BidSizes),
                ContractID = contract.ID.Value,
                Delta = false,
                Timestamp = contract.DOM.LastUpdate,
            });
        }

        // the item is made (and timestamped) once its file is open, after the snapshot a new file starts with
        private void Write<T>(Key key, Func<T> item) where T : StoredItem
        {
            GetWriter(key)?.Write(item(), false);
        }

        [SuppressMessage("ReSharper", "InconsistentlySynchronizedField")]
        private void WriteHistogram(HistogramMsg histogramMsg)
        {
            // Unlike DOM and quotes, the histogram writer is found through the subscription ID, so
            // an unknown subscription writes nothing and leaves the count unchanged.
            var subscriptionID = SubscriptionID.Create(histogramMsg.SubscriptionID);

            // After this snapshot the count ends at 2: the nested snapshot write sets it to 1, and
            // the current message raises it to 2. The snapshot takes the incoming message's
            // timestamp.
            if (_histogramCounter == 10)
            {
                _histogramCounter = 0;
                var subscription = Client.Subscriptions.Get(subscriptionID);
                if (subscription != null)
                {
                    WriteHistogramSnapshot(subscriptionID, histogramMsg.Timestamp, subscription.Contract);
                }
            }

            var writer = GetWriter(subscriptionID);
            if (writer == null)
            {
                return;
            }

            writer.Write(new StoredHistogram(histogramMsg), false);
            _histogramCounter++;
        }

        private void WriteQuote(QuoteMsg quoteMsg)
        {
            // Quotes are keyed by contract, so all price messages for one contract share one
            // writer.
            var key = new Key(SubscriptionType.Price, quoteMsg.ContractID);
            if (key.Contract != null)
            {
                Write(key, () => new StoredPrice(quoteMsg));
            }
        }

        /// <summary>
        /// A subscribe request creates the reader if needed and gives it the fixed ID 1 rather than
        /// the request's ID. An unsubscribe request only touches an existing reader and sets it to
        /// -1.
        /// </summary>
        public void ProcessPriceSubscription(SubscribeMsg request)
        {
            var reader = GetReader<StoredPrice>(new Key(SubscriptionType.Price, request.ContractID), request.Subscribe == SubscribeType.Subscribe);
            if (reader != null)
            {
                reader.SubscriptionID = request.Subscribe == SubscribeType.Subscribe ? 1 : -1;
            }
        }

        /// <summary>
        /// Same as prices, except the reader takes the request's own subscription ID.
        /// </summary>
        public void ProcessDOMSubscription(SubscribeMsg request)
        {
            var reader = GetReader<StoredDOM>(new Key(SubscriptionType.DOM, request.ContractID), request.Subscribe == SubscribeType.Subscribe);
            if (reader != null)
            {
                reader.SubscriptionID = request.Subscribe == SubscribeType.Subscribe ? request.SubscriptionID : -1;
            }
        }

        public void ProcessHistogramSubscription(SubscribeMsg request)
        {
            // Histogram readers are never set to -1 here; only ProcessUnsubscription can change
            // them.
            if (request.Subscribe != SubscribeType.Subscribe)
            {
                return;
            }

            var reader = GetReader<StoredHistogram>(new Key(SubscriptionType.Histogram, request.ContractID), true);
            if (reader != null)
            {
                reader.SubscriptionID = request.SubscriptionID;
            }
        }

        public void ProcessTickSubscription(SubscribeMsg request)
        {
            // Tick readers are always created and set to int.MaxValue, whatever the request's
            // Subscribe value is.
            var reader = GetReader<StoredTick>(new Key(SubscriptionType.Tick, request.ContractID), true);
            if (reader != null)
            {
                reader.SubscriptionID = int.MaxValue;
            }
        }

        /// <summary>
        /// The reader is matched by the ID stored on it, so the ID stored at subscription time (1
        /// for prices, int.MaxValue for ticks) is the one that matches.
        /// </summary>
        public void ProcessUnsubscription(UnsubscribeMsg request)
        {
            var reader = GetReader(request.SubscriptionID);
            if (reader != null)
            {
                reader.SubscriptionID = -1;
            }
        }

        private ReaderBase GetReader(int subscriptionID)
        {
            // Linear scan; if several readers share an ID, only the first one found changes.
            return _readers.Values.FirstOrDefault(r => r.SubscriptionID == subscriptionID);
        }

        public IEnumerable<KeyValuePair<StoredItem, ReaderBase>> GetResponses(DateTime dtCutOff)
        {
            // Lazy: readers are read only as the caller enumerates, and each item is paired with
            // the reader that produced it.
            foreach (var reader in _readers.Values)
            {
                // Any nonzero ID lets items through, including the -1 set on unsubscription; only
                // 0 is skipped.
                if (reader.SubscriptionID > 0 || reader.SubscriptionID < 0)
                {
                    foreach (var item in reader.GetResponses(dtCutOff))
                    {
                        yield return new KeyValuePair<StoredItem, ReaderBase>(item, reader);
                    }
                }
            }
        }

        internal void Close(bool readers, bool writers)
        {
            // Closing writers also detaches the error handler and clears the session folder, so
            // the next write starts a new session. When writers are kept open, their buffers are
            // only flushed.
            if (writers)
            {
                foreach (var writer in _writers.Values)
                {
                    writer.Close();
                    writer.Error -= WriterOnError;
                }
                _writers.Clear();
                Adapter.SessionFolder = null;
            }
            else
            {
                Flush();
            }

            if (readers)
            {
                foreach (var reader in _readers.Values)
                {
                    reader.Close();
                }
                _readers.Clear();
            }
        }

        private void WriterOnError(object sender, ErrorEventArgs errorEventArgs)
        {
            // Only the first error while recording is enabled is reported, because recording is
            // switched off before the message box is shown.
            if (Config.RecordingEnabled == false)
            {
                return;
            }

            Config.RecordingEnabled = false;
            System.Windows.Forms.MessageBox.Show(Resources.Localize("An error occurred during recording") + Environment.NewLine + errorEventArgs.GetException().Message, "Market Replay", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        internal void Flush()
        {
            foreach (var writer in _writers.Values)
            {
                writer.Flush();
            }
        }

        internal DateTime GetFirstAvailable()
        {
            // Starts at the current UTC time, so only readers whose data begins earlier than now
            // can be chosen.
            var first = DateTime.UtcNow;
            var found = false;
            foreach (var reader in _readers.Values)
            {
                // Skips unsubscribed readers (ID 0 or -1) and tick readers. For example, readers
                // starting at 08:00 and 07:30 give 07:30, and no match gives DateTime.MinValue.
                if (reader.SubscriptionID <= 0 || reader.Key.Type == SubscriptionType.Tick || reader.FirstAvailable >= first)
                {
                    continue;
                }

                first = reader.FirstAvailable;
                found = true;
            }

            return found ? first : DateTime.MinValue;
        }

        /// <summary>
        /// Moves every tick reader to the layer's current Position, and first rewinds it when reset
        /// is true.
        /// </summary>
        internal void TicksOnStart(bool reset = false)
        {
            foreach (var reader in _readers.Values)
            {
                if (reader.Key.Type != SubscriptionType.Tick)
                {
                    continue;
                }

                if (reset)
                {
                    reader.Reset();
                }

                reader.MoveTo(MarketReplayLayer.Position);
            }
        }

        /// <summary>
        /// There is one internal tick subscription per contract. A Tick subscription is ignored if
        /// that contract already has one; otherwise its ID is recorded. The first Tick subscription
        /// is adopted as the source, and for bar types Subscribe is called instead.
        /// </summary>
        internal void StartUpdateTicks(ISubscription subscription)
        {
            var resultSubscription = subscription.Description.Type == SubscriptionType.Tick;
            var tickSubscription = _internalTickSubscriptions[subscription.Contract];
            if (tickSubscription == null)
            {
                tickSubscription = new TickSubscription(subscription.Contract);
                _internalTickSubscriptions.Add(tickSubscription);
            }
            else if (resultSubscription)
            {
                return;
            }

            tickSubscription.AddBarSubscription(subscription.ID);
            if (tickSubscription.Subscription == null)
            {
                if (resultSubscription)
                {
                    tickSubscription.Subscription = subscription;
                }
                else
                {
                    tickSubscription.Subscribe();
                }
            }
        }

        internal void StartUpdateTicks(SubscribeMsg request)
        {
            // Histogram requests never drive tick recording, and requests for subscriptions the
            // client doesn't know are ignored.
            if (request.Type == SubscriptionType.Histogram)
            {
                return;
            }

            var subscription = Client.Subscriptions.Get(SubscriptionID.Create(request.SubscriptionID));
            if (subscription != null)
            {
                StartUpdateTicks(subscription);
            }
        }

        /// <summary>
        /// Returns true only when the ID is not a registered bar subscription but is the adopted
        /// subscription. If removing the bar ID returns true, the internal subscription is
        /// unsubscribed and false is returned.
        /// </summary>
        internal bool StopUpdateTicks(SubscriptionID subscriptionID)
        {
            var subscription = _internalTickSubscriptions.Find(subscriptionID);
            if (subscription != null)
            {
                if (subscription.RemoveBarSubscription(subscriptionID))
                {
                    subscription.Unsubscribe();
                }
                else if (subscription.Subscription != null && subscription.Subscription.ID == subscriptionID)
                {
                    return true;
                }
            }

            return false;
        }

        internal void StopUpdateAllTicks()
        {
            // Empties the per-contract set and unsubscribes each entry it held.
            foreach (var subscription in _internalTickSubscriptions.RemoveAll())
            {
                subscription.Unsubscribe();
            }
        }

        private bool WriteTicks(TicksMsg ticksMsg)
        {
            var subscriptionID = SubscriptionID.Create(ticksMsg.SubscriptionID);
            // Ticks from an internal tick subscription are recorded, and the subscription's Shared
            // flag is returned.
            var tickSubscription = _internalTickSubscriptions[subscriptionID];

            if (tickSubscription != null)
            {
                var writer = GetWriter(subscriptionID);
                // A batch whose first tick is earlier than the last recorded tick is dropped as a
                // whole, which keeps the file in time order.
                if (writer != null && ticksMsg.Ticks != null && ticksMsg.Ticks.Count > 0 && writer.LastWrite <= ticksMsg.Ticks.First().TimestampUtc)
                {
                    var firstTick = ticksMsg.Ticks.First().TimestampUtc;
                    // The flag is true when the batch's first tick is more than 2 seconds older
                    // than now; for example, a first tick at 12:00:00 processed at 12:00:05 gives
                    // 5 seconds, so every tick in the batch is written with true.
                    ticksMsg.Ticks.ForEach(tickMsg => writer.Write(new StoredTick(tickMsg, ticksMsg.SubscriptionID), (DateTime.UtcNow - firstTick).TotalSeconds > 2));
                    writer.LastWrite = ticksMsg.Ticks.Last().TimestampUtc;
                }

                return tickSubscription.Shared;
            }

            // Other tick messages pass through, but while replay is enabled, ticks at or after the
            // replay Position are cut off. BinarySearch assumes the ticks are sorted by timestamp.
            if (Config.Enabled && ticksMsg.Ticks != null && ticksMsg.Ticks.Any())
            {
                // remove ticks that were added to the message after mode has been enabled
                var searchFor = new TickMsg {TimestampUtc = MarketReplayLayer.Position};
                var index = ticksMsg.Ticks.BinarySearch(searchFor, new TickComparer());

                if (index < 0)
                {
                    // A miss gives the complement of the first later tick. With ticks at 10, 11
                    // and 12 and Position 11.5, the index is 2 and only the 12 tick is removed;
                    // with Position 11 the index is 1, so 11 and 12 are removed.
                    index = ~index;
                }

                if (index < ticksMsg.Ticks.Count)
                {
                    ticksMsg.Ticks.RemoveRange(index, ticksMsg.Ticks.Count - index);
                }
            }

            return true;
        }

        private class TickComparer : IComparer<TickMsg>
        {
            /// <summary>
            /// Compares only timestamps, so ticks with the same time count as equal.
            /// </summary>
            public int Compare(TickMsg x, TickMsg y)
            {
                // ReSharper disable once PossibleNullReferenceException
                return x.TimestampUtc.CompareTo(y.TimestampUtc);
            }
        }

        /// <summary>
        /// Lazy. Items are yielded only while the reader reports a valid session; the first invalid
        /// check marks the config invalid and stops.
        /// </summary>
        internal IEnumerable<StoredTick> GetTicks(Key key, DateTime from, DateTime to)
        {
            var reader = GetReader<StoredTick>(key, true);

            if (reader != null)
            {
                foreach (var storedItem in reader.Read(from, to))
                {
                    if (reader.IsSessionValid)
                    {
                        yield return storedItem as StoredTick;
                    }
                    else
                    {
                        Config.IsSessionValid = false;
                        break;
                    }
                }
            }
        }

        internal static void Cleanup(MarketReplayConfig config)
        {
            // KeepDays 0 turns purging off.
            if (config.KeepDays == 0)
            {
                return;
            }

            foreach (var sessionDescription in config.Sessions)
            {
                var age = DateTime.Now - sessionDescription.Timestamp;

                // A session is kept only if it is at most KeepDays old and is either at most an
                // hour old or at least MinimumRecordingMinutes long. With KeepDays 7 and a minimum
                // of 5: a 3-hour-old, 2-minute session is removed; a 2-day-old, 30-minute session
                // is kept; and a 10-day-old session is removed.
                if (age.TotalHours <= 1 || sessionDescription.Range.TotalMinutes >= config.MinimumRecordingMinutes)
                {
                    if (age.TotalDays <= config.KeepDays)
                    {
                        continue;
                    }
                }

                // Failures to remove a session are swallowed, so purging continues with the next
                // session.
                try
                {
                    sessionDescription.Remove();
                }
                catch
                {
                }
            }
        }

        internal void Cleanup()
        {
            Cleanup(Config);
        }

        internal void ProcessSubscription(IMsg request)
        {
            switch (request)
            {
                case SubscribeMsg subscribeMsg:
                    switch (subscribeMsg.Type)
                    {
                        case SubscriptionType.DOM:
                            ProcessDOMSubscription(subscribeMsg);
                            break;
                        case SubscriptionType.Histogram:
                            ProcessHistogramSubscription(subscribeMsg);
                            break;
                        case SubscriptionType.Price:
                            ProcessPriceSubscription(subscribeMsg);
                            break;
                        case SubscriptionType.Tick:
                            ProcessTickSubscription(subscribeMsg);
                            break;
                        // Bar requests, and any type not listed, have no reader and are ignored
                        // here.
                        case SubscriptionType.Bar:
                            break;
                    }

                    break;
                case UnsubscribeMsg unsubscribeMsg:
                    ProcessUnsubscription(unsubscribeMsg);
                    break;
            }
        }

        internal bool IsReplayingTicks(int contractID)
        {
            // Only looks for an existing tick reader for the contract and never creates one.
            return GetReader<StoredTick>(new Key(SubscriptionType.Tick, contractID), false) != null;
        }
    }
}
