/*
 * Wraps a contract dependency policy and turns it into strike suggestions. Only its strike
 * dependency policy is used, through a SuggestedStrikePolicy built once in the constructor, which
 * sets the strike range of legs[index] from the contract of legs[referenceIndex].
 */
using BRIRETO.Domain.Strategies;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
    internal class SuggestedContractDependencyPolicy : SourcePolicyHolder<IContractDependencyPolicy>, ISuggestedValuesProvider
    {
        private readonly SuggestedStrikePolicy _suggestedStrikePolicy;

        public SuggestedContractDependencyPolicy(IContractDependencyPolicy policy) : base(policy) =>
            _suggestedStrikePolicy = new SuggestedStrikePolicy(Policy.GetStrikeDependencyPolicy());

        #region SuggestedValuesProvider Members

        public void UpdateSuggestedValues<T>(T[] legs, int index, int referenceIndex) where T : ISuggestedCompoundLeg =>
            _suggestedStrikePolicy.UpdateSuggestedValues(legs, index, referenceIndex);

        #endregion
    }
}
