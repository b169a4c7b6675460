/*
 * Collects a strategy's entry and exit signals for a bar and groups them into strategy positions
 * according to the pyramiding setting. It then turns them into working orders that are sent,
 * modified or cancelled through abstract hooks supplied by a subclass. EntryOrder and ExitOrder
 * only queue signals; FlushPreparedOrders sorts them into positions and the shared exit list, then
 * runs ExecuteHotOrders. That step picks the orders to work, adds built-in profit, stop, breakeven
 * and trailing exits from CheckExits, and passes the result to SendToExecution. Completed is the
 * fill or cancel callback that updates positions and re-evaluates them. NewBarReset clears per-bar
 * state, and ExportSignals copies another engine's positions and orders into this one.
 */
namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    using Api;
    using Api.Values;
    using Api.Values.Orders;
    using EL.Runtime;
    using Filtering;
    using LanguageExt;
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Utils;
    using Api.Utils;
    using WinForms.Classes.Drafts;
    using WinForms.Classes.Global;
    /// <summary>
    /// Subclasses supply order creation, sending, modifying and cancelling. They may also override
    /// CreatePositions, ActivateOnClose, ExitOnClose, SetContext and Dispose.
    /// </summary>
    public abstract class TradeEngine : IDisposable
    {
        /// <summary>
        /// Signals queued by EntryOrder and ExitOrder during a calculation. They are emptied by
        /// FlushPreparedOrders and NewBarReset.
        /// </summary>
        readonly List<StrategyOrder> _preparedOrders = new List<StrategyOrder>();
        /// <summary>
        /// Holds exit signals plus the flushed entry signals. ExecuteHotOrders offers this list as
        /// candidate exits for every open position. ClearStrategyPositions keeps AnchorOnEntry
        /// exits across bars while an open position's entry order still matches them.
        /// </summary>
        readonly OrderList _exits = new OrderList();
        /// <summary>
        /// Keyed by sender ID, with the inner map holding the names of that sender's intrabar
        /// entries that have filled. ExcludeIntrabarReoccurredSignals reads it to drop repeated
        /// intrabar entries. It is cleared on non-intrabar bar resets.
        /// </summary>
        readonly Dictionary<int, Dictionary<string, bool>> _restrictedIntrabarSignals = new Dictionary<int, Dictionary<string, bool>>();
        /// <summary>
        /// SetShowOnly clamps this to at least 1, and NewBarReset puts it back to int.MaxValue
        /// outside intrabar mode.
        /// </summary>
        protected int _ShowOnlyQuantity = int.MaxValue;
        /// <summary>
        /// The Set* methods write these settings and CheckExits reads them. NewBarReset replaces
        /// them with a fresh instance unless IntrabarOrders is set, so exit settings must be set
        /// again on every bar.
        /// </summary>
        internal ExitStrategySettings ExitStrategySettings = new ExitStrategySettings();
        public readonly StrategyPositionList Positions;
        /// <summary>
        /// When true, NewBarReset keeps exit settings, positions and intrabar fill records, and
        /// FlushPreparedOrders filters repeated intrabar entries. ExitOnClose clears it before
        /// flushing.
        /// </summary>
        public bool IntrabarOrders;
        /// <summary>
        /// Set through SetContext; Duplicate points it at each source order's sender just before
        /// calling CreateOrder.
        /// </summary>
        internal IStrategy CurrentContextStrategy;
        internal readonly Runner Runner;
        /// <summary>
        /// Called for each working order when ProcessWorkingPositions finds the exported working
        /// set equal to the existing one.
        /// </summary>
        internal readonly Action<StrategyOrder> RegisterOrder;

        /// <summary>
        /// Both arguments are required and throw ArgumentNullException when null. CreatePositions
        /// is virtual and called here, so an override runs before a derived class's constructor
        /// body.
        /// </summary>
        internal TradeEngine(Runner runner, Action<StrategyOrder> registerOrder)
        {
            Runner = runner ?? throw new ArgumentNullException(nameof(runner));
            RegisterOrder = registerOrder ?? throw new ArgumentNullException(nameof(registerOrder));
            Positions = CreatePositions();
        }

        public Pyramiding Pyramiding => Runner.Config.Pyramiding;

        public int TradeSize => Runner.Config.TradeSize;

        /// <summary>
        /// Signed total across positions: positive means net long and negative means net short, as
        /// ExitOnClose uses it.
        /// </summary>
        public int SummaryOpenPosition => Positions.Sum(sp => sp.NetPos);

        /// <summary>
        /// Average entry price weighted by signed NetPos. For example, 2 long at 100 plus 1 long at
        /// 103 gives (200 + 103) / 3 = 101. It returns NaN when the weights sum to zero, including
        /// when long and short positions cancel out.
        /// </summary>
        public double AvgPriceOpenPosition
        {
            get
            {
                double sum = 0.0;
                int qty = 0;

                foreach (StrategyPosition position in Positions)
                {
                    sum += position.NetPos * position.AvgPosPrice;
                    qty += position.NetPos;
                }
                if (qty == 0)
                    return double.NaN;
                return sum / qty;
            }
        }

        /// <summary>
        /// Flattens every position's working orders.
        /// </summary>
        public IEnumerable<StrategyOrder> WorkingOrders => Positions.SelectMany(sp => sp.Working);

        ContractInfo ContractInfo => Runner.ContractInfo;

        public int TotalNetPos => Positions.Sum(g => g.NetPos);

        /// <summary>
        /// Re-evaluates every position with onClose set, so only orders meant for the bar close are
        /// chosen.
        /// </summary>
        public virtual void ActivateOnClose()
        {
            ExecuteHotOrders(true);
        }

        #region GENERATED ORDERS
        /// <summary>
        /// The entryOrderName ties an exit to the entry it closes, and total marks orders whose
        /// quantity is drawn from a shared pool in CalculateTotals.
        /// </summary>
        protected internal abstract StrategyOrder CreateOrder(UINewOrderDraft draft, string orderName, SignalFlags signalFlags, string entryOrderName, bool total);

        protected abstract void SendToExecution(List<StrategyOrder> orders);

        protected abstract void Modify(StrategyOrder original, StrategyOrder modify);

        protected abstract void Cancel(StrategyOrder order);

        /// <summary>
        /// The quantity is passed through unchanged. A draft quantity of -1 is later replaced by
        /// the full position size in ExecuteHotOrders.
        /// </summary>
        public void ExitOrder(OrderSide side, int quantity, OrderType type, double price, string orderName, SignalFlags signalFlags, string entryOrderName, bool total)
        {
            // A price count above zero means the order type carries a price, so a NaN price makes
            // the signal be ignored.
            if (Global.Client.Orders.Drafts.GetPriceCount(type) > 0 && double.IsNaN(price))
                return;
            if (string.IsNullOrEmpty(orderName))
                orderName = side == OrderSide.Buy ? "Cover" : side.ToString();
            var draft = CreateDraft(side, quantity, type, price);
            StrategyOrder order = CreateOrder(draft, orderName, signalFlags, entryOrderName, total);
            _preparedOrders.Add(order);
        }

        /// <summary>
        /// Non-positive quantities fall back to the configured TradeSize. The default name is
        /// "Short" for sells and the side name otherwise.
        /// </summary>
        public void EntryOrder(OrderSide side, int quantity, OrderType type, double price, string orderName, SignalFlags signalFlags)
        {
            if (Global.Client.Orders.Drafts.GetPriceCount(type) > 0 && double.IsNaN(price))
                return;
            if (string.IsNullOrEmpty(orderName))
                orderName = side == OrderSide.Sell ? "Short" : side.ToString();
            if (quantity < 1)
                quantity = TradeSize;
            var draft = CreateDraft(side, quantity, type, price);
            StrategyOrder order = CreateOrder(draft, orderName, signalFlags, null, false);
            _preparedOrders.Add(order);
        }
        #endregion

        #region SIGNAL EXPORT
        /// <summary>
        /// The mapping goes from source order ID to its copy. It is filled as copies are made so
        /// later duplicates can re-link their Original and EntryOrder references. The ticket
        /// counter is reset and then raised to the highest ticket found in the source.
        /// </summary>
        internal void ExportSignals(TradeEngine tradeEngine)
        {
            if (tradeEngine == null)
                return;
            var mapping = new Dictionary<int, StrategyOrder>();
            TestStrategyOrder.Tickets = 0;
            List<StrategyPosition> exporting = GetPositions(tradeEngine);
            _exits.Clear();
            _exits.AddRange(Duplicate(tradeEngine._exits, mapping));
            _restrictedIntrabarSignals.Clear();
            // The inner dictionaries are added by reference, so both engines share them.
            foreach (var pair in tradeEngine._restrictedIntrabarSignals)
                _restrictedIntrabarSignals.Add(pair.Key, pair.Value);
            var newPositions = ProcessNewPositions(exporting, mapping);
            ProcessWorkingPositions(newPositions, mapping);
            // Positions reused by ProcessNewPositions were already taken out of Positions. So this
            // snapshot holds only unmatched old positions, whose working orders are cancelled.
            var toRemove = Positions.ToArray();
            Positions.Clear();
            toRemove.ForEach(pos => Cancel(pos.Working));
            newPositions.ForEach(pos => Positions.Add(pos.Key));
        }

        /// <summary>
        /// Copies the source list and, while scanning it, raises the ticket counter to the highest
        /// completed or working ticket number.
        /// </summary>
        List<StrategyPosition> GetPositions(TradeEngine tradeEngine)
        {
            var positions = new List<StrategyPosition>(tradeEngine.Positions);
            foreach (StrategyPosition position in positions)
            {
                FindMaxTicketNumber(position.Completed);
                FindMaxTicketNumber(position.Working);
            }
            return positions;
        }
        /// <summary>
        /// Reuses a local position with the same order name and timestamp, or creates one. A reused
        /// position is removed from Positions so ExportSignals does not cancel it. Completed orders
        /// are cloned and mapped before entries are duplicated, so entries can link to them. The
        /// returned pairs are (local, source).
        /// </summary>
        List<KeyValuePair<StrategyPosition, StrategyPosition>> ProcessNewPositions(List<StrategyPosition> exporting, Dictionary<int, StrategyOrder> mapping)
        {
            var newPositions = new List<KeyValuePair<StrategyPosition, StrategyPosition> >();
            foreach (StrategyPosition position in exporting)
            {
                StrategyPosition newPosition = Positions.Find(position.OrderName, position.Timestamp);
                if (newPosition == null)
                    newPosition = new StrategyPosition(this, position.OrderName);
                else
                    Positions.Remove(newPosition);
                newPositions.Add(new KeyValuePair<StrategyPosition, StrategyPosition>(newPosition, position));
                newPosition.Completed.Clear();
                foreach (var e in position.Completed)
                {
                    var order = e.Clone(true);
                    mapping[e.ID] = order;
                    newPosition.Completed.Add(order);
                }
                newPosition.Completed.Assign(newPosition);
                newPosition.Entries.Clear();
                newPosition.Entries.AddRange(Duplicate(position.Entries, mapping));
                newPosition.Entries.Assign(newPosition);
                // The cloned completed orders are also registered in the host-wide order
                // collection.
                Host.StrategyOrders.AddRange(newPosition.Completed);
            }
            return newPositions;
        }

        /// <summary>
        /// For each pair, duplicates the source working orders. If they match the local working
        /// set, only generated info is refreshed and the orders re-registered. Otherwise they are
        /// modified in place when CanBeModified allows, or cancelled and replaced.
        /// </summary>
        void ProcessWorkingPositions(List<KeyValuePair<StrategyPosition, StrategyPosition>> newPositions, Dictionary<int, StrategyOrder> mapping)
        {
            foreach (var pair in newPositions)
            {
                var newPosition = pair.Key;
                var position = pair.Value;
                var mapped = Duplicate(position.Working, mapping);
                mapped.Assign(newPosition);
                if (newPosition.Working.IsEqual(mapped, true))
                {
                    newPosition.Working.UpdateGenerated(mapped);
                    foreach (var o in newPosition.Working)
                        RegisterOrder(o);
                    continue;
                }
                if (CanBeModified(mapped, newPosition.Working))
                    Modify(newPosition.Working, mapped);
                else
                {
                    Cancel(newPosition.Working);
                    newPosition.Working.Clear();
                    newPosition.Working.AddRange(mapped);
                    SendToExecution(newPosition.Working);
                }
            }
        }
        #endregion

        #region EXIT STRATEGY
        /// <summary>
        /// Must run at the start of each bar. Outside intrabar mode it also resets exit settings
        /// and the show-only quantity before pruning positions and exits.
        /// </summary>
        internal void NewBarReset()
        {
            if (!IntrabarOrders)
            {
                ExitStrategySettings = new ExitStrategySettings();
                _ShowOnlyQuantity = int.MaxValue;
            }
            ClearStrategyPositions();
            _preparedOrders.Clear();
        }

        /// <summary>
        /// Queues a market order that flattens the combined net position, lets on-close orders be
        /// evaluated, then flushes. IntrabarOrders is cleared first so the flush does not filter
        /// signals.
        /// </summary>
        internal virtual void ExitOnClose()
        {
            int totalPosition = Positions.Sum(sp => sp.NetPos);
            if (totalPosition == 0)
                return;
            ExitOrder(totalPosition > 0 ? OrderSide.Sell : OrderSide.Buy,
                Math.Abs(totalPosition), OrderType.Market, 0, "Exit on Close", SignalFlags.None, string.Empty, total:false);
            ActivateOnClose();
            IntrabarOrders = false;
            FlushPreparedOrders();
        }

        /// <summary>
        /// Aligns the price down to a tick after adding a small epsilon. With tick 0.25, a price of
        /// 100.6 becomes 402 ticks, or 100.5. Order types without a price keep no price.
        /// </summary>
        internal UINewOrderDraft CreateDraft(OrderSide side, int quantity, OrderType type, double price)
        {
            var draft = new UINewOrderDraft
            {
                Side = side,
                Quantity = quantity,
                Type = type,
                Contract = ContractInfo.Contract
            };
            double alignedPrice = Math.Truncate((price + GFTools.Eps) / draft.Contract.TickSize) * draft.Contract.TickSize;
            bool isLimit = StrategyOrder.IsLimitOrder(type, side, ContractInfo.LastPrice, price);
            // Since && binds tighter than ||, this covers sell limits and priced non-limit buys.
            if (isLimit && side == OrderSide.Sell || draft.GetPriceCount() > 0 && !isLimit && side == OrderSide.Buy)
            {
                // Rounds up one tick when truncation fell more than half a Point below the
                // request. If Point were 0.25, 100.7 truncates to 100.5, and 100.625 < 100.7, so
                // the price becomes 100.75.
                if (alignedPrice + ContractInfo.Point / 2 < price)
                    alignedPrice += draft.Contract.TickSize;
            }
            if (draft.GetPriceCount() > 0)
                draft.Price = alignedPrice;
            return draft;
        }
 
        [ELSynonym]
        public void SetStopPosition()
        {
            ExitStrategySettings.StopAmountMode = StopAmountMode.Position;
        }
        [ELSynonym]
        public void SetStopShare()
        {
            // Share mode and contract mode are the same setting.
            SetStopContract();
        }
        [ELSynonym]
        public void SetStopContract()
        {
            ExitStrategySettings.StopAmountMode = StopAmountMode.Contract;
        }
        [ELSynonym]
        public void SetBreakEven(double FloorAmount)
        {
            ExitStrategySettings.BreakEvenFloorAmount = FloorAmount;
        }
        [ELSynonym]
        public void SetExitOnClose()
        {
            ExitStrategySettings.ExitOnClose = true;
        }
        [ELSynonym]
        public void SetDollarTrailing(double Amount)
        {
            ExitStrategySettings.DollarTrailingAmount = Amount;
        }
        [ELSynonym]
        public void SetPercentTrailing(double FloorAmount, double Amount)
        {
            ExitStrategySettings.PercentTrailingFloorAmount = FloorAmount;
            ExitStrategySettings.PercentTrailingAmount = Amount;
        }
        [ELSynonym]
        public void SetProfitTarget(double Amount)
        {
            ExitStrategySettings.ProfitTargetAmount = Amount;
        }

        [ELSynonym]
        public void SetStopLoss(double Amount)
        {
            ExitStrategySettings.StopLossAmount = Amount;
        }

        [ELSynonym]
        public void SetShowOnly(double Amount)
        {
            // The cast truncates and the result is at least 1, so 3.9 gives 3 and 0.4 gives 1.
            _ShowOnlyQuantity = Math.Max((int)Amount, 1);
        }


        /// <summary>
        /// Runs the built-in exits against each position's current working orders on a snapshot of
        /// Positions. It sends only when the computed set differs, and returns true if any
        /// position's orders were sent or modified.
        /// </summary>
        public bool CheckExitStrategies()
        {
            var anySent = false;
            foreach (var sp in new List<StrategyPosition>(Positions))
            {
                var exits = CheckExits(sp, sp.Working, false);
                if (exits != null && !sp.Working.IsEqual(exits, false))
                    if (SendToExecution(sp, false, exits))
                        anySent = true;
            }
            return anySent;
        }

        /// <summary>
        /// Returns null when the position is flat or any regular order is a market order, leaving
        /// the caller's orders as they are. On close it only builds the exit-on-close market order.
        /// Otherwise it computes a profit-target price and the nearest of the stop-type prices. It
        /// keeps regular orders that already do the job, and returns the generated orders or null.
        /// </summary>
        internal OrderList CheckExits(StrategyPosition sp, OrderList regularOrders, bool OnClose)
        {
            int totalNetPos = sp.NetPos;
            if (totalNetPos == 0)
                return null;
            foreach (StrategyOrder fi in regularOrders)
                if (fi.IsMarket)
                    return null;
            StrategyOrder entryFirstOrder = sp.EntryOrder;
            string entryFirstOrderName = entryFirstOrder.OrderName;
            if (OnClose)
            {
                if (ExitStrategySettings.ExitOnClose)
                {
                    var newOrders = new OrderList();
                    var side = totalNetPos > 0 ? OrderSide.Sell : OrderSide.Buy;
                    var order = CreateOrder(CreateDraft(side, Math.Abs(totalNetPos), OrderType.Market, 0), "Exit On Close", SignalFlags.None, entryFirstOrderName, false);
                    order.EntryOrder = entryFirstOrder;
                    newOrders.Add(order);
                    return newOrders;
                }
                return null;
            }
            int totalShares = TotalNetPos;
            double profitPrice = double.NaN;
            double stopPrice = double.NaN;
            string stopOrderName = null;

            // In contract mode the PnL and its divisor are those of the first entry for one
            // contract. In position mode they are the current position profit and the absolute
            // total net position across all positions.
            double currentPnL = Runner.Statistics.PositionProfit(0);
            double posPnL = ExitStrategySettings.StopAmountMode == StopAmountMode.Contract ? entryFirstOrder.ContractPnL : currentPnL;
            int PnLCount = ExitStrategySettings.StopAmountMode == StopAmountMode.Contract ? 1 : Math.Abs(totalShares);
            bool isLong = totalNetPos > 0;

            if (!double.IsNaN(ExitStrategySettings.ProfitTargetAmount))
            {
                double targetPnL = ExitStrategySettings.ProfitTargetAmount;
                profitPrice = GetExitPnLPrice(posPnL, targetPnL, PnLCount, isLong, true);
            }

            if (!double.IsNaN(ExitStrategySettings.StopLossAmount))
            {
                // A stop loss is a negative target PnL, so GetExitPnLPrice places it on the losing
                // side of the last price.
                double targetPnL = -ExitStrategySettings.StopLossAmount;
                stopPrice = GetExitPnLPrice(posPnL, targetPnL, PnLCount, isLong, false);
                stopOrderName = "Stop Loss";
            }

            // Breakeven activates once the maximum gain reaches the floor, and then places a stop
            // at zero PnL.
            if (!double.IsNaN(ExitStrategySettings.BreakEvenFloorAmount))
            {
                double minGain = ExitStrategySettings.BreakEvenFloorAmount;
                double gain = ExitStrategySettings.StopAmountMode == StopAmountMode.Position ? Runner.Statistics.MaxPositionProfit(0) : entryFirstOrder.MaxContractPnL;
                if (LessOrEqual(minGain, gain))
                {
                    double breakevenStop = GetExitPnLPrice(posPnL, 0, PnLCount, isLong, false);
                    stopPrice = GetNearest(stopPrice, breakevenStop, "Breakeven", isLong, ref stopOrderName);
                }
            }

            if (!double.IsNaN(ExitStrategySettings.DollarTrailingAmount))
            {
                double trailAmount = ExitStrategySettings.DollarTrailingAmount;
                double maxPositionProfit = ExitStrategySettings.StopAmountMode == StopAmountMode.Position ? Runner.Statistics.MaxPositionProfit(0) : entryFirstOrder.MaxContractPnL;
                // Trails a fixed amount below the maximum profit. A max of 500 with a trail of 200
                // targets a PnL of 300.
                double dollarStop = GetExitPnLPrice(posPnL, maxPositionProfit - trailAmount, PnLCount, isLong, false);
                stopPrice = GetNearest(stopPrice, dollarStop, "$ Trailing Stop", isLong, ref stopOrderName);
            }

            if (!double.IsNaN(ExitStrategySettings.PercentTrailingFloorAmount) && !double.IsNaN(ExitStrategySettings.PercentTrailingAmount))
            {
                double floorAmount = ExitStrategySettings.PercentTrailingFloorAmount;
                double maxPositionProfit = ExitStrategySettings.StopAmountMode == StopAmountMode.Position ? Runner.Statistics.MaxPositionProfit(0) : entryFirstOrder.MaxContractPnL;
                if (LessOrEqual(floorAmount, maxPositionProfit))
                {
                    // The trail is a percentage of the maximum profit. A max of 400 at 25% gives a
                    // step of 100 and a target PnL of 300.
                    double percentStep = maxPositionProfit * ExitStrategySettings.PercentTrailingAmount / 100;
                    double percentStop = GetExitPnLPrice(posPnL, maxPositionProfit - percentStep, PnLCount, isLong, false);
                    stopPrice = GetNearest(stopPrice, percentStop, "% Trailing Stop", isLong, ref stopOrderName);
                }
            }

            if (!double.IsNaN(profitPrice) || !double.IsNaN(stopPrice))
            {
                var orderSide = isLong ? OrderSide.Sell : OrderSide.Buy;
                int shares = Math.Abs(totalNetPos);
                StrategyOrder profitOrder = null;
                StrategyOrder stopOrder = null;
                // For a long, positive deltas mean the target is above the last price and the stop
                // below it. The sign flip below gives shorts the same meaning.
                double profitDelta = profitPrice - ContractInfo.LastPrice;
                double lossDelta = ContractInfo.LastPrice - stopPrice;
                if (!isLong)
                {
                    profitDelta = -profitDelta;
                    lossDelta = -lossDelta;
                }
                foreach (var o in regularOrders)
                {
                    // Orders already generated by this method are skipped, so only the strategy's
                    // own orders can stand in for a generated one.
                    if (o.IsStopExit)
                        continue;
                    if (o.IsLimit)
                    {
                        // A regular limit replaces the generated target when there is no target,
                        // or when it covers the shares at the same distance, or when it sits
                        // closer to the last price. The target is then cleared.
                        if (double.IsNaN(profitDelta) || (shares <= o.Draft.Quantity && o.PriceDelta.EqualDouble(profitDelta)) || o.PriceDelta < profitDelta)
                        {
                            profitOrder = o;
                            profitDelta = double.NaN;
                            profitPrice = double.NaN;
                        }
                    }
                    else
                    {
                        if (double.IsNaN(lossDelta) || (shares <= o.Draft.Quantity && o.PriceDelta.EqualDouble(lossDelta)) || o.PriceDelta < lossDelta)
                        {
                            stopOrder = o;
                            lossDelta = double.NaN;
                            stopPrice = double.NaN;
                        }
                    }
                }
                if (!double.IsNaN(profitPrice) || !double.IsNaN(stopPrice))
                {
                    OrderList newOrders = new OrderList();
                    if (!double.IsNaN(profitPrice))
                    {
                        profitOrder = CreateOrder(CreateDraft(orderSide, shares, OrderType.Limit, profitPrice),
                            "Profit", SignalFlags.None, entryFirstOrderName, false);
                        profitOrder.EntryOrder = entryFirstOrder;
                        profitOrder.GeneratedTime = Runner.CurrentTime;
                        profitOrder.GeneratedBar = Runner.CurrentBar;
                        profitOrder.IsStopExit = true;
                    }
                    if (profitOrder != null)
                        newOrders.Add(profitOrder);
                    if (!double.IsNaN(stopPrice))
                    {
                        OrderType orderType = OrderType.Stop;
                        // A loss delta at or below zero means the price has already reached the
                        // stop. The stop becomes a market order and the profit order is dropped.
                        if (LessOrEqual(lossDelta, 0))
                        {
                            orderType = OrderType.Market;
                            newOrders.Clear();
                        }
                        stopOrder = CreateOrder(CreateDraft(orderSide, shares, orderType, stopPrice), stopOrderName, SignalFlags.None,
                            entryFirstOrderName, false);
                        stopOrder.EntryOrder = entryFirstOrder;
                        stopOrder.IsStopExit = true;
                        stopOrder.GeneratedTime = Runner.CurrentTime;
                        stopOrder.GeneratedBar = Runner.CurrentBar;
                    }
                    if (stopOrder != null)
                        newOrders.Add(stopOrder);
                    return newOrders;
                }
            }
            return null;
        }

        /// <summary>
        /// Treats near-equal values as equal by using EqualDouble's tolerance.
        /// </summary>
        private static bool LessOrEqual(double a, double b)
        {
            return a < b || a.EqualDouble(b);
        }

        /// <summary>
        /// Turns a PnL change into a price offset from the last price, truncated to ticks. With
        /// ContractSize 50, 2 shares and tick 0.25, a gap of 510 gives 5.1, which truncates to 5.0.
        /// Since 500 &lt; 510, a profit order moves out to 5.25. Negative gaps truncate toward
        /// zero, so stops land nearer the last price.
        /// </summary>
        private double GetExitPnLPrice(double currentPnL, double targetPnL, int shares, bool is_long, bool profit)
        {
            double pnlToTargetPnL = targetPnL - currentPnL;
            double deltaPrice = AlignPrice((pnlToTargetPnL / Runner.ContractSize / shares), ContractInfo.TickSize);
            double pnl = deltaPrice * Runner.ContractSize * shares;
            if (profit)
                if (pnl < pnlToTargetPnL)
                    deltaPrice += ContractInfo.TickSize;
            return ContractInfo.LastPrice + (is_long ? 1 : -1) * deltaPrice;
        }

        /// <summary>
        /// Keeps the current stop only when it is strictly nearer the last price than the
        /// candidate. Otherwise it takes the candidate and its name. Long at 100 with a stop at 98
        /// (distance 2) and a candidate at 99 (distance 1) picks 99; ties go to the candidate.
        /// </summary>
        private double GetNearest(double lossPrice, double potentialStop, string potentialName, bool isLong, ref string stopOrderName)
        {
            if (!double.IsNaN(lossPrice))
            {
                var dirK = isLong ? 1 : -1;
                var d1 = dirK * (ContractInfo.LastPrice - lossPrice);
                var d2 = dirK * (ContractInfo.LastPrice - potentialStop);
                if (d1 < d2)
                    return lossPrice;
            }
            stopOrderName = potentialName;
            return potentialStop;
        }

        /// <summary>
        /// Converts a money amount to a price offset from the average price. Amount 500,
        /// ContractSize 50, position mode, 2 long gives 5, so the stop is at avgPrice - 5.
        /// </summary>
        double GetStopPrice(double Amount, int curPos, double avgPrice, StopAmountMode Mode, ContractInfo ContractInfo)
        {
            double stopPrice = Amount / Runner.ContractSize;
            if (Mode == StopAmountMode.Position)
                stopPrice /= Math.Abs(curPos);
            stopPrice = AlignPrice(stopPrice, ContractInfo.TickSize);
            stopPrice = avgPrice - Math.Sign(curPos) * stopPrice;
            return stopPrice;
        }

        /// <summary>
        /// Truncates toward zero, so -1.3 with tick 0.25 gives -5 ticks, or -1.25.
        /// </summary>
        static double AlignPrice(double lossPrice, double tickSize)
        {
            return Math.Truncate(lossPrice / tickSize) * tickSize;
        }
        #endregion

        #region SEND/CHECK
        //TotalNetPos - all positions sum
        //NetPos - specific position net pos
        internal void FlushPreparedOrders()
        {
            if (IntrabarOrders)
                ExcludeIntrabarReoccurredSignals();
            OrderList regular = new OrderList();
            OrderList exits = new OrderList();
            var curPos = TotalNetPos;
            foreach (StrategyOrder sg in _preparedOrders)
            {
                sg.GeneratedTime = Runner.CurrentTime;
                sg.GeneratedBar = Runner.CurrentBar;
                if (sg.IsEntry)
                    regular.Add(sg);
                else if (!sg.IsMarket || curPos != 0 && sg.IsBuy == curPos < 0)
                    exits.Add(sg);
            }
            _exits.AddRange(exits);
            _exits.AddRange(regular);
            if (Pyramiding != Pyramiding.NoLimits)
            {
                OrderList intrabarOrders = new OrderList();
                for (int i = regular.Count - 1; i >= 0; i--)
                {
                    var order = regular[i];
                    // With limited pyramiding, intrabar entries in AllSignalOnce mode are grouped
                    // per sender. They join the position named "$$$ " plus the sender name that
                    // has nothing completed, or start a new position.
                    if (order.Sender.Intrabar && order.Sender.IntrabarEntryMode == IntrabarMode.AllSignalOnce)
                    {
                        intrabarOrders.Add(order);
                        regular.RemoveAt(i);
                    }
                }
                foreach (StrategyOrder order in intrabarOrders)
                    Positions.OptionFind(pos => pos.OrderName == "$$$ " + order.Sender.Name && pos.Completed.Count == 0)
                        .Match(strategyPosition => strategyPosition.Entries.Add(order),
                        () => Positions.Add(new StrategyPosition(this, order)));
            }
            switch (Pyramiding)
            {
                // A name only matches positions with no completed orders, so after a fill the same
                // name opens another position.
                case Pyramiding.NoLimits:
                    // для каждого ордера tradesize позиция
                    foreach (StrategyOrder order in regular)
                        Positions.OptionFind(pos => pos.OrderName == order.OrderName && pos.Completed.Count == 0)
                            .Match(strategyPosition => strategyPosition.Entries.Add(order),
                            () => Positions.Add(new StrategyPosition(this, order)));
                    break;
                case Pyramiding.Single:
                    // All entries share a single position, created with an empty name when none
                    // exists.
                    if (Positions.Count == 0)
                        Positions.Add(new StrategyPosition(this, string.Empty));
                    Positions[0].Entries.AddRange(regular);
                    // все отправляется в 1 позицию
                    break;
                case Pyramiding.ByOrderName:
                    // Matches by name regardless of completed orders, so repeated entries pile
                    // into one position per name.
                    foreach (StrategyOrder order in regular)
                        Positions.OptionFind(pos => pos.OrderName == order.OrderName)
                            .Match(strategyPosition => strategyPosition.Entries.Add(order),
                            () => Positions.Add(new StrategyPosition(this, order)));
                    break;
            }
            _preparedOrders.Clear();
            ExecuteHotOrders(false);
        }

        /// <summary>
        /// Callback for a finished order. Orders whose position is no longer in Positions are
        /// ignored. Fills update statistics and intrabar fill records, and move the order into its
        /// position's completed list. An unfilled total order returns its quantity to the shared
        /// pool. When no working orders remain, the position is re-evaluated, and all positions are
        /// re-evaluated if everything is flat.
        /// </summary>
        protected void Completed(StrategyOrder order)
        {
            if (Positions.IndexOf(order.Position) == -1)
                return;
            if (order.FilledQty != 0)
            {
                Runner.Statistics.CompleteOrder(order);
                if (order.Sender.Intrabar && order.IsEntry && order.Sender.IntrabarEntryMode != IntrabarMode.NoLimits)
                {
                    if (!_restrictedIntrabarSignals.TryGetValue(order.Sender.ID, out var filledIDs))
                    {
                        filledIDs = new Dictionary<string, bool>();
                        _restrictedIntrabarSignals.Add(order.Sender.ID, filledIDs);
                    }
                    filledIDs[order.OrderName] = true;
                }
                if (order.SignalFlags == SignalFlags.AnchorOnEntry)
                    _exits.Remove(order.Original);
            }
            else if(order.Total && order.Original != null)
                order.Original.Draft.Quantity += order.Draft.Quantity;
            if(order.CurrentState == OrderState.DISABLED)
                RemoveRelatedAnchoredExit(order);
            var sp = order.Position;
            if (sp == null)
            {
                Console.WriteLine("none");
                return;
            }
            if (order.FilledQty != 0)
            {
                sp.Completed.Add(order);
                // In AllSignalOnce mode one filled entry discards the other entries of that
                // position.
                if (order.Sender.Intrabar && order.Sender.IntrabarEntryMode == IntrabarMode.AllSignalOnce)
                {
                    foreach (StrategyOrder o in sp.Entries)
                    {
                        if (!ReferenceEquals(o, order))
                            o.Discarded = true;
                    }
                    sp.Entries.Clear();
                }
                else
                    sp.Entries.Remove(order);
                sp.Working.RemoveDiscarded(true);
            }
            sp.Working.Remove(order);
            if (sp.Working.Count == 0 && order.CurrentState != OrderState.DISABLED)
            {
                // A closed position drops its completed orders and their anchored exits, so it can
                // take fresh entries on the next evaluation.
                if (sp.NetPos == 0)
                {
                    foreach (StrategyOrder o in sp.Completed)
                        RemoveRelatedAnchoredExit(o);
                    sp.Completed.Clear();
                    if (TotalNetPos == 0)
                        ExecuteHotOrders(false);
                    else
                        ExecuteHotOrders(sp, false);
                }
                else
                    ExecuteHotOrders(sp, false);
            }
            if (order.FilledQty > 0)
                Positions.Changed(sp);
        }

        /// <summary>
        /// Called from the constructor, so an override cannot rely on state set in the derived
        /// constructor.
        /// </summary>
        protected virtual StrategyPositionList CreatePositions()
        {
            return new StrategyPositionList();
        }

        /// <summary>
        /// Only entries have a null EntryOrder. For an entry, this removes AnchorOnEntry exits
        /// generated on the same bar that name it as their entry.
        /// </summary>
        private void RemoveRelatedAnchoredExit(StrategyOrder entryOrder)
        {
            if (entryOrder.EntryOrder != null)
                //exit order
                return;
            //first order in position, like
            // buy 1 for profit, buy 1 for loss, buy 1 for profit, buy 1 for loss
            for (int i = _exits.Count - 1; i >= 0; i--)
            {
                var exitOrder = _exits[i];
                if (exitOrder.SignalFlags == SignalFlags.AnchorOnEntry && exitOrder.GeneratedBar == entryOrder.GeneratedBar
                    && exitOrder.EntryOrderName == entryOrder.OrderName)
                    _exits.RemoveAt(i);
            }
        }

        /// <summary>
        /// Walks backwards so removals do not shift unvisited items. SameSignalOnce drops an entry
        /// whose own name already filled for that sender. AllSignalOnce drops any entry once the
        /// sender has any recorded fill. Other modes and exits are kept.
        /// </summary>
        private void ExcludeIntrabarReoccurredSignals()
        {
            for (int i = _preparedOrders.Count - 1; i >= 0; i--)
            {
                var preparedOrder = _preparedOrders[i];
                if (preparedOrder.Sender.Intrabar)
                {
                    bool hasOrder = false;
                    if (preparedOrder.IsEntry)
                    {
                        switch (preparedOrder.Sender.IntrabarEntryMode)
                        {
                            case IntrabarMode.SameSignalOnce:
                                hasOrder = HasCompletedEntry(preparedOrder.OrderName, preparedOrder.Sender, Runner.CurrentBar);
                                break;
                            case IntrabarMode.AllSignalOnce:
                                hasOrder = HasCompletedEntry(null, preparedOrder.Sender, Runner.CurrentBar);
                                break;
                        }
                    }
                    if (hasOrder)
                        _preparedOrders.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// A null name asks whether the sender has any recorded fill.
        /// </summary>
        private bool HasCompletedEntry(string orderName, IStrategy sender, int generatedBar)
        {
            if (!_restrictedIntrabarSignals.TryGetValue(sender.ID, out var filledIDs))
                return false;
            if (orderName == null)
                return true;
            return filledIDs.ContainsKey(orderName);
        }

        private void ExecuteHotOrders(bool onClose)
        {
            // Iterates a snapshot of Positions.
            foreach (var sp in Positions.ToList())
                ExecuteHotOrders(sp, onClose);
        }

        /// <summary>
        /// A position with nothing completed and no net position picks among its entries, plus its
        /// non-intrabar working orders unless on close. An open position picks from the shared
        /// exits and its non-intrabar working orders, minus names of exits it already completed.
        /// The chosen orders are cloned and sized to the position. Built-in exits are then applied
        /// and the result is sent, or intrabar working orders are cancelled.
        /// </summary>
        private void ExecuteHotOrders(StrategyPosition position, bool onClose)
        {
            OrderList hot = null;
            if (position.Completed.Count == 0 && position.NetPos == 0)
            {
                //Entry signals
                int AggregatePos = TotalNetPos;
                // The side of the overall net position is handed to GetHotOrders, with None when
                // flat.
                OrderSide side = OrderSide.None;
                if (AggregatePos > 0)
                    side = OrderSide.Buy;
                else if (AggregatePos < 0)
                    side = OrderSide.Sell;
                var regularOrders = new OrderList();
                regularOrders.AddRange(position.Entries);
                if (!onClose)
                    regularOrders.AddRange(position.Working.NonIntrabar);
                hot = regularOrders.GetHotOrders(null, onClose, side);
            }
            else if(position.NetPos != 0 && position.EntryOrder != null)
            {
                //Exit strategy position
                var firstEntryOrder = position.EntryOrder;
                // Exits are chosen only when the position still points the same way as its first
                // entry.
                if (firstEntryOrder.IsBuy == position.NetPos > 0)
                {
                    var newPos = Math.Abs(position.NetPos);
                    var regularOrders = new OrderList();
                    regularOrders.AddRange(_exits);
                    if (!onClose)
                        regularOrders.AddRange(position.Working.NonIntrabar);
                    foreach (StrategyOrder se in position.Completed.Where(order => !order.IsEntry && !order.Total))
                        regularOrders.Remove(se.OrderName);
                    hot = regularOrders.GetHotOrders(firstEntryOrder, onClose, firstEntryOrder.IsBuy ? OrderSide.Sell : OrderSide.Buy);
                    if (hot != null)
                    {
                        // Cloned so sizing below does not change orders shared in the exit list. A
                        // quantity of -1, or any entry, becomes the full position size, and others
                        // are capped. With a position of 3, a draft of 5 becomes 3 and a draft of
                        // 2 stays 2.
                        hot = hot.Clone(false);
                        hot.ForEach(order => order.Draft.Quantity = order.Draft.Quantity == -1 || order.IsEntry ?
                                        newPos : Math.Min(newPos, order.Draft.Quantity));
                        foreach (StrategyOrder order in hot)
                            order.EntryOrder = firstEntryOrder;
                    }
                }
                else
                    Console.WriteLine("Overfilled exit: {0}", firstEntryOrder.TicketNumber);
            }
            // Exit strategies run except on close when the two latest history timestamps fall in
            // the same session. A non-null CheckExits result replaces the chosen orders.
            if (!onClose || !Runner.Session.IsSameSession(Runner.History.Timestamps[1], Runner.History.Timestamps[0]))
                hot = CheckExits(position, hot ?? new OrderList(), onClose) ?? hot;
            if (hot != null && hot.Count > 0)
                SendToExecution(position, onClose, hot);
            else if (!onClose)
                Cancel(position.Working.Intrabar.ToList());
        }

        /// <summary>
        /// Returns false and only refreshes generated info when the new set equals the working set.
        /// Otherwise it modifies in place when the shapes match. If not, it cancels the working
        /// orders, and sends the new set only when on close or when the working list is already
        /// empty. It returns true in both of those cases.
        /// </summary>
        private bool SendToExecution(StrategyPosition sp, bool onClose, OrderList orders)
        {
            // The orders are checked before any comparison or send.
            orders.Check();
            if (sp.Working.IsEqual(orders, false))
            {
                sp.Working.UpdateGenerated(orders);
                return false;
            }
            else
            {
                orders.Assign(sp);
                if (CanBeModified(orders, sp.Working))
                {
                    CalculateTotals(sp, orders);
                    Modify(sp.Working, orders);
                }
                else
                {
                    Cancel(sp.Working);
                    // If working orders remain after cancelling, the new set is not sent in this
                    // call.
                    if (onClose || sp.Working.Count == 0)
                    {
                        CalculateTotals(sp, orders);
                        sp.Working.AddRange(orders);
                        SetSessionEnd(orders);
                        foreach (var order in orders)
                        {
                            // OCO links are broken on both sides before sending.
                            if (order.OCO != null)
                            {
                                order.OCO.OCO = null;
                                order.OCO = null;
                            }
                        }
                        SendToExecution(orders);
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Total orders draw from a pool kept on their Original. The amount is the pool plus
        /// quantities of working children of the same original, capped at the absolute net
        /// position. With a pool of 3, a working child of 1 and a net of 5, the order gets 4 and
        /// the pool becomes -1. When that child completes unfilled, Completed returns its 1 and the
        /// pool is 0.
        /// </summary>
        private void CalculateTotals(StrategyPosition sp, List<StrategyOrder> orders)
        {
            foreach (var order in orders)
            {
                if (order.Total)
                {
                    var totalAmount = order.Original.Draft.Quantity;
                    foreach (var child in sp.Working)
                        if (ReferenceEquals(child.Original, order.Original))
                            totalAmount += child.Draft.Quantity;
                    order.Draft.Quantity = Math.Min(Math.Abs(sp.NetPos), totalAmount);
                    order.Original.Draft.Quantity -= order.Draft.Quantity;
                }
            }
        }

        /// <summary>
        /// Orders expire at the session stop time, or at the contract's stop time for 24-hour
        /// sessions. If that time has already passed today, it moves to the next day: at 22:00 with
        /// a 16:00 stop, orders expire at 16:00 tomorrow.
        /// </summary>
        private void SetSessionEnd(IEnumerable<StrategyOrder> orders)
        {
            var tod = Runner.MasterSeries.Session.Is24hours ? ContractInfo.Contract.StopTime : (TimeSpan)Runner.MasterSeries.Session.StopTime;
            var endTime = Runner.CurrentTime.Date + tod;
            if (endTime < Runner.CurrentTime)
                endTime = endTime.AddDays(1);
            foreach (StrategyOrder order in orders)
                order.CancelTime = endTime;
        }

        private void Cancel(IEnumerable<StrategyOrder> orderList)
        {
            // Copies the sequence before cancelling each order.
            foreach (var o in orderList.ToList())
                Cancel(o);
        }

        /// <summary>
        /// Pairs orders by index, which relies on CanBeModified having sorted both lists with the
        /// same comparer. Identical references are skipped. When the replacement has a different
        /// Original, its generated time, bar and Original are carried onto the working order.
        /// </summary>
        void Modify(List<StrategyOrder> original, List<StrategyOrder> modifies)
        {
            for (int i = 0; i < original.Count; i++)
            {
                var ws = original[i];
                var ms = modifies[i];
                if (ReferenceEquals(ws, ms))
                    continue;
                Modify(ws, ms);
                if (ReferenceEquals(ws, ms.Original))
                    continue;
                ws.GeneratedTime = ms.GeneratedTime;
                ws.GeneratedBar = ms.GeneratedBar;
                ws.Original = ms.Original;
            }
        }

        /// <summary>
        /// Sorts both lists in place as a side effect, which Modify relies on. The lists can be
        /// modified only when the counts match, and every working order is working, sending or
        /// waiting. Each pair must also compare equal, with the working fill below the new
        /// quantity.
        /// </summary>
        private bool CanBeModified(List<StrategyOrder> modifies, List<StrategyOrder> workingOrders)
        {
            if (modifies.Count != workingOrders.Count)
                return false;
            var comparer = new StrategyOrderComparer();
            modifies.Sort(comparer);
            workingOrders.Sort(comparer);
            for (int i = 0; i < modifies.Count; i++)
            {
                StrategyOrder w = workingOrders[i];
                if (!w.CurrentState.IsWorking() && w.CurrentState != OrderState.SENDING && w.CurrentState != OrderState.Waiting)
                    return false;
                StrategyOrder m = modifies[i];
                if (comparer.Compare(m, w) != 0 || w.FilledQty >= m.Draft.Quantity)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Clears entries from every position. Outside intrabar mode, it also removes flat
        /// positions with no working orders together with their anchored exits. Pruned exits are
        /// all exits outside intrabar mode, or only intrabar-sender exits otherwise. An
        /// AnchorOnEntry exit survives while some position's entry order has its entry name and
        /// generated bar.
        /// </summary>
        void ClearStrategyPositions()
        {
            for (int i = Positions.Count - 1; i >= 0; i--)
            {
                var sp = Positions[i];
                sp.Entries.Clear(IntrabarOrders);
                if (sp.Working.Count == 0 && sp.NetPos == 0 && !IntrabarOrders)
                {
                    foreach (var o in sp.Completed)
                        RemoveRelatedAnchoredExit(o);
                    Positions.RemoveAt(i);
                }
            }
            for (int i = _exits.Count - 1; i >= 0; i--)
            {
                var so = _exits[i];
                if (!IntrabarOrders || so.Sender.Intrabar)
                    if (so.SignalFlags != SignalFlags.AnchorOnEntry || !Positions.Any(x => x.EntryOrder != null && x.EntryOrder.OrderName == so.EntryOrderName
                    && x.EntryOrder.GeneratedBar == so.GeneratedBar))
                        _exits.RemoveAt(i);
            }
            if (!IntrabarOrders)
                _restrictedIntrabarSignals.Clear();
        }
        /// <summary>
        /// Removes each position's completed and working orders from the host-wide order
        /// collection.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (StrategyPosition sp in Positions)
            {
                Host.StrategyOrders.Remove(sp.Completed);
                Host.StrategyOrders.Remove(sp.Working);
            }

        }


        #endregion

        #region ExportSignals
        /// <summary>
        /// Raises the shared ticket counter to the highest ticket number in the list.
        /// </summary>
        private void FindMaxTicketNumber(OrderList orders)
        {
            foreach (var order in orders)
                TestStrategyOrder.Tickets = Math.Max(order.TicketNumber.Value, TestStrategyOrder.Tickets);
        }

        /// <summary>
        /// Creates each copy under its sender's context and re-links Original and EntryOrder
        /// through the mapping, logging when an ID is absent. Links are set before CopyTo runs.
        /// Each copy is recorded in the mapping so later duplicates can find it.
        /// </summary>
        private OrderList Duplicate(OrderList orderList, Dictionary<int, StrategyOrder> mapping)
        {
            var result = new OrderList();
            foreach (var order in orderList)
            {
                SetContext(order.Sender);
                StrategyOrder copy = CreateOrder(order.Draft, order.OrderName,
                    order.SignalFlags, order.EntryOrderName, order.Total);
                if (order.Original != null)
                {
                    if (mapping.TryGetValue(order.Original.ID, out var mappedOriginal))
                        copy.Original = mappedOriginal;
                    else
                        Console.WriteLine("cannot find original order");
                }
                if (order.EntryOrder != null)
                {
                    if (mapping.TryGetValue(order.EntryOrder.ID, out var mappedEntry))
                        copy.EntryOrder = mappedEntry;
                    else
                        Console.WriteLine("cannot find original entry order");
                }
                order.CopyTo(copy);
                result.Add(copy);
                mapping[order.ID] = copy;
            }
            return result;
        }

        /// <summary>
        /// Records which strategy the next created orders belong to.
        /// </summary>
        internal virtual void SetContext(IStrategy strategy)
        {
            CurrentContextStrategy = strategy;
        }
        #endregion
    }
}
