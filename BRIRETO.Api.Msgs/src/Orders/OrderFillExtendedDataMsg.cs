/*
 * Ties a fill id to its order id and its child order id.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Orders
{
	public class OrderFillExtendedDataMsg
	{
		[Tag(1)] public int FillID;
		[Tag(2)] public int OrderID;
		[Tag(3)] public int ChildOrderID;
	}
}
