/*
 * Decides whether one contract matches a symbol lookup request. Evaluate first requires a text
 * match on symbol, description or base symbol. If the request carries an expression tree, Evaluate
 * then walks it recursively. Operator nodes combine their children through
 * SymbolLookupExpressionOperatorExtensions, and each criterion leaf is checked against the
 * contract by its own method. The extension class also has an And/Or form for sequences that
 * intersects or unites them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Risk;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
	internal static class SymbolLookupEvaluation
	{
		public static bool Evaluate(SymbolLookupRequest request, Contract contract)
		{
            // The text gate passes when any of Symbol, Description or BaseSymbol is set and
            // matches, and an unset search counts as no match. A request with all three unset
            // therefore returns false here, whatever its expression. Example: Symbol "AB" in
            // Contains mode passes against symbol "XABY".
            var containsTextCriteria = !(!EvaluateSymbol(request, contract) && !EvaluateDescription(request, contract));
            var expressionAndExchangeCriteria = EvaluateBaseSymbol(request, contract);
            if ((containsTextCriteria || expressionAndExchangeCriteria) == false)
            {
                return false;
            }

            // Only a non-null expression filters further; without one, every contract that passes
            // the text gate matches.
            if (request.Expression != null)
            {
                return EvaluateExpression(request.Expression, contract);
            }

            return true;
        }

        static bool EvaluateExpression(ISymbolLookupExpression expression, Contract candidate)
		{
			switch (expression)
			{
				// Children are passed as lambdas so the operator can short-circuit: And skips the
				// right subtree once the left is false, and Or skips it once the left is true.
				case SymbolLookupExpressionNode node: return node.Operator.Evaluate(() => EvaluateExpression(node.Left, candidate), () => EvaluateExpression(node.Right, candidate));
				case CompoundTypeCriterion criterion: return EvaluateCompoundType(criterion, candidate);
				case HasOptionsCriterion criterion: return EvaluateHasOptions(criterion, candidate);
				case LockingTypeCriterion criterion: return EvaluateLockingType(criterion, candidate);
				case OptionTypeCriterion criterion: return EvaluateOptionType(criterion, candidate);
				case ParentContractIDCriterion criterion: return EvaluateParentContractID(criterion, candidate);
				case StrikeRangeCriterion criterion: return EvaluateStrikeRange(criterion, candidate);
				case ContractKindsCriterion criterion: return EvaluateContractKinds(criterion, candidate);
				case BaseContractIDCriterion criterion: return EvaluateBaseContractID(criterion, candidate);
                case ExchangeIDCriterion criterion: return EvaluateExchangeID(criterion, candidate);
                case ContractGroupIDCriterion criterion: return EvaluateContractGroupID(criterion, candidate);

                case ContractTypeCriterion criterion: return EvaluateContractType(criterion, candidate);
                // These are the same twelve types that ValidateSymbolLookupCriteria.EvaluateTypes
                // accepts; any other expression type throws.
                default: throw new InvalidOperationException();
			}
		}

        static bool EvaluateSymbol(SymbolLookupRequest request, Contract contract) => Prelude.Optional(request.Symbol).Where(search => IsTextMatch(search, contract.Symbol)).IsSome;
        
        static bool EvaluateDescription(SymbolLookupRequest request, Contract contract) => Prelude.Optional(request.Description).Where(search => IsTextMatch(search, contract.Description)).IsSome;
        
        static bool EvaluateBaseSymbol(SymbolLookupRequest request, Contract contract) => Prelude.Optional(request.BaseSymbol).Where(search => IsTextMatch(search, contract.BaseSymbol)).IsSome;

        /// <summary>
        /// Both sides are upper-cased before comparing, so case is ignored: "ab" in StartsWith mode
        /// matches "ABC".
        /// </summary>
        static bool IsTextMatch(TextSearch search, string text) => IsTextMatch(search.Mode, search.Text.ToUpper(), text.ToUpper());

        static bool IsTextMatch(TextSearchMode mode, string searchText, string text)
        {
            // Synonym is compared the same way as Exact, and an unknown mode throws.
            return mode switch
            {
                TextSearchMode.Contains => text.Contains(searchText),
                TextSearchMode.StartsWith => text.StartsWith(searchText),
                TextSearchMode.Exact => text == searchText,
                TextSearchMode.Synonym => text == searchText,
                _ => throw new ArgumentOutOfRangeException(),
            };
        }

        /// <summary>
        /// A null or empty kinds list accepts every contract; otherwise the base contract's kind
        /// must be in the list.
        /// </summary>
        static bool EvaluateContractKinds(ContractKindsCriterion criteria, Contract contract) => Prelude.Optional(criteria.ContractKinds).Where(o => o.Any()).IsNoneOr(o => criteria.ContractKinds.Contains(contract.BaseContract.ContractKind));

        /// <summary>
        /// With an ID set, a contract without a parent fails and one with a parent must carry that
        /// parent ID; a null ID accepts everything.
        /// </summary>
        static bool EvaluateParentContractID(ParentContractIDCriterion criteria, Contract contract) => Prelude.Optional(criteria.ID).IsNoneOr(id => contract.ParentContract.Where(pc => pc.ID == id).IsSome);
        
        static bool EvaluateBaseContractID(BaseContractIDCriterion criteria, Contract contract) => Prelude.Optional(criteria.ID).IsNoneOr(id => contract.BaseContract.ID == id);

        static bool EvaluateContractGroupID(ContractGroupIDCriterion criteria, Contract contract) => Prelude.Optional(criteria.ID).IsNoneOr(id => id == contract.ContractGroup.ID);

        static bool EvaluateExchangeID(ExchangeIDCriterion criteria, Contract contract) => Prelude.Optional(criteria.ID).IsNoneOr(id => id == contract.Exchange.ID);

        static bool EvaluateContractType(ContractTypeCriterion criteria, Contract contract) => Prelude.Optional(criteria.ContractType).IsNoneOr(contractType => contractType == ContractType.Normal);

        /// <summary>
        /// Only a true HasOptions filters; false accepts every contract.
        /// </summary>
        static bool EvaluateHasOptions(HasOptionsCriterion criteria, Contract contract)
		{
            if (criteria.HasOptions)
            {
                return contract.HasOptions;
            }

            return true;
		}

        static bool EvaluateOptionType(OptionTypeCriterion criteria, Contract contract)
		{
            // Both accepts every contract, and Call accepts any contract whose IsPut is false.
            if (criteria.OptionType == SymbolLookupCriteriaOptionType.Both || (criteria.OptionType == SymbolLookupCriteriaOptionType.Put && contract.IsPut) || (criteria.OptionType == SymbolLookupCriteriaOptionType.Call && !contract.IsPut))
            {
                return true;
            }

            return false;
		}

        /// <summary>
        /// An unset compound type or Unknown accepts every contract; any other value must equal the
        /// contract's compound type.
        /// </summary>
        static bool EvaluateCompoundType(CompoundTypeCriterion criteria, Contract contract) => Prelude.Optional(criteria.CompoundType).IsNoneOr(compoundType => criteria.CompoundType == CompoundType.Unknown || compoundType == contract.CompoundType);

        static bool EvaluateLockingType(LockingTypeCriterion criteria, Contract contract)
        {
            // None turns the filter off; Locked keeps only locked contracts, and any other value
            // keeps only unlocked ones.
            if (criteria.LockingType != SymbolLookupCriteriaLockingType.None)
            {
                return IsLocked(contract) == (criteria.LockingType == SymbolLookupCriteriaLockingType.Locked);
            }

            return true;
		}

        /// <summary>
        /// A contract counts as locked when any value in its risk limits types is Locked.
        /// </summary>
        static bool IsLocked(Contract contract) => contract.RiskLimitsTypes.Values.Contains(RiskLimitsType.Locked);

        /// <summary>
        /// Both bounds are optional and inclusive, and a strike still passes when
        /// GFTools.EqualDouble reports it equal to a bound. Example: with Min 95 and Max 105,
        /// strike 100 passes and 110 fails at Max.
        /// </summary>
        static bool EvaluateStrikeRange(StrikeRangeCriterion criteria, Contract contract) => (criteria.Min == null || criteria.Min < contract.Strike || GFTools.EqualDouble(contract.Strike, criteria.Min!.Value)) && (criteria.Max == null || criteria.Max > contract.Strike || GFTools.EqualDouble(contract.Strike, criteria.Max!.Value));
    }
	
	internal static class SymbolLookupExpressionOperatorExtensions
	{
		public static bool Evaluate(this SymbolLookupExpressionOperator @operator, Func<bool> a, Func<bool> b)
			=> @operator switch
			{
				SymbolLookupExpressionOperator.And => a() && b(),
				SymbolLookupExpressionOperator.Or => a() || b(),
				_ => throw new InvalidOperationException(),
			};

		/// <summary>
		/// And keeps elements found in both sequences and Or keeps those found in either, each
		/// without duplicates.
		/// </summary>
		public static IEnumerable<T> Evaluate<T>(this SymbolLookupExpressionOperator @operator, IEnumerable<T> a, IEnumerable<T> b)
			=> @operator switch
			{
				SymbolLookupExpressionOperator.And => a.Intersect(b),
				SymbolLookupExpressionOperator.Or => a.Union(b),
				_ => throw new InvalidOperationException(),
			};
	}
}
