using System.Collections.Generic;
using BRIRETO.Api.Msgs.Monitoring;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Risk
{
	public class RiskProviderRequestMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public List<RiskLimitValueMsg> Values;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public List<RiskLimitMarginLevelMsg> MarginLevels;
	}
}
