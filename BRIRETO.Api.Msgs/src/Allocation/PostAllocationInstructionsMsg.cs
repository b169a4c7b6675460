/*
 * Groups the post-allocation instructions for each contract under one order id, using
 * PostAllocationInstructionMsg from the PostAlloc namespace.
 */
using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Allocation
{
	using BRIRETO.Api.Msgs.PostAlloc;

	public class PostAllocationInstructionsMsg
	{
		[Tag(1)] public int OrderID;
		[Tag(2)] public List<PostAllocationInstructionMsg> Instructions;
	}
}
