/*
 * Provides the base view for position rows (IPositionWrapper), with the default and other columns
 * supplied by the caller through the constructor. The nested column types mostly change only the
 * displayed text. Money is shown in the account balance currency and amounts in the contract
 * currency. Prices use the global custom format or the contract's own formatting, and symbols use
 * the wrapper's display symbol.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;

using BRIRETO.Clients.WinForms.Properties;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    public class BasePositionView : ExtView<IPositionWrapper>
    {
        public static CustomPriceFormat CustomPriceFormat => Global.GlobalConfig.AvgCustomPriceFormat;

        public BasePositionView(ThisColumn<IPositionWrapper> defaultColumn, params IColumn<IPositionWrapper>[] columns) : base(defaultColumn, columns) { }

        /// <summary>
        /// True only when there is at least one fill and the first fill has a SourceFill. A null
        /// item or null Fills gives false, and later fills are not checked.
        /// </summary>
        protected static bool IsFillAvailable(IPositionWrapper item) => item?.Fills != null && item.Fills.Count > 0 && item.Fills[0].SourceFill != null;

        public class KiloIntColumn : Column<int>
        {
            public KiloIntColumn(string title, Field<IPositionWrapper, int>.ReadCallback field)
                : base(title, field) { }

            public KiloIntColumn(string title, ColumnStyle<int> style, Field<IPositionWrapper, int>.ReadCallback field)
                : base(title, style, field) { }
        }

        public class MoneyColumn : Column<double>
        {
            public MoneyColumn(string title, Field<IPositionWrapper, double>.ReadCallback field)
                : base(title, field)
            { }

            public MoneyColumn(string title, Field<IPositionWrapper, double> field)
                : base(title, field)
            { }

            /// <summary>
            /// The currency comes from the account's TotalBalance, not from the contract.
            /// </summary>
            public override string GetString(IPositionWrapper item) =>
                MoneyFuncs.ToString(item.Account.TotalBalance.Currency.Name, Get(item));
        }

        public class CurrencyColumn : Column<double>
        {
            public CurrencyColumn(string title, Field<IPositionWrapper, double>.ReadCallback field) : base(title, field) { }
            /// <summary>
            /// Two decimals with group separators in the current culture, followed by the contract
            /// currency name. For example, 1234.5 becomes "1,234.50" plus the name under en-US.
            /// </summary>
            public override string GetString(IPositionWrapper item) => Get(item).ToString("#,0.00") + " " + item.Contract.Currency.Name;
        }

        public class PriceColumn : Column<double>
        {
            /// <summary>
            /// This overload makes the column visible by default.
            /// </summary>
            public PriceColumn(string title, Field<IPositionWrapper, double>.ReadCallback field)
                : this(title, field, true) { }

            public PriceColumn(string title, Field<IPositionWrapper, double>.ReadCallback field, bool visibleByDefault)
                : base(title, DefaultStyle, field, visibleByDefault)
            { }

            public override string GetString(IPositionWrapper item)
            {
                double value = Get(item);
                // NaN or infinite values show as blank rather than being passed to price
                // formatting.
                if (double.IsNaN(value) || double.IsInfinity(value)) return string.Empty;
                return CustomPriceFormat is null ? item.Contract.PriceToString(value) : CustomPriceFormat.PriceToString(item.Contract, value);
            }
        }

        public class ContractColumn : Column<IContract>
        {
            public ContractColumn()
                : base("Symbol", new ColumnStyle<IContract>(comparer: Singleton<ContractComparer>.Instance), pw => pw.Contract)
            { }

            /// <summary>
            /// Sorting goes through ContractComparer on the Contract, while the text shows
            /// DisplayContractSymbol, so display and sort keys can differ.
            /// </summary>
            public override string GetString(IPositionWrapper item) => item.DisplayContractSymbol;
        }
    }
}
