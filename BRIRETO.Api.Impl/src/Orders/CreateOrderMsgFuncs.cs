/*
 * Builds the outgoing create-order messages from an in-memory Order and the draft it came from.
 * CreateSingle wraps ToCreateOrderMsg and adds the draft's allocation block. ToCreateOrderMsg
 * combines the order body, a Create command and the current version. The private ToMsg overloads
 * convert the order and, when one is present, its custom compound and legs. The two-argument
 * overloads pass isExternal as false.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BRIRETO.Api.Impl.Contracts.Compounds;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Orders.Versions;
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Order.Sent.Orders;
using BRIRETO.Api.Msgs.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Orders;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Orders
{
	internal static class CreateOrderMsgFuncs
	{
		public static CreateSingleOrderMsg CreateSingle( Order order, OrderDraft orderDraft )
		{
			return CreateSingle(order, orderDraft, false);
		}
		
		public static CreateSingleOrderMsg CreateSingle( Order order, OrderDraft orderDraft, bool isExternal )
		{
			// AllocBlock is null when the draft has no allocation block, because Optional turns
			// null into None and ValueUnsafe then yields the default.
			return new CreateSingleOrderMsg
			{
				AllocBlock = Optional( orderDraft.AllocationBlock ).Map( m => m.ToMessage() ).ValueUnsafe(),
				Single = ToCreateOrderMsg( order, orderDraft, isExternal )
			};
		}
		
		public static CreateOrderMsg ToCreateOrderMsg( Order order, OrderDraft draft )
		{
			return ToCreateOrderMsg(order, draft, false );
		}

		public static CreateOrderMsg ToCreateOrderMsg( Order order, OrderDraft draft, bool isExternal )
		{
			// The command uses the order ID both as its own ID and as OrderID. Version is null
			// when the order has no current version.
			var msg = new CreateOrderMsg
			{
				Order = ToMsg( order, isExternal ),
				Command = new OrderCommandMsg
				{
					ID = order.ID.Value,
					OrderID = order.ID.Value,
					Type = CommandType.Create,
					SubmissionType = draft.SubmissionType,
					SenderLocation =  draft.SenderLocation?.ToString(),
					Tag50 = draft.Tag50?.Value
				},
				Version = order.Versions.Current.Map( v => v.ToMessage() ).ValueUnsafe(),
				OrderExtData = draft.ToMessage()
			};
			return msg;
		}

		[ SuppressMessage( "ReSharper", "ExceptionNotDocumented" ) ]
		private static OrderMsg ToMsg( Order order, bool isExternal )
		{
			// Both checks run before any field is read, so an incomplete order fails with a clear
			// message rather than a null dereference.
			if ( order.Contract == null )
				throw new InvalidOperationException( "Contract cannot be null" );
			if ( order.Account == null )
				throw new InvalidOperationException( "Account cannot be null" );

			// Comments are cut to at most 256 characters, and a null comment stays null.
			// CustomCompound is null when the order has none.
			var orderMsg = new OrderMsg
			{
				ID = order.ID.Value,
				AccountID = order.Account.ID.Value,
				Side = order.Side,
				ContractID = order.Contract.ID.Value,
				Timestamp = order.Timestamp,
				Comments = order.Comments?.Truncate( 256 ),
				IsExternal = isExternal,
				CustomCompound = order.CustomCompound.Map( ToMsg ).ValueUnsafe()
			};
			return orderMsg;
		}

		private static CompoundMsg ToMsg( CustomCompound customCompound )
		{
			return new CompoundMsg
			{
				CompoundType = customCompound.CompoundType,
				Legs = customCompound.Legs.Select( ToMsg ).ToList()
			};
		}

		private static CompoundLegMsg ToMsg( CustomCompoundLeg leg )
		{
			return new CompoundLegMsg{ ContractID = leg.Contract.ID.Value, Quantity = leg.Quantity };
		}
	}
}
