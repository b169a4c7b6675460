using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Risk
{
	public class FrozenRiskAccountsMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public List<int> AccountIDs;
	}
}
