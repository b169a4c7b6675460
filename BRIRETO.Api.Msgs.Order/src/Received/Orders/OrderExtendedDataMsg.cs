/*
 * Order-side message attaching extra data to one order version: trailing stop data and iceberg
 * data. Tag 4 is not used.
 */
using BRIRETO.Api.Msgs.Orders.Ext;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Received.Orders
{

    [TopMsgTypeTag(TopMsgType.OrderExtendedData)]
    public class OrderExtendedDataMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public int VersionID;

        [Tag(2)]
        public int OrderID;

        [Tag(3)]
        public TrailingStopDataMsg TrailingStopData;

        [Tag(5)]
        public IcebergMsg Iceberg;

    }
}
