/*
 * Hosts one of several order ticket controls in pnContainer and lets the user switch between them
 * with the type combo (cbType) and the strategy combo (cbOptionType). A change in cbType runs
 * UpdateSelectors, which rebuilds the combo, and SetTicket, which swaps the ticket in. Each swap
 * saves the outgoing ticket's toolbar layout as an XML string keyed by ticket type and asset, and
 * restores the incoming one's; ReadState and WriteState persist those strings. Static entry points
 * build order drafts from contracts or positions, activate or create a view of the registered type
 * and pass the draft to matching tickets. A static reference to the last shown or focused instance
 * lets other code read and set legs on its active ticket.
 */
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.CustomCompounds;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds;
using BRIRETO.Domain.Strategies;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Formats;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
    /// <summary>
    /// Grants access only when the global asset class policy has its OCO flag set.
    /// </summary>
    class OCOEnabledPanelAttribute : PanelAccessibilityAttribute
    {
        public override bool Accessible => AssetClassConditions.GetGlobalPolicy().OCO;
    }

    [BusinessPanel("Order Entry", MultipleMode = MultipleMode.Multiple, TabHeader = "Order", Order = 1, ReleaseAutoShow = true, CanResizeDockForm = false)]
    public class OrderEntry : BasePanel
    {
        /// <summary>
        /// Tickets are created once, through the overridable CreateTickets. Every UITicketType
        /// value needs a registered ticket, because UpdateSelectors indexes the dictionary with
        /// each enum value.
        /// </summary>
        public OrderEntry()
        {
            InitializeComponent();
            foreach (var ticket in CreateTickets())
            {
                RegisterTicket(ticket);
            }
        }

        public bool IsAccountOrBlockReadOnly
        {
            get => AccountSelector.IsReadOnly;
            set => AccountSelector.IsReadOnly = value;
        }

        public IAccountOrBlock AccountOrBlock
        {
            // ValueUnsafe returns the selector's value without checking for Some. The setter wraps
            // the value with Optional, so assigning null leaves the selector empty.
            get { return AccountSelector.AccountOrBlock.ValueUnsafe(); }
            set { AccountSelector.AccountOrBlock = Prelude.Optional(value); }
        }

        [XmlSerializable]
        public ExtUITicketType TicketType
        {
            // The setter writes both the combo and _ticketType, so a value set before load, for
            // example one restored through XmlSerializable, is applied again by OnLoad once the
            // combo has been filled.
            get { return cbType.SelectedValue; }
            set { cbType.SelectedValue = _ticketType = value; }
        }

        private ExtUITicketType _ticketType = new ExtUITicketType
        {
            TicketType = UITicketType.Standard,
            Property = null
        };

        /// <summary>
        /// When true, a cbType change does not start a new order, and UpdateSelectors keeps the
        /// ticket's own property. ShowOrder sets it, and this class never clears it.
        /// </summary>
        public bool IsModificationMode { get; set; }

        private static ITalriTia Client => Global.Client;

        /// <summary>
        /// Holds the tickets in creation order; PopulateOrder, ShowOrder and Dispose iterate this
        /// list.
        /// </summary>
        private readonly List<MultiAssetTicket> _allTickets = new List<MultiAssetTicket>();

        private IEnumerable<MultiAssetTicket> AllTickets => _allTickets;

        /// <summary>
        /// The order matters for PopulateOrder: when two tickets support the same contract kind,
        /// each one receives the draft in turn, and the later one ends up as the active ticket.
        /// </summary>
        protected virtual IEnumerable<MultiAssetTicket> CreateTickets()
        {
            yield return new AbbreviatedOrderPanel();
            yield return new OCOOrderPanel();
            yield return new OSOOrderPanel();
            yield return new CompoundOrderPanel();
            yield return new CustomCompoundOrderPanel();
        }

        /// <summary>
        /// Reapplies the stored ticket type and rebuilds the selectors. It then calls the combo
        /// handler directly, so the chosen ticket is shown and, outside modification mode, starts a
        /// new order.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_disposing)
                return;

            TicketType = _ticketType;
            UpdateSelectors();
            cbType_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Subscriptions are made here and removed in OnHide, so order selection and login events
        /// reach only panels that are currently shown.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();

            if (_disposing)
                return;

            Ticket.CheckShowStatus();

            _lastActiveOrderEntry = this;

            Classes.Hub.Orders.SelectedOrder.PropertyChanged += ShowOrder;
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;

            Select();
            Ticket.Select();
        }

        /// <summary>
        /// Passes force because otherwise UpdateSelectors returns early when the selected type
        /// matches the current ticket, and the combo would not be rebuilt after login.
        /// </summary>
        private void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs __)
        {
            UpdateSelectors(true);
        }

        /// <summary>
        /// Handlers are removed before the _disposing check, so they are detached during teardown
        /// too.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();

            Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            Classes.Hub.Orders.SelectedOrder.PropertyChanged -= ShowOrder;

            if (_disposing)
            {
                return;
            }
            Ticket?.CheckShowStatus();
        }

        /// <summary>
        /// The ticket is stored both in the list and in the dictionary keyed by its type. A second
        /// ticket of the same type replaces the dictionary entry but stays in the list.
        /// </summary>
        private void RegisterTicket(MultiAssetTicket ticket)
        {
            _allTickets.Add(ticket);
            _multiAssetTickets[ticket.TicketType] = ticket;

            ticket.Dock = DockStyle.Fill;
            ticket.Tag = ticket.TicketType;

            ticket.TextChanged += TicketTextChanged;
        }

        /// <summary>
        /// Text changes from hidden tickets are ignored; only the displayed ticket updates the
        /// header and the selectors.
        /// </summary>
        private void TicketTextChanged(object sender, EventArgs e)
        {
            if (sender == Ticket)
            {
                HeaderText = ((MultiAssetTicket)sender).HeaderText;
                UpdateSelectors();
            }
        }

        protected override void OnToolBarVisibleChanged(bool visible)
        {
            base.OnToolBarVisibleChanged(visible);
            Ticket?.OnTicketToolBarVisibleChanged(visible);
        }

        private bool _isUpdatingSelectors;
        private readonly Dictionary<UITicketType, MultiAssetTicket> _multiAssetTickets = new Dictionary<UITicketType, MultiAssetTicket>();

        /// <summary>
        /// The guard is needed because UpdateSelectors clears and reloads cbType, which can raise
        /// this event while the list is incomplete.
        /// </summary>
        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isUpdatingSelectors)
                return;

            UpdateSelectors();

            var ticket = _multiAssetTickets[TicketType.TicketType];
            SetTicket(ticket);

            if (!IsModificationMode)
            {
                Ticket.NewOrder();
            }
            cbType.AdjustWidth();
        }

        /// <summary>
        /// Excludes every StrategyType the ticket does not accept. If the current selection is
        /// among them, the selection is cleared and SetTicketStrategyType falls back to the first
        /// remaining item.
        /// </summary>
        internal void UpdateStrategyTypes(MultiAssetTicket ticket)
        {
            var excludes = GFEnum<StrategyType>.GetValues()
                .Except(ticket.GetValidStrategyTypes())
                .ToList();
            cbOptionType.ExcludeItems = excludes;
            if (excludes.Contains(cbOptionType.SelectedValue))
            {
                cbOptionType.SelectedIndex = -1;
                SetTicketStrategyType(ticket);
            }
        }

        /// <summary>
        /// The property and the strategy types are applied even when newTicket is already shown,
        /// before the early return. The finally block updates the strategy combo's visibility on
        /// every path, including the null and unchanged cases.
        /// </summary>
        private void SetTicket(MultiAssetTicket newTicket)
        {
            try
            {
                if (newTicket == null)
                    return;

                newTicket.TicketProperty = TicketType.Property;
                UpdateStrategyTypes(newTicket);

                if (Ticket != null)
                {
                    if (newTicket == Ticket && Ticket.TicketType == TicketType.TicketType)
                        return;

                    // Saving happens while the old ticket is still current, so its layout is
                    // stored under its own type and asset key.
                    SaveDockConfig();
                    Ticket.OnTicketHide(this);
                }

                Ticket = newTicket;

                Ticket.OnTicketShow(this);
                HeaderText = Ticket.HeaderText;

                LoadDockConfig();
            }
            finally
            {
                lbStrategyType.Visible = cbOptionType.Visible = newTicket != null && newTicket.IsEnabled && newTicket.CustomOptionType;
            }
        }

        /// <summary>
        /// The current ticket is defined as the single child of pnContainer. The setter clears the
        /// container and sizes the panel before adding the new ticket.
        /// </summary>
        private MultiAssetTicket Ticket
        {
            get
            {
                if (pnContainer.Controls.Count == 0)
                    return null;
                return (MultiAssetTicket)pnContainer.Controls[0];
            }
            set
            {
                pnContainer.Controls.Clear();
                UpdateMinSize(value);
                pnContainer.Controls.Add(value);
                value.CheckShowStatus();
                AccountSelector.ReloadAccounts();
            }
        }

        /// <summary>
        /// Unless force is set, returns when the current ticket already matches the selected type.
        /// Otherwise it lists one entry for each property of each enabled ticket, or a single entry
        /// with a null property. For example, an enabled type with properties [A, B] yields two
        /// entries, (type, A) and (type, B).
        /// </summary>
        private void UpdateSelectors(bool force = false)
        {
            var oldType = TicketType;
            if (!force && Ticket != null && Ticket.TicketType == oldType.TicketType) return;

            _isUpdatingSelectors = true;

            cbType.Items.Clear();

            var availableTypes = new List<ExtUITicketType>();
            string ticketProperty = null;
            foreach (UITicketType type in GFEnum<UITicketType>.GetValues())
            {
                var ticket = _multiAssetTickets[type];

                if (!ticket.IsEnabled)
                    continue;

                // In modification mode the enabled ticket of the previously selected type supplies
                // the property it currently uses.
                if (type == oldType.TicketType)
                {
                    ticketProperty = ticket.TicketProperty;
                }

                var properties = ticket.AvailableTicketProperties;
                if (properties.Length > 0)
                {
                    availableTypes.AddRange(properties.Select(prop => new ExtUITicketType { TicketType = type, Property = prop }));
                }
                else
                {
                    availableTypes.Add(new ExtUITicketType { TicketType = type, Property = null });
                }
            }

            // In a new order, the property the user had selected wins over the ticket's own.
            if (!IsModificationMode)
                ticketProperty = oldType.Property;

            cbType.Load(availableTypes, Singleton<CamelFormatter<ExtUITicketType>>.Instance);
            // set ticket property
            TicketType = new ExtUITicketType
            {
                TicketType = oldType.TicketType,
                Property = ticketProperty ?? oldType.Property
            };
            // SetTicket is called directly, because the flag set above makes the combo handler
            // ignore any event from reselecting the value.
            SetTicket(_multiAssetTickets[TicketType.TicketType]);

            _isUpdatingSelectors = false;
        }

        const string DockConfigNodeName = "DockConfig";
        const string ShowtoolbarsAttributeName = "ShowToolBars";

        /// <summary>
        /// Maps "TicketType.CurrentAsset" keys to an XML string holding a single Entry element. For
        /// example, type Standard with asset X gives the key "Standard.X".
        /// </summary>
        private readonly Dictionary<string, string> _dockStates = new Dictionary<string, string>();

        private string GetConfigName(MultiAssetTicket ticket)
        {
            return ticket.TicketType + "." + ticket.CurrentAsset;
        }

        /// <summary>
        /// The ticket's actionList is taken first, so the dock container works with this ticket's
        /// actions. A key with no stored layout falls back to the default toolbox.
        /// </summary>
        private void LoadDockConfig()
        {
            actionList = Ticket.actionList;

            var configName = GetConfigName(Ticket);
            if (!_dockStates.ContainsKey(configName))
            {
                ResetToolbox();
                return;
            }

            XmlDocument doc = new XmlDocument();

            doc.LoadXml(_dockStates[configName]);
            if (doc.DocumentElement == null)
                throw new Exception("entry element not found");

            XmlNode entry = doc.DocumentElement.FirstChild;

            if (entry.HasChildNodes)
                DockContainer.ReadToolStrips(entry as XmlElement);
            else
                ResetToolbox();

            // Applied last, so a stored ShowToolBars value overrides the false set by
            // ResetToolbox.
            if (doc.DocumentElement.Attributes[ShowtoolbarsAttributeName] != null)
                DockContainer.ShowToolBars = bool.Parse(doc.DocumentElement.Attributes[ShowtoolbarsAttributeName].Value);
        }

        /// <summary>
        /// Default layout: the toolbars are configured automatically with image-only items and then
        /// hidden.
        /// </summary>
        private void ResetToolbox()
        {
            DockContainer.AutoConfigure(false, false, true, ToolStripItemDisplayStyle.Image);
            DockContainer.ShowToolBars = false;
        }

        /// <summary>
        /// The XML declaration is omitted so the string can be embedded raw by WriteState and
        /// parsed again by LoadXml in LoadDockConfig.
        /// </summary>
        private void SaveDockConfig()
        {
            var configName = GetConfigName(Ticket);
            StringBuilder xmlstring = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true
            };
            using (XmlWriter writerMem = XmlWriter.Create(xmlstring, settings))
            {
                writerMem.WriteStartElement("Entry");
                writerMem.WriteAttributeString(ShowtoolbarsAttributeName, DockContainer.ShowToolBars.ToString());
                DockContainer.WriteToolStrips(writerMem);
                writerMem.WriteEndElement();
            }

            _dockStates[configName] = xmlstring.ToString();
        }

        /// <summary>
        /// Layouts are looked up in a DockConfig element beside the state element, under its
        /// parent. Each child's name becomes a key and its inner XML the value. Clearing first
        /// drops layouts from an earlier state, and Dictionary.Add throws on duplicate child names.
        /// </summary>
        public override void ReadState(XmlElement state)
        {
            base.ReadState(state);

            _dockStates.Clear();

            var config = state.ParentNode.SelectSingleNode(DockConfigNodeName) as XmlElement;
            if (config == null) return;

            foreach (XmlNode node in config.ChildNodes)
            {
                _dockStates.Add(node.Name, node.InnerXml);
            }
        }

        /// <summary>
        /// Keys become element names, so each one must be a valid XML name. Values are written raw,
        /// and the finally block closes DockConfig even if writing an entry fails.
        /// </summary>
        public override void WriteState(XmlWriter state)
        {
            base.WriteState(state);

            state.WriteStartElement(DockConfigNodeName);

            try
            {
                foreach (var pair in _dockStates)
                {
                    state.WriteStartElement(pair.Key);
                    state.WriteRaw(pair.Value);
                    state.WriteEndElement();
                }
            }
            finally
            {
                state.WriteEndElement();
            }
        }

        /// <summary>
        /// Example: a ticket minimum height of 300, a panel Height of 500 and a pnContainer height
        /// of 420 leave 80 of surrounding chrome, so the minimum height is 380. The width is taken
        /// from the ticket unchanged, and the dock container is notified only when the size
        /// changes.
        /// </summary>
        public void UpdateMinSize(MultiAssetTicket ticket)
        {
            // min height of order entry = min height of all tickets + height of order entry (without ticket - titlebar etc)
            int minHeight = ticket.MinimumSize.Height + (this.Height - pnContainer.Height);
            if (this.MinimumSize.Width != ticket.MinimumSize.Width || this.MinimumSize.Height != minHeight)
            {
                this.MinimumSize = new System.Drawing.Size(ticket.MinimumSize.Width, minHeight);
                DockContainer?.UpdateMinSize();
            }
        }

        /// <summary>
        /// Selects the ticket with its first available property, or with a null property when it
        /// has none.
        /// </summary>
        public void SetActiveTicket(UITicketType ticketType)
        {
            var ticket = _multiAssetTickets[ticketType];
            if (ticket == null)
                return;

            TicketType = new ExtUITicketType { TicketType = ticketType, Property = ticket.AvailableTicketProperties?.FirstOrDefault() };
        }

        /// <summary>
        /// Sets the view type that the static PopulateOrder and PopulateExitOrder calls activate or
        /// create.
        /// </summary>
        public static void RegisterOrderPanel<TOrderEntry>() where TOrderEntry : OrderEntry
        {
            _registeredOrderEntryType = typeof(TOrderEntry); ;
        }

        public static void PopulateExitOrder(IPositionWrapper position, bool isLimit)
        {
            if (position.Contract != null)
            {
                PopulateExitOrder(position.Contract, position.Net.Volume, isLimit);
            }
        }

        /// <summary>
        /// The quantity is the absolute net volume: a net of -3 gives 3, with the close side chosen
        /// from net &lt;= 0. A limit order also gets a market price.
        /// </summary>
        static void PopulateExitOrder(IContract contract, int net, bool isLimit)
        {
            var draft = new UINewOrderDraft
            {
                Contract = contract,
                Quantity = Math.Abs(net),
                Side = APITools.GetCloseSide(net <= 0),
            };

            if (isLimit)
            {
                draft.Type = OrderType.Limit;
                SetPrice(draft);
            }

            PopulateOrder(draft);
        }

        public static void PopulateOrder(UIOrderDraft orderDraft)
        {
            PopulateOrder(orderDraft, false);
        }

        /// <summary>
        /// The contract kind comes from the contract's base contract, or is CustomCompound when a
        /// custom compound is set; with neither, nothing happens. If a ticket lists the matching
        /// kind twice, it is activated and populated twice.
        /// </summary>
        public static void PopulateOrder(UIOrderDraft orderDraft, bool newWindow)
        {
            ContractKind currentKind;
            if (orderDraft.Contract != null)
            {
                currentKind = orderDraft.Contract.BaseContract.ContractKind;
            }
            else if (orderDraft.CustomCompound != (Option<UICustomCompoundTemplate>)null)
            {
                currentKind = ContractKind.CustomCompound;
            }
            else
            {
                return;
            }

            var orderEntry = (OrderEntry)(newWindow ? ViewManager.Manager.CreateNewView(_registeredOrderEntryType, true) : ViewManager.Manager.Activate(_registeredOrderEntryType));
            foreach (MultiAssetTicket multiAssetTicket in orderEntry.AllTickets)
            {
                if (multiAssetTicket is IShowOrderDraft populatingTicket)
                {
                    populatingTicket.SupportedContractKindsForPopulating.Where(contractKind => contractKind == currentKind).ForEach(contractKind =>
                    {
                        orderEntry.SetActiveTicket(multiAssetTicket.TicketType);
                        populatingTicket.ShowOrderDraft(orderDraft);
                    });
                }
            }
        }

        #region Obsolete

        public static void PopulateOrder(IContract contract, int qty, bool isBid)
        {
            PopulateOrder(GetDraftForPopulating(contract, qty, isBid));
        }

        public static void PopulateOrder(IContract contract, OrderSide orderSide, int qty)
        {
            PopulateOrder(GetDraftForPopulating(contract, qty, orderSide));
        }

        #endregion

        /// <summary>
        /// A quantity of -1 keeps the default quantity, because GetDraftForPopulating assigns the
        /// quantity only when it is above -1.
        /// </summary>
        public static void PopulateOrder(IContract contract, OrderSide orderSide)
        {
            PopulateOrder(contract, orderSide, -1);
        }

        public static void PopulateOrder(IContract contract)
        {
            PopulateOrder(contract, OrderSide.Invalid);
        }

        /// <summary>
        /// SetPrice runs again after the side is set, because GetDefaultDraft priced the draft with
        /// its default side.
        /// </summary>
        public static UIOrderDraft GetDraftForPopulating(IContract contract, int qty, OrderSide side)
        {
            if (contract == null)
                throw new ArgumentNullException(nameof(contract));

            var draft = GetDefaultDraft(contract);

            draft.Side = side;
            if (qty > -1)
            {
                draft.Quantity = qty;
            }

            SetPrice(draft);
            return draft;
        }

        /// <summary>
        /// The result is always a limit order. A bid gives GetSide(false), an offer GetSide(true).
        /// </summary>
        public static UIOrderDraft GetDraftForPopulating(IContract contract, int qty, bool isBid)
        {
            if (contract == null)
                throw new ArgumentNullException(nameof(contract));

            var draft = GetDefaultDraft(contract);

            draft.Type = OrderType.Limit;
            draft.Side = APITools.GetSide(!isBid);
            SetPrice(draft);
            if (qty > -1)
            {
                draft.Quantity = qty;
            }

            return draft;
        }

        /// <summary>
        /// The draft starts from the global order defaults for the contract's asset class policy
        /// type.
        /// </summary>
        private static UINewOrderDraft GetDefaultDraft(IContract contract)
        {
            if (contract == null)
                throw new ArgumentNullException(nameof(contract));

            var type = AssetClassConditions.GetPolicy(contract).Type;
            var draft = Global.GlobalConfig.OrderDefaults.CreateDraft(type, contract);

            SetPrice(draft);

            return draft;
        }

        /// <summary>
        /// A buy side takes the ask and any other side takes the bid; a zero falls back to the last
        /// price. Example: a buy with ask 0 and last 101.5 gives Price and Price2 of 101.5. Without
        /// a current price, the draft is left unchanged.
        /// </summary>
        private static void SetPrice(UIOrderDraft draft)
        {
            var price = draft.Contract?.CurrentPrice;
            if (price == null) return;
            var value = draft.Side.IsBuySide() ? price.AskPrice : price.BidPrice;
            draft.Price = value != 0 ? value : price.LastPrice;
            draft.Price2 = draft.Price;
        }

        /// <summary>
        /// Set by OnShow and OnEnter and cleared in Dispose; the static leg methods below act on
        /// this instance.
        /// </summary>
        private static OrderEntry _lastActiveOrderEntry;
        
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            _lastActiveOrderEntry = this;
        }

        /// <summary>
        /// Returns -1 when no order entry exists or it is not shown; otherwise returns the current
        /// ticket's leg count.
        /// </summary>
        public static int GetGlobalActiveLegsCount()
        {
            if (!(_lastActiveOrderEntry?.ShowStatus ?? false))
                return -1;

            return _lastActiveOrderEntry.Ticket.LegCount;
        }

        /// <summary>
        /// Legs are 1-based. With a LegCount of 2, legs 0 and 3 are ignored.
        /// </summary>
        internal static void SetLeg(int leg, IContract contract)
        {
            if (_lastActiveOrderEntry != null && _lastActiveOrderEntry.ShowStatus && leg <= _lastActiveOrderEntry.Ticket.LegCount && leg >= 1)
            {
                _lastActiveOrderEntry.Ticket.SetLegContract(leg, contract);
            }
        }

        /// <summary>
        /// Applies the same bounds and shown-state checks as SetLeg before asking the ticket.
        /// </summary>
        internal static bool IsValidLeg(int leg, IContract contract)
        {
            return _lastActiveOrderEntry != null && _lastActiveOrderEntry.ShowStatus
                && leg <= _lastActiveOrderEntry.Ticket.LegCount && leg >= 1
                && _lastActiveOrderEntry.Ticket.IsValidLeg(leg, contract);
        }

        static Type _registeredOrderEntryType = typeof(OrderEntry);

        /// <summary>
        /// Activates this view and hands the order to the first ticket that supports it; if none
        /// does, nothing changes. Modification mode is set before TicketType so that the ensuing
        /// ticket switch does not start a new order.
        /// </summary>
        public void ShowOrder(IOrder order)
        {
            if (order?.Contract == null)
                return;

            ViewManager.Manager.Activate(this, false);
            AllTickets.OfType<IShowOrder>().Find(
                modifyingTicket => modifyingTicket.IsOrderSupported(order)
            ).IfSome(modifyingTicket =>
            {
                IsModificationMode = true;
                TicketType = modifyingTicket.GetTicketType(order);
                modifyingTicket.ShowOrder(order);
            });
        }

        private void cbOptionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetTicketStrategyType(Ticket);
        }

        /// <summary>
        /// With no selection, the first listed strategy is chosen, or the default value if the list
        /// is empty; the result is then copied to the ticket.
        /// </summary>
        private void SetTicketStrategyType(MultiAssetTicket ticket)
        {
            if (cbOptionType.SelectedIndex == -1)
            {
                cbOptionType.SelectedValue = cbOptionType.Items.Count > 0 ? (StrategyType)cbOptionType.Items[0] : default(StrategyType);
            }
            if (ticket != null)
            {
                ticket.TicketStrategyType = cbOptionType.SelectedValue;
            }
        }

        #region Designer
        /// <summary>
        /// Checked by OnLoad, OnShow and OnHide, which can still run while the panel is being torn
        /// down.
        /// </summary>
        private bool _disposing;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Detaches every ticket, including those not currently displayed, updates its shown
            // state and unhooks the text handler before disposing it.
            if (disposing)
            {
                _disposing = true;

                if (components != null)
                {
                    components.Dispose();
                }

                if (_lastActiveOrderEntry == this)
                {
                    _lastActiveOrderEntry = null;
                }

                foreach (var ticket in _allTickets)
                {
                    ticket.Parent = null;
                    ticket.CheckShowStatus();
                    ticket.TextChanged -= TicketTextChanged;
                    ticket.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderEntry));
            this.pnContainer = new System.Windows.Forms.Panel();
            this.assetTypePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.lbType = new System.Windows.Forms.Label();
            this.cbType = new BRIRETO.Clients.WinForms.Panels.OrderTicket.TicketTypeCombo();
            this.lbStrategyType = new System.Windows.Forms.Label();
            this.cbOptionType = new BRIRETO.Clients.WinForms.Panels.OrderTicket.TicketOptionsTypeCombo();
            this.topPanel = new System.Windows.Forms.TableLayoutPanel();
            this.AccountSelector = new BRIRETO.Clients.WinForms.Controls.AccountSelector();
            this.accountPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.assetTypePanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.accountPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.UpdateEnabled = true;
            // 
            // pnContainer
            // 
            resources.ApplyResources(this.pnContainer, "pnContainer");
            this.pnContainer.Name = "pnContainer";
            // 
            // assetTypePanel
            // 
            this.assetTypePanel.Controls.Add(this.lbType);
            this.assetTypePanel.Controls.Add(this.cbType);
            this.assetTypePanel.Controls.Add(this.lbStrategyType);
            this.assetTypePanel.Controls.Add(this.cbOptionType);
            resources.ApplyResources(this.assetTypePanel, "assetTypePanel");
            this.assetTypePanel.Name = "assetTypePanel";
            // 
            // lbType
            // 
            resources.ApplyResources(this.lbType, "lbType");
            this.lbType.Name = "lbType";
            // 
            // cbType
            // 
            this.cbType.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbType.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(this.cbType, "cbType");
            this.cbType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbType.DropDownHeight = 150;
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.FormattingEnabled = true;
            this.cbType.Name = "cbType";
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
            // 
            // lbStrategyType
            // 
            resources.ApplyResources(this.lbStrategyType, "lbStrategyType");
            this.lbStrategyType.Name = "lbStrategyType";
            // 
            // cbOptionType
            // 
            this.cbOptionType.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbOptionType.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(this.cbOptionType, "cbOptionType");
            this.cbOptionType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOptionType.DropDownHeight = 150;
            this.cbOptionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOptionType.FormattingEnabled = true;
            this.cbOptionType.Name = "cbOptionType";
            this.cbOptionType.SelectedValue = BRIRETO.Domain.Strategies.StrategyType.None;
            this.cbOptionType.SelectedIndexChanged += new System.EventHandler(this.cbOptionType_SelectedIndexChanged);
            // 
            // topPanel
            // 
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Controls.Add(this.assetTypePanel, 0, 0);
            this.topPanel.Controls.Add(this.accountPanel, 0, 0);
            this.topPanel.Name = "topPanel";
            // 
            // AccountSelector
            // 
            this.AccountSelector.AccountOrBlock = LanguageExt.Prelude.None;
            resources.ApplyResources(this.AccountSelector, "AccountSelector");
            this.AccountSelector.IsVisibleWhenSingleAccount = false;
            this.AccountSelector.Name = "AccountSelector";
            // 
            // accountPanel
            // 
            resources.ApplyResources(this.accountPanel, "accountPanel");
            this.accountPanel.Controls.Add(this.AccountSelector);
            this.accountPanel.Name = "accountPanel";
            // 
            // OrderEntry
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnContainer);
            this.Controls.Add(this.topPanel);
            this.MinimumSize = new System.Drawing.Size(0, 0);
            this.Name = "OrderEntry";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.assetTypePanel.ResumeLayout(false);
            this.assetTypePanel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.accountPanel.ResumeLayout(false);
            this.accountPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds only the displayed ticket; the Ticket property reads Controls[0].
        /// </summary>
        private System.Windows.Forms.Panel pnContainer;
        private System.Windows.Forms.Label lbType;
        private System.Windows.Forms.Label lbStrategyType;
        internal TicketTypeCombo cbType;
        internal TicketOptionsTypeCombo cbOptionType;
        protected internal System.Windows.Forms.TableLayoutPanel topPanel;
        protected internal System.Windows.Forms.FlowLayoutPanel assetTypePanel;
        protected internal System.Windows.Forms.Panel accountPanel;
        internal AccountSelector AccountSelector;
        #endregion
    }
}
