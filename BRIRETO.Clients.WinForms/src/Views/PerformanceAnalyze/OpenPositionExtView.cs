/*
 * Defines the columns shown for each open position: time, trade number, market, symbol, the signed
 * quantity split into long and short, contract description, entry and current price, currency and
 * open P/L. Each column is built from a read lambda and, where needed, a formatter. The two price
 * columns use PriceColumn, which formats the value using the position's contract and tick size.
 */
using System;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.ExtList;
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.PerformanceAnalyze
{
    class OpenPositionExtView : ExtView<OpenPosition>
    {
        /// <summary>
        /// Columns appear in the order they are passed. Long and Short split the signed Quantity: 5
        /// gives Long 5 and a blank Short, -3 gives a blank Long and Short 3, and 0 leaves both
        /// blank.
        /// </summary>
        public OpenPositionExtView() : base(ThisColumn,
            new ColumnBuilder<OpenPosition, DateTime>
            (
                    "Timestamp"
                )
                .Read(op => op.Timestamp)
                .Format(UTCTodaysTimeFormatter.Format_)
                .Build(),

            new ColumnBuilder<OpenPosition, int>
            (
                    "Trade Number"
                )
                .Read(op => op.TransactionID)
                .Build(),

            new ColumnBuilder<OpenPosition, string>
            (
                    "Market"
                )
                .Read(op => op.BaseContract.Exchange.Name)
                .Build(),

            new ColumnBuilder<OpenPosition, string>
            (
                    "Symbol"
                )
                .Read(op => op.Symbol)
                .Build(),

            new ColumnBuilder<OpenPosition, int>
            (
                    "Long"
                )
                .Read(op => op.Quantity > 0 ? op.Quantity : 0)
                .Format(FormatBlankZero)
                .Build(),

            new ColumnBuilder<OpenPosition, int>
            (
                    "Short"
                )
                .Read(op => op.Quantity < 0 ? -1 * op.Quantity : 0)
                .Format(FormatBlankZero)
                .Build(),

            new ColumnBuilder<OpenPosition, string>
            (
                    "Contract Description"
                )
                .Read(op => op.BaseContract.Description)
                .Build(),

            new PriceColumn("Price",
                pas => pas.Price),

            new ColumnBuilder<OpenPosition, string>
            (
                    "CCY"
                )
                .Read(op => op.BaseContract.Currency.Name)
                .Format(CurrencyNameFormatter.Format_)
                .Build(),

            new PriceColumn("Current Price",
                pas => pas.CurrentPrice),

            new DollarColumn<OpenPosition>
            (
                    "Open P/L",
                    pas => pas.PurchaseAndSale)
            )
        {
        }

        /// <summary>
        /// Shows zero as an empty cell, so only the side that holds the position displays a number.
        /// </summary>
        static string FormatBlankZero(int item) => item == 0 ? string.Empty : item.ToString();
        private class PriceColumn : Column<double>
        {
            public PriceColumn(string title, Filtering.Fields.Field<OpenPosition, double>.ReadCallback readCallback)
            : base(title, readCallback)
            {
            }

            public override string GetString(OpenPosition item)
            {
                double priceD = Get(item);
                BRIRETO.Api.Contracts.Base.IBaseContract c = item.BaseContract;
                // An empty string is returned when the price is NaN or the tick size is not
                // positive; the negated comparison also catches a NaN tick size.
                if (Double.IsNaN(priceD) || !(item.TickSize > 0))
                    return string.Empty;
                // Otherwise the price is rendered with the contract's price format and multiplier
                // and the position's own tick size.
                return Global.Client.Strings.PriceToString(c.PriceFormat, c.PriceMultiplier, item.TickSize, priceD);
            }
        }
    }

}
