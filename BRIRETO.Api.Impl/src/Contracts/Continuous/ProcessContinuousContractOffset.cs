/*
 * Applies a continuous-contract offset message to a known contract and then lets the continuous
 * subscription machine react to the new offset.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Subscriptions.Continuous;
using BRIRETO.Api.Msgs.Price.Received;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Continuous;

internal class ProcessContinuousContractOffset : IProcessContinuousContractOffset
{
   private readonly IContracts _contracts;
   private readonly IContinuousSubscriptionMachine _continuousSubscriptionMachine;

   public ProcessContinuousContractOffset(
      IContracts contracts,
      IContinuousSubscriptionMachine continuousSubscriptionMachine)
   {
      _contracts = contracts;
      _continuousSubscriptionMachine = continuousSubscriptionMachine;
   }

   public void Process(ContinuousContractOffsetMsg msg)
   {
      // Messages for contracts not found in the store are dropped with no error.
      _contracts.Get(ContractID.Create(msg.ContractID))
         .IfSome(contract =>
                 {
                    // The offset is written before ProcessOffsets so the machine sees the new
                    // value on the base contract.
                    contract.BaseContract.FinalOffset = msg.FinalOffset;
                    _continuousSubscriptionMachine.ProcessOffsets(contract);
                 });
   }
}
