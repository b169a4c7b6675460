
/*
 * Carries a single integer drip quantity for an iceberg order extension.
 */
namespace BRIRETO.Api.Msgs.Orders.Ext
{
	public class IcebergMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public int DripQty;
	}
}
