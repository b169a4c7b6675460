/*
 * Resolves entries of a named order table by numeric order ID, and renames a row to its order's ID
 * when that order is confirmed.
 */
namespace BRIRETO.Clients.DdeApi.Views.Tables.Orders
{
	using BRIRETO.Api;
	using BRIRETO.Api.Orders;
	using BRIRETO.Clients.WinForms.Classes;
	using BRIRETO.Clients.WinForms.Panels;

	using static LanguageExt.Prelude;

	using LanguageExt;


	internal class TableNamedOrders : NamedExtTable<AbstractOrderListItem, BaseOrderList, OrderView>
	{

		public TableNamedOrders(string name, ILoginCompleteEvent onLoginCompleteEvent)
		: base(name, onLoginCompleteEvent)
		{
			// OrdersApi reads Global.Client.Orders on each access, so a client must be set before
			// construction; Dispose removes this handler.
			OrdersApi.OrderConfirmed += Client_OnOrderConfirmed;
		}


		private IOrdersApi OrdersApi => Global.Client.Orders;

		public override void Dispose()
		{
			OrdersApi.OrderConfirmed -= Client_OnOrderConfirmed;
			base.Dispose();
		}

		protected override Option<AbstractOrderListItem> Find( string id )
		{
			int parsedId;
			// Text that is not an integer, such as "abc", gives None. For "42", OrderID 42 is
			// looked up and a found order is wrapped in a new OrderListItem.
			if( !int.TryParse( id, out parsedId ) )
			{
				return None;
			}
			return Optional( OrdersApi.Get( OrderID.Create( parsedId ) ) ).Map( item => (AbstractOrderListItem)new OrderListItem( item ) );
		}


		private void Client_OnOrderConfirmed( ITalriTia a, OrderConfirmedEventArgs e )
		{
			AbstractOrderListItem listItem;

			// Only orders held in the list's ID index and found at a valid position get their row
			// renamed. The list position indexes Rows directly, so rows follow list order.
			if( List.GetListItem( e.Order, out listItem ) && listItem != null )
			{
				var index = List.IndexOf( listItem );

				if( index > -1 )
				{
					Rows[index].Name = e.Order.ID.ToString();
				}
			}
		}

	}
}
