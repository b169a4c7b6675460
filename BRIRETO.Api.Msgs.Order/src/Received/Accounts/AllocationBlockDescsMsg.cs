/*
 * Order-side response carrying a list of allocation block descriptions under the
 * AllocationBlockDescs top message type.
 */
using BRIRETO.Api.Msgs.Allocation.Desc;
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Accounts
{
    [TopMsgTypeTag(TopMsgType.AllocationBlockDescs)]
    public class AllocationBlockDescsMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public List<AllocationBlockDescMsg> AllocationBlocks;

    }
}
