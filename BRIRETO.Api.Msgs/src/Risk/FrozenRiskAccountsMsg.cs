/*
 * Carries a list of account ids; the list is null until it is assigned.
 */
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Risk
{
	public class FrozenRiskAccountsMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public List<int> AccountIDs;
	}
}
