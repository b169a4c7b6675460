/*
 * Shows two heat-map lists, volatile and in-range, in a split panel. Both lists are fed by one
 * shared VolatilitySubscriptionManager, which subscribes while the panel is shown and again after
 * every login. Toolbar actions and drag-and-drop add or remove contract symbols through that
 * manager. Selection-based actions target the view the context menu was opened on, or else the
 * focused view. Mirroring and orientation live in a stored HeatMapConfiguration, and action
 * enabling is recomputed on each action list Update event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Docking.Split;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Panels.HeatMap.Dialogs;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.Clients.WinForms.Panels.HeatMap.Views;
using BRIRETO.Clients.WinForms.Properties;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap
{
    [BusinessPanel("Heat Map", MultipleMode = MultipleMode.Single)]
    public partial class HeatMapPanel : BasePanel
    {
        /// <summary>
        /// Only futures can be picked when adding a contract; this set is copied into every lookup
        /// request's criteria.
        /// </summary>
        internal static Set<ContractKind> AllowedContractKinds = new Set<ContractKind> { ContractKind.Future };

        /// <summary>
        /// Taken from UIGlobal.Storage in the constructor; the IsViewMirrored and Orientation
        /// setters write straight into it.
        /// </summary>
        private readonly HeatMapConfiguration _configuration;

        /// <summary>
        /// Handed to both view panels in InitializeLists, so includes and excludes made here reach
        /// both lists.
        /// </summary>
        private readonly VolatilitySubscriptionManager _manager = new VolatilitySubscriptionManager();

        public HeatMapPanel()
        {
            // Designer controls must exist before context actions and list wiring touch them.
            InitializeComponent();
            InitializeContextActions();
            InitializeLists();

            gbInRange.Text = hmpInRange.HeaderText;
            gbVolatile.Text = hmpVolatile.HeaderText;

            _configuration = UIGlobal.Storage.Get<HeatMapConfiguration>();

            // The setter sees no change here, so it skips UpdateView; the explicit UpdateView call
            // below is what places the group boxes.
            IsViewMirrored = _configuration.IsViewMirrored;
            Orientation = _configuration.Orientation;

            UpdateView();
        }

        /// <summary>
        /// The in-range list is given this same menu, so one menu serves both views.
        /// </summary>
        public override ContextMenuStrip ContextMenu => hmpVolatile.ContextMenu;

        /// <summary>
        /// Proxies the split ratio so it is saved with panel state; the designer starts it at 0.5.
        /// </summary>
        [XmlSerializable]
        public double Ratio
        {
            get { return splitPanel.Ratio; }
            set { splitPanel.Ratio = value; }
        }

        public bool IsViewMirrored
        {
            get { return _configuration.IsViewMirrored; }
            set
            {
                // Only a real change swaps the group boxes between split sides.
                if (_configuration.IsViewMirrored != value)
                {
                    _configuration.IsViewMirrored = value;
                    UpdateView();
                }
            }
        }

        public Orientation Orientation
        {
            get { return splitPanel.Orientation; }
            // One value goes to both the split control and the stored configuration.
            set { splitPanel.Orientation = _configuration.Orientation = value; }
        }

        protected override void OnShow()
        {
            base.OnShow();
            actionList.Update += OnActionListUpdate;
            // Resubscribing on each LoginCompleted restores subscriptions after a reconnect;
            // OnHide detaches in reverse.
            Global.Client.Connection.Aggregate.LoginCompleted += Subscribe;
            _manager.Subscribe();
        }

        protected override void OnHide()
        {
            _manager.Unsubscribe();
            actionList.Update -= OnActionListUpdate;
            Global.Client.Connection.Aggregate.LoginCompleted -= Subscribe;
            base.OnHide();
        }

        private void Subscribe(ITalriTia client, LoginCompleteEventArgs arguments)
        {
            _manager.Subscribe();
        }

        private void InitializeLists()
        {
            hmpInRange.SetSubscriptionManager(_manager);
            hmpVolatile.SetSubscriptionManager(_manager);

            // Any alert in the volatile list marks the whole panel Hot.
            hmpVolatile.ListView.HasAlertedItems += (s, a) => Hot = true;
            // Keeps the in-range list's auto column width in step with the volatile list.
            hmpVolatile.EnableAutoWidthChanged += (s, a) => hmpInRange.ListView.AutoColumnWidth = hmpVolatile.ListView.AutoColumnWidth;
        }

        private void InitializeContextActions()
        {
            hmpInRange.ListView.ContextMenuStrip = ContextMenu;

            // The volatile view's own actions resolve their target view through this panel.
            hmpVolatile.OverrideActionsSource(GetActionSource);

            symbolContext.RegisterContext(() => GetActionSource()?.GetSelectedContract());
            // Both groups are inserted at index 1, so the final order is contracts, Order
            // populating, Operations, alerts, general.
            actionList.ActionGroups.Insert(1, GroupActions(
                "Operations",
                symbolContext.actOptionChain, symbolContext.actHistQuotes,
                symbolContext.actDOM, symbolContext.actChart,
                symbolContext.actTickStream));
            actionList.ActionGroups.Insert(1, GroupActions(
                "Order populating",
                symbolContext.actSide1, symbolContext.actSide2));
            // The volatile view's general actions are appended after Configuration.
            groupGeneral.Actions.AddRange(hmpVolatile.groupGeneral.Actions.OfType<Action>().ToArray());
        }

        private void OnActionListUpdate(object sender, EventArgs e)
        {
            var selectedView = GetActionSource();
            var isConnected = Global.Client.Connection.Aggregate.IsConnected;
            // False when disconnected or when there is no source view, because a null Count fails
            // the > 0 test.
            var hasSelected = isConnected && selectedView?.SelectedVolatilityStates.Count > 0;
            actAddToQuotes.Enabled = hasSelected;
            actRemoveContract.Enabled = hasSelected;

            actAddContract.Enabled = isConnected;
            actManageDefault.Enabled = isConnected;

            // selectedView is non-null whenever hasSelected is true. Dismiss is enabled only if
            // every selected state is alerted.
            actDismissAlert.Enabled = hasSelected && selectedView.SelectedVolatilityStates
                .All(v => v.IsAlerted);
            // Only the volatile list is checked for alerts.
            actDismissAllAlerts.Enabled = isConnected && hmpVolatile.VolatilityStates
                .Any(v => v.IsAlerted);
        }

        private void actAddContract_Click(object sender, EventArgs e)
        {
            // Starts the lookup with empty text and no preselected contracts; a null result adds
            // nothing.
            var contract = SymbolLookupForm.LookupSymbol(string.Empty, new List<IContract>(), new UISymbolLookupRequest
            {
                Criteria = new UISymbolLookupCriteria
                {
                    ContractType = ContractType.Future,
                    ContractKinds = new List<ContractKind>(AllowedContractKinds)
                }
            });
            if (contract != null)
                _manager.Include(new[] { contract.Symbol });
        }

        private void actRemoveContract_Click(object sender, EventArgs e)
        {
            // RemoveSelected drops the selected states from the view, and their symbols are then
            // excluded from the manager.
            _manager.Exclude(GetActionSource()?.RemoveSelected().Select(s => s.Symbol));
        }

        private void actManageDefault_Click(object sender, EventArgs e)
        {
            DefaultContractsDialog.ShowDialog(_manager, this);
        }

        private void actDismissAlert_Click(object sender, EventArgs e)
        {
            // Acts on the volatile view's selection regardless of which view is the action source.
            // Each muted state is reported through Changed so the list picks up its new state.
            hmpVolatile.SelectedVolatilityStates
                .Where(v => v.IsAlerted)
                .ForEach(v =>
                {
                    v.SetMutedState();
                    hmpVolatile.ListView.List.Changed(v);
                });
        }

        private void actDismissAllAlerts_Click(object sender, EventArgs e)
        {
            // Mutes every alerted state in the volatile list.
            hmpVolatile.ListView.List.UpdateAlerted(s => s.SetMutedState());
        }

        private void actAddToQuotes_Click(object sender, EventArgs e)
        {
            var viewPanel = GetActionSource();
            foreach (var volatilityState in (viewPanel?.SelectedVolatilityStates).NotNull())
            {
                // Each selected symbol is resolved through Global.Client.Contracts and added as a
                // quote.
                QuoteListPanels.AddQuote(null, Global.Client.Contracts.Get(volatilityState.Symbol));
            }
        }

        private void actConfiguration_Click(object sender, EventArgs e)
        {
            ConfigurationDialog.ShowDialog(this);
        }

        private IViewPanel GetActionSource()
        {
            // Prefers the view that owns the control the context menu opened on, falls back to the
            // focused child, and yields null if neither is a view.
            return ContextMenu.SourceControl?.Parent as IViewPanel ?? ActiveControl as IViewPanel;
        }

        #region Drag management

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            // Symbols of all dropped contracts are included, so both lists receive them.
            _manager.Include(ContractsDragData.GetContracts(e.Data).Select(c => c.Symbol));
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            var dataSource = ContractsDragData.GetDragSource(e.Data);
            // Drags that start in either of this panel's views, or that carry no contracts, are
            // refused; all others get Copy.
            var disabled = dataSource?.Parent == hmpInRange
                || dataSource?.Parent == hmpVolatile
                || ContractsDragData.GetContracts(e.Data).Length == 0;
            e.Effect = disabled
                ? DragDropEffects.None
                : DragDropEffects.Copy;
        }

        #endregion

        private void UpdateView()
        {
            // When mirrored, the in-range box takes side One and the volatile box side Two.
            splitPanel.One = IsViewMirrored ? gbInRange : (Control)gbVolatile;
            splitPanel.Two = IsViewMirrored ? gbVolatile : (Control)gbInRange;
        }

        public override void ReadState(XmlElement state)
        {
            base.ReadState(state);
            // Both views read from the same element as the panel itself.
            hmpVolatile.ReadState(state);
            hmpInRange.ReadState(state);
        }

        public override void WriteState(XmlWriter state)
        {
            base.WriteState(state);
            hmpVolatile.WriteState(state);
            hmpInRange.WriteState(state);
        }

        private static ActionGroup GroupActions(string text, params Action[] actions)
        {
            // The name is "group" plus the text; for example, "Operations" gives
            // "groupOperations".
            var group = new ActionGroup { Text = text, Name = "group" + text };
            group.Actions.AddRange(actions);
            return group;
        }
    }

    /// <summary>
    /// All behaviour comes from ViewPanelBase specialised with the in-range list view, list and
    /// heat-map view types.
    /// </summary>
    [BusinessPanel("In Range View Panel")]
    public sealed class InRangeViewPanel : ViewPanelBase<InRangeListView, InRangeList, HeatMapView>
    {}
}
