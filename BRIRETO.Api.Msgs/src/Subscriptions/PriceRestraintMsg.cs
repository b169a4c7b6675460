/*
 * Holds one price restraint: the group type it applies to, its restraint type and an integer
 * value.
 */
using BRIRETO.Api.Values.Restraints;

namespace BRIRETO.Api.Msgs.Subscriptions
{
	public class PriceRestraintMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public GroupType ApplicableType;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public RestraintType Type;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public int Value;
	}
}
