/*
 * Decides whether two symbol lookup requests ask for the same thing, which RequestSymbolLookup
 * uses to attach a new request to an equal one already in flight. Comparison is structural. Text
 * criteria match case-insensitively and need the same mode. Expression trees must match node by
 * node, with the same operator and operand order. Criteria must share a runtime type and that
 * type's own fields. Mixed node and criterion pairs and unlisted criterion types count as unequal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Lookup.Request;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    static class SymbolLookupEquality
    {
        /// <summary>
        /// ignoreResultCount defaults to false, so requests differing only in ResultCount are
        /// unequal unless a caller passes true. Two null expressions are equal; if only one is
        /// null, the expression overload returns false, since null fails both type tests.
        /// </summary>
        public static bool AreEqual(SymbolLookupRequest a, SymbolLookupRequest b, bool ignoreResultCount = false)
        {
            return (ignoreResultCount || a.ResultCount == b.ResultCount) &&
                   AreEqual(a.Symbol, b.Symbol) &&
                   AreEqual(a.Description, b.Description) &&
                   AreEqual(a.BaseSymbol, b.BaseSymbol) &&
                   (a.Expression == null && b.Expression == null ||
                    AreEqual(a.Expression, b.Expression));
        }

        /// <summary>
        /// Mixed pairs fall through to false: a node never equals a criterion, even when both would
        /// select the same contracts.
        /// </summary>
        static bool AreEqual(ISymbolLookupExpression a, ISymbolLookupExpression b)
        {
            if (a is SymbolLookupExpressionNode aNode &&
                 b is SymbolLookupExpressionNode bNode)
            {
                return AreEqual(aNode, bNode);
            }

            if (a is ISymbolLookupCriterion aCrit &&
                 b is ISymbolLookupCriterion bCrit)
            {
                return AreEqual(aCrit, bCrit);
            }

            return false;
        }

        /// <summary>
        /// Operands are compared in place, so (A op B) does not equal (B op A) for any Operator;
        /// each child recurses through the expression dispatcher.
        /// </summary>
        static bool AreEqual(SymbolLookupExpressionNode a, SymbolLookupExpressionNode b)
        {
            return OptionFuncs.AreEqual(
                Optional(a),
                Optional(b),
                (aNode, bNode) => AreEqual(aNode.Left, bNode.Left)
                                  && aNode.Operator == bNode.Operator
                                  && AreEqual(aNode.Right, bNode.Right));
        }

        /// <summary>
        /// The type check comes first, so an ExchangeIDCriterion and a ContractGroupIDCriterion
        /// with the same ID are unequal; a shared type with no case in the switch also returns
        /// false.
        /// </summary>
        public static bool AreEqual(ISymbolLookupCriterion a, ISymbolLookupCriterion b)
        {
            if (a.GetType() == b.GetType())
            {
                switch (a)
                {
                    case BaseContractIDCriterion c:

                        return AreEqual(c, (BaseContractIDCriterion)b);

                    case CompoundTypeCriterion c:

                        return AreEqual(c, (CompoundTypeCriterion)b);

                    case ContractGroupIDCriterion c:

                        return AreEqual(c, (ContractGroupIDCriterion)b);

                    case ContractKindsCriterion c:

                        return AreEqual(c, (ContractKindsCriterion)b);

                    case ContractTypeCriterion c:

                        return AreEqual(c, (ContractTypeCriterion)b);

                    case ExchangeIDCriterion c:

                        return AreEqual(c, (ExchangeIDCriterion)b);

                    case LockingTypeCriterion c:

                        return AreEqual(c, (LockingTypeCriterion)b);

                    case HasOptionsCriterion c:

                        return AreEqual(c, (HasOptionsCriterion)b);

                    case OptionTypeCriterion c:

                        return AreEqual(c, (OptionTypeCriterion)b);

                    case ParentContractIDCriterion c:

                        return AreEqual(c, (ParentContractIDCriterion)b);

                    case StrikeRangeCriterion c:

                        return AreEqual(c, (StrikeRangeCriterion)b);
                }
            }

            return false;
        }

        public static bool AreEqual(BaseContractIDCriterion a, BaseContractIDCriterion b)
        {
            return a.ID == b.ID;
        }

        public static bool AreEqual(CompoundTypeCriterion a, CompoundTypeCriterion b)
        {
            return a.CompoundType == b.CompoundType;
        }

        public static bool AreEqual(ContractGroupIDCriterion a, ContractGroupIDCriterion b)
        {
            return a.ID == b.ID;
        }

        /// <summary>
        /// Order does not matter: kinds given as [X, Y] and [Y, X] compare equal.
        /// </summary>
        public static bool AreEqual(ContractKindsCriterion a, ContractKindsCriterion b)
        {
            return SequenceEqual(a.ContractKinds, b.ContractKinds);
        }

        public static bool AreEqual(ContractTypeCriterion a, ContractTypeCriterion b)
        {
            return a.ContractType == b.ContractType;
        }

        public static bool AreEqual(ExchangeIDCriterion a, ExchangeIDCriterion b)
        {
            return a.ID == b.ID;
        }

        public static bool AreEqual(LockingTypeCriterion a, LockingTypeCriterion b)
        {
            return a.LockingType == b.LockingType;
        }

        public static bool AreEqual(HasOptionsCriterion a, HasOptionsCriterion b)
        {
            return a.HasOptions == b.HasOptions;
        }

        public static bool AreEqual(OptionTypeCriterion a, OptionTypeCriterion b)
        {
            return a.OptionType == b.OptionType;
        }

        public static bool AreEqual(ParentContractIDCriterion a, ParentContractIDCriterion b)
        {
            return a.ID == b.ID;
        }

        /// <summary>
        /// Min and Max are compared with GFTools.EqualDouble instead of ==.
        /// </summary>
        public static bool AreEqual(StrikeRangeCriterion a, StrikeRangeCriterion b)
        {
            return GFTools.EqualDouble(a.Min, b.Min) && GFTools.EqualDouble(a.Max, b.Max);
        }

        /// <summary>
        /// Both null is equal and one null is not. Otherwise text compares ordinally ignoring case,
        /// so "ABC" and "abc" match in the same mode, while the same text under different modes
        /// does not.
        /// </summary>
        static bool AreEqual(TextSearch a, TextSearch b)
        {
            return a == null && b == null ||
                   a != null && b != null &&
                   string.Compare(a.Text, b.Text, StringComparison.OrdinalIgnoreCase) == 0 &&
                   a.Mode == b.Mode;
        }

        /// <summary>
        /// The same reference returns true at once. Otherwise both sequences are sorted and
        /// compared element by element, so duplicates count: [X, X, Y] differs from [X, Y].
        /// </summary>
        static bool SequenceEqual<T>(IEnumerable<T> a, IEnumerable<T> b)
        {
            return OptionFuncs.AreEqual(
                Optional(a),
                Optional(b),
                (c, d) => c == d || c.Sort().SequenceEqual(d.Sort()));
        }
    }
}
