/*
 * Turns a quantity dependency policy into a suggested quantity and a multiplier for a leg, based
 * on the absolute weight of a reference leg.
 */
using System;
using BRIRETO.Domain.Strategies;
using static BRIRETO.Domain.Strategies.QtyDependencyPolicy;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
    internal class SuggestedQtyDependencyPolicy : SourcePolicyHolder<IQtyDependencyPolicy>, ISuggestedValuesProvider
    {
        public SuggestedQtyDependencyPolicy(IQtyDependencyPolicy policy) : base(policy)
        {
        }

        #region SuggestedValuesProvider Members

        public void UpdateSuggestedValues<T>(T[] legs, int index, int referenceIndex) where T : ISuggestedCompoundLeg
        {
            // With an Ignore policy the leg's SuggestedQty is left as it was.
            if (Policy is Ignore)
            {
                return;
            }

            ISuggestedCompoundLeg refLeg = legs[referenceIndex];
            // The sign is dropped, so a reference weight of -2 counts as 2.
            int weight = Math.Abs(refLeg.Weight);

            legs[index].SuggestedQty = GetSuggestedQty(weight);
        }

        public int GetMultiplier() => (Policy as MultiplyCoefficient)?.Coefficient ?? 1;

        #endregion

        /// <summary>
        /// Example with reference weight 2: MultiplyCoefficient with coefficient 3 gives 6,
        /// MoreThan gives 3, and any other policy returns 2 unchanged.
        /// </summary>
        private int GetSuggestedQty(int referenceWeight)
        {
            switch (Policy)
            {
                case MultiplyCoefficient multiplyWeight:
                    return referenceWeight * multiplyWeight.Coefficient;
                case MoreThan _:
                    return referenceWeight + 1;
            }
            return referenceWeight;
        }
    }
}
