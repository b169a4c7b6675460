/*
 * Presents a live API order through the StrategyOrder interface. Every execution property reads
 * from the IOrder in TORLAFENOrder and falls back to a fixed default while none is attached:
 * ticket 0, zero fills, SentTime at DateTime.MaxValue and CompleteTime at DateTime.MinValue.
 * Validation checks the draft against the global client before sending.
 */
using System;
using System.Linq;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using ApiTicketNumber = BRIRETO.Api.Orders.Versions.VersionID;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    /// <summary>
    /// Ordering compares through the base StrategyOrder comparison.
    /// </summary>
    internal sealed class TORLAFENStrategyOrder : StrategyOrder, IComparable<TORLAFENStrategyOrder>
    {
        public TORLAFENStrategyOrder(RealTimeTradeEngine tradeEngine, UINewOrderDraft draft, string orderName, IStrategy sender, SignalFlags signalFlags, string entryOrderName, bool total)
            : base(tradeEngine, draft, orderName, sender, signalFlags, entryOrderName, total)
        {
        }

        /// <summary>
        /// A deep copy shares the same IOrder reference, not a copy of it, while a shallow copy has
        /// none attached and reports only the defaults.
        /// </summary>
        private TORLAFENStrategyOrder(TORLAFENStrategyOrder another, bool deep)
            : base(another)
        {
            if (deep)
                TORLAFENOrder = another.TORLAFENOrder;
        }

        /// <summary>
        /// Stays null until an API order is attached, and every property below tests for that.
        /// </summary>
        public IOrder TORLAFENOrder { get; set; }

        /// <summary>
        /// The price comes from the contract's current quote, not from the order, and is NaN while
        /// no quote exists.
        /// </summary>
        public override double LastPrice => Contract.CurrentPrice?.LastPrice ?? double.NaN;

        public override ApiTicketNumber TicketNumber => TORLAFENOrder?.TicketNumber ?? ApiTicketNumber.Create(0);

        public override int FilledQty => TORLAFENOrder?.Fills.TotalQuantity ?? 0;

        public override double AvgFillPrice => TORLAFENOrder?.Fills.AvgPrice ?? 0;

        /// <summary>
        /// Stays MinValue until the order reaches a final state, and then takes the timestamp of
        /// its last state, converted to local time.
        /// </summary>
        public override DateTime CompleteTime => TORLAFENOrder?.IsFinalState == true ? TORLAFENOrder.States.Last().Timestamp.ToLocalTime() : DateTime.MinValue;

        /// <summary>
        /// Reads the timestamp of the current version's command, so modifying the order moves
        /// SentTime forward.
        /// </summary>
        public override DateTime SentTime => TORLAFENOrder?.Versions.Current.Command.Timestamp.ToLocalTime() ?? DateTime.MaxValue;

        public override OrderState CurrentState => TORLAFENOrder?.CurrentState ?? default(OrderState);

        public override string ExecutionNotes
        {
            get
            {
                if (TORLAFENOrder == null)
                    return string.Empty;

                // An allocation block name, when one exists, takes precedence over the account
                // spec; e.g. ticket 42 on an account gives "#42; " followed by the spec.
                var sName = TORLAFENOrder.AllocationBlock != null ? TORLAFENOrder.AllocationBlock.Name : TORLAFENOrder.Account.Spec;
                return "#" + TORLAFENOrder.TicketNumber + "; " + sName;
            }
        }

        internal override StrategyOrder Clone(bool isDeep) => new TORLAFENStrategyOrder(this, isDeep);

        internal override void Check()
        {
            // Validation errors from the draft are raised as a StrategyException that carries this
            // order and lists the errors in its message.
            Draft.Validate(Global.Client).IfAny(errors => throw new StrategyException(this, null, "Invalid order: {0}", errors));
        }

        public int CompareTo(TORLAFENStrategyOrder other)
        {
            return base.CompareTo(other);
        }
    }
}
