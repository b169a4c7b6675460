/*
 * Shows the balances of the hub's selected multi-asset account-or-block in a list and reloads them
 * while the panel is visible. OnShow calls Subscribe to attach the list's Load to the selection's
 * change event, and OnHide calls Unsubscribe to detach it. The actAllCurrencies action flips
 * ForceAllCurrencies on the list. The action list's Update handler copies that flag into the
 * action's checked state. For drag, drop and DDE links, each balance row gets a key built from the
 * account-or-block that owns it.
 */
using System.Linq;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Docking;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Panels
{
	[BusinessPanel("Account Summary", MultipleMode = MultipleMode.Single)]
	public partial class AccountSummaryListPanel : QuickViewPanel<BalanceListView>, IDropDragDdeLinkView
	{
		public AccountSummaryListPanel()
		{
			this.InitializeComponent();
			this.actColumnSetup.Text = "Row setup...";
			this.actionList.ActionGroups.Add(this.optionsPLActions.GroupCalculations);
			// The same strip is returned by the ContextMenu override, so the panel and its list
			// share one menu.
			this.ListView.ContextMenuStrip = contextMenuStrip;
		}

		[XmlSerializable] 
		public bool ForceAllCurrencies
		{
			get { return this.ListView.List.ForceAllCurrencies; }
			set { this.ListView.List.ForceAllCurrencies = value; }
		}

		public override ContextMenuStrip ContextMenu
		{
			get { return contextMenuStrip; }
		}

		private Hub Hub {
			get { return Hub.Instance; }
		}
		
		protected override void OnShow()
		{
			base.OnShow();
			this.Subscribe();
		}

		protected override void OnHide()
		{
			Unsubscribe();
			base.OnHide();
		}

		protected virtual void Subscribe()
		{
			Hub.Accounts.SelectedMultiAssetAob.PropertyChanged += this.ListView.List.Load;
			// Attaching the handler only catches later changes, so a selection made before the
			// panel was shown is loaded here once.
			if (Hub.Accounts.SelectedMultiAssetAob.Value != null) {
				this.ListView.List.Load(Hub.Accounts.SelectedMultiAssetAob.Value);
			}
		}

		protected virtual void Unsubscribe()
		{
			Hub.Accounts.SelectedMultiAssetAob.PropertyChanged -= this.ListView.List.Load;
		}

		private void actAllCurrencies_Click(object sender, System.EventArgs e)
		{
			ForceAllCurrencies = !ForceAllCurrencies;
		}

		private void actionList_Update(object sender, System.EventArgs e)
		{
			this.actAllCurrencies.Checked = ForceAllCurrencies;
		}

		void IDropDragDdeLinkView.Initialize(IDropDragDdeLinkSupport support)
		{
			// The key is the spec of the first account-or-block whose total balance is this
			// balance or whose balances contain it, followed by the currency name. A null currency
			// adds nothing, and no match gives an empty key.
			support.RegisterInverse(this.ListView,
				(bal) => Hub.Accounts.SelectedMultiAssetAob.Value.AccountOrBlocks.Find(aob => aob.TotalBalance == bal || aob.GetBalances().Contains(bal)).Map(aob => aob.Spec + bal.Currency?.Name).IfNone(string.Empty),
				"bal"
				);
		}
	}
}
