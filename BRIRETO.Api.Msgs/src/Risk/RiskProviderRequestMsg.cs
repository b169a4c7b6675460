/*
 * Carries a list of risk limit values and a list of margin levels.
 */
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Risk
{
	public class RiskProviderRequestMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public List<RiskLimitValueMsg> Values;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public List<RiskLimitMarginLevelMsg> MarginLevels;
	}
}
