
/*
 * Links a parent order id to a child order id, with no logic.
 */
namespace BRIRETO.Api.Msgs.Orders
{
	public class OrderLinkMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int ParentID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public int ChildID;
	}
}
