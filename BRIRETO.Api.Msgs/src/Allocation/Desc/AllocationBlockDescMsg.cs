/*
 * Describes a named allocation block as its rule plus a list of AllocationBlockItemDescMsg entries
 * for each account.
 */
using System.Collections.Generic;
using BRIRETO.Api.Values.AllocBlock;

namespace BRIRETO.Api.Msgs.Allocation.Desc
{
	public class AllocationBlockDescMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public AllocationRule AllocationRule;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public string Name;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public List<AllocationBlockItemDescMsg> AllocationMap;
	}
}
