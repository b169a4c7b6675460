/*
 * Serves as a base strategy policy that accepts every leg combination: both Check overloads report
 * success with no invalid legs, SortLegs returns the input array unchanged, and CheckRules
 * delegates to the out-parameter Check. Subclasses supply leg descriptions, details, counts and
 * leg policies. They may also override StrategyType, which, together with CompoundType, selects a
 * localized description that is fetched lazily, once, from the strategy resources.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using BRIRETO.Domain.Common;
using BRIRETO.Domain.Strategies.Properties;
using BRIRETO.Domain.Strategies.Values;

namespace BRIRETO.Domain.Strategies
{
    public abstract class ValidStrategyPolicy : IStrategyPolicy
    {
        protected static readonly ResourceManager ResourceManager = StrategyInfoResources.ResourceManager;
        /// <summary>
        /// The first placeholder takes CompoundType and the second takes the StrategyType suffix; a
        /// null second argument formats as empty, leaving only the compound part.
        /// </summary>
        protected const string ResourceKeyFormat = "Description_{0}{1}";
        public CompoundType CompoundType { get; protected set; }
        public virtual StrategyType StrategyType => StrategyType.Default;

        public string Name
        {
            get
            {
                string name = GetType().Name;
                // Type.Name carries no namespace, so LastIndexOf usually returns -1 and the +1
                // keeps the whole name.
                return name.Substring(name.LastIndexOf('.') + 1);
            }
        }

        public string Description => _description?.Value;
        public virtual string StrategyName => Name;
        public virtual string CQGStrategyName => Name.ToLower();
        public abstract List<LegDescription[]> LegDescriptions { get; }
        public abstract List<LegDetails[]> LegDetails { get; }
        public abstract int LegCount { get; }

        private readonly Lazy<string> _description;

        protected ValidStrategyPolicy(CompoundType compoundType)
        {
            CompoundType = compoundType;
            // Lazy defers the resource lookup until Description is first read and then caches it.
            _description = new Lazy<string>(GetDescription);
        }

        public abstract IFirstLegPolicy GetFirstLegPolicy();
        public abstract INthLegPolicy GetNthLegPolicy(int index);
        public override string ToString() => Name + ": Everything is valid";
        public virtual T[] SortLegs<T>(T[] source) where T : ICompoundLeg => source;
        public abstract string DetailsFor(OrderSide side);

        public virtual CheckResult Check<T>(T[] compoundLegs) where T : ICompoundLeg => CheckResult.Success;

        public virtual CheckResult Check<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg
        {
            // An empty, non-null dictionary is returned, so callers can enumerate it without a
            // null check.
            invalidLegs = new Dictionary<int, LegValidationResult>();
            return CheckResult.Success;
        }

        public virtual CheckResult CheckRules<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs)
            where T : ICompoundLeg =>
            Check(compoundLegs, out invalidLegs);

        private string GetDescription()
        {
            string strategyTypeSuffix = StrategyType.ToString();

            string result = ResourceManager.GetString(string.Format(ResourceKeyFormat, CompoundType, strategyTypeSuffix));

            // Falls back to the generic compound-type key; the result stays null if neither key
            // exists.
            if (string.IsNullOrEmpty(result))
                result = ResourceManager.GetString(string.Format(ResourceKeyFormat, CompoundType, null));

            return result;
        }
    }
}
