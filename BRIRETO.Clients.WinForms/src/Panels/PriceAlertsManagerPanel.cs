/*
 * Shows the alerts held in the global config's price alert list and keeps the view current by
 * listening to that list's add, remove and clear events, but only while the panel is shown. The
 * add, edit, remove and remove-all actions change the global list and then rebuild the view,
 * either directly or through those events. The action list's Update handler recomputes which
 * actions are enabled.
 */
using System.Windows.Forms;

using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels {
	[BusinessPanel("Price Alerts", MultipleMode = MultipleMode.Single, DefaultShowTools = true, ActivateInForm = true)]
	public partial class PriceAlertsManagerPanel : BasePanel {
		public static void ShowAlerts() => ViewManager.Manager.Activate<PriceAlertsManagerPanel>();

		public PriceAlertsManagerPanel() => InitializeComponent();

		public override ContextMenuStrip ContextMenu => lvAlerts.ContextMenuStrip;

		/// <summary>
		/// Subscribes before the first refresh so no change is missed; OnHide drops the handlers so
		/// a hidden panel stops rebuilding.
		/// </summary>
		protected override void OnShow() {
			base.OnShow();
			GlobalPriceAlerts.AlertAdded += GlobalList_AlertsChanged;
			GlobalPriceAlerts.AlertRemoved += GlobalList_AlertsChanged;
			GlobalPriceAlerts.AlertsCleared += GlobalList_AlertsChanged;
			RefreshAlerts();
		}

		protected override void OnHide() {
			base.OnHide();
			GlobalPriceAlerts.AlertAdded -= GlobalList_AlertsChanged;
			GlobalPriceAlerts.AlertRemoved -= GlobalList_AlertsChanged;
			GlobalPriceAlerts.AlertsCleared -= GlobalList_AlertsChanged;
		}

		private void GlobalList_AlertsChanged(object sender, System.EventArgs e) => RefreshAlerts();

		/// <summary>
		/// Keeps the selected alert across the rebuild by saving it before the list is cleared and
		/// assigning it back afterwards.
		/// </summary>
		private void RefreshAlerts() {
			var priceAlert = lvAlerts.SelectedObject;

			lvAlerts.List.Clear();
			lvAlerts.List.AddRange(GlobalPriceAlerts);

			lvAlerts.SelectedObject = priceAlert;
		}

		private PriceAlertList GlobalPriceAlerts => Global.GlobalConfig.PriceAlerts;

		private bool CanRemove => lvAlerts.SelectedObject != null;
		private bool CanEdit => CanRemove;

		private void lvAlerts_DoubleClick(object sender, System.EventArgs e) {
			if (lvAlerts.SelectedObject != null) {
				actEdit.Execute();
			}
		}

		private void actAdd_Click(object sender, System.EventArgs e) {
			var contract = MarketSelectionDialog.SelectContract();
			if (contract == null) {
				return;
			}
			// The new alert starts at a price of 0.0; a null result means the dialog produced no
			// alert, so nothing is added.
			var alert = PriceAlertEdit.CreateAlert(contract, 0.0);
			if (alert != null) {
				GlobalPriceAlerts.Add(alert);
				RefreshAlerts();
			}
		}

		private void actEdit_Click(object sender, System.EventArgs e) {
			if (CanEdit) {
				PriceAlertEdit.EditAlert(lvAlerts.SelectedObject);
				RefreshAlerts();
			}
		}

		private void actRemove_Click(object sender, System.EventArgs e) {
			if (CanRemove) {
				// Copies the selection first, because each Remove raises AlertRemoved, which
				// rebuilds the view while the loop is still running.
				foreach (var alert in new System.Collections.Generic.List<PriceAlert>(lvAlerts.SelectedObjects)) {
					GlobalPriceAlerts.Remove(alert);
				}
			}

		}

		private void actRemoveAll_Click(object sender, System.EventArgs e) {
			GlobalPriceAlerts.Clear();
			RefreshAlerts();
		}

		private void actionList_Update(object sender, System.EventArgs e) {
			// Remove-all needs at least one alert; edit and remove need a selected alert.
			actRemoveAll.Enabled = lvAlerts.List.Count > 0;
			actRemove.Enabled = CanRemove;
			actEdit.Enabled = CanEdit;
		}
	}
}
