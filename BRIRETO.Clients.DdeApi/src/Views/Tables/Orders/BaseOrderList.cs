/*
 * Keeps a list of order items together with a dictionary from order ID to item, so client order
 * events can find the matching row and report it as changed. The events are fills, state changes
 * and command updates. Every add, insert, remove, clear and load override updates the dictionary
 * as well as the base list. A change of the average custom price format raises a change for the
 * whole list. Subscriptions made in the constructor when a client exists are undone in Dispose.
 */
namespace BRIRETO.Clients.DdeApi.Views.Tables.Orders
{
	using System.Collections.Generic;

	using BRIRETO.Api;
	using BRIRETO.Api.Orders;
	using BRIRETO.Api.Utils;
	using BRIRETO.Clients.WinForms.Classes;
	using BRIRETO.Clients.WinForms.Panels;
	using BRIRETO.WinForms.ExtList;

	using static BRIRETO.Clients.WinForms.Classes.Global.Global;


	public class BaseOrderList: BaseExtList<AbstractOrderListItem>
	{
		private readonly ITalriTia _client;
		/// <summary>
		/// Filled with Dictionary.Add, so adding an item whose ID is already indexed throws
		/// ArgumentException before the base list is touched.
		/// </summary>
		private readonly Dictionary<OrderID, AbstractOrderListItem> _index = new Dictionary<OrderID, AbstractOrderListItem>();


		public BaseOrderList()
		{
			_client = Global.Client;

			if( _client != null )
			{
				_client.Orders.OrderFilled += TalriTia_OnOrderFilled;
				_client.Orders.OrderStateChanged += TalriTia_OnOrderStateChanged;
				_client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
				GlobalConfig.AvgCustomPriceFormat.Changed += AvgCustomPriceFormat_Changed;
			}
		}


		private void AvgCustomPriceFormat_Changed( object sender, CustomPriceFormatEventArgs e )
		{
			RaiseListChanged();
		}


		public override void Dispose()
		{
			if( _client != null )
			{
				_client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
				_client.Orders.OrderFilled -= TalriTia_OnOrderFilled;
				_client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
				GlobalConfig.AvgCustomPriceFormat.Changed -= AvgCustomPriceFormat_Changed;
			}

			base.Dispose();
		}

		private void TalriTia_OnOrderStateChanged( ITalriTia a, OrderStateChangedEventArgs e )
		{
			RefreshOrder( e.Order );
		}

		private void TalriTia_OnOrderFilled( ITalriTia a, OrderFilledEventArgs e )
		{
			RefreshOrder( e.Order );
		}

		private void TalriTia_OnCommandUpdated( ITalriTia a, BRIRETO.Api.Orders.Commands.CommandUpdatedEventArgs e )
		{
			RefreshOrder( e.Order );
		}

		/// <summary>
		/// Orders missing from the index are ignored, so events for orders this list does not hold
		/// cause no update.
		/// </summary>
		private void RefreshOrder( IOrder order )
		{
			AbstractOrderListItem listItem;

			if( GetListItem( order, out listItem ) )
			{
				Changed( listItem );
			}
		}

		public bool GetListItem( IOrder order, out AbstractOrderListItem listItem )
		{
			return _index.TryGetValue( order.ID, out listItem );
		}

		public override void Changed( AbstractOrderListItem item )
		{
			// Skips items that are no longer in the list, so a stale reference raises no change.
			if( IndexOf( item ) > -1 )
			{
				base.Changed( item );
			}
		}

		public override void Add( AbstractOrderListItem item )
		{
			_index.Add( item.ID, item );
			base.Add( item );
		}

		public override void Clear()
		{
			_index.Clear();
			base.Clear();
		}

		public override void Insert( int index, AbstractOrderListItem item )
		{
			_index.Add( item.ID, item );
			base.Insert( index, item );
		}

		public override bool Remove( AbstractOrderListItem item )
		{
			_index.Remove( item.ID );
			return base.Remove( item );
		}

		public override void RemoveAt( int index )
		{
			// Reads the item before it is removed, because its ID is needed to drop the index
			// entry.
			_index.Remove( this[index].ID );
			base.RemoveAt( index );
		}

		public override void Load( IEnumerable<AbstractOrderListItem> list )
		{
			// Fills only the index (callBase false), because base.Load receives the same items
			// right after. The sequence is therefore enumerated twice.
			_index.Clear();
			AddRange( list, false );
			base.Load( list );
		}

		public override void AddRange( IEnumerable<AbstractOrderListItem> col )
		{
			AddRange( col, true );
		}

		/// <summary>
		/// With callBase false only the index is filled; with true the items are also passed to the
		/// base AddRange.
		/// </summary>
		private void AddRange( IEnumerable<AbstractOrderListItem> col, bool callBase )
		{
			col.ForEach( o => _index.Add( o.ID, o ) );

			if( callBase )
			{
				base.AddRange( col );
			}
		}

	}
}
