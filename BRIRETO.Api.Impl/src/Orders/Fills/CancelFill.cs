/*
 * Turns a cancel request for a fill ID into a CancelFillMsg. The fill is found across orders
 * through IGetFill, and a missing ID throws KeyNotFoundException. The private overload then logs
 * the request and sends the fill's own data.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Orders.Fills;


namespace BRIRETO.Api.Impl.Orders.Fills
{
    internal class CancelFill : ICancelFill
    {
        private readonly ISendMsg _sendMsg;
        private readonly IGetFill _getFill;
        private readonly IApiLog _log;

        public CancelFill(ISendMsg sendMsg, IGetFill getFill, IApiLog log)
        {
            _sendMsg = sendMsg;
            _getFill = getFill;
            _log = log;
        }

        public void Cancel(FillID fillID)
        {
            _getFill.Get(fillID).Match(
                Cancel,
                () => throw new KeyNotFoundException($"No Fill with ID {fillID}"));
        }

        private void Cancel(Fill fill)
        {
            if (fill == null)
                throw new ArgumentNullException(nameof(fill));

            _log.LogApp($"Broker: Cancel fill request: {fill}");

            // Timestamp is sent as stored, with no UTC conversion. A fill with no Contract of its
            // own reports the order's contract ID instead.
            _sendMsg.Send(new CancelFillMsg
            {
                ID = fill.ID.Value,
                OrderID = fill.Order.ID.Value,
                Quantity = fill.Quantity,
                Price = fill.Price,
                Timestamp = fill.Timestamp,
                FillType = fill.Type,
                ContractID = fill.Contract?.ID.Value ?? fill.Order.Contract.ID.Value
            });
        }
    }
}
