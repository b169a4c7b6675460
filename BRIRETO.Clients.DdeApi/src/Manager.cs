/*
 * Connects a DDE link to the trading client. When enabled with a logged-in user, it hooks link and
 * connection events and listens under the user's name as the service name. Each advise is routed
 * by topic and filter to a cached live table, which is created on first use and disposed when its
 * last link is removed. Topics with no table fall back to a reflected on_<topic> command handler
 * that sends orders, cancels orders or moves toward a desired position. List views are also hooked
 * so that dragging rows yields quoted text and, when enabled, link formulas that point back to
 * this service.
 */
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Clients.DdeApi.Views;
using BRIRETO.Clients.DdeApi.Views.Tables;
using BRIRETO.Clients.DdeApi.Views.Tables.Contracts;
using BRIRETO.Clients.DdeApi.Views.Tables.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.Filtering;
using LanguageExt.UnsafeValueAccess;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Hub = BRIRETO.Clients.WinForms.Classes.Hub;

namespace BRIRETO.Clients.DdeApi
{
    public class Manager : IDropDragDdeLinkSupport
    {
        /// <summary>
        /// Storing the client in the shared Global holder replaces any client set earlier; every
        /// later call through Client reads it from there. Drag-and-drop hooks are attached
        /// immediately, whether or not the manager is enabled.
        /// </summary>
        public Manager(ITalriTia client)
        {
            Global.Client = client;

            InitializeDragDrop();
        }

        /// <summary>
        /// Read from Global on each access, so a later assignment to Global.Client changes what
        /// this manager talks to.
        /// </summary>
        private ITalriTia Client {
            get {
                return Global.Client;
            }
        }

        private IOrdersApi Orders {
            get {
                return Client.Orders;
            }
        }

        /// <summary>
        /// Topic names are compared with AdvisedValue.Topic to choose a table class, and they begin
        /// every table name built by GetTableName.
        /// </summary>
        private const string TOPIC_ACCOUNTS = "account";
        private const string TOPIC_BALANCE = "bal";
        private const string TOPIC_CONTRACTS = "cntr";
        private const string TOPIC_FILLS = "fill";
        private const string TOPIC_ORDERS = "ord";
        private const string TOPIC_QUOTES = "quote";
        private const string TOPIC_TIK = "tik";
        private const string TOPIC_POSITIONS = "pos";
        private const string TOPIC_ACCT = "acct";
        private const string TOPIC_DOMS = "dom";
        private const string TOPIC_HISTOGRAM = "hgram";
        /// <summary>
        /// The history table name also carries the bar interval from the first parameter, so each
        /// interval gets its own table.
        /// </summary>
        private const string TOPIC_HISTORY = "bars";

        /// <summary>
        /// Used as the whole comment of an order whose item has no trailing comment token; when
        /// there is one, "DDE:" is prefixed to it instead.
        /// </summary>
        public const string DDE_COMMENT = "DDE";

        /// <summary>
        /// Prices in order items are parsed with this culture, and CultureConvert maps numbers into
        /// it.
        /// </summary>
        public static readonly CultureInfo DDECulture = CultureManager.OSCulture;

        private bool _enabled = false;

        /// <summary>
        /// The IB interface is switched on together with this manager only when Config.IB is set,
        /// but it is always switched off with it.
        /// </summary>
        internal DdeApiIB _IB = new DdeApiIB();

        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event ErrorEventHandler Error;
        /// <summary>
        /// One login-complete event source is shared by every named table created below.
        /// </summary>
        private readonly ILoginCompleteEvent _onLoginCompleteEvent = new LoginCompleteEvent(new GetClient());

        private readonly IFindAccount _findAccount = new DdeFindAccount();

        /// <summary>
        /// Keyed by table name, so all advises for the same topic and filter share one table
        /// instance.
        /// </summary>
        private readonly SortedList<string, IExtTable> _tables = new SortedList<string, IExtTable>();

        private readonly DdeConnection _link = new DdeConnection();

        public DDEConfig Config {
            get {
                return UIGlobal.Storage.Get<DDEConfig>();
            }
        }

        /// <summary>
        /// The setter does nothing when the value is unchanged. Enabling is silently refused while
        /// no user is logged in, which leaves _enabled false. If the aggregate connection is not
        /// connected yet, listening starts later in TalriTia_OnLoginCompleted.
        /// </summary>
        public bool Enabled {
            get {
                return _enabled;
            }
            set {
                if (value != _enabled) {
                    if (value == true && string.IsNullOrEmpty(BRIRETO.Clients.WinForms.Classes.Global.Global.LoggedUserName)) {
                        return;
                    }

                    _enabled = value;

                    // Based on the config, this interface IB needs to be controlled 
                    //     separately from the others.
                    if (!value || Config.IB) {
                        _IB.Enabled = value;
                    }

                    if (value == true) {
                        HookEvents();

                        // The service name must be set before listening starts. CreateLinkFormula
                        // also puts it into every drag formula.
                        _link.ServiceName = BRIRETO.Clients.WinForms.Classes.Global.Global.LoggedUserName;

                        if (Client.Connection.Aggregate.IsConnected) {
                            _link.StartListen();
                        }
                    } else {
                        UnhookEvents();

                        _link.StopListen();
                    }
                }
            }
        }

        /// <summary>
        /// Called only on a false-to-true change of Enabled, and UnhookEvents only on the reverse,
        /// so handlers are never attached twice.
        /// </summary>
        private void HookEvents()
        {
            _link.Connected += new EventHandler(excel_Connected);
            _link.Disconnected += new EventHandler(excel_Disconnected);
            _link.Received += new DdeConnection.DataExchangeEvent(excel_Received);
            _link.Request += new DdeConnection.DataExchangeEvent(excel_Request);
            _link.Advised += new DdeConnection.DataExchangeEvent(excel_Advised);
            _link.Unadvised += new DdeConnection.DataExchangeEvent(excel_Unadvised);
            _link.UnknownCommand += new DdeConnection.UnknownCommandEvent(excel_UnknownCommand);

            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            Client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;
        }

        private void UnhookEvents()
        {
            _link.Connected -= excel_Connected;
            _link.Disconnected -= excel_Disconnected;
            _link.Received -= excel_Received;
            _link.Request -= excel_Request;
            _link.Advised -= excel_Advised;
            _link.Unadvised -= excel_Unadvised;
            _link.UnknownCommand -= excel_UnknownCommand;

            Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            Client.Connection.Aggregate.Disconnected -= TalriTia_OnDisconnected;
        }

        private void excel_Connected(object sender, EventArgs e)
        {
            Connected?.Invoke(this, EventArgs.Empty);
        }

        private void excel_Disconnected(object sender, EventArgs e)
        {
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        private void excel_Received(DdeConnection sender, AdvisedValue args)
        {
        }

        private void excel_Request(DdeConnection sender, AdvisedValue args)
        {
        }

        /// <summary>
        /// When a table exists or can be created, a non-empty parameter string registers the link
        /// with it, and an empty one just answers with empty data. When there is no table, the
        /// advise is run once as a command through Execute. Any exception is reported through Error
        /// and also returned to the caller as the data.
        /// </summary>
        private void excel_Advised(DdeConnection sender, AdvisedValue args)
        {
            try {
                IExtTable table = FindTable(args, true);

                if (table != null) {
                    if (string.IsNullOrEmpty(args.ParamStr)) {
                        args.Data = string.Empty;
                    } else {
                        table.Add(args);
                    }
                } else {
                    args.SingleRequest = true;

                    Execute(args);
                }
            } catch (Exception e) {
                RaiseError(args.Topic, args.Item, e.Message);

                args.Data = e.Message;
            }
        }

        /// <summary>
        /// Errors while building the name or creating the table are written into value.Data and
        /// turned into null. An example is a bars advise with a missing or non-numeric interval.
        /// The caller then falls through to Execute, which keeps that message.
        /// </summary>
        private IExtTable FindTable(AdvisedValue value, bool orCreate)
        {
            try {
                return FindTable(value.Topic, value.Filter, value.IsIndexed, value, orCreate);
            } catch (Exception e) {
                value.Data = e.Message;
                return null;
            }
        }

        /// <summary>
        /// A new table is created only when orCreate is set. A factory returning null for an
        /// unknown topic leaves nothing cached, so the next request tries again.
        /// </summary>
        private IExtTable FindTable(string topic, string filter, bool isIndexed, AdvisedValue value, bool orCreate)
        {
            IExtTable res = null;

            string tableName = GetTableName(topic, filter, isIndexed, value);

            if (_tables.ContainsKey(tableName)) {
                res = _tables[tableName];
            } else if (orCreate == true) {
                res = isIndexed == true ? CreateFilteredTable(tableName, topic, filter) : CreateNamedTable(tableName, topic, value);

                if (res != null) {
                    // The table is stored under its own Name, the same key RemoveTable uses.
                    _tables.Add(res.Name, res);
                }
            }

            return res;
        }

        /// <summary>
        /// For topic "ord" and an indexed filter "ES", the name is "ord[ES]". Unindexed, it is
        /// "ord[noindex]". For bars with first parameter "5", it is "bars[noindex]5", and this path
        /// needs Params to hold at least one entry.
        /// </summary>
        private string GetTableName(string topic, string filter, bool isIndexed, AdvisedValue value)
        {
            string tableName = isIndexed == true ? filter : "noindex";

            var res = topic + "[" + tableName + "]";

            if (topic == TOPIC_HISTORY) {
                res += value.Params[0];
            }

            return res;
        }

        /// <summary>
        /// The indexed (filtered) variants. quote and tik share one table class, and so do pos and
        /// acct. dom, hgram, bars and bal have no filtered table and get null.
        /// </summary>
        private IExtTable CreateFilteredTable(string tableName, string topic, string filter)
        {
            if (topic == TOPIC_ACCOUNTS) {
                return new TableAccounts(tableName, filter);
            }if (topic == TOPIC_CONTRACTS) {
                return new TableContracts(tableName, filter);
            }if (topic == TOPIC_FILLS) {
                return new TableFills(tableName, filter);
            }if (topic == TOPIC_ORDERS) {
                return new TableOrders(tableName, filter);
            }if (topic == TOPIC_QUOTES || topic == TOPIC_TIK) {
                return new Views.Quotes.TableQuotes(tableName, filter);
            }if (topic == TOPIC_POSITIONS || topic == TOPIC_ACCT) {
                return new TablePositions(tableName, filter);
            }
            return null;
        }

        /// <summary>
        /// The unindexed (named) variants. fill has no named table and gets null. The bars interval
        /// is read as whole minutes, so "15" gives a 15-minute table; a non-numeric value throws,
        /// and the FindTable wrapper catches it.
        /// </summary>
        private IExtTable CreateNamedTable(string tableName, string topic, AdvisedValue value)
        {
            if (topic == TOPIC_ACCOUNTS) {
                return new TableNamedAccounts(tableName, this._onLoginCompleteEvent );
            }if (topic == TOPIC_CONTRACTS) {
                return new TableNamedContracts(tableName, this._onLoginCompleteEvent );
            }if (topic == TOPIC_ORDERS) {
                return new TableNamedOrders(tableName, this._onLoginCompleteEvent );
            }if (topic == TOPIC_QUOTES || topic == TOPIC_TIK) {
                return new Views.Quotes.TableNamedQuotes(tableName, this._onLoginCompleteEvent );
            }if (topic == TOPIC_POSITIONS || topic == TOPIC_ACCT) {
                return new TableNamedPositions(tableName, this._onLoginCompleteEvent );
            }if (topic == TOPIC_DOMS) {
                return new Views.Dom.TableDOM(tableName);
            }if (topic == TOPIC_HISTOGRAM) {
                return new TableHistogram(tableName);
            }if (topic == TOPIC_HISTORY) {
                return new TableHistory(tableName, TimeSpan.FromMinutes(int.Parse(value.Params[0])));
            }if (topic == TOPIC_BALANCE) {
                return new TableNamedBalances(tableName, this._onLoginCompleteEvent, this._findAccount);
            }
            return null;
        }

        /// <summary>
        /// The table is removed from the cache before disposal, so a later advise builds a fresh
        /// one.
        /// </summary>
        private void RemoveTable(IExtTable table)
        {
            _tables.Remove(table.Name);

            (table as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Only looks up an existing table, never creates one. The table is dropped and disposed
        /// once its last link is removed.
        /// </summary>
        private void excel_Unadvised(DdeConnection sender, AdvisedValue args)
        {
            try {
                IExtTable table = FindTable(args, false);

                if (table != null) {
                    table.Remove(args);

                    if (table.IsEmpty) {
                        RemoveTable(table);
                    }
                }
            } catch (Exception e) {
                RaiseError(args.Topic, args.Item, e.Message);

                args.Data = e.Message;
            }
        }

        private void excel_UnknownCommand(DdeConnection sender, int cmd)
        {
            // The command code is shown in hexadecimal, so 255 appears as "FF".
            RaiseError(string.Empty, string.Empty, string.Format("Unknown DDE command: " + cmd.ToString("X")));
        }

        /// <summary>
        /// Starts listening for a manager that was enabled while the client was still disconnected.
        /// </summary>
        private void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs __)
        {
            if (Enabled) {
                _link.StartListen();
            }
        }

        private void TalriTia_OnDisconnected(ITalriTia a, DisconnectedEventArgs __)
        {
        }

        private void RaiseError(string topic, string item, string data)
        {
            Error?.Invoke(this, topic, item, data);
        }

        /// <summary>
        /// Looks up a private instance method named "on_" plus the topic that takes one
        /// AdvisedValue; topic "send", for example, resolves to on_send. The
        /// TargetInvocationException wrapper is unwrapped so the handler's own message ends up in
        /// args.Data. Returns true only when a handler ran without throwing.
        /// </summary>
        private bool Execute(AdvisedValue args)
        {
            try {

                var method = GetType().GetMethod("on_" + args.Topic, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

                if (method != null && method.GetParameters().Length == 1 &&
                    method.GetParameters()[0].ParameterType == typeof(AdvisedValue)) {
                    try {
                        args.SingleRequest = true;

                        method.Invoke(this, new object[] { args });

                        return true;
                    }
                    catch (System.Reflection.TargetInvocationException e) {
                        throw e.InnerException;
                    }
                }else if (string.IsNullOrEmpty(args.Data)) {
                    throw new DDEException("Unknown topic: {0}", args.Topic);
                }
            } catch (Exception e) {
                args.Data = e.Message;
            }

            return false;
        }

        /// <summary>
        /// Every draft is parsed and validated before any is sent, so one bad leg stops the whole
        /// group.
        /// </summary>
        private UINewOrderDraft[] createDrafts(params string[] sDrafts)
        {
            var res = new UINewOrderDraft[sDrafts.Length];

            for (int i = 0; i < sDrafts.Length; i++) {
                res[i] = createDraft(sDrafts[i]);
            }

            return res;
        }

        /// <summary>
        /// "_LINKED_" is tested first because a bracket's linked part may itself contain "_OCO_". A
        /// plain item such as "Buy_2_ABC_Market" becomes a single market buy of 2.
        /// </summary>
        private void on_send(AdvisedValue value)
        {
            if (value.Item.Contains("_LINKED_")) {
                on_bracket(value);
            } else if (value.Item.Contains("_OCO_")) {
                on_oco(value);
            } else {
                IOrder order = Orders.SendOrder(createDraft(value.Item).ToApiUnsafe());

                registerOrder(value, order);
            }
        }

        /// <summary>
        /// The caller receives the order ID as data. The order is also added to the unindexed
        /// orders table, which is created if needed, under that ID.
        /// </summary>
        private void registerOrder(AdvisedValue value, IOrder order)
        {
            value.Data = order.ID.ToString();

            var table = FindTable(TOPIC_ORDERS, string.Empty, false, value, true) as TableNamedOrders;

            table.Add(new OrderListItem(order), "Order #", value, order.ID.ToString());
        }

        /// <summary>
        /// "A_OCO_B" yields exactly two legs; any other count is rejected before sending. Only the
        /// first order's ID is returned.
        /// </summary>
        private void on_oco(AdvisedValue value)
        {
            var drafts = createDrafts(value.Item.Split(new string[] { "_OCO_" }, StringSplitOptions.RemoveEmptyEntries));

            if (drafts.Length != 2) {
                throw new DDEException("OCO should contain 2 legs");
            }

            IReadOnlyList<IOrder> orders = Orders.SendOCOOrders(drafts[0].ToApiUnsafe(), drafts[1].ToApiUnsafe());

            registerOrder(value, orders[0]);
        }

        /// <summary>
        /// The form is "Main_LINKED_Leg" or "Main_LINKED_L1_OCO_L2". A single linked leg is sent
        /// with a null third draft; two legs give the third draft. The main order's ID is returned.
        /// </summary>
        private void on_bracket(AdvisedValue value)
        {
            string[] elements = value.Item.Split(new string[] { "_LINKED_" }, StringSplitOptions.RemoveEmptyEntries);

            if (elements.Length != 2) {
                throw new DDEException("Bracket should contain one main order and linked order or OCO");
            }

            string[] linkedElements = elements[1].Split(new string[] { "_OCO_" }, StringSplitOptions.RemoveEmptyEntries);

            var drafts = linkedElements.Length == 1 ? createDrafts(elements[0], linkedElements[0]) :
                                                      createDrafts(elements[0], linkedElements[0], linkedElements[1]);

            IReadOnlyList<IOrder> orders = drafts.Length == 2
                                         ? Orders.SendOSOOrders(drafts[0].ToApiUnsafe(), drafts[1].ToApiUnsafe(), null, OSOGroupingMethod.Linked)
                                         : Orders.SendOSOOrders(drafts[0].ToApiUnsafe(), drafts[1].ToApiUnsafe(), drafts[2].ToApiUnsafe(), OSOGroupingMethod.Linked);

            registerOrder(value, orders[0]);
        }

        /// <summary>
        /// An empty item or "all" (any case) cancels every working order. Any other item is read as
        /// a smart filter, the same kind the orders table uses. Orders in a final state are
        /// skipped, and the count of cancel requests becomes the data.
        /// </summary>
        private void on_cxl(AdvisedValue value)
        {
            Filter<AbstractOrderListItem> filter = new NoFilter<AbstractOrderListItem>();

            if (!string.IsNullOrEmpty(value.Item) && value.Item.ToLower() != "all") {
                BRIRETO.Filtering.FilterDescriptions.FilterDescription<AbstractOrderListItem> descr = new SmartFilterDescription<AbstractOrderListItem>(
                                            value.Item, Singleton<StandardOrderView>.Instance, TableOrders.SmartFilter, null);

                filter = descr.CreateFilter();
            }

            int cnt = 0;

            foreach (IOrder order in Orders.Get()) {
                if (!order.IsFinalState && filter.Test(new OrderListItem(order))) {
                    cnt++;

                    Orders.CancelOrder(order.ID, null, null);
                }
            }

            value.Data = cnt.ToString();
        }

        /// <summary>
        /// The item has the form
        /// Side_Qty_Contract_Type[_Price[_Price2]][_Flags][_BY_Account][_RELEASE_time][_CANCEL_time][_Comment].
        /// The parts must appear in that order. Because the split is on '_', no part can contain an
        /// underscore. The contract symbol is upper-cased before lookup.
        /// </summary>
        private UINewOrderDraft createDraft(string description)
        {
            var items = description.Split(new char[] { '_' });

            if (items.Length < 4) {
                throw new DDEException("Invalid order: {0}", description);
            }

            var draft = new UINewOrderDraft {
                Side = EnumParse<OrderSide>(items[0]),
                Quantity = int.TryParse(items[1], out int q)
                                    ? q
                                    : throw new DDEException("Invalid quantity: {0}", items[1]),
                Contract = Client.Contracts.Get(items[2].ToUpper())
            };

            if (draft.Contract == null) {
                throw new DDEException("Unknown contract: {0}", items[2]);
            }

            draft.Type = EnumParse<OrderType>(items[3]);

            // The default account is assigned first; a BY part later overrides it.
            Hub.Orders.SetAccount(draft);

            // The number of prices the order type needs decides whether one or two price tokens
            // are read next.
            int count = Client.Orders.Drafts.GetPriceCount(draft.Type);

            if (items.Length > 4) {
                int pos = 4;

                if (count > 0) {
                    if (!double.TryParse(items[pos], NumberStyles.Number, DDECulture, out double res)) {
                        throw new DDEException("Invalid price: {0}", items[pos]);
                    }

                    draft.Price = res;

                    pos++;

                    if (count > 1) {
                        if (pos >= items.Length) {
                            throw new DDEException("Prices are not found");
                        }

                        if (!double.TryParse(items[pos], NumberStyles.Number, DDECulture, out res)) {
                            throw new DDEException("Invalid price: {0}", items[pos]);
                        }

                        draft.Price2 = res;

                        pos++;
                    }
                }

                // Flags are optional. A token is taken as flags only when it exactly matches an
                // OrderFlags name; otherwise it is left for the checks below.
                if (pos < items.Length) {
                    OrderFlags flags = 0;

                    if (TryEnumParse<OrderFlags>(items[pos], ref flags)) {
                        draft.Flags = flags;

                        pos++;
                    }
                }

                // BY must be followed by an account or block whose asset class matches the
                // contract's.
                if (pos < items.Length && items[pos] == "BY") {
                    if (pos + 1 >= items.Length) {
                        throw new DDEException("Invalid order: {0}", description);
                    }

                    var aob = FindAccount(items[pos + 1]);

                    if (aob == null) {
                        throw new DDEException("Unknown account or block: {0}", items[pos + 1]);
                    }

                    if (aob.GetAssetClass() != draft.Contract.GetAssetClass()) {
                        throw new DDEException("Incompatible asset classes of account {0} and contract {1}", items[pos + 1], draft.Contract);
                    }

                    Hub.Orders.SetAccount(draft, aob);

                    pos += 2;
                }

                // The keyword needs a value after it. A trailing lone "RELEASE" falls through and
                // becomes the comment. The time is parsed in the current culture and stored as
                // UTC.
                if (pos < items.Length - 1 && items[pos] == "RELEASE") {
                    if (!DateTime.TryParse(items[pos + 1], out DateTime res)) {
                        throw new DDEException("Invalid release time format: {0}", items[pos + 1]);
                    }

                    draft.Start = res.ToUniversalTime();

                    pos += 2;
                }

                if (pos < items.Length - 1 && items[pos] == "CANCEL") {
                    if (!DateTime.TryParse(items[pos + 1], out DateTime res)) {
                        throw new DDEException("Invalid cancel time format: {0}", items[pos + 1]);
                    }

                    draft.End = res.ToUniversalTime();

                    pos += 2;
                }

                // The token at the current position becomes the comment, for example "note" gives
                // "DDE:note". Any tokens after it are ignored.
                if (pos < items.Length) {
                    draft.Comments = "DDE:" + items[pos];
                } else {
                    draft.Comments = DDE_COMMENT;
                }
            } else if (Client.Orders.Drafts.GetPriceCount(draft.Type) > 0) {
                throw new DDEException("Prices are not found");
            }

            // All validation messages are joined with ", " into one error.
            var errors = draft.Validate(Client);

            if (errors.Any()) {
                throw new DDEException("Invalid order parts: {0}", errors.Select(e => e.Message).Aggregate((a, b) => a + ", " + b));
            }

            return draft;
        }

        /// <summary>
        /// An exact Spec match from the hub lookup wins. Otherwise the first available account or
        /// block whose Spec matches ignoring case is returned, or null when none matches.
        /// </summary>
        public static IAccountOrBlock FindAccount(string p)
        {
            var res = Hub.Accounts.FindAccount(p);

            if (res != null && res.Spec == p) {
                return res;
            }

            p = p.ToUpper();

            return Hub.Accounts.AvailableAccountsSeparated.FirstOrDefault(aOb => aOb != null && aOb.Spec.ToUpper() == p);
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here and also accepts numeric strings and comma-separated
        /// names. Any failure is rethrown as a DDEException that names the text and the enum.
        /// </summary>
        private T EnumParse<T> (string text)
        {
            try {
                return (T)Enum.Parse(typeof(T), text);
            } catch {
                throw new DDEException("Unknown value '{0}' of enumeration '{1}'", text, typeof(T).Name);
            }
        }

        /// <summary>
        /// Matches only the exact name of a single defined value, so numbers or combined names
        /// return false and res keeps its prior value.
        /// </summary>
        private bool TryEnumParse<T> (string text, ref T res)
        {
            foreach (T flag in Enum.GetValues(typeof(T))) {
                if (flag.ToString() == text) {
                    res = flag;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Computes the net position as the position's net volume plus the unfilled remainder of
        /// working market orders for the same position contract in the account. It then sends a
        /// market order for the difference. Example: desired 5 and net 2, with a working buy of 3
        /// that has 1 filled, gives 2+2=4, so Buy 1 is sent. Problems are returned as data, not
        /// thrown.
        /// </summary>
        private void on_desired(AdvisedValue value)
        {
            var contract = Client.Contracts.Get(value.Name);

            if (contract == null) {
                value.Data = Resources.Localize("Unknown contract: {0}", value.Name);

                return;
            }

            if (value.Params.Length == 0) {
                value.Data = Resources.Localize("Desired position is not found");

                return;
            }

            if (!int.TryParse(value.Params[0], out int desiredPos)) {
                value.Data = Resources.Localize("Invalid desired position: {0}", value.Params[0]);

                return;
            }

            // The default account comes from the selected multi-asset selection for the contract's
            // asset class. An optional second parameter replaces it.
            var aob = Hub.Accounts.SelectedMultiAssetAob.Value.GetAob(contract.GetAssetClass()).ValueUnsafe();

            if (value.Params.Length > 1) {
                aob = Hub.Accounts.FindAccount(value.Params[1]);

                if (aob == null) {
                    value.Data = Resources.Localize("Unknown account or block: {0}", value.Params[1]);

                    return;
                }
            }

            if (aob == null) {
                value.Data = Resources.Localize("Account is not selected");

                return;
            }

            int localPos = 0;

            IPositionWrapper pos = aob.AvgPositions.GetPosition(contract);

            if (pos != null) {
                localPos = pos.Net.Volume;
            }

            foreach (IOrder order in Orders.Get()) {
                if (order.Type == OrderType.Market && !order.IsFinalState &&
                                     object.Equals(order.Contract.PositionContract, contract.PositionContract) &&
                                     aob.ContainsAccount(order.Account)) {
                    localPos += (order.Side == OrderSide.Buy ? 1 : -1) * (order.Quantity - order.Fills.TotalQuantity);
                }
            }

            if (localPos != desiredPos) {
                int q = desiredPos - localPos;
                var draft = new UINewOrderDraft {
                    Contract = contract,
                    Side = q > 0 ? OrderSide.Buy : OrderSide.Sell,
                    Quantity = Math.Abs(q),
                    Type = OrderType.Market,
                    Comments = DDE_COMMENT
                };

                Hub.Orders.SetAccount(draft, aob);

                IOrder order = Orders.SendOrder(draft.ToApiUnsafe());

                value.Data = order.ToString();

                return;
            }

            value.Data = Resources.Localize("no new order");
        }

        /// <summary>
        /// Splits on the current decimal separator, swaps group separators, then rejoins with the
        /// DDE decimal separator. Example: "1,234.5" from an English culture into a German DDE
        /// culture splits to "1,234" and "5", becomes "1.234" and "5", and joins as "1.234,5".
        /// </summary>
        public static string CultureConvert(string number)
        {
            return string.Join(DDECulture.NumberFormat.NumberDecimalSeparator,
                               number.Split(new string[] { CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator }, StringSplitOptions.None)
                                     .Select(part => part.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator,
                                                                  DDECulture.NumberFormat.NumberGroupSeparator)));
        }

        public void Register<T, TExtList>(BaseExtListView<T, TExtList> listView, Field<T, string>.ReadCallback idField,
                                                                string handler, params string[] constantFields)
                            where T : class where TExtList : BRIRETO.WinForms.ExtList.BaseExtList<T>, new()
        {
            // The overload with no converter passes null, so only the selected items themselves
            // are attached to the drag data.
            Register<T, T, TExtList>(listView, idField, handler, null, constantFields);
        }

        public void Register<T, TData,  TExtList>(BaseExtListView<T, TExtList> listView, Field<T, string>.ReadCallback idField,
                                                        string handler, Converter<T, IEnumerable<TData>> dataConverter, params string[] constantFields)
                            where T : class where TExtList : BRIRETO.WinForms.ExtList.BaseExtList<T>, new()
        {
            // Builds two texts: quoted cell values, and a version where each non-constant cell is
            // a link formula. Holding Ctrl adds a header row of visible column titles. Rows with
            // an empty id add no cells. The formula text is offered only while Enabled. The
            // selected items, and the converted items if a converter is given, are attached under
            // their list types. Exceptions are swallowed so a failed drag is just abandoned.
            listView.ItemDrag += (a, b) => {
                try {
                    string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                    bool isHeader = Control.ModifierKeys == Keys.Control;
                    string list = string.Empty;
                    string hglist = string.Empty;

                    if (isHeader == true) {
                        bool firstCol = true;

                        foreach (ColumnState state in listView.ColumnStates) {
                            if (state.Visible == true) {
                                if (firstCol == false) {
                                    list += separator;
                                    hglist += separator;
                                } else {
                                    firstCol = false;
                                }

                                var str = "\"" + state.Title + "\"";

                                list += str;
                                hglist += str;
                            }
                        }
                    }

                    var items = new List<T>(listView.SelectedObjects);

                    foreach (T item in items) {
                        if (item != null) {
                            if (!string.IsNullOrEmpty(list)) {
                                list += "\n";
                                hglist += "\n";
                            }

                            bool firstString = true;

                            string id = idField(item);

                            if (!string.IsNullOrEmpty(id)) {
                                foreach (ColumnState state in listView.ColumnStates) {
                                    if (state.Visible == true) {
                                        IColumn<T> column = listView.ColumnView[state.Title];

                                        if (column != null) {
                                            if (firstString == false) {
                                                list += separator;
                                                hglist += separator;
                                            } else {
                                                firstString = false;
                                            }

                                            var str = "\"" + column.GetString(item) + "\"";

                                            list += str;

                                            string altered;

                                            if (Array.IndexOf<string>(constantFields, state.Title) > -1) {
                                                altered = str;
                                            } else {
                                                altered = CreateLinkFormula(id, handler, state.Title);

                                                // A formula that contains the list separator is
                                                // quoted so it stays in one cell.
                                                if (altered.Contains(separator)) {
                                                    altered = "\"" + altered + "\"";
                                                }
                                            }

                                            hglist += altered;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    var dragObject = new ExtDataObject(Enabled == true ? hglist : string.Empty, list, true);

                    dragObject.SetData(items.GetType(), items);

                    if (dataConverter != null) {
                        List<TData> convertedItems = items.SelectMany<T, TData>(item => dataConverter(item)).ToList<TData>();

                        dragObject.SetData(convertedItems.GetType(), convertedItems);
                    }

                    listView.DoDragDrop(dragObject, DragDropEffects.Copy | DragDropEffects.Move);
                } catch {
                }
            };
        }

        public void RegisterInverse<T, TExtList, TView>(InverseListView<T, TExtList, TView> listView, Field<T, string>.ReadCallback idField,
                                                        string handler, params string[] constantFields)
                            where T : class where TExtList : BRIRETO.WinForms.ExtList.BaseExtList<T>, new() where TView : ExtView<T>, new()
        {
            // Here rows are fields and columns are objects, so each selected row becomes one line
            // with a cell for every object in listView.List. Holding Ctrl starts each line with
            // the row title. Link formulas are always quoted, and the drag offers copy only.
            listView.ItemDrag += (a, b) => {
                try {
                    string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                    bool isHeader = Control.ModifierKeys == Keys.Control;
                    string list = string.Empty;
                    string hglist = string.Empty;

                    foreach (int j in listView.SelectedIndices) {
                        ListViewItem item = listView.Items[j];

                        if (!string.IsNullOrEmpty(list)) {
                            list += "\n";
                            hglist += "\n";
                        }

                        bool firstCol = true;

                        if (isHeader == true) {
                            firstCol = false;

                            list += "\"" + item.Text + "\"";
                            hglist += "\"" + item.Text + "\"";
                        }

                        foreach (T obj in listView.List) {
                            if (firstCol == false) {
                                list += separator;
                                hglist += separator;
                            } else {
                                firstCol = false;
                            }

                            string title = item.Text.TrimStart();

                            if (title.Trim() != string.Empty) {
                                string id = idField(obj);
                                IColumn<T> column = listView.ColumnView[title];
                                var str = "\"";

                                if (column != null) {
                                    str += column.GetString(obj);
                                }

                                str += "\"";

                                list += str;

                                if (Array.IndexOf<string>(constantFields, title) > -1) {
                                    hglist += str;
                                } else {
                                    hglist += "\"" + CreateLinkFormula(id, handler, title) + "\"";
                                }
                            }
                        }
                    }

                    listView.DoDragDrop(new ExtDataObject(Enabled == true ? hglist : string.Empty, list, true),
                                        DragDropEffects.Copy);
                } catch {
                }
            };
        }

        /// <summary>
        /// Each panel added later that implements IDropDragDdeLinkView is handed this manager so it
        /// can register its list views.
        /// </summary>
        public void InitializeDragDrop()
        {
            ViewManager.Manager.ViewAdded += Manager_ViewAdded;
        }

        private void Manager_ViewAdded(BasePanel panel)
        {
            (panel as IDropDragDdeLinkView)?.Initialize(this);
        }

        /// <summary>
        /// The formula is "=service|handler!id?field". The topic is wrapped in single quotes when
        /// it has special characters or the id starts with a digit. For example, id "123", field
        /// "Price", handler "ord" and service "u" give "=u|ord!'123?Price'".
        /// </summary>
        private string CreateLinkFormula(string id, string handler, string field)
        {
            string topic = id + "?" + field;

            if (topic.IndexOfAny("-#,./+*^()!~ %".ToCharArray()) > -1 ||
                        ('0' <= id[0] && id[0] <= '9')) {
                topic = "'" + topic + "'";
            }

            return "=" + _link.ServiceName + "|" + handler + "!" + topic;
        }
    }
}
