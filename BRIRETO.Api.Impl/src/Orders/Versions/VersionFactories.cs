/*
 * Builds a Version in one of three ways: from a user's OrderDraft, from a server
 * NewOrderVersionMsg, or by copying an existing version with new trailing-stop and iceberg data.
 * Each overload wraps nullable inputs with Prelude.Optional, so null becomes None. Each also hands
 * the command to the constructor, which links that command back to the new version.
 */
using ExtendedData = BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Utils;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Orders.Versions
{
	internal static class VersionFactories
	{
		/// <summary>
		/// Creates an Order Version object
		/// </summary>
		/// <param name="draft">Order Version object draft</param>
		/// <param name="order">Reference to this Version's Order object</param>
		/// <returns>Created order version</returns>
		public static Version Create(OrderDraft draft, Order order, Command cmd)
		{
			// The version ID is derived from the order's own ID rather than taken from a message.
			return new Version(VersionID.Create(order.ID), order, cmd, draft.Quantity, draft.Type,
				Prelude.Optional(draft.Price), Prelude.Optional(draft.Price2),
				Prelude.Optional(draft.DeltaTicks), Prelude.Optional(draft.DeltaTicks2), draft.Comments, draft.Flags, draft.ExecInst,
				Prelude.Optional(draft.Start), Prelude.Optional(draft.End), Prelude.Optional(draft.TrailingStopData),
				Prelude.Optional(draft.IcebergData));
		}


		public static Version Create(Order order, Command command, NewOrderVersionMsg msg)
		{
			// Server version messages carry no trailing-stop or iceberg data, so both start as
			// None; the copying overload can attach them later.
			return new Version(VersionID.Create(msg.ID), order, command, msg.Quantity, msg.Type, Prelude.Optional(msg.Price),
				Prelude.Optional(msg.Price2), Prelude.Optional(msg.DeltaTicks), Prelude.Optional(msg.DeltaTicks2), msg.Comments, msg.Flags, msg.ExecInst,
				Prelude.Optional(msg.Start), Prelude.Optional(msg.End),
				Prelude.None,
				Prelude.None);
		}

		public static Version Create(Version version, Option<ExtendedData.TrailingStopData> trailingStopData, Option<ExtendedData.IcebergData> icebergData)
		{
			// The ID, order and command are kept, so storing the copy with Set or AddOrReplace
			// replaces the original entry. The constructor also re-points command.Version from the
			// original to the copy.
			return new Version(version.ID, version.Order, version.Command, version.Quantity, version.Type, version.Price, version.Price2,
				version.DeltaTicks, version.DeltaTicks2, version.Comments, version.Flags, version.ExecInst, version.Start, 
				version.End, trailingStopData, icebergData);
		}
	}
}
