
/*
 * Links two order ids as an OCO pair, with no logic.
 */
namespace BRIRETO.Api.Msgs.Orders
{
	public class OcoOrderLinkMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int FirstOrderID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public int SecondOrderID;
	}
}
