/*
 * Defines the columns and row coloring for a list of strategy positions. Each row is colored by
 * its net position through the money colorer of the position views. The entry column formats the
 * entry order when there is one and otherwise shows the order name. The average price column
 * prints "flat" for a NaN price. Otherwise it uses the global custom price format if one is
 * configured, and falls back to the contract's own price formatting.
 */
using System;
using System.Drawing;
using BRIRETO.Api.Contracts;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Views.Positions;
using BRIRETO.Clients.WinForms.Classes.Global;

#pragma warning disable 659

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    public class SignalPositionExtView : ExtView<StrategyPosition>
    {
        public SignalPositionExtView() : 
            base (Singleton<Colorer>.Instance,
                new Column<IContract>("Symbol", sp => sp.Contract),
                new Column<string>("Entry", sp => sp.EntryOrder != null ? Singleton<StrategyOrderFormatter>.Instance.Format(sp.EntryOrder) : sp.OrderName),
                new Column<int>("Net Pos", sp => sp.NetPos),
                new AvgPriceCol(),
                new Column<DateTime>("Timestamp", Singleton<ShortTimeFormatter>.Instance, sp => sp.Timestamp),
                new Column<string>("Strategy", sp => sp.Strategy),
                new Column<string>("Source Chart", sp => sp.SourceChartName),
                new Column<string>("Account", sp => sp.Account))
        {
        }

        private class Colorer : BRIRETO.WinForms.ExtList.Colors.Colorer<StrategyPosition>
        {
            /// <summary>
            /// Rows are colored by the sign and size of NetPos, not by price or profit.
            /// </summary>
            public override Color Get(StrategyPosition item) { return PositionWrapperNetColorer.MoneyColorer.Get(item.NetPos); }
        }

        private class AvgPriceCol : Column<double>
        {
            public AvgPriceCol() : base ("Avg.Price", ce => ce.AvgPosPrice) { }

            public override string GetString(StrategyPosition item)
            {
                double value = item.AvgPosPrice;
                // A NaN average price marks a position with no average and is shown as "flat".
                if (!double.IsNaN(value))
                    return CustomPriceFormat == null ? 
                        item.Contract.PriceToString(value) :
                        CustomPriceFormat.PriceToString(item.Contract, value);
                else
                    return "flat";
            }

            /// <summary>
            /// The format is read from the global config on each call, so a change applies to the
            /// next rendered cell.
            /// </summary>
            private static CustomPriceFormat CustomPriceFormat => Global.GlobalConfig.AvgCustomPriceFormat;
        }
    }
}
