/*
 * Rebuilds the client's in-memory trading state from one order-login response message. Process
 * first empties price events, open positions, continuous subscriptions and the subscription list.
 * It then hands each section of the message, in a fixed order, to a private Init overload or to a
 * dedicated processor. Many overloads clear their store before refilling it. Reference data such
 * as exchanges, currencies, accounts and traders loads before contract groups, base contracts and
 * contracts; those load before orders and their commands, versions and states, and then
 * strategies, margins, positions, fills, user data and chat. Per-item failures go to the error
 * handler while loading continues. An exception stops the load and disconnects; otherwise the
 * connection state machine is told the login was processed, and the timings are logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Msgs.Order.Received.Strategies;
using BRIRETO.Domain.Common;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl.Allocation;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Contracts.Continuous;
using BRIRETO.Api.Impl.Contracts.Groups;
using BRIRETO.Api.Impl.Contracts.Lookup;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Currencies;
using BRIRETO.Api.Impl.Exchanges;
using BRIRETO.Api.Impl.Exchanges.Entitlement;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messaging.Chat;
using BRIRETO.Api.Impl.Messaging.Notifications;
using BRIRETO.Api.Impl.Messaging.Notifications.Channels;
using BRIRETO.Api.Impl.Options;
using BRIRETO.Api.Impl.Subscriptions;
using BRIRETO.Api.Impl.Subscriptions.Price;
using BRIRETO.Api.Impl.Users;
using BRIRETO.Api.Impl.Margins;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Impl.Subscriptions.Continuous;
using BRIRETO.Api.Impl.Strategies;
using BRIRETO.Api.Impl.Strategies.Processing;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Impl.PostAllocation;
using BRIRETO.Api.Impl.ClearingHouses;
using BRIRETO.Api.Impl.Config;
using BRIRETO.Api.Impl.Balances;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.Orders.Versions;
using BRIRETO.Api.Impl.Traders;
using BRIRETO.Api.Impl.Traders.Categories;
using BRIRETO.Api.Impl.Users.Sessions;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Impl.InterestRates;
using BRIRETO.Api.Impl.Risk;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Msgs.Accounts;
using BRIRETO.Api.Msgs.Allocation;
using BRIRETO.Api.Msgs.Allocation.Desc;
using BRIRETO.Api.Msgs.ClearingHouses;
using BRIRETO.Api.Msgs.Commissions;
using BRIRETO.Api.Msgs.Connection;
using BRIRETO.Api.Msgs.Contracts.Base;
using BRIRETO.Api.Msgs.Contracts.Continuous;
using BRIRETO.Api.Msgs.Currencies;
using BRIRETO.Api.Msgs.Exchanges;
using BRIRETO.Api.Msgs.Messaging;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Messages;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Order.Received.Risk;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Msgs.Strategies;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Msgs.Traders;
using BRIRETO.Api.Msgs.Users;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Traders.Categories;
using BRIRETO.Api.Users;
using static BRIRETO.EnumerableTExtensions;
using static LanguageExt.ValidationT_Extensions;

namespace BRIRETO.Api.Impl.Messages.Order
{
	/// <summary>
	/// Turns the login response into populated stores by calling its many injected stores and
	/// processors, so all of its state lives in those dependencies.
	/// </summary>
	class ProcessOrderLoginResponse : IProcessOrderLoginResponse
	{
		readonly IApiLog _apiLog;
		readonly IContracts _contracts;
		readonly IBaseContracts _baseContracts;
		readonly ITasBaseContractSymbols _tasBaseContractSymbols;
		readonly IContinuousSubscriptionMachine _continuousSubscriptionMachine;
		readonly IAddOrderState _addOrderState;
		readonly IExchanges _exchanges;
		readonly IContractGroups _contractGroups;
		readonly IAddContract _addContract;
		readonly IAddBaseContract _addBaseContract;
		readonly IUserRelations _userRelations;
		readonly ITraders _traders;
		readonly IOrders _orders;
		readonly ClientVolatilityCalculator _clientVolatilityCalculator;
		readonly IPendingSymbolLookupTasks _pendingSymbolLookupTasks;
		readonly ISymbolLookupRequestStore _lookupRequestStore;
		readonly IProperties _properties;
		readonly IDataFeedEntitlements _dataFeedEntitlements;
		readonly IPriceEvents _priceEvents;
		readonly INotificationChannels _channels;
		readonly IClearingHouses _clearingHouses;
		readonly ISubscriptions _subscriptions;
		readonly ITraderCategories _traderCategories;
		readonly IInitStrategies _initStrategies;
		readonly PriceRestraints _priceRestraints;
		readonly IProcessCurrencyRateMsg _processCurrencyRateMsg;
		readonly IProcessTraderMsgs _processTraderMsgs;
		readonly IProcessChatMessage _processChatMessage;
		readonly IProcessUsers _processUsers;
		readonly IProcessNotificationMessage _processNotificationMessage;
		readonly IProcessPostAllocation _processPostAllocation;
		readonly IProcessUpdateBalance _processUpdateBalance;
		readonly IProcessUpdateStatementBalance _processUpdateStatementBalance;
		readonly IOpenPositions _openPositions;
		readonly IProcessPosition _processPosition;
		readonly IProcessRisks _processRisks;
		readonly IProcessPortfolioMargin _processPortfolioMargin;
		readonly IProcessMargin _processMargin;
		readonly IProcessOrderCreated _processOrderCreated;
		readonly IProcessAllocationBlock _processAllocationBlock;
		readonly IProcessInterestRates _processInterestRates;
		readonly IProcessOrderFill _processOrderFill;
		readonly IProcessOrderExtendedData _processOrderExtendedData;
		readonly IFillAllocationBlockDescriptions _fillAllocationBlockDescriptions;
		readonly IProcessLoggedInUserClients _processLoggedInUserClients;
		readonly IProcessPrevPosition _processPrevPosition;
		readonly IOrderConnectionStateMachine _connectionStateMachine;
		readonly IProcessOrderVersion _processOrderVersion;
		readonly IProcessCurrencies _processCurrencies;
		readonly IProcessAccounts _processAccounts;
		readonly IHandleGFApiError _handleGFApiError;

		/// <summary>
		/// Each read of this property builds a fresh delegate that resolves exchange IDs through
		/// the current exchanges store, so it only finds exchanges once the exchanges section has
		/// been loaded.
		/// </summary>
		Func<DataFeedEntitlementMsg, DataFeedEntitlement> ToDomainDataFeedEntitlement =>
			(DataFeedEntitlementMsg message) => MessageToDomainTransforms.ToDomain((ExchangeID id) => _exchanges.Get(id), message);

		/// <summary>
		/// Only stores the injected dependencies; no work happens until Process is called.
		/// </summary>
		public ProcessOrderLoginResponse(
			IApiLog apiLog,
			IContracts contracts,
			IBaseContracts baseContracts,
			ITasBaseContractSymbols tasBaseContractSymbols,
			IContinuousSubscriptionMachine continuousSubscriptionMachine,
			IAddOrderState addOrderState,
			IExchanges exchanges,
			IContractGroups contractGroups,
			IAddContract addContract,
			IAddBaseContract addBaseContract,
			IUserRelations userRelations,
			ITraders traders,
			IOrders orders,
			ClientVolatilityCalculator clientVolatilityCalculator,
			IPendingSymbolLookupTasks pendingSymbolLookupTasks,
			ISymbolLookupRequestStore lookupRequestStore,
			IProperties properties,
			IDataFeedEntitlements dataFeedEntitlements,
			IPriceEvents priceEvents,
			INotificationChannels channels,
			IClearingHouses clearingHouses,
			ISubscriptions subscriptions,
			ITraderCategories traderCategories,
			IInitStrategies initStrategies,
			PriceRestraints priceRestraints,
			IProcessCurrencyRateMsg processCurrencyRateMsg,
			IProcessTraderMsgs processTraderMsgs,
			IProcessChatMessage processChatMessage,
			IProcessUsers processUsers,
			IProcessNotificationMessage processNotificationMessage,
			IProcessPostAllocation processPostAllocation,
			IProcessUpdateBalance processUpdateBalance,
			IProcessUpdateStatementBalance processUpdateStatementBalance,
			IOpenPositions openPositions,
			IProcessPosition processPosition,
			IProcessRisks processRisks,
			IProcessPortfolioMargin processPortfolioMargin,
			IProcessMargin processMargin,
			IProcessOrderCreated processOrderCreated,
			IProcessAllocationBlock processAllocationBlock,
			IProcessInterestRates processInterestRates,
			IProcessOrderFill processOrderFill,
			IProcessOrderExtendedData processOrderExtendedData,
			IFillAllocationBlockDescriptions fillAllocationBlockDescriptions,
			IProcessLoggedInUserClients processLoggedInUserClients,
			IProcessPrevPosition processPrevPosition,
			IOrderConnectionStateMachine orderConnectionStateMachine,
			IProcessOrderVersion processOrderVersion,
			IProcessCurrencies processCurrencies,
			IProcessAccounts processAccounts,
			IHandleGFApiError handleGFApiError
		)
		{
			_apiLog = apiLog;
			_contracts = contracts;
			_baseContracts = baseContracts;
			_tasBaseContractSymbols = tasBaseContractSymbols;
			_continuousSubscriptionMachine = continuousSubscriptionMachine;
			_addOrderState = addOrderState;
			_exchanges = exchanges;
			_contractGroups = contractGroups;
			_addContract = addContract;
			_addBaseContract = addBaseContract;
			_userRelations = userRelations;
			_traders = traders;
			_orders = orders;
			_clientVolatilityCalculator = clientVolatilityCalculator;
			_pendingSymbolLookupTasks = pendingSymbolLookupTasks;
			_lookupRequestStore = lookupRequestStore;
			_properties = properties;
			_dataFeedEntitlements = dataFeedEntitlements;
			_priceEvents = priceEvents;
			_channels = channels;
			_clearingHouses = clearingHouses;
			_subscriptions = subscriptions;
			_traderCategories = traderCategories;
			_initStrategies = initStrategies;
			_priceRestraints = priceRestraints;
			_processCurrencyRateMsg = processCurrencyRateMsg;
			_processTraderMsgs = processTraderMsgs;
			_processChatMessage = processChatMessage;
			_processUsers = processUsers;
			_processNotificationMessage = processNotificationMessage;
			_processPostAllocation = processPostAllocation;
			_processUpdateBalance = processUpdateBalance;
			_processUpdateStatementBalance = processUpdateStatementBalance;
			_openPositions = openPositions;
			_processPosition = processPosition;
			_processRisks = processRisks;
			_processPortfolioMargin = processPortfolioMargin;
			_processMargin = processMargin;
			_processOrderCreated = processOrderCreated;
			_processAllocationBlock = processAllocationBlock;
			_processInterestRates = processInterestRates;
			_processOrderFill = processOrderFill;
			_processOrderExtendedData = processOrderExtendedData;
			_fillAllocationBlockDescriptions = fillAllocationBlockDescriptions;
			_processLoggedInUserClients = processLoggedInUserClients;
			_processPrevPosition = processPrevPosition;
			_connectionStateMachine = orderConnectionStateMachine;
			_processOrderVersion = processOrderVersion;
			_processCurrencies = processCurrencies;
			_processAccounts = processAccounts;
			_handleGFApiError = handleGFApiError;
		}

		public void Process(OrderLoginResponseMsg initMsg)
		{
			LogCore("Loading");

			// Timing is split at the point where API loading ends, so the final log line can
			// report API work and client-side startup separately.
			var loadStart = DateTime.Now;

			try
			{
				// Price restraints are registered before anything is cleared or loaded, so they
				// are in place for every later step.
				_priceRestraints.Register(initMsg.PriceRestraints.NotNull());

				// State from any previous session is dropped before the new data is loaded.
				_openPositions.Clear();
				_priceEvents.Clear();
				// Continuous subscription tasks are stopped before the subscription list is
				// cleared, because GetContinuousSubscriptions reads them from that list; clearing
				// first would leave those tasks running with no way to find them.
				StopContinuousSubscriptionsTasks();
				_continuousSubscriptionMachine.Reset();
				_subscriptions.Clear();

				// Exchanges go first because data-feed entitlements and other sections further
				// down refer to exchanges by ID.
				Init(initMsg.Exchanges);
				Init(initMsg.Currencies);
				Init(initMsg.CurrencyRates);
				Init(initMsg.InterestRates);
				Init(initMsg.ClearingHouses);
				Init(initMsg.Accounts);
				Init(initMsg.UserCategories);
				// Traders are loaded here into the traders store; the same trader list is read
				// again further down to fill user relations.
				InitTraders(initMsg.Traders);
				Init(initMsg.ContractGroups);
				Init(initMsg.BaseContracts);
				Init(initMsg.Contracts);
				// Commissions must follow base contracts: each commission is attached by looking
				// up its base contract, and any base contract not yet loaded only produces a log
				// line.
				Init(initMsg.Commissions);
				InitOrders(initMsg);
				// Commands follow orders because InitCommand looks each order up by ID and
				// silently drops commands for orders it cannot find.
				Init(initMsg.Commands);
				Init(initMsg.Versions);
				Init(initMsg.OrderStates);
				Init(initMsg.Strategies, initMsg.StrategyParamsList);
				Init(initMsg.StrategyTemplates);
				Init(initMsg.StrategyLinks);
				Init(initMsg.Margins);
				InitPositions(initMsg.Positions);
				Init(initMsg.CashHistory);
				Init(initMsg.StatementBalances);
				Init(initMsg.PortfolioMargins);
				InitPrevPositions(initMsg.PrevPositions);
				Init(initMsg.Fills);
				Init(initMsg.AllocBlocks);
				Init(initMsg.OrderExtData);
				Init(initMsg.PostAllocationInstructions);
				Init(initMsg.Relations);
				// This runs after the relations section, and it skips any user ID already present
				// in the user relations, so entries loaded earlier win over names taken from
				// trader records.
				InitUserTraders(initMsg.Traders);
				Init(initMsg.ReadChannels, initMsg.WriteChannels);
				Init(initMsg.UserProperties);
				Init(initMsg.NotificationMessages);

				// The current user is built from the message's own user data and is shared by chat
				// initialisation and the connection state machine.
				var currentUser = CreateCurrentUser(initMsg);
				InitChat(initMsg.ChatMessages, currentUser);

				Init(initMsg.RiskLimits);
				Init(initMsg.AllocationBlocks);
				// User continuous contract rules attach to base contracts, so they need the base
				// contracts loaded above.
				Init(initMsg.UserContinuousContractRules);
				Init(initMsg.DataFeedEntitlements);
				Init(initMsg.LoggedUserClients);

				// Symbol lookups are cleared only after contracts have been reloaded, so no
				// pending lookup from before this login carries over.
				_pendingSymbolLookupTasks.Clear();
				_lookupRequestStore.Clear();

				var apiLoaded = DateTime.Now;
				var apiMs = (apiLoaded - loadStart).TotalMilliseconds;

				// The state machine hears about a successful login only after every section has
				// loaded; an exception anywhere above skips this call.
				_connectionStateMachine.OnLoginProcessed(currentUser);

				_clientVolatilityCalculator.Start();

				// The client time includes OnLoginProcessed and starting the volatility
				// calculator. For example, with a load start at 0 ms, API loading done at 120 ms
				// and the end at 150 ms, the log reads "API: 120ms, Client: 30ms".
				var clientMs = (DateTime.Now - apiLoaded).TotalMilliseconds;

				LogCore($"Loaded, API: {apiMs}ms, Client: {clientMs}ms");
			}
			catch (Exception ex)
			{
				// Any exception ends the load at the failing section: earlier sections stay
				// loaded, later ones are not. The error is reported first, and then a disconnect
				// carrying the exception is raised.
				_handleGFApiError.Handle("Login error", ex);
				_connectionStateMachine.OnDisconnect(new LoginErrorDisconnectionContext(ex));
			}
		}

		void Init(List<LoggedInUserSessionMsg> loggedInUserSessionMsgs)
		{
			_processLoggedInUserClients.Process(loggedInUserSessionMsgs.NotNull().ToList());
		}

		void Init(List<AllocationBlockDescMsg> allocationBlockDescMsgs)
		{
			_fillAllocationBlockDescriptions.Fill(allocationBlockDescMsgs.NotNull().ToList());
		}

		void Init(List<NotificationStatusMsg> notificationMsgs)
		{
			_processNotificationMessage.ProcessInit(notificationMsgs.NotNull().ToList());
		}

		void Init(List<UserMsg> userMsgs)
		{
			// ProcessInit returns a result whose failures are turned into a sequence, and each
			// failure is reported; successful results need no further handling here.
			_processUsers.ProcessInit(userMsgs.NotNull().ToList()).FailToSeq().ForEach(_handleGFApiError.Handle);
		}

		void Init(List<PostAllocationInstructionsMsg> postAllocationInstructionsMsgs)
		{
			// Post-allocation instructions are only stored here, one message at a time.
			postAllocationInstructionsMsgs.NotNull().ForEach(_processPostAllocation.Store);
		}

		void Init(List<OrderExtendedDataMsg> extendedDataMsgs)
		{
			extendedDataMsgs.NotNull().ForEach(_processOrderExtendedData.Process);
		}

		void Init(List<AllocationBlockMsg> allocationBlockMsgs)
		{
			// Each allocation block is processed into a result, the results are sequenced into
			// one, and each failure in it is passed to the error handler without stopping the
			// other blocks.
			allocationBlockMsgs
				.NotNull()
				.Map(_processAllocationBlock.Process)
				.Sequence()
				.FailToSeq()
				.ForEach((error) => { _handleGFApiError.Handle(error); });
		}

		void Init(List<OrderFillMsg> fillMsgs)
		{
			// A null fills list becomes None and is skipped entirely; otherwise the whole list
			// goes to the fill processor in one call.
			Prelude.Optional(fillMsgs)
				.IfSome(msg => { _processOrderFill.ProcessInit(msg); });
		}

		void Init(List<StrategyLinkMsg> strategyLinkMsgs)
		{
			_initStrategies.InitLinks(strategyLinkMsgs.NotNull().ToList());
		}

		void Init(List<StrategyMsg> strategyMsgs, List<StrategyParamsMsg> strategyParamsMsgs)
		{
			// The strategy parameter list is passed before the strategy list, in the reverse of
			// this method's parameter order.
			_initStrategies.InitActiveStrategies(
				strategyParamsMsgs.NotNull().ToList(),
				strategyMsgs.NotNull().ToList());
		}

		void Init(List<StrategyTemplateMsg> strategyTemplateMsgs)
		{
			_initStrategies.InitTemplates(strategyTemplateMsgs.NotNull().ToList());
		}

		void InitChat(List<ChatMsg> chatMsgs, CurrentUser currentUser)
		{
			// Chat history is processed with the current user, which is why it is loaded after
			// CreateCurrentUser rather than with the other sections.
			_processChatMessage.ProcessInit(chatMsgs.NotNull(), currentUser);
		}

		void Init(RiskRequestMsg riskRequestMsg)
		{
			// ProcessInit receives a callback that collects actions into deferred. The error
			// handler given to DeferredActions reports an exception together with this risk
			// request, and disposal happens when the using block ends, after ProcessInit has
			// returned.
			using (var deferred = new DeferredActions(e =>
			{
				_handleGFApiError.Handle(riskRequestMsg, e);
			}))
			{
				// A null risk request is skipped and no deferred actions are collected.
				Prelude.Optional(riskRequestMsg)
					.IfSome(msg =>
					{
						_processRisks.ProcessInit(msg, a => { deferred.Defer(a); });
					});
			}
		}

		void Init(List<UserPropertyMsg> userPropertyMsgs)
		{
			// User properties are replaced, not merged: the store is emptied, then each name and
			// value pair from the message is added.
			_properties.Clear();

			userPropertyMsgs
				.NotNull()
				.ForEach(prop =>
				{
					_properties.Add(prop.Name, prop.Value);
				});
		}

		void Init(List<PortfolioMarginMsg> portfolioMarginMsgs)
		{
			portfolioMarginMsgs.NotNull().ForEach(_processPortfolioMargin.ProcessInit);
		}

		void Init(List<CashBalanceMsg> balanceMsgs)
		{
			balanceMsgs.NotNull().ForEach(_processUpdateBalance.ProcessInit);
		}

		void Init(List<StatementBalanceMsg> balanceMsgs)
		{
			balanceMsgs.NotNull().ForEach(_processUpdateStatementBalance.ProcessInit);
		}

		void InitPositions(List<PositionMsg> positionMsgs)
		{
			positionMsgs.NotNull().ForEach(_processPosition.Init);
		}

		void InitPrevPositions(List<PositionMsg> positionMsgs)
		{
			// Previous-day positions go through their own processor, separate from the current
			// positions loaded earlier.
			positionMsgs.NotNull().ForEach(pos =>
			{
				_processPrevPosition.Process(pos);
			});
		}

		void Init(List<MarginMsg> marginMsgs)
		{
			marginMsgs
				.NotNull()
				.ForEach(_processMargin.ProcessInit);
		}

		void Init(List<OrderStateMsg> stateMsgs)
		{
			// Each order state is added through the initial-load path rather than the live update
			// path.
			stateMsgs.NotNull().ForEach(state =>
			{
				_addOrderState.AddInit(state);
			});
		}

		void Init(List<NewOrderVersionMsg> orderVersionMsgs)
		{
			orderVersionMsgs
				.NotNull()
				.ForEach(_processOrderVersion.ProcessInit);
		}

		void Init(List<OrderCommandMsg> commandMsgs)
		{
			commandMsgs
				.NotNull()
				.ForEach(InitCommand);
		}

		/// <summary>
		/// The command message's raw order ID is wrapped as an OrderID. If no such order exists,
		/// the command is dropped with no log; otherwise the order's commands are set from a
		/// command built from both the message and the order.
		/// </summary>
		void InitCommand(OrderCommandMsg commandMsg)
		{
			_orders.Get(OrderID.Create(commandMsg.OrderID)).IfSome(order =>
			{
				order.Commands.Set(CommandFuncs.CreateInitial(commandMsg, order));
			});
		}

		void InitOrders(OrderLoginResponseMsg initdata)
		{
			// Orders, order links and OCO links are copied to lists and handed to the order
			// processor together in one call.
			var orders = initdata.Orders.NotNull().ToList();
			var orderLinks = initdata.OrderLinks.NotNull().ToList();
			var ocoOrderLinks = initdata.OCOOrderLinks.NotNull().ToList();

			_processOrderCreated.ProcessInit(orders, orderLinks, ocoOrderLinks);
		}

		void InitTraders(List<TraderMsg> traderMsgs)
		{
			// Traders are cleared before the new list is processed; each error the processor
			// returns is reported, and the remaining traders still load.
			_traders.Clear();

			_processTraderMsgs.Process(traderMsgs.NotNull().ToList())
				.ForEach(error => { _handleGFApiError.Handle(error); });
		}

		void Init(List<TraderCategoryMsg> traderCategoryMsgs)
		{
			// Categories are converted straight to domain objects, with the numeric ID wrapped as
			// TraderCategoryID, and the whole set is given to the store at once.
			_traderCategories.Set(
				traderCategoryMsgs
					.NotNull()
					.Select(cat => new TraderCategory(TraderCategoryID.Create(cat.ID), cat.Name)).ToList());
		}

		void Init(List<AccountMsg> accountMsgs)
		{
			_processAccounts.ProcessInit(accountMsgs.NotNull().ToList());
		}

		void Init(InterestRatesChangedMsg interestRatesMsg)
		{
			Prelude.Optional(interestRatesMsg).IfSome(msg =>
			{
				_processInterestRates.ProcessInit(msg);
			});
		}

		void Init(List<CurrencyRateMsg> currencyRateMsgs)
		{
			currencyRateMsgs.NotNull().ForEach(rate =>
			{
				_processCurrencyRateMsg.ProcessInit(rate);
			});
		}

		void Init(List<CurrencyMsg> currencyMsgs)
		{
			// The currency list is passed on as received, with no NotNull step.
			_processCurrencies.Process(currencyMsgs);
		}

		void Init(List<ContractGroupMsg> contractGroups)
		{
			_contractGroups.Clear();

			// Groups are copied to a list, converted to domain objects and added after the store
			// has been cleared.
			contractGroups.NotNull().ToList().Select(MessageToDomainTransforms.ToDomain).ForEach(_contractGroups.Add);
		}

		void Init(List<CommissionRecordMsg> commissionMsgs)
		{
			commissionMsgs.NotNull().ForEach(comm =>
			{
				// If the base contract exists, its commission is replaced; if not, a line is
				// logged. For example, base contract ID 12 missing gives "BaseContract 12 not
				// found for commission …" with the commissions value filled in.
				_baseContracts.Get(BaseContractID.Create(comm.BaseContractID)).Match(
					bc => { bc.Commission = comm.Commissions; },
					() => { LogCore("BaseContract {0} not found for commission {1}", comm.BaseContractID, comm.Commissions); });
			});
		}

		void Init(List<DataFeedEntitlementMsg> dataFeedEntitlementMsgs)
		{
			_dataFeedEntitlements.Clear();

			dataFeedEntitlementMsgs.NotNull().Select(ToDomainDataFeedEntitlement).ForEach(_dataFeedEntitlements.Add);
		}

		void Init(List<ClearingHouseMsg> clearingHouseMsgs)
		{
			_clearingHouses.Clear();

			clearingHouseMsgs.NotNull().ToList().Select(MessageToDomainTransforms.ToDomain)
				.ForEach(_clearingHouses.Add);
		}

		void Init(List<ExchangeMsg> exchanges)
		{
			_exchanges.Clear();

			exchanges.NotNull().Select(MessageToDomainTransforms.ToDomain).ForEach(_exchanges.Add);
		}

		void Init(
			List<NotificationChannelMsg> readChannels,
			List<NotificationChannelMsg> writeChannels)
		{
			_channels.Clear();

			// Read and write channels end up in one store, read channels first, after the store
			// has been cleared.
			Enumerable.Concat(
				readChannels.NotNull(),
				writeChannels.NotNull())
				.Select(MessageToDomainTransforms.ToDomain)
				.ForEach(ch =>
				{
					_channels.Add(ch);
				});
		}

		void Init(IReadOnlyList<BaseContractMsg> baseContractMsgs)
		{
			// Both the base contract store and the TAS symbol store are emptied before the base
			// contracts are re-added one by one.
			_baseContracts.Clear();
			_tasBaseContractSymbols.Clear();
			baseContractMsgs.NotNull().ForEach(tbc =>
			{
				_addBaseContract.Add(tbc);
			});
		}

		void Init(IReadOnlyList<ContractMsg> contractMsgs)
		{
			// Contracts are cleared and then re-added one message at a time through the contract
			// adder.
			_contracts.Clear();

			contractMsgs.NotNull().ForEach(contract =>
			{
				_addContract.Add(contract);
			});
		}

		void InitUserTraders(List<TraderMsg> traderMsgs)
		{
			// Traders are split by whether their name is null. Named traders whose user ID is not
			// yet in the relations get a User with the flag set to false. Traders with a null name
			// are reported in a single message with their IDs joined by commas, for example
			// "Trader has null name: 7,9".
			traderMsgs
				.NotNull()
				.Bifurcate(trader => trader.Name != null,
					valid =>
					{
						valid
							.Select((TraderMsg trader) => new { ID = UserID.Create(trader.ID), Name = trader.Name })
							.Where(trader => !_userRelations.ContainsKey(trader.ID))
							.ForEach(trader =>
							{
								_userRelations.Set(new User(trader.ID, trader.Name, false));
							});
					},
					invalid =>
					{
						_handleGFApiError.Handle(
							"Trader has null name: " + string.Join(",",
								invalid.Select(i => i.ID)));
					});
		}

		/// <summary>
		/// Formats the message with string.Format before logging, so the placeholders {0}, {1} and
		/// so on must match the arguments given.
		/// </summary>
		internal void LogCore(string msg, params object[] args)
		{
			LogCore(string.Format(msg, args));
		}

		/// <summary>
		/// Writes to the core API log and returns the Unit from that call, which lets it be used
		/// inside functional pipelines.
		/// </summary>
		internal Unit LogCore(string msg)
		{
			return _apiLog.LogCore(msg);
		}

		void Init(List<ContinuousContractRuleMsg> continuousContractRuleMsgs)
		{
			// Each rule is wrapped in its own try block, so one failing rule is logged and the
			// remaining rules still load. A rule whose base contract is missing is skipped without
			// a log line.
			continuousContractRuleMsgs.NotNull().ForEach(rule =>
			{
				try
				{
					_baseContracts.Get(BaseContractID.Create(rule.BaseContractID)).IfSome(baseContract =>
					{
						// ValueUnsafe unwraps the created rule; any exception it raises here is
						// caught below.
						baseContract.SetUserContinuousContractRule(ContinuousContractRuleFactories.CreateUserDefined(rule).ValueUnsafe());
					});
				}
				catch (Exception ex)
				{
					// The log entry includes a dump of the rule's fields and the exception.
					LogCore("Cannot create ContinuousContractRule. Rule: {0}\nException: {1}", Dump.Fields<ContinuousContractRuleMsg>(rule, false), ex);
				}
			});
		}

		void StopContinuousSubscriptionsTasks()
		{
			// Stops the running task of every continuous subscription currently in the
			// subscription list.
			foreach (var continuousSubscription in GetContinuousSubscriptions())
			{
				continuousSubscription.StopTask();
			}
		}

		static CurrentUser CreateCurrentUser(OrderLoginResponseMsg initData)
		{
			// Builds the current user from the message's own user record plus the admin flag and
			// the password expiration date.
			return CreateCurrentUser(
				initData.Self.ID,
				initData.Self.Name,
				initData.Self.Contact,
				initData.IsAdmin,
				initData.PasswordExpirationDate);
		}

		static CurrentUser CreateCurrentUser(int id, string name, string contact, bool isAdmin, DateTime passwordExpirationDate)
		{
			// The raw integer ID is wrapped as a UserID; the other values pass through unchanged.
			return new CurrentUser(
				UserID.Create(id),
				name,
				contact,
				isAdmin,
				passwordExpirationDate);
		}

		IList<ContinuousSubscription> GetContinuousSubscriptions()
		{
			// Filters the subscriptions down to continuous ones and copies them to a new list, so
			// the caller iterates a snapshot rather than the live store.
			return _subscriptions
				.Get()
				.OfType<ContinuousSubscription>()
				.ToList();
		}
	}
}
