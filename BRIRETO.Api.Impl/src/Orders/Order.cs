/*
 * Holds one order's identity, account, side, contract and links to related orders, and derives its
 * quantity, type, prices, flags and iceberg or trailing-stop data from the current entry of its
 * VersionList. Its lifecycle state comes from the current entry of OrderStateList, and fill status
 * comes from comparing that quantity with the total of its FillList. Whether allocation-block
 * children can be tracked is fixed once, in the constructor, from the account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Allocation;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Compounds;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.Orders.States;
using BRIRETO.Api.Impl.Orders.Versions;
using BRIRETO.Api.Impl.Strategies;
using BRIRETO.Api.Impl.Traders;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Domain.Common;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Orders
{
	internal class Order
	{
		public OrderID ID { get; internal set; }
		public OrderID OriginalID { get; }
		public Account Account { get; }
		public OrderSide Side { get; }
		public bool IsBuySide => Side.IsBuySide();
		private Contract _contract;

		public Contract Contract
		{
			get { return _contract; }
			// A null assignment is ignored, so the previous contract is kept rather than cleared.
			internal set
			{
				if (value != null)
					_contract = value;
			}
		}

		public DateTime Timestamp { get; internal set; }
		public string Comments { get; }
		public Option<Trader> Trader { get; internal set; }
		public Option<IDictionary<OrderID, Order>> ABChildren { get; }
		public Option<Order> ABParent { get; internal set; }
		public Option<CustomCompound> CustomCompound { get; internal set; }
		public Option<AllocationBlock> AllocationBlock { get; internal set; }
		public bool IsReadOnly { get; internal set; }

		/// <summary>
		/// With no current state entry the order reports Unknown rather than failing.
		/// </summary>
		public OrderState CurrentState => States.Current.Map( s => s.OrderState ).IfNone( OrderState.Unknown );

		public Option<Strategy> Strategy { get; internal set; }
		public Option<IcebergData> IcebergData => Versions.Current.Bind( v => v.IcebergData );
		public Option<TrailingStopData> TrailingStopData => Versions.Current.Bind( v => v.TrailingStopData );

		public bool IsIceberg => IcebergData.IsSome;
		public bool IsTrailingStop => TrailingStopData.IsSome;
		/// <summary>
		/// With no current version the ticket number is VersionID 0.
		/// </summary>
		public VersionID TicketNumber => Versions.Current.Map( v => v.ID ).IfNone( () => VersionID.Create( 0 ) );

		public int Quantity
		{
			// With no current version this is 0, which also makes IsFilled false.
			get { return Versions.Current.Map( v => v.Quantity ).IfNone( 0 ); }
		}

		public OrderType Type => Versions.Current.Map( v => v.Type ).IfNone( OrderType.Undefined );
		public Option<double> Price => Versions.Current.Bind( v => v.Price );
		public Option<double> Price2 => Versions.Current.Bind( v => v.Price2 );

		public OrderFlags Flags => Versions.Current.Map( v => v.Flags ).IfNone( OrderFlags.None );
		public FillList Fills { get; }
		public OrderStateList States { get; }
		public VersionList Versions { get; }
		public CommandList Commands { get; }

		public string TypePriceString => Versions.Current
			.Map( v => VersionFuncs.GetTypePriceString( v ) )
			.IfNone( "" );

		/// <summary>
		/// An order counts as a market order when its type takes no price, e.g. a type whose
		/// GetPriceCount is 0.
		/// </summary>
		public bool IsMarketOrder => Type.GetPriceCount() == 0;

		/// <summary>
		/// Only Cancelled, Filled and Rejected are final; any other state, Unknown included, is
		/// not.
		/// </summary>
		public bool IsFinalState => (CurrentState == OrderState.Cancelled
		                             || CurrentState == OrderState.Filled
		                             || CurrentState == OrderState.Rejected);

		/// <summary>
		/// A zero quantity never counts as filled; with quantity 100, fills totalling 100 give true
		/// and fills totalling 60 give false.
		/// </summary>
		public bool IsFilled => Quantity != 0 && Quantity == Fills.Values.ToList().TotalQuantity();

		public Option<Order> Parent { get; internal set; }
		public Option<Order> Linked { get; internal set; }
		public Option<Order> OCO { get; internal set; }
		public Option<Order> ParentOrder { get; internal set; }

		public IList<Order> SubOrders { get; } = new List<Order>();

		// Main
		internal Order( OrderID id, FillList fills,
			OrderStateList states, VersionList versions, CommandList commands,
			Account account, OrderSide side,
			Contract contract, DateTime timestamp, string comments,
			Option<Trader> trader, Option<CustomCompound> customCompound )
		{
			ID = id;
			// ID has an internal setter but OriginalID does not, so OriginalID keeps the
			// constructor's ID after any later change.
			OriginalID = id;

			Fills = fills;
			States = states;
			Versions = versions;
			Commands = commands;

			Account = account;
			Side = side;
			// The null check is needed here because the setter silently ignores null.
			Contract = contract ?? throw new ArgumentNullException( nameof(contract) );
			Timestamp = timestamp;
			Comments = comments;
			Trader = trader;

			CustomCompound = customCompound;

			// Children get an empty dictionary only for an institutional feeder account or one
			// with a non-default post-allocation permission; a null account gives None.
			ABChildren = Account != null && ( Account.Type == AccountType.INSTITUTIONAL_FEEDER
			                                  || Account.PostAllocationPermission != default( PostAllocationPermission ) )
				? Some<IDictionary<OrderID, Order>>( new Dictionary<OrderID, Order>() )
				: Option< IDictionary<OrderID, Order> >.None;
		}

		public override string ToString()
		{
			// Without a current version this returns an empty string; otherwise it renders side,
			// quantity, contract and type-price text.
			return Versions.Current
				.Map( version =>
					string.Format(
						"{0} {1} {2} {3}",
						Contract != null ? Side.ToString().ExpandCamelCasing() : Side.ToString(),
						( version != null ? version.Quantity.ToString() : null ) ?? "Invalid",
						Contract,
						version != null ? VersionFuncs.GetTypePriceString( version ) : "Invalid" ) )
				.IfNone( "" );
		}
		
	}
}
