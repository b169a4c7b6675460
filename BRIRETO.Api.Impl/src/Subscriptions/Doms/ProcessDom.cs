/*
 * Applies incoming DOM messages to contracts and raises DomChanged. A message updates the DOM of
 * the contract it names. When that contract is the current sub-contract of a continuous DOM
 * subscription, the same message also updates the continuous contract's DOM, shifted by its
 * FinalOffset, and DomChanged is raised for both contracts.
 */
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions.Doms
{
    internal class ProcessDom : IProcessDom
    {
        private readonly IContracts _contracts;

        private readonly IContractSubscriptions _contractSubscriptions;

        private readonly IApiLog _log;

        private readonly IRaiseDomChangedEvent _raiseDomChangedEvent;


        public ProcessDom(IContracts contracts, IContractSubscriptions contractSubscriptions,
            IRaiseDomChangedEvent raiseDomChangedEvent,
            IApiLog log)
        {
            _contracts = contracts;
            _contractSubscriptions = contractSubscriptions;
            _raiseDomChangedEvent = raiseDomChangedEvent;
            _log = log;
        }

        public void Process(DomMsg msg)
        {
            // A message for a contract not known locally is logged and dropped.
            _contracts.Get(BRIRETO.Api.Contracts.ContractID.Create(msg.ContractID))
                .Match(contract => { StoreDOM(msg, contract); },
                    () => { _log.LogCore($"Contract not found, DOM {msg.ContractID}"); });
        }


        private void StoreDOM(DomMsg msg, Contracts.Contract contract)
        {
            var subContractContext = _contractSubscriptions.GetContext(contract.ID);

            // Prices within a quarter tick count as equal when merging; for a tick size of 0.25
            // the tolerance passed is 0.0625.
            Doms.DomFuncs.UpdateTickPrecision(contract.DOM, msg, contract.TickSize/4,_log);
            // ParentSubscription is set by DOMContinuousSubscription.Subscribe; with no parent,
            // only the sub-contract's DOM is updated.
            subContractContext.Dom.ParentSubscription.Map(subs => subs.Contract)
                .IfSome(subscription =>
                {
                    Doms.DomFuncs.UpdateDelta(subscription.DOM, msg, subscription.BaseContract.FinalOffset ?? 0,_log);
                });

            // The event for the sub-contract is raised before the one for the continuous contract.
            RaiseDomChanged(contract);

            subContractContext.Dom.ParentSubscription.IfSome(subs => RaiseDomChanged(subs.Contract));
        }

        private void RaiseDomChanged(Contracts.Contract contract)
        {
            _raiseDomChangedEvent.Raise(contract.ToClient());
        }
    }
}
