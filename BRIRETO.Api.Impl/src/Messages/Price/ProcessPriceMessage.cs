/*
 * Routes each price-connection response to the processor for its concrete message type. Process is
 * the entry point: it runs the type switch in ProcessUnsafe through Try.Execute and gives any
 * reported exception, along with the message, to the error handler. The processors are injected
 * once and kept in read-only fields, so the router holds no state between messages. Histogram and
 * tick results are also written to the core log. A type with no case raises
 * NonExhaustivePatternException, which Process reports like any processor failure.
 */
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Impl.Contracts.Continuous;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Contracts.Volatilities;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Connection.Price;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Subscriptions.Bars;
using BRIRETO.Api.Impl.Subscriptions.Doms;
using BRIRETO.Api.Impl.Subscriptions.Greeks;
using BRIRETO.Api.Impl.Subscriptions.Histograms;
using BRIRETO.Api.Impl.Subscriptions.Ticks;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Msgs.Price.Received;
using BRIRETO.Api.Msgs.Price.Received.Connection;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Messages.Price
{
    /// <summary>
    /// Holds one processor per supported message type. A new price message type needs a field, a
    /// constructor parameter and a switch case, or it reaches the default branch.
    /// </summary>
    internal class ProcessPriceMessage : IProcessPriceMessage
    {
        private readonly IProcessTicks _processTicks;
        private readonly IProcessHistogramMsg _processHistogramMsg;
        private readonly IProcessQuote _processQuote;
        private readonly IHandleGFApiError _handleGFApiError;
        private readonly IApiLog _apiLog;
        private readonly IProcessContinuousContractOffset _processContinuousContractOffset;
        private readonly IProcessBars _processBars;
        private readonly IProcessDom _processDom;
        private readonly IProcessImpliedVolatilityMsg _processImpliedVolatility;
        private readonly IProcessErrorMsg _processErrorMsg;
        private readonly IProcessPriceLoginResponse _processPriceLoginResponse;
        private readonly IProcessContractVolatilityMsg _processContractVolatilityMsg;
        private readonly IProcessDisconnectMsg _processDisconnectMsg;

        /// <summary>
        /// Stores each dependency as given, with no null checks, so a missing processor only shows
        /// up when a message of its type arrives.
        /// </summary>
        public ProcessPriceMessage(
            IApiLog apiLog,
            IProcessTicks processTicks, 
            IProcessHistogramMsg processHistogramMsg, 
            IProcessQuote processQuote, 
            IHandleGFApiError handleGFApiError,
            IProcessContinuousContractOffset processContinuousContractOffset, 
            IProcessBars processBars, 
            IProcessDom processDom, 
            IProcessImpliedVolatilityMsg processImpliedVolatility, 
            IProcessErrorMsg processErrorMsg, 
            IProcessPriceLoginResponse processPriceLoginResponse, 
            IProcessContractVolatilityMsg processContractVolatilityMsg, 
            IProcessDisconnectMsg processDisconnectMsg)
        {
            _apiLog = apiLog;
            _processTicks = processTicks;
            _processHistogramMsg = processHistogramMsg;
            _processQuote = processQuote;
            _handleGFApiError = handleGFApiError;
            _processContinuousContractOffset = processContinuousContractOffset;
            _processBars = processBars;
            _processDom = processDom;
            _processImpliedVolatility = processImpliedVolatility;
            _processErrorMsg = processErrorMsg;
            _processPriceLoginResponse = processPriceLoginResponse;
            _processContractVolatilityMsg = processContractVolatilityMsg;
            _processDisconnectMsg = processDisconnectMsg;
        }

        /// <summary>
        /// Both the message and the exception go to _handleGFApiError, so the error handler can
        /// tell which response failed.
        /// </summary>
        public void Process(IPriceResponseMsg msg) => Try.Execute(() => { ProcessUnsafe(msg); }, 
            exc => { _handleGFApiError.Handle(msg, exc); });

        /// <summary>
        /// Has no catch of its own, so exceptions reach anyone who calls it directly, while Process
        /// sends them to the error handler.
        /// </summary>
        public void ProcessUnsafe(IPriceResponseMsg priceResponseMsg)
        {
            // Type patterns are tried top to bottom. If one listed type derived from another, its
            // messages would go to whichever case comes first.
            switch (priceResponseMsg)
            {
                case BarsMsg barsMsg:
                    _processBars.Process(barsMsg);
                    break;
                case ContinuousContractOffsetMsg continuousContractOffsetMsg:
                    _processContinuousContractOffset.Process(continuousContractOffsetMsg);
                    break;
                case DisconnectMsg disconnectMsg:
                    // Uses the disconnect processor's ProcessPrice entry, not a Process method
                    // like the other cases.
                    _processDisconnectMsg.ProcessPrice(disconnectMsg);
                    break;
                case DomMsg domMsg:
                    _processDom.Process(domMsg);
                    break;
                case ErrorMsg errorMsg:
                    _processErrorMsg.Process(errorMsg);
                    break;
                case HistogramMsg histogramMsg:
                    // The histogram processor returns a sequence, and each item is passed to
                    // _apiLog.LogCore. No other case here logs a result.
                    _processHistogramMsg.Process(histogramMsg)
                        .ForEachU(_apiLog.LogCore);
                    break;
                case PriceLoginResponseMsg priceLoginResponseMsg:
                    _processPriceLoginResponse.Process(priceLoginResponseMsg);
                    break;
                case QuoteMsg quoteMsg:
                    _processQuote.Process(quoteMsg);
                    break;
                case TicksMsg ticksMsg:
                    // Every item the tick processor returns is written through LogCore, as for
                    // histograms.
                    _processTicks.Process(ticksMsg)
                        .ForEachU(_apiLog.LogCore);
                    break;
                case ImpliedVolatilityMsg impliedVolatilityMsg:
                    _processImpliedVolatility.Process(impliedVolatilityMsg);
                    break;
                case VolatilityResponseMsg volatilityResponseMsg:
                    _processContractVolatilityMsg.Process(volatilityResponseMsg);
                    break;
                // A null message also falls through to here, because type patterns never match
                // null. GetType on it then throws NullReferenceException instead of this
                // exception.
                default:
                    throw new NonExhaustivePatternException(priceResponseMsg.GetType());
            }
        }
    }
}
