/*
 * Builds the Simple Injector container for the API implementation by binding every service
 * interface to the class that implements it, nearly all as singletons. Compose is the entry point:
 * it sets the container options, then calls Register for the bulk of the bindings, then adds
 * ITalriTia last. Several classes are bound under more than one interface through MultiRegister
 * chains, so that related interfaces share one implementing type, most visibly the raise and
 * subscribe interfaces of EventStore. Dependencies between the registered classes are resolved by
 * Simple Injector when an instance is first requested, so the order of registrations inside
 * Register does not matter, but every registration must be made before that first request.
 */
using BRIRETO.Api.Strategies.Params;
using BRIRETO.Api.Impl.Strategies.Transforms;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.SimpleInjector;
using BRIRETO.Api.Impl.Layers;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Contracts.Lookup;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Subscriptions;
using BRIRETO.Api.Impl.Contracts.Groups;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Monitoring;
using BRIRETO.Api.Impl.Monitoring.Rules;
using BRIRETO.Api.Impl.Risk;
using BRIRETO.Api.Impl.Traders;
using BRIRETO.Api.Impl.Users;
using BRIRETO.Api.Impl.Config;
using BRIRETO.Api.Impl.Options;
using BRIRETO.Api.Impl.Exchanges.Entitlement;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Subscriptions.Greeks;
using BRIRETO.Api.Impl.InterestRates;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Impl.Monitoring.Signals;
using BRIRETO.Api.Impl.Accounts.Wash;
using BRIRETO.Api.Impl.Messaging.Chat;
using BRIRETO.Api.Impl.Messaging.Notifications;
using BRIRETO.Api.Impl.Messaging.Notifications.Channels;
using BRIRETO.Api.Impl.Exchanges;
using BRIRETO.Api.Impl.ClearingHouses;
using BRIRETO.Api.Impl.Users.Sessions;
using BRIRETO.Api.Impl.Currencies;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Balances;
using BRIRETO.Api.Impl.Margins;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Messages.Order;
using BRIRETO.Api.Impl.Messages.Price;
using BRIRETO.Api.Impl.PostAllocation;
using BRIRETO.Api.Impl.PostAllocation.Blocks;
using BRIRETO.Api.Impl.Allocation;
using BRIRETO.Api.Impl.Allocation.Validation;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Impl.Orders.Drafts;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.Orders.Versions;
using BRIRETO.Api.Impl.Traders.Categories;
using BRIRETO.Api.Impl.Strategies;
using BRIRETO.Api.Impl.Strategies.Processing;
using BRIRETO.Api.Impl.Strategies.State;
using BRIRETO.Api.Impl.Strings;
using BRIRETO.Api.Impl.Subscriptions.Bars;
using BRIRETO.Api.Impl.Subscriptions.Doms;
using BRIRETO.Api.Impl.Subscriptions.Histograms;
using BRIRETO.Api.Impl.Subscriptions.Price;
using BRIRETO.Api.Impl.Subscriptions.Ticks;
using BRIRETO.Api.Impl.Contracts.Continuous;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Impl.Threading;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Connection.Order;
using BRIRETO.Api.Impl.Connection.Price;
using BRIRETO.Api.Impl.Contracts.Load;
using BRIRETO.Api.Impl.Contracts.Volatilities;
using BRIRETO.Api.Contracts.Volatility;
using SimpleInjector;

namespace BRIRETO.Api.Impl
{
    /// <summary>
    /// Static holder for the composition methods; it keeps no state, so each container passed
    /// through it holds its own registrations and its own set of singletons.
    /// </summary>
    public static class ApiCompositionRoot
    {
		/// <summary>
		/// Convenience overload for callers that do not need to supply or pre-configure a
		/// container.
		/// </summary>
		public static Container Compose()
		{
			// A new Container on every call means two calls give two independent object graphs;
			// singletons are shared only within one container, never across them.
			return Compose(new Container());
		}

		/// <summary>
		/// Applies options and all registrations to a caller-supplied container. The container must
		/// still be empty: Simple Injector rejects changes to Options once a registration exists,
		/// and it locks the container against any further registration after the first instance is
		/// resolved.
		/// </summary>
		public static Container Compose(Container container)
		{
			// Must come before any registration, because Simple Injector refuses to change
			// ConstructorResolutionBehavior once the first registration has been made. It replaces
			// the default rule that each registered type has exactly one public constructor.
			container.Options.ConstructorResolutionBehavior = new InternalConstructorResolutionBehavior(container);
			// Also runs before Register, so the rule is already in place when the registrations
			// below are added.
			container.ForbidUnregisteredTypeResolution();

			// Register returns the same object it was given, so this reassignment keeps the same
			// container; it only follows Register's return value.
			container = Register(container);

			// Added after Register, so a caller that uses Register directly, without Compose, gets
			// a container with no ITalriTia binding and has to add one. IInitTalriTia, by
			// contrast, is registered inside Register.
			container.RegisterSingleton<ITalriTia, TalriTia>();

			// The container comes back configured but nothing has been resolved yet, so a caller
			// may still add its own registrations before the first GetInstance call.
			return container;
		}

		/// <summary>
		/// Adds every binding except ITalriTia. Simple Injector throws when one service type is
		/// registered twice unless overriding is enabled, so a new binding for an interface that
		/// already appears here fails; change the existing line instead. All bindings are
		/// singletons, so each class is built once per container and shared by every consumer.
		/// </summary>
		public static Container Register(Container container)
		{
			
			#region Strategies
			// Closed generic types with different type arguments count as distinct services, so
			// this ITransform and the one below live side by side without clashing.
			container.RegisterSingleton<ITransform<Msgs.Strategies.StrategyParamsMsg, IStrategyParams>, StrategyParamsTransform>();
			// Consumers must ask for exactly this closed type, ITransform of
			// IStrategyParamTemplates to IStrategyParams, to receive StrategyParamTransform;
			// ITransform with other type arguments has no binding here.
			container.RegisterSingleton<ITransform<IStrategyParamTemplates, IStrategyParams>, StrategyParamTransform>();
			#endregion 
			// Logging is qualified relative to the enclosing BRIRETO.Api.Impl namespace, so this
			// resolves to BRIRETO.Api.Impl.Logging. C# name lookup starts in the enclosing
			// namespace.
			container.RegisterSingleton<Logging.IApiLog, Logging.ApiLog>();
			// The interface is fully qualified, which fixes it to BRIRETO.Api.Connection, while
			// the class comes from Impl.Connection. Where a public namespace and an Impl namespace
			// contain the same short name, dropping the qualifier can bind a different type or
			// fail to compile.
			container.RegisterSingleton<BRIRETO.Api.Connection.IConnectionApi, Impl.Connection.ConnectionApi>();
			container.RegisterSingleton<IAddLayer, LayerStore>();
			container.RegisterSingleton<ICreateContract, CreateContract>();
			#region Event Store registrations

			// One chain binds EventStore under every interface listed and finishes with
			// Singleton(). The interfaces come in pairs: an IRaise… interface used to publish,
			// followed by the interface consumers subscribe to. To add an event, add both
			// interfaces of the pair here. An interface that is registered nowhere cannot be
			// resolved, because Simple Injector never builds an unregistered interface by itself.
			container
				.MultiRegister<EventStore>()

				.For<IEventStore>()

				.For<IRaiseSymbolLookupEvent>()
				.For<ISymbolLookupEvent>()

				.For<IRaisePostAllocationEvent>()
				.For<IPostAllocationReceivedEvent>()

				.For<IRaiseRiskLimitDataReceivedEvent>()
				.For<IRiskLimitDataReceivedEvent>()

				.For<IRaiseContractRiskLimitChangedEvent>()
				.For<IContractRiskLimitChangedEvent>()

				.For<IRaiseAccountRiskLimitChangedEvent>()
				.For<IAccountRiskLimitChangedEvent>()

				.For<IRaiseFrozenRiskLimitChangedEvent>()
				.For<IFrozenRiskLimitChangedEvent>()

				.For<IRaiseMonitoringRuleAddedEvent>()
				.For<IMonitoringRuleAddedEvent>()

				.For<IRaiseMonitoringRuleRemovedEvent>()
				.For<IMonitoringRuleRemovedEvent>()

				.For<IRaiseMonitoringRuleReplacedEvent>()
				.For<IMonitoringRuleReplacedEvent>()

				.For<IRaiseSignalAddedEvent>()
				.For<ISignalAddedEvent>()

				.For<IRaiseSignalChangedEvent>()
				.For<ISignalChangedEvent>()

				.For<IRaiseCurrencyPriceChangedEvent>()
				.For<ICurrencyPriceChangedEvent>()

				.For<IRaiseOrderFilledEvent>()
				.For<IOrderFilledEvent>()

				.For<IRaiseAvgPositionChangedEvent>()
				.For<IAvgPositionChangedEvent>()

				.For<IRaiseDetailedPositionChangedEvent>()
				.For<IDetailedPositionChangedEvent>()

				.For<IRaisePositionSummaryChangedEvent>()
				.For<IAccountSummaryChangedEvent>()

				.For<IRaiseBalanceChangedEvent>()
				.For<IBalanceChangedEvent>()

				.For<IRaiseContractsChangedEvent>()
				.For<IContractsChangedEvent>()

				.For<IRaiseLoggedInUserSessionsChangedEvent>()
				.For<ILoggedInUserSessionsChangedEvent>()

				.For<IRaiseUserRelationsChangedEvent>()
				.For<IUserRelationsChangedEvent>()

				.For<IRaiseTradersChangedEvent>()
				.For<ITradersChangedEvent>()

				.For<IRaiseOrderStateChangedEvent>()
				.For<IOrderStateChangedEvent>()

				.For<IRaisePortfolioMarginChangedEvent>()
				.For<IPortfolioMarginChangedEvent>()

				.For<IRaiseMarginCalculationCompletedEvent>()
				.For<IMarginCalculationCompletedEvent>()

				.For<IRaisePriceChangedEvent>()
				.For<IPriceChangedEvent>()

				.For<IRaiseDomChangedEvent>()
				.For<IDomChangedEvent>()

				.For<IRaiseGreeksChangedEvent>()
				.For<IGreeksChangedEvent>()

				.For<IRaisePriceTickEvent>()
				.For<IPriceTickEvent>()

				.For<IRaiseUserStatusChangedEvent>()
				.For<IUserStatusChangedEvent>()

				.For<IRaiseChatMessageEvent>()
				.For<IChatMessageEvent>()

				.For<IRaiseNotificationMessageReceivedEvent>()
				.For<INotificationMessageReceivedEvent>()

				.For<IRaiseNotificationMessageRemovedEvent>()
				.For<INotificationMessageRemovedEvent>()

				.For<IRaiseTicksReceivedEvent>()
				.For<ITicksReceivedEvent>()

				.For<IRaiseBarsReceivedEvent>()
				.For<IBarsReceivedEvent>()

				.For<IRaiseDayBarsReceivedEvent>()
				.For<IDayBarsReceivedEvent>()

				.For<IRaiseHistogramReceivedEvent>()
				.For<IHistogramReceivedEvent>()

				.For<IRaiseOrderConfirmedEvent>()
				.For<IOrderConfirmedEvent>()

				.For<IRaiseCommandUpdatedEvent>()
				.For<ICommandUpdatedEvent>()

				.For<IRaiseProductCalendarUpdatedEvent>()
				.For<IProductCalendarUpdatedEvent>()

				.For<IRaiseContinuousContractRuleChangedEvent>()
				.For<IContinuousContractRuleChangedEvent>()

				.For<IRaiseAllocationBlocksChangedEvent>()
				.For<IAllocationBlocksChangedEvent>()

				.For<IRaiseStrategyChangedEvent>()
				.For<IStrategyChangedEvent>()

				.For<IRaiseNewLogMessageEvent>()
				.For<INewLogMessageEvent>()

				.For<IRaiseStrategyConfirmedEvent>()
				.For<IStrategyConfirmedEvent>()

				.For<IRaiseStrategyStartedEvent>()
				.For<IStrategyStartedEvent>()

				.For<IRaiseStrategyStoppedEvent>()
				.For<IStrategyStoppedEvent>()

				.For<IRaiseApiErrorEvent>()
				.For<IApiErrorEvent>()

				.For<IRaiseTraderErrorEvent>()
				.For<ITraderErrorEvent>()

				.For<IRaiseContractLoadResponseEvent>()
				.For<IContractLoadResponseEvent>()
				
				.For<IRaiseContractVolatilityChangedEvent>()
				.For<IContractVolatilityChangedEvent>()

				.For<IRaiseContractVolatilitySubscriptionChangedEvent>()
				.For<IContractVolatilitySubscriptionChangedEvent>()

				.Singleton();

			// A second MultiRegister chain on a separate type, WeakEventStore, covering three
			// events that EventStore also handles under other interfaces. Each interface listed
			// here is bound to WeakEventStore, not to EventStore.
			container
				.MultiRegister<WeakEventStore>()

				.For<IWeakAvgPositionChangedEvent>()
				.For<IWeakAccountSummaryChangedEvent>()
				.For<IWeakOrderFilledEvent>()
				.Singleton();

			#endregion

			#region Send and process requests
			// From here the file lists one interface-to-class binding per line. Each class
			// receives its constructor arguments from the other bindings in this method, whatever
			// their position in the file.
			container.RegisterSingleton<IRequestProductCalendar, RequestProductCalendar>();
			container.RegisterSingleton<IRequestSymbolLookup, RequestSymbolLookup>();
			// ContractStore is the binding for IContracts. Since it is a singleton, every consumer
			// of IContracts sees the same stored contracts within one container.
			container.RegisterSingleton<IContracts, ContractStore>();
			container.RegisterSingleton<IRiskLimits, RiskLimitStore>();
			container.RegisterSingleton<IBaseContracts, BaseContractStore>();
			container.RegisterSingleton<IAccounts, AccountStore>();
			container.RegisterSingleton<ITasBaseContractSymbols, TasBaseContractSymbolStore>();
			container.RegisterSingleton<ISendMsg, SendMsg>();
			// Registered by concrete class with no interface, so consumers must depend on
			// ApiMessageLayer itself. Registering it explicitly as a singleton gives one shared
			// instance instead of a fresh object for each consumer.
			container.RegisterSingleton<ApiMessageLayer>();
			container.RegisterSingleton<IExchanges, ExchangeStore>();
			container.RegisterSingleton<IContractGroups, ContractGroupStore>();
			container.RegisterSingleton<IStoreContracts, StoreContracts>();
			container.RegisterSingleton<IAddBaseContract, AddBaseContract>();
			container.RegisterSingleton<ICurrencies, CurrencyStore>();
			container.RegisterSingleton<IAddContract, AddContract>();

			#region Monitoring
			// Subscriptions.Continuous is resolved under BRIRETO.Api.Impl, because C# looks in the
			// enclosing namespace first. No using directive above names it, so the partial
			// qualification is what makes these two types resolve.
			container.RegisterSingleton<Subscriptions.Continuous.IContinuousSubscriptionMachine, Subscriptions.Continuous.ContinuousSubscriptionMachine>();
			// Scheduler is another concrete-class registration, reached through the
			// Domain.Common.Schedules qualifier, so any class that depends on it takes the
			// Scheduler type directly.
			container.RegisterSingleton<Domain.Common.Schedules.Scheduler>();
			container.RegisterSingleton<IMonitoringRules, MonitoringRuleStore>();
			container.RegisterSingleton<ISignals, SignalStore>();
			container.RegisterSingleton<IProcessMonitoringMessage, ProcessMonitoringMessage>();

			// The Monitoring.Rules and Monitoring.Signals qualifiers make explicit which Impl
			// namespace these interfaces come from, even though both namespaces are also imported
			// by using directives.
			container.RegisterSingleton<Monitoring.Rules.IMonitoringRuleActions, Monitoring.Rules.MonitoringRuleActions>();
			container.RegisterSingleton<Monitoring.Signals.ICompleteSignal, Monitoring.Signals.CompleteSignal>();
			container.RegisterSingleton<Monitoring.Signals.ITakeSignalOwnership, Monitoring.Signals.TakeSignalOwnership>();
			container.RegisterSingleton<Monitoring.Signals.IIgnoreSignal, Monitoring.Signals.IgnoreSignal>();

			container.RegisterSingleton<IAddMonitoringRule, AddMonitoringRule>();
			container.RegisterSingleton<IDeleteMonitoringRule, DeleteMonitoringRule>();
			container.RegisterSingleton<IUpdateMonitoringRule, UpdateMonitoringRule>();
			#endregion
			// ISubmitRiskAdminRequest and the store bindings that follow are all singletons. A
			// class that keeps mutable state here is shared by all of its consumers, and may be
			// reached from whatever threads those consumers use.
			container.RegisterSingleton<ISubmitRiskAdminRequest, SubmitRiskAdminRequest>();
			container.RegisterSingleton<ITraders, TraderStore>();
			container.RegisterSingleton<IUserRelations, UserRelationStore>();
			container.RegisterSingleton<IProperties, PropertyStore>();
			// Price and implied-volatility storage each get their own binding, so a consumer
			// receives each one through its own interface.
			container.RegisterSingleton<IStoreContractPrice, StoreContractPrice>();
			container.RegisterSingleton<IStoreContractImpliedVolatility, StoreContractImpliedVolatility>();

			container.RegisterSingleton<IDataFeedEntitlements, DataFeedEntitlementStore>();

			container.RegisterSingleton<IPriceEvents, PriceEventStore>();

			#region Calculators
			// GreekCalculator and ClientVolatilityCalculator are concrete-class singletons.
			// Consumers must name the class itself, and each gets the same instance within the
			// container.
			container.RegisterSingleton<GreekCalculator>();
			container.RegisterSingleton<ClientVolatilityCalculator>();
			container.RegisterSingleton<IOptionModels, OptionModelStore>();
			#endregion
			container.RegisterSingleton<IInterestRates, InterestRateStore>();
			container.RegisterSingleton<ILocalSymbolLookup, LocalSymbolLookup>();
            // Symbol lookup spreads across several singletons: pending tasks, the request store,
            // the local lookup and the response processor. They share state only through the
            // single instances bound here.
            container.RegisterSingleton<IPendingSymbolLookupTasks, PendingSymbolLookupTasks>();
			container.RegisterSingleton<ISymbolLookupRequestStore, SymbolLookupRequestStore>();
			container.RegisterSingleton<ICreateOrder, CreateOrder>();
			// GetNextLocalOrderID is a singleton, so every consumer of IGetNextLocalOrderID within
			// one container reaches the same object. A second container built by Compose gets its
			// own instance.
			container.RegisterSingleton<IGetNextLocalOrderID, GetNextLocalOrderID>();
			container.RegisterSingleton<IOrders, OrderStore>();
            container.RegisterSingleton<IAddOrderState, AddOrderState>();
			container.RegisterSingleton<IWashAccounts, WashAccountStore>();
			container.RegisterSingleton<IProcessSymbolLookupResponse, ProcessSymbolLookupResponse>();

			#region Messaging
			// The public chat interface from BRIRETO.Api.Messaging.Chat maps to the Impl class
			// Messaging.Chat.ChatApi. Both names are qualified so the two namespaces that share
			// the Chat name are kept apart.
			container.RegisterSingleton<BRIRETO.Api.Messaging.Chat.IChatApi, Messaging.Chat.ChatApi>();
			container.RegisterSingleton<ISendChatMessage, SendChatMessage>();
			container.RegisterSingleton<IChatMessages, ChatMessages>();
			container.RegisterSingleton<INotificationMessages, NotificationMessageStore>();
			container.RegisterSingleton<INotificationChannels, NotificationChannels>();
			container.RegisterSingleton<BRIRETO.Api.Messaging.Notifications.INotificationsApi, Messaging.Notifications.NotificationsApi>();
			container.RegisterSingleton<ISendNotificationMessage, SendNotificationMessage>();
			container.RegisterSingleton<BRIRETO.Api.Messaging.Notifications.INotificationChannelsApi, Messaging.Notifications.Channels.NotificationChannelsApi>();
			#endregion
			// From here, the public Api interfaces, qualified with BRIRETO.Api, are each bound to
			// an Impl class. They are the entry points outside code reaches through the container,
			// and their dependencies come from the internal bindings registered in this method.
			container.RegisterSingleton<BRIRETO.Api.Currencies.ICurrencyApi, CurrencyApi>();
			container.RegisterSingleton<BRIRETO.Api.Exchanges.IExchangesApi, ExchangesApi>();
			container.RegisterSingleton<BRIRETO.Api.ClearingHouses.IClearingHousesApi, ClearingHousesApi>();
			container.RegisterSingleton<IClearingHouses, ClearingHouseStore>();
			container.RegisterSingleton<IApiAddLayer, ApiAddLayer>();
			container.RegisterSingleton<BRIRETO.Api.Contracts.Groups.IContractGroupsApi, Contracts.Groups.ContractGroupsApi>();
			container.RegisterSingleton<BRIRETO.Api.Contracts.Base.IBaseContractsApi, Contracts.Base.BaseContractsApi>();
			container.RegisterSingleton<BRIRETO.Api.Logging.ILoggingApi, Logging.LoggingApi>();
			container.RegisterSingleton<BRIRETO.Api.Users.IUsersApi, UsersApi>();
			container.RegisterSingleton<BRIRETO.Api.Accounts.IAccountsApi, Accounts.AccountsApi>();
			container.RegisterSingleton<BRIRETO.Api.Accounts.IWashAccountsApi, Accounts.Wash.WashAccountsApi>();
			// Margin.IMarginApi resolves under BRIRETO.Api.Impl first, then under BRIRETO.Api, by
			// the usual C# namespace lookup, while Margins.MarginApi names the Impl.Margins class.
			container.RegisterSingleton<Margin.IMarginApi, Margins.MarginApi>();
			container.RegisterSingleton<IValidateMarginCalculatorRequest, ValidateMarginCalculatorRequest>();
			container.RegisterSingleton<IRequestMarginCalculation, RequestMarginCalculation>();
			container.RegisterSingleton<ILoggedInUserSessions, LoggedInUserSessions>();
			container.RegisterSingleton<BRIRETO.Api.Connection.Sessions.ISessionsApi, Users.Sessions.SessionsApi>();
			// IDisconnectClient is bound here among the user and session services. Position in the
			// file has no effect on when Simple Injector builds it.
			container.RegisterSingleton<IDisconnectClient, DisconnectClient>();
			container.RegisterSingleton<BRIRETO.Api.Contracts.Lookup.ISymbolLookupApi, Contracts.Lookup.SymbolLookupApi>();
            #region Allocation
            // Allocation services are split between the interface and class bindings below and one
            // MultiRegister chain for the post-allocation block store.
            container.RegisterSingleton<IAllocationBlockTemplates, AllocationBlockTemplateStore>();
            container.RegisterSingleton<BRIRETO.Api.Allocation.IAllocationApi, Allocation.AllocationApi>();
            container.RegisterSingleton<PostAllocation.IPostAllocate, PostAllocation.PostAllocate>();
            container.RegisterSingleton<PostAllocation.IValidatePostAllocationInstructions, PostAllocation.ValidatePostAllocationInstructions>();
            // PostAllocationBlockStore is bound under its set, get and state interfaces together.
            // A writer using ISetPostAllocationBlock and a reader using IGetPostAllocationBlock
            // are both bound to this one type.
            container
                .MultiRegister<PostAllocationBlockStore>()
                .For<PostAllocation.Blocks.ISetPostAllocationBlock>()
                .For<PostAllocation.Blocks.IGetPostAllocationBlock>()
                .For<PostAllocation.Blocks.IGetPostAllocationState>()
                .Singleton();
            container.RegisterSingleton<Allocation.ISubmitAllocationBlocks, Allocation.SubmitAllocationBlocks>();
            container.RegisterSingleton<IValidateAllocationBlockTemplate, ValidateAllocationBlockTemplate>();
            container.RegisterSingleton<BRIRETO.Api.PostAllocation.IPostAllocationApi, PostAllocation.PostAllocationApi>();
            #endregion
			// The subscriptions API and its internal store are both singletons, so subscription
			// state held by SubscriptionsStore is shared by everything that depends on
			// ISubscriptions.
			container.RegisterSingleton<BRIRETO.Api.Subscriptions.ISubscriptionsApi, SubscriptionsApi>();
			container.RegisterSingleton<ISubscriptions, SubscriptionsStore>();
			container.RegisterSingleton<BRIRETO.Api.Orders.IOrdersApi, OrdersApi>();
			// Order lifecycle steps (accept, reject, complete, cancel) and command steps each have
			// their own interface and singleton class, so a consumer can depend on only the step
			// it needs.
			container.RegisterSingleton<IAcceptOrder, AcceptOrder>();
			container.RegisterSingleton<IRejectOrder, RejectOrder>();
			container.RegisterSingleton<ICompleteOrder, CompleteOrder>();
			container.RegisterSingleton<ICancelOrder, CancelOrder>();
			container.RegisterSingleton<IAcceptCommand, AcceptCommand>();
			container.RegisterSingleton<IGetCommand, GetCommand>();
			container.RegisterSingleton<IRejectCommand, RejectCommand>();

            #region Fill
            // Fill handling is split the same way into add, get and cancel, each a separate
            // singleton.
            container.RegisterSingleton<IAddFill, AddFill>();
            container.RegisterSingleton<IGetFill, GetFill>();
            container.RegisterSingleton<ICancelFill, CancelFill>();
            #endregion
            #region Traders
            container.RegisterSingleton<ITraderCategories, TraderCategoryStore>();
            #endregion

            #region Strategies
            // Strategy services follow. IStrategiesApi is bound without a namespace qualifier
            // because the using directive for BRIRETO.Api.Strategies makes it visible by its short
            // name.
            container.RegisterSingleton<IInitStrategies, InitStrategies>();
			container.RegisterSingleton<IStrategyTemplates, StrategyTemplateStore>();
			container.RegisterSingleton<IStrategies, StrategiesStore>();
			container.RegisterSingleton<IPendingStrategyLinks, PendingStrategyLinksStore>();
			container.RegisterSingleton<IProcessStrategyResponse, ProcessStrategyResponse>();
			container.RegisterSingleton<IStrategiesApi, StrategiesApi>();
			container.RegisterSingleton<IProcessStrategyLink, ProcessStrategyLink>();
			container.RegisterSingleton<IStartStrategy, StartStrategy>();
			container.RegisterSingleton<IValidateStrategyParams, ValidateStrategyParams>();
			container.RegisterSingleton<IStopStrategy, StopStrategy>();
			// ISendModifyRequest and IModifyOrder sit in the Strategies region of this file, but
			// region grouping has no effect on how Simple Injector resolves them.
			container.RegisterSingleton<ISendModifyRequest, SendModifyRequest>();
			container.RegisterSingleton<IModifyOrder, ModifyOrder>();
			#endregion

			// Order drafts get a public API, a validator and an update-links service, all
			// singletons.
			container.RegisterSingleton<BRIRETO.Api.Orders.Drafts.IOrderDraftsApi, Orders.Drafts.OrderDraftsApi>();
			container.RegisterSingleton<IValidateOrderDraft, ValidateOrderDraft>();
			container.RegisterSingleton<IUpdateOrderLinks, UpdateOrderLinks>();
			container.RegisterSingleton<IProcessOrderConfirmation, ProcessOrderConfirmation>();
			container.RegisterSingleton<BRIRETO.Api.Contracts.IContractsApi, ContractsApi>();
			// Continuous-contract rule submission and removal use the same Contracts.Continuous
			// qualifier. It resolves under BRIRETO.Api.Impl, which is also imported by a using
			// directive.
			container.RegisterSingleton<BRIRETO.Api.Contracts.Continuous.IContinuousContractsApi, Contracts.Continuous.ContinuousContractsApi>();
			container.RegisterSingleton<Contracts.Continuous.ISubmitContinuousContractRule, Contracts.Continuous.SubmitContinuousContractRule>();
			container.RegisterSingleton<Contracts.Continuous.IRemoveContinuousContractRule, Contracts.Continuous.RemoveContinuousContractRule>();
			// The margin-calculator request ID source is a singleton. Every
			// IGetNextMarginCalculatorRequestID consumer therefore reaches the same
			// MarginCalculatorRequestIDStore instance.
			container.RegisterSingleton<IGetNextMarginCalculatorRequestID, MarginCalculatorRequestIDStore>();
			container.RegisterSingleton<ISendOrder, SendOrder>();
            #region Configuration

            // BrandIDStore is bound under both its setter and getter interfaces. If the two
            // resolved to different objects, a brand ID set through one would not be readable
            // through the other.
            container
                .MultiRegister<BrandIDStore>()
                .For<ISetBrandID>()
                .For<IGetBrandID>()
                .Singleton();

            #endregion

            #region Utilities

            // Both the strings and the threading utility APIs are bound by fully qualified public
            // interface names.
            container.RegisterSingleton<BRIRETO.Api.Utils.IStringsApi, StringsApi>();

            #endregion

            #region Threading
            container.RegisterSingleton<BRIRETO.Api.Threading.IThreadingApi, ThreadingApi>();
			#endregion

			#region Subscriptions
			// The bar, tick, DOM, histogram and Greeks subscription APIs are bound together with
			// the factories for bar and tick durations and bar descriptions.
			container.RegisterSingleton<BRIRETO.Api.Subscriptions.Bars.IBarSubscriptionApi, Subscriptions.Bars.BarSubscriptionApi>();
			container.RegisterSingleton<BRIRETO.Api.Subscriptions.Bars.IBarDurationFactory, Subscriptions.Bars.BarDurationFactory>();
			container.RegisterSingleton<BRIRETO.Api.Subscriptions.Bars.IBarDescriptionFactory, Subscriptions.Bars.BarDescriptionFactory>();
			container.RegisterSingleton<BRIRETO.Api.Subscriptions.Ticks.ITickDurationFactory, Subscriptions.Ticks.TickDurationFactory>();
			container.RegisterSingleton<BRIRETO.Api.Subscriptions.Ticks.ITicksSubscriptionApi, Subscriptions.Ticks.TicksSubscriptionApi>();
			container.RegisterSingleton<BRIRETO.Api.Subscriptions.Doms.IDomSubscriptionApi, Subscriptions.Doms.DomSubscriptionApi>();
			container.RegisterSingleton<BRIRETO.Api.Subscriptions.Histograms.IHistogramSubscriptionApi, Subscriptions.Histograms.HistogramSubscriptionApi>();
			container.RegisterSingleton<BRIRETO.Api.Subscriptions.Greeks.IGreeksSubscriptionApi, Subscriptions.Greeks.GreeksSubscriptionApi>();
			// The unsubscribe and subscribe implementations are plain singletons behind their
			// interfaces. Classes named …Impl here avoid clashing with the interface short names.
			container.RegisterSingleton<IUnsubscribe, UnsubscribeImpl>();
			container.RegisterSingleton<ISubscribe, SubscribeImpl>();
			// PriceRestraints is a concrete-class singleton, resolved by its class type.
			container.RegisterSingleton<PriceRestraints>();
			// InternalOrderMsgEventStore is bound as both the sending interface and the event
			// interface, so sender and listeners resolve to the same type.
			container
				.MultiRegister<InternalOrderMsgEventStore>()
				.For<IInternalOrderMsgEvent>()
				.For<ISendInternalOrderMsg>()
				.Singleton();
			// The same sender-and-event pairing for internal price messages, on its own store type
			// separate from the order one.
			container
				.MultiRegister<InternalPriceMsgEventStore>()
				.For<IInternalPriceMsgEvent>()
				.For<ISendInternalPriceMsg>()
				.Singleton();
			// Subscription IDs come from one SubscriptionIDStore instance per container, shared by
			// all consumers of IGetNextSubscriptionID.
			container.RegisterSingleton<IGetNextSubscriptionID, SubscriptionIDStore>();
			container.RegisterSingleton<IContractSubscriptions, ContractSubscriptionStore>();
			#endregion

	
			#endregion

			#region Protocol Message Processing (Inbound)

			// The inbound protocol processors start here. Each Process… class is a singleton, so
			// any state it keeps between messages persists for the life of the container.
			container.RegisterSingleton<IGetAccountOrWash, GetAccountOrWash>();
			container.RegisterSingleton<ICreateBaseContract, CreateBaseContract>();
			container.RegisterSingleton<IProcessProductCalendarInfoMsg, ProcessProductCalendarInfoMsg>();
			container.RegisterSingleton<IProcessCurrencyRateMsg, ProcessCurrencyRateMsg>();
			container.RegisterSingleton<IGetNextSymbolLookupID, GetNextSymbolLookupID>();
			container.RegisterSingleton<ICanLock, CanLock>();
			// ISupportedCryptoAlgorithm and ICanLock are ordinary singleton bindings; their
			// behaviour lives in their classes, not in this file.
			container.RegisterSingleton<ISupportedCryptoAlgorithm, SupportedCryptoAlgorithm>();
			container.RegisterSingleton<IProcessTraderMsgs, ProcessTraderMsgs>();
			container.RegisterSingleton<ILinkAccounts, LinkAccounts>();
			container.RegisterSingleton<IProcessFillExtendedData, ProcessFillExtendedData>();
			container.RegisterSingleton<IProcessChatMessage, ProcessChatMessage>();
			container.RegisterSingleton<IProcessUsers, ProcessUsers>();
			container.RegisterSingleton<IProcessNotificationMessage, ProcessNotificationMessage>();
			container.RegisterSingleton<BRIRETO.Api.Subscriptions.Price.IPriceSubscriptionApi, PriceSubscriptionApi>();
			container.RegisterSingleton<ICreateSubscription, CreateSubscription>();
			container.RegisterSingleton<IProcessTicks, ProcessTicks>();
			container.RegisterSingleton<IProcessHistogramMsg, ProcessHistogramMsg>();
			container.RegisterSingleton<IGreekCalculationEnablement, GreekCalculationEnablement>();
			container.RegisterSingleton<IProcessPostAllocation, ProcessPostAllocation>();
			// AdvanceApi is bound under three interfaces at once: IAdvanceApi,
			// ISubscribeToApiAdvance and IApiInvoke.
			container
				.MultiRegister<AdvanceApi>()
				.For<IAdvanceApi>()
				.For<ISubscribeToApiAdvance>()
				.For<IApiInvoke>()
				.Singleton();
			container.RegisterSingleton<IProcessUpdateBalance, ProcessUpdateBalance>();
			container.RegisterSingleton<IProcessUpdateStatementBalance, ProcessUpdateStatementBalance>();
			// Position and margin processors are bound next to each other. Simple Injector builds
			// a class's dependencies when the class is first resolved, so a cycle among these
			// constructors would make resolution throw.
			container.RegisterSingleton<IOpenPositions, OpenPositions>();
			container.RegisterSingleton<IProcessPosition, ProcessPosition>();
			container.RegisterSingleton<IAfterMarginChanged, AfterMarginChanged>();
			container.RegisterSingleton<IProcessRisks, ProcessRisks>();
			container.RegisterSingleton<ISubmitRiskLimitData, SubmitRiskLimitData>();
			container.RegisterSingleton<IProcessPortfolioMargin, ProcessPortfolioMargin>();
			container.RegisterSingleton<IProcessMargin, ProcessMargin>();
			container.RegisterSingleton<IProcessContractMargin, ProcessContractMargin>();
			container.RegisterSingleton<IProcessQuote, ProcessQuote>();
			container.RegisterSingleton<IProcessOrderVersion, ProcessOrderVersion>();
			container.RegisterSingleton<IProcessConfirmCommand, ProcessConfirmCommand>();
			container.RegisterSingleton<IProcessPrice, ProcessPrice>();
			container.RegisterSingleton<IProcessOrderMessage, ProcessOrderMessage>();
			// UninitializedProcessOrderMessage and InitializedProcessOrderMessage are
			// concrete-class singletons next to the IProcessOrderMessage binding. Anything
			// depending on them must name the class, and each has one instance per container.
			container.RegisterSingleton<UninitializedProcessOrderMessage>();
			container.RegisterSingleton<InitializedProcessOrderMessage>();
			container.RegisterSingleton<IProcessOrderCreated, ProcessOrderCreated>();
			// Logging.Exceptions is resolved under BRIRETO.Api.Impl, the same relative lookup as
			// for the other Logging names.
			container.RegisterSingleton<Logging.Exceptions.ISendExceptionMsg, Logging.Exceptions.SendExceptionMsg>();
			container.RegisterSingleton<IUseHypoPL, UseHypoPLStore>();
			container.RegisterSingleton<IProcessAllocationBlock, ProcessAllocationBlock>();
			container.RegisterSingleton<IProcessContinuousContractOffset, ProcessContinuousContractOffset>();
			container.RegisterSingleton<IProcessContractResponse, ProcessContractResponse>();
			container.RegisterSingleton<IProcessContractsChanged, ProcessContractsChanged>();
			container.RegisterSingleton<IProcessContinuousContractRuleUpdate, ProcessContinuousContractRuleUpdate>();
			container.RegisterSingleton<IProcessInterestRates, ProcessInterestRates>();
			container.RegisterSingleton<IProcessCommandUpdate, ProcessCommandUpdate>();
			container.RegisterSingleton<IProcessOrderFill, ProcessOrderFill>();
			container.RegisterSingleton<IProcessBars, ProcessBars>();
			container.RegisterSingleton<IProcessOrderExtendedData, ProcessOrderExtendedData>();
			container.RegisterSingleton<IProcessDom, ProcessDom>();
			container.RegisterSingleton<IProcessImpliedVolatilityMsg, ProcessImpliedVolatilityMsg>();
			container.RegisterSingleton<IProcessOrderLoginResponse, ProcessOrderLoginResponse>();
			container.RegisterSingleton<IFillAllocationBlockDescriptions, FillAllocationBlockDescriptions>();
			container.RegisterSingleton<IProcessLoggedInUserClients, ProcessLoggedInUserClients>();
			container.RegisterSingleton<IHandleGFApiError, HandleGFApiError>();
			// IInitTalriTia is registered here inside Register, unlike ITalriTia itself, which
			// Compose adds only after Register returns.
			container.RegisterSingleton<IInitTalriTia, InitTalriTia>();
			container.RegisterSingleton<IGetPriceEventsInterval, GetPriceEventsInterval>();
			container.RegisterSingleton<IIsAdmin, IsAdmin>();
			container.RegisterSingleton<IResubscribeAll, ResubscribeAllImpl>();
			// The price connection is bound here, and its observer follows as a MultiRegister
			// chain.
			container.RegisterSingleton<IPriceConnection, PriceConnection>();
			// PriceConnectionObserver is bound as both the message interface and
			// ITakeNextPriceMsg, so both interfaces lead to the same type.
			container
				.MultiRegister<PriceConnectionObserver>()
				.For<IPriceConnectionMessages>()
				.For<ITakeNextPriceMsg>()
				.Singleton();
			container.RegisterSingleton<IGetRsaProvider, GetRsaProvider>();
			container.RegisterSingleton<IGetMachineID, MachineIDStore>();
			// Separate state machines for the price and the order connection, each a singleton.
			// The aggregate machine is registered near the end of the method as a concrete class.
			container.RegisterSingleton<IPriceConnectionStateMachine, PriceConnectionStateMachine>();
			container.RegisterSingleton<IOrderConnectionStateMachine, OrderConnectionStateMachine>();
			container.RegisterSingleton<IOrderConnection, OrderConnection>();
			// OrderConnectionObserver is bound as both IObserveOrderConnectionMessages and
			// ITakeNextOrderMsg, mirroring the price observer above.
			container
				.MultiRegister<OrderConnectionObserver>()
				.For<IObserveOrderConnectionMessages>()
				.For<ITakeNextOrderMsg>()
				.Singleton();
			// CurrentUserStore serves ISetCurrentUser and IGetCurrentUser, so the user set through
			// one interface is the user read through the other.
			container
				.MultiRegister<CurrentUserStore>()
				.For<ISetCurrentUser>()
				.For<IGetCurrentUser>()
				.Singleton();
			container.RegisterSingleton<IConnections, ConnectionStore>();
			// ProcessApi and ServerMessageLayer are concrete-class singletons, resolved by class
			// type with one instance each per container.
			container.RegisterSingleton<ProcessApi>();
			container.RegisterSingleton<ServerMessageLayer>();
			container.RegisterSingleton<IGetConnectionStateMachine, GetConnectionStateMachine>();
			container.RegisterSingleton<IOrderServerConnectionApi, OrderServerConnectionApi>();
			container.RegisterSingleton<IPriceServerConnectionApi, PriceServerConnectionApi>();
			// AggregateServerConnectionApi is a concrete-class singleton, registered right after
			// the order and price server connection APIs.
			container.RegisterSingleton<AggregateServerConnectionApi>();
			container.RegisterSingleton<IGetCertificate, GetCertificate>();
			container.RegisterSingleton<IProcessPriceMessage, ProcessPriceMessage>();
			container.RegisterSingleton<IProcessPriceEvents, ProcessPriceEvents>();
			container.RegisterSingleton<IProcessErrorMsg, ProcessErrorMsg>();
			container.RegisterSingleton<IConnectProtoClient, ConnectProtoClient>();
			// Auth challenge and login response processors exist separately for the order and the
			// price connection.
			container.RegisterSingleton<IProcessOrderAuthChallenge, ProcessOrderAuthChallenge>();
			container.RegisterSingleton<IProcessPriceLoginResponse, ProcessPriceLoginResponse>();
			container.RegisterSingleton<IProcessPrevPosition, ProcessPrevPosition>();
			container.RegisterSingleton<IProcessPriceAuthChallenge, ProcessPriceAuthChallenge>();
			container.RegisterSingleton<IGetConnectionContext, GetConnectionContext>();
			container.RegisterSingleton<IProcessCurrencies, ProcessCurrencies>();
			container.RegisterSingleton<IProcessAccounts, ProcessAccounts>();
			container.RegisterSingleton<ICreateCompound, CreateCompound>();
			container.RegisterSingleton<IOrderDraftToString, OrderDraftToString>();
			container.RegisterSingleton<BRIRETO.Api.Messaging.IMessagingApi, Messaging.MessagingApi>();
			container.RegisterSingleton<PositionRevisionStore>();
			// ReportExceptionsEnabledStore is bound as both the setter and the query interface for
			// exception reporting, so a value set through ISetExceptionReporting is the one
			// IIsExceptionReportingEnabled reads.
			container
				.MultiRegister<Logging.Exceptions.ReportExceptionsEnabledStore>()
				.For<Logging.Exceptions.ISetExceptionReporting>()
				.For<Logging.Exceptions.IIsExceptionReportingEnabled>()
				.Singleton();
			container.RegisterSingleton<BRIRETO.Api.Traders.ITradersApi, TradersApi>();
			container.RegisterSingleton<BRIRETO.Api.Traders.Categories.ITraderCategoriesApi, TraderCategoriesApi>();
			// One IApiSubscribe… binding for each subscription kind: ticks, bars, histogram, DOM,
			// price and Greeks.
			container.RegisterSingleton<IApiSubscribeTicks, ApiSubscribeTicks>();
			container.RegisterSingleton<IApiSubscribeBars, ApiSubscribeBars>();
			container.RegisterSingleton<IApiSubscribeHistogram, ApiSubscribeHistogram>();
			container.RegisterSingleton<IApiSubscribeDom, ApiSubscribeDom>();
			container.RegisterSingleton<IApiSubscribePrice, ApiSubscribePrice>();
			container.RegisterSingleton<IApiSubscribeGreeks, ApiSubscribeGreeks>();
			container.RegisterSingleton<IMessageManager, MessageManager>();
			// The public contract load API is bound here; the request, ID and response services it
			// can rely on are in the Contract Load region just below.
			container.RegisterSingleton<BRIRETO.Api.Contracts.Load.IContractLoadApi, ContractLoadApi>();
			#endregion

			#region Contract Load
			// Contract load requests, their ID source and response processing are three separate
			// singletons.
			container.RegisterSingleton<IRequestContractLoad, RequestContractLoad>();
			container.RegisterSingleton<IGetNextContractLoadRequestID, ContractLoadRequestIDStore>();
			container.RegisterSingleton<IProcessContractLoadResponse, ProcessContractLoadResponse>();
			#endregion

			#region Allocation
			// A second Allocation region, separate from the one above, holding only
			// ICreateAllocationBlock. A duplicate binding of any interface across the two regions
			// would still throw.
			container.RegisterSingleton<ICreateAllocationBlock, CreateAllocationBlock>();
			#endregion

			#region Margin Calculator
			// Margin-calculator results, user status and allocation block description messages
			// each get one processor binding.
			container.RegisterSingleton<IProcessMarginCalculatorResultMsg, ProcessMarginCalculatorResultMsg>();
			#endregion
			
			#region User Status
			container.RegisterSingleton<IProcessUserStatusMsg, ProcessUserStatusMsg>();
			#endregion

			#region Allocation Block Descriptions
			container.RegisterSingleton<IProcessAllocationBlockDescsMsg, ProcessAllocationBlockDescsMsg>();
			#endregion

			#region Volatility Quotes
			// Volatility quotes: a store, a message processor, subscribe and unsubscribe services,
			// and the public IContractVolatilityApi, which comes from the
			// BRIRETO.Api.Contracts.Volatility using directive.
			container.RegisterSingleton<IContractVolatilities, ContractVolatilitiesStore>();
			container.RegisterSingleton<IProcessContractVolatilityMsg, ProcessContractVolatilityMsg>();
			container.RegisterSingleton<ISubscribeVolatility, SubscribeVolatility>();
			container.RegisterSingleton<IUnsubscribeVolatility, UnsubscribeVolatility>();
			container.RegisterSingleton<IContractVolatilityApi, ContractVolatilityApi>();
			#endregion

			#region Option Calculation Settings
			// Option calculation settings are kept in singleton stores, so a setting changed
			// through one consumer is seen by every other consumer in the same container.
			container.RegisterSingleton<IOptionsPLModeStore, OptionsPLModeStore>();
			container.RegisterSingleton<IOptionVolatilitySourceStore, OptionVolatilitySourceStore>();
			container.RegisterSingleton<IGreekCalculationSettings, GreekCalculationSettings>();
			container.RegisterSingleton<BRIRETO.Api.Options.IOptionsApi, Options.OptionsApi>();
			// IRecalculatePositions is bound among the option settings; it is a singleton like
			// every other binding in this method.
			container.RegisterSingleton<IRecalculatePositions, RecalculatePositions>();
			#endregion

			// AggregateConnectionStateMachine is registered by concrete class, so consumers take
			// the class type directly.
			container.RegisterSingleton<AggregateConnectionStateMachine>();

			#region Threading and Time Components
			// IGetTime is a singleton binding, so every consumer of the interface within one
			// container resolves to the same GetTime instance.
			container.RegisterSingleton<IGetTime, GetTime>();
			container.RegisterSingleton<IProcessDisconnectMsg, ProcessDisconnectMsg>();
			#endregion Threading and Time Components
			// Returns the same container that was passed in, which Compose then uses to add
			// ITalriTia.
			return container;
		}

    }
}
