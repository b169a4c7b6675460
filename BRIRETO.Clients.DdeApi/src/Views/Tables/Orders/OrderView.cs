/*
 * Extends the standard order view with columns for order type, pending command, total and filled
 * quantities, flags and order ID, then sorts the columns.
 */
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
			// Pending Command is true whenever the item's Commands.Pending is non-null. Filled Qty
			// first reads the item's fill list and then that list's TotalQuantity.
			AddColumns( new IColumn<AbstractOrderListItem>[]
			            {
				            new Column<Api.Values.Orders.OrderType>( "Type", CamelFormatter<Api.Values.Orders.OrderType>.Instance, x => x.Type ),
				            new Column<bool>( "Pending Command", new ColumnStyle<bool>(), li => li.Commands.Pending != null ),
				            new Column<int>( "Total Qty", new ColumnStyle<int>(), x => x.Quantity ),
				            new CompositeColumn<AbstractOrderListItem, Api.Orders.Fills.IFillList, int>
				            (
					            "Filled Qty",
					            new ColumnStyle<int>(),
					            Field<AbstractOrderListItem, Api.Orders.Fills.IFillList>.Create( li => li.Fills ),
					            new Column<Api.Orders.Fills.IFillList, int>( "Filled", new ColumnStyle<int>(), il => il.TotalQuantity ),
					            string.Empty
				            ),
				            new Column<Api.Values.Orders.OrderFlags>( "Flags", of => of.Flags ),
				            new Column<Api.Orders.OrderID>( "ID", x => x.ID )
			            }
			);

			// Runs after AddColumns, so the new columns take part in the sort.
			SortColumnsFull();
		}
	}
}
