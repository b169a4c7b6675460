/*
 * Wraps a first-leg policy, passing validation, descriptions and details straight through, and
 * adds the suggestion step for the first leg, which only resets its multiplier to 1.
 */
using System.Collections.Generic;
using BRIRETO.Domain.Strategies;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
    internal class SuggestedFirstLegPolicy : SourcePolicyHolder<IFirstLegPolicy>, IFirstLegPolicy, ISuggestedValuesPolicy
    {
        public SuggestedFirstLegPolicy(IFirstLegPolicy policy) : base(policy)
        {

        }

        #region ILegPolicy Members

        public LegValidationResult IsValid(ICompoundLeg compoundLeg) => Policy.IsValid(compoundLeg);

        public IEnumerable<LegDescription> Describe() => Policy.Describe();

        public IEnumerable<LegDetails> GetDetails() => Policy.GetDetails();

        #endregion

        #region ISuggestedValuesPolicy Members

        /// <summary>
        /// Any existing multiplier is overwritten whatever the wrapped policy is;
        /// SuggestedStrategyPolicy calls this on leg 0 before it updates the later legs.
        /// </summary>
        public void UpdateSuggestedValues<T>(T leg) where T : ISuggestedCompoundLeg
        {
            leg.Multiplier = 1;
        }

        #endregion
    }
}
