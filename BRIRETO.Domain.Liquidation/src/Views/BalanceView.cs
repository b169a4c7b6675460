/*
 * Defines the fixed list of named balance fields, each pairing a display label with a getter on
 * IBalance, for use wherever a View of balances is enumerated.
 */
using BRIRETO.Domain.Liquidation.Data;
using BRIRETO.Domain.Liquidation.Values;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.Domain.Liquidation.Views
{
    public class BalanceView : View<IBalance>
    {
        /// <summary>
        /// The argument order is the order View enumerates the fields. Some labels differ from
        /// their properties: OTE reads NetLiquidatingValue, while the percent labels read
        /// TotalOvernightMargin and DailyLossesPercent. Open Positions Type is the only field that
        /// is not a double.
        /// </summary>
        public BalanceView() :
            base(
                new FieldWrapper<IBalance, double>("Realized P/L", b => b.RealizedPnL),
                new FieldWrapper<IBalance, double>("Open P/L", b => b.OpenPnL),
                new FieldWrapper<IBalance, double>("Settle P/L", b => b.SettlePnL),
                new FieldWrapper<IBalance, double>("OTE", b => b.NetLiquidatingValue),
                new FieldWrapper<IBalance, double>("Cash", b => b.Cash),
                new FieldWrapper<IBalance, double>("Net Liq", b => b.NetLiq),
                new FieldWrapper<IBalance, double>("Begin Net Liq", b => b.BeginNetLiq),
                new FieldWrapper<IBalance, double>("Maintenance Margin", b => b.MaintenanceMargin),
                new FieldWrapper<IBalance, double>("Initial Margin", b => b.InitialMargin),
                new FieldWrapper<IBalance, double>("Total P/L", b => b.TotalPL),
                new FieldWrapper<IBalance, double>("Total Overnight Margin, %", b => b.TotalOvernightMargin),
                new FieldWrapper<IBalance, double>("Daily Losses, %", b => b.DailyLossesPercent),
                new FieldWrapper<IBalance, double>("Daily Losses", b => b.DailyLosses),
                new FieldWrapper<IBalance, OpenPositionsType>("Open Positions Type", b => b.OpenPositionsType)
            )
        {
        }
    }
}
