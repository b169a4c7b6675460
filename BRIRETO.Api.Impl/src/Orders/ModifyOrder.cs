/*
 * Applies a modify draft to an order already held in the order store. Modify validates the draft,
 * finds the original order and builds a modify command with a fresh local ID. It then builds a
 * version whose ID equals that command ID and links it back to the command. The request is sent
 * only for an order with a working ID, but the version and command are added to the order's
 * history in either case.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Impl.Orders.Drafts;
using BRIRETO.Api.Impl.Orders.Versions;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Utils;
using LanguageExt;
using static LanguageExt.Prelude;
using Version = BRIRETO.Api.Impl.Orders.Versions.Version;

namespace BRIRETO.Api.Impl.Orders
{
	internal class ModifyOrder : IModifyOrder
	{
		public ModifyOrder(IGetNextLocalOrderID getNextLocalOrderID,
			ISendModifyRequest sendModifyRequest,
			IOrders orders,
			IValidateOrderDraft validateOrderDraft,
			IApiLog apiLog)
		{
			_getNextLocalOrderID = getNextLocalOrderID;
			_sendModifyRequest = sendModifyRequest;
			_orders = orders;
			_validateOrderDraft = validateOrderDraft;
			_apiLog = apiLog;
		}

		[ SuppressMessage( "ReSharper", "ExceptionNotDocumented" ) ]
		public IOrder Modify( ModifyOrderDraft draft )
		{
			if ( draft == null )
				throw new ArgumentNullException( nameof(draft) );

			_apiLog.LogApp( $"Order modification request: {draft}" );
			// Validation runs before the lookup and before anything is sent or stored.
			_validateOrderDraft.ValidateExceptional(draft );
			return _orders
				.Get( draft.OriginalOrderID )
				.Match( ( Func<Order, IOrder>) ( order =>
				{
					var cmd = CreateCommand( draft, order );
					var version = CreateVersion( draft, order, cmd );
					
					cmd.Version = Optional(version);

					// Sending happens before the version and command are added, so if Send throws,
					// the order's history is left unchanged.
					if (order.ID.IsWorkingID)
					{
						_sendModifyRequest.Send( order.ID, cmd, version, draft.SenderLocation, draft.Tag50 );
					}		
					
					order.Versions.Add( version );
					order.Commands.Add( cmd );

					return order.ToClient();
				} ), () =>
				{
					// An unknown OriginalOrderID throws here, after the request has been logged
					// and validated.
					throw new InvalidOperationException( $"No Order with ID {draft.OriginalOrderID}" );
				} );
		}

		private Version CreateVersion( ModifyOrderDraft draft, Order order, Command cmd )
		{
			// Comments, trailing stop data and iceberg data are copied from the existing order.
			// The draft supplies quantity, type, prices, ticks, flags, exec instructions and the
			// start and end times, and null optional values become None.
			return new Version( VersionID.Create( cmd.ID.Value ),
				order,
				cmd,
				draft.Quantity,
				draft.Type,
				Optional( draft.Price ),
				Optional( draft.Price2 ),
				Optional( draft.DeltaTicks ),
				Optional( draft.DeltaTicks2 ),
				order.Comments,
				draft.Flags,
				draft.ExecInst,
				Optional( draft.Start ),
				Optional( draft.End ),
				order.TrailingStopData,
				order.IcebergData );
		}
		
		private Command CreateCommand( ModifyOrderDraft draft, Order order )
		{
			return CommandFuncs.CreateModify( CommandID.Create( _getNextLocalOrderID.Get() ), order );
		}

		private readonly IGetNextLocalOrderID _getNextLocalOrderID;
		private readonly ISendModifyRequest _sendModifyRequest;
		private readonly IOrders _orders;
		private readonly IValidateOrderDraft _validateOrderDraft;
		private readonly IApiLog _apiLog;
	}
}
