/*
 * Holds one price bar: open, high, low, close and settle prices, open and close timestamps, volume
 * and tick counts split into up and down parts, and open interest.
 */
using System;

namespace BRIRETO.Api.Msgs.Subscriptions
{
	public class BarMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public DateTime OpenTimestamp;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public double Open;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public double High;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public double Low;
		[BRIRETO.ProtoSharp.Tags.Tag(5)] public double Close;
		[BRIRETO.ProtoSharp.Tags.Tag(6)] public double Settle;
		[BRIRETO.ProtoSharp.Tags.Tag(7)] public ulong Volume;
		[BRIRETO.ProtoSharp.Tags.Tag(8)] public uint Ticks;
		[BRIRETO.ProtoSharp.Tags.Tag(9)] public DateTime CloseTimestamp;
		/// <summary>
		/// OpenTimestampTicks and CloseTimestampTicks are uint fields kept apart from the DateTime
		/// timestamps above.
		/// </summary>
		[BRIRETO.ProtoSharp.Tags.Tag(10)] public uint OpenTimestampTicks;
		[BRIRETO.ProtoSharp.Tags.Tag(11)] public uint CloseTimestampTicks;
		/// <summary>
		/// Tag 12 is unused between CloseTimestampTicks and UpTicks.
		/// </summary>
		[BRIRETO.ProtoSharp.Tags.Tag(13)] public uint UpTicks;
		[BRIRETO.ProtoSharp.Tags.Tag(14)] public uint DownTicks;
		[BRIRETO.ProtoSharp.Tags.Tag(15)] public ulong UpVolume;
		[BRIRETO.ProtoSharp.Tags.Tag(16)] public ulong DownVolume;
		[BRIRETO.ProtoSharp.Tags.Tag(17)] public uint OpenInterest;
	}
}
