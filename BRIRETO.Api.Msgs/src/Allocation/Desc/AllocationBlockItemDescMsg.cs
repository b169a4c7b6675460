
/*
 * Holds one allocation map entry: an account id, its weight and an index.
 */
namespace BRIRETO.Api.Msgs.Allocation.Desc
{
	public class AllocationBlockItemDescMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int AccountId;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public int Weight;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public int Index;
	}
}
