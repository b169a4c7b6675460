/*
 * Combines a post-allocation rule with the list of PostAllocationPairMsg entries it applies to.
 */
using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.PostAlloc
{
	using BRIRETO.Api.Values.PostAlloc;

	public class PostAllocationBlockMsg
	{
		[Tag(1)] public List<PostAllocationPairMsg> AllocationMap;
		[Tag(2)] public PostAllocationRule AllocationRule;
	}
}
