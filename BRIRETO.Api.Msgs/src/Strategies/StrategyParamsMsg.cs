
/*
 * Holds a set of parameter values for one strategy, identified by strategy id and type name.
 */
namespace BRIRETO.Api.Msgs.Strategies
{
	public class StrategyParamsMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public int StrategyID;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public string StrategyType;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public System.Collections.Generic.List<StrategyParamMsg> List;
	}
}
