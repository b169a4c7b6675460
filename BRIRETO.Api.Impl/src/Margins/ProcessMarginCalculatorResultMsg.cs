/*
 * Converts a margin calculator result message into a MarginCalculationResult and raises the
 * completion event immediately, with no defer step. The request ID is carried through unchanged.
 */
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Margin.Calculation;
using BRIRETO.Api.Msgs.Order.Received.Risk;

namespace BRIRETO.Api.Impl.Margins
{
  internal class ProcessMarginCalculatorResultMsg : IProcessMarginCalculatorResultMsg
  {
    private readonly IRaiseMarginCalculationCompletedEvent _raiseMarginCalculationCompletedEvent;

    public ProcessMarginCalculatorResultMsg(IRaiseMarginCalculationCompletedEvent raiseMarginCalculationCompletedEvent)
    {
      _raiseMarginCalculationCompletedEvent = raiseMarginCalculationCompletedEvent;
    }

    public void Process(MarginCalculatorResultMsg result)
    {
      // The fields are passed positionally, so their order must match the MarginCalculationResult
      // constructor's parameters.
      _raiseMarginCalculationCompletedEvent.Raise(new MarginCalculationResult(
        result.RequestID,
        result.Initial,
        result.Maintenance,
        result.NetOptionValue,
        result.PreTradeCashReq,
        result.RiskValue));
    }
  }
}
