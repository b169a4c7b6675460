/*
 * Checks a symbol lookup request's expression tree and returns every problem found as a list. Two
 * checks run over the tree and their errors are concatenated. The size check counts criterion
 * leaves, and the type check reports each expression whose type is neither a known criterion nor
 * an operator node. A null expression yields no errors.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Contracts.Lookup.Validation;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
	internal static class ValidateSymbolLookupCriteria
	{
		public static IReadOnlyList<SymbolLookupCriteriaValidationError> Validate(SymbolLookupRequest request) => ValidateExpression(request.Expression).ToList();

		static IEnumerable<SymbolLookupCriteriaValidationError> ValidateExpression(ISymbolLookupExpression expression) => EvaluateExpressionSize(expression).Concat(EvaluateTypes(expression));

		static IEnumerable<SymbolLookupCriteriaValidationError> EvaluateTypes(ISymbolLookupExpression expression)
		{
			// Each unknown leaf yields one error carrying its runtime type, and nodes recurse into
			// both sides so that every such leaf is reported.
			if (expression != null && expression is not CompoundTypeCriterion and not ContractGroupIDCriterion and not ContractKindsCriterion and not ContractTypeCriterion and not ExchangeIDCriterion and not LockingTypeCriterion and not HasOptionsCriterion and not OptionTypeCriterion and not ParentContractIDCriterion and not StrikeRangeCriterion and not BaseContractIDCriterion and not SymbolLookupExpressionNode)
			{
				return new InvalidExpressionTypeError(expression.GetType()).Yield();
			}

			if (expression is SymbolLookupExpressionNode node)
			{
				return EvaluateTypes(node.Left).Concat(EvaluateTypes(node.Right));
			}

			return Enumerable.Empty<SymbolLookupCriteriaValidationError>();
		}

		static IEnumerable<SymbolLookupCriteriaValidationError> EvaluateExpressionSize(ISymbolLookupExpression expression)
		{
			// Only criterion leaves are counted, not operator nodes: 16 criteria joined by 15
			// nodes pass, and 17 criteria raise ExpressionTooLargeError.
			if (GetExpressionNodes(expression).Count() > 16)
			{
				return new ExpressionTooLargeError().Yield();
			}

			return Enumerable.Empty<SymbolLookupCriteriaValidationError>();
		}

		static IEnumerable<ISymbolLookupExpression> GetExpressionNodes(ISymbolLookupExpression expression)
		{
			if (expression is SymbolLookupExpressionNode node)
			{
				foreach (var expressionNode in GetExpressionNodes(node.Left))
				{
					yield return expressionNode;
				}

				foreach (var expressionNode in GetExpressionNodes(node.Right))
				{
					yield return expressionNode;
				}
			}

			// An expression that is neither a node nor a criterion, null included, is not counted.
			if (expression is ISymbolLookupCriterion criterion)
			{
				yield return criterion;
			}
		}
	}
}
