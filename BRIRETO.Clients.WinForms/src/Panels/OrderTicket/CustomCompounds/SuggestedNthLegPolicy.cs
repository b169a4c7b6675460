/*
 * Wraps an nth-leg policy: validation, descriptions and the dependency-policy getters go straight
 * to the wrapped policy, while the suggestion methods combine two helpers built once in the
 * constructor. A full update of one leg sets its multiplier from the quantity dependency, its
 * strike range from the contract dependency relative to the reference leg, and its suggested
 * quantity from the weight of leg 0.
 */
using System.Collections.Generic;
using BRIRETO.Domain.Strategies;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
    internal class SuggestedNthLegPolicy : SourcePolicyHolder<INthLegPolicy>, INthLegPolicy, ISuggestedValuesPolicy, ISuggestedValuesProvider
    {
        private readonly SuggestedQtyDependencyPolicy _suggestedQtyDependencyPolicy;
        public bool ShouldBeSkipped => Policy.ShouldBeSkipped;
        private readonly SuggestedContractDependencyPolicy _suggestedContractDependencyPolicy;

        public SuggestedNthLegPolicy(INthLegPolicy policy) : base(policy)
        {
            _suggestedQtyDependencyPolicy = new SuggestedQtyDependencyPolicy(Policy.GetQtyDependencyPolicy());
            _suggestedContractDependencyPolicy = new SuggestedContractDependencyPolicy(Policy.GetContractDependencyPolicy());
        }

        #region ILegPolicy Members

        public LegValidationResult IsValid<T>(T[] legs, int index, Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg =>
            Policy.IsValid(legs, index, invalidLegs);

        public IEnumerable<LegDescription> Describe(LegDescription[] descriptions) => Policy.Describe(descriptions);

        public IEnumerable<LegDetails> GetDetails(LegDetails[] details) => Policy.GetDetails(details);

        public IContractDependencyPolicy GetContractDependencyPolicy() => Policy.GetContractDependencyPolicy();

        public IQtyDependencyPolicy GetQtyDependencyPolicy() => Policy.GetQtyDependencyPolicy();

        public ISideDependencyPolicy GetSideDependencyPolicy() => Policy.GetSideDependencyPolicy();
        #endregion

        #region ISuggestedValuesPolicy Members

        /// <summary>
        /// Steps run as multiplier, then strike range from legs[referenceIndex], then suggested
        /// quantity. The quantity helper is always given reference index 0, so with referenceIndex
        /// 2 the strike range comes from leg 2 while the quantity still follows leg 0's weight.
        /// </summary>
        public void UpdateSuggestedValues<T>(T[] legs, int index, int referenceIndex) where T : ISuggestedCompoundLeg
        {
            UpdateSuggestedValues(legs[index]);
            _suggestedContractDependencyPolicy.UpdateSuggestedValues(legs, index, referenceIndex);
            _suggestedQtyDependencyPolicy.UpdateSuggestedValues(legs, index, 0);
        }   
            
        /// <summary>
        /// Uses the coefficient of a MultiplyCoefficient quantity policy, or 1 for any other
        /// policy.
        /// </summary>
        public void UpdateSuggestedValues<T>(T leg) where T : ISuggestedCompoundLeg
        {
            leg.Multiplier = _suggestedQtyDependencyPolicy.GetMultiplier();
        }

        #endregion
    }
}
