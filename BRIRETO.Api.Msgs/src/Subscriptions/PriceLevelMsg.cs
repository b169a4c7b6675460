/*
 * Pairs an unsigned size with a single-precision price.
 */
namespace BRIRETO.Api.Msgs.Subscriptions
{
	public class PriceLevelMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public uint Size;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public float Price;
	}
}
