/*
 * A criterion selecting contracts whose kind appears in a given list, usable in both symbol lookup
 * and contract load expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Load.Expression;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Api.Contracts.Criteria
{
    public sealed class ContractKindsCriterion : ISymbolLookupCriterion, IContractLoadCriterion
    {
        public ContractKindsCriterion(IReadOnlyList<ContractKind> contractKinds)
        {
            // Checks run in this order: null list, empty list, each value defined in ContractKind,
            // then duplicates. The first rule that fails decides which exception is thrown.
            if(contractKinds == null) {
                throw new ArgumentNullException(nameof(contractKinds));
            }
            if(contractKinds.Count == 0) {
                throw new ArgumentException("Value cannot be an empty collection.", nameof(contractKinds));
            }

            foreach(ContractKind ck in contractKinds) {
                if (!GFEnum.IsDefined(ck)) {
                    throw new System.ComponentModel.InvalidEnumArgumentException(
                        "contractKind", (int)ck, typeof(ContractKind));
                }
            }

            // Distinct compares the enum values, so a list holding the same kind twice gives a
            // distinct count of 1 against a Count of 2, and the constructor throws.
            if (contractKinds.Distinct().Count() != contractKinds.Count) {
                throw new ArgumentException("Collection cannot contain duplicates.", nameof(contractKinds));
            }

            ContractKinds = contractKinds;
        }

        public IReadOnlyList<ContractKind> ContractKinds { get; }
    }
}
