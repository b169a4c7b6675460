/*
 * Lists average positions for the hub's selected multi-asset account-or-block and offers exit,
 * exit all, roll, average price format and task actions. OnShow attaches the list reload to the
 * selection and routes this panel's ExitPositions event to the hub's order handling, and OnHide
 * removes both. GetExitPositions is the shared filter behind the exit, exit all and roll clicks
 * and behind the enabled states set in actionList_Update. Selecting a row publishes its contract
 * as the hub's selected contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.TaskManager;
using BRIRETO.Clients.WinForms.Views.Positions;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Panels
{
	[BusinessPanel("Average Positions", MultipleMode = MultipleMode.Single, SuperCategory = "Positions")]
	public partial class AvgPositionListPanel : BRIRETO.WinForms.Docking.QuickViewPanel<AvgPositionListView>, IDropDragDdeLinkView
	{

		private Hub Hub {
			get { return Hub.Instance; }
		}

		public AvgPositionListPanel()
		{
			this.InitializeComponent();
			this.actionList.ActionGroups.Add(this.optionsPLActions.GroupCalculations);
			UpdateFilter();
			this.ListView.SelectedIndexChanged += this.ListView_SelectedIndexChanged;
		}

		protected override void OnShow()
		{
			base.OnShow();

			Hub.Accounts.SelectedMultiAssetAob.PropertyChanged += this.ListView.List.Load;
			this.ExitPositions += Hub.Orders.ExitPositions;
			// The change event only covers later selections, so the current one is loaded once on
			// show.
			if (Hub.Accounts.SelectedMultiAssetAob.Value != null) {
				this.ListView.List.Load(Hub.Accounts.SelectedMultiAssetAob.Value);
			}
		}

		protected override void OnHide()
		{
			Hub.Accounts.SelectedMultiAssetAob.PropertyChanged -= this.ListView.List.Load;
			ExitPositions -= Hub.Orders.ExitPositions;
			base.OnHide();
		}

		public event ExitPositionsEvent ExitPositions;

		public void FocusToPosition(IPositionWrapper Position)
		{
			this.ListView.SelectedObject = Position;
		}

		private void UpdateFilter()
		{
		}

		/// <summary>
		/// Collects positions with a nonzero net volume, optionally only selected rows. It then
		/// drops positions in accounts without an allocation block whose contract is also held
		/// through an allocation block. Example: A in a block account on contract X, B in a plain
		/// account on X, and C in a plain account on Y give A and C.
		/// </summary>
		private List<IPositionWrapper> GetExitPositions(bool OnlySelected)
		{
			List<IPositionWrapper> res = new List<IPositionWrapper>();
			SortedList<IContract, int> allocBlockContracts = new SortedList<IContract, int>();
			int i = 0;
			foreach (var pos in this.ListView.List) {

				if (OnlySelected) {
					// The counter follows the list's enumeration order and is compared with the
					// selected row indices, so it advances only in selected mode.
					if (this.ListView.SelectedIndices.IndexOf(i++) <= -1)
						continue;
				}

				if (pos != null && pos.Net.Volume != 0) {
					res.Add(pos);
					if (!allocBlockContracts.ContainsKey(pos.Contract) && pos.Account.AllocationBlock != null) {
						allocBlockContracts.Add(pos.Contract, 0);
					}
				}
			}
			// The loop walks backwards so RemoveAt does not shift entries that are still to be
			// checked.
			for (int index = res.Count - 1; index >= 0; index--) {
				if (res[index].Account.AllocationBlock == null && allocBlockContracts.ContainsKey(res[index].Contract)) {
					res.RemoveAt(index);
				}
			}
			return res;
		}

		private void actExit_Click(object sender, EventArgs e)
		{
			this.ExitPositions(GetExitPositions(true));
		}

		private void ListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.ListView.SelectedObject != null) {
				this.Hub.SelectedContract.Value = this.ListView.SelectedObject.Contract;
			}
		}

		private void actAvgPriceFormat_Click(object sender, EventArgs e)
		{
			if (PriceFormatSelector.SelectCustomPriceFormat(Global.GlobalConfig.AvgCustomPriceFormat, this.ListView.SelectedObjects))
				this.ListView.RefreshList();
		}

		public override void HideInaccessible()
		{
			base.HideInaccessible();
			// Roll is shown only to users entitled to futures.
			actRoll.Visible = AssetClassConditions.IsFuturesEntitled();
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			this.actAvgPriceFormat.Enabled = this.ListView.SelectedObject != null;

			if (Global.Client.Connection.Aggregate.IsConnected) {

				var posList = GetExitPositions(true);
				this.actExit.Enabled = posList.Count > 0;
				// Roll needs an exit-able selection in which every position's contract is classed
				// as futures.
				this.actRoll.Enabled = this.actExit.Enabled && posList.All(p => AssetClassConditions.GetAssetClass(p.Contract) == AssetClasses.Futures);

				var posListAll = GetExitPositions(false);
				// Exit all needs at least one exit-able position, and the hub must not restrict
				// exit all for the accounts involved.
				this.actExitAll.Enabled = posListAll.Count > 0 && !Hub.IsExitAllRestricted(GetAccounts(posListAll));
            } else {
				actRoll.Enabled = this.actExitAll.Enabled = this.actExit.Enabled = false;
            }
			this.actPosTask.Enabled = this.ListView.SelectedObject != null;
		}

		private IEnumerable<IAccount> GetAccounts(IEnumerable<IPositionWrapper> positions)
		{
			// Null accounts are dropped. Accounts repeat once per position because no distinct
			// step is applied.
			return positions.Select(pos => pos.Account.Account).WhereNotNull();
		}

		private void actExitAll_Click(object sender, EventArgs e)
		{
			this.ExitPositions(GetExitPositions(false));
		}

		void IDropDragDdeLinkView.Initialize(IDropDragDdeLinkSupport support)
		{
			// Rows are linked by account spec and symbol joined with an underscore, so spec ACC1
			// and symbol XYZ give ACC1_XYZ.
			support.Register(this.ListView,
				(pos) => pos.Account.Spec + "_" + pos.Contract.Symbol,
				"acct",
				ConvertUniqueInstrument,
				new[] { "Account", "Symbol" });
		}

		private IEnumerable<IContract> ConvertUniqueInstrument(IPositionWrapper from)
		{
			return new[] { from.Contract };
		}

		private void actRoll_Click(object sender, EventArgs e)
		{
			Hub.Instance.Roll(GetExitPositions(true));
		}

		private void actPosTask_Click(object sender, EventArgs e)
		{
			TaskManager.ShowManager(ListView.SelectedObject.Account.Account, ListView.SelectedObject.Contract, 1);
		}
	}
}
