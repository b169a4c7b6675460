/*
 * Answers a symbol lookup from the contracts already held locally. It keeps the contracts that
 * match the request, sorts them with the nested comparer, then passes the sorted sequence to
 * TakeDistinct with the request's result count. Sorting happens before the cut, so the result
 * count is applied to the sorted order.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Values;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    internal class LocalSymbolLookup : ILocalSymbolLookup
    {
        private readonly IContracts _contracts;

        public LocalSymbolLookup(IContracts contracts)
        {
            _contracts = contracts;
        }

        public IReadOnlyList<Contract> Lookup(SymbolLookupRequest request)
        {
            return _contracts.Get()
                .Where(c => SymbolLookupEvaluation.Evaluate(request, c))
                .OrderBy(c => c, Singleton<SymbolLookupContractComparer>.Instance)
                .TakeDistinct(request.ResultCount)
                .ToList();
        }

        /// <summary>
        /// Orders nulls first, then by contract kind. Within the same kind, two dated contracts
        /// (future, option or compound) are ordered by expiration month. Any other pair is ordered
        /// by symbol.
        /// </summary>
        private sealed class SymbolLookupContractComparer : IComparer<Contract>
        {
            public int Compare(Contract x, Contract y)
            {
                if (ReferenceEquals(x, y))
                {
                    return 0;
                }

                if (x is null)
                {
                    return -1;
                }

                if (y is null)
                {
                    return 1;
                }

                var contractKindComparison = x.ContractKind.CompareTo(y.ContractKind);
                if (contractKindComparison != 0)
                {
                    return contractKindComparison;
                }

                // If only one of the two is dated, the month is not used and the symbols decide.
                if ((x.IsFuture || x.IsOption || x.IsCompound) && (y.IsFuture || y.IsOption || y.IsCompound))
                {
                    return x.ExpirationMonth.CompareTo(y.ExpirationMonth);
                }

                return string.CompareOrdinal(WithSpacesLast(x.Symbol), WithSpacesLast(y.Symbol));
            }

            /// <summary>
            /// Under ordinal comparison, 'я' (U+044F) is above every ASCII character, so "AB" sorts
            /// before "A B" because 'B' is lower than 'я'.
            /// </summary>
            private static string WithSpacesLast(string value)
            {
                return value.Replace(' ', 'я'); // char that is higher than any standard chars.
            }
        }
    }
}
