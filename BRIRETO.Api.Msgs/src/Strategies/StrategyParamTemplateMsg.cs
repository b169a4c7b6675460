/*
 * Describes a parameter a strategy accepts: name, data type, default value as a string,
 * description, category, optional flag, nested child templates and a list of allowed values.
 */
using System.Collections.Generic;
using BRIRETO.Api.Values.Strategies;

namespace BRIRETO.Api.Msgs.Strategies
{
	public class StrategyParamTemplateMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public string Name;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public ServerStrategyParamType DataType;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public string DefaultValue;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public string Description;
		[BRIRETO.ProtoSharp.Tags.Tag(5)] public string Category;
		[BRIRETO.ProtoSharp.Tags.Tag(6)] public bool IsOptional;
		[BRIRETO.ProtoSharp.Tags.Tag(7)] public List<StrategyParamTemplateMsg> Children;
		[BRIRETO.ProtoSharp.Tags.Tag(8)] public List<string> DomainValues;
	}
}
