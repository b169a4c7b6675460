/*
 * Turns a public margin-calculation request into a MarginCalculatorMsg and sends it, returning the
 * request ID that the caller later matches against the completed event. The request is validated
 * first, then the ID is drawn. The message is built with orders netted by contract and positions
 * deduplicated by contract. If nothing remains to calculate, no message is sent, and a result of
 * zeros is raised through the API invoker instead.
 */
using System;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Margin.Calculation;
using BRIRETO.Api.Msgs.Margins;
using BRIRETO.Api.Msgs.Order.Sent.Risk;
using BRIRETO.Api.Msgs.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Threading;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Margins
{
    class RequestMarginCalculation : IRequestMarginCalculation
    {
        readonly ISendMsg _sendMsg;
        readonly IRaiseMarginCalculationCompletedEvent _raiseMarginCalculationCompletedEvent;
        private readonly IValidateMarginCalculatorRequest _validateMarginCalculatorRequest;
        private readonly IGetNextMarginCalculatorRequestID _getNextMarginCalculatorRequestID;
        private readonly IApiInvoke _apiInvoke;
        
        public RequestMarginCalculation(
            ISendMsg sendMsg, 
            IRaiseMarginCalculationCompletedEvent raiseMarginCalculationCompletedEvent, 
            IValidateMarginCalculatorRequest validateMarginCalculatorRequest, 
            IGetNextMarginCalculatorRequestID getNextMarginCalculatorRequestID,
            IApiInvoke apiInvoke)
        {
            _sendMsg = sendMsg;
            _raiseMarginCalculationCompletedEvent = raiseMarginCalculationCompletedEvent;
            _validateMarginCalculatorRequest = validateMarginCalculatorRequest;
            _getNextMarginCalculatorRequestID = getNextMarginCalculatorRequestID;
            _apiInvoke = apiInvoke;
        }
        
        public int Request(MarginCalculationRequest request)
        {
            var validationError = _validateMarginCalculatorRequest.Validate(request);
            if (validationError.IsSome)
            {
                // Invalid requests fail before an ID is drawn, so they use up no request ID.
                throw new ArgumentException(validationError.IfNone(string.Empty), nameof(request));
            }

            var requestId = _getNextMarginCalculatorRequestID.GetNext();
            var message = ToMessage(request, requestId);
            
            // Significance is judged on the built message, after zero-quantity orders and
            // positions have been filtered out, so a request holding only zeros counts as empty.
            if (IsSignificant(message))
            {
                Request(message);
            }
            else
            {
                RaiseEmptyResponse(requestId);
            }

            return requestId;
        }

        private static bool IsSignificant(MarginCalculatorMsg message)
        {
            return message.Positions.Any() || message.Orders.Any();
        }

        #region Empty Request Handling

        void RaiseEmptyResponse(int requestID)
        {
            // The zero result is handed to _apiInvoke.BeginInvoke rather than raised inline. It
            // carries the same requestID that Request returns, so the caller can match it.
            _apiInvoke.BeginInvoke(() =>
            {
                var result = new MarginCalculationResult(requestID, 0d, 0d, 0d, 0d, 0d);
                _raiseMarginCalculationCompletedEvent.Raise(result);
            });
        }

        #endregion

        internal void Request(MarginCalculatorMsg request)
        {
            _sendMsg.Send(request);
        }
        
        /// <summary>
        /// Orders are grouped by ContractID and summed into buy and sell totals using absolute
        /// quantities. For example, buy 5, sell 3 and buy 2 on one contract become BuyQty 7 and
        /// SellQty 3. Groups whose totals are both zero are dropped. Positions with MinHypoNet and
        /// MaxHypoNet both zero are dropped. For a contract listed more than once, only the last
        /// entry is kept, so (-2, 4) followed by (0, 10) yields MinValue 0 and MaxValue 10.
        /// </summary>
        MarginCalculatorMsg ToMessage(MarginCalculationRequest request, int requestID)
        {
            return new MarginCalculatorMsg
            {
                AccountID       = request.AccountId.Value,
                RequestID       = requestID,
                Orders          = request.Orders.GroupBy(x => x.ContractID)
                                              .Select(group => new HypoOrderMsg()
                                               {
                                                   ContractID = group.Key.Value,
                                                   BuyQty  = group.Sum(x => x.Side.IsBuySide() ? Math.Abs(x.Qty) : 0),
                                                   SellQty = group.Sum(x => x.Side.IsBuySide() ? 0 : Math.Abs(x.Qty))
                                               })
                                              .Where(order => order.BuyQty > 0 || order.SellQty > 0)
                                              .ToList(),
                Positions       = request.Positions.Where(pos => pos.MinHypoNet != 0 || pos.MaxHypoNet != 0).GroupBy(pos => pos.ContractID)
                                                   .ToDictionary(group => group.Key, group => new HypoPositionMsg
                                                   {
                                                       ContractID = group.Last().ContractID.Value,
                                                       MinValue = group.Last().MinHypoNet,
                                                       MaxValue = group.Last().MaxHypoNet
                                                   }).Values.ToList()
            };
        }
    }
}
