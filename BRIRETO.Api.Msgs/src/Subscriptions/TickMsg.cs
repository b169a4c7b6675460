/*
 * Holds one tick: a UTC timestamp, a float price, an unsigned volume, and float bid and ask
 * prices.
 */
using System;

namespace BRIRETO.Api.Msgs.Subscriptions
{
	public class TickMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public DateTime TimestampUtc;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public float Price;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public uint Volume;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public float BidPrice;
		[BRIRETO.ProtoSharp.Tags.Tag(5)] public float AskPrice;
	}
}
