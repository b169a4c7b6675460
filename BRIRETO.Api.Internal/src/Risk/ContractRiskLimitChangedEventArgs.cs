/*
 * Carries the contract for IRiskApi.ContractRiskLimitChanged; the constructor stores the reference
 * without checks.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Internal.Risk {

    public class ContractRiskLimitChangedEventArgs : GFApiEventArgs {

        public ContractRiskLimitChangedEventArgs(BRIRETO.Api.Contracts.IContract contract) {
            Contract = contract;
        }

        public BRIRETO.Api.Contracts.IContract Contract { get; }

    }

}
