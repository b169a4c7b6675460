/*
 * Handles a ContinuousContractOffsetMsg from the price side and returns nothing.
 */
using BRIRETO.Api.Msgs.Price.Received;

namespace BRIRETO.Api.Impl.Contracts.Continuous
{
    internal interface IProcessContinuousContractOffset
    {
        void Process(ContinuousContractOffsetMsg msg);
    }
}
