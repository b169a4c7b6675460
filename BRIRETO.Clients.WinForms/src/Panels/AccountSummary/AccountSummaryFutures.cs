/*
 * Shows a futures balance summary as a header view plus a virtual list control placed inside the
 * inherited back panel. The constructor first builds the controls, then gives the header and the
 * list their column states and default visible columns, and only then resets the list and updates
 * the height. A refresh resets the list before the base refresh runs. A mouse-down on the list
 * records it as the last clicked control and raises the panel's own event. The panel and the list
 * share one context menu.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Balances;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Panels.AccountSummary.ListView;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.SimpleInjector;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Panels.AccountSummary
{
	public class AccountSummaryFutures : AccountSummaryOf<IBalance, AccountSummaryFuturesView>
	{
		private AccountSummaryFuturesListView lvTotalBalance;
		protected readonly AccountSummaryBaseView _headerView = new AccountSummaryView();
		protected override ExtView<IBalance> HeaderView { get { return _headerView; } }
		public override AccountSummaryListView<IBalance, BaseExtList<IBalance>, AccountSummaryFuturesView> SummaryListView { get { return lvTotalBalance; } }

		public AccountSummaryFutures()
		{
			// Must run first, because lvTotalBalance is null until this call creates it and the
			// next lines use its ColumnStates.
			InitializeComponent();
			TColumnStates<IBalance, ColumnState> headerColStates = new TColumnStates<IBalance, ColumnState>(_headerView);
			HeaderColumnStates = headerColStates;
			SetDefaultColumnStates(headerColStates, new Set<string>(new[] { "Open P/L", "Net Liq" }));
			SetDefaultColumnStates(lvTotalBalance.ColumnStates,
				new Set<string>(new[] { "Profit/Loss", "Open P/L", "Realized P/L", "Total P/L", "Balance", "Cash", "Net Liq", "Percentage",
					"Options Values", "Net Options Value", "Long Options Value", "Short Options Value", "Portfolio Margining",
					"Initial Risk", "Maintenance Risk", "Risk Value" }));
			// Runs after both default column sets are applied so the list starts with them, and
			// before UpdateHeight.
			lvTotalBalance.ResetView();
			UpdateHeight();
		}

		public override void RefreshListView()
		{
			lvTotalBalance.ResetView();
			base.RefreshListView();
		}

		#region UI Event Handlers
		private void lvTotalBalance_MouseDown(object sender, MouseEventArgs e)
		{
			// Set before OnMouseDown so the value is already in place when the panel's MouseDown
			// handlers run.
			LastClickedControl = lvTotalBalance;
			OnMouseDown(e);
		}
		#endregion
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return base.ContextMenuStrip;
			}
			set
			{
				// The chained assignment gives the panel and its list the same menu, including
				// when the value is null.
				base.ContextMenuStrip = SummaryListView.ContextMenuStrip = value;
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AccountSummaryFutures));
			lvTotalBalance = new AccountSummaryFuturesListView();
			pnBack.SuspendLayout();
			SuspendLayout();
			// 
			// pnBack
			// 
			pnBack.Controls.Add(lvTotalBalance);
			resources.ApplyResources(pnBack, "pnBack");
			pnBack.Controls.SetChildIndex(pnHeader, 0);
			pnBack.Controls.SetChildIndex(lvTotalBalance, 0);
			// 
			// lvTotalBalance
			// 
			resources.ApplyResources(lvTotalBalance, "lvTotalBalance");
			lvTotalBalance.AutoColumnWidth = false;
			lvTotalBalance.BackColor = SystemColors.Window;
			lvTotalBalance.BorderStyle = BorderStyle.None;
			lvTotalBalance.CustomColor = CustomColor.Fore;
			lvTotalBalance.FullRowSelect = true;
			lvTotalBalance.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			lvTotalBalance.Name = "lvTotalBalance";
			lvTotalBalance.Scrollable = false;
			lvTotalBalance.SortReverse = false;
			lvTotalBalance.UseCompatibleStateImageBehavior = false;
			lvTotalBalance.View = View.Details;
			lvTotalBalance.VirtualListSize = 9;
			lvTotalBalance.VirtualMode = true;
			lvTotalBalance.MouseDown += new MouseEventHandler(lvTotalBalance_MouseDown);
			// 
			// AccountSummaryFutures
			// 
			resources.ApplyResources(this, "$this");
			Name = "AccountSummaryFutures";
			pnBack.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion
	}
}
