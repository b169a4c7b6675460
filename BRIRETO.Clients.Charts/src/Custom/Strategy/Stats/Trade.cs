/*
 * Represents one strategy trade from its entry order to an optional exit order. Profit figures are
 * computed on demand from the orders' average fill prices, the quantity and the contract size,
 * with the sign flipped for short entries. While the trade is open, the exit price comes from the
 * LastPrice delegate if it is set, and otherwise from the entry order's last price. Exit stores
 * the closing order, charges slippage and updates the drawdown fields.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;

namespace BRIRETO.Clients.Charts.Custom.Strategy.Stats
{
    internal class Trade : ITrade, IComparable<Trade>
    {
        // ITrade
        public IContract Contract => EntryOrder.Contract;
        public System.DateTime OpenTimestamp => EntryOrder.CompleteTime;
        /// <summary>
        /// An open trade reports DateTime.MaxValue as its close time.
        /// </summary>
        public System.DateTime CloseTimestamp => Closed && ExitOrder != null ? ExitOrder.CompleteTime : System.DateTime.MaxValue;
        public double EntryPrice => EntryOrder.AvgFillPrice;
        public double ExitPrice => Closed ? ExitOrder.AvgFillPrice : LastPrice != null ? LastPrice() : EntryOrder.LastPrice;
        /// <summary>
        /// For example, a buy of 2 at 100 exiting at 103 with contract size 50 gives (103-100)*2*50
        /// = 300, and a sell entry gives -300.
        /// </summary>
        public double PnL => (ExitPrice - EntryPrice) * Qty * ContractSize * (EntryOrder.IsBuy ? 1 : -1);
        public double AdjustedPnL => PnL + Commission + Slippage;
        public double PnLPercent => 100.0 * AdjustedPnL / InitialNetLiq;
        public bool Closed => ExitOrder != null;
        /// <summary>
        /// The commission is negative because it is a cost. Once the trade is closed it covers both
        /// legs, so Qty 2 at rate 1.5 gives -6.
        /// </summary>
        public double Commission => -1.0 * TradedQty * _commissionRate;
        public System.DateTime LastFillTimestamp { get; } = System.DateTime.MinValue;

        public readonly double InitialNetLiq;
        public double CumPnL;
        public double MaxDrawdown;
        public System.DateTime MaxDrawdownDate = System.DateTime.MinValue;
        public int Qty { get; set; }
        
        public int TradedQty => Qty * (Closed ? 2 : 1);
        public int Pos => Closed ? 0 : Qty * (EntryOrder.IsBuy ? 1 : -1);
        public double Slippage { get; private set; }
        /// <summary>
        /// The bar count includes both ends, so entry bar 10 and exit bar 12 give 3.
        /// </summary>
        public int BarsInMarket => ExitOrder != null ? ExitOrder.FillBar - EntryOrder.FillBar + 1 : 0;
        public readonly StrategyOrder EntryOrder;
        public StrategyOrder ExitOrder;
        internal System.Func<double> LastPrice;
        public string EntrySignal => EntryOrder.OrderName;
        public string ExitSignal => ExitOrder == null ? string.Empty : ExitOrder.OrderName;

        private readonly double _commissionRate;
        private double ContractSize => EntryOrder.ContractSize; 
        public readonly int ID;
        
        public Trade(int ID, StrategyOrder EntryOrder, double InitialNetLiq, double CommissionRate)
        {
            this.ID = ID;
            this.EntryOrder = EntryOrder;
            this._commissionRate = CommissionRate;
            this.InitialNetLiq = InitialNetLiq;
            this.Qty = EntryOrder.FilledQty;
        }

        public void Exit(StrategyOrder order, double SlippageRate)
        {
            ExitOrder = order;
            // Slippage is negative and is based on the exit draft's quantity rather than on Qty,
            // which requires the draft to be a UIOrderDraft.
            Slippage = -((UIOrderDraft)order.Draft).Quantity*SlippageRate;

            // Drawdown is checked only at exit, against the final PnL. Because MaxDrawdown starts
            // at 0, only losing exits are recorded.
            if(PnL < MaxDrawdown)
            {
                MaxDrawdown = PnL;
                MaxDrawdownDate = order.CompleteTime;
            }
        }

        public int CompareTo(Trade other) {return ID.CompareTo(other.ID);}
    }
}
