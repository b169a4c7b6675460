/*
 * Starts margin calculations, each call returning an int. Results are raised through
 * MarginCalculationCompleted. The same interface also checks a request and returns a string,
 * raises PortfolioMarginChanged, and sets the HypoPL flag through SetUseHypoPL.
 */
using BRIRETO.Api.Margin.Calculation;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Margin
{
    public interface IMarginApi
    {
        event GFApiEventHandler<PortfolioMarginChangedEventArgs> PortfolioMarginChanged;
        event GFApiEventHandler<MarginCalculationCompletedEventArgs> MarginCalculationCompleted;

        int RequestMarginCalculation(MarginCalculationRequest request);

        string ValidateMarginCalculationRequest(MarginCalculationRequest request);

        void SetUseHypoPL(bool useHypoPL);
    }
}
