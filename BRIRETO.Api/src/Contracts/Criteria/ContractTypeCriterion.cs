/*
 * A criterion selecting by contract type for symbol lookup or contract load expressions.
 */
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Load.Expression;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Api.Contracts.Criteria
{
    public sealed class ContractTypeCriterion : ISymbolLookupCriterion, IContractLoadCriterion
    {
        public ContractTypeCriterion(ContractType contractType)
        {
            // A value not defined in ContractType is rejected with InvalidEnumArgumentException,
            // which reports it as an int, before anything is stored.
            if (!GFEnum.IsDefined(contractType)) {
                throw new System.ComponentModel.InvalidEnumArgumentException(
                    nameof(contractType), (int)contractType, typeof(ContractType));
            }

            ContractType = contractType;
        }

        public ContractType ContractType { get; }
    }
}
