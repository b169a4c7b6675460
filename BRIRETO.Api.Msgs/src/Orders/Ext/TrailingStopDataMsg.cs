
/*
 * Holds a trailing stop's reference price and delta as doubles, with no logic.
 */
namespace BRIRETO.Api.Msgs.Orders.Ext
{
	public class TrailingStopDataMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public double ReferencePrice;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public double Delta;
	}
}
