/*
 * Records which symbol lookup requests were already issued and how many results each asked for.
 * Keys use a comparer under which two requests are equal when SymbolLookupEquality finds them
 * equal with ResultCount ignored. The stored value is the largest ResultCount seen for that key.
 * Contains reports whether an equivalent request with at least as many results is recorded, and
 * Clear forgets everything.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Domain.Common.HashTools;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
	internal class SymbolLookupRequestStore : ISymbolLookupRequestStore
	{
		/// <summary>
		/// Adding an equivalent request keeps the larger count: adding 50 then 20 leaves 50, and
		/// adding 50 then 80 leaves 80.
		/// </summary>
		public void Add(SymbolLookupRequest request) => _requests.AddOrUpdate(request, request.ResultCount, (k, v) => request.ResultCount <= v ? v : request.ResultCount);

		/// <summary>
		/// With 50 stored, an equivalent request for 30 results is contained and one for 100 is
		/// not.
		/// </summary>
		public bool Contains(SymbolLookupRequest request) => _requests.TryGetValue(request, out var resultCount) && resultCount >= request.ResultCount;

		public void Clear() => _requests.Clear();

		private class SymbolLookupRequestEqualityComparer : IEqualityComparer<SymbolLookupRequest>
		{
			public bool Equals(SymbolLookupRequest x, SymbolLookupRequest y)
			{
				return SymbolLookupEquality.AreEqual(x, y, ignoreResultCount: true);
			}

			/// <summary>
			/// The hash must agree with Equals, so ResultCount is left out and only the text
			/// searches and the expression tree feed it. Unset text searches add nothing.
			/// </summary>
			public int GetHashCode(SymbolLookupRequest obj)
			{
				return HashCode.Generate(true, GetObjects(obj.Symbol)
					.Concat(GetObjects(obj.BaseSymbol))
					.Concat(GetObjects(obj.Description))
					.Concat(GetObjects(obj.Expression))
					.ToArray());
			}

			private IEnumerable<object> GetObjects(TextSearch textSearch)
			{
				if (textSearch != null)
				{
					yield return textSearch.Text;
					yield return textSearch.Mode;
				}
			}

            private IEnumerable<object> GetObjects(ISymbolLookupExpression expression)
			{
				if (expression != null)
				{
					if (expression is SymbolLookupExpressionNode node)
					{
						return GetObjects(node);
					}
					else if (expression is ISymbolLookupCriterion criterion)
					{
						return GetObjects(criterion);
					}
				}

				return Enumerable.Empty<object>();
			}

            /// <summary>
            /// A node adds its operator followed by its left and then its right subtree, so trees
            /// of the same shape give the same sequence.
            /// </summary>
            private IEnumerable<object> GetObjects(SymbolLookupExpressionNode node) => ((object)node.Operator).Yield()
				.Concat(GetObjects(node.Left))
				.Concat(GetObjects(node.Right));

            private IEnumerable<object> GetObjects(ISymbolLookupCriterion criterion)
			{
				// Criterion types not listed here add nothing to the hash.
				switch (criterion)
				{
					case StrikeRangeCriterion strikeRangeCriterion:
						yield return strikeRangeCriterion.Max;
						yield return strikeRangeCriterion.Min;
						break;

					case ParentContractIDCriterion parentContractIDCriterion:
						yield return parentContractIDCriterion.ID;
						break;

					case OptionTypeCriterion optionTypeCriterion:
						yield return optionTypeCriterion.OptionType;
						break;

					case HasOptionsCriterion hasOptionsCriterion:
						yield return hasOptionsCriterion.HasOptions;
						break;

					case LockingTypeCriterion lockingTypeCriterion:
						yield return lockingTypeCriterion.LockingType;
						break;

					case ExchangeIDCriterion exchangeIDCriterion:
						yield return exchangeIDCriterion.ID;
						break;

					case ContractTypeCriterion contractTypeCriterion:
						yield return contractTypeCriterion.ContractType;
						break;

					case ContractKindsCriterion contractKindsCriterion:
						// Kinds are sorted first, so two requests that list the same kinds in a
						// different order hash alike.
						foreach (var contractKind in contractKindsCriterion.ContractKinds.Sort())
						{
							yield return contractKind;
						}
						break;

					case ContractGroupIDCriterion contractGroupIDCriterion:
						yield return contractGroupIDCriterion.ID;
						break;

					case CompoundTypeCriterion compoundTypeCriterion:
						yield return compoundTypeCriterion.CompoundType;
						break;

					case BaseContractIDCriterion baseContractIDCriterion:
						yield return baseContractIDCriterion.ID;
						break;
				}
			}
		}

		private readonly ConcurrentDictionary<SymbolLookupRequest, int> _requests = new ConcurrentDictionary<SymbolLookupRequest, int>(new SymbolLookupRequestEqualityComparer());
	}
}
