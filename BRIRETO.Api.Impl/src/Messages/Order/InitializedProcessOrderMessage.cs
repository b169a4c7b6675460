/*
 * Routes each incoming order-response message to the handler for its concrete runtime type. The
 * public Process opens a DeferredActions scope for that one message and passes its Defer method
 * into the private switch. Handlers that accept it can hand work to that scope, and the rest act
 * at once. The DeferredActions error callback and the Try.Execute failure callback both pass the
 * exception to the GF API error handler together with the original message. Results that some
 * handlers return are either logged or turned into error calls. A message type the switch does not
 * know throws, and that exception is reported through the same failure path.
 */
using System;
using BRIRETO.Api.Impl.Allocation;
using BRIRETO.Api.Impl.Balances;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Continuous;
using BRIRETO.Api.Impl.Contracts.Load;
using BRIRETO.Api.Impl.Contracts.Lookup;
using BRIRETO.Api.Impl.Currencies;
using BRIRETO.Api.Impl.InterestRates;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Margins;
using BRIRETO.Api.Impl.Messaging.Chat;
using BRIRETO.Api.Impl.Messaging.Notifications;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.Orders.Versions;
using BRIRETO.Api.Impl.PostAllocation;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Impl.Risk;
using BRIRETO.Api.Impl.Strategies.Processing;
using BRIRETO.Api.Impl.Traders;
using BRIRETO.Api.Impl.Users;
using BRIRETO.Api.Impl.Users.Sessions;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Msgs.Order.Received.Margins;
using BRIRETO.Api.Msgs.Order.Received.Messages;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Order.Received.Risk;
using BRIRETO.Api.Msgs.Order.Received.Strategies;
using BRIRETO.Api.Msgs.Order.Received.Users;
using LanguageExt;
using ReceivedContracts = BRIRETO.Api.Msgs.Order.Received.Contracts;

namespace BRIRETO.Api.Impl.Messages.Order
{
    /// <inheritdoc />
    /// <remarks>This loads up every possible processor needed to process an incoming msg.</remarks>
    internal class InitializedProcessOrderMessage : IProcessOrderMessage
    {
        /// <summary>
        /// Each field holds one injected dependency, and none is reassigned after construction. The
        /// private Process calls exactly one of them per message. Most fields serve a single
        /// message type. _processContinuousContractRuleUpdate serves two, and _apiLog and
        /// _handleGFApiError serve several cases each.
        /// </summary>
        private readonly IAddOrderState _addOrderState;
        private readonly IProcessStrategyLink _processStrategyLink;
        private readonly IProcessStrategyResponse _processStrategyResponse;
        private readonly IProcessOrderConfirmation _processOrderConfirmation;
        private readonly IProcessCurrencyRateMsg _processCurrencyRateMsg;
        private readonly IProcessTraderMsgs _processTraderMsgs;
        private readonly IProcessChatMessage _processChatMessage;
        private readonly IProcessUsers _processUsers;
        private readonly IProcessNotificationMessage _processNotificationMessage;
        private readonly IProcessPostAllocation _processPostAllocation;
        private readonly IProcessUpdateBalance _processUpdateBalance;
        private readonly IProcessUpdateStatementBalance _processUpdateStatementBalance;
        private readonly IProcessPosition _processPosition;
        private readonly IProcessRisks _processRisks;
        private readonly IProcessPortfolioMargin _processPortfolioMargin;
        private readonly IProcessMargin _processMargin;
        private readonly IProcessContractMargin _processContractMargin;
        private readonly IProcessOrderCreated _processOrderCreated;
        private readonly IProcessOrderVersion _processOrderVersion;
        private readonly IProcessConfirmCommand _processConfirmCommand;
        /// <summary>
        /// This handler receives exceptions raised while dispatching or while running deferred
        /// work, always paired with the message. It also receives, one by one, the failures
        /// returned from user processing.
        /// </summary>
        private readonly IHandleGFApiError _handleGFApiError;
        private readonly IProcessMarginCalculatorResultMsg _processMarginCalculatorResultMsg;
        /// <summary>
        /// _apiLog is not a message handler. It only logs the optional results of chat and
        /// notification processing.
        /// </summary>
        private readonly IApiLog _apiLog;
        private readonly IProcessAllocationBlock _processAllocationBlock;
        private readonly IProcessContractResponse _processContractResponse;
        /// <summary>
        /// This processor is called for both UpdateContinuousContractRuleResponse and
        /// UpdateServerContinuousContractRulesMsg, through two Process overloads.
        /// </summary>
        private readonly IProcessContinuousContractRuleUpdate _processContinuousContractRuleUpdate;
        private readonly IProcessInterestRates _processInterestRates;
        private readonly IProcessCommandUpdate _processCommandUpdate;
        private readonly IProcessOrderFill _processOrderFill;
        private readonly IProcessOrderExtendedData _processOrderExtendedData;
        private readonly IProcessLoggedInUserClients _processLoggedInUserClients;
        private readonly IProcessErrorMsg _processErrorMsg;
        private readonly IProcessSymbolLookupResponse _processSymbolLookupResponse;
        private readonly IProcessProductCalendarInfoMsg _processProductCalendarInfoMsg;
        private readonly IProcessContractLoadResponse _processContractLoadResponse;
        private readonly IProcessUserStatusMsg _processUserStatusMsg;
        private readonly IProcessAllocationBlockDescsMsg _processAllocationBlockDescsMsg;
        private readonly IProcessDisconnectMsg _processDisconnectMsg;
        private readonly IProcessContractsChanged _processContractsChanged;

        /// <summary>
        /// The constructor only stores its arguments. The parameter order differs from the field
        /// declaration order. Adding a message type therefore means adding a parameter, a field, an
        /// assignment and a switch case, and any one left out breaks either compilation or
        /// dispatch. A dependency passed as null goes unnoticed until a message of its type
        /// arrives. The call on the null field then throws, and that exception is reported through
        /// the error handler.
        /// </summary>
        public InitializedProcessOrderMessage(
            IApiLog apiLog,
            IAddOrderState addOrderState,
            IProcessStrategyLink processStrategyLink,
            IProcessStrategyResponse processStrategyResponse,
            IProcessOrderConfirmation processOrderConfirmation,
            IProcessCurrencyRateMsg processCurrencyRateMsg,
            IProcessTraderMsgs processTraderMsgs,
            IProcessChatMessage processChatMessage,
            IProcessUsers processUsers,
            IProcessNotificationMessage processNotificationMessage,
            IProcessPostAllocation processPostAllocation,
            IProcessUpdateBalance processUpdateBalance,
            IProcessUpdateStatementBalance processUpdateStatementBalance,
            IProcessPosition processPosition,
            IProcessRisks processRisks,
            IProcessPortfolioMargin processPortfolioMargin,
            IProcessMargin processMargin,
            IProcessContractMargin processContractMargin,
            IProcessOrderCreated processOrderCreated,
            IProcessOrderVersion processOrderVersion,
            IProcessConfirmCommand processConfirmCommand,
            IHandleGFApiError handleGFApiError,
            IProcessAllocationBlock processAllocationBlock,
            IProcessContractResponse processContractResponse,
            IProcessContinuousContractRuleUpdate processContinuousContractRuleUpdate,
            IProcessInterestRates processInterestRates,
            IProcessCommandUpdate processCommandUpdate,
            IProcessOrderFill processOrderFill,
            IProcessOrderExtendedData processOrderExtendedData,
            IProcessLoggedInUserClients processLoggedInUserClients,
            IProcessErrorMsg processErrorMsg,
            IProcessSymbolLookupResponse processSymbolLookupResponse,
            IProcessProductCalendarInfoMsg processProductCalendarInfoMsg,
            IProcessContractLoadResponse processContractLoadResponse,
            IProcessMarginCalculatorResultMsg processMarginCalculatorResultMsg,
            IProcessUserStatusMsg processUserStatusMsg,
            IProcessAllocationBlockDescsMsg processAllocationBlockDescsMsg,
            IProcessDisconnectMsg processDisconnectMsg,
            IProcessContractsChanged processContractsChanged)
        {
            _apiLog = apiLog;
            _addOrderState = addOrderState;
            _processStrategyLink = processStrategyLink;
            _processStrategyResponse = processStrategyResponse;
            _processOrderConfirmation = processOrderConfirmation;
            _processCurrencyRateMsg = processCurrencyRateMsg;
            _processTraderMsgs = processTraderMsgs;
            _processChatMessage = processChatMessage;
            _processUsers = processUsers;
            _processNotificationMessage = processNotificationMessage;
            _processPostAllocation = processPostAllocation;
            _processUpdateBalance = processUpdateBalance;
            _processUpdateStatementBalance = processUpdateStatementBalance;
            _processPosition = processPosition;
            _processRisks = processRisks;
            _processPortfolioMargin = processPortfolioMargin;
            _processMargin = processMargin;
            _processContractMargin = processContractMargin;
            _processOrderCreated = processOrderCreated;
            _processOrderVersion = processOrderVersion;
            _processConfirmCommand = processConfirmCommand;
            _handleGFApiError = handleGFApiError;
            _processAllocationBlock = processAllocationBlock;
            _processContractResponse = processContractResponse;
            _processContinuousContractRuleUpdate = processContinuousContractRuleUpdate;
            _processInterestRates = processInterestRates;
            _processCommandUpdate = processCommandUpdate;
            _processOrderFill = processOrderFill;
            _processOrderExtendedData = processOrderExtendedData;
            _processLoggedInUserClients = processLoggedInUserClients;
            _processErrorMsg = processErrorMsg;
            _processSymbolLookupResponse = processSymbolLookupResponse;
            _processProductCalendarInfoMsg = processProductCalendarInfoMsg;
            _processContractLoadResponse = processContractLoadResponse;
            _processMarginCalculatorResultMsg = processMarginCalculatorResultMsg;
            _processUserStatusMsg = processUserStatusMsg;
            _processAllocationBlockDescsMsg = processAllocationBlockDescsMsg;
            _processDisconnectMsg = processDisconnectMsg;
            _processContractsChanged = processContractsChanged;
        }

        /// <summary>
        /// This is the single entry point, called once per message. Every failure is reported
        /// together with msg, so the error handler can tie it back to the message that caused it.
        /// As a result, an exception is never passed on to the caller by this method, apart from
        /// anything thrown by the error handler itself.
        /// </summary>
        public void Process(IOrderResponseMsg msg)
        {
            // The second lambda is Try.Execute's failure callback. It receives exceptions that
            // escape the block, including the NonExhaustivePatternException from the switch's
            // default case.
            Try.Execute(() =>
            {
                // A new DeferredActions instance is created for each message. Deferred work queued
                // while handling one message therefore stays in that message's own scope. The
                // scope's error callback reports failures against the same msg.
                using (var defer = new DeferredActions(e =>
                {
                    _handleGFApiError.Handle(msg, e);
                }))
                {
                    // defer.Defer is passed as an Action<Action>. Handlers receive a way to queue
                    // work, not the scope itself, so only the using block here controls the
                    // scope's lifetime.
                    Process(msg, defer.Defer);
                }
            }, exc => _handleGFApiError.Handle(msg, exc));
        }

        /// <summary>
        /// The switch tests cases in order against the runtime type, and the first match wins. C#
        /// rejects a case that an earlier case already covers, so a derived message type must come
        /// before its base type. A null message matches no type pattern and falls to default.
        /// There, calling GetType on null throws a NullReferenceException, which is reported
        /// through the failure callback.
        /// </summary>
        private void Process(IOrderResponseMsg orderResponseMsg, Action<Action> defer)
        {
            switch (orderResponseMsg)
            {
                case AllocationBlockMsg allocationBlockMsg:
                    _processAllocationBlock.Process(allocationBlockMsg);
                    break;
                case AllocationBlockDescsMsg allocationBlockDescsMsg:
                    _processAllocationBlockDescsMsg.Process(allocationBlockDescsMsg);
                    break;
                case CashBalanceMsg cashBalanceMsg:
                    // This case and the other cases that pass defer (statement balance, contract
                    // margins, currency rates, margins, fills, portfolio margin, positions and
                    // risk) can hand follow-up work to the per-message scope. Every other case
                    // gives its handler no access to that scope.
                    _processUpdateBalance.Process(cashBalanceMsg, defer);
                    break;
                case StatementBalanceMsg statementBalance:
                    _processUpdateStatementBalance.Process(statementBalance, defer);
                    break;
                case ChatMsg chatMsg:
                    // The chat handler returns an optional value. IfSome passes it to LogCore only
                    // when a value is present, so an empty result is silently ignored.
                    _processChatMessage.Process(chatMsg).IfSome(_apiLog.LogCore);
                    break;
                case ContractLoadResponseMsg contractLoadResponseMsg:
                    _processContractLoadResponse.Process(contractLoadResponseMsg);
                    break;
                case ContractMarginsChangedMsg contractMarginsChanged:
                    _processContractMargin.Process(contractMarginsChanged, defer);
                    break;
                case ContractResponseMsg contractResponse:
                    _processContractResponse.Process(contractResponse);
                    break;
                case CurrencyRatesMsg currencyRatesMsg:
                    // The rates are passed through NotNull before iteration. Each rate is then
                    // processed on its own, with the same defer. For example, a message with three
                    // rates makes three handler calls, all sharing one deferred scope.
                    currencyRatesMsg.CurrencyRates.NotNull().ForEach(rateMsg =>
                    {
                        _processCurrencyRateMsg.ProcegarvaNorRate(rateMsg, defer);
                    });
                    break;
                case DisconnectMsg disconnectMsg:
                    _processDisconnectMsg.ProcessOrder(disconnectMsg);
                    break;
                case ErrorMsg errorMsg:
                    _processErrorMsg.Process(errorMsg);
                    break;
                case InterestRatesChangedMsg interestRatesChangedMsg:
                    _processInterestRates.Process(interestRatesChangedMsg);
                    break;
                case MarginCalculatorResultMsg marginCalculatorResult:
                    _processMarginCalculatorResultMsg.Process(marginCalculatorResult);
                    break;
                case MarginsChangedMsg marginsChangedMsg:
                    _processMargin.Process(marginsChangedMsg, defer);
                    break;
                case NotificationStatusMsg notificationMsg:
                    // This follows the same pattern as the chat case: the handler's optional
                    // result is logged only when a value is present.
                    _processNotificationMessage.Process(notificationMsg).IfSome(_apiLog.LogCore);
                    break;
                case NewOrderVersionMsg orderVersionMsg:
                    _processOrderVersion.Process(orderVersionMsg);
                    break;
                case OrderCommandConfirmedMsg confirmCommand:
                    _processConfirmCommand.Process(confirmCommand);
                    break;
                case OrderCommandMsg orderCommandMsg:
                    _processCommandUpdate.UpdateCommand(orderCommandMsg);
                    break;
                case OrderConfirmedMsg orderConfirmedMsg:
                    _processOrderConfirmation.Process(orderConfirmedMsg);
                    break;
                case OrderCreatedMsg orderCreatedMsg:
                    _processOrderCreated.Process(orderCreatedMsg);
                    break;
                case OrderExtendedDataMsg orderExtendedDataMsg:
                    _processOrderExtendedData.Process(orderExtendedDataMsg);
                    break;
                case OrderFillMsg orderFillMsg:
                    _processOrderFill.Process(orderFillMsg, defer);
                    break;
                case OrderStateMsg orderStateJsonMsg:
                    // Order state messages are stored through _addOrderState.Add instead of being
                    // passed to a processor.
                    _addOrderState.Add(orderStateJsonMsg);
                    break;
                case ProductCalendarInfoMsg productCalendarInfoMsg:
                    _processProductCalendarInfoMsg.Process(productCalendarInfoMsg);
                    break;
                case PortfolioMarginMsg portfolioMarginMsg:
                    _processPortfolioMargin.Process(portfolioMarginMsg, defer);
                    break;
                case PositionMsg positionMsg:
                    _processPosition.Store(positionMsg, defer);
                    break;
                case PostAllocationResponse postAllocationResponseMsg:
                    _processPostAllocation.Process(postAllocationResponseMsg);
                    break;
                case RiskRequestMsg risk:
                    _processRisks.Process(risk, defer);
                    break;
                case StrategyLinkMsg strategyLinkMsg:
                    _processStrategyLink.Process(strategyLinkMsg);
                    break;
                case StrategyResponseMsg strategyResponseMsg:
                    _processStrategyResponse.Process(strategyResponseMsg);
                    break;
                case SymbolLookupResponseMsg symbolLookupResponseMsg:
                    _processSymbolLookupResponse.Process(symbolLookupResponseMsg);
                    break;
                case LoggedInUserSessionsMsg serverUserClientSessionInfo:
                    _processLoggedInUserClients.Process(serverUserClientSessionInfo);
                    break;
                case TraderUpdateMsg traderUpdateMsg:
                    _processTraderMsgs.ProcessUpdate(traderUpdateMsg);
                    break;
                case UpdateContinuousContractRuleResponse updateContinuousContractRuleResponse:
                    _processContinuousContractRuleUpdate.Process(updateContinuousContractRuleResponse);
                    break;
                case UsersMsg fullInfoOnUsersMsg:
                    // FailToSeq converts the handler's result into a sequence of its failures.
                    // Each failure is passed to the one-argument Handle, without the message. A
                    // result with no failures produces no calls.
                    _processUsers.Process(fullInfoOnUsersMsg)
                        .FailToSeq()
                        .ForEach(_handleGFApiError.Handle);
                    break;
                case UserStatusMsg userStatusMsg:
                    _processUserStatusMsg.Process(userStatusMsg);
                    break;
                // The alias ReceivedContracts qualifies this type and ContractsChangedMsg by their
                // namespace.
                case ReceivedContracts.UpdateServerContinuousContractRulesMsg updateServerContractRuleJsonMsg:
                    _processContinuousContractRuleUpdate.Process(updateServerContractRuleJsonMsg);
                    break;
                case ReceivedContracts.ContractsChangedMsg contractsChangedMsg:
                    _processContractsChanged.Process(contractsChangedMsg);
                    break;
                default:
                    // Any message type not listed above reaches this line, including a newly added
                    // message class. The exception carries the runtime type and is caught by the
                    // failure callback in the public Process. Unhandled types therefore show up as
                    // reported errors, not as silent drops.
                    throw new NonExhaustivePatternException(orderResponseMsg.GetType());
            }
        }
    }
}
