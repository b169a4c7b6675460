/*
 * Order-side response returning, for one order, a post-allocation instruction together with the
 * result of validating it.
 */
using BRIRETO.Api.Msgs.PostAlloc;
using BRIRETO.Api.Values.PostAlloc;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Received.Accounts
{
    [TopMsgTypeTag(TopMsgType.PostAllocationResponse)]
    public class PostAllocationResponse : IOrderResponseMsg
    {

        [Tag(1)]
        public int OrderID;

        [Tag(2)]
        public PostAllocationInstructionMsg Instruction;

        /// <summary>
        /// Result of the check applied to Instruction.
        /// </summary>
        [Tag(3)]
        public PostAllocationValidationResult ValidationResult;

    }
}
