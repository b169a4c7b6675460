/*
 * Checks a list of allocation block templates and, only when validation finds nothing, sends them
 * as one AllocationBlocksMsg. Submit first runs ThrowIfInvalid, which validates each template
 * through the injected validator and throws with the collected errors. It then maps every template
 * and its items into message descriptors for _sendMsg.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Allocation.Validation;
using BRIRETO.Api.Impl.Allocation.Validation;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Allocation.Desc;
using BRIRETO.Api.Msgs.Order.Sent.Allocation;

namespace BRIRETO.Api.Impl.Allocation
{
    internal class SubmitAllocationBlocks : ISubmitAllocationBlocks
    {
        private readonly IValidateAllocationBlockTemplate _validateAllocationBlockTemplate;
        private readonly ISendMsg _sendMsg;
        private readonly IApiLog _log;
        public SubmitAllocationBlocks(
            IValidateAllocationBlockTemplate validateAllocationBlockTemplate,
            ISendMsg sendMsg,
            IApiLog log
        ) {
            _validateAllocationBlockTemplate = validateAllocationBlockTemplate;
            _sendMsg = sendMsg;
            _log = log;
        }
        public void Submit(IReadOnlyList<AllocationBlockTemplate> allocationBlocks) {
            // Validation must come before the send, because the throw leaves Submit before any
            // message is built.
            ThrowIfInvalid(allocationBlocks);
            _sendMsg.Send(new AllocationBlocksMsg {
                AllocationBlocks = allocationBlocks.Select(allocationBlock => new AllocationBlockDescMsg {
                    AllocationRule = allocationBlock.Rule,
                    Name = allocationBlock.Name,
                    AllocationMap = allocationBlock.Items.Select(subItem => new AllocationBlockItemDescMsg {
                        AccountId = subItem.AccountID.Value,
                        Weight = subItem.Lots
                    }).ToList()
                }).ToList()
            });
        }
        private void ThrowIfInvalid(IReadOnlyList<AllocationBlockTemplate> allocationBlocks) {
            allocationBlocks
                .Bind(_validateAllocationBlockTemplate.Validate)
                .ThenIfAny(validationErrors => {
                    // Thrown inside the ThenIfAny callback, so the exception carries the
                    // validation errors as a list.
                    throw new AllocationBlockValidationException(
                        validationErrors.ToList()
                    );
                });
        }
    }
}
