/*
 * Assigns one PostAllocationBlockMsg to a contract id.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.PostAlloc
{
	public class PostAllocationInstructionMsg
	{
		[Tag(1)] public int ContractID;
		[Tag(2)] public PostAllocationBlockMsg AllocationBlock;
	}
}
