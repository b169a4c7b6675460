/*
 * Defines the column set for the strategy's trade list, one column per trade attribute in display
 * order. Most columns read a field through a lambda. The nested column classes change the computed
 * value or the displayed text for cases the plain reader can't handle: open trades, missing exit
 * orders, and contract-specific price formatting. Duration and Exit # pass NoField and compute
 * their values in an overridden Get. Bars and Exit Time keep the field value but override the text
 * shown while a trade is still open.
 */
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.Clients.Charts.Custom.Strategy.Stats;
using BRIRETO.Clients.Charts.Custom.Strategy.UI.Statistics;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    class TradeExtView : ExtView<Trade>
    {
        /// <summary>
        /// The order of the arguments after ThisColumn sets the column order of the view. The money
        /// columns and the percent column take their formatting from the shared column types.
        /// </summary>
        public TradeExtView()
            : base(ThisColumn,
                   new Column<int>              ("#",           t => t.ID),
                   new Column<string>           ("Entry",       t => t.EntrySignal),
                   new Column<VersionID>        ("Entry #",     trade => trade.EntryOrder.TicketNumber),
                   new Column<System.DateTime>  ("Entry Time",  t => t.OpenTimestamp),
                   new ExitColumn               (),
                   new Column<string>           ("Exit",        t => t.ExitSignal),
                   new ExitTicketColumn         (),
                   new DurationColumn           (),
                   new BarDurationColumn        (),
                   new PriceColumn              ("Entry Price", t => t.EntryPrice),
                   new PriceColumn              ("Exit Price",  t => t.ExitPrice),
                   new MoneyColumn<Trade>       ("P&L",         t => t.PnL),
                   new MoneyColumn<Trade>       ("Cum. P&L",    t => t.CumPnL),
                   new PercentColumn<Trade>     ("% P&L",       t => t.PnLPercent),
                   new MoneyColumn<Trade>       ("Drawdown",    t => t.MaxDrawdown),
                   new MoneyColumn<Trade>       ("Comm.",       t => t.Commission),
                   new Column<int>              ("Traded Qty",  t => t.TradedQty))
        {}

        class DurationColumn : Column<System.TimeSpan>
        {
            public DurationColumn()
                : base("Duration", NoField)
            {}

            public override System.TimeSpan Get(Trade item)
            {
                // An open trade has no close time yet, so its duration is measured up to the
                // current local time and keeps growing on each refresh.
                var value = (item.Closed ? item.CloseTimestamp : System.DateTime.Now) - item.OpenTimestamp;
                // Drops sub-second ticks so durations show whole seconds, e.g. 1:02:03.7 minus 0.7
                // s becomes 1:02:03.
                return value.Subtract(System.TimeSpan.FromTicks(value.Ticks % System.TimeSpan.TicksPerSecond));
            }
        }

        class BarDurationColumn : Column<int>
        {
            public BarDurationColumn()
                : base("# of Bars", t => t.BarsInMarket)
            {}

            public override string GetString(Trade item)
            {
                // While the trade is open, the cell is left blank even though BarsInMarket is
                // still readable through Get.
                if (!item.Closed) return string.Empty;
                return base.GetString(item);
            }
        }

        class ExitColumn : Column<System.DateTime>
        {
            public ExitColumn()
                : base("Exit Time", t => t.CloseTimestamp)
            {}

            public override string GetString(Trade item)
            {
                // Open trades show the localized word "open" instead of whatever CloseTimestamp
                // holds.
                if (!item.Closed) return Resources.Localize("open");
                return base.GetString(item);
            }
        }

        class ExitTicketColumn : Column<VersionID>
        {
            public ExitTicketColumn()
                : base("Exit #", NoField)
            {}

            public override VersionID Get(Trade item)
            {
                // With no exit order, Get returns a VersionID built from int.MaxValue rather than
                // null, so a value is always available. GetString shows a blank in this case.
                if (item.ExitOrder == null) return VersionID.Create(int.MaxValue);
                return item.ExitOrder.TicketNumber;
            }

            public override string GetString(Trade item)
            {
                // The text is blank here, while Get returns the int.MaxValue-based ID for the same
                // case.
                if (item.ExitOrder == null) return "";
                return item.ExitOrder.TicketNumber.ToString();
            }
        }

        class PriceColumn : Column<double>
        {
            public PriceColumn(string title, ReadCallback field)
                : base(title, field)
            {}

            public override string GetString(Trade item)
            {
                // CustomPriceFormat is a static setting on BasePositionView. When it is unset, the
                // trade's contract formats the price itself; when it is set, the custom formatter
                // is given both the contract and the price.
                if (BasePositionView.CustomPriceFormat == null)
                    return item.Contract.PriceToString(Get(item));
                return BasePositionView.CustomPriceFormat.PriceToString(item.Contract, Get(item));
            }
        }
    }
}
