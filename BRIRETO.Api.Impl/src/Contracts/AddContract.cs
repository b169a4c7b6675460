/*
 * Registers a newly received contract message as a Contract, linked to its base contract, its
 * optional parent and any compound legs. Add first resolves the parent and, if the message names
 * an unknown parent, logs it and drops the message. It then looks up the base contract, builds the
 * contract through ICreateContract with the legs that resolve, and only then puts it into the
 * shared collections. A missing base contract or leg is logged rather than thrown.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Contracts.Legs;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Subscriptions.Continuous;
using BRIRETO.Api.Msgs.Contracts;
using JetBrains.Annotations;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Contracts
{
    [PublicAPI]
    internal class AddContract : IAddContract
    {
        private readonly IContracts _contracts;
        private readonly IBaseContracts _baseContracts;
        private readonly ICreateContract _createContract;
        private readonly IContinuousSubscriptionMachine _continuousSubscriptionMachine;
        private readonly IApiLog _log;

        public AddContract(
            IContracts contracts,
            IBaseContracts baseContracts,
            ICreateContract createContract,
            IContinuousSubscriptionMachine continuousSubscriptionMachine,
            IApiLog log)
        {
            _contracts = contracts;
            _baseContracts = baseContracts;
            _createContract = createContract;
            _continuousSubscriptionMachine = continuousSubscriptionMachine;
            _log = log;
        }
        
        /// <summary>
        /// Returns None when the contract is rejected, so callers can tell a stored contract from a
        /// dropped one.
        /// </summary>
        [PublicAPI]
        public Option<Contract> Add(ContractMsg contractMsg)
        {
            var maybeParent = GetParent(contractMsg);
            // A null ParentID also gives None here but is valid; only a named parent that cannot
            // be found stops the add.
            if (maybeParent.IsNone && contractMsg.ParentID.HasValue)
            {
                _log.LogCore($"Unknown parent {contractMsg.ParentID} for option {contractMsg.ID}");
                return None;
            }

            // If the base contract is missing, the Map step never runs, so nothing is created or
            // registered and the failure text goes to the log.
            return _baseContracts.Get(Api.Contracts.Base.BaseContractID.Create(contractMsg.BaseContractID))
                .ToValidation($"BaseContract {contractMsg.BaseContractID} not found for {contractMsg.ID}")
                .Map(baseContract =>
                {
                    // Legs are resolved before creation, so a compound may be built with fewer
                    // legs than its message lists.
                    var newContract = _createContract.Create(
                        maybeParent, 
                        GetLegs(contractMsg).ToList(),
                        baseContract, 
                        contractMsg.TickSize, 
                        contractMsg.ContractSize, 
                        contractMsg.Strike,
                        contractMsg.IsPut, 
                        contractMsg.ExpirationTime, 
                        contractMsg.ExpirationDate,
                        contractMsg.ExpirationMonth,
                        contractMsg.ExpirationType, 
                        contractMsg.HasOptions, 
                        contractMsg.InitialMargin, 
                        contractMsg.MaintenanceMargin,
                        contractMsg.Compound?.CompoundType, 
                        contractMsg.ContractKind, 
                        contractMsg.ID,
                        contractMsg.IsSubscribable);
                    // Registration runs only after creation succeeds, inside the same Map step.
                    Add(baseContract, maybeParent, newContract);
                    return newContract;
                })
                .ToOption(_log.LogCore);
        }

        private Option<Contract> GetParent(ContractMsg contractMsg)
        {
            return Optional(contractMsg.ParentID)
                .Bind(parentID => _contracts.Get(Api.Contracts.ContractID.Create(parentID)));
        }

        /// <summary>
        /// Order of steps: the global store, then the base contract, then the parent's Options
        /// list, and last the continuous subscription machine, which sees the contract only after
        /// it is in every collection.
        /// </summary>
        private void Add(BaseContract baseContract, Option<Contract> maybeParent, Contract newContract)
        {
            // add to collections if base contract found
            _contracts.Add(newContract);
            baseContract.Add(newContract);
            maybeParent.IfSome(parent => { parent.Options.Add(newContract); });
            _continuousSubscriptionMachine.ProcessContract(newContract);
        }

        /// <summary>
        /// A null Compound or a null Legs list yields an empty sequence, so plain contracts get no
        /// legs.
        /// </summary>
        private IEnumerable<Contracts.Legs.Leg> GetLegs(ContractMsg contractMsg)
        {
            IEnumerable<List<CompoundLegMsg>> maybeLegs = Optional(contractMsg.Compound)
                .Bind(compound => Optional(compound.Legs));

            // Each leg is looked up alone, and unknown IDs are logged and skipped. For example,
            // legs A and B where only A exists gives one Leg built from A's quantity and weight.
            return maybeLegs.SelectMany(legs => legs.Choose(leg => _contracts
                .Get(Api.Contracts.ContractID.Create(leg.ContractID))
                .ToValidation($"Unknown leg {leg.ContractID} for compound {contractMsg.ID}")
                .Map(legContract => new Contracts.Legs.Leg(legContract, leg.Quantity, leg.Weight))
                .ToOption(_log.LogCore)));
        }
    }
}
