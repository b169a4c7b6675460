/*
 * Builds bars or tick batches for one price subscription from replayed ticks, keeping the open bar
 * between calls. AddTrail seeds the state from history: it turns the last loaded bar into the
 * starting point, runs the trailing ticks through ProcessTick, appends the result and switches on
 * TrailingMode. Trail subscriptions start in that mode. AddTick buffers ticks only while
 * TrailingMode is on. CreateResponse then sends the buffer as a TicksMsg for Trail subscriptions,
 * or as a BarsMsg of new and updated bars for other types. LastBar, TickCounter and
 * _lastBarMarkdown carry state across calls.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Clients.MarketReplay.Ticks;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Filtering;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.MarketReplay
{
    class BarSubscription
    {
        public List<ICustomTick> Ticks { get; } = new List<ICustomTick>();

        public BarSubscription(SubscribeMsg request, IContract contract)
        {
            Request = request;
            Contract = contract;
            // Trail subscriptions buffer ticks from the start; bar subscriptions only after
            // AddTrail.
            TrailingMode = request.Type == SubscriptionType.Trail;
        }

        public SubscribeMsg Request { get; }

        public MRBarMsg LastBar { get; private set; }

        internal void AddTick(ICustomTick tick)
        {
            if (TrailingMode)
                Ticks.Add(tick);
        }

        internal Option<IMsg> CreateResponse()
        {
            if (Request.Type == SubscriptionType.Trail)
            {
                if (Ticks.Any())
                {
                    var tm = GetTicksMsg(Ticks, Request.SubscriptionID);
                    Ticks.Clear();
                    return tm;
                }
            }
            else
            {
                // No seed bar is passed, so processing continues from the LastBar left by earlier
                // calls.
                var bars = ProcessTick(null, Ticks);
                Ticks.Clear();
                // Only bars that changed during this call are sent; no message is produced when
                // none did.
                if (bars.Any())
                    return new BarsMsg
                    {
                        SubscriptionID = Request.SubscriptionID,
                        Bars = bars.OfType<BarMsg>().ToList()
                    };
            }
            return None;
        }

        public static TicksMsg GetTicksMsg(IEnumerable<ICustomTick> ticks, int subscriptionID)
        {
            return new TicksMsg
            {
                SubscriptionID = subscriptionID,
                Ticks = ticks.Select(x => x.ToDataTick()).ToList()
            };
        }

        private MRBarMsg CreateBar(DateTime timestamp, double openPrice)
        {
            var bar = new MRBarMsg
            {
                OpenTimestamp = timestamp,
                CloseTimestamp = timestamp,
                Open = openPrice,
                Close = openPrice,
                High = openPrice,
                Low = openPrice,
            };
            return bar;
        }

        private MRBarMsg CreateMomentumBar(DateTime timestamp, double prevClosePrice, double newTickPrice)
        {
            // Opens one tick size away from the previous close, toward the new price; with close
            // 100, tick size 0.25 and a tick at 101 the bar opens at 100.25, and with an equal
            // price Math.Sign gives 0, so it opens at the close.
            return CreateBar(timestamp, prevClosePrice + Contract.TickSize * Math.Sign(newTickPrice - prevClosePrice));
        }

        internal List<MRBarMsg> ProcessTick(MRBarMsg lastLoadedBar, IEnumerable<ICustomTick> ticks)
        {
            var retv = new List<MRBarMsg>();
            // Direction flag passed on to the next new bar when a time, volume or tick bar closes.
            bool isBarpossiblyMarkdown = lastLoadedBar?.Markdown ?? false;
            // For HLC and momentum bars the loaded bar counts as finished, and a fresh bar starts
            // at its close so the price chain continues without a gap.
            if (lastLoadedBar != null)
                if (Request.Type == SubscriptionType.HLC || Request.Type == SubscriptionType.MomentumBar)
                {
                    LastBar = Add(retv, Request.Type == SubscriptionType.MomentumBar ?
                        CreateMomentumBar(lastLoadedBar.CloseTimestamp, lastLoadedBar.Close, ticks.FirstOrDefault()?.ToDataTick().Price ?? lastLoadedBar.Close) :
                        CreateBar(lastLoadedBar.CloseTimestamp, lastLoadedBar.Close));
                    if (LastBar != null)
                    {
                        _lastBarMarkdown = isBarpossiblyMarkdown;
                    }
                }
            foreach (var tick in ticks)
            {
                var data = tick.ToDataTick();
                uint volume = data.Volume;
                // A tick's volume may be split across several bars, so the loop runs until all of
                // it has been placed.
                while (volume > 0)
                {
                    if (LastBar != null)
                        if (Includes(LastBar, data))
                        {
                            // The direction only changes on a real price move; equal prices keep
                            // the previous up or down state.
                            if (!GFTools.EqualDouble(LastBar.Close, data.Price))
                                _lastBarMarkdown = LastBar.Close > data.Price;
                            LastBar.Close = data.Price;
                            LastBar.High = Math.Max(LastBar.High, data.Price);
                            LastBar.Low = Math.Min(LastBar.Low, data.Price);
                            LastBar.CloseTimestamp = data.TimestampUtc;
                            uint v = volume;

                            // Volume bars take only what fits: with interval 100, bar volume 80
                            // and tick volume 50, v is 20 and 30 goes on to a new bar.
                            if (Request.Type == SubscriptionType.VolumeBar)
                                v = (uint)Math.Min((ulong)volume, (ulong)Request.Interval - LastBar.Volume);

                            if (v > 0)
                            {
                                // Close was just set to the tick price, so these price comparisons
                                // are equal and the markdown flag decides whether the volume
                                // counts as up or down.
                                if (LastBar.Close < data.Price || !_lastBarMarkdown)
                                {
                                    LastBar.UpTicks++;
                                    LastBar.UpVolume += v;
                                }
                                else if (LastBar.Close > data.Price || _lastBarMarkdown)
                                {
                                    LastBar.DownTicks++;
                                    LastBar.DownVolume += v;
                                }
                            }

                            LastBar.Volume += v;
                            volume -= v;

                            LastBar.Ticks++;
                            TickCounter++;

                            // Puts the bar that is being extended into the result once, so callers
                            // see its update.
                            if (retv.Count == 0)
                                Add(retv, LastBar);
                        }
                        else if (Request.Type == SubscriptionType.HLC || Request.Type == SubscriptionType.MomentumBar)
                        {
                            // The tick falls outside the allowed range: the current bar is fixed
                            // at exactly the full range and a follow-on bar starts at its close.
                            // Example: interval 4 and tick size 0.25 give a distance of 1.0; with
                            // low 100, high 100.5 and a tick at 102, high and close become 101.
                            var barDistance = Request.Interval * Contract.TickSize;
                            var barIsStretched = false;

                            if (LastBar.High < data.Price)
                            {
                                LastBar.High = LastBar.Close = LastBar.Low + barDistance;
                                barIsStretched = true;
                            }
                            else if (data.Price < LastBar.Low)
                            {
                                LastBar.Low = LastBar.Close = LastBar.High - barDistance;
                                barIsStretched = true;
                            }

                            var prevBar = LastBar;
                            if (Request.Type == SubscriptionType.MomentumBar)
                            {
                                // Volume is unchanged here, so the loop retries the same tick
                                // against the new bar, which may itself fill and roll over again
                                // for a large jump.
                                LastBar = Add(retv, CreateMomentumBar(data.TimestampUtc, prevBar.Close, data.Price));
                                LastBar.Markdown = prevBar.Markdown;
                            }
                            else
                            {
                                // Keeps a bar from closing before it opened.
                                if (LastBar.CloseTimestamp < LastBar.OpenTimestamp)
                                {
                                    LastBar.CloseTimestamp = LastBar.OpenTimestamp;
                                    barIsStretched = true;
                                }
                                LastBar = Add(retv, CreateBar(data.TimestampUtc, prevBar.Close));
                                LastBar.Markdown = prevBar.Markdown;
                                // Keeps open times strictly increasing so bars sorted by open time
                                // stay in order.
                                if (LastBar.OpenTimestamp <= prevBar.OpenTimestamp)
                                    LastBar.OpenTimestamp = prevBar.OpenTimestamp.AddTicks(1);
                            }
                            // A bar whose range was just clamped must be sent even if it was not
                            // already in the result.
                            if (barIsStretched && !retv.Contains(prevBar))
                                Add(retv, prevBar);
                        }
                        else
                        {
                            // Time, volume and tick bars simply close; a new bar is started below
                            // with the same direction flag.
                            isBarpossiblyMarkdown = LastBar.Markdown;
                            LastBar = null;
                        }
                    if (LastBar == null && volume > 0)
                    {
                        LastBar = Add(retv, CreateBar(data.TimestampUtc, data.Price));
                        LastBar.Markdown = isBarpossiblyMarkdown;

                        // Range bars open on an interval-aligned time instead of at the first
                        // tick's time.
                        if (Request.Type == SubscriptionType.RangeBar)
                            LastBar.OpenTimestamp = AdjustBarTime(data.TimestampUtc, TimeSpan.FromMinutes(Request.Interval));
                        LastBar.CloseTimestamp = data.TimestampUtc;

                        // The first part of a tick in a new bar is capped at the interval; the
                        // rest goes round the loop again.
                        uint v = Math.Min(volume, Math.Min(data.Volume, (uint)Request.Interval));

                        LastBar.Volume += v;
                        LastBar.Ticks++;
                        volume -= v;
                        // Tick bars count from this first tick, so Includes lets Interval - 1 more
                        // in.
                        TickCounter = 1;

                        // The bar was created at this tick's price, so only the carried markdown
                        // flag decides up or down.
                        if (LastBar.Close < data.Price || !LastBar.Markdown)
                        {
                            LastBar.UpTicks++;
                            LastBar.UpVolume += v;
                        }
                        else if (LastBar.Close > data.Price || LastBar.Markdown)
                        {
                            LastBar.DownTicks++;
                            LastBar.DownVolume += v;
                        }
                    }
                }
            }
            return retv;
        }

        /// <summary>
        /// True when the latest price change in LastBar was downward; used to classify ticks at an
        /// unchanged price.
        /// </summary>
        bool _lastBarMarkdown;

        /// <summary>
        /// Returns the item so a new bar can be added and assigned in one expression.
        /// </summary>
        T Add<T>(List<T> list, T item)
        {
            list.Add(item);
            return item;
        }

        DateTime AdjustBarTime(DateTime src, TimeSpan interval)
        {
            // Measures the time since a reference point at Contract.StartTime, 365 days before
            // today, then removes the remainder modulo the interval. Example: with a 5-minute
            // interval and an offset of 17 minutes, the open time moves back 2 minutes.
            var d = src - DateTime.Today.AddDays(-365).Add(Contract.StartTime);
            return src.AddTicks(-d.Ticks % interval.Ticks);
        }

        bool Includes(BarMsg lastBar, TickMsg tick)
        {
            // Tells whether the tick still belongs in lastBar: time types compare elapsed time
            // since open, volume and tick bars compare their counts, and price types check the
            // bar's range.
            var d = tick.TimestampUtc - lastBar.OpenTimestamp;
            switch (Request.Type)
            {
                case SubscriptionType.SecondBar:
                    return d.TotalSeconds < Request.Interval;
                case SubscriptionType.RangeBar:
                    return d.TotalMinutes < Request.Interval;
                case SubscriptionType.DayBar:
                    return d.TotalDays < Request.Interval;
                case SubscriptionType.VolumeBar:
                    return lastBar.Volume < (ulong)Request.Interval;
                case SubscriptionType.TickBar:
                    return TickCounter < Request.Interval;
                case SubscriptionType.HLC:
                case SubscriptionType.MomentumBar:
                    var tickPrecision = Contract.TickSize / 10.0;
                    var distance = Contract.TickSize * Request.Interval;
                    // A bar already spanning the full distance (within a tenth of a tick) is
                    // complete.
                    if (GFTools.EqualDouble(lastBar.High - lastBar.Low, distance, tickPrecision))
                        return false;
                    var newDistance = Math.Max(lastBar.High - tick.Price, tick.Price - lastBar.Low);
                    // Accepts the tick if stretching the bar to include it keeps the range at or
                    // below the distance.
                    return newDistance < distance || GFTools.EqualDouble(newDistance, distance, tickPrecision);
                default:
                    return false;
            }
        }

        internal void AddTrail(BarsMsg barsMsg, IEnumerable<ICustomTick> ticks)
        {
            // Forgets any previous open bar so processing starts from the loaded history only.
            LastBar = null;
            var loaded = barsMsg.Bars.NotNull();
            // The last loaded bar, copied into an MRBarMsg, seeds processing; it is null when no
            // bars were loaded.
            List<MRBarMsg> bars = ProcessTick(loaded.OptionLast().Map(b => new MRBarMsg(b)).ValueUnsafe(), ticks);
            if (bars.Any())
            {
                barsMsg.Bars.AddRange(bars);
                LastBar = bars.Last();
            }
            TrailingMode = true;
        }

        public int TickCounter { get; private set; }
        public bool TrailingMode { get; private set; }
        public IContract Contract { get; }
    }

    /// <summary>
    /// A bar with a direction flag that records whether its last price move was downward.
    /// </summary>
    class MRBarMsg : BarMsg
    {
        public bool Markdown;

        public MRBarMsg()
        {

        }

        /// <summary>
        /// Copies every BarMsg value; Markdown stays false.
        /// </summary>
        public MRBarMsg(BarMsg b)
        {
            OpenTimestamp = b.OpenTimestamp;
            Open = b.Open;
            High = b.High;
            Low = b.Low;
            Close = b.Close;
            Settle = b.Settle;
            Volume = b.Volume;
            Ticks = b.Ticks;
            CloseTimestamp = b.CloseTimestamp;
            OpenTimestampTicks = b.OpenTimestampTicks;
            CloseTimestampTicks = b.CloseTimestampTicks;
            UpTicks = b.UpTicks;
            DownTicks = b.DownTicks;
            UpVolume = b.UpVolume;
            DownVolume = b.DownVolume;
            OpenInterest = b.OpenInterest;
        }
    }
}
