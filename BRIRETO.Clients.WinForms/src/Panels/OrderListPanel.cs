/*
 * Shows orders in a dockable, filtered list panel. The visible set combines four filters: a
 * caller-supplied custom filter, an account filter and a contract filter that follow the hub's
 * current selections, and an order filter that subclasses can override. Setting Filter,
 * AccountFilterMode or ContractFilterMode rebuilds the list filter through UpdateFilter, unless
 * the filter description names a single Event condition, in which case only the custom filter
 * applies. Entering and leaving the list attaches and detaches a mouse-move handler that refreshes
 * a per-row tooltip. While the panel is shown, clicks publish the selected order to the hub, and a
 * chosen time zone is appended to the title and tab header.
 */
using BRIRETO.Filtering.FilterDescriptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Filters;
using BRIRETO.Clients.WinForms.Classes.Filters.Events;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs.PostAllocation;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Clients.WinForms.Views.Orders;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Filtering;
using Action = BRIRETO.WinForms.ActionList.Action;
using TimeZone = BRIRETO.Clients.WinForms.Classes.TimeZone.TimeZone;

namespace BRIRETO.Clients.WinForms.Panels
{
    /// <summary>
    /// Class that will contains a list of order.
    /// </summary>
    [BusinessPanel("Orders", MultipleMode = MultipleMode.Multiple, CreateViewMethodName = nameof(NewFilterView))]
    public class OrderListPanel : FilteredListPanel<AbstractOrderListItem, OrderList, OrderListView>, IDropDragDdeLinkView
    {
        /// <summary>
        /// Row the tooltip currently describes; CheckToolTip compares against it so the tooltip
        /// text is rebuilt only when the cursor moves to another row, and ListView_MouseLeave
        /// resets it to null.
        /// </summary>
        ListViewItem _toolTipListItem;
        /// <summary>
        /// Cache behind the Event property; the FilterDescription setter clears it so the next read
        /// resolves it again.
        /// </summary>
        private OrdersEvent _event;

        /// <summary>
        /// Designer container; it owns the tooltip, so Dispose releases both together.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Actions created and wired in InitializeComponent; actionList_Update recomputes the
        /// enabled or visible state of actFind, actAvgPriceFormat and actAllocationInstructions.
        /// </summary>
        private ActionGroup actGroup;
        private Action actFind;
        private ToolTip ttListView;
        private Action actAvgPriceFormat;
        private Action actHideTooltip;
        private Action actAllocationInstructions;
        private Action actTimeZone;

        /// <summary>
        /// Passes a null filter description to the main constructor.
        /// </summary>
        public OrderListPanel()
            : this(null)
        {
        }

        /// <summary>
        /// Caller-supplied filter, kept separately so UpdateFilter can recombine it with the
        /// account, contract and order filters on every rebuild; it starts as a NoFilter.
        /// </summary>
        Filter<AbstractOrderListItem> _customFilter = new NoFilter<AbstractOrderListItem>();

        /// <summary>
        /// InitializeComponent must run first because it creates actTimeZone, which receives its
        /// cases at the end; the initial list filter is applied before the mouse handlers are
        /// attached.
        /// </summary>
        public OrderListPanel(FilterDescription<AbstractOrderListItem> filter)
            : base(filter)
        {
            InitializeComponent();

            UpdateFilter();

            ListView.MouseLeave += ListView_MouseLeave;
            ListView.MouseEnter += ListView_MouseEnter;

            // Populate time zones.
            var timeZones = TimeZone.GetTimeZones().ToList();
            // Sorted with the default comparer for TimeZone, and the time zone action lists its
            // cases in that order.
            timeZones.Sort();
            actTimeZone.Cases = timeZones;
        }

        /// <summary>
        /// Persisted through the checked state of actHideTooltip; actionList_Update turns it into
        /// the tooltip's Active flag.
        /// </summary>
        [XmlSerializable]
        public bool HideTooltip
        {
            get { return actHideTooltip.Checked; }
            set { actHideTooltip.Checked = value; }
        }

        [XmlSerializable]
        public override FilterDescription<AbstractOrderListItem> FilterDescription
        {
            get { return base.FilterDescription; }
            set
            {
                // Clearing the cache makes Event evaluate the new description on its next read
                // instead of keeping an event resolved from the old one.
                _event = null;
                base.FilterDescription = value;
            }
        }

        /// <summary>
        /// Resolves an event only when the description holds exactly one condition, its field is
        /// "Event" and its right expression is non-empty; that expression is parsed as an EventType
        /// and looked up in EventManager. A failed parse or lookup is swallowed and leaves the
        /// cache null, so the lookup is tried again on every read. A found event stays cached until
        /// FilterDescription is set.
        /// </summary>
        private OrdersEvent Event
        {
            get
            {
                if (_event == null && FilterDescription != null && FilterDescription.Conditions.Count == 1 && FilterDescription.Conditions[0].Field == "Event" && !string.IsNullOrEmpty(FilterDescription.Conditions[0].RightExpression))
                {
                    try
                    {
                        _event = Singleton<EventManager>.Instance.GetTypedEvent<OrdersEvent>(new OrdersEvent(GFEnum<EventType>.Parse(FilterDescription.Conditions[0].RightExpression)));
                    }
                    catch
                    {
                    }
                }
                return _event;
            }
        }

        /// <summary>
        /// Gets or sets the filter to use for this list.
        /// 
        /// This will override the filter set in TraderClient for this panel.
        /// </summary>
        public override Filter<AbstractOrderListItem> Filter
        {
            get { return base.Filter; }
            set
            {
                // The value is stored before UpdateFilter so the rebuilt list filter includes it;
                // the base filter receives only the value ANDed with GetOrderFilter, without the
                // account and contract filters.
                _customFilter = value;
                UpdateFilter();

                base.Filter = new AndFilter<AbstractOrderListItem>(value, GetOrderFilter());
            }
        }

        /// <summary>
        /// Rebuilds ListView.List.Filter from the current modes and selections, and is called again
        /// whenever the custom filter or either filter mode changes.
        /// </summary>
        protected virtual void UpdateFilter()
        {
            // When the panel is bound to an event, the rebuild stops here, so the account,
            // contract and order filters and the title update are all skipped.
            if (Event != null)
            {
                // No filter applies if the filter panel is assigned to an alert tab.
                // It will be reassigned in Event Manager later.
                ListView.List.Filter = _customFilter;
                return;
            }

            // The filters are applied from left to right. The goal is to optimize queries then.

            ListView.List.Filter = new AndFilter<AbstractOrderListItem>(
                _customFilter,
                new FieldFilter<AbstractOrderListItem, IAccount>(Field<AbstractOrderListItem, IAccount>.Create(a => a.Account), GetAccountFilter()),
                new FieldFilter<AbstractOrderListItem, IContract>(Field<AbstractOrderListItem, IContract>.Create(a => a.Contract), GetContractFilter()));

            // The order filter wraps the first three filters as an outer AND, so it comes last in
            // the left-to-right evaluation.
            ListView.List.Filter = new AndFilter<AbstractOrderListItem>(ListView.List.Filter, GetOrderFilter());

            UpdateTitle();
        }

        /// <summary>
        /// Factory named by CreateViewMethodName in the BusinessPanel attribute; it delegates to
        /// the generic helper with this panel type.
        /// </summary>
        public static BasePanel NewFilterView(BasePanel Original)
        {
            return NewFilterView<OrderListPanel>(Original);
        }

        /// <summary>
        /// Detaching the move handler stops tracking outside the list; passing null makes
        /// ReloadToolTip set empty text, which clears the tooltip.
        /// </summary>
        private void ListView_MouseLeave(object sender, EventArgs e)
        {
            ListView.MouseMove -= ListView_MouseMove;
            _toolTipListItem = null;
            ReloadToolTip(_toolTipListItem); // Disable tooltip.
        }

        private void ListView_MouseEnter(object sender, EventArgs e)
        {
            // Paired with the unsubscribe in ListView_MouseLeave, so move tracking runs only while
            // the cursor is over the list.
            ListView.MouseMove += ListView_MouseMove;
        }

        /// <summary>
        /// Allow to redefine the account field used by the filter (GenericOrderPanel).
        /// </summary>
        /// <param name="value"></param>
        [XmlSerializable]
        public ExternalFilterMode AccountFilterMode
        {
            get { return _accountFilterMode; }
            set
            {
                // GetAccountFilter reads this mode, so the list filter is rebuilt at once.
                _accountFilterMode = value;
                UpdateFilter();
            }
        }

        /// <summary>
        /// Allow to redefine the contract field used by the filter (GenericOrderPanel).
        /// </summary>
        /// <param name="value"></param>
        [XmlSerializable]
        public ExternalFilterMode ContractFilterMode
        {
            get { return _contractFilterMode; }
            set
            {
                // GetContractFilter reads this mode, so the list filter is rebuilt at once.
                _contractFilterMode = value;
                UpdateFilter();
            }
        }

        /// <summary>
        /// Shorthand for the hub singleton that supplies and receives the selected accounts,
        /// contract and order.
        /// </summary>
        protected Hub Hub
        {
            get { return Hub.Instance; }
        }

        /// <summary>
        /// Returns the filter that will be applied to the account field of the order list. 
        /// </summary>
        /// <returns></returns>
        protected virtual Filter<IAccount> GetAccountFilter()
        {
            // Both Selected and FilteredOrSelected follow the hub's selected multi-asset account
            // or block; every other mode lets all accounts through.
            if (AccountFilterMode == ExternalFilterMode.Selected || AccountFilterMode == ExternalFilterMode.FilteredOrSelected)
            {
                return new AccountOrBlockTrackedFilter(Hub.Accounts.SelectedMultiAssetAob);
            }
            else
            {
                return Singleton<NoFilter<IAccount>>.Instance;
            }
        }

        /// <summary>
        /// Tracks the same hub selection as GetAccountFilter but tests allocation blocks, whatever
        /// AccountFilterMode is set to.
        /// </summary>
        protected virtual Filter<IAllocationBlock> GetABFilter()
        {
            return new AccountOrBlockTrackedFilterAB(Hub.Accounts.SelectedMultiAssetAob);
        }

        /// <summary>
        /// Returns the filter that will be applied to the contract field of the order list. 
        /// </summary>
        /// <returns></returns>
        protected virtual Filter<IContract> GetContractFilter()
        {
            // Unlike the account filter, only Selected narrows by contract; every other mode,
            // FilteredOrSelected included, lets all contracts through.
            if (ContractFilterMode == ExternalFilterMode.Selected)
            {
                return new ContractTrackedFilter(Hub.SelectedContract);
            }
            else
            {
                return Singleton<NoFilter<IContract>>.Instance;
            }
        }

        /// <summary>
        /// Returns the filter that will be applied to the order field of the order list. 
        /// </summary>
        /// <returns></returns>
        protected virtual Filter<AbstractOrderListItem> GetOrderFilter()
        {
            // The base panel lets every order through; an override's result is ANDed in by both
            // UpdateFilter and the Filter setter.
            return Singleton<NoFilter<AbstractOrderListItem>>.Instance;
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            var selected = ListView.SelectedObject != null;

            actFind.Enabled = ListView.Items.Count > 0;
            actAvgPriceFormat.Enabled = selected;
            actAllocationInstructions.Visible = Global.GlobalConfig.LastEntitledPostAllocation;
            // Because & binds tighter than &&, entitlement and selection are combined first, so a
            // null SelectedObject short-circuits before its state is read.
            actAllocationInstructions.Enabled = Global.GlobalConfig.LastEntitledPostAllocation & selected && ListView.SelectedObject.CurrentState == OrderState.Working && ListView.SelectedObject.IsPostAllocation; //Allocation instructions only for working orders.
            ttListView.Active = !HideTooltip;
        }

        private void actFind_Click(object sender, EventArgs e)
        {
            var found = false;
            // 0 = User press CANCEL
            var orderID = int.TryParse(InputBox.ExecuteLocalized("Find Order", "Please enter Order ID:"), out var id) ? id : 0;
            // Cancel and non-numeric input both parse to 0, and negative IDs also fail this test,
            // so none of these searches or shows the not-found alert.
            if (orderID > 0)
            {
                // The list must be open to find an order. If we search an order in child orders while
                // its replace has been filtered out, we cannot find it.
                for (var i = 0; i < ListView.List.Count; i++)
                {
                    var o = ListView.List[i];

                    // An order matches on its own ID or when its commands return an entry for
                    // CommandID.Create of the entered number, so a number known only as a command
                    // ID still finds its order.
                    if (o.ID.Value == orderID || o.Commands.Get(CommandID.Create(orderID)) != null)
                    {
                        // Index i is used for both ListView.List and ListView.Items, which relies
                        // on the two staying in the same order.
                        var liFound = ListView.Items[i];
                        // The selection is cleared first so only the found row ends up selected.
                        ListView.SelectedIndices.Clear();
                        liFound.Selected = true;
                        liFound.EnsureVisible();
                        ListView.Select();
                        found = true;
                        break;
                    }
                }
            }
            if (!found && orderID > 0)
            {
                MessageDialog.AlertLocalized(FindForm(), "The specified Order ID is not found ({0}).\r\nPlease search again.", orderID);
            }
        }

        /// <summary>
        /// The click handler is attached only while the panel is shown; OnHide detaches it before
        /// the base hide runs.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            ListView.MouseClick += OnClick;
        }

        protected override void OnHide()
        {
            ListView.MouseClick -= OnClick;
            base.OnHide();
        }

        /// <summary>
        /// Event launched when user clicks on a order. It select the order in the singleton to refresh all other panel (using the singleton instance return contract of the selected order).
        /// </summary>
        /// <param name="sender">Object who send the event.</param>
        /// <param name="e">MouseEventArgs to know which click has been used.</param>
        protected virtual void OnClick(Object sender, MouseEventArgs e)
        {
            // The null-conditional covers clicks with no row selected.
            var order = ListView.SelectedObject?.Order;
            if (order != null)
            {
                Hub.Orders.SelectedOrder.Set(order, true);

                // Only working orders also move the hub's selected contract, so clicking a
                // non-working order leaves other panels on their current contract.
                if (order.States.Current.OrderState.IsWorking())
                {
                    Hub.SelectedContract.Set(order.Contract, true);
                }
            }
        }

        private void ListView_MouseMove(object sender, MouseEventArgs e)
        {
            CheckToolTip(e.Location);
        }

        /// <summary>
        /// GetItemAt returns null over empty space, which counts as a row change and clears the
        /// tooltip.
        /// </summary>
        void CheckToolTip(Point location)
        {
            var li = ListView.GetItemAt(location.X, location.Y);
            if (li != _toolTipListItem)
            {
                _toolTipListItem = li;
                ReloadToolTip(_toolTipListItem);
            }
        }

        /// <summary>
        /// Tooltip text comes from the order at the same index in ListView.List; in every other
        /// case the text is empty.
        /// </summary>
        void ReloadToolTip(ListViewItem li)
        {
            var text = string.Empty;
            if (li != null && li.Index < ListView.List.Count) //on Updating all item can disappear instantly
                text = OrderListView.GetToolTipText(ListView.List[li.Index].Order);
            ttListView.SetToolTip(ListView, text);
        }

        /// <summary>
        /// Registers the list for drag, drop and DDE links, with the order ID as key text, the tag
        /// "ord", GetContracts for contract lookup, and the field names Side, Symbol and Account.
        /// </summary>
        void IDropDragDdeLinkView.Initialize(IDropDragDdeLinkSupport support)
        {
            support.Register<AbstractOrderListItem, IContract, OrderList>(ListView, order => order.ID.ToString(), "ord", GetContracts, "Side", "Symbol", "Account");
        }

        /// <summary>
        /// Yields the order's single contract, or one contract per leg in leg order when a custom
        /// compound is set; contracts are produced lazily as the caller enumerates.
        /// </summary>
        public static IEnumerable<IContract> GetContracts(AbstractOrderListItem order)
        {
            if (order.CustomCompound == null)
            {
                yield return order.Contract;
            }
            else
            {
                foreach (var leg in order.CustomCompound.Legs)
                {
                    yield return leg.Contract;
                }
            }
        }

        #region Allocation filters for Orders Window

        /// <summary>
        /// Wraps each account as an AccountOrBlock and tests it against Property.Value, which is
        /// read on every Test, so a change of hub selection applies without rebuilding the filter.
        /// </summary>
        public class AccountOrBlockTrackedFilter : TrackedFilter<IAccount, IMultiAssetAccountOrBlock>
        {
            public AccountOrBlockTrackedFilter(TrackedProperty<IMultiAssetAccountOrBlock> Property)
                : base(Property)
            {
            }

            public override bool Test(IAccount item)
            {
                return this.Property.Value.Test(new AccountOrBlock(item));
            }
        }

        /// <summary>
        /// Same as AccountOrBlockTrackedFilter, but wraps allocation blocks instead of accounts.
        /// </summary>
        class AccountOrBlockTrackedFilterAB : TrackedFilter<IAllocationBlock, IMultiAssetAccountOrBlock>
        {
            public AccountOrBlockTrackedFilterAB(TrackedProperty<IMultiAssetAccountOrBlock> Property)
                : base(Property)
            {
            }

            public override bool Test(IAllocationBlock item)
            {
                return this.Property.Value.Test(new AccountOrBlock(item));
            }
        }

        #endregion

        #region Unsorted Code

        /// <summary>
        /// Backing fields for the two filter modes; each stays at the enum's default until its
        /// property is set.
        /// </summary>
        private ExternalFilterMode _accountFilterMode;
        private ExternalFilterMode _contractFilterMode;

        /// <summary>
        /// Edits the global average-price custom format for the selected orders; the list is
        /// redrawn only when the selector returns true.
        /// </summary>
        private void actAvgPriceFormat_Click(object sender, EventArgs e)
        {
            if (Dialogs.PriceFormatSelector.SelectCustomPriceFormat(Global.GlobalConfig.AvgCustomPriceFormat, ListView.SelectedObjects.Select(o => o.Order)))
            {
                ListView.RefreshList();
            }
        }

        #endregion

        /// <summary>
        /// Flipping the checked state changes HideTooltip, and the next actionList_Update applies
        /// it to the tooltip.
        /// </summary>
        private void actHideTooltip_Click(object sender, EventArgs e)
        {
            actHideTooltip.Checked = !actHideTooltip.Checked;
        }

        private void actAllocationInstructions_Click(object sender, EventArgs e)
        {
            if (ListView.SelectedObject != null)
                AllocationInstructionsDialog.Execute(ListView.SelectedObject.Order);
        }

        /// <summary>
        /// A case that is not a TimeZone becomes null, which removes the suffix from both Text and
        /// TabHeader.
        /// </summary>
        private void actTimeZone_CaseClick(Action sender, object Case)
        {
            ListView.ColumnView.TimeZone = Case as TimeZone;
            // Refresh the list to display the new time zone.
            ListView.RefreshList();
            // Notify host window to change title.
            OnTextChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The null-conditional on ListView returns the plain base text while ListView is not yet
        /// assigned.
        /// </summary>
        public override string Text
        {
            get
            {
                if (ListView?.ColumnView.TimeZone != null)
                {
                    return base.Text + $" (displayed in {ListView.ColumnView.TimeZone.DisplayName})";
                }
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Appends the UTC offset from GetTimeZoneHeaderString; unlike Text, it reads ListView
        /// without a null check.
        /// </summary>
        public override string TabHeader
        {
            get
            {
                if (ListView.ColumnView.TimeZone != null)
                {
                    var headerText = base.TabHeader;

                    // Append "(UTC-hh:mm)" to burried inside existing tab text.
                    var textToAdd = GetTimeZoneHeaderString();
                    return headerText + textToAdd;
                }
                else
                    return base.TabHeader;
            }
            set
            {
                base.TabHeader = value;
            }
        }

        /// <summary>
        /// Bias is negated into an offset: Bias -480 gives " (UTC+08:00)", Bias 210 gives -3 h -30
        /// min and prints " (UTC-03:30)" because the minutes format drops the sign, and Bias 0
        /// gives " (UTC)".
        /// </summary>
        protected string GetTimeZoneHeaderString()
        {
            if (ListView.ColumnView.TimeZone == null) return string.Empty;

            var headerTextToAppend = new StringBuilder(12);

            // Append "(UTC+08:00)" to burried inside existing tab text.
            headerTextToAppend.Append(" (UTC");
            if (ListView.ColumnView.TimeZone.Bias != 0)
            {
                // Bias is opposite of UTC offset.
                var timeOffset = TimeSpan.FromMinutes(-ListView.ColumnView.TimeZone.Bias);
                headerTextToAppend.AppendFormat("{0:+00;-00}:{1:00;00}", timeOffset.Hours, timeOffset.Minutes);
            }
            headerTextToAppend.Append(")");
            return headerTextToAppend.ToString();
        }

        /// <summary>
        /// The designer container is disposed before the base panel, which also releases the
        /// tooltip it owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the actions and wires their handlers, disables the inherited filter actions,
        /// adds the time zone action to the general group, and creates the tooltip inside
        /// components so Dispose releases it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(OrderListPanel));
            this.actGroup = new ActionGroup();
            this.actFind = new Action();
            this.actAvgPriceFormat = new Action();
            this.actHideTooltip = new Action();
            this.actAllocationInstructions = new Action();
            this.ttListView = new ToolTip(this.components);
            this.actTimeZone = new Action();
            ((ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // actFilters
            // 
            this.actFilters.Enabled = false;
            // 
            // actFilterManager
            // 
            this.actFilterManager.Enabled = false;
            // 
            // ListView
            // 
            resources.ApplyResources(this.ListView, "ListView");
            // 
            // actColumnSetup
            // 
            this.actColumnSetup.Image = Properties.Resources.Configuration_Tools;
            // 
            // groupGeneral
            // 
            this.groupGeneral.Actions.AddRange(new Action[] { this.actTimeZone });
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.actGroup);
            this.actionList.Update += new EventHandler(this.actionList_Update);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = ColorDepth.Depth8Bit;
            this.imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            this.imageList.Images.SetKeyName(0, "Find.png");
            // 
            // actGroup
            // 
            this.actGroup.Actions.AddRange(new Action[] { this.actFind, this.actAvgPriceFormat, this.actHideTooltip, this.actAllocationInstructions });
            this.actGroup.Name = "actGroup";
            resources.ApplyResources(this.actGroup, "actGroup");
            // 
            // actFind
            // 
            this.actFind.Image = Properties.Resources.Find;
            this.actFind.Name = "actFind";
            resources.ApplyResources(this.actFind, "actFind");
            this.actFind.Click += new EventHandler(this.actFind_Click);
            // 
            // actAvgPriceFormat
            // 
            this.actAvgPriceFormat.Image = Properties.Resources.Config;
            this.actAvgPriceFormat.Name = "actAvgPriceFormat";
            resources.ApplyResources(this.actAvgPriceFormat, "actAvgPriceFormat");
            this.actAvgPriceFormat.Click += new EventHandler(this.actAvgPriceFormat_Click);
            // 
            // actHideTooltip
            // 
            this.actHideTooltip.IntroductionDate = new DateTime(2012, 4, 4, 13, 36, 19, 983);
            this.actHideTooltip.Name = "actHideTooltip";
            resources.ApplyResources(this.actHideTooltip, "actHideTooltip");
            this.actHideTooltip.Click += new EventHandler(this.actHideTooltip_Click);
            // 
            // actAllocationInstructions
            // 
            this.actAllocationInstructions.IntroductionDate = new DateTime(2012, 8, 24, 9, 33, 53, 93);
            this.actAllocationInstructions.Name = "actAllocationInstructions";
            resources.ApplyResources(this.actAllocationInstructions, "actAllocationInstructions");
            this.actAllocationInstructions.Click += new EventHandler(this.actAllocationInstructions_Click);
            // 
            // ttListView
            // 
            this.ttListView.AutoPopDelay = 5000000;
            this.ttListView.InitialDelay = 500;
            this.ttListView.ReshowDelay = 100;
            // 
            // actTimeZone
            // 
            this.actTimeZone.HasCases = true;
            this.actTimeZone.Image = Properties.Resources.Symbol_Clock;
            this.actTimeZone.IntroductionDate = new DateTime(2015, 7, 10, 15, 46, 3, 836);
            this.actTimeZone.Name = "actTimeZone";
            resources.ApplyResources(this.actTimeZone, "actTimeZone");
            this.actTimeZone.CaseClick += new CaseEventHandler(this.actTimeZone_CaseClick);
            // 
            // OrderListPanel
            // 
            resources.ApplyResources(this, "$this");
            this.HeaderText = "All:0";
            this.MinimumSize = new Size(150, 70);
            this.Name = "OrderListPanel";
            ((ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Passes contracts whose ID equals that of the tracked contract; Property.Value is read on
    /// each Test, so the filter follows the hub's selection.
    /// </summary>
    internal class ContractTrackedFilter : TrackedFilter<IContract>
    {
        public ContractTrackedFilter(TrackedProperty<IContract> property)
            : base(property)
        {
        }

        public override bool Test(IContract item)
        {
            return item.ID == Property.Value.ID;
        }
    }
}
