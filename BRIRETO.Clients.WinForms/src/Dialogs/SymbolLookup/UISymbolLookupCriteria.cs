/*
 * Turns the symbol lookup dialog's filter settings into an API lookup request. Each
 * UISymbolLookupCriteria gives one criterion per filter that is set, in a fixed order.
 * GetExpression joins those criteria with And, and ToApi joins the primary tree with the optional
 * OrCriteria tree using Or. The three text searches stay outside the tree: they go as separate
 * request arguments and come only from the primary Criteria. ToExpressionTree turns an empty list
 * into None and returns a single item as it is, so no one-child operator node is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Values.Contracts;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Contracts.Lookup;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
    /// <summary>
    /// Mutable filter state. A null reference, a null nullable value or a None option or locking
    /// type turns the matching filter off, and that filter then gives no criterion.
    /// </summary>
    public class UISymbolLookupCriteria
    {
        // value properties
        // ---------------------------------------------
        public TextSearch SymbolText { get; set; }
        public TextSearch DescriptionText { get; set; }
        public TextSearch BaseSymbolText { get; set; }
        /// <summary>
        /// Null and an empty list both leave kinds unfiltered.
        /// </summary>
        public IReadOnlyList<ContractKind> ContractKinds { get; set; }
        public Exchange Exchange { get; set; }
        public ContractGroup ContractGroup { get; set; }
        public ContractType? ContractType { get; set; }
        public SymbolLookupCriteriaOptionType OptionType { get; set; }
        public IContract ParentContract { get; set; }
        public IBaseContract BaseContract { get; set; }
        public CompoundType? CompoundType { get; set; }
        public UISymbolLookupCriteria Or { get; set; }
        public SymbolLookupCriteriaLockingType LockingType { get; set; }
        /// <summary>
        /// Either strike bound may be null on its own. The range criterion is sent when at least
        /// one bound is set, and the missing side stays null.
        /// </summary>
        public double? MinStrikePrice { get; set; }
        public double? MaxStrikePrice { get; set; }


        // empty properties
        // ---------------------------------------------
        public Option<bool> HasOptions { get; set; } = None;


        // read only properties
        // ---------------------------------------------
        public ContractID ParentContractID => ParentContract?.ID;
        /// <summary>
        /// These ID shortcuts return null when the referenced object is null, and that drops the
        /// matching ID criterion.
        /// </summary>
        public BaseContractID BaseContractID => BaseContract?.ID;
        public ContractGroupID ContractGroupID => ContractGroup?.ID;
        public ExchangeID ExchangeID => Exchange?.ID;

        // public methods
        // ---------------------------------------------
        public void SetStrikeRange(StrikeRange strikeRangeMsg)
        {
            // Both bounds come from non-nullable doubles, so after this call both are set. Later
            // conversions then emit a strike range criterion unless the bounds are reset to null.
            MinStrikePrice = strikeRangeMsg.Min;
            MaxStrikePrice = strikeRangeMsg.Max;
        }
    }


    public static class UISymbolLookupRequestExtensions
    {
        public static SymbolLookupRequest ToApi(this UISymbolLookupRequest request)
        {
            // Option values enumerate as zero or one item, so Concat builds a list of zero, one or
            // two And trees. Example: primary criteria with two criteria and no OrCriteria give
            // one And node, which ToExpressionTree returns without an Or wrapper. If neither set
            // gives any criterion the result is None, and ValueUnsafe turns that into null.
            var expression =  GetExpression(request.Criteria)
                .Concat(Optional(request.OrCriteria).Bind(GetExpression))
                .ToList()
                .ToExpressionTree(SymbolLookupExpressionOperator.Or)
                .ValueUnsafe();

            // The text searches are read from request.Criteria only, so any text in OrCriteria is
            // not sent.
            return new SymbolLookupRequest(
                request.ResultCount,
                request.Criteria.SymbolText,
                request.Criteria.DescriptionText,
                request.Criteria.BaseSymbolText,
                expression);
        }

        private static Option<ISymbolLookupExpression> GetExpression(UISymbolLookupCriteria criteria)
        {
            return GetCriteria(criteria)
                .ToList()
                .ToExpressionTree(SymbolLookupExpressionOperator.And);
        }

        private static IEnumerable<ISymbolLookupCriterion> GetCriteria(UISymbolLookupCriteria criteria)
        {
            // The explicit type argument on the first Concat widens the sequence to
            // ISymbolLookupCriterion, so the differently typed options after it can be appended.
            // The order here sets the order of children in the And node.
            return ToCompoundTypeCriterion(criteria)
                .Concat<ISymbolLookupCriterion>(ToContractGroupIDCriterion(criteria))
                .Concat(ToContractKindsCriterion(criteria))
                .Concat(ToContractTypeCriterion(criteria))
                .Concat(ToExchangeIDCriterion(criteria))
                .Concat(ToHasOptionsCriterion(criteria))
                .Concat(ToBaseContractIDCriterion(criteria))
                .Concat(ToLockingTypeCriterion(criteria))
                .Concat(ToOptionTypeCriterion(criteria))
                .Concat(ToParentContractIDCriterion(criteria))
                .Concat(ToStrikeRangeCriterion(criteria));
        }

        private static Option<CompoundTypeCriterion> ToCompoundTypeCriterion(UISymbolLookupCriteria criteria)
        {
            return Optional(criteria.CompoundType).Map(compoundType => new CompoundTypeCriterion(compoundType));
        }

        private static Option<ContractGroupIDCriterion> ToContractGroupIDCriterion(UISymbolLookupCriteria criteria)
        {
            return Optional(criteria.ContractGroupID).Map(id => new ContractGroupIDCriterion(id));
        }

        private static Option<ContractKindsCriterion> ToContractKindsCriterion(UISymbolLookupCriteria criteria)
        {
            // An empty list is filtered out here, so an empty selection sends no kinds criterion.
            return Optional(criteria.ContractKinds)
                .Where(sk => sk.Any())
                .Map(kinds => new ContractKindsCriterion(kinds));
        }

        private static Option<ContractTypeCriterion> ToContractTypeCriterion(UISymbolLookupCriteria criteria)
        {
            return Optional(criteria.ContractType).Map(contractType => new ContractTypeCriterion(contractType));
        }

        private static Option<ExchangeIDCriterion> ToExchangeIDCriterion(UISymbolLookupCriteria criteria)
        {
            return Optional(criteria.ExchangeID).Map(id => new ExchangeIDCriterion(id));
        }

        private static Option<HasOptionsCriterion> ToHasOptionsCriterion(UISymbolLookupCriteria criteria)
        {
            // HasOptions starts as None, so by default it is left out. Some(false) still sends a
            // criterion, and that criterion carries false.
            return criteria.HasOptions.Map(hasOptions => new HasOptionsCriterion(hasOptions));
        }

        private static Option<BaseContractIDCriterion> ToBaseContractIDCriterion(UISymbolLookupCriteria criteria)
        {
            return Optional(criteria.BaseContractID).Map(id => new BaseContractIDCriterion(id));
        }

        private static Option<LockingTypeCriterion> ToLockingTypeCriterion(UISymbolLookupCriteria criteria)
        {
            // The None value, not null, is what switches this filter off.
            return Optional(criteria.LockingType)
                .Where(lockingType => lockingType != SymbolLookupCriteriaLockingType.None)
                .Map(lockingType => new LockingTypeCriterion(lockingType));
        }

        private static Option<OptionTypeCriterion> ToOptionTypeCriterion(UISymbolLookupCriteria criteria)
        {
            // As with locking, the None value means no option type filter.
            return Optional(criteria.OptionType)
                .Where(optionType => optionType != SymbolLookupCriteriaOptionType.None)
                .Map(optionType => new OptionTypeCriterion(optionType));
        }

        private static Option<ParentContractIDCriterion> ToParentContractIDCriterion(UISymbolLookupCriteria criteria)
        {
            return Optional(criteria.ParentContractID).Map(id => new ParentContractIDCriterion(id));
        }

        private static Option<StrikeRangeCriterion> ToStrikeRangeCriterion(UISymbolLookupCriteria criteria)
        {
            // Optional wraps the criteria object itself only so the either-bound check can run as
            // a Where. Example: Min 50 and Max null give StrikeRangeCriterion(50, null).
            return Optional(criteria)
                .Where(cri => cri.MinStrikePrice.HasValue || cri.MaxStrikePrice.HasValue)
                .Map(cri => new StrikeRangeCriterion(cri.MinStrikePrice, cri.MaxStrikePrice));
        }
    }

    public static class SymbolLookupCriterionMsgExtensions
    {
        /// <summary>
        /// Zero nodes give None, and one node is returned unchanged. Two or more go to
        /// SymbolLookupExpressionBuilder.Build with the given operator, and Optional maps a null
        /// result to None.
        /// </summary>
        public static Option<ISymbolLookupExpression> ToExpressionTree(
            this IReadOnlyList<ISymbolLookupExpression> nodes,
            SymbolLookupExpressionOperator @operator)
        {
            if (nodes.Count < 1)
                return None;

            if (nodes.Count == 1)
                return Optional(nodes.Single());

            return Optional(SymbolLookupExpressionBuilder.Build(nodes, @operator));
        }
    }
    /// <summary>
    /// An immutable pair of strike bounds, read by SetStrikeRange.
    /// </summary>
    public class StrikeRange
    {
        public StrikeRange(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; }
        public double Max { get; }
    }
}
