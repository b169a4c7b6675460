/*
 * Holds a named table row and its cells. Refresh passes one item to every cell in list order.
 */
namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	using System.Collections.Generic;


	internal class TableRow<T>
	{
		/// <summary>
		/// Left writable because rows are renamed after creation, for example when an order is
		/// confirmed.
		/// </summary>
		public string Name;

		public readonly List<TableCell<T>> Cells = new List<TableCell<T>>();


		public TableRow( string name )
		{
			this.Name = name;
		}


		public void Refresh( T item )
		{
			foreach( var cell in Cells )
			{
				cell.Refresh( item );
			}
		}
	}
}
