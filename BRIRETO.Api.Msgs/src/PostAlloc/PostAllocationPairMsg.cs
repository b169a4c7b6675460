/*
 * Holds one post-allocation entry with weight, child order and price; AccountID is nullable, and
 * an ExternalAccountMsg can also be attached.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.PostAlloc
{
	public class PostAllocationPairMsg
	{
		[Tag(1)] public int? AccountID;
		[Tag(2)] public int Weight;
		[Tag(3)] public int ChildOrderID;
		[Tag(4)] public double AllocationPrice;
		[Tag(5)] public ExternalAccountMsg ExternalAccount;
	}
}
