/*
 * Defines a price view with the item's own column plus Bid and Ask columns.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.Orders
{
    public class OrderPriceView : ExtView<IPrice>
    {
        /// <summary>
        /// Bid and Ask each read their field from the price under a condition that
        /// PriceView.PriceFieldCondition evaluates for that field.
        /// </summary>
        public OrderPriceView() :
            base(ThisColumn,
                new ColumnBuilder<IPrice, double>("Bid")
                    .WithCondition(p => PriceView.PriceFieldCondition(p, Api.Values.Subscriptions.PriceFields.BidPrice))
                    .Read(p => p.BidPrice).Build(),
                new ColumnBuilder<IPrice, double>("Ask")
                    .WithCondition(p => PriceView.PriceFieldCondition(p, Api.Values.Subscriptions.PriceFields.AskPrice))
                    .Read(p => p.AskPrice).Build()) { }
    }
}
