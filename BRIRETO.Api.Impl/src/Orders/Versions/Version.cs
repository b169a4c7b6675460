/*
 * Holds one snapshot of an order version, tied to its owning order through OrderChild and to the
 * command that produced it. It carries quantity, type, prices, tick offsets, flags, timing and
 * optional trailing-stop and iceberg data. Only Command, which is publicly settable, and
 * TrailingStopData, which is settable inside the assembly, can change after construction.
 */
using System;
using BRIRETO.Api;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Orders;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using LanguageExt;

namespace BRIRETO.Api.Impl.Orders.Versions
{
	internal class Version : OrderChild<VersionID>
	{

		public int Quantity { get; }
		public OrderType Type { get; }
		public Option<double> Price { get; }
		public Option<double> Price2 { get; }
		public Option<int> DeltaTicks { get; }
		public Option<int> DeltaTicks2 { get; }
		public string Comments { get; }
		public OrderFlags Flags { get; }
		public ExecInst ExecInst { get; }
		public Command Command { get; set; }

		public Option<TrailingStopData> TrailingStopData { get; internal set; }
		public Option<IcebergData> IcebergData { get; }

		public Option<DateTime> Start { get; }
		public Option<DateTime> End { get; }


		internal Version(VersionID id, Order order, Command command, int quantity, OrderType type,
			Option<double> price, Option<double> price2, Option<int> deltaTicks, Option<int> deltaTicks2, string comments, OrderFlags flags,
			ExecInst execInst, Option<DateTime> start, Option<DateTime> end, Option<TrailingStopData> trailingStopData,
			Option<IcebergData> icebergData)
			: base(id, order)
		{
			Command = command;

			Quantity = quantity;
			Type = type;
			Price = price;
			Price2 = price2;
			DeltaTicks = deltaTicks;
			DeltaTicks2 = deltaTicks2;
			Comments = comments;
			Flags = flags;
			ExecInst = execInst;

			Start = start;
			End = end;
			TrailingStopData = trailingStopData;

			IcebergData = icebergData;

			// In case version is under construction, reference is not already set, so we do it here.
			if (command != null) {
				command.Version = this;
			}
		}

		public override string ToString()
		{
			// The helper is called through its class, because this.ToString() would resolve to
			// this override and recurse.
			return VersionFuncs.ToString(this);
		}
	}
}
