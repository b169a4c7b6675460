/*
 * Declares the internal contracts that the API implementation is split into: stores for exchanges,
 * orders, positions, strategies, subscriptions and similar collections, processors that apply
 * incoming server messages, and commands that send requests. Each contract exposes one narrow
 * capability, so a component can depend on just the slice it calls and can be given a stub in its
 * place. Stores usually pair Get overloads that return Option with Add, Remove or Clear, so a
 * missing entry is an explicit None rather than null. Many processors have a Process method for
 * live messages and a ProcessInit method for the initial snapshot. Live variants often also take a
 * defer callback through which follow-up actions are handed off instead of being run inline.
 */
namespace BRIRETO.Api.Impl.Events
{
    using System;
    using BRIRETO.Api.Accounts;

    /// <summary>
    /// Exposes only the AccountSummaryChanged event, so a subscriber can attach a handler without
    /// access to the rest of the publishing class. Handlers get the standard sender argument plus
    /// AccountSummaryChangedEventArgs.
    /// </summary>
    internal interface IWeakAccountSummaryChangedEvent
    {
        event EventHandler<AccountSummaryChangedEventArgs> AccountSummaryChanged;
    }
}

namespace BRIRETO.Api.Impl.Events
{
    using System;
    using BRIRETO.Api.Positions;

    /// <summary>
    /// Same single-event shape as the account summary contract, here for PositionChangedEventArgs
    /// raised through AvgPositionChanged.
    /// </summary>
    internal interface IWeakAvgPositionChangedEvent
    {
        event EventHandler<PositionChangedEventArgs> AvgPositionChanged;
    }
}

namespace BRIRETO.Api.Impl.Events
{
    using System;
    using BRIRETO.Api.Orders;

    /// <summary>
    /// Single-event contract for OrderFilled, using the EventHandler pattern so handlers receive
    /// the sender as well as OrderFilledEventArgs.
    /// </summary>
    internal interface IWeakOrderFilledEvent
    {
        event EventHandler<OrderFilledEventArgs> OrderFilled;
    }
}
namespace BRIRETO.Api.Impl.Exchanges
{
    using System.Collections.Generic;
    using BRIRETO.Api.Exchanges;
    using LanguageExt;

    /// <summary>
    /// Store of exchanges with three ways to read: the whole set, by ExchangeID, or by name. Both
    /// keyed lookups return Option, so an unknown key yields None. Get() hands out IReadOnlyList,
    /// so callers cannot add or remove entries through that reference.
    /// </summary>
    internal interface IExchanges
    {
        IReadOnlyList<Exchange> Get();

        Option<Exchange> Get(ExchangeID id);

        Option<Exchange> Get(string name);

        void Add(Exchange exchange);

        void Clear();
    }
}

namespace BRIRETO.Api.Impl.Exchanges.Entitlement
{
    using System.Collections.Generic;
    using BRIRETO.Api.Exchanges;

    /// <summary>
    /// Unlike the exchange store, this has no keyed lookup and Get yields a plain IEnumerable, so
    /// callers can only enumerate the entitlements, not index or count them through this contract.
    /// </summary>
    internal interface IDataFeedEntitlements
    {
        IEnumerable<DataFeedEntitlement> Get();

        void Add(DataFeedEntitlement entitlement);

        void Clear();
    }
}
namespace BRIRETO.Api.Impl.InterestRates
{
    using BRIRETO.Api.Currencies;
    using BRIRETO.Api.Msgs.Order.Received.Contracts;
    using LanguageExt;

    /// <summary>
    /// Rates are read by CurrencyID, but Update receives only the InterestRate. The entry to
    /// replace therefore has to be identified from data carried inside the InterestRate itself.
    /// </summary>
    internal interface IInterestRates
    {
        Option<InterestRate> Get(CurrencyID currencyID);

        void Update(InterestRate interestRate);

        void Clear();
    }

    /// <summary>
    /// Both methods take the same InterestRatesChangedMsg type. Which one is called is what
    /// separates the initial snapshot from a later change.
    /// </summary>
    internal interface IProcessInterestRates
    {
        void ProcessInit(InterestRatesChangedMsg msg);

        void Process(InterestRatesChangedMsg msg);
    }
}
namespace BRIRETO.Api.Impl.Layers
{
    using BRIRETO.Api.Internal.Layers;

    /// <summary>
    /// Two separate contracts add a MessageLayer with the same parameter under different method
    /// names, Add here and AddLayer below. Code holding one of them cannot reach the other.
    /// </summary>
    internal interface IAddLayer
    {
        void Add(MessageLayer layer);
    }

    internal interface IApiAddLayer
    {
        void AddLayer(MessageLayer layer);
    }
}
namespace BRIRETO.Api.Impl.Logging
{
    using LanguageExt;

    /// <summary>
    /// Logging facade with one bool property per category and matching Log methods. Datafeed has a
    /// flag here but no Log method in this contract.
    /// </summary>
    internal interface IApiLog
    {
        bool Core { get; }

        bool App { get; }

        bool Transport { get; }

        bool Datafeed { get; }

        /// <summary>
        /// Returns LanguageExt Unit instead of void, so this overload can stand where an expression
        /// needs a value, for example as one branch of a Match.
        /// </summary>
        Unit LogCore(string item);

        /// <summary>
        /// The pars array is declared with params, so callers may pass any number of trailing
        /// values, including none.
        /// </summary>
        void LogCore(string item, params object[] pars);

        void LogApp(string item, params object[] pars);

        void LogTransport(string item, params object[] pars);

        /// <summary>
        /// Takes a single LogCategory value from the public logging namespace. How that one value
        /// maps onto the four bool flags above is left to the implementation.
        /// </summary>
        void SetCategories(Api.Logging.LogCategory categories);
    }
}

namespace BRIRETO.Api.Impl.Logging.Exceptions
{
    using System;

    /// <summary>
    /// Reading the exception-reporting flag is split from setting it (ISetExceptionReporting
    /// below), so a component can be handed read access only.
    /// </summary>
    internal interface IIsExceptionReportingEnabled
    {
        bool Get();
    }

    /// <summary>
    /// Three overloads let a caller report a bare message, a bare exception, or a message with its
    /// exception.
    /// </summary>
    internal interface ISendExceptionMsg
    {
        void Send(string message);

        void Send(Exception exception);

        void Send(string message, Exception exception);
    }

    internal interface ISetExceptionReporting
    {
        /// <summary>
        /// Unlike a plain setter, Set returns a bool to its caller.
        /// </summary>
        bool Set(bool isReportExceptionsEnabled);
    }
}
namespace BRIRETO.Api.Impl.Margins
{
    using System;
    using System.Collections.Generic;
    using BRIRETO.Api.Impl.Accounts;
    using BRIRETO.Api.Margin.Calculation;
    using BRIRETO.Api.Msgs.Order.Received.Margins;
    using BRIRETO.Api.Msgs.Order.Received.Risk;
    using BRIRETO.Api.Msgs.Risk;
    using LanguageExt;

    /// <summary>
    /// Receives the accounts whose margin changed as a read-only list, together with the defer
    /// callback from the message processor that triggered it.
    /// </summary>
    internal interface IAfterMarginChanged
    {
        void Execute(IReadOnlyList<Account> accounts, Action<Action> defer);
    }

    /// <summary>
    /// Supplies int request IDs. IRequestMarginCalculation.Request also returns an int, so a caller
    /// can hold it to match a later result message.
    /// </summary>
    internal interface IGetNextMarginCalculatorRequestID
    {
        int GetNext();
    }

    internal interface IProcessContractMargin
    {
        void Process(ContractMarginsChangedMsg msg, Action<Action> defer);
    }

    /// <summary>
    /// Live changes arrive as MarginsChangedMsg and come with a defer callback. The initial load
    /// arrives as a MarginMsg and gets no callback.
    /// </summary>
    internal interface IProcessMargin
    {
        void Process(MarginsChangedMsg marginsChangedMsg, Action<Action> defer);

        void ProcessInit(MarginMsg marginMsg);
    }

    /// <summary>
    /// Calculator results come back as a separate message type, so Process has no defer parameter
    /// and no init variant.
    /// </summary>
    internal interface IProcessMarginCalculatorResultMsg
    {
        void Process(MarginCalculatorResultMsg result);
    }

    /// <summary>
    /// Both methods take PortfolioMarginMsg. Only the live Process receives the defer callback.
    /// </summary>
    internal interface IProcessPortfolioMargin
    {
        void Process(PortfolioMarginMsg marginMsg, Action<Action> defer);

        void ProcessInit(PortfolioMarginMsg marginMsg);
    }

    internal interface IRecalculatePositions
    {
        void Recalculate();
    }

    internal interface IRequestMarginCalculation
    {
        /// <summary>
        /// Returns an int for the submitted MarginCalculationRequest instead of the result itself.
        /// The outcome later reaches IProcessMarginCalculatorResultMsg as its own message.
        /// </summary>
        int Request(MarginCalculationRequest request);
    }

    /// <summary>
    /// Holds one bool that can be read and written through the same contract, unlike the split
    /// exception-reporting flag.
    /// </summary>
    internal interface IUseHypoPL
    {
        bool Get();

        void Set(bool useHypoPL);
    }

    /// <summary>
    /// Returns an optional string rather than a bool, so a failed check can carry a text reason
    /// back to the caller.
    /// </summary>
    internal interface IValidateMarginCalculatorRequest
    {
        Option<string> Validate(MarginCalculationRequest request);
    }
}
namespace BRIRETO.Api.Impl.Messages
{
    using BRIRETO.Api.Msgs;
    using BRIRETO.Api.Msgs.Order.Received.Connection;

    /// <summary>
    /// Order and price connections each define their own ErrorMsg type, so two overloads are
    /// needed. The price one is fully qualified because the order namespace's ErrorMsg is imported.
    /// </summary>
    internal interface IProcessErrorMsg
    {
        void Process(ErrorMsg msg);

        void Process(Msgs.Price.Received.Connection.ErrorMsg msg);
    }

    /// <summary>
    /// SendAsync returns void rather than a Task, so a caller cannot await it or observe its
    /// completion through this signature.
    /// </summary>
    internal interface ISendMsg
    {
        void Send(IMsg msg);

        void SendAsync(IMsg msg);
    }
}
namespace BRIRETO.Api.Impl.Messages.Order
{
    using System;
    using BRIRETO.Api.Msgs.Order;
    using BRIRETO.Api.Msgs.Order.Received.Connection;

    /// <summary>
    /// The event is a plain Action, not EventHandler, so subscribers receive only the
    /// IOrderResponseMsg and no sender.
    /// </summary>
    internal interface IInternalOrderMsgEvent
    {
        event Action<IOrderResponseMsg> InternalOrderMsg;
    }

    internal interface IProcessOrderLoginResponse
    {
        void Process(OrderLoginResponseMsg initMsg);
    }

    /// <summary>
    /// Single entry point that takes any IOrderResponseMsg. Choosing a handler by concrete message
    /// type is up to the implementation.
    /// </summary>
    internal interface IProcessOrderMessage
    {
        void Process(IOrderResponseMsg msg);
    }

    /// <summary>
    /// Dispatch takes the same IOrderResponseMsg type that the InternalOrderMsg event carries.
    /// </summary>
    internal interface ISendInternalOrderMsg
    {
        void Dispatch(IOrderResponseMsg response);
    }
}
namespace BRIRETO.Api.Impl.Messages.Price
{
    using System;
    using BRIRETO.Api.Msgs.Price;

    /// <summary>
    /// Exposes a TimeSpan interval for price events. The interval is read through its own contract
    /// rather than passed into IProcessPriceEvents.Process, which takes no arguments.
    /// </summary>
    internal interface IGetPriceEventsInterval
    {
        TimeSpan Get();
    }

    /// <summary>
    /// Price counterpart of the internal order event. It is again a plain
    /// Action&lt;IPriceResponseMsg&gt; with no sender.
    /// </summary>
    internal interface IInternalPriceMsgEvent
    {
        event Action<IPriceResponseMsg> InternalPriceMsg;
    }

    internal interface IProcessPriceEvents
    {
        void Process();
    }

    internal interface IProcessPriceMessage
    {
        void Process(IPriceResponseMsg msg);
    }

    internal interface ISendInternalPriceMsg
    {
        void Dispatch(IPriceResponseMsg response);
    }
}
namespace BRIRETO.Api.Impl.Messaging.Chat
{
    using System.Collections.Generic;
    using BRIRETO.Api.Messaging.Chat;
    using BRIRETO.Api.Msgs.Order.Received.Messages;
    using BRIRETO.Api.Users;
    using LanguageExt;

    /// <summary>
    /// Set takes a whole list of chat messages, while Add takes a single ChatMessage.
    /// </summary>
    internal interface IChatMessages
    {
        IReadOnlyList<ChatMessage> Get();

        void Set(IReadOnlyList<ChatMessage> messages);

        void Add(ChatMessage chatMessage);
    }

    /// <summary>
    /// Process returns an optional string per message. ProcessInit takes the batch of ChatMsg
    /// together with the CurrentUser, which the live Process does not receive.
    /// </summary>
    internal interface IProcessChatMessage
    {
        Option<string> Process(ChatMsg response);

        void ProcessInit(IEnumerable<ChatMsg> chatMsgs, CurrentUser currentUser);
    }

    /// <summary>
    /// SendMessage and SendAlert have identical parameters, a target UserID and the text. Only the
    /// method called marks the kind of message.
    /// </summary>
    internal interface ISendChatMessage
    {
        void SendMessage(UserID userID, string message);

        void SendAlert(UserID userID, string message);
    }
}
namespace BRIRETO.Api.Impl.Messaging.Notifications
{
    using System.Collections.Generic;
    using BRIRETO.Api.Messaging.Notifications;
    using BRIRETO.Api.Msgs.Order.Received.Messages;
    using LanguageExt;

    /// <summary>
    /// Besides listing and ID lookup, this store has Contains for a cheap existence check and
    /// Remove, which takes the message object rather than its ID.
    /// </summary>
    internal interface INotificationMessages
    {
        void Set(IReadOnlyList<NotificationMessage> messages);

        void Add(NotificationMessage message);

        void Remove(NotificationMessage message);

        IReadOnlyList<NotificationMessage> Get();

        Option<NotificationMessage> Get(NotificationMessageID id);

        bool Contains(NotificationMessageID id);
    }

    /// <summary>
    /// The init path takes a read-only list of status messages and returns nothing. The live path
    /// handles one message and returns an optional string.
    /// </summary>
    internal interface IProcessNotificationMessage
    {
        Option<string> Process(NotificationStatusMsg msg);

        void ProcessInit(IReadOnlyList<NotificationStatusMsg> messages);
    }

    /// <summary>
    /// Every send names the notification channel by ChannelID. The channel store below resolves
    /// names and IDs to NotificationChannel objects.
    /// </summary>
    internal interface ISendNotificationMessage
    {
        void Send(string message, ChannelID notificationChannelID);
    }
}
namespace BRIRETO.Api.Impl.Messaging.Notifications.Channels
{
    using System.Collections.Generic;
    using BRIRETO.Api.Messaging.Notifications;
    using LanguageExt;

    /// <summary>
    /// Same shape as the exchange store: full list, Option lookups by ChannelID or by name, Add and
    /// Clear.
    /// </summary>
    internal interface INotificationChannels
    {
        IReadOnlyList<NotificationChannel> Get();

        Option<NotificationChannel> Get(ChannelID id);

        Option<NotificationChannel> Get(string name);

        void Add(NotificationChannel notificationChannel);

        void Clear();
    }
}
namespace BRIRETO.Api.Impl.Monitoring
{
    using BRIRETO.Api.Msgs.Risk;

    /// <summary>
    /// Uses one method with an isInit flag instead of the Process and ProcessInit pair that other
    /// processors here use.
    /// </summary>
    internal interface IProcessMonitoringMessage
    {
        void Process(RiskMonitoringDataMsg monitoringMsg, bool isInit);
    }
}
namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    using System;
    using System.Collections.Generic;
    using BRIRETO.Api.Internal.Monitoring.Rules;
    using LanguageExt;

    /// <summary>
    /// onCompletion is an Option of a callback, so callers that do not need the
    /// MonitoringActionResult pass None instead of a null delegate.
    /// </summary>
    internal interface IAddMonitoringRule
    {
        void Add(MonitoringRule newMonitoringRule, Option<Action<MonitoringActionResult>> onCompletion);
    }

    internal interface IDeleteMonitoringRule
    {
        void Delete(MonitoringRuleID monitoringRuleID);
    }

    /// <summary>
    /// Completion callbacks are keyed by a string internalID, not by MonitoringRuleID. Extract
    /// returns Option, so asking for an unknown key yields None.
    /// </summary>
    internal interface IMonitoringRuleActions
    {
        Option<Action<MonitoringActionResult>> Extract(string internalID);

        void Add(string internalID, Option<Action<MonitoringActionResult>> onCompletion);
    }

    /// <summary>
    /// Rule store keyed by MonitoringRuleID. Remove and Contains take only the ID, while Add takes
    /// the whole rule.
    /// </summary>
    internal interface IMonitoringRules
    {
        IReadOnlyList<MonitoringRule> Get();

        Option<MonitoringRule> Get(MonitoringRuleID id);

        void Add(MonitoringRule order);

        bool Contains(MonitoringRuleID id);

        void Clear();

        void Remove(MonitoringRuleID id);
    }

    /// <summary>
    /// Takes both the old rule ID and the new rule, so an update can carry a new ID for the rule.
    /// </summary>
    internal interface IUpdateMonitoringRule
    {
        void Update(MonitoringRuleID oldMonitoringRuleID, MonitoringRule newMonitoringRule, Option<Action<MonitoringActionResult>> onCompletion);
    }
}
namespace BRIRETO.Api.Impl.Monitoring.Signals
{
    using System.Collections.Generic;
    using BRIRETO.Api.Internal.Monitoring.Signals;
    using LanguageExt;

    /// <summary>
    /// Signal actions (complete, ignore, take ownership) are each a separate contract and each
    /// takes only a SignalID.
    /// </summary>
    internal interface ICompleteSignal
    {
        void Complete(SignalID signalID);
    }

    internal interface IIgnoreSignal
    {
        void Ignore(SignalID signalID);
    }

    /// <summary>
    /// Signal store with the same ID-keyed shape as the monitoring-rule store.
    /// </summary>
    internal interface ISignals
    {
        IReadOnlyList<Signal> Get();

        Option<Signal> Get(SignalID id);

        void Add(Signal signal);

        bool Contains(SignalID id);

        void Clear();

        void Remove(SignalID id);
    }

    internal interface ITakeSignalOwnership
    {
        void TakeOwnership(SignalID signalID);
    }
}
namespace BRIRETO.Api.Impl.Options
{
    using System.Collections.Generic;
    using BRIRETO.Api.Impl.Contracts;
    using BRIRETO.Api.Values.Subscriptions;
    using BRIRETO.Domain.Options.Greeks;
    using LanguageExt;

    /// <summary>
    /// A single read-write flag exposed as a property rather than as a Get/Set pair.
    /// </summary>
    internal interface IGreekCalculationSettings
    {
        bool UseInterpolatedForGreeks { get; set; }
    }

    /// <summary>
    /// Three Get overloads: every OptionModel, the OptionModel for an ImpliedVolatilityModel, and
    /// the ImpliedVolatilityModel for a Contract. Both lookups return Option, so a miss yields
    /// None.
    /// </summary>
    internal interface IOptionModels
    {
        IReadOnlyList<OptionModel> Get();

        Option<OptionModel> Get(ImpliedVolatilityModel model);

        Option<ImpliedVolatilityModel> Get(Contract contract);
    }

    internal interface IOptionVolatilitySourceStore
    {
        Api.Options.OptionVolatilitySource Get();

        void Set(Api.Options.OptionVolatilitySource mode);
    }
}
namespace BRIRETO.Api.Impl.Orders
{
    using System.Collections.Generic;
    using BRIRETO.Api.Orders;
    using BRIRETO.Api.Orders.Drafts;
    using LanguageExt;

    /// <summary>
    /// Accept, Cancel, Complete and Reject are each their own contract keyed by OrderID. Complete
    /// and Reject also carry a comments string.
    /// </summary>
    internal interface IAcceptOrder
    {
        void Accept(OrderID orderID);
    }

    /// <summary>
    /// The two message-based methods mirror Process and ProcessInit elsewhere. The third overload
    /// applies a States.State to an Order object directly, with no message involved.
    /// </summary>
    internal interface IAddOrderState
    {
        void Add(BRIRETO.Api.Msgs.Order.Received.Orders.OrderStateMsg stateMsg);

        void AddInit(BRIRETO.Api.Msgs.Order.Received.Orders.OrderStateMsg stateMsg);

        void Add(Order order, States.State newOrderState);
    }

    /// <summary>
    /// Sender location and Tag50 are both Option, so either can be left as None.
    /// </summary>
    internal interface ICancelOrder
    {
        void Cancel(OrderID orderID, Option<BRIRETO.Api.Utils.Location> senderLocation, Option<BRIRETO.Api.Utils.Tag50> tag50);
    }

    internal interface ICompleteOrder
    {
        void Complete(OrderID orderID, string comments);
    }

    internal interface ICreateCompound
    {
        Api.Impl.Contracts.Compounds.CustomCompound Create(BRIRETO.Api.Contracts.CustomCompounds.CustomCompoundTemplate template);
    }

    /// <summary>
    /// The single-argument overload leaves the list choice to the implementation. The second
    /// overload lets the caller decide, through addToOrdersList, whether the new order goes into
    /// the orders list.
    /// </summary>
    internal interface ICreateOrder
    {
        Order Create(OrderDraft draft);

        Order Create(OrderDraft draft, bool addToOrdersList);
    }

    internal interface IGetNextLocalOrderID
    {
        OrderID Get();
    }

    /// <summary>
    /// Returns the public IOrder interface rather than the internal Order type that ICreateOrder
    /// and ISendOrder return.
    /// </summary>
    internal interface IModifyOrder
    {
        BRIRETO.Api.Orders.IOrder Modify(ModifyOrderDraft draft);
    }

    /// <summary>
    /// Besides ID lookup, orders can be listed per AccountID. UpdateID receives the order with both
    /// its old and new ID, so an ID-keyed store can move the entry from one key to the other.
    /// </summary>
    internal interface IOrders
    {
        IReadOnlyList<Order> Get();

        Option<Order> Get(OrderID id);

        IReadOnlyList<Order> Get(BRIRETO.Api.Accounts.AccountID accountID);

        void Add(Order order);

        bool Contains(OrderID id);

        void Clear();

        void UpdateID(Order order, OrderID oldID, OrderID newID);
    }

    internal interface IProcessOrderConfirmation
    {
        void Process(BRIRETO.Api.Msgs.Order.Received.Orders.OrderConfirmedMsg msg);
    }

    internal interface IProcessOrderCreated
    {
        void Process(BRIRETO.Api.Msgs.Order.Received.Orders.OrderCreatedMsg msg);

        /// <summary>
        /// The init pass gets created orders together with the regular and OCO link messages in one
        /// call, as mutable Lists, so links can be applied against the same batch of orders.
        /// </summary>
        void ProcessInit(
            System.Collections.Generic.List<BRIRETO.Api.Msgs.Order.Received.Orders.OrderCreatedMsg> orders,
            System.Collections.Generic.List<BRIRETO.Api.Msgs.Orders.OrderLinkMsg> orderLinkMsgs,
            System.Collections.Generic.List<BRIRETO.Api.Msgs.Orders.OcoOrderLinkMsg> ocoOrderLinkMsgs);
    }

    internal interface IProcessOrderExtendedData
    {
        void Process(BRIRETO.Api.Msgs.Order.Received.Orders.OrderExtendedDataMsg response);
    }

    internal interface IRejectOrder
    {
        void Reject(OrderID orderID, string comments);
    }

    internal interface ISendModifyRequest
    {
        /// <summary>
        /// A modify request requires an explicit Versions.Version besides the command. Location and
        /// Tag50 stay optional, as in cancel.
        /// </summary>
        void Send(OrderID orderID, Commands.Command cmd, Versions.Version version, Option<BRIRETO.Api.Utils.Location> senderLocation, Option<BRIRETO.Api.Utils.Tag50> tag50);
    }

    internal interface ISendOrder
    {
        Order Send(OrderDraft draft);

        Order SendExternal(OrderDraft draft);

        /// <summary>
        /// Returns a list because an OSO submission yields several orders. The OCO draft is
        /// optional, and the grouping method comes from the public values namespace.
        /// </summary>
        IReadOnlyList<Order> SendOso(
            OrderDraft mainDraft,
            OrderDraft otherDraft,
            Option<OrderDraft> ocoDraft,
            BRIRETO.Api.Values.Orders.OSOGroupingMethod groupingMethod);

        IReadOnlyList<Order> SendOco(OrderDraft leg1Draft, OrderDraft leg2Draft);
    }

    /// <summary>
    /// Each link update comes in two forms: against an Order object, or against a bare int order ID
    /// for when only the number of the other order is at hand.
    /// </summary>
    internal interface IUpdateOrderLinks
    {
        void UpdateOco(Order first, int firstOrderID);

        void UpdateOco(Order first, Order second);

        void UpdateParent(Order child, int parentOrderID);

        void UpdateParent(Order child, Order parent);
    }
}
namespace BRIRETO.Api.Impl.Orders.Commands
{
    using BRIRETO.Api.Orders.Commands;
    using LanguageExt;

    internal interface IAcceptCommand
    {
        void Accept(CommandID commandID);
    }

    /// <summary>
    /// Command lookup by CommandID returns Option, so an unknown command yields None.
    /// </summary>
    internal interface IGetCommand
    {
        Option<Command> Get(CommandID commandID);
    }

    internal interface IProcessCommandUpdate
    {
        void UpdateCommand(BRIRETO.Api.Msgs.Order.Received.Orders.OrderCommandMsg msg);
    }

    internal interface IRejectCommand
    {
        void Reject(CommandID commandID, string comments);
    }
}
namespace BRIRETO.Api.Impl.Orders.Drafts
{
    using System.Collections.Generic;
    using BRIRETO.Api.Orders.Drafts;
    using BRIRETO.Api.Orders.Drafts.Validation;
    using LanguageExt;

    internal interface IOrderDraftToString
    {
        string ToString(BaseOrderDraft baseOrderDraft);
    }

    /// <summary>
    /// Validate returns the list of OrderDraftValidationError found. ValidateExceptional returns
    /// Unit instead of a list, so its outcome is not reported through the return value.
    /// </summary>
    internal interface IValidateOrderDraft
    {
        IReadOnlyList<OrderDraftValidationError> Validate(BaseOrderDraft draft);

        IReadOnlyList<OrderDraftValidationError> Validate(OrderDraft draft);

        IReadOnlyList<OrderDraftValidationError> Validate(ModifyOrderDraft draft);

        Unit ValidateExceptional(OrderDraft draft);

        Unit ValidateExceptional(ModifyOrderDraft draft);
    }
}
namespace BRIRETO.Api.Impl.Orders.Fills
{
    using System;
    using System.Collections.Generic;
    using BRIRETO.Api.Orders;
    using BRIRETO.Api.Orders.Fills;
    using BRIRETO.Api.Utils;
    using LanguageExt;

    internal interface IAddFill
    {
        /// <summary>
        /// Quantity is an int and price a double. The fill's time is supplied by the caller through
        /// createTime.
        /// </summary>
        void Add(OrderID orderID, int quantity, double price, string comments, DateTime createTime);
    }

    internal interface ICancelFill
    {
        void Cancel(BRIRETO.Api.Orders.Fills.FillID fillID);
    }

    internal interface IGetFill
    {
        Option<Fill> Get(FillID fillID);
    }

    internal interface IProcessConfirmCommand
    {
        void Process(BRIRETO.Api.Msgs.Order.Received.Orders.OrderCommandConfirmedMsg msg);
    }

    /// <summary>
    /// Both methods return a read-only list of strings. Only the live Process gets the defer
    /// callback.
    /// </summary>
    internal interface IProcessFillExtendedData
    {
        IReadOnlyList<string> Process(BRIRETO.Api.Msgs.Orders.OrderFillExtendedDataMsg response, Action<Action> defer);

        IReadOnlyList<string> ProcessInit(BRIRETO.Api.Msgs.Orders.OrderFillExtendedDataMsg response);
    }

    internal interface IProcessOrderFill
    {
        /// <summary>
        /// The init pass takes the whole List of fill messages at once. Live fills arrive one at a
        /// time, each with a defer callback.
        /// </summary>
        void ProcessInit(System.Collections.Generic.List<BRIRETO.Api.Msgs.Order.Received.Orders.OrderFillMsg> msgs);

        void Process(BRIRETO.Api.Msgs.Order.Received.Orders.OrderFillMsg msg, Action<Action> defer);
    }
}
namespace BRIRETO.Api.Impl.Orders.T50
{
    /// <summary>
    /// Public, unlike the internal contracts around it. The members take the implicit values 0, 1
    /// and 2, so default(Tag50OverridePermission) is Prohibited.
    /// </summary>
    public enum Tag50OverridePermission
    {
        Prohibited,
        Permitted,
        Required
    }
}
namespace BRIRETO.Api.Impl.Orders.Versions
{
    using BRIRETO.Api.Msgs.Order.Received.Orders;

    internal interface IProcessOrderVersion
    {
        void Process(NewOrderVersionMsg msg);

        /// <summary>
        /// Version messages use the same NewOrderVersionMsg type for both the init and the live
        /// path.
        /// </summary>
        void ProcessInit(NewOrderVersionMsg msg);
    }
}
namespace BRIRETO.Api.Impl.Positions
{
    using System.Collections.Generic;
    using BRIRETO.Api.Impl.Accounts;
    using BRIRETO.Api.Impl.Contracts;
    using BRIRETO.Api.Msgs.Order.Received.Accounts;
    using BRIRETO.Api.Options;
    using BRIRETO.Api.Positions;
    using LanguageExt;

    /// <summary>
    /// Get returns a SortedList keyed by Account for the contract. Keys in a SortedList are unique,
    /// so this shape allows at most one Position per account for a contract.
    /// </summary>
    internal interface IOpenPositions
    {
        void Clear();

        SortedList<Account, Position> Get(Contract contract);

        void Update(Contract contract, Account account);
    }

    /// <summary>
    /// Stores the OptionsPLCalculationMode used for options P&amp;L through a plain Get/Set pair.
    /// </summary>
    internal interface IOptionsPLModeStore
    {
        OptionsPLCalculationMode Get();

        void Set(OptionsPLCalculationMode mode);
    }

    /// <summary>
    /// Read-only view of a position. Most money figures come in pairs, a Currency-prefixed value
    /// and a plain one, for example CurrencyOTE and OTE. Long, Short, Net and Prev are VolPrice
    /// values.
    /// </summary>
    internal interface IPosition
    {
        PositionID ID { get; }

        bool IsDetailed { get; }

        Account Account { get; }

        Contract Contract { get; }

        double ContractSize { get; }

        double CurrencyMarketValue { get; }

        double MarketValue { get; }

        double CurrencyCostBasis { get; }

        double CostBasis { get; }

        IList<PositionFill> Fills { get; }

        System.DateTime Date { get; }

        double RealizedCommissions { get; }

        double OpenCommissions { get; }

        double CurrencyMaintenanceMargin { get; }

        double MaintenanceMargin { get; }

        double CurrencyInitialMargin { get; }

        double InitialMargin { get; }

        System.DateTime CutOff { get; }

        string DisplayContractSymbol { get; }

        Contract PositionContract { get; }

        double MarketPrice { get; }

        VolPrice Long { get; }

        VolPrice Short { get; }

        VolPrice Net { get; }

        VolPrice Prev { get; }

        double CurrencyNetGain { get; }

        double NetGain { get; }

        double CurrencyOTE { get; }

        double OTE { get; }

        double CurrencyGain { get; }

        double Gain { get; }

        double CurrencySettlePnL { get; }

        double SettlePnL { get; }

        double CurrencyHypoPnL { get; }

        double HypoPnL { get; }
    }

    /// <summary>
    /// Live position messages go through Store with a defer callback. The initial snapshot goes
    /// through Init with none.
    /// </summary>
    internal interface IProcessPosition
    {
        void Store(PositionMsg accountPosition, System.Action<System.Action> defer);

        void Init(PositionMsg positionMsg);
    }

    internal interface IProcessPrevPosition
    {
        void Process(PositionMsg positionMsg);
    }
}
namespace BRIRETO.Api.Impl.PostAllocation
{
    using BRIRETO.Api.Contracts;
    using BRIRETO.Api.Msgs.Allocation;
    using BRIRETO.Api.Msgs.Order.Received.Accounts;
    using BRIRETO.Api.Orders;
    using BRIRETO.Api.PostAllocation;
    using BRIRETO.Api.Values.PostAlloc;

    /// <summary>
    /// Post-allocation is addressed by OrderID and ContractID together with a block template.
    /// </summary>
    internal interface IPostAllocate
    {
        void Execute(OrderID orderID, ContractID contractID, IPostAllocationBlockTemplate allocationBlock);
    }

    internal interface IProcessPostAllocation
    {
        void Process(PostAllocationResponse request);

        void Store(PostAllocationInstructionsMsg instructionsMsg);
    }

    /// <summary>
    /// Three overloads: by IDs with a template, by resolved Order and Contract with a template, and
    /// by resolved objects with an existing IPostAllocationBlock. Each returns a
    /// PostAllocationValidationResult.
    /// </summary>
    internal interface IValidatePostAllocationInstructions
    {
        PostAllocationValidationResult Validate(
            IPostAllocationBlockTemplate block,
            OrderID orderID,
            ContractID contractID);

        PostAllocationValidationResult Validate(
            IPostAllocationBlockTemplate block,
            Orders.Order order,
            Contracts.Contract contract);

        PostAllocationValidationResult Validate(
            IPostAllocationBlock block,
            Orders.Order order,
            Contracts.Contract contract);
    }
}
namespace BRIRETO.Api.Impl.PostAllocation.Blocks
{
    using BRIRETO.Api.Contracts;
    using BRIRETO.Api.Orders;
    using BRIRETO.Api.PostAllocation;
    using BRIRETO.Api.Values.PostAlloc;
    using LanguageExt;

    /// <summary>
    /// Blocks are keyed by the OrderID and ContractID pair. Get returns Option, so a pair with no
    /// block yields None.
    /// </summary>
    internal interface IGetPostAllocationBlock
    {
        Option<IPostAllocationBlock> Get(OrderID orderID, ContractID contractID);
    }

    internal interface IGetPostAllocationState
    {
        PostAllocationState Get(OrderID orderID);
    }

    internal interface ISetPostAllocationBlock
    {
        void Set(OrderID orderID, ContractID contractID, IPostAllocationBlock postAllocationBlock);
    }
}
namespace BRIRETO.Api.Impl.Risk
{
    using System;
    using System.Collections.Generic;
    using BRIRETO.Api.Internal.Risk;
    using BRIRETO.Api.Msgs.Order.Received.Risk;
    using BRIRETO.Api.Msgs.Risk;

    /// <summary>
    /// Unlike most processors here, the init variant also receives the defer callback.
    /// </summary>
    internal interface IProcessRisks
    {
        void Process(RiskRequestMsg response, Action<Action> defer);

        void ProcessInit(RiskRequestMsg response, Action<Action> defer);
    }

    /// <summary>
    /// Update returns the IRiskLimitData for the applied message. Set takes a whole list of
    /// RiskLimitMsg.
    /// </summary>
    internal interface IRiskLimits
    {
        IEnumerable<IRiskLimitData> GetAll();

        IRiskLimitData Update(RiskLimitMsg riskLimitMsg);

        void Set(IReadOnlyList<RiskLimitMsg> details);
    }

    internal interface ISubmitRiskAdminRequest
    {
        /// <summary>
        /// One call covers a list of limit owners, with the approve, lock, compliance and
        /// final-lock choices passed as separate bools plus a comment.
        /// </summary>
        void Submit(IReadOnlyList<RiskLimitOwner> owners, bool approve, bool isLock, bool compliance, bool isFinalLock, string comment);
    }

    internal interface ISubmitRiskLimitData
    {
        void Submit(IEnumerable<IRiskLimitData> data, bool approve, string comment);
    }
}
namespace BRIRETO.Api.Impl.Strategies
{
    using System.Collections.Generic;
    using BRIRETO.Api.Orders.Drafts;
    using BRIRETO.Api.Strategies;
    using BRIRETO.Api.Strategies.Params;

    internal interface IStartStrategy
    {
        /// <summary>
        /// A strategy is started from a type name string, a parameter list and an order draft, and
        /// the created Strategy is returned to the caller.
        /// </summary>
        Strategy Start(string type, IReadOnlyList<IStrategyParam> parameters, OrderDraft orderDraft);
    }

    internal interface IStopStrategy
    {
        void Stop(StrategyID strategyID);
    }

    internal interface IValidateStrategyParams
    {
        /// <summary>
        /// Returns void, so a failed check is not reported through a return value.
        /// </summary>
        void Validate(IStrategyParamTemplates paramTemplates, IStrategyParams @params);
    }
}
namespace BRIRETO.Api.Impl.Strategies.Processing
{
    using System.Collections.Generic;
    using BRIRETO.Api.Msgs.Order.Received.Strategies;
    using BRIRETO.Api.Msgs.Strategies;
    using LanguageExt;

    /// <summary>
    /// Initialization is split into templates, active strategies (built from parameter messages and
    /// strategy messages together) and links. The links are passed separately as StrategyLinkMsg
    /// lists.
    /// </summary>
    internal interface IInitStrategies
    {
        void InitTemplates(IReadOnlyList<StrategyTemplateMsg> strategyTemplateMsgs);

        void InitActiveStrategies(IReadOnlyList<StrategyParamsMsg> strategyParamsMsgs, IReadOnlyList<StrategyMsg> strategyMsgs);

        void InitLinks(IReadOnlyList<StrategyLinkMsg> strategyLinkMsgs);
    }

    internal interface IProcessStrategyLink
    {
        void Process(StrategyLinkMsg linkMsg);
    }

    internal interface IProcessStrategyResponse
    {
        /// <summary>
        /// Returns LanguageExt Unit instead of void, so the call can be used where an expression
        /// needs a value.
        /// </summary>
        Unit Process(StrategyResponseMsg responseMsg);
    }
}
namespace BRIRETO.Api.Impl.Strategies.State
{
    using System.Collections.Generic;
    using BRIRETO.Api.Msgs.Order.Received.Strategies;
    using BRIRETO.Api.Strategies;
    using Strategy = BRIRETO.Api.Impl.Strategies.Strategy;
    using LanguageExt;

    /// <summary>
    /// Holds StrategyLinkMsg entries keyed by StrategyID. Take returns a read-only list for one
    /// strategy, and ContainsKey checks whether any are held for it.
    /// </summary>
    internal interface IPendingStrategyLinks
    {
        IReadOnlyList<BRIRETO.Api.Msgs.Order.Received.Strategies.StrategyLinkMsg> Take(StrategyID strategyID);

        void Add(StrategyLinkMsg linkMsg);

        bool ContainsKey(StrategyID strategyID);
    }

    /// <summary>
    /// Exposes MaxStrategyID alongside the store. Replace takes the old StrategyID and the updated
    /// strategy, so the stored entry can move to a new ID.
    /// </summary>
    internal interface IStrategies
    {
        int MaxStrategyID { get; }

        IReadOnlyList<Strategy> Get();

        Option<Strategy> Get(StrategyID strategyID);

        void Add(Strategy strategy);

        void Set(IReadOnlyList<Strategy> strategies);

        void Update(Strategy updated);

        void Replace(StrategyID oldStrategyID, Strategy updated);
    }

    internal interface IStrategyTemplates
    {
        IReadOnlyList<StrategyTemplate> Get();

        Option<StrategyTemplate> Get(string name);

        void Set(IReadOnlyList<StrategyTemplate> templates);
    }
}
namespace BRIRETO.Api.Impl.Subscriptions
{
    using System.Collections.Generic;
    using BRIRETO.Api.Contracts;
    using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;
    using BRIRETO.Api.Subscriptions;
    using BRIRETO.Api.Subscriptions.Bars;
    using BRIRETO.Api.Utils;
    using LanguageExt;
    using Contract = BRIRETO.Api.Impl.Contracts.Contract;

    /// <summary>
    /// GetContext returns a ContractSubscriptionContext directly, not an Option, for any ContractID
    /// passed in.
    /// </summary>
    internal interface IContractSubscriptions
    {
        ContractSubscriptionContext GetContext(ContractID id);

        void Clear();
    }

    internal interface ICreateSubscription
    {
        /// <summary>
        /// Plain creators return Subscription. The continuous variants also take an ISubscribe and
        /// return a ContinuousSubscription.
        /// </summary>
        Subscription CreateBar(Contract contract, Duration duration, BarDescription description);

        Subscription CreateTick(Contract contract, Duration duration);

        Subscription CreatePrice(Contract contract);

        Subscription CreateImpliedVolatility(Contract contract);

        Continuous.ContinuousSubscription CreatePriceContinuous(ISubscribe subscribe, Contract contract);

        Subscription CreateHistogram(Contract contract);

        Continuous.ContinuousSubscription CreateHistogramContinuous(ISubscribe subscribe, Contract contract);

        Subscription CreateDom(Contract contract);

        Continuous.ContinuousSubscription CreateDomContinuous(ISubscribe subscribe, Contract contract);
    }

    internal interface IGetNextSubscriptionID
    {
        SubscriptionID Get();
    }

    /// <summary>
    /// Besides sending subscribe and unsubscribe messages, the manager can be suspended and
    /// resumed.
    /// </summary>
    internal interface IMessageManager
    {
        void Suspend();

        void Resume();

        void Send(SubscribeMsg subscribeMsg);

        void Send(UnsubscribeMsg unsubscribeMsg);
    }

    internal interface IResubscribeAll
    {
        void ResubscribeAll();
    }

    internal interface ISubscribe
    {
        Subscription SubscribeDom(Contract contract);

        Subscription SubscribeHistogram(Contract contract);

        Subscription SubscribePrice(Contract contract);

        Subscription SubscribeImpliedVolatility(Contract contract);

        void Subscribe(Subscription subscription);
    }

    /// <summary>
    /// RemoveUnupdatable takes the subscription and an int countReceived.
    /// </summary>
    internal interface ISubscriptions
    {
        IReadOnlyList<Subscription> Get();

        Option<Subscription> Get(SubscriptionID id);

        void Add(Subscription subscription);

        void Remove(SubscriptionID id);

        void Clear();

        void RemoveUnupdatable(Subscription subscription, int countReceived);
    }
}
