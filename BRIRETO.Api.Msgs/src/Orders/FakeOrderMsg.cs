/*
 * Pairs an order id with an OSOGroupingMethod value.
 */
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Api.Msgs.Orders
{
	public class FakeOrderMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public OSOGroupingMethod GroupingMethod;
	}
}
