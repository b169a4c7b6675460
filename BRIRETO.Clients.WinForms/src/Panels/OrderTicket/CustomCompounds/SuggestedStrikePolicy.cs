/*
 * Turns a strike dependency policy into a suggested strike range for one leg, computed from the
 * strike and tick size of the reference leg's contract.
 */
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Domain.Strategies;
using BRIRETO.Domain.Strategies.Values;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
    internal class SuggestedStrikePolicy : SourcePolicyHolder<IStrikeDependencyPolicy>, ISuggestedValuesProvider
    {
        public SuggestedStrikePolicy(IStrikeDependencyPolicy policy) : base(policy)
        {
        }

        #region SuggestedValuesProvider Members

        public void UpdateSuggestedValues<T>(T[] legs, int index, int referenceIndex) where T : ISuggestedCompoundLeg
        {
            legs[index].SetSuggestedStrike(GetStrikeRange(legs[referenceIndex].Contract));
        }

        #endregion

        private StrikeRange GetStrikeRange(IContract contract)
        {
            // A missing contract, or one whose strike equals 0 by GFTools.EqualDouble, gives the
            // unbounded range, as does any policy type not listed. With strike 100 and tick size
            // 0.5: Equal gives 100 to 100, HigherThan 100.5 to double.MaxValue, LowerThan
            // double.MinValue to 99.5, LowerOrEqualThan double.MinValue to 100.
            if (contract != null && !GFTools.EqualDouble(contract.Strike, 0))
            {
                switch (Policy)
                {
                    case StrikeDependencyPolicy.Equal _:
                        return new StrikeRange(contract.Strike, contract.Strike);
                    case StrikeDependencyPolicy.HigherThan _:
                        return new StrikeRange(contract.Strike + contract.TickSize, double.MaxValue);
                    case StrikeDependencyPolicy.LowerThan _:
                        return new StrikeRange(double.MinValue, contract.Strike - contract.TickSize);
                    case StrikeDependencyPolicy.LowerOrEqualThan _:
                        return new StrikeRange(double.MinValue, contract.Strike);
                }
            }
            return new StrikeRange(double.MinValue, double.MaxValue);
        }
    }
}
