/*
 * Runs a watch-list panel whose rows are each a contract, a header label or a blank line, and
 * keeps those rows, their live subscriptions and a persisted string list in step. StoredContracts
 * is the persisted form: StoreMarkets rebuilds it from the rows after every edit, and
 * FillContracts turns it back into rows when the panel is shown or a login completes. Contracts
 * that cannot be resolved at once are filled in later by lookup callbacks. Subscribe and
 * Unsubscribe are called in pairs by the insert, update, remove, roll and hide paths, and most of
 * those calls are gated by ShowStatus. Row selection is pushed to the shared Hub, action states
 * are recomputed in actionList_Update, and global price alerts drive the tooltip and the alert
 * actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Values.Config;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.News;
using BRIRETO.Clients.WinForms.Views.Contracts;
using BRIRETO.Clients.WinForms.Views.Quotes;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtListView;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;
using Action = BRIRETO.WinForms.ActionList.Action;
using UIStoredFont = BRIRETO.WinForms.Classes.UIStoredFont;

namespace BRIRETO.Clients.WinForms.Panels
{
    /// <summary>
    /// Several instances can exist at once, so header names are kept distinct through
    /// QuoteListPanels and the shared PanelNameIndex.
    /// </summary>
    [BusinessPanel("Quotes", MergedMenu = true, MultipleMode = MultipleMode.Multiple)]
    public class QuoteListPanel : QuickViewPanel<QuoteListView>, 
        IDropDragDdeLinkView, IManualDropView
    {
        private const string BaseSymbolSeparator = "@$@";
        /// <summary>
        /// Upper bound on contracts taken from one lookup. ApplyContractNumberConstraint keeps only
        /// the last 100.
        /// </summary>
        private const int MaxAddedContracts = 100;

        /// <summary>
        /// Shared by every panel. GetNextName starts counting from it, and ValidateHeaderText
        /// increments it whenever a header starts with Category.
        /// </summary>
        private static int PanelNameIndex;
        /// <summary>
        /// Shared flag that suppresses further data-feed entitlement dialogs while one is open. The
        /// dialog's OnClose callback clears it.
        /// </summary>
        private static bool _datafeedErrorShown;

        private readonly ISnapshotEvent _snapshotEvent;
        private readonly IRaiseSnapshotEvent _raiseSnapshotEvent;
        /// <summary>
        /// Contract currently under the mouse pointer, read by ReloadToolTip. When it is null, the
        /// tooltip is cleared.
        /// </summary>
        private IContract _hoverContract;

        /// <summary>
        /// Holds the news actions. Its context is reset to the selected contract on every
        /// actionList update.
        /// </summary>
        private readonly NewsActionStore _newsActionStore = new NewsActionStore(Client);

        /// <summary>
        /// Keys are upper case because UserFriendlyExchangeName upper-cases its input before the
        /// lookup. Names without an entry are shown unchanged.
        /// </summary>
        private readonly Dictionary<string, string> _userFriendlyExchangeNames = new Dictionary<string, string>
        {
            {"CBL", "CBOT"},
            {"COE", "COMEX"},
            {"NYM", "NYMEX"},
            {"IPE", "ICE US"},
            {"EUREID", "Euronext Indices"},
            {"EURCMD", "Euronext Commodities"}
        };

        public QuoteListPanel()
        {
            // InitializeComponent must run first, because the ListView events, the actionList and
            // the action groups used below are created or wired there.
            InitializeComponent();
            InitializeQuickSearching();

            _snapshotEvent = ApiUiStaticAccess.SnapshotEvent;
            _raiseSnapshotEvent = ApiUiStaticAccess.RaiseSnapshotEvent;

            // Editor, header, drop and sorting handlers are attached for the whole lifetime of the
            // panel. Snapshot and selection handlers are attached only in OnShow and removed in
            // OnHide.
            ListView.EditorShown += ListViewEditorShown;
            ListView.EditorHidden += ListViewEditorHidden;

            // Header changes, local drops and sort changes all alter row order or content, so each
            // one rewrites StoredContracts.
            ListView.HeaderChanged += ListViewHeaderChanged;
            ListView.LocalDrop += ListViewLocalDrop;
            ListView.SortingUpdated += ListView_SortingUpdated;

            ListView.CustomColor = CustomColor.Fore;

            AddSymbolContextActions();
            AddNewsContextAction();
        }

        /// <summary>
        /// Aggregate connection, used for every IsConnected check and for the LoginCompleted
        /// notification.
        /// </summary>
        private static IServerConnectionApi ConnectionApi
        {
            get { return Client.Connection.Aggregate; }
        }
        /// <summary>
        /// Stores only when connected and the list has rows. StoreMarkets clears StoredContracts
        /// first, so a sort on a list that is not loaded yet would otherwise wipe the persisted
        /// rows.
        /// </summary>
        private void ListView_SortingUpdated(object sender, EventArgs e)
        {
            if (ConnectionApi.IsConnected && ListView.List.Count > 0)
            {
                StoreMarkets();
            }
        }
        /// <summary>
        /// When another panel already uses this header, the next free name is taken. A header
        /// beginning with Category (ignoring case) then advances the shared counter, so the next
        /// generated name starts higher.
        /// </summary>
        private void ValidateHeaderText()
        {
            if (QuoteListPanels.IsAlreadyExists(HeaderText, this, false))
            {
                HeaderText = GetNextName();
            }
            if (HeaderText.StartsWith(Category, StringComparison.OrdinalIgnoreCase))
            {
                PanelNameIndex++;
            }
        }

        /// <summary>
        /// Walks candidate names until QuoteListPanels reports one as free. With PanelNameIndex 0,
        /// the first candidate is Category itself, then Category+"2", then Category+"3". With
        /// PanelNameIndex 3, the first candidate is Category+"4". The post-increment inside the
        /// test is what skips the suffix "1".
        /// </summary>
        internal string GetNextName()
        {
            var name = Category;
            var i = PanelNameIndex;
            do
            {
                if (i++ > 0)
                {
                    name = Category + i;
                }
            }
            while (QuoteListPanels.IsAlreadyExists(name, null, false));
            return name;
        }

        private void AddSymbolContextActions()
        {
            // The lambda is evaluated whenever a symbol action runs, so the actions always act on
            // the current selection rather than on the selection at registration.
            symbolContext.RegisterContext(() => SelectedContract);

            // Both groups are cleared and then filled with symbolContext's actions. After this,
            // the last action in groupOperations is symbolContext.actTickStream, which
            // GetMenuItemIndex relies on.
            groupOrderPopulating.Actions.Clear();
            groupOrderPopulating.Actions.AddRange(new Action[] { symbolContext.actSide1, symbolContext.actSide2 });

            groupOperations.Actions.Clear();
            groupOperations.Actions.AddRange(new Action[] { symbolContext.actOptionChain, symbolContext.actHistQuotes, symbolContext.actDOM, symbolContext.actChart, symbolContext.actTickStream });
        }

        private void ListViewLocalDrop()
        {
            StoreMarkets();
        }

        private void ListViewHeaderChanged()
        {
            StoreMarkets();
        }

        /// <summary>
        /// Commits an edit of column 0 made in the contract lookup, unless the edit was cancelled,
        /// and only when ShowStatus is set. With no selected object and a contract not yet listed,
        /// the contract is placed at the edited row through UpdateContract, which also subscribes
        /// it. With a selected contract row and a different contract chosen that is not yet listed,
        /// the old row is removed and unsubscribed, and the new contract is inserted and selected.
        /// A contract already present elsewhere in the list is ignored in both cases.
        /// </summary>
        private void ListViewEditorHidden(ListViewItem listItem, int columnIndex, Control editor)
        {
            if (columnIndex == 0 && !ListView.IsLastChangesCancelled)
            {
                if (ShowStatus)
                {
                    var contractCombo = editor as ContractLookup;
                    var item = ListView.SelectedObject;               
                    if (item == null && !ListView.Exists(contractCombo.SelectedValue))
                    {
                        UpdateContract(contractCombo.SelectedValue, listItem.Index);
                        StoreMarkets();
                    }
                    if (contractCombo.SelectedValue != null && item != null && !contractCombo.SelectedValue.Equals(item.Contract))
                    {
                        if (!ListView.Exists(contractCombo.SelectedValue))
                        {
                            // BeginUpdate and EndUpdate bracket the remove and insert so the list
                            // redraws once. The finally block ensures EndUpdate runs even if
                            // InsertContract throws.
                            ListView.BeginUpdate();
                            try
                            {
                                ListView.List.Remove(item);
                                Unsubscribe(item.Contract);
                                // InsertContract also subscribes the new contract and calls
                                // StoreMarkets, so no separate store step is needed here.
                                InsertContract(contractCombo.SelectedValue, true);
                            }
                            finally
                            {
                                ListView.EndUpdate();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a cell editor may open. Editing is disabled entirely in the
        /// symbols-as-columns layout. In column 0, header rows cannot be edited, while contract
        /// rows and blank rows open the lookup preset with the row's contract and the default font.
        /// </summary>
        private void ListViewEditorShown(ListViewItem listItem, int columnIndex, Control editor, ref bool showEditor, ref bool useTextFromSubItem)
        {
            if (SymbolsAsColumns)
            {
                showEditor = false;
                return;
            }
            if (columnIndex == 0)
            {
                // A row without a ContractOrHeader tag is treated as an empty row, so the lookup
                // opens with no contract.
                var item = listItem.Tag as ContractOrHeader ?? new ContractOrHeader((IContract)null);
                if (item.IsContract || item.IsEmpty)
                {
                    ((ContractLookup) editor).Font = DisplaySettings.DefaultFont;
                    ((ContractLookup) editor).SelectedValue = item.Contract;
                }
                else
                {
                    showEditor = false;
                }
            }
        }

        /// <summary>
        /// Created lazily on first read and persisted with the panel. Every assignment, including
        /// one made while state is loading, immediately reapplies fonts and layout through
        /// ApplyDisplaySettings.
        /// </summary>
        [XmlSerializable]
        public QuotesDisplayConfig DisplaySettings
        {
            get { return _displaySettings ?? (_displaySettings = new QuotesDisplayConfig()); }
            set
            {
                _displaySettings = value;
                ApplyDisplaySettings();
            }
        }

        private Hub Hub
        {
            get { return Hub.Instance; }
        }

        private static IGFAdminClient Client
        {
            get { return Global.Client; }
        }

        /// <summary>
        /// ListFont falls back to the persisted QuotesFont only when no font is set yet.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
            {
                if (ListFont == null)
                {
                    ListFont = QuotesFont;
                }
            }

            base.OnLoad(e);
            // Column 0 uses contractCombo as its editor, which the two editor event handlers cast
            // to ContractLookup.
            ListView.AssignEditor(0, contractCombo);
            // Added after base.OnLoad; GetMenuItemIndex searches whatever context menu items exist
            // at that point.
            AddNewsContextMenuItem();
        }

        /// <summary>
        /// The login handler is attached before the connection check, so rows load both when the
        /// panel is shown while already connected and when a login completes later. Every handler
        /// attached here is detached in OnHide, so show and hide calls must stay paired.
        /// ValidateHeaderText runs last.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            if (!DesignMode)
            {
                ConnectionApi.LoginCompleted += TalriTia_OnLoginCompleted;
                if (ConnectionApi.IsConnected)
                {
                    FillContracts();
                }
                _snapshotEvent.Snapshot += OnSnapshot;
                ListView.SelectedObjectChanged += ListViewSelectedObjectChanged;
                ListView.SelectedObjectsChanged += ListViewSelectedObjectsChanged;
                UpdateSymbolsFlow();
            }
            ApplyDisplaySettings();
            ValidateHeaderText();
        }

        /// <summary>
        /// Unsubscribes every contract row whether or not ShowStatus is set, then detaches the
        /// handlers that OnShow attached. The rows are not cleared. FillContracts overwrites them
        /// by position on the next show or login.
        /// </summary>
        protected override void OnHide()
        {
            for (var i = 0; i < ListView.List.Count; i++)
            {
                var item = ListView.List[i];
                if (item != null && item.IsContract && item.Contract != null)
                {
                    Unsubscribe(item.Contract);
                }
            }
            _snapshotEvent.Snapshot -= OnSnapshot;
            ListView.SelectedObjectChanged -= ListViewSelectedObjectChanged;
            ListView.SelectedObjectsChanged -= ListViewSelectedObjectsChanged;
            ConnectionApi.LoginCompleted -= TalriTia_OnLoginCompleted;
            base.OnHide();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Shared pointer to the panel the user entered most recently. Dispose clears it when
            // it refers to this panel.
            QuoteListPanels.LastActivePanel = this;
        }

        /// <summary>
        /// Only contract rows change the hub's single selected contract. Selecting a header or a
        /// blank row leaves the hub's selection unchanged.
        /// </summary>
        private void ListViewSelectedObjectChanged(ContractOrHeader value)
        {
            if (value != null)
            {
                if (value.IsContract)
                {
                    Hub.SelectedContract.Set(value.Contract);
                }
            }
        }

        private void ListViewSelectedObjectsChanged(object sender, EventArgs e)
        {
            // Publishes every selected contract, skipping headers and blanks through
            // SelectedContracts.
            Hub.SelectedContracts.Set(SelectedContracts.ToList());
        }

        public override void HideInaccessible()
        {
            base.HideInaccessible();
            // Roll actions are hidden without a futures entitlement. Whether they are enabled is
            // decided separately in actionList_Update.
            actRollBackward.Visible = AssetClassConditions.IsFuturesEntitled();
            actRollForward.Visible = AssetClassConditions.IsFuturesEntitled();
        }

        /// <summary>
        /// Matches the list orientation to SymbolsAsColumns. The assignment is skipped when the two
        /// already agree.
        /// </summary>
        private void UpdateSymbolsFlow()
        {
            if (ListView.ColumnsAsRows != SymbolsAsColumns)
            {
                ListView.ColumnsAsRows = SymbolsAsColumns;
            }
        }

        private void actSymbolsAsColumns_Click(object sender, EventArgs e)
        {
            SymbolsAsColumns = !SymbolsAsColumns;
            // Copied into DisplaySettings as well, because ApplyDisplaySettings reads
            // SymbolsAsColumns back from there and would otherwise undo the toggle.
            DisplaySettings.SymbolsAsColumns = SymbolsAsColumns;
            UpdateSymbolsFlow();
        }

        private void AddNewsContextAction()
        {
            // Runs on every action list update, so the news actions always target the currently
            // selected contract.
            actionList.Update += (_, __) => { _newsActionStore.SetContext(SelectedContract); };
            _newsActionStore.AddToActionList(actionList);
        }
        
        private void AddNewsContextMenuItem()
        {
            _newsActionStore.AddToToolStrip(ContextMenu, GetMenuItemIndex(), actionList);
        }

        /// <summary>
        /// Returns the position of the first context menu item whose text equals the last action in
        /// groupOperations. When no item has that text, it returns Count, which means the end of
        /// the menu.
        /// </summary>
        private int GetMenuItemIndex()
        {
            var actionIndex = groupOperations.Actions[groupOperations.Actions.Count - 1];
            for (var i = 0; i < ContextMenu.Items.Count; i++)
            {
                if (ContextMenu.Items[i].Text == actionIndex.Text)
                {
                    return i;
                }
            }
            return ContextMenu.Items.Count;
        }

        private PriceAlertList GlobalPriceAlerts
        {
            get { return Global.GlobalConfig.PriceAlerts; }
        }

        /// <summary>
        /// Each completed login reloads the rows from StoredContracts, so contracts are resolved
        /// again against the new session.
        /// </summary>
        private void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs __)
        {
            FillContracts();
        }

        /// <summary>
        /// Rebuilds the rows from StoredSymbols, using index as the row position. A header entry
        /// becomes a header row. A symbol equal to its base symbol resolves to that base's
        /// front-month contract. Any other symbol is looked up directly. An empty entry becomes a
        /// blank row. A contract that is not found at once leaves a null placeholder, and an
        /// asynchronous lookup later fills that same position through UpdateContract.
        /// </summary>
        protected void FillContracts()
        {
            var index = 0;
            foreach (var storedSymbol in StoredSymbols)
            {
                if (storedSymbol.IsHeader)
                {
                    UpdateHeader(storedSymbol.Header, index++);
                    continue;
                }
                IContract contract = null;
                if (!string.IsNullOrEmpty(storedSymbol.Symbol))
                {
                    if (storedSymbol.Symbol == storedSymbol.BaseSymbol)
                    {
                        var baseContract = Client.Contracts.Base.Get(storedSymbol.BaseSymbol);
                        if (baseContract != null)
                        {
                            // Picks the first contract of the base marked IsFrontMonth, or null
                            // when none is marked.
                            contract = baseContract.Contracts.ToList().Find(c => c.IsFrontMonth);
                        }
                        if (contract == null)
                        {                            
                            // Copies the position into a local, so the callback fills this row
                            // instead of seeing index after it has moved on.
                            var i = index;
                            // Searches by exact base-symbol text and takes the first non-null
                            // result. If nothing is found, UpdateContract receives null and the
                            // row stays blank.
                            new ContractLookupProvider().DoRequest(new UISymbolLookupRequest
                            {
                                Criteria = new UISymbolLookupCriteria
                                {
                                    BaseSymbolText = TextSearch.CreateExact(storedSymbol.Symbol)
                                }
                            }, c => UpdateContract(c.NotNull().FirstOrDefault(), i));
                        }
                    }
                    else
                    {
                        contract = Client.Contracts.Get(storedSymbol.Symbol);
                        if (contract == null)
                        {
                            var i = index;
                            // Resolves by symbol together with its stored base symbol, filling
                            // position i when the result arrives.
                            Hub.Lookup.ResolveContract(storedSymbol.Symbol, storedSymbol.BaseSymbol, c => UpdateContract(c, i));
                        }
                    }
                }
                // Writes the resolved contract or a null placeholder now, so later entries keep
                // their positions while lookups are still pending.
                UpdateContract(contract, index++);
            }
        }

        private void StoreMarkets()
        {
            StoredContracts.Clear();
            foreach (ContractOrHeader item in ListView.List)
            {
                if (item == null || item.IsEmpty)
                {
                    StoredContracts.Add(string.Empty);
                }
                else if (item.IsContract)
                {
                    StoredContracts.Add(item.Contract.BaseSymbol + BaseSymbolSeparator + item.Contract.Symbol);
                }
                else if (item.IsHeader)
                {
                    StoredContracts.Add("header: " + item.Header);
                }
            }
        }

        /// <summary>
        /// Puts a header at position. When ShowStatus is set and the row it displaces held a
        /// contract, that contract's subscription is released.
        /// </summary>
        public void UpdateHeader(string header, int position)
        {
            var old = ListView.List.Count > position ? ListView.List[position] : null;
            ListView.List.AddOrUpdate(new ContractOrHeader(header), position);

            if (ShowStatus && old != null && old.IsContract)
            {
                Unsubscribe(old.Contract);
            }
        }

        /// <summary>
        /// Lazily projects StoredContracts into StoredSymbol values. The "header: " prefix is
        /// checked first, so header text containing the separator is never split.
        /// </summary>
        private IEnumerable<StoredSymbol> StoredSymbols
        {
            get
            {
                return StoredContracts.Select(symbol =>
                {
                    if (symbol != null && symbol.StartsWith("header: "))
                    {
                        return new StoredSymbol { IsHeader = true, Header = symbol.Substring("header: ".Length) };
                    }
                    return GetStoredSymbol(symbol);
                });
            }
        }

        private static StoredSymbol GetStoredSymbol(string baseAndSymbolSource)
        {
            if (string.IsNullOrEmpty(baseAndSymbolSource))
            {
                return new StoredSymbol();
            }
            var baseAndSymbol = baseAndSymbolSource.Split(new[] { BaseSymbolSeparator }, StringSplitOptions.None);
            if (baseAndSymbol.Length == 2) 
                return new StoredSymbol { Symbol = baseAndSymbol[1], BaseSymbol = baseAndSymbol[0] };
            else
                return new StoredSymbol { Symbol = baseAndSymbol[0], BaseSymbol = GetBaseNameFromSymbol.Get(baseAndSymbol[0]) };
        }

        /// <summary>
        /// Places contract (or a blank row for null) at position and keeps subscriptions in step.
        /// It returns early once the panel is disposed, because lookup callbacks from FillContracts
        /// can still call it afterwards. The contract is fetched again by ID from the client's
        /// contract store before it is stored in the row.
        /// </summary>
        public void UpdateContract(IContract contract, int position)
        {
            if (IsDisposed)
            {
                return;
            }
            CheckEntitlement(contract);
            // The old contract is taken only when the position exists and holds a contract row.
            // Headers, blank rows and positions past the end give None.
            var oldContract = ListView.List.Count > position ? Optional(ListView.List[position]).Where(c => c.IsContract).Map(c => c.Contract) : None;
            if (contract != null)
            {
                contract = Client.Contracts.Get(contract.ID);
            }
            var item = contract != null ? new ContractOrHeader(contract) : null;
            ListView.List.AddOrUpdate(item, position);

            if (ShowStatus)
            {
                // Compares IDs, with ValueUnsafe giving null for None. Blank to ID 7 means
                // subscribe 7. ID 5 to ID 5 changes nothing. ID 5 to blank means unsubscribe 5. ID
                // 5 to ID 7 means unsubscribe 5 and subscribe 7.
                if (oldContract.Map(c => c.ID).ValueUnsafe() != (contract?.ID))
                {
                    oldContract.IfSome(Unsubscribe);
                    if (contract != null)
                    {
                        Subscribe(contract);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of Subscribe; overrides must keep the two symmetric. A compound contract that
        /// cannot be subscribed as a whole is released leg by leg, recursively. Options also
        /// release their implied-volatility feed.
        /// </summary>
        protected virtual void Unsubscribe(IContract contract)
        {
            if (contract.IsCompound && !contract.IsSubscribable)
            {
                contract.Legs.ForEach(leg => Unsubscribe(leg.Contract));
            }
            else
            {
                Client.UnsubscribePrice(contract);
                if (contract.IsOption)
                {
                    Client.UnsubscribeImpliedVolatility(contract);
                }
            }
        }

        /// <summary>
        /// A compound contract that cannot be subscribed as a whole is subscribed through its legs,
        /// recursively. Any other contract gets a price subscription by ID, plus a greeks
        /// subscription when it is an option.
        /// </summary>
        protected virtual void Subscribe(IContract contract)
        {
            if (contract.IsCompound && !contract.IsSubscribable)
            {
                contract.Legs.ForEach(leg => Subscribe(leg.Contract));
            }
            else
            {
                Client.Subscriptions.Price.Subscribe(contract.ID);
                if (contract.IsOption)
                {
                    Client.Subscriptions.Greeks.Subscribe(contract.ID);
                }
            }
        }

        /// <summary>
        /// Ignores a null contract, a missing or zero ID, and a contract that is already listed.
        /// Otherwise the contract is fetched again by ID, inserted before the first selected row
        /// (or appended), optionally made the only selection, subscribed when ShowStatus is set,
        /// and persisted.
        /// </summary>
        public void InsertContract(IContract contract, bool andSelect)
        {
            if (contract == null || (contract.ID?.Value ?? 0) == 0 || ListView.Exists(contract))
            {
                return;
            }

            contract = Client.Contracts.Get(contract.ID);
            CheckEntitlement(contract);

            if (ListView.SelectedIndices.Count > 0)
            {
                ListView.List.Insert(ListView.SelectedIndices[0], new ContractOrHeader(contract));
            }
            else
            {
                ListView.List.Add(new ContractOrHeader(contract));
            }

            if (andSelect)
            {
                ListView.SelectedIndices.Clear();
                ListView.SelectedObjects.Add(new ContractOrHeader(contract));
                if (ShowStatus)
                {
                    ListView.EnsureVisible(new ContractOrHeader(contract));
                }
            }

            if (ShowStatus)
            {
                Subscribe(contract);
            }

            StoreMarkets();
        }

        /// <summary>
        /// Checks entitlement only when the client property "RealTimePnL" is defined and the
        /// contract's exchange is marked as paid data. A null contract or exchange counts as not
        /// paid and passes. The error dialog is shown only when no entitlement's exchange ID
        /// matches.
        /// </summary>
        private void CheckEntitlement(IContract contract)
        {
            if (!Client.Properties.IsDefined("RealTimePnL"))
            {
                return;
            }

            var paidData = contract?.Exchange?.IsPaidData ?? false;
            if (!paidData)
            {
                return;
            }

            var entitlements = Client.Exchanges.GetEntitlements();
            if (entitlements.Any(e => e.Exchange != null && e.Exchange.ID == contract.Exchange.ID))
            {
                return;
            }

            ShowDataFeedError(contract);
        }

        /// <summary>
        /// Shows at most one dialog at a time. The flag is set before the dialog opens and cleared
        /// by OnClose. The text names the symbol and the display name of its exchange, then lists
        /// the available entitlements, each on its own indented line.
        /// </summary>
        protected virtual void ShowDataFeedError(IContract contract)
        {
            if (_datafeedErrorShown)
            {
                return;
            }
            _datafeedErrorShown = true;
            const string offset = "    ";
            new MessageDialogAlerter()
                .WithOwner(FindForm())
                .WithLocalizedText(
                    "Data Feed:\n" +
                    offset + "Contract " + contract.Symbol + " at " + UserFriendlyExchangeName(contract.Exchange.Name) +
                    " exchange requires entitlement\n" +
                    "Available entitlements:\n" + offset +
                    GetAvailableEntitlements("\n" + offset))
                .OnClose(() => { _datafeedErrorShown = false; })
                .Alert();
        }

        /// <summary>
        /// Groups the entitlements by Type and formats each group as "Type: name1, name2", using
        /// display names and an empty name where the exchange is null. Groups are joined with
        /// separator, and the result is "none" when there are no entitlements.
        /// </summary>
        private string GetAvailableEntitlements(string separator)
        {
            var entitlements = Client.Exchanges.GetEntitlements();
            var entitlementsDictionary = new Dictionary<DataFeedEntitlementType, List<DataFeedEntitlement>>();
            foreach (var entitlement in entitlements)
            {
                entitlementsDictionary.Lookup(entitlement.Type, () => new List<DataFeedEntitlement>()).Add(entitlement);
            }
            var parts = entitlementsDictionary
                .Select(pair => string.Format("{0}: {1}", pair.Key, string.Join(", ", pair.Value.Select(e => e.Exchange?.Name ?? "").Select(UserFriendlyExchangeName).ToArray()))).ToArray();
            if (parts.Length == 0)
            {
                return "none";
            }
            return string.Join(separator, parts);
        }

        /// <summary>
        /// Upper-cases the input to match the upper-case keys, so "cbl" and "CBL" map the same way.
        /// A null name would throw at ToUpper.
        /// </summary>
        protected string UserFriendlyExchangeName(string exchangeName)
        {
            return _userFriendlyExchangeNames.TryGetValue(exchangeName.ToUpper(), out var result) ? result : exchangeName;
        }

        /// <summary>
        /// A null row is a blank line. It goes before the first selected row only when insert is
        /// true and a selection exists; otherwise it is appended.
        /// </summary>
        private void InsertBlankLine(bool insert)
        {
            if (insert && ListView.SelectedIndices.Count > 0)
            {
                ListView.List.Insert(ListView.SelectedIndices[0], null);
            }
            else
            {
                ListView.List.Add(null);
            }
            StoreMarkets();
        }

        /// <summary>
        /// StoredContracts is refreshed before base.WriteState serializes the fields. This happens
        /// only when rows exist, so a panel that was never filled (for example, one saved while
        /// offline) keeps its stored list. Expired alerts are purged at the same time.
        /// </summary>
        public override void WriteState(XmlWriter state)
        {
            if (ListView.List.Count > 0)
            {
                StoreMarkets();
                GlobalPriceAlerts.RemoveExpired();
            }
            base.WriteState(state);
        }

        /// <summary>
        /// Persisted font, copied into ListFont in OnLoad when no font is set.
        /// </summary>
        [XmlSerializable] public string QuotesFont;
        [XmlSerializable] public bool SymbolsAsColumns;
        /// <summary>
        /// Persisted row list in the format StoreMarkets writes. FillContracts and actPaste_Click
        /// read it, and CreatePanel copies it.
        /// </summary>
        [XmlSerializable] public List<string> StoredContracts = new List<string>();
        private QuotesDisplayConfig _displaySettings;

        /// <summary>
        /// Builds one line per global alert on the hovered contract, for example "Alert: &gt;=
        /// 12.50 note", with "&gt;=" when Sign is positive and "&lt;=" otherwise. The price is
        /// formatted by the contract. An empty string removes the tooltip.
        /// </summary>
        private void ReloadToolTip()
        {
            if (_hoverContract == null)
            {
                toolTip.SetToolTip(ListView, "");
                return;
            }
            var alertTooltip = new StringBuilder();
            foreach (var priceAlert in GlobalPriceAlerts)
            {
                if (priceAlert.Contract.ID == _hoverContract.ID)
                {
                    alertTooltip.AppendFormat("{0}Alert: {1} {2} {3}", alertTooltip.Length == 0 ? "" : "\n",
                        priceAlert.Sign > 0 ? ">=" : "<=", _hoverContract.PriceToString(priceAlert.Price), priceAlert.Text);
                }
            }
            toolTip.SetToolTip(ListView, alertTooltip.ToString());
        }

        /// <summary>
        /// Lazily filtered alerts for the selected contract, or an empty list when nothing is
        /// selected.
        /// </summary>
        private IEnumerable<PriceAlert> GetAlerts()
        {
            return Optional(SelectedContract)
                .Map(selected => GlobalPriceAlerts.Where(alert => alert.Contract.ID == selected.ID))
                .IfNone(() => new List<PriceAlert>());
        }

        private bool HasAlerts
        {
            get { return Optional(SelectedContract).Where(selectedContract => GlobalPriceAlerts.Any(alert => alert.Contract.ID == selectedContract.ID)).IsSome; }
        }

        /// <summary>
        /// Marks the row for this contract as changed so the list redraws its values.
        /// </summary>
        public void OnSnapshot(IContract contract)
        {
            ListView.List.Changed(new ContractOrHeader(contract));
        }

        /// <summary>
        /// Recomputes enabled and checked states on every action list update. Move Down needs the
        /// last selected index to be above the bottom row, and Move Up needs the first selected
        /// index to be above 0. Roll actions need a selected futures contract. Paste needs a
        /// connection and text on the clipboard, and a clipboard failure inside Try counts as no
        /// text.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            var isConnected = ConnectionApi.IsConnected;
            var hasSelection = ListView.SelectedIndices.Any();
            var hasSelectedContracts = SelectedContract != null;
            var isFuturesContract = hasSelection && SelectedContract.GetAssetClass().HasFlag(AssetClasses.Futures);

            actInsertHeaderRow.Enabled = actInsertBlankLine.Enabled = actAddMarket.Enabled = isConnected;
            actRemoveMarket.Enabled = hasSelection;
            actRollForward.Enabled = hasSelectedContracts && isFuturesContract;
            actRollBackward.Enabled = hasSelectedContracts && isFuturesContract;
            actRemoveMarkets.Enabled = ListView.List.Count > 0;
            actMoveDown.Enabled = hasSelection && ListView.SelectedIndices[ListView.SelectedIndices.Count - 1] < ListView.List.Count - 1;
            actMoveUp.Enabled = hasSelection && ListView.SelectedIndices[0] > 0;
            actAddAlert.Enabled = hasSelectedContracts;
            actRemoveAlert.Enabled = isConnected && HasAlerts;
            actViewAlerts.Enabled = isConnected && !GlobalPriceAlerts.Empty;
            actCustomPriceFormat.Enabled = isConnected && hasSelectedContracts;
            actSymbolsAsColumns.Checked = SymbolsAsColumns;
            actPaste.Enabled = isConnected && Try(Clipboard.ContainsText).IfFail(false);
        }

        private void actAddMarket_Click(object sender, EventArgs e)
        {
            // Contracts from the lookup dialog are trimmed to the cap, and nulls and duplicates
            // are skipped. Each inserted contract is subscribed and persisted by InsertContract.
            foreach (var contract in ApplyContractNumberConstraint(SymbolLookupForm.LookupSymbols().ToList()))
            {
                if (contract != null && !ListView.Exists(contract))
                {
                    InsertContract(contract, false);
                }
            }
        }

        /// <summary>
        /// Keeps the last MaxAddedContracts entries and warns when trimming. With 130 contracts, 30
        /// are skipped and the last 100 are kept. With 80, Max(0, -20) gives 0 and all of them are
        /// kept.
        /// </summary>
        protected List<IContract> ApplyContractNumberConstraint(IReadOnlyList<IContract> contracts)
        {
            if (contracts.Count > MaxAddedContracts)
            {
                MessageDialog.AlertLocalized(FindForm(),
                    $"Too many contracts selected, only {MaxAddedContracts} contracts will be added");
            }
            return contracts.Skip(Math.Max(0, contracts.Count - MaxAddedContracts)).ToList();
        }

        private void actRollForward_Click(object sender, EventArgs e)
        {
            ReplaceSelectedMarkets(true);
        }

        private void actRollBackward_Click(object sender, EventArgs e)
        {
            ReplaceSelectedMarkets(false);
        }

        /// <summary>
        /// Snapshots the selected indices first, because ReplaceMarket changes the list and the
        /// selection. Starting from the highest index, one RollContractTask is started per contract
        /// row, and each callback carries its original row index. StoreMarkets runs once after all
        /// tasks are started.
        /// </summary>
        private void ReplaceSelectedMarkets(bool isForward)
        {
            var selectedIndices = new int[ListView.SelectedIndices.Count];
            ListView.SelectedIndices.CopyTo(selectedIndices, 0);
            selectedIndices.AsEnumerable().Reverse()
                .Select(index => new { Index = index, Contract = ListView.List[index]?.Contract })
                .Where(obj => obj.Contract != null)
                .ForEach(obj => new RollContractTask(Client, isForward, obj.Contract, rc => ReplaceMarket(obj.Index, rc)).Run());
            StoreMarkets();
        }

        /// <summary>
        /// Swaps in the rolled contract only while the row at rollContractIndex still holds the
        /// contract the task rolled from, since the list may have changed before the callback. If
        /// the rolled contract is already listed, the row is removed instead, to avoid a duplicate.
        /// Otherwise the row is replaced in place, its subscription moves to the new contract (not
        /// gated by ShowStatus), and the row is kept selected.
        /// </summary>
        private void ReplaceMarket(int rollContractIndex, RollContractTask rollTask)
        {
            if (rollContractIndex < 0)
            {
                return;
            }
            var curListView = ListView;
            var curList = curListView?.List;
            if (curList == null || rollTask == null)
            {
                return;
            }
            if (curList.Count <= 0 || curList.Count <= rollContractIndex)
            {
                return;
            }
            var curContract = curList[rollContractIndex]?.Contract;
            if (curContract == null || !curContract.Equals(rollTask.Contract) || rollTask.RolledContract == null)
            {
                return;
            }
            if (curListView.Exists(rollTask.RolledContract))
            {
                curList.RemoveAt(rollContractIndex);
            }
            else
            {
                Unsubscribe(curContract);
                curList.RemoveAt(rollContractIndex);
                curList.Insert(rollContractIndex, new ContractOrHeader(rollTask.RolledContract));
                Subscribe(rollTask.RolledContract);
                if (!curListView.SelectedIndices.Contains(rollContractIndex))
                {
                    curListView.SelectedIndices.Add(rollContractIndex);
                }
            }
        }

        private void actRemoveMarket_Click(object sender, EventArgs e)
        {
            // Delete is also this action's shortcut. While a cell editor or header editor is
            // visible, the key press is forwarded to that editor, or to its focused child control,
            // as a WM_KEYDOWN for VK_DELETE. This edits text instead of removing rows.
            if (ListView.CurrentEditor != null && ListView.CurrentEditor.Visible || ListView.heditor.Visible)
            {
                if (actRemoveMarket.Shortcut == Keys.Delete)
                {
                    var control = ListView.heditor.Visible
                        ? ListView.heditor
                        : ListView.CurrentEditor;
                    const int WM_KEYDOWN = 0x0100;
                    const int VK_DELETE = 0x2E;
                    if (!control.Focused)
                    {
                        foreach (Control c in control.Controls)
                        {
                            if (c.Focused)
                            {
                                control = c;
                                break;
                            }
                        }
                    }
                    Tools.SendMessage(new HandleRef(control, control.Handle), WM_KEYDOWN, VK_DELETE, 0);
                    return;
                }
            }
            // Sorted and removed from the highest index downward, so each removal leaves the
            // smaller indices still to be removed valid.
            var selectedIndices = new ArrayList(ListView.SelectedIndices);
            var maxDeleteIndex = -1;
            var filesQueueCount = selectedIndices.Count;
            ListView.BeginUpdate();
            try
            {
                selectedIndices.Sort();
                for (var i = selectedIndices.Count - 1; i >= 0; i--)
                {
                    int deleteIndex = ((int)selectedIndices[i]);
                    ContractOrHeader item = ListView.List[deleteIndex];
                    ListView.List.RemoveAt(deleteIndex);
                    IContract contract = null;
                    if (item != null && item.IsContract)
                    {
                        contract = item.Contract;
                    }
                    if (contract != null && ShowStatus)
                    {
                        Unsubscribe(contract);
                    }
                    if (deleteIndex > maxDeleteIndex)
                        maxDeleteIndex = deleteIndex;
                }
            }
            finally
            {
                ListView.EndUpdate();
            }
            StoreMarkets();
            // Focus lands where the deleted block began. Deleting rows 2, 3 and 4 of 10 gives
            // maxDeleteIndex 4, minus (3 - 1), which is 2. The remaining 7 rows include index 2,
            // so focus moves to the row that followed the block. Past the end, focus is clamped to
            // the last row.
            if (maxDeleteIndex != -1 && ListView.List.Count > 0)
            {
                maxDeleteIndex -= (filesQueueCount - 1);
                ListView.FocusedIndex = ListView.List.Count - 1 > maxDeleteIndex
                    ? maxDeleteIndex
                    : ListView.List.Count - 1;
            }
        }

        /// <summary>
        /// Releases subscriptions when ShowStatus is set, then clears the rows. The caller clears
        /// StoredContracts itself instead of calling StoreMarkets.
        /// </summary>
        private void RemoveMarkets()
        {
            if (ShowStatus)
            {
                foreach (ContractOrHeader item in ListView.List)
                {
                    if (item != null && item.IsContract)
                    {
                        Unsubscribe(item.Contract);
                    }
                }
            }
            ListView.List.Clear();
        }

        private void actRemoveMarkets_Click(object sender, EventArgs e)
        {
            if (MessageDialog.Confirm(FindForm(), Resources.Localize("Are you sure you want to remove all markets?"),
                    Resources.Localize("Warning!"), true))
            {
                RemoveMarkets();
                StoredContracts.Clear();
            }
        }

        private void actInsertBlankLine_Click(object sender, EventArgs e)
        {
            InsertBlankLine(true);
        }

        private void actCustomPriceFormat_Click(object sender, EventArgs e)
        {
            // The list is redrawn only when the selector reports that a custom format was applied
            // to the selected contracts.
            if (PriceFormatSelector.SelectCustomPriceFormat(Global.GlobalConfig.QuoteCustomPriceFormat, SelectedContracts))
            {
                ListView.RefreshList();
            }
        }

        /// <summary>
        /// Moves each selected row up one place and reselects the rows at their new indices.
        /// actionList_Update enables this only when the first selected index is above 0.
        /// </summary>
        private void actMoveUp_Click(object sender, EventArgs e)
        {
            var additionalIndices = new int[ListView.SelectedIndices.Count];
            var counter = 0;
            foreach (var selectedIndex in ListView.SelectedIndices)
            {
                ListView.List.MoveUp(selectedIndex);
                additionalIndices[counter++] = selectedIndex - 1;
            }
            ListView.SelectedIndices.Clear();
            foreach (var selectedIndex in additionalIndices)
            {
                ListView.SelectedIndices.Add(selectedIndex);
            }
            StoreMarkets();
        }

        private void actMoveDown_Click(object sender, EventArgs e)
        {
            var additionalIndices = new int[ListView.SelectedIndices.Count];
            // Iterates from the last selected index back to the first. With rows 3 and 4 selected,
            // row 4 moves to 5 before row 3 moves to 4. Going forwards, row 3 would first swap
            // into position 4 and then be moved again to 5.
            for (var i = ListView.SelectedIndices.Count - 1; i >= 0; i--)
            {
                var selectedIndex = ListView.SelectedIndices[i];
                ListView.List.MoveDown(selectedIndex);
                additionalIndices[i] = selectedIndex + 1;
            }
            ListView.SelectedIndices.Clear();
            foreach (var selectedIndex in additionalIndices)
            {
                ListView.SelectedIndices.Add(selectedIndex);
            }
            StoreMarkets();
        }

        /// <summary>
        /// Reloads the tooltip only when the pointer enters a different contract. A null object
        /// under the pointer leaves the tooltip unchanged. Header rows are ignored. A row without a
        /// contract sets the hover to null, which clears the tooltip.
        /// </summary>
        private void _ListView_MouseMove(object sender, MouseEventArgs e)
        {
            Optional(ListView.GetObjectAt(e.X, e.Y))
                .Where(coh => !coh.IsHeader)
                .Where(coh => coh.Contract?.ID != _hoverContract?.ID)
                .IfSome(coh =>
                {
                    _hoverContract = coh.Contract;
                    ReloadToolTip();
                });
        }

        private void _ListView_DoubleClick(object a, EventArgs __)
        {
            // Raises a snapshot for the selected contract through the shared raise interface.
            if (SelectedContract != null)
            {
                _raiseSnapshotEvent.Raise(SelectedContract);
            }
        }

        private void _ListView_Click(object sender, EventArgs e)
        {
            // Pushes the clicked contract to the hub, passing the extra true argument that the
            // selection-changed handler does not pass.
            if (SelectedContract != null)
            {
                Hub.SelectedContract.Set(SelectedContract, true);
            }
        }

        private void actViewAlerts_Click(object sender, EventArgs e)
        {
            PriceAlertsManagerPanel.ShowAlerts();
            ReloadToolTip();
        }

        private void actRemoveAlert_Click(object sender, EventArgs e)
        {
            // The alerts are copied into a new list first, so removing them from GlobalPriceAlerts
            // does not change the sequence being enumerated.
            foreach (var priceAlert in new List<PriceAlert>(GetAlerts()))
            {
                GlobalPriceAlerts.Remove(priceAlert);
            }
            ReloadToolTip();
        }

        private void actAddAlert_Click(object sender, EventArgs e)
        {
            if (SelectedContract == null)
            {
                return;
            }
            // PriceAlertEdit.CreateAlert returns null when no alert is created, and in that case
            // nothing is added.
            var alert = PriceAlertEdit.CreateAlert(SelectedContract, 0);
            if (alert != null)
            {
                GlobalPriceAlerts.Add(alert);
                ReloadToolTip();
            }
        }

        private void actRename_Click(object sender, EventArgs e)
        {
            // Prompts again while the name is already used by another panel. An empty result or a
            // cancel ends the loop, and a name equal to the current one ignoring case leaves the
            // header untouched.
            while (true)
            {
                var val = InputBox.ExecuteLocalized("Custom name of Quotes panel", "Please enter new name:", HeaderText);
                if (string.IsNullOrEmpty(val))
                    break;
                if (!string.Equals(val, HeaderText, StringComparison.OrdinalIgnoreCase))
                {
                    if (QuoteListPanels.IsAlreadyExists(val, null, true))
                        continue;
                    HeaderText = val;
                }
                break;
            }
        }

        public override bool OnTabHeaderRenaming(string text)
        {
            // Tab-header renames go through actRename, so they pass the same uniqueness check.
            actRename.Execute();
            return true;
        }

        /// <summary>
        /// Searches forward from the row after currentIndex, without wrapping, for the first
        /// contract symbol or header text that starts with text, ignoring case. Blank rows are
        /// skipped, and -1 means no match.
        /// </summary>
        protected override int SearchText(int currentIndex, string text)
        {
            for (var i = currentIndex+1; i >= 0 && i < ItemsCount; i++)
            {
                var obj = ListView.List[i];
                if (obj != null)
                {
                    var objectText = "";
                    if (obj.IsContract)
                    {
                        objectText = obj.Contract.Symbol;
                    }
                    else if (obj.IsHeader)
                    {
                        objectText = obj.Header;
                    }
                    if (objectText.Length >= text.Length && objectText.ToUpper().StartsWith(text.ToUpper()))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        void IDropDragDdeLinkView.Initialize(IDropDragDdeLinkSupport support)
        {
            // Registers the list view for drag, drop and link support. Each item shows its symbol
            // (empty for headers), supplies its contract as an array, and exposes the listed field
            // names.
            support.Register(ListView,
                new Field<ContractOrHeader, string>.ReadCallback(item => item.IsContract ? item.Contract.Symbol : ""),
                "tik", item => new[] {item?.Contract},
                "Base Contract", "Symbol", "Description", "Currency", "Exchange", "Group", "Type", "Expires",
                "Start Time", "Stop Time");
        }

        /// <summary>
        /// Builds a panel of the source's runtime type through Activator, so that type needs a
        /// public parameterless constructor. The Config flag copies configuration and a cloned
        /// DisplaySettings. The Symbols flag copies the StoredContracts strings, which become rows
        /// when the new panel is shown.
        /// </summary>
        public static QuoteListPanel CreatePanel(string headerText, WatchListCopyMode copymode, QuoteListPanel sourcePanel)
        {
            var panelType = sourcePanel?.GetType();
            var panel = panelType != null ? (QuoteListPanel) Activator.CreateInstance(panelType) : new QuoteListPanel();
            panel.HeaderText = headerText;
            panel.TabHeader = headerText;
            if (sourcePanel != null)
            {
                if ((copymode & WatchListCopyMode.Config) > 0)
                {
                    panel.CopyConfiguration(sourcePanel);
                    panel.DisplaySettings = (QuotesDisplayConfig) sourcePanel.DisplaySettings.Clone();
                }
                if ((copymode & WatchListCopyMode.Symbols) > 0)
                {
                    panel.StoredContracts.AddRange(sourcePanel.StoredContracts);
                }
            }
            return panel;
        }

        public override void OnTabHeaderRenamed(string text)
        {
            HeaderText = text;
            base.OnTabHeaderRenamed(text);
        }

        /// <summary>
        /// Returns null when offline or when the dialog is cancelled. Otherwise it creates the
        /// panel using the name, copy mode and source panel chosen in the dialog.
        /// </summary>
        public static BasePanel CreateNewView(BasePanel original)
        {
            if (!ConnectionApi.IsConnected)
            {
                MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Please login to TORLAFEN");
                return null;
            }
            if (AddWatchListDialog.Execute((QuoteListPanel)original, out var name, out var copymode, out var sourcePanel))
            {
                return CreatePanel(name, copymode, sourcePanel);
            }
            return null;
        }

        private void actAddNewWatchList_Click(object sender, EventArgs e)
        {
            var newPanel = CreateNewView(this);
            if (newPanel != null)
            {
                // The new panel receives its own container, which copies this panel's container
                // configuration and is added next to it.
                ViewManager.Manager.CreateContainer(newPanel);
                newPanel.DockContainer.CopyConfiguration(DockContainer);
                ViewManager.Manager.AddNewView(newPanel.DockContainer, DockContainer);
            }
        }

        private void actQuotesDisplaySettings_Click(object sender, EventArgs e)
        {
            // The dialog edits a clone, so the current settings change only through Apply or OK.
            // Settings applied before a cancel stay in effect.
            var dlg = new QuotesDisplaySettingsDialog {config = (QuotesDisplayConfig)DisplaySettings.Clone()};

            dlg.SettingsApplied += (_, eventargs) => { DisplaySettings = eventargs.Config; };

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                DisplaySettings = dlg.config;
            }
            dlg.Dispose();
        }

        private void ApplyDisplaySettings()
        {
            ListView.RefreshList();
            // The list font is whichever of the default and header fonts has the larger size, with
            // the header font chosen on a tie.
            ListView.Font = DisplaySettings.DefaultFont.Size > DisplaySettings.HeaderFont.Size ? DisplaySettings.DefaultFont : DisplaySettings.HeaderFont;
            // SymbolsAsColumns is reloaded from DisplaySettings here, which is why
            // actSymbolsAsColumns_Click writes the flag back to DisplaySettings.
            SymbolsAsColumns = DisplaySettings.SymbolsAsColumns;
            UpdateSymbolsFlow();
            ListView.ApplyDisplaySettings();
        }

        /// <summary>
        /// Stored as DisplaySettings.DefaultFont. The setter casts to UIStoredFont, so any other
        /// Font type throws InvalidCastException.
        /// </summary>
        protected override Font PanelFont
        {
            get { return DisplaySettings.DefaultFont; }
            set
            {
                DisplaySettings.DefaultFont = (UIStoredFont)value;
                ApplyDisplaySettings();
            }
        }

        private void actInsertHeaderRow_Click(object sender, EventArgs e)
        {
            // An empty or cancelled input adds no row. The header goes before the first selected
            // row or is appended, and StoreMarkets runs in every case.
            var input = InputBox.ExecuteLocalized("Header Row", "Please enter a Header string", "");
            if (!string.IsNullOrEmpty(input))
            {
                if (ListView.SelectedIndices.Count > 0)
                {
                    ListView.List.Insert(ListView.SelectedIndices[0], new ContractOrHeader(input));
                }
                else
                {
                    ListView.List.Add(new ContractOrHeader(input));
                }
            }
            StoreMarkets();
        }

        public void DoManualDrop(DragEventArgs drgevent)
        {
            ListView.DoManualDrop(drgevent);
        }

        public DragDropEffects GetAllowedDropEffects(DragEventArgs drgevent)
        {
            return ListView.GetAllowedDropEffects(drgevent);
        }

        /// <summary>
        /// Reads the clipboard inside Try, so a failure is treated as no text. The text is split
        /// into trimmed, non-empty lines, and GetSymbol takes the first field of each. When
        /// connected, each symbol is resolved and inserted if the panel is still alive. When
        /// offline, the raw symbol is appended to StoredContracts unless an equal entry or one
        /// starting with symbol plus separator exists, and FillContracts resolves it later.
        /// </summary>
        private void actPaste_Click(object sender, EventArgs e)
        {
            Try(() => Clipboard.ContainsText() ? Optional(Clipboard.GetText()) : None)
                .IfFail(None)
                .Where(t => !t.IsEmpty())
                .IfSome(text =>
                {
                    text.Replace("\r", "").Split('\n')
                        .Select(r => r.Trim())
                        .Where(r => r.Length > 0)
                        .ForEach(row =>
                        {
                            GetSymbol(row)
                                .Where(symbol => !string.IsNullOrEmpty(symbol))
                                .IfSome(symbol =>
                                {
                                    if (ConnectionApi.IsConnected)
                                    {
                                        Hub.Lookup.ResolveContract(symbol, null,
                                            contract =>
                                            {
                                                if (contract != null && !IsDisposed)
                                                {
                                                    InsertContract(contract, false);
                                                }
                                            });
                                    }
                                    else
                                    {
                                        if (StoredContracts.Find(x => x == symbol || x.StartsWith(symbol + BaseSymbolSeparator)) == null)
                                        {
                                            StoredContracts.Add(symbol);
                                        }
                                    }
                                });
                        });
                });
        }

        /// <summary>
        /// row is never empty here, because actPaste_Click drops empty lines. A row starting with a
        /// quote returns the text up to the next identical quote, and None when that quote is
        /// missing. "'A B'\t1" gives "A B". Any other row is cut at the first culture list
        /// separator or tab. With a comma separator, "ABC,12.5" gives "ABC".
        /// </summary>
        private Option<string> GetSymbol(string row)
        {
            if (row[0] == '"' || row[0] == '\'')
            {
                var k = row.IndexOf(row[0], 1);
                if (k != -1)
                {
                    return row.Substring(1, k - 1);
                }
                return None;
            }
            var cols = CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray().Concat('\t').ToArray();
            var n = row.IndexOfAny(cols);
            return (n == -1) ? row : row.Substring(0, n);
        }

        /// <summary>
        /// Lazily yields the contracts of the selected rows, skipping headers and blank rows.
        /// </summary>
        public IEnumerable<IContract> SelectedContracts
        {
            get
            {
                foreach (var item in ListView.SelectedObjects)
                {
                    if (item.Contract != null)
                    {
                        yield return item.Contract;
                    }
                }
            }
        }

        public IContract SelectedContract
        {
            // Null when nothing is selected or the selected row is a header or blank.
            get { return ListView.SelectedObject?.Contract; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Clears the shared LastActivePanel so it does not keep pointing at a disposed
                // panel.
                if (QuoteListPanels.LastActivePanel == this)
                {
                    QuoteListPanels.LastActivePanel = null;
                }
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        /// <summary>
        /// Lookup editor for column 0, assigned in OnLoad and cast in both editor event handlers.
        /// </summary>
        private ContractLookup contractCombo;
        protected ActionGroup groupList;
        protected Action actAddMarket;
        protected Action actRemoveMarket;
        protected Action actRemoveMarkets;
        protected Action actInsertBlankLine;
        protected ActionGroup groupMovements;
        protected Action actMoveUp;
        protected Action actMoveDown;
        protected ActionGroup groupSetup2;
        protected Action actCustomPriceFormat;
        protected Action actRename;
        protected ToolTip toolTip;
        protected ActionGroup groupAlerts;
        protected Action actAddAlert;
        protected Action actRemoveAlert;
        protected Action actViewAlerts;
        protected ActionGroup groupOperations;
        private Action actRollForward;
        private Action actRollBackward;
        private Action actSymbolsAsColumns;
        private Action actInsertHeaderRow;
        private Action actAddNewWatchList;
        private Action actQuotesDisplaySettings;
        private Action actHistoricalQuotes1;
        private Action actPaste;
        private SymbolContext symbolContext;
        private ActionGroup groupOrderPopulating;

        /// <summary>
        /// Creates the actions and groups and wires their Click handlers and the ListView mouse
        /// handlers. groupOperations and groupOrderPopulating are left empty here and filled by
        /// AddSymbolContextActions.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuoteListPanel));
            this.contractCombo = new BRIRETO.Clients.WinForms.Controls.ContractLookup();
            this.groupList = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actInsertHeaderRow = new BRIRETO.WinForms.ActionList.Action();
            this.actAddMarket = new BRIRETO.WinForms.ActionList.Action();
            this.actRemoveMarket = new BRIRETO.WinForms.ActionList.Action();
            this.actRemoveMarkets = new BRIRETO.WinForms.ActionList.Action();
            this.actInsertBlankLine = new BRIRETO.WinForms.ActionList.Action();
            this.actRollForward = new BRIRETO.WinForms.ActionList.Action();
            this.actRollBackward = new BRIRETO.WinForms.ActionList.Action();
            this.actPaste = new BRIRETO.WinForms.ActionList.Action();
            this.actSymbolsAsColumns = new BRIRETO.WinForms.ActionList.Action();
            this.groupMovements = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actMoveUp = new BRIRETO.WinForms.ActionList.Action();
            this.actMoveDown = new BRIRETO.WinForms.ActionList.Action();
            this.groupSetup2 = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actCustomPriceFormat = new BRIRETO.WinForms.ActionList.Action();
            this.actRename = new BRIRETO.WinForms.ActionList.Action();
            this.actAddNewWatchList = new BRIRETO.WinForms.ActionList.Action();
            this.actQuotesDisplaySettings = new BRIRETO.WinForms.ActionList.Action();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupAlerts = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actAddAlert = new BRIRETO.WinForms.ActionList.Action();
            this.actRemoveAlert = new BRIRETO.WinForms.ActionList.Action();
            this.actViewAlerts = new BRIRETO.WinForms.ActionList.Action();
            this.groupOperations = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actHistoricalQuotes1 = new BRIRETO.WinForms.ActionList.Action();
            this.symbolContext = new BRIRETO.Clients.WinForms.Controls.SymbolContext(this.components);
            this.groupOrderPopulating = new BRIRETO.WinForms.ActionList.ActionGroup();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // groupGeneral
            // 
            this.groupGeneral.ImageIndex = 6;
            // 
            // ListView
            // 
            resources.ApplyResources(this.ListView, "ListView");
            this.ListView.Click += new System.EventHandler(this._ListView_Click);
            this.ListView.DoubleClick += new System.EventHandler(this._ListView_DoubleClick);
            this.ListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this._ListView_MouseMove);
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupList);
            this.actionList.ActionGroups.Add(this.groupMovements);
            this.actionList.ActionGroups.Add(this.groupSetup2);
            this.actionList.ActionGroups.Add(this.groupAlerts);
            this.actionList.ActionGroups.Add(this.groupOperations);
            this.actionList.ActionGroups.Add(this.groupOrderPopulating);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.Images.SetKeyName(0, "Add.png");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "Remove.png");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "");
            this.imageList.Images.SetKeyName(7, "");
            this.imageList.Images.SetKeyName(8, "");
            this.imageList.Images.SetKeyName(9, "");
            this.imageList.Images.SetKeyName(10, "");
            this.imageList.Images.SetKeyName(11, "");
            this.imageList.Images.SetKeyName(12, "");
            this.imageList.Images.SetKeyName(13, "");
            this.imageList.Images.SetKeyName(14, "");
            this.imageList.Images.SetKeyName(15, "");
            this.imageList.Images.SetKeyName(16, "");
            this.imageList.Images.SetKeyName(17, "");
            this.imageList.Images.SetKeyName(18, "SymbolsAsColumns.png");
            // 
            // contractCombo
            // 
            this.contractCombo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.contractCombo, "contractCombo");
            this.contractCombo.Name = "contractCombo";
            // 
            // groupList
            // 
            this.groupList.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actInsertHeaderRow,
            this.actAddMarket,
            this.actRemoveMarket,
            this.actRemoveMarkets,
            this.actInsertBlankLine,
            this.actRollForward,
            this.actRollBackward,
            this.actPaste});
            this.groupList.Name = "groupList";
            resources.ApplyResources(this.groupList, "groupList");
            // 
            // actInsertHeaderRow
            // 
            this.actInsertHeaderRow.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.InsertHeaderRow;
            this.actInsertHeaderRow.IntroductionDate = new System.DateTime(2009, 4, 17, 13, 4, 31, 711);
            this.actInsertHeaderRow.Name = "actInsertHeaderRow";
            resources.ApplyResources(this.actInsertHeaderRow, "actInsertHeaderRow");
            this.actInsertHeaderRow.Click += new System.EventHandler(this.actInsertHeaderRow_Click);
            // 
            // actAddMarket
            // 
            this.actAddMarket.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Add;
            this.actAddMarket.IsLocal = true;
            this.actAddMarket.Name = "actAddMarket";
            this.actAddMarket.Shortcut = System.Windows.Forms.Keys.Insert;
            resources.ApplyResources(this.actAddMarket, "actAddMarket");
            this.actAddMarket.Click += new System.EventHandler(this.actAddMarket_Click);
            // 
            // actRemoveMarket
            // 
            this.actRemoveMarket.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Remove;
            this.actRemoveMarket.IsLocal = true;
            this.actRemoveMarket.Name = "actRemoveMarket";
            this.actRemoveMarket.Shortcut = System.Windows.Forms.Keys.Delete;
            resources.ApplyResources(this.actRemoveMarket, "actRemoveMarket");
            this.actRemoveMarket.Click += new System.EventHandler(this.actRemoveMarket_Click);
            // 
            // actRemoveMarkets
            // 
            this.actRemoveMarkets.ImageIndex = 3;
            this.actRemoveMarkets.Name = "actRemoveMarkets";
            resources.ApplyResources(this.actRemoveMarkets, "actRemoveMarkets");
            this.actRemoveMarkets.Click += new System.EventHandler(this.actRemoveMarkets_Click);
            // 
            // actInsertBlankLine
            // 
            this.actInsertBlankLine.ImageIndex = 4;
            this.actInsertBlankLine.Name = "actInsertBlankLine";
            resources.ApplyResources(this.actInsertBlankLine, "actInsertBlankLine");
            this.actInsertBlankLine.Click += new System.EventHandler(this.actInsertBlankLine_Click);
            // 
            // actRollForward
            // 
            this.actRollForward.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.RollForward;
            this.actRollForward.Name = "actRollForward";
            resources.ApplyResources(this.actRollForward, "actRollForward");
            this.actRollForward.Click += new System.EventHandler(this.actRollForward_Click);
            // 
            // actRollBackward
            // 
            this.actRollBackward.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.RollBackward;
            this.actRollBackward.Name = "actRollBackward";
            resources.ApplyResources(this.actRollBackward, "actRollBackward");
            this.actRollBackward.Click += new System.EventHandler(this.actRollBackward_Click);
            // 
            // actPaste
            // 
            this.actPaste.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Paste;
            this.actPaste.IntroductionDate = new System.DateTime(2009, 10, 15, 10, 19, 50, 12);
            this.actPaste.Name = "actPaste";
            resources.ApplyResources(this.actPaste, "actPaste");
            this.actPaste.Click += new System.EventHandler(this.actPaste_Click);
            // 
            // actSymbolsAsColumns
            // 
            this.actSymbolsAsColumns.ImageIndex = 18;
            this.actSymbolsAsColumns.IntroductionDate = new System.DateTime(2008, 9, 19, 16, 29, 29, 107);
            this.actSymbolsAsColumns.Name = "actSymbolsAsColumns";
            resources.ApplyResources(this.actSymbolsAsColumns, "actSymbolsAsColumns");
            this.actSymbolsAsColumns.Click += new System.EventHandler(this.actSymbolsAsColumns_Click);
            // 
            // groupMovements
            // 
            this.groupMovements.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actMoveUp,
            this.actMoveDown});
            this.groupMovements.Name = "groupMovements";
            resources.ApplyResources(this.groupMovements, "groupMovements");
            // 
            // actMoveUp
            // 
            this.actMoveUp.ImageIndex = 16;
            this.actMoveUp.Name = "actMoveUp";
            resources.ApplyResources(this.actMoveUp, "actMoveUp");
            this.actMoveUp.Click += new System.EventHandler(this.actMoveUp_Click);
            // 
            // actMoveDown
            // 
            this.actMoveDown.ImageIndex = 17;
            this.actMoveDown.Name = "actMoveDown";
            resources.ApplyResources(this.actMoveDown, "actMoveDown");
            this.actMoveDown.Click += new System.EventHandler(this.actMoveDown_Click);
            // 
            // groupSetup2
            // 
            this.groupSetup2.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actSymbolsAsColumns,
            this.actCustomPriceFormat,
            this.actRename,
            this.actAddNewWatchList,
            this.actQuotesDisplaySettings});
            this.groupSetup2.Name = "groupSetup2";
            resources.ApplyResources(this.groupSetup2, "groupSetup2");
            // 
            // actCustomPriceFormat
            // 
            this.actCustomPriceFormat.ImageIndex = 6;
            this.actCustomPriceFormat.Name = "actCustomPriceFormat";
            resources.ApplyResources(this.actCustomPriceFormat, "actCustomPriceFormat");
            this.actCustomPriceFormat.Click += new System.EventHandler(this.actCustomPriceFormat_Click);
            // 
            // actRename
            // 
            this.actRename.ImageIndex = 7;
            this.actRename.Name = "actRename";
            resources.ApplyResources(this.actRename, "actRename");
            this.actRename.Click += new System.EventHandler(this.actRename_Click);
            // 
            // actAddNewWatchList
            // 
            this.actAddNewWatchList.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.AddNewWatchList;
            this.actAddNewWatchList.IntroductionDate = new System.DateTime(2009, 4, 17, 15, 17, 53, 738);
            this.actAddNewWatchList.Name = "actAddNewWatchList";
            resources.ApplyResources(this.actAddNewWatchList, "actAddNewWatchList");
            this.actAddNewWatchList.Click += new System.EventHandler(this.actAddNewWatchList_Click);
            // 
            // actQuotesDisplaySettings
            // 
            this.actQuotesDisplaySettings.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Config;
            this.actQuotesDisplaySettings.IntroductionDate = new System.DateTime(2009, 5, 1, 11, 50, 13, 805);
            this.actQuotesDisplaySettings.Name = "actQuotesDisplaySettings";
            resources.ApplyResources(this.actQuotesDisplaySettings, "actQuotesDisplaySettings");
            this.actQuotesDisplaySettings.Click += new System.EventHandler(this.actQuotesDisplaySettings_Click);
            // 
            // groupAlerts
            // 
            this.groupAlerts.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAddAlert,
            this.actRemoveAlert,
            this.actViewAlerts});
            this.groupAlerts.ImageIndex = 8;
            this.groupAlerts.Name = "groupAlerts";
            resources.ApplyResources(this.groupAlerts, "groupAlerts");
            // 
            // actAddAlert
            // 
            this.actAddAlert.ImageIndex = 9;
            this.actAddAlert.Name = "actAddAlert";
            resources.ApplyResources(this.actAddAlert, "actAddAlert");
            this.actAddAlert.Click += new System.EventHandler(this.actAddAlert_Click);
            // 
            // actRemoveAlert
            // 
            this.actRemoveAlert.ImageIndex = 11;
            this.actRemoveAlert.Name = "actRemoveAlert";
            resources.ApplyResources(this.actRemoveAlert, "actRemoveAlert");
            this.actRemoveAlert.Click += new System.EventHandler(this.actRemoveAlert_Click);
            // 
            // actViewAlerts
            // 
            this.actViewAlerts.ImageIndex = 10;
            this.actViewAlerts.Name = "actViewAlerts";
            resources.ApplyResources(this.actViewAlerts, "actViewAlerts");
            this.actViewAlerts.Click += new System.EventHandler(this.actViewAlerts_Click);
            // 
            // groupOperations
            // 
            this.groupOperations.Name = "groupOperations";
            resources.ApplyResources(this.groupOperations, "groupOperations");
            // 
            // actHistoricalQuotes1
            // 
            this.actHistoricalQuotes1.IntroductionDate = new System.DateTime(2009, 6, 9, 18, 24, 49, 890);
            this.actHistoricalQuotes1.Name = "actHistoricalQuotes1";
            // 
            // groupOrderPopulating
            // 
            this.groupOrderPopulating.Name = "groupOrderPopulating";
            resources.ApplyResources(this.groupOrderPopulating, "groupOrderPopulating");
            // 
            // QuoteListPanel
            // 
            this.AllowDrop = true;
            this.AllowTabHeaderRename = true;
            resources.ApplyResources(this, "$this");
            this.Name = "QuoteListPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Parsed form of one StoredContracts entry. When IsHeader is true, only Header is
        /// meaningful. Otherwise Symbol and BaseSymbol name the contract, and null for both means a
        /// blank row.
        /// </summary>
        private struct StoredSymbol
        {
            public string Symbol;
            public string BaseSymbol;
            public bool IsHeader;
            public string Header;
        }
    }
}
