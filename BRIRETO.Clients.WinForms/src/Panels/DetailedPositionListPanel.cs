/*
 * Shows the positions loaded for Hub.Accounts.SelectedMultiAssetAob in a list and lets the user
 * exit them. While the panel is shown, it reloads the list whenever that value changes, and it
 * forwards its ExitPositions event to Hub.Orders.ExitPositions; OnHide removes both links. The
 * exit actions collect rows through GetExitPositions, which skips null rows and rows with zero net
 * volume, and raise ExitPositions with the result. One update handler sets the enabled state of
 * both exit actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Views.Positions;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels
{
    /// <summary>
    /// A positions listview panel.
    /// </summary>
    [BusinessPanel("Detailed Positions", MultipleMode = MultipleMode.Single,
        SuperCategory = "Positions")]
    public class DetailedPositionListPanel : QuickViewPanel<DetailedPositionListView>
    {
        private IContainer components;
        private ActionGroup groupDefault;
        private BRIRETO.WinForms.ActionList.Action actExit;
        private BRIRETO.WinForms.ActionList.Action actAvgPriceFormat;
        private BRIRETO.WinForms.ActionList.Action actExitAll;
        private OptionsPLActions optionsPLActions;

        private Classes.Hub Hub => Classes.Hub.Instance;

        /// <summary>
        /// Raised with the positions to close. OnShow subscribes Hub.Orders.ExitPositions, and the
        /// exit actions invoke it directly.
        /// </summary>
        public event ExitPositionsEvent ExitPositions;

        public DetailedPositionListPanel()
        {
            InitializeComponent();
            // This is added after InitializeComponent because optionsPLActions is created there.
            actionList.ActionGroups.Add(optionsPLActions.GroupCalculations);
        }

        protected override void OnShow()
        {
            base.OnShow();
            Hub.Accounts.SelectedMultiAssetAob.PropertyChanged += ListView.List.Load;
            ExitPositions += Hub.Orders.ExitPositions;

            // The subscription above covers later changes, so a value that is already set is
            // loaded here directly.
            if (Hub.Accounts.SelectedMultiAssetAob.Value != null)
            {
                ListView.List.Load(Hub.Accounts.SelectedMultiAssetAob.Value);
            }
        }
        protected override void OnHide()
        {
            if (ExitPositions != null)
            {
                ExitPositions -= Hub.Orders.ExitPositions;
            }
            Hub.Accounts.SelectedMultiAssetAob.PropertyChanged -= ListView.List.Load;
            base.OnHide();
        }

        /// <summary>
        /// Returns the rows whose position is non-null with a non-zero net volume. When
        /// onlySelected is true, the row's index must also be in SelectedIndices. i advances once
        /// per row before that check, so it follows list order: with rows 0 to 2 and only row 1
        /// selected, rows 0 and 2 are skipped.
        /// </summary>
        private List<IPositionWrapper> GetExitPositions(bool onlySelected)
        {
            var result = new List<IPositionWrapper>();
            var i = 0;
            foreach (var position in ListView.List)
            {
                if (onlySelected)
                {
                    if (ListView.SelectedIndices.IndexOf(i++) <= -1) continue;
                }
                if (position != null && position.Net.Volume != 0)
                {
                    result.Add(position);
                }
            }
            return result;
        }

        private void actExit_Click(object sender, EventArgs e)
        {
            ExitPositions(GetExitPositions(true));
        }

        /// <summary>
        /// This handler is wired to the Update event of both actExit and actExitAll, so it sets
        /// both. Exit-all also needs Hub.IsExitAllRestricted to return false for the accounts of
        /// the exitable rows.
        /// </summary>
        private void actExit_Update(object sender, EventArgs e)
        {
            actExit.Enabled = GetExitPositions(true).Count > 0;
            var allpositions = GetExitPositions(false);
            actExitAll.Enabled = allpositions.Count > 0 && !Hub.IsExitAllRestricted(GetAccounts(allpositions));
        }

        /// <summary>
        /// Null accounts are filtered out, so the result can be shorter than positions.
        /// </summary>
        private IEnumerable<IAccount> GetAccounts(IEnumerable<IPositionWrapper> positions)
        {
            return positions.Select(pos => pos.Account.Account).WhereNotNull();
        }

        private void actAvgPriceFormat_Click(object sender, EventArgs e)
        {
            var positions = ListView.SelectedObjects;
            // The list is refreshed only when the selector returns true.
            if (PriceFormatSelector.SelectCustomPriceFormat(
                Global.GlobalConfig.AvgCustomPriceFormat, positions)) {
                ListView.RefreshList();
            }
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            actAvgPriceFormat.Enabled = ListView.SelectedObject != null;
        }

        private void actExitAll_Click(object sender, EventArgs e)
        {
            ExitPositions(GetExitPositions(false));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(DetailedPositionListPanel));
            groupDefault = new ActionGroup();
            actExit = new BRIRETO.WinForms.ActionList.Action();
            actAvgPriceFormat = new BRIRETO.WinForms.ActionList.Action();
            actExitAll = new BRIRETO.WinForms.ActionList.Action();
            optionsPLActions = new OptionsPLActions(components);
            ((ISupportInitialize)actionList).BeginInit();
            SuspendLayout();
            // 
            // actionList
            // 
            actionList.ActionGroups.Add(groupDefault);
            actionList.Update += actionList_Update;
            // 
            // groupDefault
            // 
            groupDefault.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] { actExit, actAvgPriceFormat, actExitAll });
            groupDefault.Name = "groupDefault";
            resources.ApplyResources(groupDefault, "groupDefault");
            // 
            // actExit
            // 
            actExit.Name = "actExit";
            actExit.Shortcut = Keys.F2;
            resources.ApplyResources(actExit, "actExit");
            actExit.Click += actExit_Click;
            actExit.Update += actExit_Update;
            // 
            // actAvgPriceFormat
            // 
            actAvgPriceFormat.Name = "actAvgPriceFormat";
            resources.ApplyResources(actAvgPriceFormat, "actAvgPriceFormat");
            actAvgPriceFormat.Click += actAvgPriceFormat_Click;
            // 
            // actExitAll
            // 
            actExitAll.Name = "actExitAll";
            resources.ApplyResources(actExitAll, "actExitAll");
            actExitAll.Click += actExitAll_Click;
            actExitAll.Update += actExit_Update;
            // 
            // DetailedPositionListPanel
            // 
            resources.ApplyResources(this, "$this");
            Name = "DetailedPositionListPanel";
            ((ISupportInitialize)actionList).EndInit();
            ResumeLayout(false);
        }
    }
}
