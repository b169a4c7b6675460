/*
 * Defines the data types for continuous contract splicing. Two templates are tied to a base
 * contract and a price adjustment: one lists scheduled switch items and the other gives a day
 * offset. An event-args type reports that a base contract's continuous rule changed, and two plain
 * rule types hold only the items or only the day offset. All of these are immutable once built.
 */
using System;
using System.Collections.Generic;

using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Values.Contracts.Continuous;

namespace BRIRETO.Api.Contracts.Continuous
{
    public class ScheduleSplicingRuleTemplate
    {
        /// <summary>
        /// No argument is checked here, so a null base contract ID, adjustment or item list is kept
        /// as given, whereas ScheduleSplicingRule rejects null items.
        /// </summary>
        public ScheduleSplicingRuleTemplate(BaseContractID baseContractID, SplicingRulePriceAdjustment adjustment, IReadOnlyList<ScheduleRuleItem> items)
        {
            BaseContractID = baseContractID;
            Adjustment = adjustment;
            Items = items;
        }

        public BaseContractID BaseContractID { get; }

        public SplicingRulePriceAdjustment Adjustment { get; }

        public IReadOnlyList<ScheduleRuleItem> Items { get; }
    }

    public class SpotMonthSplicingRuleTemplate
    {
        public SpotMonthSplicingRuleTemplate(BaseContractID baseContractID, SplicingRulePriceAdjustment adjustment, int deltaDays)
        {
            BaseContractID = baseContractID;
            Adjustment = adjustment;
            DeltaDays = deltaDays;
        }

        public BaseContractID BaseContractID { get; }

        public SplicingRulePriceAdjustment Adjustment { get; }

        public int DeltaDays { get; }
    }

    public sealed class ContinuousContractRuleChangedEventArgs : BRIRETO.Api.Utils.GFApiEventArgs
    {
        public ContinuousContractRuleChangedEventArgs(IBaseContract baseContract, IContinuousContractRule rule)
        {
            BaseContract = baseContract;
            Rule = rule;
        }

        public IBaseContract BaseContract { get; }

        public IContinuousContractRule Rule { get; }
    }

    public sealed class ScheduleSplicingRule
    {
        public ScheduleSplicingRule(IReadOnlyList<ScheduleRuleItem> items)
        {
            Items = items ?? throw new ArgumentNullException(nameof(items));
        }

        public IReadOnlyList<ScheduleRuleItem> Items { get; }
    }

    public sealed class SpotMonthSplicingRule
    {
        public SpotMonthSplicingRule(int deltaDays)
        {
            // Zero is accepted; only a negative day count throws ArgumentOutOfRangeException.
            if (deltaDays < 0) {
                throw new ArgumentOutOfRangeException(nameof(deltaDays));
            }

            DeltaDays = deltaDays;
        }

        public int DeltaDays { get; }
    }
}
