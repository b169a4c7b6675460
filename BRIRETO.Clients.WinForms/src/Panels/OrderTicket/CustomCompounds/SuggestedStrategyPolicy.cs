/*
 * Wraps a strategy policy so that, besides delegating its description, leg policies, sorting and
 * checks, it can fill in suggested values for the legs of a compound. The constructor builds one
 * first-leg wrapper and one nth-leg wrapper per remaining leg. UpdateSuggestedValues then walks
 * the legs in index order, setting each later leg's multiplier, strike range and quantity from the
 * leg its contract dependency refers to.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Domain.Common;
using BRIRETO.Domain.Strategies;
using BRIRETO.Domain.Strategies.Values;


namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
    internal class SuggestedStrategyPolicy : SourcePolicyHolder<IStrategyPolicy>, ISuggestedStrategyPolicy, IStrategyPolicy
    {
        public int LegCount => Policy.LegCount;

        public string Name => Policy.Name;
        public string Description => Policy.Description;
        public string StrategyName => Policy.StrategyName;
        public string CQGStrategyName => Policy.CQGStrategyName;
        public CompoundType CompoundType => Policy.CompoundType;
        public StrategyType StrategyType => Policy.StrategyType;
        public List<LegDescription[]> LegDescriptions => Policy.LegDescriptions;

        private readonly SuggestedFirstLegPolicy _suggestedFirstLegPolicy;
        /// <summary>
        /// Entry i wraps the policy for leg i + 1, since leg 0 has its own wrapper; the array
        /// therefore has LegCount - 1 entries.
        /// </summary>
        private readonly SuggestedNthLegPolicy[] _suggestedValuesProviders;

        public string DetailsFor(OrderSide side) => Policy.DetailsFor(side);

        public SuggestedStrategyPolicy(IStrategyPolicy policy) : base(policy)
        {
            _suggestedFirstLegPolicy = new SuggestedFirstLegPolicy(GetFirstLegPolicy());
            // Assumes LegCount is at least 1; with LegCount 1 the array is empty and only the
            // first-leg wrapper exists.
            _suggestedValuesProviders = new SuggestedNthLegPolicy[LegCount - 1];
            for (int i = 0; i < LegCount - 1; i++)
            {
                _suggestedValuesProviders[i] = new SuggestedNthLegPolicy(GetNthLegPolicy(i));
            }
        }

        #region ISuggestedStrategyPolicy Members

        public void UpdateSuggestedValues<T>(T[] suggestedLegs, int changedLegIndex) where T : ISuggestedCompoundLeg
        {
            // An out-of-range changed index, or a leg array whose length differs from LegCount,
            // leaves every leg untouched.
            if (changedLegIndex <= -1 || changedLegIndex >= LegCount ||
                suggestedLegs.Length != LegCount)
            {
                return;
            }

            _suggestedFirstLegPolicy.UpdateSuggestedValues(suggestedLegs[0]);
            // The changed leg's multiplier is set here when it is not leg 0; the loop below then
            // recomputes every leg from 1 on, whichever leg changed.
            if (changedLegIndex > 0)
            {
                _suggestedValuesProviders[changedLegIndex - 1].UpdateSuggestedValues(suggestedLegs[changedLegIndex]);
            }

            for (int i = 1; i < suggestedLegs.Length; i++)
            {
                SuggestedNthLegPolicy nthPolicy = _suggestedValuesProviders[i - 1];
                // A negative reference index is clamped to 0, making the first leg the reference.
                // Example with three legs and changedLegIndex 2: leg 0 gets multiplier 1, leg 2
                // gets its multiplier, then legs 1 and 2 each get multiplier, strike range and
                // quantity.
                int referenceIndex = nthPolicy.GetContractDependencyPolicy().GetLegReference().GetIndex(i);
                nthPolicy.UpdateSuggestedValues(suggestedLegs, i, Math.Max(0, referenceIndex));
            }
        }

        #endregion

        #region IStrategyPolicy Members

        public T[] SortLegs<T>(T[] source) where T : ICompoundLeg => Policy.SortLegs(source);

        public IFirstLegPolicy GetFirstLegPolicy() => Policy.GetFirstLegPolicy();

        public INthLegPolicy GetNthLegPolicy(int index) => Policy.GetNthLegPolicy(index);

        public CheckResult Check<T>(T[] compoundLegs) where T : ICompoundLeg => Policy.Check(compoundLegs);

        public CheckResult Check<T>(T[] compoundLegs,
                                    out Dictionary<int, LegValidationResult> invalidLegs)
            where T : ICompoundLeg => Policy.Check(compoundLegs, out invalidLegs);

        public CheckResult CheckRules<T>(T[] compoundLegs,
                                         out Dictionary<int, LegValidationResult> invalidLegs)
            where T : ICompoundLeg => Policy.CheckRules(compoundLegs, out invalidLegs);

        #endregion

        public override string ToString() => Policy.ToString();
    }
}
