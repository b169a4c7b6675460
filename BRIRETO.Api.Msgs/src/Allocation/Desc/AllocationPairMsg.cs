
/*
 * Pairs an account id and its weight with a child order id, with no logic.
 */
namespace BRIRETO.Api.Msgs.Allocation.Desc
{
	public class AllocationPairMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int AccountID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public int Weight;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public int ChildOrderID;
	}
}
