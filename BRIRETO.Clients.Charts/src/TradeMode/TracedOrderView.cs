/*
 * Defines the three list columns shown for a traced order: its ID, its text form and its
 * expression text. The ID column uses a nested style whose formatter turns an empty option into
 * "<>" and a present ID into its own string.
 */
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.Charts.TradeMode
{
    public class TracedOrderView : ExtView<TracedOrder>
	{
        public TracedOrderView()
            :
            base(
                ThisColumn,
                new IColumn<TracedOrder>[]
				{
                    new Column<LanguageExt.Option<BRIRETO.Api.Orders.OrderID>>("ID", Singleton<OptionOrderIDStyle>.Instance, o => o.ID),
                    new Column<string>("Order", Order => Order.ToString()),
                    new Column<string>("Expression", Order => Order.Expression.Text)
				})
		{
		}

		public class OptionOrderIDStyle : ColumnStyle<LanguageExt.Option<BRIRETO.Api.Orders.OrderID>>
		{
			public OptionOrderIDStyle()
				: base(new OptionOrderIDFormatter())
			{
			}
		}
		public class OptionOrderIDFormatter : Formatter<LanguageExt.Option<BRIRETO.Api.Orders.OrderID>>
		{
			public override string Format(LanguageExt.Option<BRIRETO.Api.Orders.OrderID> item)
			{
				// Match runs the first lambda when the option holds an ID and the second when it
				// is empty.
				return item.Match(
					 id => id.ToString()
					,() => "<>"
				);
			}
		}
	}
}
