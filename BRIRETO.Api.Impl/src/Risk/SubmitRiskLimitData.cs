/*
 * Sends edited risk limit records as one detail request, either as a modification or as an
 * approval. Each record is serialized into messages by RiskSerialization. The flat result is then
 * split into value messages and margin level messages for the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Msgs.Order.Sent.Risk;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Values.Risk;

namespace BRIRETO.Api.Impl.Risk
{
    internal class SubmitRiskLimitData : ISubmitRiskLimitData
    {
        #region fields

        private readonly ISendMsg _sendMsg;

        #endregion

        #region Construction

        public SubmitRiskLimitData(ISendMsg sendMsg) => _sendMsg = sendMsg;

        #endregion

        #region Methods

        /// <summary>
        /// The NewLimit check runs over the whole input first, so a single record without one
        /// throws InvalidOperationException and nothing is sent.
        /// </summary>
        public void Submit(IEnumerable<IRiskLimitData> data, bool approve, string comment)
        {
            if (data.Any(d => d.NewLimit.IsNone))
            {
                throw new InvalidOperationException("Must define NewLimit");
            }

            var details = data.SelectMany(r => RiskSerialization.Serialize(r, approve)).ToList();

            _sendMsg.Send(CreateRiskLimitDetailsRequest(details, approve, comment));
        }

        private RiskDetailRequest CreateRiskLimitDetailsRequest(IReadOnlyList<RiskLimitMsg> details, bool approve,
            string comment)
        {
            // The approve flag sets the request type here and also marks each serialized message
            // as approved or under review.
            return new RiskDetailRequest()
            {
                Type = approve ? RiskDetailRequestType.Approve : RiskDetailRequestType.ModifyData,
                Values = details.OfType<RiskLimitValueMsg>().ToList(),
                MarginLevels = details.OfType<RiskLimitMarginLevelMsg>().ToList(),
                Comment = comment
            };
        }

        #endregion
    }
}
