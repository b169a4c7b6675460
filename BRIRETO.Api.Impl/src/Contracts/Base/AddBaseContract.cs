/*
 * Builds a base contract from its message and, when creation succeeds, registers its TASPair
 * symbol, attaches any built-in continuous contract rule and adds it to the base contract
 * collection. The public Add returns the created contract as an Option, so callers get None when
 * creation fails.
 */
using System;
using System.Linq;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Contracts.Continuous;
using BRIRETO.Api.Msgs.Contracts.Base;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Contracts.Base
{
    /// <summary>
    /// Creates a BaseContract from a BaseContractMsg and adds it so it's available immediately.
    /// </summary>
    internal class AddBaseContract : IAddBaseContract
    {
        private readonly ICreateBaseContract _createBaseContract;
        private readonly IBaseContracts _baseContracts;
        private readonly ITasBaseContractSymbols _tasBaseContractSymbols;
        private readonly IHandleGFApiError _handleGFApiError;

        public AddBaseContract(
            ICreateBaseContract createBaseContract, 
            IBaseContracts baseContracts,
            ITasBaseContractSymbols tasBaseContractSymbols,
            IHandleGFApiError handleGFApiError)
        {
            _createBaseContract = createBaseContract;
            _baseContracts = baseContracts;
            _tasBaseContractSymbols = tasBaseContractSymbols;
            _handleGFApiError = handleGFApiError;
        }

        /// <summary>
        /// The creation result becomes an Option by way of the error handler. Do runs the
        /// registration only for a created contract and hands back the same Option.
        /// </summary>
        public Option<BaseContract> Add(BaseContractMsg baseContractMsg) => 
            _createBaseContract
                .Create(baseContractMsg)
                .ToOption(_handleGFApiError.Handle)
                .Do(baseContract=>{ Add(baseContractMsg, baseContract);});

        private void Add(BaseContractMsg baseContractMsg, BaseContract baseContract)
        {
             // A TASPair value is added only if the symbol set lacks it, so contracts sharing one
             // pair register it once.
             baseContract.GetProperty("TASPair")
                .Where(tasBase=>!_tasBaseContractSymbols.Contains(tasBase))
                .IfSome(_tasBaseContractSymbols.Add);

             Optional(baseContractMsg.ContinuousContractRule)
                 .Bind(ContinuousContractRuleFactories.CreateBuiltIn)
                 .IfSome(baseContract.SetContinuousContractRule);

            // Added last, so the contract reaches the collection only after its symbol and rule
            // are in place.
            _baseContracts.Add(baseContract);
        }
    }
}
