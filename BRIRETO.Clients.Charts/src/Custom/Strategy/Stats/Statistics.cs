/*
 * Accumulates a strategy's trade results and answers EL queries about them. CompleteOrder receives
 * each filled order. An order with no EntryOrder opens a new Trade, which goes into both the flat
 * Trades list and the newest StatPosition. An order linked to an entry exits the matching Trade
 * and splits off any unfilled remainder as a new open Trade. RefreshStats updates per-position
 * profit and loss extremes and the run-wide drawdown as time advances, and PostCalculate builds
 * the SubStats series from the finished trade list. Position-indexed queries take n = 0 for the
 * newest position and 1 for the one before, returning 0 or DateTime.MinValue when that position is
 * missing or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Commissions;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Custom.EL;

namespace BRIRETO.Clients.Charts.Custom.Strategy.Stats
{
    public class Statistics
    {
        /// <summary>
        /// Groups consecutive trades that form one position in one direction; CompleteOrder starts
        /// a new one when direction flips or the net quantity has returned to zero.
        /// </summary>
        class StatPosition
        {
            /// <summary>
            /// Direction comes from the first trade's entry order, so the position needs at least
            /// one trade; CompleteOrder checks the trade count before reading this.
            /// </summary>
            public bool Long { get { return Trades[0].EntryOrder.IsBuy; } }

            /// <summary>
            /// MaxLoss and MaxProfit start at 0, so MaxLoss stays at or below 0 and MaxProfit at or
            /// above 0; running PnL of 50, -120, -80 over three calls leaves MaxProfit 50 and
            /// MaxLoss -120, with DropDownDate set on the -120 call. Each trade's MaxDrawdown is
            /// lowered, with its date, whenever that trade's PnL falls below it.
            /// </summary>
            public void RefreshPnL(DateTime dt)
            {
                var pnl = Trades.Sum(TradeList.AllTrades, TradeList.GetPnL);
                if (pnl < MaxLoss)
                {
                    MaxLoss = pnl;
                    DropDownDate = dt;
                }
                if (pnl > MaxProfit)
                    MaxProfit = pnl;
                foreach(var trade in Trades)
                {
                    if (trade.PnL < trade.MaxDrawdown)
                    {
                        trade.MaxDrawdown = trade.PnL;
                        trade.MaxDrawdownDate = dt;
                    }
                }
            }

            /// <summary>
            /// Closed means the signed Pos of all trades nets to zero, so an empty position also
            /// counts as closed.
            /// </summary>
            public bool Closed { get { return Trades.SumInt(TradeList.AllTrades, t => t.Pos) == 0; } }
            public DateTime DropDownDate { get; private set; }
            public double MaxLoss { get; private set; }
            public double MaxProfit { get; private set; }
            public int MaxContractsHeld { get; set; }
            public int MaxEntries { get; set; }

            public readonly TradeList Trades = new TradeList();
        }
        /// <summary>
        /// Ordered list of positions, newest last, with a running-sum cache used by Sum.
        /// </summary>
        class StatPositions
        {
            readonly List<StatPosition> _list = new List<StatPosition>();
            /// <summary>
            /// Keyed first by predicate and then by field delegate, using delegate equality; each
            /// entry holds a sum and the number of leading positions it covers. A delegate that
            /// compares unequal to a stored one misses the cache, and the sum is rebuilt from
            /// position zero.
            /// </summary>
            readonly Dictionary<Predicate<Trade>, Dictionary<Func<Trade, double>, KeyValuePair<double, int>>> Cach = new Dictionary<Predicate<Trade>, Dictionary<Func<Trade, double>, KeyValuePair<double, int>>>();

            public StatPositions()
            {
            }
            /// <summary>
            /// Takes the other instance's list object itself, so positions added through either
            /// instance are seen by both; the cache starts empty.
            /// </summary>
            public StatPositions(StatPositions backTest)
            {
                _list = backTest._list;
            }

            public int Count { get { return _list.Count; } }

            public void Add(StatPosition statPos)
            {
                _list.Add(statPos);
            }

            /// <summary>
            /// Reading this has a side effect: with no positions it adds an empty one, so a newest
            /// position exists after every call.
            /// </summary>
            public StatPosition CurrentPosition
            {
                get
                {
                    if (Count == 0)
                        Add(new StatPosition());
                    return _list[Count - 1];
                }
            }

            /// <summary>
            /// Only a run of closed positions from the start is cached, and it never includes the
            /// newest position. Example: 5 positions with 0–3 closed and an empty cache. The scan
            /// stops at index 4, caches the sum of 0–3 with length 4, then adds the newest
            /// position. Later, with 6 positions, the scan resumes at 4, takes in position 4 if it
            /// is closed, and re-caches with length 5. The newest position is added unless
            /// closedOny is set and that position is still open.
            /// </summary>
            public double Sum(bool closedOny, Predicate<Trade> predicate, Func<Trade, double> field)
            {
                double sum;
                int lenBefore;
                TryGetCached(predicate, field, out sum, out lenBefore);
                if (lenBefore < Count - 1)
                {
                    var lenAfter = lenBefore;
                    while (lenAfter < Count - 1 && _list[lenAfter].Closed)
                        lenAfter++;
                    for (var i = lenBefore; i < lenAfter; i++)
                    {
                        foreach (var trade in _list[i].Trades)
                            if (predicate(trade))
                                sum += field(trade);
                    }
                    SaveToCache(predicate, field, sum, lenAfter);
                    // Positions between the cached run and the newest one are summed on every
                    // call, because the first of them is still open.
                    for (var i = lenAfter; i < Count - 1; i++)
                        foreach (var trade in _list[i].Trades)
                            if (predicate(trade))
                                sum += field(trade);
                }
                if (!closedOny || CurrentPosition.Closed)
                    foreach (var trade in CurrentPosition.Trades)
                        if (predicate(trade))
                            sum += field(trade);
                return sum;
            }

            private void SaveToCache(Predicate<Trade> predicate, Func<Trade, double> field, double sum, int len)
            {
                Dictionary<Func<Trade, double>, KeyValuePair<double, int>> ff;
                if (!Cach.TryGetValue(predicate, out ff))
                {
                    ff = new Dictionary<Func<Trade, double>, KeyValuePair<double, int>>();
                    Cach.Add(predicate, ff);
                }
                ff[field] = new KeyValuePair<double, int>(sum, len);
            }

            /// <summary>
            /// With no cache entry the sum starts at 0 over 0 positions, so the first call scans
            /// every position.
            /// </summary>
            private void TryGetCached(Predicate<Trade> predicate, Func<Trade, double> field, out double sum, out int lastLen)
            {
                Dictionary<Func<Trade, double>, KeyValuePair<double, int>> ff;
                KeyValuePair<double, int> sl;
                if (Cach.TryGetValue(predicate, out ff))
                {
                    if (ff.TryGetValue(field, out sl))
                    {
                        sum = sl.Key;
                        lastLen = sl.Value;
                        return;
                    }
                }
                sum = 0;
                lastLen = 0;
            }

            /// <summary>
            /// Returns null both for a missing position and for one with no trades, so callers may
            /// read element 0 once they have checked for null.
            /// </summary>
            internal TradeList GetList(int n)
            {
                var pos = GetPosition(n);
                return pos != null && pos.Trades.Count > 0 ? pos.Trades : null;
            }

            /// <summary>
            /// n counts back from the newest: with 3 positions, n = 0 gives index 2 and n = 2 gives
            /// index 0; a negative n or one of Count or more returns null.
            /// </summary>
            internal StatPosition GetPosition(int n)
            {
                var i = Count - n - 1;
                return 0 <= i && i < Count ? _list[i] : null;
            }
        }

        internal readonly Runner Runner;
        public readonly double InitialNetLiq;
        private HistoryTimeSeries MasterSeries { get { return Runner.MasterSeries; } }
        private StockArray stock { get { return Runner.History; } }
        internal IContract Contract { get { return Runner.ContractInfo.Contract; } }
        /// <summary>
        /// Per-side rate: the configured custom rate when that option is on, otherwise the
        /// contract's per-side commission, or 0 if the contract has none.
        /// </summary>
        [ELSynonym]
        public double Commission { get { return Config.CustomCommission ? Config.CustomCommissionRate : Contract.Commissions.Lookup(CommissionType.PerSide).IfNone(0); } }
        [ELSynonym]
        public double Slippage { get { return Config.Slippage; } }
        private StrategyHostConfig Config { get { return Runner.Config; } }
        /// <summary>
        /// Every trade in creation order, including split-off remainders; positions hold these same
        /// Trade objects.
        /// </summary>
        internal readonly TradeList Trades = new TradeList();
        StatPositions Positions = new StatPositions();
        /// <summary>
        /// When set, CompleteOrder ignores all fills.
        /// </summary>
        internal bool Fake;
        /// <summary>
        /// Cleared and refilled by PostCalculate.
        /// </summary>
        internal List<SubStats> SubStatsList = new List<SubStats>();

        internal Statistics(Runner runner)
        {
            Runner = runner;
            InitialNetLiq = Config.InitialNetLiq;
        }

        /// <summary>
        /// Builds two equity series. The daily series starts at InitialNetLiq and gets one point at
        /// each change of trade close date. The per-trade series has one point per trade, with
        /// element 0 replaced by InitialNetLiq. Each series gets plain, return-rate and log-return
        /// SubStats only when it has more than three points, and nothing is built with fewer than
        /// two trades.
        /// </summary>
        public void PostCalculate()
        {
            SubStatsList.Clear();
            if (Trades.Count > 1)
            {
                List<double> daily = new List<double>() { InitialNetLiq };
                double[] ntrades = new double[Trades.Count];

                for (int i = 1; i < Trades.Count; i++)
                {
                    // The point for a new close date is that day's first trade's starting equity
                    // plus its PnL.
                    if (Trades[i - 1].CloseTimestamp.Date != Trades[i].CloseTimestamp.Date)
                        daily.Add(Trades[i].InitialNetLiq + Trades[i].PnL);
                    ntrades[i] = Trades[i].InitialNetLiq + Trades[i].PnL;
                }
                ntrades[0] = InitialNetLiq;
                // K is the trading period in years; 730 days gives 2.
                var K = TradingPeriod.TotalDays / 365;
                if (daily.Count > 3)
                {
                    var x = daily.ToArray();
                    SubStatsList.Add(new SubStats("Daily", x, K, SharpeMode.Values));
                    SubStatsList.Add(new SubStats("Return Rates", x, K, SharpeMode.ReturnRate));
                    SubStatsList.Add(new SubStats("Log Return Rates", x, K, SharpeMode.LogReturnRate));
                }
                if (ntrades.Length > 3)
                {
                    // For the per-trade series K is divided by trades per day: 10 trades over 730
                    // days gives 2 / (10 / 730) = 146.
                    K = K / (ntrades.Length / TradingPeriod.TotalDays);
                    SubStatsList.Add(new SubStats("Trades", ntrades, K, SharpeMode.Values));
                    SubStatsList.Add(new SubStats("Return Rates", ntrades, K, SharpeMode.ReturnRate));
                    SubStatsList.Add(new SubStats("Log Return Rates", ntrades, K, SharpeMode.LogReturnRate));
                }
            }
        }

        /// <summary>
        /// Returns early for an unfilled order or in Fake mode. Otherwise it stamps the fill bar,
        /// then either exits an existing trade or records a new one.
        /// </summary>
        public void CompleteOrder(StrategyOrder order)
        {
            if (order.FilledQty == 0)
                return;
            if (Fake)
                return;

            // FillBar is the bar count of the master main series at the moment of the fill.
            order.FillBar = Runner.MasterSeries.MainSeries.Count;
            var isClosingTrade = false;
            Trade trade = null;
            // An exit looks for its entry trade first in the newest position, then in the one
            // before; if neither holds it, the fill is dropped.
            if (order.EntryOrder != null)
            {
                trade = Positions.CurrentPosition.Trades.FindEntry(order.EntryOrder);
                if (trade == null)
                {
                    var lst = Positions.GetList(1);
                    if (lst != null)
                        trade = lst.FindEntry(order.EntryOrder);
                }
                if (trade == null)
                    return;
            }
            else
            {
                // Trade numbers run from 1 in Trades order, and the new trade starts from the
                // current NetLiq.
                trade = new Trade(Trades.Count + 1, order, NetLiq, Commission);
                Trades.Add(trade);
                isClosingTrade = true;
            }

            if (!isClosingTrade)
            {
                trade.Exit(order, Config.Slippage);
                // A partial exit splits the trade. The exited trade keeps the filled quantity, and
                // a new Trade with the same entry order and starting equity carries the rest into
                // the newest position. For example, 5 held with 3 filled leaves 3 exited and 2
                // open.
                if (trade.Qty > order.FilledQty)
                {
                    var trade2 = new Trade(Trades.Count + 1, trade.EntryOrder, trade.InitialNetLiq, Commission);
                    trade2.Qty = trade.Qty - order.FilledQty;
                    trade.Qty = order.FilledQty;
                    Trades.Add(trade2);
                    Positions.CurrentPosition.Trades.Add(trade2);
                }
            }

            if (isClosingTrade)
            {
                if (Positions.CurrentPosition.Trades.Count > 0)
                {
                    // A new position starts when this entry's direction differs from the newest
                    // position's, or when the newest position has netted to zero; an empty newest
                    // position is reused.
                    if (Positions.CurrentPosition.Long != trade.EntryOrder.IsBuy || Positions.CurrentPosition.Trades.SumInt(TradeList.AllTrades, t => t.Pos) == 0)
                    {
                        Positions.Add(new StatPosition());
                    }
                }
                Positions.CurrentPosition.Trades.Add(trade);
                // The maxima are updated after the trade is added, so CurrentContracts and
                // CurrentEntries already include it.
                Positions.CurrentPosition.MaxContractsHeld = Math.Max(CurrentContracts, Positions.CurrentPosition.MaxContractsHeld);
                Positions.CurrentPosition.MaxEntries = Math.Max(CurrentEntries, Positions.CurrentPosition.MaxEntries);
                MaxContractsHeld = Math.Max(MaxContractsHeld, Positions.CurrentPosition.MaxContractsHeld);
            }
        }

        public DateTime MaxDrawdownDate { get; private set; }
        [ELSynonym("MaxIDDrawDown")]
        public double MaxDrawdownValue { get; private set; }
        public double MaxDrawdownPercent { get; private set; }
        public double MaxNetLiq { get; private set; }

        /// <summary>
        /// Counts only trades matched by ClosedTrades, while AvgTradeNetProfit below averages over
        /// AllTrades.
        /// </summary>
        [ELSynonym("TotalTrades")]
        public int TradesCount { get { return Trades.CountIf(TradeList.ClosedTrades); } }
        [ELSynonym("NumWinTrades")]
        public int WinningTrades { get { return Trades.CountIf(TradeList.ProfitTrade); } }
        [ELSynonym("NumLosTrades")]
        public int LosingTrades { get { return Trades.CountIf(TradeList.LossTrade); } }

        public double AvgTradeNetProfit { get { return Trades.Avg(TradeList.AllTrades, TradeList.GetPnL); } }
        public double AvgWinningTrade { get { return Trades.Avg(TradeList.ProfitTrade, TradeList.GetPnL); } }
        public double AvgLosingTrade { get { return Trades.Avg(TradeList.LossTrade, TradeList.GetPnL); } }
        [ELSynonym("LargestWinTrade")]
        public double LargestWinningTrade { get { return Trades.Largest(TradeList.ProfitTrade, TradeList.GetPnL, false); } }
        [ELSynonym("LargestLosTrade")]
        public double LargestLosingTrade { get { return -Trades.Largest(TradeList.LossTrade, TradeList.GetPnL, true); } }
        public double LargestWinningSequence { get { return Trades.LargestSequence(TradeList.ProfitTrade, TradeList.GetPnL, false); } }
        public double LargestLosingSequence { get { return -Trades.LargestSequence(TradeList.LossTrade, TradeList.GetPnL, true); } }
        [ELSynonym("MaxConsecWinners")]
        public int MaxConsecutiveWinningTrade { get { return Trades.Longest(TradeList.ProfitTrade); } }
        [ELSynonym("MaxConsecLosers")]
        public int MaxConsecutiveLosingTrade { get { return Trades.Longest(TradeList.LossTrade); } }

        public double AvgBarsTotalTrades { get { return Trades.AvgInt(TradeList.ClosedTrades, trade => trade.BarsInMarket); } }

        /// <summary>
        /// Divides the int total of bars over winning trades in all positions by a double count, so
        /// the fraction is kept; 25 bars over 2 trades gives 12.5, and no winners gives 0.
        /// </summary>
        [ELSynonym("AvgBarsWinTrade")]
        public double AvgBarsWinningTrades
        {
            get
            {
                var nbars = TotalBarsWinTrades;
                var count = Positions.Sum(false, TradeList.ProfitTrade, trade => 1);
                return count != 0 ? nbars / count : 0;
            }
        }
        [ELSynonym("AvgBarsLosTrade")]
        public double AvgBarsLosingTrades
        {
            get
            {
                var nbars = TotalBarsLosTrades;
                var count = Positions.Sum(false, TradeList.LossTrade, trade => 1);
                return count != 0 ? nbars / count : 0;
            }
        }
        /// <summary>
        /// Summed over every position, including the newest open one, and truncated to int.
        /// </summary>
        [ELSynonym]
        public int TotalBarsWinTrades { get { return (int)Positions.Sum(false, TradeList.ProfitTrade, trade => 1.0 * trade.BarsInMarket); } }
        [ELSynonym]
        public int TotalBarsLosTrades { get { return (int)Positions.Sum(false, TradeList.LossTrade, trade => 1.0 * trade.BarsInMarket); } }

        /// <summary>
        /// Percent of starting capital: an adjusted profit of 1500 on 10000 gives 15.
        /// </summary>
        public double ReturnOnInitialCapital { get { return 100.0 * AdjustedNetProfit / InitialNetLiq; } }
        /// <summary>
        /// Simple annualization: 21 percent over 730 days gives 10.5.
        /// </summary>
        public double AnnualReturnRate { get { return ReturnOnInitialCapital * 365 / (TradingPeriod.TotalDays); } }
        /// <summary>
        /// Compounded annualization: 21 percent over 730 days gives (1.21^0.5 − 1) × 100 = 10.
        /// </summary>
        public double AnnualReturnRateCapitalization { get { return (Math.Pow(1 + ReturnOnInitialCapital / 100, 365 / (TradingPeriod.TotalDays)) - 1) * 100; } }
        /// <summary>
        /// Runs from the first trade's open to the last master bar. With no trades FromDate is
        /// DateTime.MinValue, and with no bars EndDate is the current clock time.
        /// </summary>
        public TimeSpan TradingPeriod { get { return EndDate - FromDate; } }
        /// <summary>
        /// GrossProfit and GrossLoss use the cached position sums and include the newest position,
        /// whether open or not.
        /// </summary>
        [ELSynonym]
        public double GrossProfit { get { return Positions.Sum(false, TradeList.ProfitTrade, TradeList.GetPnL); } }
        [ELSynonym]
        public double GrossLoss { get { return Positions.Sum(false, TradeList.LossTrade, TradeList.GetPnL); } }
        /// <summary>
        /// Recomputed from the trade lists on every read; CompleteOrder uses it as a new trade's
        /// starting equity.
        /// </summary>
        public double NetLiq { get { return InitialNetLiq + AdjustedNetProfit; } }
        /// <summary>
        /// Bars from the first trade's open to the end: with 100 bars and Find returning 40, the
        /// result is 60. When Find returns the bar count itself, the result is the count minus one,
        /// and an empty series gives 0.
        /// </summary>
        public int BarCount
        {
            get
            {
                var res = 0;
                if (MasterSeries.MainSeries.Count > 0)
                {
                    res = MasterSeries.Find(FromDate);
                    if (res == MasterSeries.MainSeries.Count) res--;
                    else res = MasterSeries.MainSeries.Count - res;
                }
                return res;
            }
        }
        public DateTime FromDate { get { return Trades.Count > 0 ? Trades[0].OpenTimestamp : DateTime.MinValue; } }
        public DateTime EndDate { get { return BarCount > 0 ? MasterSeries.MainSeries[MasterSeries.MainSeries.Count - 1].Timestamp : DateTime.Now; } }
        [ELSynonym("NetProfit")]
        public double TotalNetProfit { get { return GrossLoss + GrossProfit; } }
        /// <summary>
        /// Commission and slippage totals are added exactly as each Trade stores them, so their
        /// sign there decides whether they lower the profit.
        /// </summary>
        public double AdjustedNetProfit { get { return TotalNetProfit + TotalCommission + TotalSlippage; } }
        public double AdjustedGrossProfit { get { return Trades.Sum(TradeList.ProfitTrade, t => t.AdjustedPnL); } }
        public double AdjustedGrossLoss { get { return Trades.Sum(TradeList.LossTrade, t => t.AdjustedPnL); } }
        public int TradedQty { get { return Trades.SumInt(TradeList.AllTrades, t => t.TradedQty); } }
        public double TotalCommission { get { return Trades.Sum(TradeList.AllTrades, t => t.Commission); } }
        public double TotalSlippage { get { return Trades.Sum(TradeList.AllTrades, t => t.Slippage); } }
        /// <summary>
        /// With no losing trades the divisor is 0, which gives infinity, or NaN when profit is also
        /// 0.
        /// </summary>
        public double ProfitFactor { get { return AdjustedGrossProfit / Math.Abs(AdjustedGrossLoss); } }
        public override string ToString()
        {
            return "Back-Test Statistics";
        }

        /// <summary>
        /// Takes the back test's own Trade objects and rebinds their LastPrice to this runner's
        /// contract, so the back-test instance sees the rebinding too. Positions share the
        /// back-test list, and the sub-stats are then rebuilt.
        /// </summary>
        internal void CopyBackTestResults(Statistics backTestStats)
        {
            Trades.Clear();
            Trades.AddRange(backTestStats.Trades);
            foreach (var t in Trades)
                t.LastPrice = () => Runner.ContractInfo.LastPrice;

            Positions = new StatPositions(backTestStats.Positions);
            PostCalculate();
        }

        /// <summary>
        /// Entry time of position n is the earliest OpenTimestamp among its trades, split-off parts
        /// included.
        /// </summary>
        public DateTime EntryDateTime(int n)
        {
            var trades = Positions.GetList(n);
            if (trades != null)
            {
                var real = trades[0].OpenTimestamp;
                foreach (var trade in trades)
                    if (real > trade.OpenTimestamp)
                        real = trade.OpenTimestamp;
                return real;
            }
            return DateTime.MinValue;
        }
        /// <param name="n">O - current, 1 - previous 1, 2 - previous 2 etc.</param>
        [ELSynonym]
        public int EntryTime(int n)
        {
            // A missing position yields 0 rather than a converted DateTime.MinValue.
            var dt = EntryDateTime(n);
                return dt == DateTime.MinValue ? 0 : DateTimeEL.ToHM(dt);
        }
        /// <param name="n">O - current, 1 - previous 1, 2 - previous 2 etc.</param>
        [ELSynonym]
        public int EntryDate(int n)
        {
            var dt = EntryDateTime(n);
            return dt == DateTime.MinValue ? 0 : DateTimeEL.ToYMD(dt);
        }

        [ELSynonym]
        public int BarsSinceEntry(int n)
        {
            var dt = EntryDateTime(n);
            if (dt != DateTime.MinValue)
            {
                // Counts bars after the entry bar: with 100 bars and the entry found at index 95,
                // the result is 4.
                var idx = MasterSeries.Find(dt);
                return MasterSeries.MainSeries.Count - idx - 1;
            }
            return 0;
        }
        /// <summary>
        /// Uses the fill price of the earliest-opened trade; on equal timestamps the first trade in
        /// list order wins.
        /// </summary>
        [ELSynonym]
        public double EntryPrice(int n)
        {
            var trades = Positions.GetList(n);
            if (trades != null)
            {
                var price = trades[0].EntryOrder.AvgFillPrice;
                var real = trades[0].OpenTimestamp;
                foreach (var trade in trades)
                    if (real > trade.OpenTimestamp)
                    {
                        real = trade.OpenTimestamp;
                        price = trade.EntryOrder.AvgFillPrice;
                    }
                return price;
            }
            return 0;
        }
        /// <summary>
        /// Quantity-weighted over the still-open trades of the newest position: 2 at 100 and 1 at
        /// 103 give 101. With nothing open it returns 0.
        /// </summary>
        [ELSynonym]
        public double AvgEntryPrice
        {
            get
            {
                var trades = Positions.GetList(0);
                if (trades != null)
                {
                    double sum = 0;
                    int cnt = 0;
                    foreach (var trade in trades)
                        if (!trade.Closed)
                        {
                            sum += trade.EntryPrice * trade.Qty;
                            cnt += trade.Qty;
                        }
                    return cnt != 0 ? sum / cnt : 0;
                }
                return 0;
            }
        }

        /// <summary>
        /// Latest CloseTimestamp among the closed trades of position n. It is DateTime.MinValue
        /// when none has closed, which the callers below turn into 0.
        /// </summary>
        public DateTime ExitDateTime(int n)
        {
            var trades = Positions.GetList(n);
            if (trades != null)
            {
                var real = DateTime.MinValue;
                foreach (var trade in trades)
                    if (trade.Closed && real < trade.CloseTimestamp)
                        real = trade.CloseTimestamp;
                return real;
            }
            return DateTime.MinValue;
        }
        /// <param name="n">O - current, 1 - previous 1, 2 - previous 2 etc.</param>
        [ELSynonym]
        public int BarsSinceExit(int n)
        {
            var dt = ExitDateTime(n);
            if (dt != DateTime.MinValue)
            {
                var idx = MasterSeries.Find(dt);
                return MasterSeries.MainSeries.Count - idx - 1;
            }
            return 0;
        }
        /// <param name="n">O - current, 1 - previous 1, 2 - previous 2 etc.</param>
        [ELSynonym]
        public int ExitTime(int n)
        {
            var dt = ExitDateTime(n);
            return dt == DateTime.MinValue ? 0 : DateTimeEL.ToHM(dt);
        }
        /// <param name="n">O - current, 1 - previous 1, 2 - previous 2 etc.</param>
        [ELSynonym]
        public int ExitDate(int n)
        {
            var dt = ExitDateTime(n);
            return dt == DateTime.MinValue ? 0 : DateTimeEL.ToYMD(dt);
        }
        /// <summary>
        /// Exit price of the trade that closed last; 0 when no trade in the position is closed.
        /// </summary>
        [ELSynonym]
        public double ExitPrice(int n)
        {
            var trades = Positions.GetList(n);
            if (trades != null)
            {
                double res = 0;
                var real = DateTime.MinValue;
                foreach (var trade in trades)
                    if (trade.Closed && real < trade.CloseTimestamp)
                    {
                        res = trade.ExitPrice;
                        real = trade.CloseTimestamp;
                    }
                return res;
            }
            return 0;
        }

        #region Stat Functions
        /// <param name="n"> 0 - current, 1 - previous 1, 2 - previous 2 etc.</param>
        public int GetPosition(int n)
        {
            var trades = Positions.GetList(n);
            return trades != null ? trades.SumInt(TradeList.AllTrades, trade => trade.Pos) : 0;
        }
        [ELSynonym]
        public int CurrentContracts { get { return Math.Abs(GetPosition(0)); } }
        /// <param name="n"> 0 - current, 1 - previous 1, 2 - previous 2 etc.</param>
        [ELSynonym]
        public int MarketPosition(int n) { return Math.Sign(GetPosition(n)); }
        [ELSynonym]
        public int CurrentShares { get { return CurrentContracts; } }
        /// <summary>
        /// Per-contract figures divide by the current absolute position and give 0 when flat;
        /// MaxProfit 300 with 3 contracts gives 100.
        /// </summary>
        [ELSynonym]
        public double MaxContractProfit { get { return CurrentContracts != 0 ? Positions.CurrentPosition.MaxProfit / CurrentContracts : 0; } }
        [ELSynonym]
        public double ContractProfit { get { var x = Positions.GetList(0); return x != null && CurrentContracts != 0 ? x.Sum(TradeList.AllTrades, TradeList.GetPnL) / CurrentContracts : 0; } }
        /// <param name="n">0 - current, 1 - previous 1, 2 - previous 2 etc.</param>
        [ELSynonym]
        public int MaxContracts(int n)
        {
            var p = Positions.GetPosition(n);
            return p != null ? p.MaxContractsHeld : 0;
        }
        /// <param name="n">0 - current, 1 - previous 1, 2 - previous 2 etc.</param>
        [ELSynonym]
        public int MaxShares(int n) { return MaxContracts(n); }

        /// <summary>
        /// Largest CurrentContracts seen over the whole run, raised on each new entry in
        /// CompleteOrder.
        /// </summary>
        [ELSynonym]
        public int MaxContractsHeld { get; private set; }
        [ELSynonym]
        public int MaxSharesHeld { get { return MaxContractsHeld; } }
        [ELSynonym]
        public int MaxEntries(int n)
        {
            var p = Positions.GetPosition(n);
            return p != null ? p.MaxEntries : 0;
        }
        /// <summary>
        /// Counts open trades in the newest position, so a partially exited entry contributes its
        /// open remainder.
        /// </summary>
        [ELSynonym]
        public int CurrentEntries
        {
            get
            {
                var trades = Positions.GetList(0);
                if (trades != null)
                {
                    var cnt = 0;
                    foreach (var trade in trades)
                        if (!trade.Closed)
                            cnt++;
                    return cnt;
                }
                return 0;
            }
        }
        /// <param name="n">0 - current, 1 - previous 1, 2 - previous 2 etc.</param>
        [ELSynonym]
        public double PositionProfit(int n) { var x = Positions.GetList(n); return x != null ? x.Sum(TradeList.AllTrades, TradeList.GetPnL) : 0; }
        /// <param name="n">0 - current, 1 - previous 1, 2 - previous 2 etc.</param>
        [ELSynonym]
        public double MaxPositionProfit(int n)
        {
            var p = Positions.GetPosition(n);
            return p != null ? p.MaxProfit : 0;
        }
        /// <param name="n">0 - current, 1 - previous 1, 2 - previous 2 etc.</param>
        [ELSynonym]
        public double MaxPositionLoss(int n)
        {
            var p = Positions.GetPosition(n);
            return p != null ? p.MaxLoss : 0;
        }
        #endregion

        /// <summary>
        /// Each call updates the newest position's extremes, then the run-wide drawdown.
        /// MaxDrawdownValue is the lowest MaxLoss of any position, starting from 0. Its percent is
        /// measured against the first trade's starting equity, so a MaxLoss of −500 on 10000 gives
        /// 5. MaxNetLiq is that starting equity plus the position's MaxLoss, 9500 in this example.
        /// </summary>
        internal void RefreshStats(DateTime CurrentTime)
        {
            // Skips an empty newest position, including one that reading CurrentPosition has just
            // created.
            if (Positions.CurrentPosition.Trades.Count > 0)
            {
                Positions.CurrentPosition.RefreshPnL(CurrentTime);
                var drawdown = Positions.CurrentPosition.MaxLoss;
                if (drawdown < this.MaxDrawdownValue)
                {
                    this.MaxDrawdownValue = drawdown;
                    this.MaxDrawdownDate = CurrentTime;
                    this.MaxDrawdownPercent = 100 * Math.Abs(drawdown / Positions.CurrentPosition.Trades[0].InitialNetLiq);
                }
                var netLiq = drawdown + Positions.CurrentPosition.Trades[0].InitialNetLiq;
                if (MaxNetLiq < netLiq)
                    MaxNetLiq = netLiq;
            }
        }
    }
}
