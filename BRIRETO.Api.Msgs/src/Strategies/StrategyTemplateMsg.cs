
/*
 * Describes a strategy type by its description and its list of parameter templates.
 */
namespace BRIRETO.Api.Msgs.Strategies
{
	public class StrategyTemplateMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)]
		public string Type;
		[BRIRETO.ProtoSharp.Tags.Tag(2)]
		public string Description;
		[BRIRETO.ProtoSharp.Tags.Tag(3)]
		public System.Collections.Generic.List<StrategyParamTemplateMsg> Params;
	}
}
