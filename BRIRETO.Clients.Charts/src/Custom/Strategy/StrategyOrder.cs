using BRIRETO;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using LanguageExt.Common;
using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    /// <summary>
    /// Represents a strategy order.
    /// </summary>
    public abstract class StrategyOrder : IComparable<StrategyOrder>
    {
        #region Fields & properties

        private static int _counter = 0;
        private static int n = 0;
        /// <summary>
        /// An reference to the owner <seealso cref="StrategyPosition"/>.
        /// </summary>
        public StrategyPosition Position;
        /// <summary>
        /// An an OCO partner order.
        /// </summary>
        public StrategyOrder OCO;
        /// <summary>
        /// An order of the opening position for exit orders.
        /// Note that the entry order might be cancelled or could cease to exist (NullOrder) after the position closes.
        /// This is why it is not recommend to use this property in strategy scripts.
        /// </summary>
        public StrategyOrder EntryOrder;
        /// <summary>
        /// Gets a value indicating if stop-loss is placed on order.
        /// </summary>
        public bool IsStopExit;
        /// <summary>
        /// The original order sent.
        /// </summary>
        public readonly UINewOrderDraft Draft;
        /// <summary>
        /// The orderName assigned by atrategy when sending order. Required for order exit strategy management.
        /// </summary>
        public readonly string OrderName;
        /// <summary>
        /// The orderName assigned by atrategy to opening order when sending exit order. Required for exits.
        /// </summary>
        public readonly string EntryOrderName;
        /// <summary>
        /// The <seealso cref="IStrategy"/> that submitted the order.
        /// </summary>
        public readonly IStrategy Sender;
        public readonly SignalFlags SignalFlags;
        public readonly bool Virtual;
        public readonly bool Total;
        public int GeneratedBar;
        public int FillBar;
        public readonly int OriginalQuantity;
        internal readonly TradeEngine TradeEngine;
        public abstract BRIRETO.Api.Orders.Versions.VersionID TicketNumber { get; }
        public int ID { get; } = ++_counter;
        public abstract double LastPrice { get; }
        public abstract int FilledQty { get; }
        public abstract double AvgFillPrice { get; }
        public abstract DateTime SentTime { get; }
        public abstract DateTime CompleteTime { get; }
        public abstract OrderState CurrentState { get; }
        public abstract string ExecutionNotes { get; }
        private StrategyOrder _original = null;
        /// <summary>
        /// Contains original order of the replacement order. Replacement order remains SimNewOrder so that strategies can continue adjusting price even before exchange confirmation
        /// </summary>
        public StrategyOrder Original
        {
            get
            {
                return _original;
            }
            internal set
            {
                _original = value;
            }
        }
        internal abstract StrategyOrder Clone(bool isDeep);
        internal abstract void Check();
        public IContract Contract
        {
            get
            {
                return Draft.Contract;
            }
        }

        /// <summary>
        /// Gets a value indicating if order is entry order or not. Field is readonly.
        /// </summary>
        public readonly bool IsEntry = true;

        /// <summary>
        /// Gets a value indicating if order is set to ThisBarOnClose mode. Field is readonly.
        /// </summary>
        public bool OnClose
        {
            get
            {
                return !Sender.Intrabar && SignalFlags == SignalFlags.ThisBarOnClose;
            }
        }

        /// <summary>
        /// Gets a value indicating if order is treated as market order by simulator. Field is readonly.
        /// </summary>
        public bool IsMarket
        {
            get
            {
                return Draft.GetPriceCount() == 0;
            }
        }

        /// <summary>
        /// Gets a value indicating if order is limit order.
        /// </summary>
        public bool IsLimit
        {
            get
            {
                return IsLimitOrder(Draft.Type, Draft.Side, LastPrice, Draft.Price);
            }
        }

        /// <summary>
        /// Gets a value indicating order side is buy.
        /// </summary>
        public bool IsBuy
        {
            get
            {
                return IsBuySide(Draft.Side);
            }
        }

        /// <summary>
        /// Readonly field. Contract size.
        /// </summary>
        public double ContractSize
        {
            get
            {
                return Runner.ContractSize;
            }
        }

        /// <summary>
        /// Cancel time of the order.
        /// </summary>
        public DateTime CancelTime
        {
            get
            {
                return Draft.End?.ToLocalTime() ?? DateTime.MaxValue;
            }
            set
            {
                Draft.End = value.ToUniversalTime();
            }
        }

        /// <summary>
        /// Gets a value indicating if order is completed (filled, rejected, or cancelled).
        /// </summary>
        public bool IsFinalState
        {
            get
            {
                return CurrentState == OrderState.Rejected || CurrentState == OrderState.Filled || CurrentState == OrderState.Cancelled;
            }
        }
        internal static bool IsLimitOrder(OrderType type, OrderSide side, double lastPrice, double? orderPrice)
        {
            switch (type)
            {
                case OrderType.Limit:
                case OrderType.Iceberg:
                    return true;
            }
            return type == OrderType.MarketIfTouched && ((orderPrice < lastPrice && IsBuySide(side)) || (orderPrice > lastPrice && !IsBuySide(side)));
        }
        public static bool IsBuySide(OrderSide side)
        {
            return side.IsBuySide();
        }
        public double PriceDelta
        {
            get
            {
                var delta = LastPrice - Draft.Price.GetValueOrDefault();
                if (Draft.Type == BRIRETO.Api.Values.Orders.OrderType.Stop || Draft.Type == BRIRETO.Api.Values.Orders.OrderType.StopLimit)
                {
                    delta = -delta;
                }
                if (!IsBuy)
                {
                    delta = -delta;
                }
                if (Contract != null && Math.Abs(delta) < Contract.TickSize * 0.5)
                {
                    delta = 0;
                }
                return delta;
            }
        }
        internal double ContractPnL
        {
            get
            {
                var pnl = (LastPrice - AvgFillPrice) * ContractSize * (IsBuy ? 1 : -1);
                if (MaxContractPnL < pnl)
                {
                    MaxContractPnL = pnl;
                }
                return pnl;
            }
        }
        internal double MaxContractPnL { get; private set; }
        internal Runner Runner { get { return TradeEngine.Runner; } }
        #endregion

        #region Functions & methods
        private static UINewOrderDraft Clone(UINewOrderDraft draft)
        {
            var result = new UINewOrderDraft
            {
                Side = draft.Side,
                Contract = draft.Contract,
                Quantity = draft.Quantity,
                Comments = draft.Comments,
                Type = draft.Type,
                Price = draft.Price,
                Price2 = draft.Price2,
                DeltaTicks = draft.DeltaTicks,
                DeltaTicks2 = draft.DeltaTicks2,
                Flags = draft.Flags,
                Account = draft.Account,
                UIAllocationBlock = draft.UIAllocationBlock,
                CustomCompound = draft.CustomCompound,
                ExecInst = draft.ExecInst,
                TrailingStopData = draft.TrailingStopData,
                IcebergData = draft.IcebergData,
                SubmissionType = draft.SubmissionType,
                Start = draft.Start,
                End = draft.End,
            };

            return result;
        }

        protected StrategyOrder(StrategyOrder another)
            : this(another.TradeEngine, Clone(another.Draft), another.OrderName, another.Sender, another.SignalFlags, another.EntryOrderName, another.Total)
        {
            Original = another;
            another.CopyTo(this);
        }
        internal void CopyTo(StrategyOrder dest)
        {
            dest.GeneratedTime = GeneratedTime;
            dest.GeneratedBar = GeneratedBar;
            dest.Draft.Comments = Draft.Comments;
            dest.FillBar = FillBar;
        }
        internal ChartPanel SourceChart
        {
            get
            {
                return (Sender as CustomIndicatorInternal)?.Log._SourceChart;
            }
        }
        protected StrategyOrder(TradeEngine tradeEngine, UINewOrderDraft draft, string orderName, IStrategy sender, SignalFlags signalFlags, string entryOrderName, bool total)
        {
            TradeEngine = tradeEngine;
            OriginalQuantity = draft.Quantity;
            Draft = draft;
            OrderName = orderName;
            Sender = sender;
            SignalFlags = signalFlags;
            EntryOrderName = entryOrderName;
            IsEntry = entryOrderName == null;
            Total = total;
        }

        /// <summary>
        /// For comparision. Sent time compare, if idential time ticket number is compared instead.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(StrategyOrder other)
        {
            var cmp = SentTime.CompareTo(other.SentTime);
            if (cmp == 0)
            {
                cmp = ID.CompareTo(other.ID);
            }
            return cmp;
        }
        /// <summary>
        /// For comparision. Sent time compare, if idential time ticket number is compared instead.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            return CompareTo(obj as StrategyOrder);
        }
        public DateTime GeneratedTime = DateTime.MinValue;

        /// <summary>
        /// Not for public use. Modyfies order.
        /// </summary>
        /// <param name="modify"></param>
        internal virtual void Modify(StrategyOrder modify)
        {
            Draft.Quantity = modify.Draft.Quantity;
            Draft.Price = modify.Draft.Price;
            Draft.Price2 = modify.Draft.Price2;
            Draft.Type = modify.Draft.Type;
            Draft.Flags = modify.Draft.Flags;
        }
        private bool _discarded;
        /// <summary>
        /// Gets or sets a value indicating if order is no longer active.
        /// </summary>
        internal bool Discarded
        {
            get
            {
                n++;
                try
                {
                    if (n > 20)
                    {
                        System.Console.WriteLine();
                    }
                    return _discarded || CurrentState == OrderState.Rejected || CurrentState == OrderState.Filled ||
                        (Original != null && Original.Discarded);
                }
                finally
                {
                    n--;
                }
            }
            set
            {
                _discarded = value;
            }
        }

        #endregion
        public override string ToString()
        {
            return string.Format("#{0} {1} {2} {3}", TicketNumber, Draft, OrderName, EntryOrderName);
        }
    }
}
