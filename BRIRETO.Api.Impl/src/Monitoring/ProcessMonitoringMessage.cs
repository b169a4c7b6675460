/*
 * Applies one risk monitoring message from the server to the local rule and signal stores and
 * raises client events for the changes. Within one message, rules are applied before signals so
 * that a new signal can find its rule. After that come rule removal, failed operation callbacks
 * and signal status changes. With isInit, both stores are cleared first and added events are
 * suppressed, but replaced and changed events are still raised. Pending client actions are matched
 * by GUID through _monitoringRuleActions and completed with a success or failure result.
 */
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Monitoring.BalanceGroups;
using BRIRETO.Api.Impl.Monitoring.Rules;
using BRIRETO.Api.Impl.Monitoring.Signals;
using BRIRETO.Api.Impl.Traders;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Internal.Monitoring.Signals;
using BRIRETO.Api.Msgs.Monitoring;
using BRIRETO.Api.Msgs.Risk;

namespace BRIRETO.Api.Impl.Monitoring
{
    internal class ProcessMonitoringMessage : IProcessMonitoringMessage
    {
        private readonly ITraders _traders;
        private readonly IAccounts _accounts;
        private readonly IMonitoringRules _monitoringRules;
        private readonly ISignals _signals;
        private readonly IMonitoringRuleActions _monitoringRuleActions;
        private readonly IRaiseMonitoringRuleAddedEvent _raiseMonitoringRuleAddedEvent;
        private readonly IRaiseMonitoringRuleRemovedEvent _raiseMonitoringRuleRemovedEvent;
        private readonly IRaiseMonitoringRuleReplacedEvent _raiseMonitoringRuleReplacedEvent;
        private readonly IRaiseSignalAddedEvent _raiseSignalAddedEvent;
        private readonly IRaiseSignalChangedEvent _raiseSignalChangedEvent;
        private readonly IApiLog _log;

        internal ProcessMonitoringMessage(
            ITraders traders,
            IAccounts accounts,
            IMonitoringRules monitoringRules,
            ISignals signals,
            IMonitoringRuleActions monitoringRuleActions,
            IRaiseMonitoringRuleAddedEvent raiseMonitoringRuleAddedEvent,
            IRaiseMonitoringRuleRemovedEvent raiseMonitoringRuleRemovedEvent,
            IRaiseMonitoringRuleReplacedEvent raiseMonitoringRuleReplacedEvent,
            IRaiseSignalAddedEvent raiseSignalAddedEvent,
            IRaiseSignalChangedEvent raiseSignalChangedEvent,
            IApiLog log)
        {
            _traders = traders;
            _accounts = accounts;
            _monitoringRules = monitoringRules;
            _signals = signals;
            _monitoringRuleActions = monitoringRuleActions;
            _raiseMonitoringRuleAddedEvent = raiseMonitoringRuleAddedEvent;
            _raiseMonitoringRuleRemovedEvent = raiseMonitoringRuleRemovedEvent;
            _raiseMonitoringRuleReplacedEvent = raiseMonitoringRuleReplacedEvent;
            _raiseSignalAddedEvent = raiseSignalAddedEvent;
            _raiseSignalChangedEvent = raiseSignalChangedEvent;
            _log = log;
        }

        public void Process(RiskMonitoringDataMsg monitoringMsg, bool isInit)
        {
            // Clearing first makes an init message a full snapshot, so items missing from it do
            // not survive.
            if (isInit)
            {
                _monitoringRules.Clear();
                _signals.Clear();
            }

            // This must run before the signal loop, because SignalAdded looks up the signal's
            // rule. A signal whose rule is not yet stored is logged and dropped.
            monitoringMsg.Rules.NotNull().ForEach(x =>
            {
                RuleAdded(x, isInit);
            });

            monitoringMsg.Signals.NotNull().ForEach(x =>
            {
                SignalAdded(x, isInit);
            });

            // A zero RemoveRuleID means no removal, so a rule with ID 0 cannot be removed through
            // this message.
            if (monitoringMsg.RemoveRuleID != default(int))
            {
                RuleRemoved(MonitoringRuleID.Create(monitoringMsg.RemoveRuleID));
            }

            if(monitoringMsg.FailedOperation != null)
            {
                var guid = monitoringMsg.FailedOperation.GUID;
                // Only a callback registered under this GUID is completed, with a failure carrying
                // the server's message. Without one, the failure is ignored.
                _monitoringRuleActions.Extract(guid).IfSome(
                    onComplete =>
                    {
                        onComplete(MonitoringActionResult.Fail(monitoringMsg.FailedOperation.FailureMessage));
                    });
            }

            if (monitoringMsg.SignalStatusChange != null)
            {
                // A status change for a signal not in the store does nothing and is not logged.
                _signals.Get(SignalID.Create(monitoringMsg.SignalStatusChange.ID)).IfSome(
                    signal =>
                    {
                        SignalChanged(signal, monitoringMsg.SignalStatusChange);
                    });
            }
        }

        /// <summary>
        /// Builds a new rule object and swaps it in under the same ID. Signals already stored keep
        /// the MonitoringRule instance they were created with, because Signal.Rule cannot be
        /// changed. The replaced event is raised even during init.
        /// </summary>
        private void RuleReplaced(MonitoringRule existingRule, MonitoringRuleMsg ruleMsg)
        {
            if (existingRule != null)
            {
                var newRule = Deserialize(ruleMsg);
                _monitoringRules.Remove(MonitoringRuleID.Create(ruleMsg.ID));
                _monitoringRules.Add(newRule);
                _raiseMonitoringRuleReplacedEvent.Raise(newRule.ToClient());
            }
            else
            {
                // Only the rule ID is logged.
                LogCore($"Attempt to update unknown monitoring rule: {ruleMsg.ID}");
            }
        }

        /// <summary>
        /// Takes the owner, status and timestamp from a status change message and raises the
        /// changed event. This also happens during init.
        /// </summary>
        private void SignalChanged(Signal existingSignal, SignalStatusChangeMsg signalStatusChangeMsg)
        {
            if (existingSignal != null)
            {
                existingSignal.Update(signalStatusChangeMsg.Owner, signalStatusChangeMsg.Status, signalStatusChangeMsg.StatusChangeTimestamp);
                _raiseSignalChangedEvent.Raise(existingSignal.ToClient());
            }
            else
            {
                LogCore($"Attempt to update unknown monitoring signal: {signalStatusChangeMsg.ID}");
            };
        }

        /// <summary>
        /// Same update as the overload above, fed from a full SignalMsg when the server resends a
        /// signal that is already stored.
        /// </summary>
        private void SignalChanged(Signal existingSignal, SignalMsg signalMsg)
        {
            if (existingSignal != null)
            {
                existingSignal.Update(signalMsg.Owner, signalMsg.Status, signalMsg.StatusChangeTimestamp);
                _raiseSignalChangedEvent.Raise(existingSignal.ToClient());
            }
            else
            {
                LogCore($"Attempt to update unknown monitoring signal: {signalMsg.ID}");
            };
        }

        /// <summary>
        /// An unknown ID does nothing: no log and no event.
        /// </summary>
        private void RuleRemoved(MonitoringRuleID monitoringRuleID)
        {
            _monitoringRules.Get(monitoringRuleID).IfSome(
                rule =>
                {
                    _monitoringRules.Remove(monitoringRuleID);
                    _raiseMonitoringRuleRemovedEvent.Raise(rule.ToClient());
                });
        }

        /// <summary>
        /// A signal already stored is treated as a status change. A new signal needs its rule in
        /// the store, and its balance group is resolved through the traders and accounts. A signal
        /// for an unknown rule is logged and not stored.
        /// </summary>
        private void SignalAdded(SignalMsg signalMsg, bool isInit)
        {
            _signals.Get(SignalID.Create(signalMsg.ID)).Match(
                signal => SignalChanged(signal, signalMsg),
                () =>
                {
                    _monitoringRules.Get(MonitoringRuleID.Create(signalMsg.RuleID)).Match(rule =>
                        {
                            var signal = new Signal(
                                SignalID.Create(signalMsg.ID),
                                rule,
                                signalMsg.Level,
                                BalanceGroup.Deserialize(
                                    _traders,
                                    _accounts,
                                    signalMsg.BalanceGroup),
                                signalMsg.Reason,
                                signalMsg.Comment,
                                signalMsg.Status,
                                signalMsg.StatusChangeTimestamp,
                                signalMsg.CreationTimestamp,
                                signalMsg.Owner);
                            // No duplicate can reach SignalStore.Add here, because the lookup
                            // above found no signal with this ID.
                            _signals.Add(signal);
                            if (!isInit)
                            {
                                _raiseSignalAddedEvent.Raise(signal.ToClient());
                            }
                        },
                        () => LogCore($"Monitoring signal for unknown rule: {signalMsg.RuleID}"));
                });
        }

        /// <summary>
        /// An existing ID means a replacement and a new ID means an add. Either way, a pending
        /// client action with the message's GUID is then completed with success.
        /// </summary>
        private void RuleAdded(MonitoringRuleMsg ruleMsg, bool isInit)
        {
            _monitoringRules.Get(MonitoringRuleID.Create(ruleMsg.ID)).Match(existingRule => RuleReplaced(existingRule, ruleMsg),
                () =>
                {
                    var newRule = Deserialize(ruleMsg);
                    _monitoringRules.Add(newRule);
                    if (!isInit)
                    {
                        _raiseMonitoringRuleAddedEvent.Raise(newRule.ToClient());
                    }
                });

            // During init, or when the GUID is null or empty, no action callback is looked up.
            if(!isInit && !string.IsNullOrEmpty(ruleMsg.GUID))
            {
                _monitoringRuleActions.Extract(ruleMsg.GUID).IfSome(
                    onComplete =>
                    {
                        onComplete(MonitoringActionResult.Succeed(new MonitoringRuleID(ruleMsg.ID)));
                    });
            }
        }

        /// <summary>
        /// Builds a fresh MonitoringRule from the message. Selected accounts are resolved into
        /// balance groups through the traders and accounts.
        /// </summary>
        private MonitoringRule Deserialize(MonitoringRuleMsg ruleMsg)
        {
            return new MonitoringRule(
                MonitoringRuleID.Create(ruleMsg.ID),
                ruleMsg.Name,
                ruleMsg.Enabled,
                ruleMsg.Exemption,
                new MonitoringRuleScope(
                    ruleMsg.Scope,
                    ruleMsg.PreFilterAccount,
                    ruleMsg.PreFilterTrader,
                    BalanceGroupList.Deserialize(
                        _traders,
                        _accounts,
                        ruleMsg.SelectedAccounts)),
                new ExitMethodDescription(
                    ruleMsg.ExitMethod,
                    ruleMsg.StepByStep,
                    ruleMsg.StrategyName,
                    ruleMsg.StrategyParameters),
                ruleMsg.Personal,
                ruleMsg.Automatic,
                ruleMsg.AutomaticClear,
                ruleMsg.WarningCondition,
                ruleMsg.LiquidationOnlyCondition,
                ruleMsg.AutoLiquidationCondition);
        }

        private void LogCore(string item, params object[] pars)
        {
            _log.LogCore(item, pars);
        }
    }
}
