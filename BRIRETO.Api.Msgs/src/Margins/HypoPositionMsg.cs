/*
 * Gives a contract id with an integer minimum value and maximum value.
 */
namespace BRIRETO.Api.Msgs.Margins
{
	public class HypoPositionMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)]
		public int ContractID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)]
		public int MinValue;
		[BRIRETO.ProtoSharp.Tags.Tag(3)]
		public int MaxValue;
	}
}
