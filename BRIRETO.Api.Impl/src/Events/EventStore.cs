/*
 * Publishes client-facing notifications from one place. Each IRaise…Event interface is implemented
 * by a Raise method that wraps its arguments in an event-args object and fires the matching public
 * event. The paired I…Event interface exposes that same event for subscription. Every event uses
 * the stored client as its sender, so handlers that need the sender get null until SetState has
 * run. Handlers run synchronously on whatever thread calls Raise. The only other state is the
 * position revision store, which is used only when an average-position change asks for a revision
 * bump.
 */
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection.Sessions;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Contracts.Load;
using BRIRETO.Api.Contracts.Load.Request;
using BRIRETO.Api.Contracts.Lookup;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Impl.Contracts.Volatilities;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Internal.Monitoring.Signals;
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Logging;
using BRIRETO.Api.Margin;
using BRIRETO.Api.Margin.Calculation;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Subscriptions.Greeks;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Subscriptions.Ticks;
using BRIRETO.Api.Users;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.PostAlloc;
using BRIRETO.Api.Values.Strategies;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Internal.Monitoring;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Traders;

namespace BRIRETO.Api.Impl.Events
{
    /// <summary>
    /// Most Raise methods are explicit interface implementations, so callers can reach them only
    /// through the matching IRaise… interface. The four public Raise overloads can be called
    /// directly and are told apart by their parameter types: request ID plus contract list, trader
    /// plus message, a single volatility, or a flag plus a volatility list.
    /// </summary>
    internal class EventStore : IEventStore,         
        ISymbolLookupEvent,
        IRaiseSymbolLookupEvent, 
        IPostAllocationReceivedEvent,
        IRaisePostAllocationEvent, 
        IRiskLimitDataReceivedEvent,
        IRaiseRiskLimitDataReceivedEvent, 
        IContractRiskLimitChangedEvent,
        IRaiseContractRiskLimitChangedEvent, 
        IAccountRiskLimitChangedEvent,
        IRaiseAccountRiskLimitChangedEvent, 
        IFrozenRiskLimitChangedEvent,
        IRaiseFrozenRiskLimitChangedEvent, 
        IMonitoringRuleAddedEvent,
        IRaiseMonitoringRuleAddedEvent, 
        IMonitoringRuleRemovedEvent,
        IRaiseMonitoringRuleRemovedEvent, 
        IMonitoringRuleReplacedEvent,
        IRaiseMonitoringRuleReplacedEvent, 
        ISignalAddedEvent,
        IRaiseSignalAddedEvent, 
        ISignalChangedEvent,
        IRaiseSignalChangedEvent, 
        ICurrencyPriceChangedEvent,
        IRaiseCurrencyPriceChangedEvent, 
        IOrderFilledEvent,
        IRaiseOrderFilledEvent, 
        IDetailedPositionChangedEvent,
        IRaiseDetailedPositionChangedEvent,
        IAvgPositionChangedEvent,
        IRaiseAvgPositionChangedEvent,
        IAccountSummaryChangedEvent,
        IRaisePositionSummaryChangedEvent, 
        IBalanceChangedEvent,
        IRaiseBalanceChangedEvent, 
        IContractsChangedEvent,
        IRaiseContractsChangedEvent, 
        ILoggedInUserSessionsChangedEvent,
        IRaiseLoggedInUserSessionsChangedEvent, 
        IUserRelationsChangedEvent,
        IRaiseUserRelationsChangedEvent, 
        ITradersChangedEvent,
        IRaiseTradersChangedEvent, 
        IOrderStateChangedEvent,
        IRaiseOrderStateChangedEvent, 
        IPortfolioMarginChangedEvent,
        IRaisePortfolioMarginChangedEvent, 
        IMarginCalculationCompletedEvent,
        IRaiseMarginCalculationCompletedEvent, 
        IPriceChangedEvent,
        IRaisePriceChangedEvent, 
        IRaisePriceTickEvent, 
        IPriceTickEvent,
        IDomChangedEvent,
        IRaiseDomChangedEvent, 
        IGreeksChangedEvent,
        IRaiseGreeksChangedEvent, 
        IUserStatusChangedEvent,
        IRaiseUserStatusChangedEvent, 
        IChatMessageEvent,
        IRaiseChatMessageEvent, 
        INotificationMessageReceivedEvent,
        IRaiseNotificationMessageReceivedEvent, 
        INotificationMessageRemovedEvent,
        IRaiseNotificationMessageRemovedEvent, 
        ITicksReceivedEvent,
        IRaiseTicksReceivedEvent, 
        IBarsReceivedEvent,
        IRaiseBarsReceivedEvent, 
        IDayBarsReceivedEvent,
        IRaiseDayBarsReceivedEvent, 
        IHistogramReceivedEvent,
        IRaiseHistogramReceivedEvent, 
        IOrderConfirmedEvent,
        IRaiseOrderConfirmedEvent, 
        ICommandUpdatedEvent,
        IRaiseCommandUpdatedEvent,
        IProductCalendarUpdatedEvent,
        IRaiseProductCalendarUpdatedEvent,
        IContinuousContractRuleChangedEvent,
        IRaiseContinuousContractRuleChangedEvent, 
        IAllocationBlocksChangedEvent,
        IRaiseAllocationBlocksChangedEvent, 
        IStrategyChangedEvent,
        IRaiseStrategyChangedEvent,
        INewLogMessageEvent, 
        IRaiseNewLogMessageEvent, 
        IStrategyStartedEvent,
        IRaiseStrategyStartedEvent,
        IStrategyStoppedEvent,
        IRaiseStrategyStoppedEvent, 
        IStrategyConfirmedEvent, 
        IRaiseStrategyConfirmedEvent, 
        IApiErrorEvent,
        IRaiseApiErrorEvent,
        ITraderErrorEvent, 
        IRaiseTraderErrorEvent, 
        IContractLoadResponseEvent,
        IRaiseContractLoadResponseEvent,
        IContractVolatilityChangedEvent,
        IRaiseContractVolatilityChangedEvent,
        IContractVolatilitySubscriptionChangedEvent, 
        IRaiseContractVolatilitySubscriptionChangedEvent
    {
        // Set once in the constructor and never replaced. It is read only by the average-position
        // raise.
        private readonly BRIRETO.Api.Impl.Positions.PositionRevisionStore _positionRevisionStore;

        // Sender passed to every handler. It is null until SetState runs, and each later SetState
        // call replaces it, so events raised after that call carry the new client.
        private ITalriTia _client;

        // These are field-like events, so the language supplies thread-safe add and remove
        // accessors. Each Raise reads the delegate once through ?. so an unsubscribe on another
        // thread cannot turn the invoke into a null call.
        public event GFApiEventHandler<AccountRiskLimitChangedEventArgs> AccountRiskLimitChanged;
        public event GFApiEventHandler<AccountSummaryChangedEventArgs> AccountSummaryChanged;
        public event GFApiEventHandler<AllocationBlocksChangedEventArgs> AllocationBlocksChanged;
        public event GFApiEventHandler<ErrorEventArgs> Error;
        // Both position events use PositionChangedEventArgs, so a handler attached to both can
        // tell them apart only by which event it subscribed to.
        public event GFApiEventHandler<PositionChangedEventArgs> AvgPositionChanged;
        public event GFApiEventHandler<BalanceChangedEventArgs> BalanceChanged;
        public event GFApiEventHandler<BarsReceivedEventArgs> BarsReceived;
        public event GFApiEventHandler<ChatMessageEventArgs> ChatMessage;
        public event GFApiEventHandler<CommandUpdatedEventArgs> CommandUpdated;
        public event GFApiEventHandler<ContinuousContractRuleChangedEventArgs> ContinuousContractRuleChanged;
        public event GFApiEventHandler<ContractLoadResponseEventArgs> ContractLoadReceived;
        public event GFApiEventHandler<ContractRiskLimitChangedEventArgs> ContractRiskLimitChanged;
        public event GFApiEventHandler<ContractsChangedEventArgs> ContractsChanged;
        public event GFApiEventHandler<CurrencyPriceChangedEventArgs> CurrencyPriceChanged;
        public event GFApiEventHandler<DayBarsReceivedEventArgs> DayBarsReceived;
        public event GFApiEventHandler<PositionChangedEventArgs> DetailedPositionChanged;
        public event GFApiEventHandler<DomChangedEventArgs> DomChanged;
        public event GFApiEventHandler<GreeksChangedEventArgs> GreeksChanged;
        // Reuses AccountRiskLimitChangedEventArgs, so the arguments alone do not show whether the
        // account or the frozen limit changed.
        public event GFApiEventHandler<AccountRiskLimitChangedEventArgs> FrozenRiskLimitChanged;
        public event GFApiEventHandler<HistogramReceivedEventArgs> HistogramReceived;
        public event GFApiEventHandler<LoggedInUserSessionsChangedEventArgs> LoggedUserSessionsChanged;
        public event GFApiEventHandler<MarginCalculationCompletedEventArgs> MarginCalculationCompleted;
        public event GFApiEventHandler<NewLogMessageEventArgs> NewLogMessage;
        public event GFApiEventHandler<NotificationMessageEventArgs> NotificationMessageReceived;
        // Shares NotificationMessageEventArgs with NotificationMessageReceived; only the event
        // itself tells a removal from an arrival.
        public event GFApiEventHandler<NotificationMessageEventArgs> NotificationMessageRemoved;
        public event GFApiEventHandler<OrderConfirmedEventArgs> OrderConfirmed;
        public event GFApiEventHandler<OrderFilledEventArgs> OrderFilled;
        public event GFApiEventHandler<OrderStateChangedEventArgs> OrderStateChanged;
        public event GFApiEventHandler<PortfolioMarginChangedEventArgs> PortfolioMarginChanged;
        public event GFApiEventHandler<PostAllocationEventArgs> PostAllocationReceived;
        public event GFApiEventHandler<PriceChangedEventArgs> PriceChanged;
        // Carries the same PriceChangedEventArgs type as PriceChanged. The caller picks which one
        // fires by choosing IRaisePriceTickEvent or IRaisePriceChangedEvent.
        public event GFApiEventHandler<PriceChangedEventArgs> PriceTick;
        public event GFApiEventHandler<ProductCalendarUpdatedEventArgs> ProductCalendarUpdated;
        // UserRelationsChanged and TradersChanged both deliver a new ConfigChangedEventArgs built
        // with no arguments. Handlers therefore have to re-read whatever state they care about.
        public event GFApiEventHandler<ConfigChangedEventArgs> UserRelationsChanged;
        public event GFApiEventHandler<RiskLimitDataReceivedEventArgs> RiskLimitDetailsReceived;
        public event GFApiEventHandler<MonitoringRuleEventArgs> MonitoringRuleAdded;
        public event GFApiEventHandler<MonitoringRuleEventArgs> MonitoringRuleRemoved;
        public event GFApiEventHandler<MonitoringRuleEventArgs> MonitoringRuleReplaced;
        public event GFApiEventHandler<SignalEventArgs> SignalAdded;
        public event GFApiEventHandler<SignalEventArgs> SignalChanged;
        public event GFApiEventHandler<StrategyChangedEventArgs> StrategyChanged;
        public event GFApiEventHandler<StrategyConfirmedEventArgs> ServerStrategyConfirmed;
        public event GFApiEventHandler<StrategyStartedEventArgs> ServerStrategyStarted;
        public event GFApiEventHandler<StrategyStoppedEventArgs> ServerStrategyStopped;
        public event GFApiEventHandler<SymbolLookupEventArgs> SymbolLookupReceived;
        public event GFApiEventHandler<TicksReceivedEventArgs> TicksReceived;
        public event GFApiEventHandler<TraderErrorEventArgs> TraderError;
        public event GFApiEventHandler<ConfigChangedEventArgs> TradersChanged;
        public event GFApiEventHandler<UserStatusChangedEventArgs> UserStatusChanged;
        public event GFApiEventHandler<ContractVolatilityChangedEventArgs> ContractVolatilityChangedEvent;
        public event GFApiEventHandler<ContractVolatilitySubscriptionChangedEventArgs> VolatilitySubscriptionChangedEvent;

        // The client is not a constructor argument. It is supplied later through SetState, and
        // until then raised events carry a null sender.
        public EventStore(BRIRETO.Api.Impl.Positions.PositionRevisionStore positionRevisionStore)
        {
            _positionRevisionStore = positionRevisionStore;
        }

        // Plain field assignment with no locking. A raise running on another thread at the same
        // moment may still pass the previous client.
        public void SetState(ITalriTia client)
        {
            _client = client;
        }
        
        void IRaiseAccountRiskLimitChangedEvent.Raise(IAccount account)
        {
            // If there are no subscribers, the ?. operator skips the invoke and also skips
            // building the args object. Raising with no handlers therefore costs only a null
            // check. This pattern repeats in every Raise below.
            AccountRiskLimitChanged?.Invoke(_client, 
                new AccountRiskLimitChangedEventArgs(account));
        }

        void IRaiseAllocationBlocksChangedEvent.Raise(
            IReadOnlyList<AllocationBlockTemplate> allocationBlocks)
        {
            AllocationBlocksChanged?.Invoke(_client, 
                new AllocationBlocksChangedEventArgs(allocationBlocks));
        }

        // Delivers API-level GFException failures through the Error event. Trader-specific errors
        // go through the separate TraderError raise further down.
        void IRaiseApiErrorEvent.Raise(GFException exception)
        {
            Error?.Invoke(_client, new ErrorEventArgs(exception));
        }

        void IRaiseAvgPositionChangedEvent.Raise(BRIRETO.Api.Impl.Accounts.Account account, BRIRETO.Api.Impl.Positions.Position contractPosition, bool updateRevision)
        {
            // The revision is bumped before any handler runs. A handler that reads revisions
            // during the callback therefore already sees the increment. With updateRevision false,
            // handlers are notified and nothing is bumped.
            if (updateRevision)
            {
                _positionRevisionStore.IncrementAvgPositionRevision(contractPosition);
            }

            // Unlike the detailed-position raise, this one receives implementation-side account
            // and position objects and converts both with ToClient before publishing. The cast
            // makes the position's ToClient call resolve against the implementation IPosition
            // type.
            AvgPositionChanged?.Invoke(_client,
                new PositionChangedEventArgs(account.ToClient(), ((BRIRETO.Api.Impl.Positions.IPosition)contractPosition).ToClient()));
        }

        void IRaiseBalanceChangedEvent.Raise(IAccount account, ICurrency currency)
        {
            BalanceChanged?.Invoke(_client, 
                new BalanceChangedEventArgs(account, currency));
        }

        void IRaiseBarsReceivedEvent.Raise(IBarSubscription subscription, IReadOnlyList<Bar> bars)
        {
            // Regular bars and day bars take the same arguments but go to separate events,
            // BarsReceived and DayBarsReceived.
            BarsReceived?.Invoke(_client,
                new BarsReceivedEventArgs(subscription, bars));
        }

        void IRaiseChatMessageEvent.Raise(ChatMessage chatMessage)
        {
            ChatMessage?.Invoke(_client,
                new ChatMessageEventArgs(chatMessage));
        }

        void IRaiseCommandUpdatedEvent.Raise(IOrder order, ICommand command)
        {
            // Passes the order together with the specific command that changed, so handlers get
            // both objects in one notification.
            CommandUpdated?.Invoke(_client,
                new CommandUpdatedEventArgs(order, command));
        }

        void IRaiseContinuousContractRuleChangedEvent.Raise(IBaseContract baseContract,
            IContinuousContractRule rule)
        {
            ContinuousContractRuleChanged?.Invoke(_client, 
                new ContinuousContractRuleChangedEventArgs(baseContract, rule));
        }

        // Public rather than explicit. It is distinguished from the symbol-lookup raise only by
        // its ContractLoadRequestID parameter type.
        public void Raise(ContractLoadRequestID requestID, IReadOnlyList<IContract> contracts)
        {
            ContractLoadReceived?.Invoke(_client, 
                new ContractLoadResponseEventArgs(requestID, contracts));
        }

        void IRaiseContractRiskLimitChangedEvent.Raise(IContract contract)
        {
            ContractRiskLimitChanged?.Invoke(_client, 
                new ContractRiskLimitChangedEventArgs(contract));
        }

        void IRaiseContractsChangedEvent.Raise(IBaseContract baseContract)
        {
            // Only the base contract is passed, so handlers must look up its individual contracts
            // themselves.
            ContractsChanged?.Invoke(_client, 
                new ContractsChangedEventArgs(baseContract));
        }

        void IRaiseCurrencyPriceChangedEvent.Raise(
            ICurrency currency, IPrice price)
        {
            // Fires once per call for a single currency and price pair; nothing here batches
            // several currencies into one event.
            CurrencyPriceChanged?.Invoke(_client, 
                new CurrencyPriceChangedEventArgs( currency, price));
        }

        void IRaiseDayBarsReceivedEvent.Raise(
            IBarSubscription subscription,
            IReadOnlyList<Bar> bars)
        {
            DayBarsReceived?.Invoke(_client, 
                new DayBarsReceivedEventArgs(subscription, bars));
        }

        void IRaiseDetailedPositionChangedEvent.Raise(IAccount account,
            IPosition contractPosition)
        {
            // The arguments go out unchanged, with no ToClient conversion and no revision bump, in
            // contrast with the average-position raise.
            DetailedPositionChanged?.Invoke(_client,
                new PositionChangedEventArgs(account, contractPosition));
        }

        void IRaiseDomChangedEvent.Raise(IContract contract)
        {
            // The args carry only the contract. Handlers read the order book from that contract
            // rather than from the event.
            DomChanged?.Invoke(_client,
                new DomChangedEventArgs(contract));
        }

        void IRaiseGreeksChangedEvent.Raise(IContract contract)
        {
            // Like the DOM raise, only the contract is passed, and handlers read the greeks from
            // it.
            GreeksChanged?.Invoke(_client,
                new GreeksChangedEventArgs(contract));
        }

        void IRaiseFrozenRiskLimitChangedEvent.Raise(IAccount account)
        {
            FrozenRiskLimitChanged?.Invoke(_client, 
                new AccountRiskLimitChangedEventArgs(account));
        }

        void IRaiseHistogramReceivedEvent.Raise(
            IHistogramSubscription subscription,
            IHistogram histogram)
        {
            HistogramReceived?.Invoke(_client, 
                new HistogramReceivedEventArgs(subscription, histogram));
        }

        void IRaiseLoggedInUserSessionsChangedEvent.Raise(IReadOnlyList<LoggedInUserSession> loggedInUserSessions)
        {
            // The event field is named LoggedUserSessionsChanged, while the interfaces use
            // LoggedInUserSessions. Look for the shorter name when tracing subscribers.
            LoggedUserSessionsChanged?.Invoke(_client, 
                new LoggedInUserSessionsChangedEventArgs(loggedInUserSessions));
        }

        void IRaiseMarginCalculationCompletedEvent.Raise(MarginCalculationResult result)
        {
            // The whole calculation result is wrapped, so every handler receives the same result
            // instance.
            MarginCalculationCompleted?.Invoke(_client, 
                new MarginCalculationCompletedEventArgs(result));
        }

        void IRaiseNewLogMessageEvent.Raise(LogCategory category, string message)
        {
            // Each call carries one category and one message string. Nothing is filtered by
            // category here, so all filtering is left to handlers.
            NewLogMessage?.Invoke(_client, 
                new NewLogMessageEventArgs(category, message));
        }

        void IRaiseNotificationMessageReceivedEvent.Raise(NotificationMessage notificationMessage)
        {
            NotificationMessageReceived?.Invoke(_client, 
                new NotificationMessageEventArgs(notificationMessage));
        }

        void IRaiseNotificationMessageRemovedEvent.Raise(NotificationMessage notificationMessage)
        {
            NotificationMessageRemoved?.Invoke(_client, 
                new NotificationMessageEventArgs(notificationMessage));
        }

        void IRaiseOrderConfirmedEvent.Raise(IOrder order, OrderID oldOrderID)
        {
            // Publishes the order together with the earlier ID value supplied by the caller,
            // alongside the order's current state.
            OrderConfirmed?.Invoke(_client, 
                new OrderConfirmedEventArgs(order, oldOrderID));
        }

        void IRaiseOrderFilledEvent.Raise(IOrder order, BRIRETO.Api.Orders.Fills.IFill fill)
        {
            // The fill is passed with its order, so handlers do not need to search the order's
            // fills to find the one that triggered the event.
            OrderFilled?.Invoke(_client, 
                new OrderFilledEventArgs(order, fill));
        }

        void IRaiseOrderStateChangedEvent.Raise(IOrder order, OrderState oldOrderState)
        {
            // Handlers receive the previous state as a separate argument and read the new state
            // from the order itself.
            OrderStateChanged?.Invoke(_client,
                new OrderStateChangedEventArgs(order, oldOrderState));
        }

        void IRaisePortfolioMarginChangedEvent.Raise(IAccount account)
        {
            PortfolioMarginChanged?.Invoke(_client, 
                new PortfolioMarginChangedEventArgs(account));
        }

        void IRaisePositionSummaryChangedEvent.Raise(IAccount account, ICurrency currency)
        {
            // Implements the position-summary raise interface but fires the AccountSummaryChanged
            // event.
            AccountSummaryChanged?.Invoke(_client, 
                new AccountSummaryChangedEventArgs(account, currency));
        }

        void IRaisePostAllocationEvent.Raise(IOrder order, IContract contract,
            IPostAllocationBlock allocationBlock,
            PostAllocationValidationResult result)
        {
            // Forwards all four arguments as given, including the validation result, so handlers
            // see rejected as well as accepted allocations.
            PostAllocationReceived?.Invoke(_client, 
                new PostAllocationEventArgs(order, contract, allocationBlock, result));
        }

        void IRaisePriceChangedEvent.Raise(IContract contract, IPrice price)
        {
            PriceChanged?.Invoke(_client, 
                new PriceChangedEventArgs(contract, price));
        }

        void IRaisePriceTickEvent.Raise(IContract contract, IPrice price)
        {
            // Same arguments and args type as the PriceChanged raise above, but delivered to
            // PriceTick subscribers only.
            PriceTick?.Invoke(_client, 
                new PriceChangedEventArgs(contract, price));
        }

        void IRaiseProductCalendarUpdatedEvent.Raise(IBaseContract baseContract)
        {
            ProductCalendarUpdated?.Invoke(_client,
                new ProductCalendarUpdatedEventArgs(baseContract));
        }

        void IRaiseUserRelationsChangedEvent.Raise()
        {
            // A new, empty args object is built on every call. The same applies to TradersChanged.
            UserRelationsChanged?.Invoke(_client, 
                new ConfigChangedEventArgs());
        }

        void IRaiseRiskLimitDataReceivedEvent.Raise(IReadOnlyList<IRiskLimitData> riskLimitData)
        {
            // The event is named RiskLimitDetailsReceived even though the raise interface says
            // RiskLimitData.
            RiskLimitDetailsReceived?.Invoke(_client, 
                new RiskLimitDataReceivedEventArgs(riskLimitData));
        }

        void IRaiseMonitoringRuleAddedEvent.Raise(IMonitoringRule monitoringRule)
        {
            // The three monitoring-rule raises differ only in which event they fire. Each wraps a
            // single rule in MonitoringRuleEventArgs.
            MonitoringRuleAdded?.Invoke(_client,
                new MonitoringRuleEventArgs(monitoringRule));
        }

        void IRaiseMonitoringRuleRemovedEvent.Raise(IMonitoringRule monitoringRule)
        {
            MonitoringRuleRemoved?.Invoke(_client,
                new MonitoringRuleEventArgs(monitoringRule));
        }

        void IRaiseMonitoringRuleReplacedEvent.Raise(IMonitoringRule monitoringRule)
        {
            // A replacement passes only one rule, the one handed in by the caller, so handlers do
            // not receive the rule it replaced.
            MonitoringRuleReplaced?.Invoke(_client,
                new MonitoringRuleEventArgs(monitoringRule));
        }

        void IRaiseSignalAddedEvent.Raise(ISignal signal)
        {
            // Added and changed signals share SignalEventArgs; the event that fires is the only
            // thing telling them apart.
            SignalAdded?.Invoke(_client,
                new SignalEventArgs(signal));
        }

        void IRaiseSignalChangedEvent.Raise(ISignal signal)
        {
            SignalChanged?.Invoke(_client,
                new SignalEventArgs(signal));
        }

        void IRaiseStrategyChangedEvent.Raise(Strategy strategy)
        {
            StrategyChanged?.Invoke(_client,
                new StrategyChangedEventArgs(strategy));
        }

        void IRaiseStrategyConfirmedEvent.Raise(Strategy strategy, int localID)
        {
            // Passes the strategy together with the integer local ID supplied by the caller.
            ServerStrategyConfirmed?.Invoke(_client,
                new StrategyConfirmedEventArgs(strategy, localID));
        }

        void IRaiseStrategyStartedEvent.Raise(Strategy strategy)
        {
            ServerStrategyStarted?.Invoke(_client,
                new StrategyStartedEventArgs(strategy));
        }

        void IRaiseStrategyStoppedEvent.Raise(Strategy strategy, ServerStrategyStopReason reason)
        {
            // The stop reason travels with the strategy, so handlers do not need a separate query
            // to learn why it stopped.
            ServerStrategyStopped?.Invoke(_client,
                new StrategyStoppedEventArgs(strategy, reason));
        }

        void IRaiseSymbolLookupEvent.Raise(SymbolLookupRequestID requestID, IReadOnlyList<IContract> contracts)
        {
            // An explicit implementation whose shape mirrors the public contract-load raise; only
            // the request ID type differs.
            SymbolLookupReceived?.Invoke(_client, 
                new SymbolLookupEventArgs(requestID, contracts));
        }
        
        void IRaiseTicksReceivedEvent.Raise(ITickSubscription subscription, IReadOnlyList<Tick> ticks)
        {
            // Ticks are delivered as a read-only list per subscription, once per call.
            TicksReceived?.Invoke(_client, 
                new TicksReceivedEventArgs(subscription, ticks));
        }

        public void Raise(ITrader trader, string message)
        {
            // Public overload. Only its ITrader and string parameters distinguish it from the
            // other public Raise methods.
            TraderError?.Invoke(_client, 
                new TraderErrorEventArgs(trader, message));
        }

        void IRaiseTradersChangedEvent.Raise()
        {
            // Shares ConfigChangedEventArgs with UserRelationsChanged; no trader data is included.
            TradersChanged?.Invoke(_client, 
                new ConfigChangedEventArgs());
        }

        void IRaiseUserStatusChangedEvent.Raise(User status)
        {
            // The parameter is a User object despite its name and is passed straight into the
            // args.
            UserStatusChanged?.Invoke(_client, 
                new UserStatusChangedEventArgs(status));
        }

        public void Raise(ContractVolatility volatility)
        {
            // The event field name ends in Event, unlike the other events in this class.
            ContractVolatilityChangedEvent?.Invoke(_client, 
                new ContractVolatilityChangedEventArgs(volatility));
        }

        public void Raise(bool isSubscribed, IReadOnlyList<ContractVolatility> contractsVolatility)
        {
            // Reports the subscription flag together with the current volatility list given by the
            // caller. That list may be empty when isSubscribed is false, if the caller passes it
            // that way.
            VolatilitySubscriptionChangedEvent?.Invoke(_client, 
                new ContractVolatilitySubscriptionChangedEventArgs(isSubscribed, contractsVolatility));
        }
    }
}
