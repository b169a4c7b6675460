/*
 * Defines the columns of the bar list: close date, then open, high, low and close prices, then
 * volume, with rows compared by each bar's open timestamp. Prices are formatted through
 * PriceFormatter, which reads the view's Contract field each time it formats, so the contract can
 * be assigned after the view is built.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Panels
{
    [UsedImplicitly]
    public class BarsView : ExtView<Bar>
    {
        public IContract Contract;
        public BarsView()
            : base(new ThisColumn<Bar>(new ColumnStyle<Bar>(new BarComparer())))
        {
            // The lambda reads Contract on every call, so a later assignment to the field takes
            // effect without rebuilding the columns.
            var priceFormatter = new PriceFormatter(() => Contract);

            AddColumns(
                new Column<DateTime>("Date", new ShortDateFormatter(), barsList => barsList.CloseTimestamp),
                new Column<double>("Open", priceFormatter, bar => bar.Open),
                new Column<double>("High", priceFormatter, bar => bar.High),
                new Column<double>("Low", priceFormatter, bar => bar.Low),
                new Column<double>("Close", priceFormatter, bar => bar.Close),
                new Clients.WinForms.Classes.Columns.ColumnBuilder<Bar, ulong>("Volume").Read(bar => bar.Volume).Format(FormatFuncs.FormatVolume).Build()
            );
        }
    }

    public class PriceFormatter : Formatter<double>
    {
        public delegate IContract GetContract();
        protected readonly GetContract _getcontract;
        public PriceFormatter(GetContract getcontract)
        {
            _getcontract = getcontract;
        }

        public override string Format(double price)
        {
            // The contract is fetched at format time, so it must be set before prices are
            // formatted; the text comes from that contract's PriceToString.
            return _getcontract().PriceToString(price);
        }
    }

    public class BarComparer : IComparer<Bar>
    {
        public int Compare(Bar x, Bar y)
        {
            return x.OpenTimestamp.CompareTo(y.OpenTimestamp);
        }
    }
}
