/*
 * Edits one ExtendedMapLine in a modal dialog: the constructor copies the line's filters, account,
 * symbol, multipliers, duplicate-check settings and signal-to-order-type map into the controls,
 * and Save copies them back when OK is clicked. Each filter is a radio pair, and its "any" choice
 * is stored as an empty string. The contract symbol is resolved through Hub.Lookup with a
 * callback, and typing a TS symbol pre-fills the contracts and price multiplier from the default
 * symbol mappings. The order-type mapping combos are rebuilt from _config.OrderMap, and their
 * "New..." entry creates a mapping on the spot. When validation fails, DialogResult is set to None
 * so the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using BRIRETO.Api;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Clients.AutoX.TS;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.Clients.WinForms;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.AutoX.Maps.Symbol;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.AutoX.Maps.Order;

namespace BRIRETO.Clients.AutoX.Maps.Extended {
	public partial class ExtendedMappingForm : DialogBase {
		private readonly TSConfig _config;
		/// <summary>
		/// The line being edited. Save and cmbDefaultOrderTypeMapping_SelectedIndexChanged write
		/// into it directly, and the constructor normalises its multipliers in place.
		/// </summary>
		private readonly ExtendedMapLine _extendedMapLine;
		/// <summary>
		/// Searched by exact TS symbol whenever the symbol text changes. It may be null, and then
		/// no default is ever found.
		/// </summary>
		private readonly List<SymbolMapping> _defaultMapping;

		public ExtendedMappingForm(ExtendedMapLine line, List<SymbolMapping> defaultMapping, TSConfig config) {
			InitializeComponent();

			_config = config;
			_extendedMapLine = line;
			_defaultMapping = defaultMapping;

			tbWorkspace.Text = line.Workspace;
			// A null or empty stored value means "any", so the specific radio is checked only when
			// there is text. The symbol and interval pairs below follow the same pattern.
			rbWorkspace.Checked = !string.IsNullOrEmpty(line.Workspace);
			rbWorkspaceAny.Checked = !rbWorkspace.Checked;

			tbTSSymbol.Text = line.TSSymbol;
			rbTSSymbol.Checked = !string.IsNullOrEmpty(line.TSSymbol);
			rbTSSymbolAny.Checked = !rbTSSymbol.Checked;

			tbInterval.Text = line.Interval;
			rbInterval.Checked = !string.IsNullOrEmpty(line.Interval);
			rbIntervalAny.Checked = !rbInterval.Checked;

			chkDuplicates.Checked = line.CheckDuplicateSignals;
			rbSessionHours.Checked = line.DuplicatesBySessionHours;
			rbNaturalHours.Checked = !line.DuplicatesBySessionHours;
			// Called by hand because setting Checked to the value it already holds raises no
			// CheckedChanged. Without this call the session and natural hours radios would not
			// match the check box.
			chkDuplicates_CheckedChanged(chkDuplicates, null);

			if (!string.IsNullOrEmpty(line.Account)) {
				IAccountOrBlock at = Hub.Accounts.FindAccount(line.Account);
				if (at != null) {
					// The account is selected only when the found entry's Spec equals the stored
					// text exactly. Otherwise the combo stays empty, and Save will ask for an
					// account.
					if (at.Spec == line.Account) {
						cmbAccount.SelectedValue = at;
					}
				}
			}

			if (!string.IsNullOrEmpty(line.TORLAFENSymbol)) {
				// The choice between contract and base contract is made in the lookup callback,
				// not here.
				ResolveSymbol(line.TORLAFENSymbol);
			}

			// Non-positive multipliers are replaced by 1 in the line itself before the dialog
			// shows, so zero never reaches the spinners or the Log10 below.
			if (line.PriceMultiplier <= 0.0) {
				line.PriceMultiplier = 1.0;
			}
			nudPriceMultiplier.Value = (decimal)line.PriceMultiplier;
			if (line.QtyMultiplier <= 0) {
				line.QtyMultiplier = 1.0;
			}
			nudQtyMultiplier.Value = (decimal)line.QtyMultiplier;
			nudQtyMultiplier.Maximum = (decimal)Hub.Instance.MaxOrderQty;
			// Shows as many decimals as the multiplier's leading fractional zeros need. For
			// example, 0.01 gives Log10 of -2, floored to -2 and negated to 2 places, while 10
			// gives -1, which is clamped to 0 places.
			nudPriceMultiplier.DecimalPlaces = (int)Math.Max(0, -Math.Floor(Math.Log10(line.PriceMultiplier)));

			lvOrderTypeMapping.List.Load(line.SignalOrderMap);

			// Column 0 is edited with the signal combo and column 1 with the mapping combo.
			// lvOrderTypeMapping_OnShowEditor fills them and lvOrderTypeMapping_OnHideEditor reads
			// them back.
			lvOrderTypeMapping.AssignEditor(0, cmbOTMSignal);
			lvOrderTypeMapping.AssignEditor(1, cmbOTMMapping);

			FillOrderTypeMappings(cmbDefaultOrderTypeMapping);
			// When the name is in the list, this selection raises
			// cmbDefaultOrderTypeMapping_SelectedIndexChanged, which stores the name back into the
			// line.
			cmbDefaultOrderTypeMapping.SelectedItem = line.DefaultSignalOrderMap;
		}

		private ITalriTia Client {
			get { return Global.Client; }
		}

		private void ResolveSymbol(string symbol) {
			// The callback checks IsDisposed first so it never touches the controls of a disposed
			// dialog. A match on the full symbol selects the contract, and a match on its base
			// contract's symbol selects the base contract instead. In either case the contract
			// radio ends up checked only if cmbContract holds a value.
			Hub.Lookup.ResolveContract(symbol, symbol, delegate (IContract contract) {
				if(IsDisposed) {
					return;
				}
				if(contract != null) {
					if(contract.Symbol == symbol) {
						cmbContract.SelectedValue = contract;
					} else if(contract.BaseContract.Symbol == symbol) {
						cmbBaseContract.SelectedObject = contract.BaseContract;
					}
				}
				rbContract.Checked = (cmbContract.SelectedValue != null);
				rbBaseContract.Checked = !rbContract.Checked;
			});
		}

		private SymbolMapping FindDefaultSymbolMapping(string TS) {
			// Returns the first mapping whose TS equals the text exactly, or null when none
			// matches or the list itself is null.
			return this._defaultMapping?.Find(sm => sm.TS == TS);
		}

		/// <summary>
		/// Returns true only for OK, and by then Save has already written the edits into line
		/// during the OK click. Cancel skips Save, but the constructor's multiplier defaults and
		/// the default order-map choice have still been written into line.
		/// </summary>
		public static bool Execute(ExtendedMapLine line, List<SymbolMapping> list, TSConfig Config) {
			using (ExtendedMappingForm frm = new ExtendedMappingForm(line, list, Config)) {
				return frm.ShowDialog() == DialogResult.OK;
			}
		}

		private void Save() {
			if(cmbAccount.SelectedValue == null) {
				cmbAccount.Select();
				MessageDialog.AlertLocalized(this.FindForm(), "Please select Account");
				// Setting None stops the OK button from closing the dialog, so it stays open with
				// focus on the missing field. The contract checks below work the same way.
				DialogResult = DialogResult.None;
				return;
			}

			// A contract is required only when the TS symbol filter is specific. With "any", both
			// symbol fields are cleared.
			if(rbTSSymbol.Checked) {
				if(rbBaseContract.Checked) {
					if(cmbBaseContract.SelectedObject != null) {
						_extendedMapLine.TORLAFENSymbol = cmbBaseContract.SelectedObject.Symbol;
					} else {
						cmbBaseContract.Select();
						MessageDialog.AlertLocalized(this.FindForm(), "Please select base contract");
						DialogResult = DialogResult.None;
						return;
					}
				} else {
					if(cmbContract.SelectedValue != null) {
						_extendedMapLine.TORLAFENSymbol = cmbContract.SelectedValue.Symbol;
					} else {
						cmbContract.Select();
						MessageDialog.AlertLocalized(this.FindForm(), "Please select contract");
						DialogResult = DialogResult.None;
						return;
					}
				}
			} else {
				_extendedMapLine.TSSymbol = _extendedMapLine.TORLAFENSymbol = string.Empty;
			}

			_extendedMapLine.Account = cmbAccount.SelectedValue.Spec;
			_extendedMapLine.DisplayAccount = cmbAccount.SelectedValue.DisplayName;

			// A filter whose "any" radio is chosen is saved as an empty string, which matches how
			// the constructor reads it.
			_extendedMapLine.Workspace = rbWorkspace.Checked ? tbWorkspace.Text.Trim() : string.Empty;

			_extendedMapLine.TSSymbol = rbTSSymbol.Checked ? tbTSSymbol.Text.Trim() : string.Empty;

			_extendedMapLine.Interval = rbInterval.Checked ? tbInterval.Text.Trim() : string.Empty;

			_extendedMapLine.PriceMultiplier = (double)nudPriceMultiplier.Value;
			_extendedMapLine.QtyMultiplier = (double)nudQtyMultiplier.Value;

			_extendedMapLine.CheckDuplicateSignals = chkDuplicates.Checked;
			_extendedMapLine.DuplicatesBySessionHours = rbSessionHours.Checked;

			// The list view's rows replace the line's signal map as a whole, so removed rows
			// disappear and the saved order follows the list.
			_extendedMapLine.DefaultSignalOrderMap = cmbDefaultOrderTypeMapping.SelectedItem?.ToString() ?? _extendedMapLine.DefaultSignalOrderMap;
			_extendedMapLine.SignalOrderMap.Clear();
			_extendedMapLine.SignalOrderMap.AddRange(lvOrderTypeMapping.List);
		}

		private void btnOK_Click(object sender, EventArgs e) {
			Save();
		}

		private void rbWorkspace_CheckedChanged(object sender, EventArgs e) {
			tbWorkspace.Enabled = btnBrowse.Enabled = rbWorkspace.Checked;
		}

		private void rbTSSymbol_CheckedChanged(object sender, EventArgs e) {
			pnlTORLAFENSymbol.Enabled = tbTSSymbol.Enabled = rbTSSymbol.Checked;
			if(tbTSSymbol.Enabled) {
				// Symbols starting with "@" can map only to a specific contract, so the base
				// contract choice is forced off and disabled.
				if(tbTSSymbol.Text.StartsWith("@")) {
					rbContract.Checked = true;
					rbBaseContract.Enabled = false;
				} else {
					rbBaseContract.Enabled = true;
				}
			}
		}

		private void rbInterval_CheckedChanged(object sender, EventArgs e) {
			tbInterval.Enabled = rbInterval.Checked;
		}

		private void rbBaseContract_CheckedChanged(object sender, EventArgs e) {
			cmbBaseContract.Enabled = rbBaseContract.Checked;
			cmbContract.Enabled = rbContract.Checked;
		}

		private void btnBrowse_Click(object sender, EventArgs e) {
			if(ofdWorkspace.ShowDialog() == DialogResult.OK) {
				tbWorkspace.Text = ofdWorkspace.FileName;
			}
		}

		/// <summary>
		/// A matching default mapping fills the base contract, contract and price multiplier at
		/// once. Otherwise, the base contract is looked up from the raw text if none is chosen yet.
		/// An already chosen contract is looked up again with the third-from-last character
		/// dropped, so "ABCDE" becomes "ABDE".
		/// </summary>
		private void tbTSSymbol_TextChanged(object sender, EventArgs e) {
			string TS = tbTSSymbol.Text;
			if(!string.IsNullOrEmpty(TS)) {
				var sm = FindDefaultSymbolMapping(TS);
				if(sm != null) {
					cmbBaseContract.SelectedObject = Client.Contracts.Base.Get(sm.TORLAFEN);
					cmbContract.SelectedValue = Client.Contracts.Get(sm.Continuous);
					nudPriceMultiplier.Value = (decimal)sm.Multiplier;
				} else {
					if(cmbBaseContract.SelectedObject == null) {
						cmbBaseContract.SelectedObject = Client.Contracts.Base.Get(TS);
					}
					if(TS.Length > 4) {
						if(cmbContract.SelectedValue != null) {
							TS = TS.Substring(0, TS.Length - 3) + TS.Substring(TS.Length - 2, 2);
							cmbContract.SelectedValue = Client.Contracts.Get(TS);
						}
					}
				}
			}
			// Re-applies the "@" rule each time the text changes.
			this.rbTSSymbol_CheckedChanged(null, null);
		}

		private void actionList_Update(object sender, EventArgs e) {
			actClear.Enabled = (this.lvOrderTypeMapping.List.Count > 0);
			actRemove.Enabled = (this.lvOrderTypeMapping.SelectedObject != null);
			string selectedMapping = cmbDefaultOrderTypeMapping.SelectedItem?.ToString();
			// Edit is offered only for named mappings, because Standard and Ignore are added to
			// the combo separately from _config.OrderMap's list.
			actEditDefaultOTM.Enabled = (selectedMapping != null) && (selectedMapping != "Standard") && (selectedMapping != "Ignore");
		}

		private void actAdd_Click(object sender, EventArgs e) {
			lvOrderTypeMapping.SelectedIndices.Clear();
			var map = new ExtendedMapLine.SignalOrderMapping();

			map.Signal = "<Signal>";
			map.NamedMapping = "Standard";
			// Takes the first history signal that is not already in the list. For example, with
			// history A, B and A already listed, the new row gets B. If every signal is taken or
			// the history is empty, the placeholder stays.
			foreach(string TS in _config.SignalHistory) {
				map.Signal = TS;
				foreach(var selected in lvOrderTypeMapping.List) {
					if(selected.Signal == TS) {
						map.Signal = "<Signal>";
						break;
					}
				}
				if(map.Signal == TS) {
					break;
				}
			}
			lvOrderTypeMapping.List.Add(map);
			lvOrderTypeMapping.Focus();
			// The new row is selected so it can be edited at once.
			lvOrderTypeMapping.SelectedObject = map;
		}

		private void actRemove_Click(object sender, EventArgs e) {
			lvOrderTypeMapping.List.Remove(lvOrderTypeMapping.SelectedObject);
		}

		private void actClear_Click(object sender, EventArgs e) {
			lvOrderTypeMapping.List.Clear();
		}

		private void lvOrderTypeMapping_OnShowEditor(ListViewItem listItem, int subItemIndex, Control editor, ref bool showEditor, ref bool useTextFromSubItem) {
			switch(subItemIndex) {
				case 0: //Signal
					// The combo is refilled from the history every time. A signal that is not in
					// the history is shown as typed text instead of as a selection.
					cmbOTMSignal.Items.Clear();
					foreach(string TS in this._config.SignalHistory) {
						cmbOTMSignal.Items.Add(TS);
					}
					ExtendedMapLine.SignalOrderMapping map = lvOrderTypeMapping.List[listItem.Index];
					if(this._config.SignalHistory.Contains(map.Signal)) {
						cmbOTMSignal.SelectedItem = map.Signal;
					} else {
						cmbOTMSignal.Text = map.Signal;
					}
					break;
				case 1: //Mapping
					FillOrderTypeMappings(cmbOTMMapping);
					cmbOTMMapping.SelectedItem = lvOrderTypeMapping.List[listItem.Index].NamedMapping;
					break;
			}
		}

		private void FillOrderTypeMappings(ComboBox cmbOTMMapping) {
			FillOrderTypeMappings(this._config.OrderMap.List, cmbOTMMapping);
		}

		/// <summary>
		/// The items are always Standard, Ignore, the named mappings in list order, and then
		/// New.... The earlier choice is restored unless it was New.... If that name has
		/// disappeared, the combo falls back to Standard, and with no earlier choice nothing is
		/// selected.
		/// </summary>
		internal static void FillOrderTypeMappings(IEnumerable<NamedOrderMapping> list, ComboBox cmbOTMMapping) {
			object Selected = cmbOTMMapping.SelectedItem;
			cmbOTMMapping.Items.Clear();
			cmbOTMMapping.Items.Add("Standard");
			cmbOTMMapping.Items.Add("Ignore");
			foreach(NamedOrderMapping mapping in list) {
				cmbOTMMapping.Items.Add(mapping.Name);
			}
			cmbOTMMapping.Items.Add("New...");
			if(Selected != null && Selected.ToString() != "New...") {
				cmbOTMMapping.SelectedItem = Selected;
				if(cmbOTMMapping.SelectedItem == null) {
					cmbOTMMapping.SelectedItem = "Standard";
				}
			}
		}

		private void lvOrderTypeMapping_OnHideEditor(ListViewItem listItem, int subItemIndex, Control editor) {
			ExtendedMapLine.SignalOrderMapping map = lvOrderTypeMapping.List[listItem.Index];
			switch(subItemIndex) {
				case 0: //Signal
					if(cmbOTMSignal.SelectedValue != null) {
						map.Signal = cmbOTMSignal.SelectedValue.ToString();
					} else {
						map.Signal = cmbOTMSignal.Text;
					}
					break;
				case 1: //Mapping
					if(cmbOTMMapping.SelectedItem != null) {
						string mapName = cmbOTMMapping.SelectedItem.ToString();
						// New... opens the create dialog. On success the row takes the new name,
						// and the default combo is rebuilt so that it lists the new name too. If
						// creation is cancelled, the row's mapping is left unchanged.
						if(mapName != "New...") {
							map.NamedMapping = mapName;
						} else {
							NamedOrderMapping newMap = OrderTypeMappingForm.CreateNew(this._config);
							if(newMap != null) {
								map.NamedMapping = newMap.Name;
								FillOrderTypeMappings(cmbDefaultOrderTypeMapping);
							}
						}
					}
					break;
			}
		}

		private void cmbDefaultOrderTypeMapping_SelectedIndexChanged(object sender, EventArgs e) {
			if(cmbDefaultOrderTypeMapping.SelectedItem != null) {
				string mapName = cmbDefaultOrderTypeMapping.SelectedItem.ToString();
				// The choice is written to the line at once. For New..., a newly created mapping
				// is selected after the rebuild, which runs this handler again with the real name.
				// If creation is cancelled, the combo falls back to Standard.
				if(mapName != "New...") {
					_extendedMapLine.DefaultSignalOrderMap = mapName;
				} else {
					NamedOrderMapping newMap = OrderTypeMappingForm.CreateNew(this._config);
					if(newMap != null) {
						_extendedMapLine.DefaultSignalOrderMap = newMap.Name;
						FillOrderTypeMappings(cmbDefaultOrderTypeMapping);
						cmbDefaultOrderTypeMapping.SelectedItem = newMap.Name;
					} else {
						cmbDefaultOrderTypeMapping.SelectedItem = "Standard";
					}
				}
			}
		}

		private void cmbOTMSignal_KeyUp(object sender, KeyEventArgs e) {
			// This handler is also used by the mapping combo. Pressing Enter returns focus to the
			// list view.
			if(e.KeyCode == Keys.Return) {
				lvOrderTypeMapping.Focus();
			}
		}

		private void cmbOTMMapping_SelectedIndexChanged(object sender, EventArgs e) {
			// Picking New... returns focus to the list view at once. The new mapping itself is
			// made in the hide-editor handler.
			if(cmbOTMMapping.SelectedItem.ToString() == "New...") {
				lvOrderTypeMapping.Focus();
			}
		}

		private void actManageMappings_Click(object sender, EventArgs e) {
			// The manager may add, rename or remove mappings, so the default combo is rebuilt
			// afterwards. If the selected name has vanished, the combo falls back to Standard.
			OrderMappingsForm.Execute(this._config);
			FillOrderTypeMappings(this.cmbDefaultOrderTypeMapping);
		}

		private void actEditDefaultOTM_Click(object sender, EventArgs e) {
			// actionList_Update enables this action only for named mappings, so the lookup uses
			// that name.
			var map = this._config.OrderMap[cmbDefaultOrderTypeMapping.SelectedItem.ToString()];
			OrderTypeMappingForm.Edit(map, this._config);
		}

		private void chkDuplicates_CheckedChanged(object sender, EventArgs e) {
			// The session and natural hours choice matters only when duplicate checking is on.
			rbSessionHours.Enabled = rbNaturalHours.Enabled = chkDuplicates.Checked;
		}
	}
}
