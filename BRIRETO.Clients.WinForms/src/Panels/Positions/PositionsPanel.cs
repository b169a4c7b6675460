/*
 * Shows the positions of the selected multi-asset account or allocation block and offers exit,
 * roll, limit-exit, task and quote actions on them. While the panel is shown it listens for
 * selection and allocation-block changes, which reload the list, and for client position events,
 * which update single rows or reload. The action list's Update handler recomputes every action's
 * enabled state from the current selection and connection. Exit and roll both start from
 * GetExitPositions, which keeps at most one non-flat row per contract, preferring allocation-block
 * rows. Exits are then limited to positions the order hub allows, confirmed once, and run through
 * a basic exit strategy one position at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.TaskManager;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Dialogs.Messages;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.WinForms.Panels.Positions
{
    [BusinessPanel("Positions", SuperCategory = "Positions", MultipleMode = MultipleMode.Single, ReleaseAutoShow = true)]
    public class PositionsPanel : QuickViewPanel<MixedPositionListView>, IDropDragDdeLinkView
    {
        // ReSharper disable FieldCanBeMadeReadOnly.Local
        private bool _isLeaved;
        /// <summary>
        /// Cleared by the alert's "Do not show this again" callback; it is not serialized, so each
        /// new panel instance starts with alerts on.
        /// </summary>
        private bool _showAlert = true;
        private IContainer components;
        private ActionGroup groupOperations;
        private ActionGroup actGroup;
        private Action actExit;
        private Action actAvgPriceFormat;
        private Action actExitAll;
        private Action actRoll;
        private Action actPosTask;
        private Action actExpandAll;
        private Action actCollapseAll;
        private Action actExitLmt;
        private Action actAddToQuotes;
        private SymbolContext symbolContext;
        private OptionsPLActions optionsPLActions;
        // ReSharper restore FieldCanBeMadeReadOnly.Local

        public PositionsPanel()
        {
            // Must run first: it creates symbolContext and optionsPLActions, which the next two
            // lines use.
            InitializeComponent();
            AddSymbolContextActions();
            actionList.ActionGroups.Add(optionsPLActions.GroupCalculations);
            ListView.ItemClicked += ListView_ItemClicked;
        }

        /// <summary>
        /// Persisted with the panel layout and stored on the list itself, not on the panel.
        /// </summary>
        [XmlSerializable]
        public ExternalFilterMode AccountFilterMode
        {
            get { return ListView.List.AccountFilterMode; }
            set { ListView.List.AccountFilterMode = value; }
        }

        private ITalriTia Client
        {
            get { return Global.Client; }
        }

        private void AddSymbolContextActions()
        {
            // The lambda reads Contract each time it is called, so the DOM and historical-quote
            // actions follow the current selection.
            symbolContext.RegisterContext(() => Contract);
            // Clearing first keeps groupOperations to exactly these two actions, even though
            // InitializeComponent already created the group.
            groupOperations.Actions.Clear();
            groupOperations.Actions.AddRange(
                new Action[]
                {
                    symbolContext.actDOM,
                    symbolContext.actHistQuotes
                });
        }

        protected override void OnShow()
        {
            base.OnShow();
            // With no account or block selected nothing is loaded here; rows appear once the
            // selection changes.
            if (Hub.Accounts.SelectedMultiAssetAob.Value != null)
            {
                ListView.List.LoadPositions(Hub.Accounts.SelectedMultiAssetAob.Value);
            }
            // Each subscription added here is removed in OnHide, so a hidden panel receives no
            // position or selection updates.
            Client.Accounts.AvgPositionChanged += TalriTia_OnAvgPositionChanged;
            Client.Accounts.DetailedPositionChanged += TalriTia_OnDetailedPositionChanged;

            Hub.Accounts.SelectedMultiAssetAob.PropertyChanged += SelectedAccountPropertyChanged;
            Hub.Accounts.AllocationBlocks.PropertyChanged += AllocationBlocksPropertyChanged;
        }

        protected override void OnHide()
        {
            Client.Accounts.AvgPositionChanged -= TalriTia_OnAvgPositionChanged;
            Client.Accounts.DetailedPositionChanged -= TalriTia_OnDetailedPositionChanged;
            Hub.Accounts.SelectedMultiAssetAob.PropertyChanged -= SelectedAccountPropertyChanged;
            Hub.Accounts.AllocationBlocks.PropertyChanged -= AllocationBlocksPropertyChanged;
            base.OnHide();
        }

        private void AllocationBlocksPropertyChanged(System.Collections.Generic.IReadOnlyList<Api.Allocation.IAllocationBlock> a)
        {
            if (Hub.Accounts.SelectedMultiAssetAob.Value != null)
            {
                // Collapsed states are cleared before the reload, as in the selection handler.
                ListView.ForgetCollapsedStates();
                ListView.List.LoadPositions(Hub.Accounts.SelectedMultiAssetAob.Value);
            }
        }

        /// <summary>
        /// Unlike the allocation-block handler, the value is passed to LoadPositions without a null
        /// check.
        /// </summary>
        private void SelectedAccountPropertyChanged(IMultiAssetAccountOrBlock value)
        {
            ListView.ForgetCollapsedStates();
            ListView.List.LoadPositions(value);
        }

        private void TalriTia_OnAvgPositionChanged(ITalriTia sender, PositionChangedEventArgs e)
        {
            // Average-position events pass false as the third argument; detailed events pass true.
            ListView.List.Changed(e.Account, e.ContractPosition, false);
        }

        private void TalriTia_OnDetailedPositionChanged(ITalriTia sender, PositionChangedEventArgs e)
        {
            if (e.ContractPosition != null)
            {
                ListView.List.Changed(e.Account, e.ContractPosition, true);
            }
            else
            {
                // A detailed event without a contract position cannot be matched to a row, so the
                // whole list is reloaded.
                ListView.List.Reload();
            }
        }

        private IContract Contract
        {
            // Null when no row is selected; action enablement, quote adding and the symbol context
            // all depend on this.
            get { return ListView.SelectedObject == null ? null : ListView.SelectedObject.Contract; }
        }

        private static Hub Hub
        {
            get { return Hub.Instance; }
        }

        /// <summary>
        /// Example: rows [account A ESZ, block B ESZ, account A NQ (flat)] give one entry, ESZ
        /// mapped to the block-B row. NQ is skipped as flat. For two plain account rows on the same
        /// contract the first is kept, and a later block row replaces whatever is stored.
        /// </summary>
        private List<IPositionWrapper> GetExitPositions(bool onlySelected)
        {
            var exitCheckerDict = new Dictionary<IContract, IPositionWrapper>();
            for (var i = 0; i < ListView.List.Count; i++)
            {
                var pw = ListView.List[i];
                // IndexOf returns -1 for an unselected index, so in selected-only mode such rows
                // are skipped.
                if (onlySelected && ListView.SelectedIndices.IndexOf(i) <= -1) continue;
                if ( APITools.IsFlat(pw)) continue;

                // only exit one position per Contract; Take AOB over Account if there are both to prevent duplication.
                if (!exitCheckerDict.ContainsKey(pw.Contract))
                {
                    exitCheckerDict.Add(pw.Contract, pw);
                }
                else if (pw.Account.AllocationBlock != null)
                {
                    exitCheckerDict[pw.Contract] = pw;
                }
            }
            var returnList = new List<IPositionWrapper>();
            returnList.AddRange(exitCheckerDict.Values);
            return returnList;
        }

        private void actExit_Click(object sender, EventArgs e)
        {
            ExitPositions(false);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            _isLeaved = true;
        }

        private void ListView_ItemClicked(IPositionWrapper item)
        {
            if (item == null) return;
            Hub.SelectedContract.Value = item.Contract;
            // Only a re-click on the position already held by the hub after the panel lost focus
            // uses true; the flag is then reset, so later clicks use false again.
            if (_isLeaved && Equals(Hub.SelectedPosition.Value, item))
            {
                Hub.SelectedPosition.Set(item, true);
                _isLeaved = false;
            }
            else
            {
                Hub.SelectedPosition.Set(item, false);
            }
        }

        private void actAvgPriceFormat_Click(object sender, EventArgs e)
        {
            // The list is redrawn only when the selector reports a change.
            if (PriceFormatSelector.SelectCustomPriceFormat(Global.GlobalConfig.AvgCustomPriceFormat, ListView.SelectedObjects))
            {
                ListView.RefreshList();
            }
        }

        public override void HideInaccessible()
        {
            base.HideInaccessible();
            // Without futures entitlement Roll is hidden altogether; actionList_Update still
            // controls whether it is enabled.
            actRoll.Visible = AssetClassConditions.IsFuturesEntitled();
        }

        private static bool RollingEnabled(List<IPositionWrapper> positions)
        {
            // True when every position is a futures contract; an empty list also yields true, but
            // actRoll additionally requires actExit to be enabled, which needs at least one
            // position.
            return !positions.Exists(p => AssetClassConditions.GetAssetClass(p.Contract) != AssetClasses.Futures);
        }

        /// <summary>
        /// Runs on every action-list update and walks the whole list twice, once for the selected
        /// rows and once for all rows.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            var currentWrapper = ListView.SelectedObject;
            actAvgPriceFormat.Enabled = currentWrapper != null;
            if (Client.Connection.Aggregate.IsConnected)
            {
                var exitPositions = GetExitPositions(true);
                actExit.Enabled = exitPositions.Count > 0;
                actRoll.Enabled = actExit.Enabled && RollingEnabled(exitPositions);

                actExitAll.Enabled = GetExitPositions(false).Count > 0;
                // Limit exit needs exactly one selected, non-flat row, because it fills an order
                // ticket for SelectedObject.
                actExitLmt.Enabled = ListView.SelectedIndices.Count < 2 && currentWrapper != null && !APITools.IsFlat(currentWrapper);
            }
            else
            {
                // While disconnected, every action that sends or prepares exit orders is disabled.
                actRoll.Enabled = actExit.Enabled = actExitAll.Enabled = actExitLmt.Enabled = false;
            }

            actPosTask.Enabled = currentWrapper != null;
            actAddToQuotes.Enabled = Contract != null;
            // The &= combines with the current state, so these lines can only clear the flag,
            // never set it.
            symbolContext.actDOM.Enabled &= Contract != null;

            // Historical quotes are also withheld for option contracts.
            symbolContext.actHistQuotes.Enabled
                &= Contract != null && !Contract.BaseContract.ContractKind.IsOption();
        }

        private void actExitAll_Click(object sender, EventArgs e)
        {
            ExitPositions(true);
        }

        /// <summary>
        /// all=false limits the exit to the selected rows. Rows refused by CanExit are dropped, and
        /// the alert fires when at least one was dropped and the user has not turned it off.
        /// </summary>
        private void ExitPositions(bool all)
        {
            var exitPositions = GetExitPositions(!all);

            var exitPositionsFiltered = exitPositions.FindAll(pos => Hub.Orders.CanExit(pos));
            ExecuteExitStrategy(exitPositionsFiltered);
            if (_showAlert && exitPositionsFiltered.Count < exitPositions.Count)
            {
                MessageDialog.AlertModeless(FindForm(),
                    Resources.Localize("You have positions that require you to Exit manually them. Please use the standard order ticket to Exit them"),
                    () => { _showAlert = false; },
                    Resources.Localize("Do not show this again"));
            }
        }

        private void ExecuteExitStrategy(IEnumerable<IPositionWrapper> positions)
        {
            // A single confirmation covers the whole batch; declining exits nothing.
            if (!DOMPanel.ConfirmExitAtMktandCxl(FindForm(), true))
            {
                return;
            }

            foreach (var position in positions)
            {
                // A fresh strategy instance is created for each position and run with no extra
                // actions.
                var exitStrategy = new BRIRETO.Clients.WinForms.Classes.Strategy.Exit.BasicExitStrategyEx(true);
                exitStrategy.Execute(new Classes.Strategy.StrategyContext(), position, new StrategyAction[0]);
            }
        }

        public List<IPositionWrapper> GetRollPositions()
        {
            // Roll uses only the selected rows, after the same one-per-contract deduplication, and
            // keeps futures among them.
            return GetExitPositions(true).FindAll(pos => AssetClassConditions.GetAssetClass(pos) == BRIRETO.Clients.WinForms.Classes.AssetClasses.Futures);
        }

        private void actRoll_Click(object sender, EventArgs e)
        {
            Hub.Roll(GetRollPositions());
        }

        private void actPosTask_Click(object sender, EventArgs e)
        {
            // No null check here; the action is enabled only while SelectedObject is non-null.
            TaskManager.ShowManager(ListView.SelectedObject.Account.Account, ListView.SelectedObject.Contract, 1);
        }

        private void actExpandAll_Click(object sender, EventArgs e)
        {
            // CollapseOrExpandAll(false) expands, true collapses.
            ListView.CollapseOrExpandAll(false);
        }

        private void actCollapseAll_Click(object sender, EventArgs e)
        {
            ListView.CollapseOrExpandAll(true);
        }

        private void actExitLmt_Click(object sender, EventArgs e)
        {
            if (ListView.SelectedObject != null)
            {
                OrderTicket.OrderEntry.PopulateExitOrder(ListView.SelectedObject, true);
            }
        }

        void IDropDragDdeLinkView.Initialize(IDropDragDdeLinkSupport support)
        {
            // Each row's link key joins the account spec and the contract symbol with an
            // underscore, e.g. spec ACC1 and symbol ESZ give "ACC1_ESZ".
            support.Register(
                ListView,
                p => p.Account.Spec + "_" + p.Contract.Symbol,
                "acct",
                p => GetContracts(p),
                "Account",
                "Symbol");
        }

        /// <summary>
        /// An iterator that yields exactly one contract per row.
        /// </summary>
        private static IEnumerable<IContract> GetContracts(IPositionWrapper p)
        {
            yield return p.Contract;
        }

        private void actAddToQuotes_Click(object sender, EventArgs e)
        {
            if (Contract != null)
            {
                QuoteListPanels.AddQuote(null, Contract);
            }
        }

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns symbolContext and optionsPLActions, which were created with it, so
            // disposing it disposes them as well.
            if (disposing && (components != null))
            {
                components.Dispose();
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
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PositionsPanel));
            actGroup = new ActionGroup();
            actExit = new Action();
            actExitAll = new Action();
            actAvgPriceFormat = new Action();
            actRoll = new Action();
            actPosTask = new Action();
            actExpandAll = new Action();
            actCollapseAll = new Action();
            actExitLmt = new Action();
            actAddToQuotes = new Action();
            groupOperations = new ActionGroup();
            symbolContext = new SymbolContext(components);
            optionsPLActions = new OptionsPLActions(components);

            ((ISupportInitialize)(actionList)).BeginInit();
            SuspendLayout();
            // 
            // actionList
            // 
            actionList.ActionGroups.Add(actGroup);
            actionList.ActionGroups.Add(groupOperations);
            actionList.Update += actionList_Update;
            // 
            // actGroup
            // 
            actGroup.Actions.AddRange(new[] { actExit, actExitAll, actAvgPriceFormat, actRoll, actPosTask, actExpandAll, actCollapseAll, actExitLmt, actAddToQuotes });
            actGroup.Name = "actGroup";
            resources.ApplyResources(actGroup, "actGroup");
            // 
            // actExit
            // 
            actExit.Name = "actExit";
            actExit.Shortcut = System.Windows.Forms.Keys.F2;
            resources.ApplyResources(actExit, "actExit");
            actExit.Click += actExit_Click;
            // 
            // actExitAll
            // 
            actExitAll.Name = "actExitAll";
            resources.ApplyResources(actExitAll, "actExitAll");
            actExitAll.Click += actExitAll_Click;
            // 
            // actAvgPriceFormat
            // 
            actAvgPriceFormat.Name = "actAvgPriceFormat";
            resources.ApplyResources(actAvgPriceFormat, "actAvgPriceFormat");
            actAvgPriceFormat.Click += actAvgPriceFormat_Click;
            // 
            // actRoll
            // 
            actRoll.Name = "actRoll";
            resources.ApplyResources(actRoll, "actRoll");
            actRoll.Click += actRoll_Click;
            // 
            // actPosTask
            // 
            actPosTask.Name = "actPosTask";
            resources.ApplyResources(actPosTask, "actPosTask");
            actPosTask.Click += actPosTask_Click;
            // 
            // actExpandAll
            // 
            actExpandAll.IntroductionDate = new DateTime(2009, 9, 16, 12, 41, 49, 109);
            actExpandAll.Name = "actExpandAll";
            resources.ApplyResources(actExpandAll, "actExpandAll");
            actExpandAll.Click += actExpandAll_Click;
            // 
            // actCollapseAll
            // 
            actCollapseAll.IntroductionDate = new DateTime(2009, 9, 16, 12, 41, 49, 984);
            actCollapseAll.Name = "actCollapseAll";
            resources.ApplyResources(actCollapseAll, "actCollapseAll");
            actCollapseAll.Click += actCollapseAll_Click;
            // 
            // actExitLmt
            // 
            actExitLmt.IntroductionDate = new DateTime(2010, 4, 29, 20, 19, 1, 171);
            actExitLmt.Name = "actExitLmt";
            resources.ApplyResources(actExitLmt, "actExitLmt");
            actExitLmt.Click += actExitLmt_Click;
            // 
            // actAddToQuotes
            // 
            actAddToQuotes.IntroductionDate = new DateTime(2012, 5, 4, 10, 45, 3, 680);
            actAddToQuotes.Name = "actAddToQuotes";
            resources.ApplyResources(actAddToQuotes, "actAddToQuotes");
            actAddToQuotes.Click += actAddToQuotes_Click;
            // 
            // groupOperations
            // 
            groupOperations.Name = "groupOperations";
            resources.ApplyResources(groupOperations, "groupOperations");
            // 
            // PositionsPanel
            // 
            resources.ApplyResources(this, "$this");
            MinimumSize = new Size(150, 70);
            Name = "PositionsPanel";

            ((System.ComponentModel.ISupportInitialize)(actionList)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
