/*
 * Column layout shared by heat-map views: Symbol and Description, plus an optional nested
 * volatility view with change, change-percent and volatility columns. The public constructor
 * includes the volatility columns, and derived views can pass false to omit them. The nested
 * CheckBoxColumn adapts the generic checkbox column to VolatilityState rows.
 */
using System;

using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Views
{
    using Classes;

    public class HeatMapView : BRIRETO.WinForms.ExtList.Views.ExtView<VolatilityState>
    {
        #region [Construction]

        public HeatMapView(): this(true)
        {
                    
        }

        protected HeatMapView(bool showVolatility)
        {
            AddColumns(
                new Column<string>("Symbol", v => v.Symbol),
                new Column<string>("Description", v => v.GetContractDescription()));

            if(showVolatility)
                AddView(
                    new Column<IContractVolatility>(
                        "Volatility",
                        s => s.ContractVolatility),
                    Singleton<VolatilityView>.Instance);
        }

        private sealed class VolatilityView : BRIRETO.WinForms.ExtList.Views.ExtView<IContractVolatility>
        {
            public VolatilityView()
            {
                AddColumns(
                    new ColumnBuilder<IContractVolatility, IContractVolatility>("Chg")
                        .Read(cv => cv)
                        .Format(FormatChg)
                        .Build(),
                    new ColumnBuilder<IContractVolatility, double>("Chg%")
                        .Read(cv => cv.PriceChangePercent)
                        .Format(FormatValidPercent)
                        .Build(),
                    new ColumnBuilder<IContractVolatility, double>("Volatility")
                        .Read(cv => cv.Volatility)
                        .Format(FormatPercent)
                        .Build());
            }

            /// <summary>
            /// Formats the price change with the shared money style. An empty result or an unknown
            /// symbol returns that text unchanged. Otherwise the configured custom price format is
            /// used when present, or else the contract's own formatting.
            /// </summary>
            private static string FormatChg(IContractVolatility item)
            {
                var chg = item.PriceChange;
                var result = Singleton<MoneyStyle>.Instance.Formatter.Get(chg);

                var contract = Global.Client.Contracts.Get(item.Symbol);
                return string.IsNullOrEmpty(result) || contract == null ?
                    result :
                    Global.GlobalConfig.QuoteCustomPriceFormat?.PriceToString(contract, chg) ?? contract.PriceToString(chg);
            }

            private static string FormatPercent(double item)
            {
                // The percent specifier multiplies by 100 and keeps up to two decimals, so 0.1234
                // becomes "12.34%" and 0.05 becomes "5%".
                return string.Format("{0:0.##%}", item);
            }

            private static string FormatValidPercent(double item)
            {
                // NaN, meaning no valid change percent, shows as an empty cell instead of "NaN".
                return double.IsNaN(item) ? string.Empty : FormatPercent(item);
            }
        }

        #endregion


        #region [Interface]

        internal sealed class CheckBoxColumn<T> : BRIRETO.WinForms.ExtList.CheckBoxColumn<VolatilityState, T>
        {
            /// <summary>
            /// The shorter constructor uses DefaultStyle and otherwise forwards everything
            /// unchanged.
            /// </summary>
            public CheckBoxColumn(
                string title,
                Func<VolatilityState, T> field,
                CheckedStateResolver resolver,
                CheckBoxClick clickHandler
                ) : this(
                    title,
                    DefaultStyle,
                    field,
                    resolver,
                    clickHandler)
            {

            }

            public CheckBoxColumn(
                string title,
                ColumnStyle<T> style,
                Func<VolatilityState, T> field,
                CheckedStateResolver resolver,
                CheckBoxClick clickHandler
                ) : base(
                    title,
                    style,
                    t => field(t),
                    resolver,
                    clickHandler)
            {

            }
        }

        #endregion
    }
}
