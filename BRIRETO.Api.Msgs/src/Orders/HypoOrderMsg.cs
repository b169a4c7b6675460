/*
 * Gives a contract id with separate sell and buy quantities, with no logic.
 */
namespace BRIRETO.Api.Msgs.Orders
{
	public class HypoOrderMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ContractID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public int SellQty;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public int BuyQty;
	}
}
