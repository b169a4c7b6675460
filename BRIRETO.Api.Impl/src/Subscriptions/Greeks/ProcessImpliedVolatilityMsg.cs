using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Options;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Options;

namespace BRIRETO.Api.Impl.Subscriptions.Greeks
{
    /// <summary>Server implied volatilities; while the client computes them itself (volatility source Client) they are ignored.</summary>
    internal class ProcessImpliedVolatilityMsg : IProcessImpliedVolatilityMsg
    {
        private readonly IContracts _contracts;
        private readonly IStoreContractImpliedVolatility _storeContractImpliedVolatility;
        private readonly IOptionVolatilitySourceStore _optionVolatilitySourceStore;
        private readonly IApiLog _log;

        public ProcessImpliedVolatilityMsg(IContracts contracts, IStoreContractImpliedVolatility storeContractImpliedVolatility,
            IOptionVolatilitySourceStore optionVolatilitySourceStore, IApiLog log)
        {
            _contracts = contracts;
            _storeContractImpliedVolatility = storeContractImpliedVolatility;
            _optionVolatilitySourceStore = optionVolatilitySourceStore;
            _log = log;
        }

        public void Process(ImpliedVolatilityMsg msg)
        {
            if (_optionVolatilitySourceStore.Get() == OptionVolatilitySource.Client)
                return;

            _contracts.Get(ContractID.Create(msg.ContractID))
                .Match(contract => _storeContractImpliedVolatility.StoreImpliedVolatility(contract, msg),
                    () => _log.LogCore($"Contract not found, implied volatility {msg.ContractID}"));
        }
    }
}
