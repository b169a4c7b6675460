/*
 * Holds a strategy's id, type name, server state and owning user id.
 */
using BRIRETO.Api.Values.Strategies;

namespace BRIRETO.Api.Msgs.Strategies
{
	public class StrategyMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public string Type;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public ServerStrategyState State;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public int UserID;
	}
}
