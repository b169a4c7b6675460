/*
 * Bridges a DDE conversation to the trading client. DDE requests and advises are routed by topic,
 * either to a private method named topic plus "_handler" or to the DdeHandlersT set held in the
 * field named topic plus "s". That set's lookup delegate turns an item into a contract, order,
 * position, balance or execution. While a DDE client is connected, client events (prices,
 * positions, DOM, chat, order states, fills) push changes into those sets through CoreChanged or
 * RefreshDelayedCore. Listening runs only while Enabled is true and the client is connected or has
 * logged in. Open orders, executions and positions are also published under numbered ids such as
 * "id1", kept by the _openOrders slots, ExecList and PositionList.
 */
using System;
using System.Collections;
using System.Reflection;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Tools;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.DdeApi
{
    internal class DdeApiIB
    {
        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event ErrorEventHandler Error;

        /// <summary>
        /// Executions published under numbered ids; FindExecution looks them up here after setting
        /// the filter.
        /// </summary>
        private readonly ExecList _execList = new ExecList();
        /// <summary>
        /// Positions of the selected account, published under numbered ids and also looked up by
        /// symbol text in FindAccPosContract.
        /// </summary>
        private readonly PositionList _posList = new PositionList();

        private readonly DdeConnection _excel = new DdeConnection();
        /// <summary>
        /// Each handler set is paired with the lookup that resolves an item into the object it
        /// publishes. These field names matter, because FindHandlers finds a set by its topic plus
        /// "s".
        /// </summary>
        private readonly DdeHandlersT<ContractHandler> _contracts;
        private readonly DdeHandlersT<TikHandler> _tiks;
        private readonly DdeHandlersT<OrdHandler> _ords;
        private readonly DdeHandlersT<AcctHandler> _accts;
        private readonly DdeHandlersT<BalanceHandler> _bals;
        private readonly DdeHandlersT<ExecHandler> _execs;
        private readonly DdeHandlersT<MktDepthHandler> _mktDepths;
        private bool _enabled;

        /// <summary>
        /// Text returned to MSG news items until the first chat message replaces it.
        /// </summary>
        private string _lastNews = "TORLAFEN News";
        private bool _newsSubscribed;
        /// <summary>
        /// The MSG value last requested; chat messages write into it once a SUB item has been seen.
        /// </summary>
        private AdvisedValue _newsMsgValue;
        /// <summary>
        /// Last error text, pushed to every ERRORMSG value in _errValues.
        /// </summary>
        private string _lastError = String.Empty;
        private readonly ArrayList _errValues = new ArrayList();
        /// <summary>
        /// Slots behind the "idN" open-order items: slot N-1 holds the order, and a null slot marks
        /// a freed id that the next new working order reuses.
        /// </summary>
        private readonly ArrayList _openOrders = new ArrayList();

        public DdeApiIB()
        {
            // The tik and acct lookups also subscribe the client to prices for the contract they
            // find, and the mktDepth lookup subscribes to DOM data.
            _contracts = new DdeHandlersT<ContractHandler>(this, FindContract);
            _tiks = new DdeHandlersT<TikHandler>(this, FindContractAndSubscribe);
            _ords = new DdeHandlersT<OrdHandler>(this, FindOrder);
            _accts = new DdeHandlersT<AcctHandler>(this, FindAccPosContract);
            _bals = new DdeHandlersT<BalanceHandler>(this, FindBalance);
            _execs = new DdeHandlersT<ExecHandler>(this, FindExecution);
            _mktDepths = new DdeHandlersT<MktDepthHandler>(this, FindContractAndDOM);
            // attached once: a conversation that outlives Enabled = false still cleans up when it ends
            _excel.Disconnected += excel_Disconnected;
        }

        /// <summary>
        /// Setting the same value again returns at once, so no handler is attached twice. Enabling
        /// hooks the DDE events and the client's login and disconnect events, and it listens at
        /// once only if already connected; otherwise listening begins in TalriTia_OnLoginCompleted.
        /// </summary>
        public bool Enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }

                _enabled = value;

                if (_enabled)
                {
                    _excel.Connected += excel_Connected;
                    _excel.Received += excel_Received;
                    _excel.Request += excel_Request;
                    _excel.Unadvised += excel_Unadvised;
                    _excel.UnknownCommand += excel_UnknownCommand;

                    Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
                    Client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;

                    if (Client.Connection.Aggregate.IsConnected)
                    {
                        _excel.StartListen();
                    }
                }
                else
                {
                    // Listening stops before the DDE handlers are detached.
                    _excel.StopListen();

                    _excel.Received -= excel_Received;
                    _excel.Request -= excel_Request;
                    _excel.Connected -= excel_Connected;
                    _excel.Unadvised -= excel_Unadvised;
                    _excel.UnknownCommand -= excel_UnknownCommand;

                    // The DDE handlers are already detached by this point; the client events can
                    // only be detached when a client exists.
                    if (Client == null)
                    {
                        return;
                    }

                    Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
                    Client.Connection.Aggregate.Disconnected -= TalriTia_OnDisconnected;
                }
            }
        }

        public ITalriTia Client => Global.Client;

        private IOrdersApi Orders => Client.Orders;

        /// <summary>
        /// Rebuilds the snapshot for a new conversation. _openOrders gets each non-final order with
        /// a working ID, in the order Orders.Get returns them, so the Nth such order becomes "idN".
        /// The execution list receives all orders, and positions follow the selected multi-asset
        /// account.
        /// </summary>
        private void Load()
        {
            _openOrders.Clear();

            var orders = Orders.Get();

            foreach (var order in orders)
            {
                if (!order.IsFinalState && order.ID.IsWorkingID)
                {
                    _openOrders.Add(order);
                }
            }

            _execList.SetOrders(orders);

            _posList.Account = Hub.Accounts.SelectedMultiAssetAob.Value;
        }

        /// <summary>
        /// Runs when a DDE client connects: it hooks the client events for the life of the
        /// conversation and reloads the snapshot only while the client is connected.
        /// </summary>
        private void excel_Connected(object sender, EventArgs e)
        {
            Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
            Client.Accounts.AvgPositionChanged += TalriTia_OnAvgPositionChanged;
            Client.Subscriptions.Dom.DomChanged += TalriTia_OnDomChanged;
            Client.Messaging.Chat.ChatMessageReceived += TalriTia_OnChatMessageReceived;
            Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
            Client.Orders.OrderStateChanged += TalriTia_OnOrderStateChanged;
            Client.Orders.OrderFilled += TalriTia_OnOrderFilled;

            if (Client.Connection.Aggregate.IsConnected)
            {
                Load();
            }

            Connected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Counterpart of excel_Connected: it detaches the same seven client events, raises
        /// Disconnected, and then unadvises all seven handler sets.
        /// </summary>
        private void excel_Disconnected(object sender, EventArgs e)
        {
            Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
            Client.Accounts.AvgPositionChanged -= TalriTia_OnAvgPositionChanged;
            Client.Subscriptions.Dom.DomChanged -= TalriTia_OnDomChanged;
            Client.Messaging.Chat.ChatMessageReceived -= TalriTia_OnChatMessageReceived;
            Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
            Client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
            Client.Orders.OrderFilled -= TalriTia_OnOrderFilled;

            Disconnected?.Invoke(this, EventArgs.Empty);

            _contracts.UnadviseAll();
            _tiks.UnadviseAll();
            _ords.UnadviseAll();
            _accts.UnadviseAll();
            _bals.UnadviseAll();
            _execs.UnadviseAll();
            _mktDepths.UnadviseAll();
        }

        /// <summary>
        /// Advised data and requests both go through process; a false result means args.Data now
        /// holds the error text, which RaiseError reports.
        /// </summary>
        private void excel_Received(DdeConnection sender, AdvisedValue args)
        {
            if (!process(args))
            {
                RaiseError(args.Topic, args.Item, args.Data);
            }
        }

        private void excel_Request(DdeConnection sender, AdvisedValue args)
        {
            if (!process(args))
            {
                RaiseError(args.Topic, args.Item, args.Data);
            }
        }

        /// <summary>
        /// A topic that has a private topic plus "_unadvise" method, such as err_unadvise, does its
        /// own cleanup. Otherwise the matching handler set drops the value, and an unknown topic is
        /// ignored.
        /// </summary>
        private void excel_Unadvised(DdeConnection sender, AdvisedValue args)
        {
            if (TryCallMethodHandler(args, "_unadvise", args))
            {
                return;
            }

            FindHandlers(args)?.Unadvise(args);
        }

        private void excel_UnknownCommand(DdeConnection sender, int cmd)
        {
            // The command code is shown in hex, e.g. 26 becomes 1A.
            RaiseError(String.Empty, String.Empty, $"Unknown DDE command: {cmd:X}");
        }

        /// <summary>
        /// A login restarts listening only while the bridge is enabled.
        /// </summary>
        private void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs __)
        {
            if (Enabled)
            {
                _excel.StartListen();
            }
        }

        private void TalriTia_OnDisconnected(ITalriTia a, DisconnectedEventArgs __)
        {
            // Any client disconnect stops listening; the next login resumes it if Enabled is still
            // true.
            _excel.StopListen();
        }

        /// <summary>
        /// Refreshes every tik item for the contract, then any acct item for the selected account's
        /// position in that contract.
        /// </summary>
        private void TalriTia_OnPriceChanged(ITalriTia a, PriceChangedEventArgs e)
        {
            _tiks.CoreChanged(e.Contract);
            var pos = Hub.Accounts.SelectedMultiAssetAob.Value.AvgPositions.GetPosition(e.Contract);

            if (pos != null)
            {
                _accts.CoreChanged(pos);
            }
        }

        /// <summary>
        /// Ignores changes that carry no position or that belong to an account outside the selected
        /// multi-asset account. A position new to _posList is published under the next id, e.g. the
        /// third one added becomes "id3"; a known position only refreshes its items.
        /// </summary>
        private void TalriTia_OnAvgPositionChanged(ITalriTia a, PositionChangedEventArgs e)
        {
            if (e.ContractPosition == null || !Hub.Accounts.SelectedMultiAssetAob.Value.ContainsAccount(e.Account))
            {
                return;
            }

            var pos = Hub.Accounts.SelectedMultiAssetAob.Value.AvgPositions.GetPosition(e.ContractPosition.Contract);

            if (_posList.TryAdd(pos))
            {
                var id = "id" + _posList.Count;
                _accts.RefreshDelayedCore(id, pos);
            }
            else
            {
                _accts.CoreChanged(pos);
            }
        }

        private void TalriTia_OnOrderStateChanged(ITalriTia a, OrderStateChangedEventArgs e)
        {
            OnOrderStateChanged(e.Order);
        }

        private void OnOrderStateChanged(IOrder order)
        {
            // A working order is also published under its Comments text, which FindOrder matches
            // by id.
            if (order.CurrentState == OrderState.Working)
            {
                _ords.RefreshDelayedCore(order.Comments, order);
            }

            _ords.CoreChanged(order);

            int index = _openOrders.IndexOf(order);

            // A final order frees its slot: the "idN" item is refreshed with null, and the slot
            // becomes null so it can be reused.
            if (order.IsFinalState)
            {
                if (index > -1)
                {
                    var id = "id" + (index + 1);
                    _ords.RefreshDelayedCore(id, null);
                    _openOrders[index] = null;
                }
            }
            else if (order.ID.IsWorkingID && index == -1)
            {
                // A new non-final order with a working ID takes the first free slot or is
                // appended, e.g. with slots [A, null, C] it lands in slot 1 and appears as "id2".
                var skipId = SkippedOpenOrderID;
                var id = "id" + (skipId + 1);
                _ords.RefreshDelayedCore(id, order);

                if (skipId == _openOrders.Count)
                {
                    _openOrders.Add(order);
                }
                else
                {
                    _openOrders[skipId] = order;
                }
            }
        }

        /// <summary>
        /// Index of the first null slot in _openOrders, or Count when none is free; in that case
        /// the caller appends the order.
        /// </summary>
        private int SkippedOpenOrderID
        {
            get
            {
                for (int i = 0; i < _openOrders.Count; i++)
                {
                    if (_openOrders[i] == null)
                    {
                        return i;
                    }
                }

                return _openOrders.Count;
            }
        }

        private void TalriTia_OnCommandUpdated(ITalriTia a, CommandUpdatedEventArgs e)
        {
            // Create commands are skipped; any other command update refreshes the order's items.
            if (e.Command.Type != CommandType.Create)
            {
                _ords.CoreChanged(e.Order);
            }
        }

        private void TalriTia_OnOrderFilled(ITalriTia a, OrderFilledEventArgs e)
        {
            OnOrderFilled(e.Order, e.Fill);
        }

        /// <summary>
        /// An active fill not yet in _execList is published under an id taken from the count before
        /// the add, e.g. with 3 executions the new one becomes "id3". Every fill then refreshes the
        /// items bound to it.
        /// </summary>
        private void OnOrderFilled(IOrder order, IFill fill)
        {
            _ords.CoreChanged(order);

            if (fill.IsActive)
            {
                var id = _execList.Count;

                if (_execList.TryAdd(order, fill))
                {
                    _execs.RefreshDelayedCore($"id{id}", fill);
                }
            }

            _execs.CoreChanged(fill);
        }

        /// <summary>
        /// The latest chat message is kept for later MSG requests and is pushed to the advised MSG
        /// value only after a SUB item has been seen.
        /// </summary>
        private void TalriTia_OnChatMessageReceived(ITalriTia a, ChatMessageEventArgs e)
        {
            _lastNews = e.ChatMessage.Message;

            if (_newsSubscribed && _newsMsgValue != null)
            {
                _newsMsgValue.Data = _lastNews;
            }
        }

        private void TalriTia_OnDomChanged(ITalriTia a, DomChangedEventArgs e)
        {
            _mktDepths.CoreChanged(e.Contract);
        }

        /// <summary>
        /// Reports to Error subscribers and also to every advised ERRORMSG item, through
        /// err_broadcast, which stores the text as _lastError.
        /// </summary>
        private void RaiseError(string topic, string item, string data)
        {
            Error?.Invoke(this, topic, item, data);

            err_broadcast(data);
        }

        private DdeHandlers FindHandlers(AdvisedValue args)
        {
            return FindHandlers(args.Topic);
        }

        /// <summary>
        /// Resolves a topic to the non-public instance field named topic plus "s", e.g. "_ord" to
        /// _ords. It returns null when no such field exists or the field is not a DdeHandlers.
        /// </summary>
        private DdeHandlers FindHandlers(string topic)
        {
            return (GetType().GetField(topic + "s", BindingFlags.Instance | BindingFlags.NonPublic))
                ?.GetValue(this) as DdeHandlers;
        }

        /// <summary>
        /// Invokes the non-public instance method named topic plus postfix, passing lst as its
        /// arguments; e.g. "err" with "_handler" calls err_handler. The method's return value is
        /// ignored, and its exceptions arrive wrapped in TargetInvocationException.
        /// </summary>
        private bool TryCallMethodHandler(AdvisedValue args, string postfix, params object[] lst)
        {
            var method = GetType().GetMethod(args.Topic + postfix, BindingFlags.NonPublic | BindingFlags.Instance);

            if (method != null)
            {
                method.Invoke(this, lst);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when the value was handled, and also while the bridge is disabled, so
        /// nothing is reported then. Topic methods take priority over handler sets. An unmatched
        /// topic throws, and like any failure it leaves the exception message in args.Data and
        /// returns false.
        /// </summary>
        private bool process(AdvisedValue args)
        {
            if (!Enabled)
            {
                return true;
            }

            try
            {
                if (TryCallMethodHandler(args, "_handler", args))
                {
                    return true;
                }

                DdeHandlers handlers = FindHandlers(args);

                if (handlers != null)
                {
                    handlers.Execute(args);

                    return true;
                }

                throw new Exception("Unknown topic");
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps a handler's exception, so the inner message is the one written
                // back.
                args.Data = e.InnerException.Message;

                return false;
            }
            catch (Exception e)
            {
                args.Data = e.Message;

                return false;
            }
        }

        /// <summary>
        /// Builds a futures symbol from the expiry characters: index 3 is the year digit and
        /// indexes 4-5 are the month. So "202412" gives digit 4 and month 12, and the symbol
        /// becomes the base plus the client's letter for month 12 plus "4". A None result unwraps
        /// to null.
        /// </summary>
        internal IContract RawFindContract(string basesymbol, string expiry)
        {
            int month = int.Parse(expiry.Substring(4, 2));
            int yearDigit = int.Parse(expiry.Substring(3, 1));

            var ret = APITools.GetContractOrNearest($"{basesymbol}{Client.Strings.GetContractMonthChar(month)}{yearDigit}");

            return ret.ValueUnsafe();
        }

        /// <summary>
        /// Tries the symbol as an exact contract first, and tries fallbacks only when id is
        /// non-empty. A symbol with no "_" and more than two characters loses its last two
        /// characters and resolves to that contract or the nearest one. "BASE_FUT_EXPIRY" goes
        /// through RawFindContract, and any other second part throws, which process reports as an
        /// error. All other cases return null.
        /// </summary>
        private object FindContract(string id, string symbol)
        {
            if (Client.Contracts.Get(symbol) is IContract contract)
            {
                return contract;
            }

            if (!String.IsNullOrEmpty(id))
            {
                string[] parts = symbol.Split('_');

                if (parts.Length == 1)
                {
                    if (symbol.Length > 2)
                    {
                        var ret = APITools.GetContractOrNearest(symbol.Substring(0, symbol.Length - 2));

                        return ret.ValueUnsafe();
                    }
                }
                else if (parts[1] == "FUT")
                {
                    return RawFindContract(parts[0], parts[2]);
                }
                else
                {
                    throw new Exception("TORLAFEN supports only FUT");
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the list's filter and then looks up the id; both steps are handled by ExecList.
        /// </summary>
        public object FindExecution(string id, string filter)
        {
            _execList.Filter = filter;

            return _execList[id];
        }

        /// <summary>
        /// An order whose Comments equal id is returned first. Otherwise cmt, if it parses as an
        /// integer, is looked up as an order ID; a missing or non-numeric cmt gives null.
        /// </summary>
        public object FindOrder(string id, string cmt = null)
        {
            if (!String.IsNullOrEmpty(id))
            {
                foreach (var order in Orders.Get())
                {
                    if (order.Comments == id)
                    {
                        return order;
                    }
                }
            }

            if (!int.TryParse(cmt, out var iCmt))
            {
                return null;
            }

            return Orders.Get(OrderID.Create(iCmt));
        }

        /// <summary>
        /// Maps "idN" to slot N-1 by skipping the first two characters, e.g. "id3" reads slot 2. An
        /// id past the end gives null, and so does a freed slot.
        /// </summary>
        internal object FindOpenOrder(string id)
        {
            int index = int.Parse(id.Substring(2)) - 1;

            if (index >= _openOrders.Count)
            {
                return null;
            }

            return _openOrders[index];
        }

        public object FindOpenPosition(string id)
        {
            return _posList[id];
        }

        private object FindContractAndSubscribe(string id, string symbol)
        {
            var contract = FindContract(id, symbol) as IContract;

            if (contract != null)
            {
                Client.Subscriptions.Price.Subscribe(contract.ID);
            }

            return contract;
        }

        private object FindAccPosContract(string id, string symbol)
        {
            // When no contract matches, the symbol text is tried as a key into the tracked
            // positions.
            var contract = FindContractAndSubscribe(id, symbol) as IContract;

            if (contract == null)
            {
                var pos = _posList[symbol];

                if (pos != null)
                {
                    return pos;
                }
            }

            return contract;
        }

        /// <summary>
        /// Splits at the first "_": "ACC_USD" asks for the USD balance of account ACC, while a bare
        /// account id returns the total balance. An unknown account or currency gives null.
        /// </summary>
        private object FindBalance(string id, string symbol)
        {
            int sep = symbol.IndexOf("_");

            string accountId = null;
            string currency = null;

            if (sep > -1)
            {
                accountId = symbol.Substring(0, sep);
                currency = symbol.Substring(sep + 1);
            }
            else
            {
                accountId = symbol;
            }

            IAccountOrBlock account = Hub.Accounts.FindAccount(accountId);

            if (account == null)
            {
                return null;
            }

            if (String.IsNullOrEmpty(currency))
            {
                return account.TotalBalance;
            }

            if (Client.Currencies.Get(currency) is ICurrency cur)
            {
                return account.GetBalance(cur);
            }

            return null;
        }

        private object FindContractAndDOM(string id, string symbol)
        {
            var contract = this.FindContract(id, symbol) as IContract;

            if (contract != null)
            {
                Client.Subscriptions.Dom.Subscribe(contract.ID);
            }

            return contract;
        }

        /// <summary>
        /// Answers news items by name, ignoring case. SUB sets the subscription flag, MSG is
        /// remembered so later chat messages update it, NEWSTYPE answers "1", and any other name
        /// gets an empty string.
        /// </summary>
        private void news_handler(AdvisedValue value)
        {
            switch (value.Name.ToUpper())
            {
                case "SUB":
                    _newsSubscribed = true;
                    value.Data = "OK";

                    break;

                case "MSG":
                    _newsMsgValue = value;
                    value.Data = _lastNews;

                    break;

                case "NEWSTYPE":
                    value.Data = "1";

                    break;

                default:
                    value.Data = String.Empty;

                    break;
            }
        }

        /// <summary>
        /// ERRORMSG items get the last error and stay non-constant so err_broadcast can update
        /// them, and each one is kept only once. Other names get a constant empty string.
        /// TryCallMethodHandler does not read the return value.
        /// </summary>
        private bool err_handler(AdvisedValue val)
        {
            if (val.Name.ToUpper() == "ERRORMSG")
            {
                val.Data = _lastError;
                val.Constant = false;

                if (!_errValues.Contains(val))
                {
                    _errValues.Add(val);
                }
            }
            else
            {
                val.Data = String.Empty;
                val.Constant = true;
            }

            return true;
        }

        /// <summary>
        /// Reached through excel_Unadvised, so an ended ERRORMSG advise no longer receives
        /// broadcasts.
        /// </summary>
        private void err_unadvise(AdvisedValue val)
        {
            _errValues.Remove(val);
        }

        private void err_broadcast(string err)
        {
            _lastError = err;

            foreach (AdvisedValue advVal in _errValues)
            {
                advVal.Data = _lastError;
                advVal.Constant = false;
            }
        }

        /// <summary>
        /// Acknowledges any refreshRate item with a constant "OK".
        /// </summary>
        private bool refreshRate_handler(AdvisedValue val)
        {
            val.Data = "OK";
            val.Constant = true;

            return true;
        }
    }
}
