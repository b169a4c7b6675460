/*
 * Keeps orders in memory, indexed by order ID and by account ID. Add writes to both indexes, and
 * Clear empties both.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Orders;
using BRIRETO.Collections.Dictionaries;
using LanguageExt;

namespace BRIRETO.Api.Impl.Orders
{
	internal class OrderStore : IOrders
	{
		private readonly IDictionary<OrderID, Order> _orderIDToOrder = new Dictionary<OrderID, Order>();

		/// <summary>
		/// Each account's list comes from this factory as a new empty list.
		/// </summary>
		private readonly CreatingDictionary<AccountID, IList<Order>> _accountIDToOrders =
			new CreatingDictionary<AccountID, IList<Order>>( id => new List<Order>() );

		// Gets

		public IReadOnlyList<Order> Get()
		{
			return _orderIDToOrder.Values.ToList();
		}

		public Option<Order> Get( OrderID id )
		{
			return _orderIDToOrder.Lookup( id );
		}

		public IReadOnlyList<Order> Get( AccountID accountID )
		{
			// ToList returns a copy, so callers cannot change the stored list.
			return _accountIDToOrders[accountID].ToList();
		}

		public void Add( Order order )
		{
			// Dictionary.Add throws on a duplicate ID, and it does so before the account list is
			// touched.
			_orderIDToOrder.Add( order.ID, order );
			_accountIDToOrders[order.Account.ID].Add( order );
		}

		public bool Contains( OrderID id )
		{
			return _orderIDToOrder.ContainsKey( id );
		}

		public void Clear()
		{
			_orderIDToOrder.Clear();
			_accountIDToOrders.Clear();
		}

		public void UpdateID( Order order, OrderID oldID, OrderID newID )
		{
			// Only the ID index is re-keyed. The account list holds the same object, so it sees
			// the new ID through that object.
			_orderIDToOrder.Remove( oldID );
			order.ID = newID;
			_orderIDToOrder.Add( order.ID, order );
		}
	}
}
