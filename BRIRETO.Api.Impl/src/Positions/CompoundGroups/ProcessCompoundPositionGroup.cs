/*
 * Applies compound position group messages to the group list of the matching account. A live
 * message updates an existing group in place, removes it when a leg goes flat, and raises a change
 * event. Otherwise it builds a new group. Init messages always build and add without raising an
 * event. An unknown account or leg contract is sent as an exception message and nothing is added.
 */
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Logging.Exceptions;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Msgs.Order.Received.Positions;
using BRIRETO.Api.Options;
using BRIRETO.Api.Values.Contracts;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Positions.CompoundGroups
{
    internal interface IProcessCompoundPositionGroup
    {
        void Store(CompoundPositionGroupMsg dataGroupMsg);
        void StoreInit(CompoundPositionGroupMsg dataGroupMsg);
    }

    internal class ProcessCompoundPositionGroup : IProcessCompoundPositionGroup
    {
        private readonly IAccounts _accounts;
        private readonly IContracts _contracts;
        private readonly ISendExceptionMsg _sendExceptionMsg;
        private readonly IOptionsPLModeStore _optionsPLModeStore;
        private readonly IRaiseCompoundPositionGroupChangedEvent _raiseCompoundPositionGroupChangedEvent;
        private readonly IApiLog _log;

        public ProcessCompoundPositionGroup(IAccounts accounts, IContracts contracts, ISendExceptionMsg sendExceptionMsg, IOptionsPLModeStore optionsPLModeStore, IRaiseCompoundPositionGroupChangedEvent raiseCompoundPositionGroupChangedEvent, IApiLog log)
        {
            _accounts = accounts;
            _contracts = contracts;
            _sendExceptionMsg = sendExceptionMsg;
            _optionsPLModeStore = optionsPLModeStore;
            _raiseCompoundPositionGroupChangedEvent = raiseCompoundPositionGroupChangedEvent;
            _log = log;
        }

        public void Store(CompoundPositionGroupMsg dataGroupMsg) => Store(dataGroupMsg, false);

        public void StoreInit(CompoundPositionGroupMsg dataGroupMsg) => Store(dataGroupMsg, true);

        /// <summary>
        /// isInit skips both the lookup of an existing group and the change event.
        /// </summary>
        private void Store(CompoundPositionGroupMsg dataGroupMsg, bool isInit)
        {
            _accounts.Get(AccountID.Create(dataGroupMsg.AccountID))
                .Match(account =>
                {
                    if (!isInit)
                    {
                        var group = account.CompoundPositionGroups.Get(dataGroupMsg.ID);
                        group.IfSome(pgroup =>
                        {
                            Update(pgroup, dataGroupMsg);

                            // The group is still passed to the event after removal, so listeners
                            // see its final state.
                            if (pgroup.Broken)
                            {
                                account.CompoundPositionGroups.Remove(dataGroupMsg.ID);
                            }

                            _raiseCompoundPositionGroupChangedEvent.Raise(pgroup, null);
                        });

                        // Stops an existing group from also going through the add path below.
                        if (group.IsSome)
                            return;
                    }

                    var positionGroup = ToDomain(dataGroupMsg, account);

                    var errors = positionGroup.Positions.NotNull().Where(x => x.Contract == null)
                        .Select(wrongPos => $"Unknown contract in compound position group {dataGroupMsg.ID}, leg no {wrongPos.LegNo}").ToList();

                    errors.ForEach(err => { _sendExceptionMsg.Send(err); });

                    // One bad leg discards the whole group.
                    if (errors.Any()) return;

                    account.CompoundPositionGroups.Add(positionGroup);

                    if (!isInit)
                    {
                        _raiseCompoundPositionGroupChangedEvent.Raise(positionGroup, null);
                    }
                },
                () =>
                {
                    _sendExceptionMsg.Send($"Account {dataGroupMsg.AccountID} not found for compound group {dataGroupMsg.ID}");
                });
        }

        private void Update(CompoundPositionGroup group, CompoundPositionGroupMsg groupMsg)
        {
            group.CloseTimestamp = groupMsg.CloseTimestamp;

            groupMsg.Legs.ForEach(legMsg =>
            {
                // Legs are matched by contract number only, without the pit flag, and Find returns
                // the first match.
                group.Positions
                    .Find(l => (l.Contract.ID.Value == legMsg.ContractID))
                    .Match(legPos =>
                        {
                            legPos.Set(PositionMsgFuncs.NetPosition(legMsg), legMsg.PrevPosition,
                                                                 legMsg.LongPosition, legMsg.ShortPosition,
                                                                 legMsg.AvgPricePrev, legMsg.AvgPriceLong, legMsg.AvgPriceShort);
                            // One flat leg is enough to mark the whole group broken.
                            if (legPos.Net.Volume == 0)
                            {
                                group.Broken = true;
                            }
                        },
                        () =>
                        {
                            // An unknown leg is only logged, and the other legs are still applied.
                            _log.LogCore($"Unknown leg contract {legMsg.ContractID} in group {group.ID}");
                        }
                    );
            });
        }

        /// <summary>
        /// The P&amp;L mode is passed as a delegate, so legs read the store's current mode each
        /// time rather than a copy.
        /// </summary>
        private CompoundPositionGroup ToDomain(CompoundPositionGroupMsg dataGroupMsg, Account account) =>
            MessageToDomainTransforms.ToDomain(id =>
                                                _contracts.GetElectronicOrPit(id).ValueUnsafe(),
                                               () => _optionsPLModeStore.Get(),
                                               account,
                                               dataGroupMsg);
    }
}
