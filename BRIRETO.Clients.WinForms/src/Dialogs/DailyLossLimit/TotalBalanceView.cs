/*
 * Defines the grid view for TotalBalance rows as a fixed set of columns. Each column is built with
 * a header, a getter, a setter and a display style. Money columns use WithMoneyStyle, and the two
 * percentage columns format the stored number directly. DailyLossManager.Initialize registers an
 * instance of this view with the filtering column providers, and that registration is how these
 * columns become available to grids.
 */
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
    /// <summary>
    /// Columns appear in the order they are passed to the base constructor. The inherited
    /// ThisColumn comes first, followed by the built columns from Daily Losses through Total
    /// Overnight Margin.
    /// </summary>
    public class TotalBalanceView : ExtView<TotalBalance>
    {
        /// <summary>
        /// Each builder supplies both a reader and a writer for the same TotalBalance property, so
        /// every column can also assign values back. The one mismatch between header and property
        /// is the "OTE" header, which reads and writes NetLiquidatingValue; "Net Liq" uses NetLiq.
        /// In both percentage formats the '%' is quoted, so the value is not multiplied by 100:
        /// 12.5 shows as "12.5%", 3 as "3%", and 0.25 as "0.25%".
        /// </summary>
        public TotalBalanceView() :
            base(ThisColumn,
                new ColumnBuilder<TotalBalance, double>("Daily Losses")
                    .Read(tb => tb.DailyLosses)
                    .Write((tb, v) => tb.DailyLosses = v)
                    .WithMoneyStyle()
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Daily Losses, %")
                    .Read(tb => tb.DailyLossesPercent)
                    .Write((tb, v) => tb.DailyLossesPercent = v)
                    .Format(v => $"{v:0.##'%'}")
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Realized P/L")
                    .Read(tb => tb.RealizedPnL)
                    .Write((tb, v) => tb.RealizedPnL = v)
                    .WithMoneyStyle()
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Open P/L")
                    .Read(tb => tb.OpenPnL)
                    .Write((tb, v) => tb.OpenPnL = v)
                    .WithMoneyStyle()
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Fut P/L")
                    .Read(tb => tb.FutPnL)
                    .Write((tb, v) => tb.FutPnL = v)
                    .WithMoneyStyle()
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Opt P/L")
                    .Read(tb => tb.OptPnL)
                    .Write((tb, v) => tb.OptPnL = v)
                    .WithMoneyStyle()
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Settle P/L")
                    .Read(tb => tb.SettlePnL)
                    .Write((tb, v) => tb.SettlePnL = v)
                    .WithMoneyStyle()
                    .Build(),
                 new ColumnBuilder<TotalBalance, double>("OTE")
                    .Read(tb => tb.NetLiquidatingValue)
                    .Write((tb, v) => tb.NetLiquidatingValue = v)
                    .WithMoneyStyle()
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Cash")
                    .Read(tb => tb.Cash)
                    .Write((tb, v) => tb.Cash = v)
                    .WithMoneyStyle()
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Net Liq")
                    .Read(tb => tb.NetLiq)
                    .Write((tb, v) => tb.NetLiq = v)
                    .WithMoneyStyle()
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Begin Day Net Liq")
                    .Read(tb => tb.BeginDayNetLiq)
                    .Write((tb, v) => tb.BeginDayNetLiq = v)
                    .WithMoneyStyle()
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Maintenance Margin")
                    .Read(tb => tb.MaintenanceMargin)
                    .Write((tb, v) => tb.MaintenanceMargin = v)
                    .WithMoneyStyle()
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Initial Margin")
                    .Read(tb => tb.InitialMargin)
                    .Write((tb, v) => tb.InitialMargin = v)
                    .WithMoneyStyle()
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Total P/L")
                    .Read(tb => tb.TotalPL)
                    .Write((tb, v) => tb.TotalPL = v)
                    .WithMoneyStyle()
                    .Build(),
                new ColumnBuilder<TotalBalance, double>("Total Overnight Margin, %")
                    .Read(tb => tb.TotalOvernightMargin)
                    .Write((tb, v) => tb.TotalOvernightMargin = v)
                    .Format(b => $"{b:0.##'%'}")
                    .Build()
                )
        {
        }
    }
}
