/*
 * Provides a filtered order table whose free-text filter proposes columns from what the typed
 * expression matches.
 */
namespace BRIRETO.Clients.DdeApi.Views.Tables.Orders
{
	using System.Collections.Generic;

	using BRIRETO.Clients.WinForms.Panels;
	using BRIRETO.Clients.WinForms.Views.Orders;
	using BRIRETO.Filtering.FilterDescriptions;


	internal class TableOrders: FilteredExtTable<AbstractOrderListItem, OrderList, OrderView>
	{
		/// <summary>
		/// Account and Symbol are yielded only on a match, with the symbol tried as typed and then
		/// upper-cased, and Order # only for integer text. State, Side and Flags are always
		/// yielded. For example, "123" yields Order #, State, Side and Flags unless it also names
		/// an account or contract.
		/// </summary>
		internal static IEnumerable<string> SmartFilter( string expression )
		{
			if( Manager.FindAccount( expression ) != null )
			{
				yield return "Account";
			}

			int num;

			if( int.TryParse( expression, out num ) )
			{
				yield return "Order #";
			}

			yield return "State";

			if( Global.Client.Contracts.Get( expression ) != null || Global.Client.Contracts.Get( expression.ToUpper() ) != null )
			{
				yield return "Symbol";
			}

			yield return "Side";
			yield return "Flags";
		}

		public TableOrders( string name, string filter )
			: base( name, filter, SmartFilter )
		{
		}
	}
}
