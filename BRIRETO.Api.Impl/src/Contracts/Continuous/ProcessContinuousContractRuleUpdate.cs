/*
 * Applies continuous contract rule changes to known base contracts and pushes them to live
 * continuous subscriptions. A user rule response sets the user rule on one contract and raises a
 * rule-changed event. A server rules message sets the built-in rule on each listed contract and
 * raises no event. In both paths an unknown base contract ID is only logged. Matching
 * subscriptions are updated after the rule is set, so they see the new rule.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Contracts.Continuous;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Subscriptions;
using BRIRETO.Api.Impl.Subscriptions.Continuous;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Contracts.Continuous;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Utils;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Contracts.Continuous
{
    internal class ProcessContinuousContractRuleUpdate : IProcessContinuousContractRuleUpdate
    {
        private readonly IBaseContracts _baseContracts;
        private readonly ISubscriptions _subscriptions;
        private readonly IContinuousSubscriptionMachine _continuousSubscriptionMachine;
        private readonly IRaiseContinuousContractRuleChangedEvent _raiseContinuousContractRuleChangedEvent;
        private readonly IApiLog _log;

        public ProcessContinuousContractRuleUpdate(
            IBaseContracts baseContracts, 
            ISubscriptions subscriptions,
            IContinuousSubscriptionMachine continuousSubscriptionMachine,
            IRaiseContinuousContractRuleChangedEvent raiseContinuousContractRuleChangedEvent,
            IApiLog log)
        {
            _baseContracts = baseContracts;
            _subscriptions = subscriptions;
            _continuousSubscriptionMachine = continuousSubscriptionMachine;
            _raiseContinuousContractRuleChangedEvent = raiseContinuousContractRuleChangedEvent;
            _log = log;
        }

        public void Process(UpdateContinuousContractRuleResponse response)
        {
            // The lookup uses the rule's base contract ID, and nothing changes when it is missing.
            _baseContracts.Get(BaseContractID.Create(response.Rule.BaseContractID)).Match(
                baseContract =>{ Process(response, baseContract); },
                () =>{ _log.LogCore("Cannot update ContinuousContractRule. Unknown BaseContract; Rule="+ Dump.Fields(response.Rule, false));});
            
        }

        public void Process(UpdateServerContinuousContractRulesMsg response)
        {
            // Each rule is handled on its own, so one unknown base contract does not stop the
            // others.
            response.Rules.ForEach(rule=>
            {
                _baseContracts.Get(BaseContractID.Create(rule.BaseContractID)).Match(
                    baseContract => Process(rule, baseContract),
                    () => { _log.LogCore("Cannot update ContinuousContractRule. Unknown BaseContract; Rule=" + Dump.Fields(rule, false)); });
            });
        }

        private void Process(ContinuousContractRuleMsg rule, BaseContract baseContract)
        {
            // The built-in rule replaces the contract's current one before any subscription is
            // touched.
            baseContract.SetContinuousContractRule(ContinuousContractRuleFactories.CreateBuiltIn(rule).ValueUnsafe());

            // Only subscriptions whose contract belongs to this base contract are updated,
            // compared by raw ID value.
            GetContinuousSubscriptions()
                .Where(subscription=>subscription.Contract.BaseContract.ID.Value == rule.BaseContractID)
                .ForEach(_continuousSubscriptionMachine.UpdateSubscription);
        }

        private void Process(UpdateContinuousContractRuleResponse response, BaseContract baseContract)
        {
            baseContract.SetUserContinuousContractRule(ContinuousContractRuleFactories.CreateUserDefined(response.Rule).ValueUnsafe());

            GetContinuousSubscriptions()
                .Where(subscription=>subscription.Contract.BaseContract.ID.Value == response.Rule.BaseContractID)
                .ForEach(_continuousSubscriptionMachine.UpdateSubscription);

            // The event is raised last, with the rule read from the client view after the update.
            var clientBaseContract = DomainToClientTransforms.ToClient(baseContract);
            _raiseContinuousContractRuleChangedEvent.Raise(clientBaseContract, clientBaseContract.ContinuousContractRule);
        }

        /// <summary>
        /// Copies the matching subscriptions into a list, so callers filter a snapshot rather than
        /// the live collection.
        /// </summary>
        private IReadOnlyList<ContinuousSubscription> GetContinuousSubscriptions() =>
            _subscriptions.Get().OfType<ContinuousSubscription>().ToList();
    }
}
