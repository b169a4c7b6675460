/*
 * Admin facade over risk limits that reads the current limits, submits changed limit data, builds
 * new entries through Create and exposes risk change events. Each event is forwarded by custom add
 * and remove accessors straight to its underlying event source, so RiskApi keeps no handler lists
 * of its own.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Risk;
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Traders.Categories;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Accounts;
using LanguageExt;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Values.Contracts;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Internal.Impl
{
    class RiskApi : IRiskApi
    {
        private readonly IRiskLimits _riskLimits;
        private readonly ISubmitRiskLimitData _submitRiskLimitData;

        private readonly IRiskLimitDataReceivedEvent _riskLimitDataReceivedEvent;
        private readonly IContractRiskLimitChangedEvent _contractRiskLimitChangedEvent;
        private readonly IAccountRiskLimitChangedEvent _accountRiskLimitChangedEvent;
        private readonly IFrozenRiskLimitChangedEvent _frozenRiskLimitChangedEvent;
        
        public RiskApi(
            IRiskCreateApi riskCreateApi,

            IRiskLimits riskLimits,
            ISubmitRiskLimitData submitRiskLimitData,

            IRiskLimitDataReceivedEvent riskLimitDataReceivedEvent,
            IContractRiskLimitChangedEvent contractRiskLimitChangedEvent,
            IAccountRiskLimitChangedEvent accountRiskLimitChangedEvent,
            IFrozenRiskLimitChangedEvent frozenRiskLimitChangedEvent
            )
        {
            // Create is assigned from the injected IRiskCreateApi and is not kept in a field.
            Create = riskCreateApi;

            _riskLimits = riskLimits;
            _submitRiskLimitData = submitRiskLimitData;

            _riskLimitDataReceivedEvent = riskLimitDataReceivedEvent;
            _contractRiskLimitChangedEvent = contractRiskLimitChangedEvent;
            _accountRiskLimitChangedEvent = accountRiskLimitChangedEvent;
            _frozenRiskLimitChangedEvent = frozenRiskLimitChangedEvent;
        }

        /// <summary>
        /// Handlers are attached to RiskLimitDetailsReceived on the source object, so removal must
        /// pass an equal delegate, as with any C# event.
        /// </summary>
        public event GFApiEventHandler<RiskLimitDataReceivedEventArgs> RiskLimitDataReceived
        {
            add => _riskLimitDataReceivedEvent.RiskLimitDetailsReceived += value;
            remove => _riskLimitDataReceivedEvent.RiskLimitDetailsReceived -= value;
        }

        /// <summary>
        /// This event carries AccountRiskLimitChangedEventArgs, the same argument type as
        /// AccountRiskLimitChanged, but it is wired to the frozen risk limit source.
        /// </summary>
        public event GFApiEventHandler<AccountRiskLimitChangedEventArgs> FrozenRiskLimitChanged
        {
            add => _frozenRiskLimitChangedEvent.FrozenRiskLimitChanged += value;
            remove => _frozenRiskLimitChangedEvent.FrozenRiskLimitChanged -= value;
        }

        public event GFApiEventHandler<ContractRiskLimitChangedEventArgs> ContractRiskLimitChanged
        {
            add => _contractRiskLimitChangedEvent.ContractRiskLimitChanged += value;
            remove => _contractRiskLimitChangedEvent.ContractRiskLimitChanged -= value;
        }

        public event GFApiEventHandler<AccountRiskLimitChangedEventArgs> AccountRiskLimitChanged
        {
            add => _accountRiskLimitChangedEvent.AccountRiskLimitChanged += value;
            remove => _accountRiskLimitChangedEvent.AccountRiskLimitChanged -= value;
        }
        
        public IRiskCreateApi Create { get; }
        
        /// <summary>
        /// ToList copies the limits into a new list at call time, so later additions or removals in
        /// IRiskLimits do not show up in the returned list.
        /// </summary>
        public IReadOnlyList<IRiskLimitData> GetLimits() => _riskLimits.GetAll().ToList();

        /// <summary>
        /// The data sequence is passed as is, so any deferred enumeration happens inside
        /// ISubmitRiskLimitData.
        /// </summary>
        public void Submit(IEnumerable<IRiskLimitData> data, bool approve, string comment) =>
            _submitRiskLimitData.Submit(data, approve, comment);
    }
}
