/*
 * Sends a risk administration request for a list of limit owners through the injected message
 * sender. Submit packs the liquidation, lock, compliance and final flags with the comment into one
 * request. It copies the owners into a new list and sends the request at once.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Msgs.Risk;

namespace BRIRETO.Api.Impl.Risk
{
    internal class SubmitRiskAdminRequest : ISubmitRiskAdminRequest
    {
        private readonly ISendMsg _sendMsg;

        public SubmitRiskAdminRequest(ISendMsg sendMsg) => _sendMsg = sendMsg;

        public void Submit(IReadOnlyList<RiskLimitOwner> owners, bool isLiq, bool isLock, bool compliance, bool isFinal, string comment)
        {
            _sendMsg.Send(CreateRiskLimitAdminRequest(owners, isLiq, isLock, compliance, isFinal, comment));
        }

        private RiskAdminRequest CreateRiskLimitAdminRequest(IReadOnlyList<RiskLimitOwner> owners, bool isLiq, bool isLock,
            bool compliance, bool isFinal, string comment)
        {
            return new RiskAdminRequest()
            {
                IsLock = isLock,
                IsLiq = isLiq,
                IsFinal = isFinal,
                RiskOwners = owners.ToList(),
                Comment = comment,
                Compliance = compliance
            };
        }
    }
}
