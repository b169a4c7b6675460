using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Continuous;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions.Continuous
{
    internal partial class ContinuousSubscriptionMachine
    {
        /// <summary>Asks the price server for the final offset of a continuous contract under its splicing rule (answer: ContinuousContractOffsetMsg).</summary>
        private void RequestContinuousContractOffsets(Contract contract)
        {
            _sendMsg.Send(new RequestContinuousContractOffsetsMsg
            {
                ContractID = contract.ID.Value,
                ContinuousContractRule = contract.BaseContract.ContinuousContractRule.ToMessage(contract.BaseContract.ID)
            });
        }
    }
}
