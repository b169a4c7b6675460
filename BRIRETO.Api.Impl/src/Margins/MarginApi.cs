/*
 * Margin facade that forwards every call to injected services. Its events keep no handler list of
 * their own: add and remove go straight to the shared event objects. Setting the hypothetical-P&L
 * flag also writes an app log line. Calculation requests return whatever integer the request
 * service produces, and validation unwraps the validator's Option into a plain string.
 */
using BRIRETO.Api.Margin;
using BRIRETO.Api.Margin.Calculation;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Utils;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Margins
{
  internal class MarginApi : IMarginApi
  {
    public event GFApiEventHandler<PortfolioMarginChangedEventArgs> PortfolioMarginChanged
    {
      // Subscribing here changes the invocation list of the injected event object, so any other
      // holder of that object shares the same handlers.
      add { _portfolioMarginChangedEvent.PortfolioMarginChanged += value; }
      remove { _portfolioMarginChangedEvent.PortfolioMarginChanged -= value; }
    }

    public event GFApiEventHandler<MarginCalculationCompletedEventArgs> MarginCalculationCompleted
    {
      add { _marginCalculationCompletedEvent.MarginCalculationCompleted += value; }
      remove { _marginCalculationCompletedEvent.MarginCalculationCompleted -= value; }
    }

    private readonly IValidateMarginCalculatorRequest _validateMarginCalculatorRequest;
    private readonly IRequestMarginCalculation _requestMarginCalculation;
    private readonly IUseHypoPL _useHypoPl;
    private readonly IApiLog _log;
    private readonly IPortfolioMarginChangedEvent _portfolioMarginChangedEvent;
    private readonly IMarginCalculationCompletedEvent _marginCalculationCompletedEvent;

    public MarginApi(
      IValidateMarginCalculatorRequest validateMarginCalculatorRequest,
      IRequestMarginCalculation requestMarginCalculation,
      IUseHypoPL useHypoPl,
      IApiLog log,
      IPortfolioMarginChangedEvent portfolioMarginChangedEvent,
      IMarginCalculationCompletedEvent marginCalculationCompletedEvent)
    {
      _validateMarginCalculatorRequest = validateMarginCalculatorRequest;
      _requestMarginCalculation = requestMarginCalculation;
      _useHypoPl = useHypoPl;
      _log = log;
      _portfolioMarginChangedEvent = portfolioMarginChangedEvent;
      _marginCalculationCompletedEvent = marginCalculationCompletedEvent;
    }

    public void SetUseHypoPL(bool useHypoPL)
    {
      // The log line comes after Set, so it appears only when Set returned normally.
      _useHypoPl.Set(useHypoPL);
      _log.LogApp($"UseHypoPL is set to {useHypoPL}");
    }

    public int RequestMarginCalculation(MarginCalculationRequest request)
    {
      return _requestMarginCalculation.Request(request);
    }

    public string ValidateMarginCalculationRequest(MarginCalculationRequest request)
    {
      // ValueUnsafe returns the contained string, or null when the validator yields None, instead
      // of throwing.
      return _validateMarginCalculatorRequest.Validate(request).ValueUnsafe();
    }
  }
}
