/*
 * Simulates an order's lifecycle during a back test without a server. A caller moves it through
 * Sent (OutPending, new ticket), Activate (Working), then Filling, Cancel or Reject, and each step
 * stamps the runner's current time. Ticket numbers come from a per-thread counter, and filling one
 * order cancels its OCO partner if that partner is still working.
 */
using System;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Drafts;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    /// <summary>
    /// Fills are always complete: Filling records the draft's full quantity at a single price.
    /// </summary>
    internal sealed class TestStrategyOrder : StrategyOrder, IComparable<TestStrategyOrder>
    {
        /// <summary>
        /// Because the counter is per thread, back tests on different threads each number their
        /// tickets from 1 independently; every Sent and Modify advances it.
        /// </summary>
        [ThreadStatic] internal static int Tickets;
        /// <summary>
        /// Counts ticks and volume for a realistic limit fill; this class only allocates it and
        /// other code updates it.
        /// </summary>
        internal readonly RealisticLimitCounter RealisticLimit = new RealisticLimitCounter();
        /// <summary>
        /// Starts as NaN so that no earlier price exists before the first tick is seen.
        /// </summary>
        internal double PrevLastPrice = double.NaN;

        private DateTime _completeTime = DateTime.MinValue; //time when orders was filled\cancelled\rejected
        private VersionID _ticketNumber;
        private int _filledQty; //total quantity
        private double _fillPrice; //average fill price
        private DateTime _sentTime = DateTime.MinValue;
        private OrderState _currentState = OrderState.Unknown;

        public TestStrategyOrder(BackTestTradeEngine tradeEngine, UINewOrderDraft draft, string orderName, IStrategy sender, SignalFlags signalFlags, string entryOrderName, bool total)
            : base(tradeEngine, draft, orderName, sender, signalFlags, entryOrderName, total)
        {
            QuickBackTestRunner.DebugPrint("{0}. Created. {1}. {2}. {3}. {4:s}", ID, draft, orderName, signalFlags, Runner.CurrentTime);
        }

        /// <summary>
        /// Only a deep copy takes the fill quantity, price, times, state and ticket; a shallow copy
        /// keeps the defaults of Unknown state and MinValue times.
        /// </summary>
        private TestStrategyOrder(TestStrategyOrder another, bool deep)
            : base(another)
        {
            if (deep)
            {
                _filledQty = another.FilledQty;
                _fillPrice = another._fillPrice;
                _sentTime = another._sentTime;
                _currentState = another._currentState;
                _completeTime = another._completeTime;
                _ticketNumber = another.TicketNumber;
            }
        }

        /// <summary>
        /// Typed view of the base engine; it is null if the engine isn't a BackTestTradeEngine.
        /// </summary>
        private BackTestTradeEngine TradeEngine => base.TradeEngine as BackTestTradeEngine;

        public override double LastPrice => TradeEngine.LastPrice;

        public override VersionID TicketNumber => _ticketNumber;

        public override int FilledQty => _filledQty;

        public override double AvgFillPrice => _fillPrice;

        public override DateTime CompleteTime => _completeTime;

        public override DateTime SentTime => _sentTime;

        public override OrderState CurrentState => _currentState;

        public override string ExecutionNotes => "Sim";

        internal override StrategyOrder Clone(bool isDeep) => new TestStrategyOrder(this, isDeep);

        /// <summary>
        /// Setting the same state again does nothing, so the OCO cancel below runs only on the
        /// transition into Filled.
        /// </summary>
        private void SetCurrentState(OrderState value)
        {
            if (_currentState == value)
                return;

            _currentState = value;
            // Only a partner that is still working gets cancelled; its Cancel sets that partner to
            // Cancelled, which does not cascade back here.
            if (value == OrderState.Filled && OCO != null && OrderStateExtensions.IsWorking(OCO.CurrentState))
                (OCO as TestStrategyOrder)?.Cancel("OCO filled");
        }

        /// <summary>
        /// Reject first goes through Sent, so even a rejected order gets a ticket number and a send
        /// time before it becomes Rejected.
        /// </summary>
        internal void Reject(string sComment)
        {
            Sent();
            SetCurrentState(OrderState.Rejected);
            _completeTime = Runner.CurrentTime;
            QuickBackTestRunner.DebugPrint("{0}/{4}. Rejected. {1}. {2}. {3:s}", ID, sComment, OrderName, Runner.CurrentTime, TicketNumber);
        }

        /// <summary>
        /// Returns false and changes nothing unless the order is in a working state, so cancelling
        /// twice or after a fill has no effect.
        /// </summary>
        internal bool Cancel(string sComment)
        {
            if (!OrderStateExtensions.IsWorking(CurrentState))
                return false;

            SetCurrentState(OrderState.Cancelled);
            _completeTime = Runner.CurrentTime;
            QuickBackTestRunner.DebugPrint("{0}/{4}. Cancelled. {1}. {2}. {3:s}", ID, sComment, OrderName, Runner.CurrentTime, TicketNumber);
            return true;
        }

        /// <summary>
        /// Sets quantity and price before the state change, so code reacting to Filled, such as the
        /// OCO cancel, sees the final fill values.
        /// </summary>
        internal void Filling(double price)
        {
            QuickBackTestRunner.DebugPrint("{0}/{4}. Filled. {5}. {1} @ {2}. {3}", ID, Draft.Quantity, price, Runner.CurrentTime, TicketNumber, OrderName);

            _filledQty = Draft.Quantity;
            _fillPrice = price;
            SetCurrentState(OrderState.Filled);
            _completeTime = Runner.CurrentTime;
        }

        /// <summary>
        /// A modification gets a new ticket number and send time, as a fresh send does.
        /// </summary>
        internal override void Modify(StrategyOrder modify)
        {
            base.Modify(modify);
            _sentTime = Runner.CurrentTime;
            _ticketNumber = VersionID.Create(++Tickets);
            QuickBackTestRunner.DebugPrint("{0}/{3}. Modified {3} by {1} {4}. {2}", ID, modify.ID, Runner.CurrentTime, TicketNumber, OrderName, modify.OrderName);
        }

        internal void Activate()
        {
            QuickBackTestRunner.DebugPrint("{0}/{3}. Activated. {1} {2:s}", ID, OrderName, Runner.CurrentTime, TicketNumber);
            SetCurrentState(OrderState.Working);
        }

        /// <summary>
        /// Pre-increment makes the first ticket on a thread 1, and each later send or modify gets
        /// the next number.
        /// </summary>
        internal void Sent()
        {
            SetCurrentState(OrderState.OutPending);
            _sentTime = Runner.CurrentTime;
            _ticketNumber = VersionID.Create(++Tickets);
            QuickBackTestRunner.DebugPrint("{0}/{1}. Sent. {2}. {3:s}", ID, TicketNumber, OrderName, SentTime);
        }

        /// <summary>
        /// Simulated orders skip draft validation.
        /// </summary>
        internal override void Check()
        {
        }

        public int CompareTo(TestStrategyOrder other)
        {
            return base.CompareTo(other);
        }
    }
}
