namespace BRIRETO.Api.Internal.Impl.Commands
{
    using BRIRETO.Api.Accounts;
    using BRIRETO.Api.Users;
    using BRIRETO.Api.Orders;
    using System;
    using BRIRETO.Api.Internal.Commands;

    /// <summary>
    /// Thin facade over five single-purpose command senders, one per kind of server command. No
    /// method validates, retries or combines commands. Each call goes to exactly one injected
    /// sender, so the order and effects of commands depend only on the order of calls into this
    /// class and on those senders.
    /// </summary>
    internal class ServerCommandsApi : IServerCommandsApi
    {
        private readonly ISendKillUserCommand _sendKillUserCommand;
        private readonly ISendZeroOutCommand _sendZeroOutCommand;
        private readonly ISendHardCancelCommand _sendHardCancelCommand;
        private readonly ISendRemoveTicksCommand _sendRemoveTicksCommand;
        /// <summary>
        /// Generic sender behind SendCommand, used for raw command text that has no dedicated typed
        /// method here.
        /// </summary>
        private readonly ISendServerCommand _sendServerCommand;

        public ServerCommandsApi(
            ISendKillUserCommand sendKillUserCommand,
            ISendZeroOutCommand sendZeroOutCommand,
            ISendHardCancelCommand sendHardCancelCommand,
            ISendRemoveTicksCommand sendRemoveTicksCommand,
            ISendServerCommand sendServerCommand
        )
        {
            _sendKillUserCommand = sendKillUserCommand;
            _sendZeroOutCommand = sendZeroOutCommand;
            _sendHardCancelCommand = sendHardCancelCommand;
            _sendRemoveTicksCommand = sendRemoveTicksCommand;
            _sendServerCommand = sendServerCommand;
        }

        /// <summary>
        /// The command string is handed on as given, with no trimming, parsing or null check at
        /// this level, so any formatting the server expects must already be in it.
        /// </summary>
        public void SendCommand(string command)
        {
            _sendServerCommand.Send(command);
        }

        /// <summary>
        /// disableAutoReconnect defaults to false, so a plain KillUser(id) call forwards false
        /// along with the trader id.
        /// </summary>
        public void KillUser(UserID traderID, bool disableAutoReconnect = false)
        {
            _sendKillUserCommand.Send(traderID, disableAutoReconnect);
        }

        /// <summary>
        /// Cash and positions share one zero-out sender; the literal "CASH" here and "POSITIONS" in
        /// the next method are the only thing that tells the two operations apart.
        /// </summary>
        public void ZeroOutCash(AccountID accountID)
        {
            _sendZeroOutCommand.ZeroOut(accountID, "CASH");
        }

        public void ZeroOutPositions(AccountID accountID)
        {
            _sendZeroOutCommand.ZeroOut(accountID, "POSITIONS");
        }

        public void HardCancel(OrderID orderID)
        {
            _sendHardCancelCommand.HardCancel(orderID);
        }

        /// <summary>
        /// The contract id is unwrapped to its raw Value before sending, so the sender never sees
        /// the ContractID type. Price and timestamp are passed through unchanged.
        /// </summary>
        public void RemoveTicks(BRIRETO.Api.Contracts.ContractID contractID, double price, DateTime timestamp)
        {
            _sendRemoveTicksCommand.Send(contractID.Value, price, timestamp);
        }
    }
}

namespace BRIRETO.Api.Internal.Impl.Orders
{
    using BRIRETO.Api.Orders;
    using BRIRETO.Api.Orders.Drafts;
    using BRIRETO.Api.Impl.Events;
    using BRIRETO.Api.Impl.Orders;
    using BRIRETO.Api.Impl.Orders.Commands;
    using BRIRETO.Api.Impl.Orders.Fills;
    using BRIRETO.Api.Impl.Utils;
    using BRIRETO.Api.Internal.Orders;
    using System;
    using BRIRETO.Api.Orders.Commands;

    /// <summary>
    /// Extends the client-facing OrdersApi with admin operations on orders, commands and fills.
    /// Querying, events, send, modify and cancel come from the base class. Each added method
    /// forwards to one injected handler and, apart from SendExternalOrder, returns nothing.
    /// </summary>
    internal class OrdersAdminApi : OrdersApi, IOrdersAdminApi
    {
        /// <summary>
        /// Shared with the base class, which gets the same instance through the constructor, so
        /// external sends and ordinary sends go through one sender.
        /// </summary>
        private readonly ISendOrder _sendOrder;
        private readonly IAcceptOrder _acceptOrder;
        private readonly IRejectOrder _rejectOrder;
        private readonly ICompleteOrder _completeOrder;
        private readonly IAcceptCommand _acceptCommand;
        private readonly IRejectCommand _rejectCommand;
        private readonly IAddFill _addFill;
        private readonly ICancelFill _cancelFill;

        /// <summary>
        /// Only part of these dependencies is stored here. The orders store, the four events,
        /// modifyOrder, cancelOrder and orderDraftsApi go only to the base constructor, and
        /// sendOrder goes to both.
        /// </summary>
        public OrdersAdminApi(
            IOrders orders,
            ICommandUpdatedEvent commandUpdatedEvent,
            IOrderConfirmedEvent orderConfirmedEvent,
            IOrderFilledEvent orderFilledEvent,
            IOrderStateChangedEvent orderStateChangedEvent,
            ISendOrder sendOrder,
            IAcceptOrder acceptOrder, 
            IRejectOrder rejectOrder, 
            ICompleteOrder completeOrder,
            ICancelOrder cancelOrder,
            IModifyOrder modifyOrder,
            IAcceptCommand acceptCommand, 
            IRejectCommand rejectCommand,
            IAddFill addFill,
            ICancelFill cancelFill,
            IOrderDraftsApi orderDraftsApi
        ) : base(orders, commandUpdatedEvent, orderConfirmedEvent, orderFilledEvent, orderStateChangedEvent, sendOrder, modifyOrder, cancelOrder, orderDraftsApi)
        {
            // Fields are assigned after the base constructor has run, so base-class code running
            // during construction cannot see them.
            _sendOrder = sendOrder;
            _acceptOrder = acceptOrder;
            _rejectOrder = rejectOrder;
            _completeOrder = completeOrder;
            _acceptCommand = acceptCommand;
            _rejectCommand = rejectCommand;
            _addFill = addFill;
            _cancelFill = cancelFill;
        }

        public IOrder SendExternalOrder(OrderDraft orderDraft)
        {
            // Uses SendExternal rather than the base class's normal send path, and converts the
            // domain order returned by the sender into its client form with ToClient.
            return _sendOrder.SendExternal(orderDraft).ToClient();
        }

        public void AcceptOrder(OrderID orderID)
        {
            _acceptOrder.Accept(orderID);
        }

        public void RejectOrder(OrderID orderID, string comments)
        {
            _rejectOrder.Reject(orderID, comments);
        }

        public void CompleteOrder(OrderID orderID, string comments)
        {
            _completeOrder.Complete(orderID, comments);
        }

        public void AcceptCommand(CommandID commandID)
        {
            _acceptCommand.Accept(commandID);
        }

        public void RejectCommand(CommandID commandID, string comments)
        {
            _rejectCommand.Reject(commandID, comments);
        }

        /// <summary>
        /// Quantity, price, comments and createTime go to the fill handler without checks here, so
        /// a zero or negative quantity, or a createTime in any time zone, reaches it as given.
        /// </summary>
        public void AddFill(OrderID orderID, int quantity, double price, string comments, DateTime createTime)
        {
            _addFill.Add(orderID, quantity, price, comments, createTime);
        }

        /// <summary>
        /// Fills are cancelled by fill id alone; no order id is involved at this level.
        /// </summary>
        public void CancelFill(BRIRETO.Api.Orders.Fills.FillID fillID)
        {
            _cancelFill.Cancel(fillID);
        }
    }
}

namespace BRIRETO.Api.Internal.Impl.Monitoring
{
    using BRIRETO.Api.Internal.Monitoring;
    using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
    using BRIRETO.Api.Internal.Monitoring.Rules;
    using BRIRETO.Api.Internal.Monitoring.Signals;

    /// <summary>
    /// Groups the three monitoring sub-APIs behind one object. The properties are set once in the
    /// constructor and then return the injected instances unchanged.
    /// </summary>
    internal class MonitoringApi : IMonitoringApi
    {
        public MonitoringApi(ISignalsApi signalsApi, IMonitoringRulesApi monitoringRulesApi, IBalanceGroupApi balanceGroupApi)
        {
            Signals = signalsApi;
            Rules = monitoringRulesApi;
            BalanceGroup = balanceGroupApi;
        }

        public ISignalsApi Signals { get; }
        public IMonitoringRulesApi Rules { get; }
        public IBalanceGroupApi BalanceGroup { get; }
    }
}
namespace BRIRETO.Api.Internal.Impl.Monitoring.Signals
{
    using BRIRETO.Api.Impl.Events;
    using BRIRETO.Api.Impl.Monitoring.Signals;
    using BRIRETO.Api.Impl.Utils;
    using BRIRETO.Api.Internal.Monitoring.Signals;
    using BRIRETO.Api.Utils;
    using LanguageExt.UnsafeValueAccess;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Read and act API for monitoring signals. Queries read the signal store and convert domain
    /// signals to client objects. The actions Complete, Ignore and TakeOwnership each go to their
    /// own handler, and the two events are forwarded to shared event sources.
    /// </summary>
    internal class SignalsApi : ISignalsApi
    {
        private readonly ISignals _signals;
        private readonly IIgnoreSignal _ignoreSignal;
        private readonly ICompleteSignal _completeSignal;
        private readonly ITakeSignalOwnership _takeSignalOwnership;
        /// <summary>
        /// Event sources are shared objects, so a handler subscribed through this API is registered
        /// directly on them and stays registered until removed there or here.
        /// </summary>
        private readonly BRIRETO.Api.Impl.Events.ISignalAddedEvent _signalAddedEvent;
        private readonly BRIRETO.Api.Impl.Events.ISignalChangedEvent _signalChangedEvent;

        public SignalsApi(ISignals signals, IIgnoreSignal ignoreSignal, ICompleteSignal completeSignal, ITakeSignalOwnership takeSignalOwnership, BRIRETO.Api.Impl.Events.ISignalAddedEvent signalAddedEvent, BRIRETO.Api.Impl.Events.ISignalChangedEvent signalChangedEvent)
        {
            _signals = signals;
            _ignoreSignal = ignoreSignal;
            _completeSignal = completeSignal;
            _takeSignalOwnership = takeSignalOwnership;
            _signalAddedEvent = signalAddedEvent;
            _signalChangedEvent = signalChangedEvent;
        }

        /// <summary>
        /// Custom add and remove accessors keep no delegate list of their own; subscribing here is
        /// the same as subscribing on the event source.
        /// </summary>
        public event GFApiEventHandler<SignalEventArgs> SignalAdded
        {
            add { _signalAddedEvent.SignalAdded += value; }
            remove { _signalAddedEvent.SignalAdded -= value; }
        }

        public event GFApiEventHandler<SignalEventArgs> SignalChanged
        {
            add { _signalChangedEvent.SignalChanged += value; }
            remove { _signalChangedEvent.SignalChanged -= value; }
        }

        /// <summary>
        /// Maps every signal from the store through ToClient and returns the results as a read-only
        /// list; an empty store gives an empty list, not null.
        /// </summary>
        public IReadOnlyList<ISignal> Get()
        {
            return _signals.Get().Select(DomainToClientTransforms.ToClient).ToReadOnlyList();
        }

        public ISignal Get(SignalID id)
        {
            // The lookup yields an option. With LanguageExt's ValueUnsafe, an id with no signal
            // gives null instead of an exception, so callers must check for null.
            return _signals.Get(id)
                .Map(DomainToClientTransforms.ToClient)
                .ValueUnsafe();
        }

        public void Complete(SignalID id)
        {
            _completeSignal.Complete(id);
        }

        public void Ignore(SignalID id)
        {
            _ignoreSignal.Ignore(id);
        }

        /// <summary>
        /// Ownership goes by signal id only. Which user becomes owner is decided by the handler,
        /// not by anything passed here.
        /// </summary>
        public void TakeOwnership(SignalID id)
        {
            _takeSignalOwnership.TakeOwnership(id);
        }
    }
}
namespace BRIRETO.Api.Internal.Impl.Monitoring.Rules
{
    using BRIRETO.Api.Accounts;
    using BRIRETO.Api.Impl.Events;
    using BRIRETO.Api.Impl.Monitoring.Rules;
    using BRIRETO.Api.Impl.Traders;
    using BRIRETO.Api.Impl.Utils;
    using BRIRETO.Api.Internal.Impl.Monitoring.BalanceGroups;
    using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
    using BRIRETO.Api.Internal.Monitoring.Rules;
    using BRIRETO.Api.Utils;
    using LanguageExt;
    using LanguageExt.UnsafeValueAccess;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Client API for monitoring rules. It reads rules from the store and converts client rules
    /// into domain MonitoringRule objects, resolving balance groups through the shared converter.
    /// Add, Delete and Replace go to separate handlers, and Add and Replace wrap an optional
    /// completion callback. Rule events are forwarded to shared event sources.
    /// </summary>
    internal class MonitoringRulesApi : IMonitoringRulesApi
    {
        private readonly IMonitoringRules _monitoringRules;
        /// <summary>
        /// Same converter as the scope API uses, so balance-group texts become the same items
        /// whether a scope is made there or unpacked here.
        /// </summary>
        private readonly IBalanceGroupConverter _balanceGroupConverter;
        private readonly IAddMonitoringRule _addMonitoringRule;
        private readonly IDeleteMonitoringRule _deleteMonitoringRule;
        private readonly IUpdateMonitoringRule _updateMonitoringRule;
        private readonly BRIRETO.Api.Impl.Events.IMonitoringRuleAddedEvent _monitoringRuleAddedEvent;
        private readonly BRIRETO.Api.Impl.Events.IMonitoringRuleRemovedEvent _monitoringRuleRemovedEvent;
        private readonly BRIRETO.Api.Impl.Events.IMonitoringRuleReplacedEvent _monitoringRuleReplacedEvent;

        public MonitoringRulesApi(
            IMonitoringRules monitoringRules,
            IMonitoringRuleScopeApi scopeApi,
            IBalanceGroupConverter balanceGroupConverter,
            IAddMonitoringRule addMonitoringRule,
            IDeleteMonitoringRule deleteMonitoringRule,
            IUpdateMonitoringRule updateMonitoringRule,
            BRIRETO.Api.Impl.Events.IMonitoringRuleAddedEvent monitoringRuleAddedEvent,
            BRIRETO.Api.Impl.Events.IMonitoringRuleRemovedEvent monitoringRuleRemovedEvent,
            BRIRETO.Api.Impl.Events.IMonitoringRuleReplacedEvent monitoringRuleReplacedEvent)
        {
            _monitoringRules = monitoringRules;
            // Scope is only exposed for callers building scopes; this class itself reads scopes
            // from incoming rules, not through this API.
            Scope = scopeApi;
            _balanceGroupConverter = balanceGroupConverter;
            _addMonitoringRule = addMonitoringRule;
            _deleteMonitoringRule = deleteMonitoringRule;
            _updateMonitoringRule = updateMonitoringRule;
            _monitoringRuleAddedEvent = monitoringRuleAddedEvent;
            _monitoringRuleRemovedEvent = monitoringRuleRemovedEvent;
            _monitoringRuleReplacedEvent = monitoringRuleReplacedEvent;
        }

        /// <summary>
        /// All three rule events forward add and remove to their event sources, so handler lifetime
        /// follows those objects rather than this API.
        /// </summary>
        public event GFApiEventHandler<MonitoringRuleEventArgs> MonitoringRuleAdded
        {
            add { _monitoringRuleAddedEvent.MonitoringRuleAdded += value; }
            remove { _monitoringRuleAddedEvent.MonitoringRuleAdded -= value; }
        }

        public event GFApiEventHandler<MonitoringRuleEventArgs> MonitoringRuleReplaced
        {
            add { _monitoringRuleReplacedEvent.MonitoringRuleReplaced += value; }
            remove { _monitoringRuleReplacedEvent.MonitoringRuleReplaced -= value; }
        }

        public event GFApiEventHandler<MonitoringRuleEventArgs> MonitoringRuleRemoved
        {
            add { _monitoringRuleRemovedEvent.MonitoringRuleRemoved += value; }
            remove { _monitoringRuleRemovedEvent.MonitoringRuleRemoved -= value; }
        }

        public IMonitoringRuleScopeApi Scope { get; }

        public IReadOnlyList<IMonitoringRule> Get()
        {
            return _monitoringRules.Get().Select(DomainToClientTransforms.ToClient).ToReadOnlyList();
        }

        /// <summary>
        /// A missing id gives null through ValueUnsafe, not an exception.
        /// </summary>
        public IMonitoringRule Get(MonitoringRuleID id)
        {
            return _monitoringRules.Get(id).Map(DomainToClientTransforms.ToClient).ValueUnsafe();
        }

        public IMonitoringRule Create(string name, bool enabled, bool exemption, IMonitoringRuleScope scope, bool personal, bool automatic, bool automaticClear, Condition warningCondition, Condition liquidationOnlyCondition, Condition autoLiquidationCondition)
        {
            // Create only builds a local domain rule and returns its client form; nothing is sent
            // to the add handler, so a created rule must still be passed to Add to reach the
            // store.
            return ToInternal(name, enabled, exemption, scope, personal, automatic, automaticClear, warningCondition, liquidationOnlyCondition, autoLiquidationCondition).ToClient();
        }

        /// <summary>
        /// Wraps the client callback into the domain callback type. A null callback becomes None
        /// rather than a wrapper that would call null. The wrapper unwraps the rule id with
        /// ValueUnsafe and copies Success and FailureMessage into a MonitoringRuleCompletionResult.
        /// </summary>
        private static Option<Action<MonitoringActionResult>> ToInternal(Action<MonitoringRuleCompletionResult> onCompletion)
        {
            return onCompletion != null ?
                new Action<MonitoringActionResult>(result => onCompletion(new MonitoringRuleCompletionResult(result.RuleID.ValueUnsafe(), result.Success, result.FailureMessage)))
                : Option<Action<MonitoringActionResult>>.None;
        }

        /// <summary>
        /// The incoming rule is rebuilt from its properties before adding, so anything on it that
        /// ToInternal does not read does not reach the handler.
        /// </summary>
        public void Add(IMonitoringRule newMonitoringRule, Action<MonitoringRuleCompletionResult> onCompletion)
        {
            _addMonitoringRule.Add(ToInternal(newMonitoringRule), ToInternal(onCompletion));
        }

        public void Delete(MonitoringRuleID id)
        {
            _deleteMonitoringRule.Delete(id);
        }

        /// <summary>
        /// The old rule is named only by id and the replacement is a fresh conversion of
        /// newMonitoringRule. Success or failure arrives only through onCompletion, if one was
        /// given.
        /// </summary>
        public void Replace(MonitoringRuleID oldMonitoringRuleID, IMonitoringRule newMonitoringRule, Action<MonitoringRuleCompletionResult> onCompletion)
        {
            _updateMonitoringRule.Update(oldMonitoringRuleID, ToInternal(newMonitoringRule), ToInternal(onCompletion));
        }

        /// <summary>
        /// Builds the domain rule field by field. The exit method is never taken from input: every
        /// rule gets CreateBasicExit(false). Each condition is read with ?., so a null condition
        /// becomes a null expression instead of an exception.
        /// </summary>
        private MonitoringRule ToInternal(string name, bool enabled, bool exemption, IMonitoringRuleScope scope, bool personal, bool automatic, bool automaticClear, Condition warningCondition, Condition liquidationOnlyCondition, Condition autoLiquidationCondition)
        {
            // Scope is rebuilt from its type, both pre-filter expressions and its selected
            // balances, which the converter resolves again against current traders and accounts.
            return new MonitoringRule(name, enabled, exemption, new MonitoringRuleScope(scope.Scope, scope.PreFilterAccount.Expression, scope.PreFilterTrader.Expression, _balanceGroupConverter.ToInternal(scope.SelectedBalances)), ExitMethodDescription.CreateBasicExit(false), personal, automatic, automaticClear, warningCondition?.Expression, liquidationOnlyCondition?.Expression, autoLiquidationCondition?.Expression);
        }

        /// <summary>
        /// Reuses the field-wise overload so Create, Add and Replace all build rules the same way.
        /// </summary>
        private MonitoringRule ToInternal(IMonitoringRule monitoringRule)
        {
            return ToInternal(monitoringRule.Name, monitoringRule.IsEnabled, monitoringRule.IsExemption, monitoringRule.Scope, monitoringRule.IsPersonal, monitoringRule.IsAutomatic, monitoringRule.IsAutomaticClearEnabled, monitoringRule.WarningCondition, monitoringRule.LiquidationOnlyCondition, monitoringRule.AutoLiquidationCondition);
        }
    }
}
namespace BRIRETO.Api.Internal.Impl.Monitoring.Rules
{
    using BRIRETO.Api.Impl.Monitoring.Rules;
    using BRIRETO.Api.Impl.Utils;
    using BRIRETO.Api.Internal.Impl.Monitoring.BalanceGroups;
    using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
    using BRIRETO.Api.Internal.Monitoring.Rules;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Factory for rule scopes in client form. Each method builds a domain scope with
    /// MonitoringRuleScope's factories and converts it back with ToClient; only selected-account
    /// scopes need the balance-group converter.
    /// </summary>
    internal class MonitoringRuleScopeApi : IMonitoringRuleScopeApi
    {
        private readonly IBalanceGroupConverter _balanceGroupConverter;

        public MonitoringRuleScopeApi(IBalanceGroupConverter balanceGroupConverter)
        {
            _balanceGroupConverter = balanceGroupConverter;
        }

        /// <summary>
        /// The expression text is passed on without parsing or validation here.
        /// </summary>
        public IMonitoringRuleScope CreateAnyAccount(string expression)
        {
            return MonitoringRuleScope.CreateAnyAccount(expression).ToClient();
        }

        public IMonitoringRuleScope CreateAnyTrader(string expression)
        {
            return MonitoringRuleScope.CreateAnyTrader(expression).ToClient();
        }

        /// <summary>
        /// Balance groups are resolved through the converter, so items that match no trader or
        /// account are dropped before the scope is built.
        /// </summary>
        public IMonitoringRuleScope CreateSelectedAccounts(IEnumerable<IBalanceGroup> balanceGroups)
        {
            return MonitoringRuleScope.CreateSelectedAccounts(_balanceGroupConverter.ToInternal(balanceGroups)).ToClient();
        }
    }
}
namespace BRIRETO.Api.Internal.Impl.Monitoring.BalanceGroups
{
    using BRIRETO.Api.Accounts;
    using BRIRETO.Api.Impl.Accounts;
    using BRIRETO.Api.Impl.Monitoring.BalanceGroups;
    using BRIRETO.Api.Impl.Monitoring.Rules;
    using BRIRETO.Api.Impl.Traders;
    using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
    using BRIRETO.Api.Traders;
    using LanguageExt;
    using System.Collections.Generic;
    using System.Linq;
    using ListExtensions = ListExtensions;

    /// <summary>
    /// Turns client balance groups back into domain groups by resolving each item's text against
    /// the trader and account stores. Group text and completeness are copied over, but items are
    /// rebuilt from lookups, not reused from the client objects.
    /// </summary>
    internal class BalanceGroupConverter : IBalanceGroupConverter
    {
        private readonly IAccounts _accounts;
        private readonly ITraders _traders;

        public BalanceGroupConverter(IAccounts accounts, ITraders traders)
        {
            _accounts = accounts;
            _traders = traders;
        }

        public BalanceGroupList ToInternal(IEnumerable<IBalanceGroup> groups)
        {
            return new BalanceGroupList(groups.Select(ToInternal));
        }

        /// <summary>
        /// ToList forces the item lookups at conversion time, so the group reflects the traders and
        /// accounts that exist at that moment.
        /// </summary>
        public BalanceGroup ToInternal(IBalanceGroup apiBalanceGroup)
        {
            return new BalanceGroup(apiBalanceGroup.Text, ToInternal(apiBalanceGroup.Items).ToList(), apiBalanceGroup.IsComplete);
        }

        public IEnumerable<BalanceGroupItem> ToInternal(IEnumerable<IBalanceGroupItem> items)
        {
            // Each item's text is looked up as a trader first and as an account only if no trader
            // matches; a text naming both becomes a trader item. Prelude.Optional turns a null
            // from BalanceGroupItem.Create into None. Choose keeps only the Some results in order,
            // so texts "T1", "A1", "X" with T1 a trader, A1 an account and X neither give two
            // items.
            return ListExtensions.Choose(
                items.Select(i => i.Text),
                part => _traders.Get(part)
                    .Match(
                        trader => Prelude.Optional(BalanceGroupItem.Create(trader)),
                        () => _accounts.Get(part).Map(BalanceGroupItem.Create)));
        }
    }
}
namespace BRIRETO.Api.Internal.Impl.Monitoring.BalanceGroups
{
    using BRIRETO.Api.Accounts;
    using BRIRETO.Api.Impl.Accounts;
    using BRIRETO.Api.Impl.Monitoring.BalanceGroups;
    using BRIRETO.Api.Impl.Monitoring.Rules;
    using BRIRETO.Api.Impl.Traders;
    using BRIRETO.Api.Impl.Utils;
    using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
    using BRIRETO.Api.Traders;
    using LanguageExt.UnsafeValueAccess;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Builds client balance groups and items from accounts, traders or existing items. Each method
    /// fetches the domain object by id from its store, builds the domain group or item, and returns
    /// it through ToClient.
    /// </summary>
    internal class BalanceGroupApi : IBalanceGroupApi
    {
        private readonly IAccounts _accounts;
        private readonly ITraders _traders;
        private readonly IBalanceGroupConverter _balanceGroupConverter;

        public BalanceGroupApi(
            IAccounts accounts,
            ITraders traders,
            IBalanceGroupConverter converter
        )
        {
            _accounts = accounts;
            _traders = traders;
            _balanceGroupConverter = converter;
        }

        /// <summary>
        /// The account is fetched again by id instead of using the passed object. With ValueUnsafe
        /// an unknown id passes null on to CreateSingle.
        /// </summary>
        public IBalanceGroup Create(IAccount account)
        {
            return BalanceGroup.CreateSingle(_accounts.Get(account.ID).ValueUnsafe()).ToClient();
        }

        public IBalanceGroup Create(ITrader trader)
        {
            return BalanceGroup.CreateSingle(_traders.Get(trader.ID).ValueUnsafe()).ToClient();
        }

        /// <summary>
        /// Items go through the converter, so items whose text matches no trader or account are
        /// dropped; a list where none match gives a group with no items.
        /// </summary>
        public IBalanceGroup Create(IList<IBalanceGroupItem> items)
        {
            return new BalanceGroup(_balanceGroupConverter.ToInternal(items).ToList()).ToClient();
        }

        /// <summary>
        /// Like Create(IAccount), it relies on the id only; the rest of the passed account object
        /// is not read.
        /// </summary>
        public IBalanceGroupItem CreateItem(IAccount account)
        {
            return BalanceGroupItem.Create(_accounts.Get(account.ID).ValueUnsafe()).ToClient();
        }

        public IBalanceGroupItem CreateItem(ITrader trader)
        {
            return BalanceGroupItem.Create(_traders.Get(trader.ID).ValueUnsafe()).ToClient();
        }
    }
}
namespace BRIRETO.Api.Internal.Impl.Messaging
{
    using BRIRETO.Api.Impl.Messaging;
    using BRIRETO.Api.Internal.Messaging;
    using BRIRETO.Api.Internal.Messaging.Notifications;
    using BRIRETO.Api.Messaging;
    using BRIRETO.Api.Messaging.Chat;

    /// <summary>
    /// Admin form of the messaging API: chat and notifications are handled by the base class, and
    /// this class only changes the type of the Notifications property.
    /// </summary>
    internal class MessagingAdminApi : MessagingApi, IMessagingAdminApi
    {
        public MessagingAdminApi(IChatApi chat, INotificationsAdminApi notifications) : base(chat, notifications)
        {
            // The same notifications instance goes to the base constructor and to this property,
            // so both views share one object.
            Notifications = notifications;
        }

        /// <summary>
        /// The new keyword hides the base property rather than overriding it: through a
        /// MessagingApi reference the base property is used, through this type the admin-typed one
        /// is.
        /// </summary>
        public new INotificationsAdminApi Notifications { get; }
    }
}
