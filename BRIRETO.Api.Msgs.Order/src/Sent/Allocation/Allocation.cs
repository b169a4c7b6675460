/*
 * Allocation requests. One posts an allocation instruction for a single order together with its
 * validation result, and the other sends a list of allocation block descriptions.
 */
using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Sent.Allocation
{
    [TopMsgTypeTag(OrderMsgIDs.PostAllocationRequest)]
    public class PostAllocationRequest : IOrderRequestMsg
    {
        [Tag(1)]
        public int OrderID;

        /// <summary>
        /// The validation result is sent alongside the instruction in the same request.
        /// </summary>
        [Tag(2)]
        public Msgs.PostAlloc.PostAllocationInstructionMsg Instruction;

        [Tag(3)]
        public Values.PostAlloc.PostAllocationValidationResult ValidationResult;
    }

    [TopMsgTypeTag(OrderMsgIDs.AllocationBlocksMsg)]
    public class AllocationBlocksMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public List<Msgs.Allocation.Desc.AllocationBlockDescMsg> AllocationBlocks;
    }
}
