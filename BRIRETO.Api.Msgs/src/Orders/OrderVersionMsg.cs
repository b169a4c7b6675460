/*
 * Describes one version of an order, linked to it by OrderID, with quantity, type, prices, flags,
 * time window and tick deltas.
 */
using System;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Api.Msgs.Orders
{
	public class OrderVersionMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public int OrderID;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public int Quantity;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public OrderType Type;
		/// <summary>
		/// The nullable prices, times and tick deltas let an unset value be told apart from zero.
		/// </summary>
		[BRIRETO.ProtoSharp.Tags.Tag(5)] public double? Price;
		[BRIRETO.ProtoSharp.Tags.Tag(6)] public double? Price2;
		[BRIRETO.ProtoSharp.Tags.Tag(7)] public OrderFlags Flags;
		/// <summary>
		/// Comments starts as an empty string, not null, on every new instance.
		/// </summary>
		[BRIRETO.ProtoSharp.Tags.Tag(8)] public string Comments = string.Empty;
		[BRIRETO.ProtoSharp.Tags.Tag(9)] public DateTime? Start;
		[BRIRETO.ProtoSharp.Tags.Tag(10)] public DateTime? End;
		[BRIRETO.ProtoSharp.Tags.Tag(11)] public ExecInst ExecInst;
		/// <summary>
		/// Tag 12 is skipped between ExecInst and DeltaTicks.
		/// </summary>
		[BRIRETO.ProtoSharp.Tags.Tag(13)] public int? DeltaTicks;
		[BRIRETO.ProtoSharp.Tags.Tag(14)] public int? DeltaTicks2;
		[BRIRETO.ProtoSharp.Tags.Tag(15)] public double? BidPrice;
		[BRIRETO.ProtoSharp.Tags.Tag(16)] public double? AskPrice;
	}
}
