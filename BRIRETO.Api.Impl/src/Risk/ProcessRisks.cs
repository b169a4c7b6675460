/*
 * Applies incoming risk request messages to the stored risk limits, to the risk-limit types of
 * contracts and accounts, to each account's frozen-risk flag, and to margin recalculation. The
 * public Process and ProcessInit both run one private path, which differ only in the isInit flag.
 * In that path, limit messages are put in order and sent to ProcessLimits, while frozen accounts
 * and monitoring data are handled on their own. ProcessLimits first updates the limit store and
 * then recomputes contract and account types from it. It then asks IAfterMarginChanged to
 * recalculate the accounts affected by margin-related limits. On init, the whole store is replaced
 * and no contract-change, account-change or data-received events are raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Margins;
using BRIRETO.Api.Impl.Monitoring;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Msgs.Order.Received.Risk;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Risk;
using BRIRETO.Collections;
using BRIRETO.Domain.Common;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static BRIRETO.Api.Impl.Risk.RiskSerialization;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Risk
{
    internal class ProcessRisks : IProcessRisks
    {
        public ProcessRisks(IRiskLimits riskLimits, IContracts contracts, IBaseContracts baseContracts, IAccounts accounts,
            IRaiseRiskLimitDataReceivedEvent raiseRiskLimitDataReceivedEvent, IRaiseAccountRiskLimitChangedEvent raiseAccountRiskLimitChangedEvent,
            IRaiseFrozenRiskLimitChangedEvent raiseFrozenRiskChangedEvent, IRaiseContractRiskLimitChangedEvent raiseContractRiskLimitChangedEvent,
            IProcessMonitoringMessage processMonitoringMessage, IAfterMarginChanged afterMarginChanged)
        {
            _riskLimits = riskLimits;
            _contracts = contracts;
            _baseContracts = baseContracts;
            _accounts = accounts;
            _raiseRiskLimitDataReceivedEvent = raiseRiskLimitDataReceivedEvent;
            _raiseAccountRiskLimitChangedEvent = raiseAccountRiskLimitChangedEvent;
            _raiseFrozenRiskChangedEvent = raiseFrozenRiskChangedEvent;
            _raiseContractRiskLimitChangedEvent = raiseContractRiskLimitChangedEvent;
            _processMonitoringMessage = processMonitoringMessage;
            _afterMarginChanged = afterMarginChanged;
        }

        private readonly IRiskLimits _riskLimits;
        private readonly IContracts _contracts;
        private readonly IBaseContracts _baseContracts;
        private readonly IAccounts _accounts;
        private readonly IRaiseRiskLimitDataReceivedEvent _raiseRiskLimitDataReceivedEvent;
        private readonly IRaiseAccountRiskLimitChangedEvent _raiseAccountRiskLimitChangedEvent;
        private readonly IRaiseFrozenRiskLimitChangedEvent _raiseFrozenRiskChangedEvent;
        private readonly IRaiseContractRiskLimitChangedEvent _raiseContractRiskLimitChangedEvent;
        private readonly IProcessMonitoringMessage _processMonitoringMessage;
        private readonly IAfterMarginChanged _afterMarginChanged;

        public void Process(RiskRequestMsg response, Action<Action> defer)
        {
            Process(response, false, defer);
        }

        public void ProcessInit(RiskRequestMsg response, Action<Action> defer)
        {
            Process(response, true, defer);
        }

        private void Process(RiskRequestMsg requestMsg, bool isInit, Action<Action> defer)
        {
            // A null Response skips all limit and frozen-account handling, but monitoring data
            // below is still processed.
            Optional(requestMsg.Response).IfSome(response =>
            {
                // Plain values come first, then deleted margin levels from highest level down,
                // then live margin levels from lowest up. For example, deleted levels 1 and 3 with
                // live levels 2 and 1 give the order 3, 1, 1, 2. The list is only passed on when
                // it holds at least one message.
                response.Values.NotNull().Concat<RiskLimitMsg>(response.MarginLevels.NotNull()
                    .Where(ml => ml.IsDeleted).OrderByDescending(ml => ml.Level)
                    .Concat(response.MarginLevels.NotNull().Where(ml => !ml.IsDeleted).OrderBy(ml => ml.Level)))
                    .IfAny(limitMsgs => { ProcessLimits(limitMsgs.ToList(), isInit, defer); });
                // Events are always requested here, so frozen-state changes are reported even
                // during init.
                Optional(response.FrozenRiskAccounts).IfSome(frozen => { StoreFrozenRiskAccounts(frozen, true); });
            });
            // Monitoring data is handled whether or not a Response is present.
            Optional(requestMsg.MonitoringData).IfSome(monitoring =>
            {
                _processMonitoringMessage.Process(monitoring, isInit);
            });
        }

        private void ProcessLimits(IReadOnlyList<RiskLimitMsg> limitMsgs, bool isInit, Action<Action> defer)
        {
            RiskLimitDataList changedLimitDataList;
            // On init, the change list is built from every message and the store is replaced
            // wholesale, without a data-received event.
            if (isInit)
            {
                changedLimitDataList = RiskLimitDataFuncs.CreateRiskLimitDataList(limitMsgs);
                _riskLimits.Set(limitMsgs);
            }
            else
            {
                changedLimitDataList = new RiskLimitDataList();
                foreach (var limitMsg in limitMsgs)
                {
                    var limitData = _riskLimits.Update(limitMsg);
                    // Updating by key means that when one batch touches the same key twice, only
                    // the last resulting data is kept.
                    changedLimitDataList.Update(limitData.Key, limitData);
                }

                // A single event carries every changed limit for the batch.
                _raiseRiskLimitDataReceivedEvent.Raise(changedLimitDataList.Values.ToList());
            }

            // These calls must come after the store update, because GetRelated reads the stored
            // limits through _riskLimits.GetAll().
            StoreContractRiskLimits(limitMsgs, isInit);
            StoreAccountRiskLimits(limitMsgs, isInit);
            CheckMarginChanges(changedLimitDataList.Values.ToList(), defer);
        }

        /// <summary>
        /// The list is filtered in place to margin-related limits. If any remaining limit has no
        /// AccountID, every account is recalculated; otherwise only the accounts that can be found
        /// are recalculated, and unknown IDs are dropped by Choose. Nothing happens when no
        /// margin-related limits remain.
        /// </summary>
        private void CheckMarginChanges(List<IRiskLimitData> riskLimits, Action<Action> defer)
        {
            riskLimits.RemoveAll(rl => { return !IsMarginRelated(rl.Key, _contracts, _baseContracts, _accounts); });

            if (riskLimits.Count <= 0)
                return;
            if (riskLimits.Any(rl => !rl.Key.AccountID.HasValue))
            {
                // rl без AccountID - просто весь маржинальный режим перезагружаем по всем аккаунтам.
                _afterMarginChanged.Execute(_accounts.Get(), defer);
            }
            else
            {
                _afterMarginChanged.Execute(riskLimits
                    .Choose(rl => _accounts.Get(AccountID.Create(rl.Key.AccountID.Value))).ToList(), defer);
            }
        }

        /// <summary>
        /// Returns true only for a portfolio-provider MarginLevel limit with no ContractKind, whose
        /// contract ID is absent or unknown, whose account is absent, unknown or of type Micex,
        /// whose base symbol is empty or unknown, and whose AccountType is absent or Micex. For
        /// example, a key naming a known contract returns false.
        /// </summary>
        internal static bool IsMarginRelated(IRiskLimitEntity key, IContracts contracts, IBaseContracts baseContracts, IAccounts accounts)
        {
            var isMarginRelated =
                key.ProviderID == Account.PortfolioRiskProvider &&
                key.Type == LimitType.MarginLevel &&
                key.ContractKind == null &&
                (key.ContractID == null || contracts.Get(ContractID.Create(key.ContractID.Value)).ValueUnsafe() == null);
            if (isMarginRelated
                && key.AccountID != null
                && !accounts.Get(AccountID.Create(key.AccountID.Value)).Map(a => a.Type == AccountType.Micex)
                    .IfNone(true))
                isMarginRelated = false;
            if (isMarginRelated)
                isMarginRelated = string.IsNullOrEmpty(key.BaseSymbol) || baseContracts.Get(key.BaseSymbol).ValueUnsafe() == null;
            if (isMarginRelated)
                return key.AccountType != null ? key.AccountType.Value == AccountType.Micex : true;
            else
                return false;
        }

        private void StoreFrozenRiskAccounts(FrozenRiskAccountsMsg frozenRisksAccountsMsg, bool raiseEvent)
        {
            // Every known account is reset from the message. An account missing from AccountIDs,
            // or any account when that list is null, ends up unfrozen.
            foreach (var account in _accounts.Get())
            {
                bool wereRisksFrozen = account.FrozenRisks;
                account.FrozenRisks = frozenRisksAccountsMsg.AccountIDs != null && frozenRisksAccountsMsg.AccountIDs.Contains(account.ID.Value);

                // An event is raised only when the flag actually flips.
                if (raiseEvent && wereRisksFrozen != account.FrozenRisks)
                {
                    _raiseFrozenRiskChangedEvent.Raise(account.ToClient());
                }
            }
        }

        private void StoreContractRiskLimits(IReadOnlyList<RiskLimitMsg> limitMsgs, bool isInit)
        {
            // Messages are grouped per contract ID, and stored limits for those same contracts are
            // added by GetRelated.
            foreach (var apiRiskGroupedByContract in GetRelated(limitMsgs, r => Optional(r.ContractId), r => Optional(r.Key.ContractID)))
            {
                var contractId = apiRiskGroupedByContract.Key;
                var riskLimitsMsg = apiRiskGroupedByContract.Value;
                // Provider 0 is folded into provider 1, so both are judged as one group.
                foreach (var contractLimits in Tools.GroupBy(riskLimitsMsg, risk => risk.ProviderId == 0 ? 1 : risk.ProviderId))
                {
                    var providerId = contractLimits.Left;
                    var riskType = RiskLimits.GetLimitType(contractLimits.Right, false);
                    StoreContractRiskLimits(isInit, contractId, providerId, riskType);
                }
            }
        }

        private void StoreContractRiskLimits(bool isInit, int contractId, int providerId, RiskLimitsType riskType)
        {
            _contracts.Get(ContractID.Create(contractId)).IfSome(contract =>
            {
                StoreContractRiskLimits(isInit, providerId, riskType, contract);
            });
        }

        private void StoreContractRiskLimits(bool isInit, int providerId, RiskLimitsType riskType, Contract contract)
        {
            // An unchanged type is left alone, so no event is raised for it.
            if (contract.RiskLimitsTypes.ContainsKey(providerId) && contract.RiskLimitsTypes[providerId] == riskType)
                return;

            contract.Update(providerId, riskType);

            if (!isInit)
            {
                _raiseContractRiskLimitChangedEvent.Raise(contract.ToClient());
            }
        }

        /// <summary>
        /// For each account touched by the batch, the limit type is recomputed from the messages of
        /// the account's own risk provider only, where a provider ID of 0 or below counts as 1. An
        /// account is flagged as exceeded when any of those messages has Compliance set and is not
        /// deleted.
        /// </summary>
        private void StoreAccountRiskLimits(IReadOnlyList<RiskLimitMsg> limitMsgs, bool isInit)
        {
            foreach (var apiRiskGroupedByAccount in GetRelated(limitMsgs, r => Optional(r.AccountId), r => Optional(r.Key.AccountID)))
            {
                var (accountId, relatedLimitMsgs) = apiRiskGroupedByAccount;
                _accounts.Get(AccountID.Create(accountId)).IfSome(account =>
                {
                    var actualRiskProvider = account.RiskProviderId <= 0 ? 1 : account.RiskProviderId;
                    var actualRisks = relatedLimitMsgs.Where(r => r.ProviderId == actualRiskProvider);
                    var accountLimitType = RiskLimits.GetLimitType(actualRisks, true);
                    // When the type is unchanged, the exceeded flag is not updated either.
                    if (account.RiskLimitsType == accountLimitType) return;

                    var isRiskExceeded = actualRisks.Exists(det => det.Compliance && !det.IsDeleted);
                    account.Update(accountLimitType, isRiskExceeded);
                    if (!isInit)
                    {
                        _raiseAccountRiskLimitChangedEvent.Raise(account.ToClient());
                        // Each subaccount gets its own change event after the parent account's
                        // event.
                        foreach (var subaccount in account.Subaccounts.Values)
                        {
                            _raiseAccountRiskLimitChangedEvent.Raise(subaccount.ToClient());
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Incoming messages are grouped by the ID that getRiskId yields, and messages without an
        /// ID are skipped. Stored limits are then serialized and appended, but only for IDs already
        /// present. The result therefore covers just the IDs touched by this batch, yet holds both
        /// the incoming and the stored messages for them.
        /// </summary>
        private IDictionary<int, List<RiskLimitMsg>> GetRelated(IReadOnlyList<RiskLimitMsg> changedRiskList, Func<RiskLimitMsg, Option<int>> getRiskId, Func<IRiskLimitData, Option<int>> getApiRiskId)
        {
            // The factory supplies a fresh empty list for each new key.
            var risks = new BRIRETO.Collections.Dictionaries.CreatingDictionary<int, List<RiskLimitMsg>>(c => new List<RiskLimitMsg>());
            foreach (var risk in changedRiskList)
            {
                var optionKey = getRiskId(risk);
                optionKey.IfSome(id => { risks[id].Add(risk); });
            }

            foreach (var apiRisk in _riskLimits.GetAll())
            {
                var optionKey = getApiRiskId(apiRisk);
                optionKey = optionKey.Where(risks.ContainsKey);
                optionKey.IfSome(id =>
                {
                    SerializeAll(apiRisk).ForEach(risks[id].Add);
                });
            }

            return risks;
        }

        /// <summary>
        /// Serialization uses Limit first, marked Admitted, then ApproveLimit, then NewLimit. It
        /// yields an empty sequence when all three are absent, so at most one of them is
        /// serialized.
        /// </summary>
        internal static IEnumerable<RiskLimitMsg> SerializeAll(IRiskLimitData data)
        {
            return
            (  
                data.Limit.Map(limit => SerializeWith(data.Key, limit, false).Then(d => { d.Status = RiskLimitStatus.Admitted; }))
                    .OrElse(() => data.ApproveLimit.Map(approveLimit => SerializeWith(data.Key, approveLimit, true)))
                    .OrElse(() => data.NewLimit.Map(newLimit => SerializeWith(data.Key, newLimit, true)))
                    .IfNone(Enumerable.Empty<RiskLimitMsg>())
            );
        }
    }
}
