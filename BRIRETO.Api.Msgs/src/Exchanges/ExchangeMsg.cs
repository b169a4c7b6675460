/*
 * Holds an exchange's id and name plus a PaidData flag, with no logic.
 */
namespace BRIRETO.Api.Msgs.Exchanges
{
	public class ExchangeMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public string Name;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public bool PaidData;
	}
}
