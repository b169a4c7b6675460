/*
 * Order-side response describing one allocation block tied to an order: its allocation rule, its
 * name and the pairs that make up its allocation map.
 */
using BRIRETO.Api.Msgs.Allocation.Desc;
using BRIRETO.Api.Values.AllocBlock;
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Accounts
{
    [TopMsgTypeTag(TopMsgType.AllocationBlock)]
    public class AllocationBlockMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public int OrderID;

        [Tag(2)]
        public AllocationRule AllocationRule;

        [Tag(3)]
        public string Name;

        [Tag(4)]
        public List<AllocationPairMsg> AllocationMap;

    }
}
