// Part of the plain stand-in for the trading server, which can't be had here (see Program.cs): prices from a seeded random walk.
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;

namespace TradingServer
{
    /// <summary>
    /// A contract's prices: each step moves the last trade a tick up, down or not at all (seeded per contract), with the bid a tick
    /// below and the ask a tick above. The walk starts a week back with a step a minute (the history), then steps live.
    /// </summary>
    internal sealed class Walk
    {
        public static readonly TimeSpan History = TimeSpan.FromDays(7);
        public static readonly TimeSpan HistoryStep = TimeSpan.FromMinutes(1);

        public readonly Listed Contract;
        public readonly List<TickMsg> Ticks = new List<TickMsg>();
        private readonly Random _rnd;
        private readonly double _tick;
        private long _last;
        private DateTime _day;
        private double? _open, _high, _low, _settlement;
        private int _totalVol;
        /// <summary>A user-defined strategy's legs (CustomCompounds.cs): its price is theirs by the leg quantities, at each step of its own.</summary>
        private readonly List<Walk> _legs;

        public Walk(Listed contract, int seed, DateTime now, List<Walk> legs = null)
        {
            Contract = contract;
            _legs = legs;
            _tick = contract.Msg.TickSize;
            _rnd = new Random(seed * 7919 + contract.Msg.ID);
            _last = Math.Max(1, (long)Math.Round(contract.StartPrice / _tick));
            for (var t = now - History; t < now; t += HistoryStep) Step(t);
        }

        private double Price(long ticks) => Math.Round(ticks * _tick, 8);
        public double Last => Price(_last);
        public double Bid => Price(_last - 1);
        public double Ask => Price(_last + 1);

        /// <summary>The last price at the time: the history's, or the live one.</summary>
        private double PriceAt(DateTime time)
        {
            int lo = 0, hi = Ticks.Count - 1;
            while (lo < hi)
            {
                var mid = (lo + hi + 1) / 2;
                if (Ticks[mid].TimestampUtc <= time) lo = mid;
                else hi = mid - 1;
            }

            return lo == Ticks.Count - 1 ? Last : Ticks[lo].Price;
        }

        public TickMsg Step(DateTime time)
        {
            _last = _legs == null ? Math.Max(2, _last + _rnd.Next(3) - 1)
                : (long)Math.Round(_legs.Select((l, i) => Contract.Msg.Compound.Legs[i].Quantity * l.PriceAt(time)).Sum() / _tick);
            var vol = 1 + _rnd.Next(10);
            if (time.Date != _day)
            {
                if (Ticks.Count > 0) _settlement = Last;
                _day = time.Date;
                _open = _high = _low = null;
                _totalVol = 0;
            }

            _open = _open ?? Last;
            _high = Math.Max(_high ?? Last, Last);
            _low = Math.Min(_low ?? Last, Last);
            _totalVol += vol;
            var tick = new TickMsg { TimestampUtc = time, Price = (float)Last, Volume = (uint)vol, BidPrice = (float)Bid, AskPrice = (float)Ask };
            Ticks.Add(tick);
            return tick;
        }

        public QuoteMsg Quote()
        {
            var t = Ticks[Ticks.Count - 1];
            return new QuoteMsg
            {
                ContractID = Contract.Msg.ID, LastPrice = Last, LastVol = (int)t.Volume, LastDateTime = t.TimestampUtc, TotalVol = _totalVol,
                BidPrice = Bid, BidVol = 1 + (int)(t.Volume * 3 % 20), AskPrice = Ask, AskVol = 1 + (int)(t.Volume * 7 % 20),
                OpenPrice = _open, HighPrice = _high, LowPrice = _low, Settlement = _settlement,
                Change = Last - _settlement, ChangePercent = (Last - _settlement) / _settlement
            };
        }

        /// <summary>
        /// The heat map's figures: the move of the last hour (a fraction of the price it started at) and, as the threshold of the range it
        /// stays in, the standard deviation of the walk's hourly moves; the change from the settlement as in the quote.
        /// </summary>
        public ContractVolatilityMsg Volatility(bool isDefault)
        {
            var period = TimeSpan.FromHours(1);
            var t = Ticks[Ticks.Count - 1];
            var hourly = Ticks.Where((x, i) => i == 0 || x.TimestampUtc.Ticks / period.Ticks != Ticks[i - 1].TimestampUtc.Ticks / period.Ticks).Select(x => (double)x.Price).ToList();
            var moves = hourly.Zip(hourly.Skip(1), (a, b) => (b - a) / a).ToList();
            var mean = moves.Average();
            var start = (double)(Ticks.LastOrDefault(x => x.TimestampUtc <= t.TimestampUtc - period) ?? Ticks[0]).Price;
            return new ContractVolatilityMsg
            {
                EleSymbol = Contract.Symbol, IsDefault = isDefault, IsValid = true, LastUpdate = t.TimestampUtc, Period = (int)period.TotalMinutes,
                Volatility = (Last - start) / start, Threshold = Math.Sqrt(moves.Sum(m => (m - mean) * (m - mean)) / moves.Count),
                PriceChange = Last - _settlement ?? 0, PriceChangePercent = (Last - _settlement) / _settlement ?? 0
            };
        }

        /// <summary>The size the DOM shows at a level (0: the bid and the ask).</summary>
        public int Size(int level) => 1 + (int)((Ticks[Ticks.Count - 1].Volume * (level + 3) + level * 11) % 40);

        /// <summary>Five levels a side, the best at the bid and ask.</summary>
        public DomMsg Dom(int subscriptionID)
        {
            var t = Ticks[Ticks.Count - 1];
            List<PriceLevelMsg> Levels(long from, int dir) => Enumerable.Range(0, 5)
                .Select(i => new PriceLevelMsg { Price = (float)Price(from + dir * i), Size = (uint)Size(i) }).ToList();
            return new DomMsg
            {
                SubscriptionID = subscriptionID, ContractID = Contract.Msg.ID, Timestamp = t.TimestampUtc,
                Bids = Levels(_last - 1, -1), Asks = Levels(_last + 1, 1)
            };
        }

        /// <summary>The day's volume at each price traded (the DOM's volume column); after a tick, its price's level alone.</summary>
        public HistogramMsg Histogram(int subscriptionID, TickMsg tick = null)
        {
            var ticks = Ticks.Where(t => t.TimestampUtc.Date == _day && (tick == null || t.Price == tick.Price));
            return new HistogramMsg
            {
                SubscriptionID = subscriptionID, Timestamp = Ticks[Ticks.Count - 1].TimestampUtc,
                Levels = ticks.GroupBy(t => t.Price).Select(g => new PriceLevelMsg { Price = g.Key, Size = (uint)g.Sum(t => t.Volume) }).ToList()
            };
        }

        /// <summary>The ticks from start to end; with no start, the last count of those up to end.</summary>
        public List<TickMsg> TicksIn(DateTime start, DateTime end, int count)
        {
            var ticks = Ticks.Where(t => t.TimestampUtc >= start && t.TimestampUtc <= end).ToList();
            return start == DateTime.MinValue && count > 0 ? ticks.Skip(Math.Max(0, ticks.Count - count)).ToList() : ticks;
        }
    }

    /// <summary>Folds ticks into bars: time bars (seconds, minutes, days), tick-count and volume bars.</summary>
    internal sealed class BarBuilder
    {
        private readonly SubscriptionType _type;
        private readonly int _interval;
        public BarMsg Current;

        private BarBuilder(SubscriptionType type, int interval)
        {
            _type = type;
            _interval = Math.Max(1, interval);
        }

        public static BarBuilder For(SubscriptionType type, int interval) =>
            type == SubscriptionType.SecondBar || type == SubscriptionType.Bar || type == SubscriptionType.DayBar ||
            type == SubscriptionType.TickBar || type == SubscriptionType.VolumeBar
                ? new BarBuilder(type, interval)
                : null;

        private DateTime Start(DateTime t)
        {
            if (_type == SubscriptionType.DayBar) return t.Date.AddDays(-(int)(t.Date - DateTime.MinValue).TotalDays % _interval);
            var span = TimeSpan.FromSeconds(_type == SubscriptionType.Bar ? 60 * _interval : _interval).Ticks;
            return new DateTime(t.Ticks - t.Ticks % span, DateTimeKind.Utc);
        }

        private bool IsFull =>
            _type == SubscriptionType.TickBar ? Current.Ticks >= _interval :
            _type == SubscriptionType.VolumeBar && Current.Volume >= (ulong)_interval;

        /// <summary>Adds a tick; returns the bar it closed, if it began a new one.</summary>
        public BarMsg Add(TickMsg t)
        {
            var price = (double)(decimal)t.Price;
            var timed = _type != SubscriptionType.TickBar && _type != SubscriptionType.VolumeBar;
            BarMsg closed = null;
            if (Current == null || (timed ? Start(t.TimestampUtc) != Current.OpenTimestamp : IsFull))
            {
                closed = Current;
                Current = new BarMsg { OpenTimestamp = timed ? Start(t.TimestampUtc) : t.TimestampUtc, Open = price, High = price, Low = price };
            }
            else if (price > Current.Close) { Current.UpTicks++; Current.UpVolume += t.Volume; }
            else if (price < Current.Close) { Current.DownTicks++; Current.DownVolume += t.Volume; }

            Current.High = Math.Max(Current.High, price);
            Current.Low = Math.Min(Current.Low, price);
            Current.Close = price;
            Current.Volume += t.Volume;
            Current.Ticks++;
            Current.CloseTimestamp = t.TimestampUtc;
            return closed;
        }

        /// <summary>The bars of the ticks from start to end; with no start, the last count of them.</summary>
        public List<BarMsg> Build(IEnumerable<TickMsg> ticks, DateTime start, DateTime end, int count)
        {
            var bars = new List<BarMsg>();
            foreach (var t in ticks.Where(t => t.TimestampUtc >= start && t.TimestampUtc <= end))
            {
                var closed = Add(t);
                if (closed != null) bars.Add(closed);
            }

            if (Current != null) bars.Add(Current);
            return start == DateTime.MinValue && count > 0 ? bars.Skip(Math.Max(0, bars.Count - count)).ToList() : bars;
        }
    }
}
