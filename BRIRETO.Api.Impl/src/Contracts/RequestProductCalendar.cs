/*
 * Sends a product calendar request for a futures base contract, given either its ID or the
 * contract itself. The ID overload resolves the contract through the base contract store, then
 * hands it to the contract overload. That overload validates the kind, logs the request, and sends
 * a `ProductCalendarInfoRequest` carrying the raw ID value.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Order.Sent.Contracts;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts;
using System;

namespace BRIRETO.Api.Impl.Contracts
{
  internal class RequestProductCalendar : IRequestProductCalendar
  {
    private readonly ISendMsg _sendMsg;
    private readonly IBaseContracts _baseContracts;
    private readonly IApiLog _apiLog;

    public RequestProductCalendar(ISendMsg sendMsg, IBaseContracts baseContracts, IApiLog apiLog)
    {
      _sendMsg = sendMsg;
      _baseContracts = baseContracts;
      _apiLog = apiLog;
    }

    public void Request (BaseContractID baseContractID)
    {
      // An unknown ID throws `InvalidOperationException` before anything is logged or sent.
      _baseContracts.Get (baseContractID).Match (
          Some: new Action<BaseContract>(Request),
          None: () => { throw new InvalidOperationException ($"Base Contract not found: {baseContractID}"); }
      );
    }

    /// <summary>
    /// Non-futures are rejected with `ArgumentException` before the log entry or the message, so a
    /// failed call leaves no trace of a request.
    /// </summary>
    public void Request(BaseContract baseContract)
    {
      // Guard clause: not a futures contract
      if (!baseContract.ContractKind.IsFuture())
        throw new ArgumentException ($"Unsupported contract kind: {baseContract.ContractKind}. Only futures are supported.");

      _apiLog.LogApp ($"Request product calendar for Base Contract: {baseContract.ID}");

      // Only the raw ID value goes into the request; the call returns without waiting for the send
      // to finish.
      _sendMsg.SendAsync (new ProductCalendarInfoRequest
      {
        BaseContractID = baseContract.ID.Value,
      });
    }
  }
}
