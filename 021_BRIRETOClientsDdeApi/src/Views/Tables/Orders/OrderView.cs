namespace BRIRETO.Clients.DdeApi.Views.Tables.Orders
{
	using BRIRETO.Clients.WinForms.Panels;
	using BRIRETO.Clients.WinForms.Views.Views;
	using BRIRETO.Filtering.Fields;
	using BRIRETO.WinForms.ExtList.Columns;
	using BRIRETO.WinForms.ExtList.Formats;
	using BRIRETO.WinForms.ExtList.Styles;
	using BRIRETO.WinForms.ExtList.Views;


	public class OrderView: StandardOrderView
	{
		public OrderView()
		{
			AddColumns( new IColumn<AbstractOrderListItem>[]
			            {
				            new Column<Api.Values.Orders.OrderType>( "Type", Formats.Camel, x => x.Type ),
				            new Column<bool>( "Pending Command", Formats.Boolean, li => li.Commands.Pending != null ),
				            new Column<int>( "Total Qty", Formats.Integer, x => x.Quantity ),
				            new CompositeColumn<AbstractOrderListItem, Api.Orders.Fills.IFillList, int>
				            (
					            "Filled Qty",
					            Formats.Integer,
					            Field<AbstractOrderListItem, Api.Orders.Fills.IFillList>.Create( li => li.Fills ),
					            new Column<Api.Orders.Fills.IFillList, int>( "Filled", Formats.Integer, il => il.TotalQuantity ),
					            string.Empty
				            ),
				            new Column<Api.Values.Orders.OrderFlags>( "Flags", of => of.Flags ),
				            new Column<Api.Orders.OrderID>( "ID", x => x.ID )
			            }
			);

			SortColumnsFull();
		}
	}
}
