/*
 * Edits allocation block templates: the user picks or creates a block in cbBlocks, sets its rule,
 * moves accounts between the available list (lvAccounts) and the block's items (lvItems), and
 * types lots per item. _selectedAb is the shared state; handlers change it and then call
 * RefreshBlock, RefreshItems or RefreshSumLots to redraw the lists. On load the dialog works out
 * the clearing houses and account types allowed, and IsAvailable combines these with the block's
 * current members to filter candidates. OK checks every block in the combo locally and then
 * through Client.Allocation.Validate, and submits them together only when all pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Allocation.Validation;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.AllocBlock;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using Resources = BRIRETO.WinForms.Classes.Resources;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Dialogs
{
	public class AllocationBlocksDialog : DialogBase
	{
		/// <summary>
		/// Block being edited, or null when no block is left. It is the same instance held in
		/// cbBlocks.Items, so edits made through it are what OK submits.
		/// </summary>
		private UIAllocationBlockTemplate _selectedAb;

		private const int DefaultLots = 0;
		private const AllocationRule DefaultAllocationRule = AllocationRule.AssignEqually;

		/// <summary>
		/// Filled once in the Load handler; IsAvailable rejects any account whose clearer, or whose
		/// non-Inherit type, is missing from these lists.
		/// </summary>
		private readonly List<AccountType> _availableAccountTypes = new List<AccountType>();
		private readonly List<ClearingHouse> _availableClearers = new List<ClearingHouse>();

		public AllocationBlocksDialog()
		{
			InitializeComponent();
		}

		private IGFAdminClient Client => Global.Client;

		/// <summary>
		/// Shows the dialog with the given block preselected; the Load handler's RefreshBlocks
		/// appends it to the combo when no saved block has its name.
		/// </summary>
		public static void Execute(UIAllocationBlockTemplate ab)
		{
			using var f = new AllocationBlocksDialog();
			f._selectedAb = ab;

			// Make the block name unique.
			var name = f._selectedAb.Name;
			// Suffixes are built from the original name, so "Alpha" clashing with an account
			// becomes "Alpha #1", then "Alpha #2", never "Alpha #1 #2".
			var i = 1;
			while (Hub.Accounts.FindAccount(name) is { } found && found.Spec == name)
			{
				name = f._selectedAb.Name + " #" + i;
				i++;
			}
			f._selectedAb.Name = name;

			// Force a refresh.
			f._selectedAb.Rule = f._selectedAb.Rule;

			f.ShowDialog();
		}

		/// <summary>
		/// Setting cbRule.SelectedItem raises cbRule_SelectedIndexChanged, which writes the same
		/// rule back and redraws the panels before RefreshItems runs here.
		/// </summary>
		private void RefreshBlock()
		{
			if (_selectedAb != null)
			{
				cbRule.SelectedItem = _selectedAb.Rule;
			}

			btnDeleteItem.Enabled = _selectedAb != null;

			RefreshItems();
		}

		/// <summary>
		/// Rebuilds both lists from _selectedAb: items sorted by account spec, with account-less
		/// items sorted under "INVALID ACCOUNT", and the first row selected.
		/// </summary>
		private void RefreshItems()
		{
			lvItems.HideEditor(false);

			if (_selectedAb != null)
			{
				cbBlocks.Enabled = true;
				lvItems.List
					.Load(_selectedAb.ItemTemplates.OrderBy(x => x.Account?.Spec ?? "INVALID ACCOUNT"));
				lvItems.SelectedIndices.Clear();
				if (lvItems.List.Count > 0)
				{
					lvItems.SelectedIndices.Add(0);
				}
			}
			else
			{
				cbBlocks.Enabled = false;
				lvItems.List.Clear();
			}

			lvAccounts.List.Clear();
			// IsAvailable scopes by the block's current members, so once the first account is
			// added this list narrows to accounts compatible with it.
			if (_selectedAb != null)
			{
				// Find all accounts that are not members of block.
				lvAccounts.List.AddRange(
					Client.Accounts.Get()
						.Where(acc => _selectedAb.ItemTemplates.All(i => i.AccountID != acc.ID))
						.Where(IsAvailable)); // Filter by availability
			}

			lvItems.Enabled = lvAccounts.Enabled = _selectedAb != null;

			RefreshItemButtonsPanel();
		}

		/// <summary>
		/// Clamps the index to the last row, e.g. ind 5 with 3 rows selects row 2; a negative index
		/// or an empty list leaves the selection unchanged. The parameter shadows the field of the
		/// same name.
		/// </summary>
		private void SelectAt<T,ListT>(BaseExtListView<T,ListT> lvAccounts, int ind) where T : class where ListT : BaseExtList<T>, new()
		{
			if(ind > -1 && lvAccounts.List.Count > 0)
			{
				lvAccounts.SelectedIndices.Clear();
				var newpos = Math.Min(ind, lvAccounts.List.Count - 1);
				lvAccounts.SelectedIndices.Add(newpos);
				lvAccounts.EnsureVisible(newpos);
			}
		}

		private void RefreshItemButtonsPanel()
		{
			btnDeleteItem.Enabled = _selectedAb != null && lvItems.SelectedObject != null;
			btnAddAll.Enabled = _selectedAb != null && lvAccounts.List.Count > 0;
			btnAddItem.Enabled = _selectedAb != null && lvAccounts.SelectedObjects.Count > 0;
			btnRemoveAll.Enabled = _selectedAb != null && lvItems.List.Count > 0;

			// The last assignment decides btnDeleteItem: enabled when any item row is selected.
			var selCount = _selectedAb != null  && lvItems.SelectedObjects.Count > 0;
			btnDeleteItem.Enabled = selCount;
		}

		/// <summary>
		/// btnOK carries DialogResult.OK, so each early return sets DialogResult.None to keep the
		/// dialog open on the block that needs attention.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Ask if alloc block has less than two accounts.
			foreach (UIAllocationBlockTemplate ab in cbBlocks.Items)
			{
				if (ab.ItemTemplates.Count < 2)
				{
					var questionText = Resources.Localize("Allocation block {0} contains {1} account(s). Revise?",
						ab.Name, ab.ItemTemplates.Count);
					// A true answer means the user wants to revise, so that block is selected and
					// saving stops.
					if (MessageDialog.Confirm(FindForm(), questionText,
						Resources.Localize(Global.Labeling.AppTitle), true))
					{
						DialogResult = DialogResult.None;
						cbBlocks.SelectedItem = ab;
						return;
					}
				}
			}
			
			if (Global.GlobalConfig.ShowAllocBlockExternalTradesWarning)
			{
				MessageDialog.Alert(this.FindForm(), 
					Resources.Localize("If trading into a block account and using Trading Strategy Manager or AutoX, " + 
					                   "the order quantity must match the block's total quantity, otherwise unexpected allocation may occur."),
					"Information", () => Global.GlobalConfig.ShowAllocBlockExternalTradesWarning = false, "Don't show this again", null, false, false);
			}

			// Check blocks before saving
			var blocks = cbBlocks.Items.Cast<UIAllocationBlockTemplate>().ToList();
			foreach (var block in blocks)
			{
				// Validate returns an Option; Some holds the error text for the message.
				var errOpt = block.Validate();
				if (errOpt.IsSome)
				{
					MessageDialog.AlertLocalized(FindForm(),
						"Allocation block " + block.Name
						                    + " is not valid: " + errOpt.ValueUnsafe() + ".");
					cbBlocks.SelectedItem = block;
					DialogResult = DialogResult.None;
					return;
				}
			}
			
				
			var blocksApi = blocks.Select(ab => ab.ToApi()).ToList();

			// Check again agaist Api object rules
			foreach (var block in blocksApi)
			{
				var errors = Client.Allocation.Validate(block);
				if (errors.Any())
				{
					MessageDialog.AlertLocalized(FindForm(),

						"Allocation block " + block.Name + " is not valid: "
						                    + Environment.NewLine + string.Join(Environment.NewLine, errors) + ".");
					// Select keeps the order, so the index in blocksApi also finds the matching UI
					// block.
					cbBlocks.SelectedItem = blocks[blocksApi.IndexOf(block)];
					DialogResult = DialogResult.None;
					return;
				}
			}

			// Every block listed in the combo is submitted in one call; a block removed from the
			// combo is absent from this list.
			Client.Allocation.SubmitBlocks(blocksApi);

		}

		/// <summary>
		/// Rule choices are added before RefreshBlocks so that RefreshBlock can select the block's
		/// rule in cbRule.
		/// </summary>
		private void AllocationBlocksDialog_Load(object sender, EventArgs e)
		{
			cbRule.Items.Add(AllocationRule.AssignEqually);
			cbRule.Items.Add(AllocationRule.AssignProRata);
			cbRule.Items.Add(AllocationRule.Fixed);

			RefreshBlocks();

			if (!DesignMode)
			{
				// Car editors.
				lvItems.ClearEditors();

				// Assign numeric updown to 'Lots' column.
				lvItems.AssignEditor(1, nudLots);
			}

			var hasSegregated = false;
			var hasSecured = false;
			var hasHouse = false;

			// A clearer counts as available only if a wash account uses it and at least one
			// regular account also does; the Contains check adds each clearer once.
			foreach (var act in Client.Accounts.Wash.Get())
			{
				if (act.ClearingHouse == null || _availableClearers.Contains(act.ClearingHouse))
					continue;

				foreach (var a in Client.Accounts.Get())
				{
					if (a.ClearingHouse != act.ClearingHouse)
						continue;

					_availableClearers.Add(act.ClearingHouse);
					break;
				}
			}

			// Only accounts at available clearers decide which types are offered; Inherit accounts
			// count as Segregated.
			foreach (var a in Client.Accounts.Get())
			{
				if (!_availableClearers.Contains(a.ClearingHouse))
					continue;

				switch (a.Type)
				{
					case AccountType.HouseOmnibus: hasHouse = true; break;
					case AccountType.Segregated: hasSegregated = true; break;
					case AccountType.Secured: hasSecured = true; break;
					case AccountType.Inherit: hasSegregated = true; break;
				}
			}

			if (hasHouse) _availableAccountTypes.Add(AccountType.HouseOmnibus);
			if (hasSegregated) _availableAccountTypes.Add(AccountType.Segregated);
			if (hasSecured) _availableAccountTypes.Add(AccountType.Secured);

			// With no usable type nothing could be added to a block, so the dialog closes at once.
			if (_availableAccountTypes.Count == 0)
			{
				MessageDialog.AlertLocalized(
					this.FindForm(),
					"Your account settings are configured incorrectly. Please call support.");
				Close();
				return;
			}

			if (cbBlocks.Items.Count > 0 && cbBlocks.SelectedIndex < 0)
			{
				cbBlocks.SelectedIndex = 0;
			}

			RefreshBlock();

			SelectAt(lvAccounts, 0);
			SelectAt(lvItems, 0);

			// Subscribed only after setup so a change event cannot rebuild the combo before the
			// clearer and type lists exist; Dispose removes it.
			Client.Allocation.AllocationBlocksChanged += TalriTia_OnAllocationBlocksChanged;
			 

		}



		private void TalriTia_OnAllocationBlocksChanged(ITalriTia client, AllocationBlocksChangedEventArgs __)
		{
			RefreshBlocks();
		}


		/// <summary>
		/// Rebuilds the combo from Client.Allocation, but a saved block whose name matches
		/// _selectedAb is replaced by _selectedAb itself, so its unsaved edits survive a reload.
		/// </summary>
		private void RefreshBlocks()
		{
			cbBlocks.Items.Clear();
			cbBlocks.Items.AddRange(Client.Allocation.Get().Select(abTemplate => abTemplate.Name == _selectedAb?.Name ? _selectedAb : abTemplate.ToUI(Client)).ToArray());

			//Restore selection - it could be live block "selected in display but not added to client.allocation yet
			if (_selectedAb != null
			    && Client.Allocation.Get().All(block => _selectedAb.Name != block.Name))
			{
				cbBlocks.Items.Add(_selectedAb);
				cbBlocks.SelectedIndex = cbBlocks.Items.Count - 1;
			}
			else if (_selectedAb != null)
			{
				// The selected block keeps its unsaved edits in place of its fresh copy.
				cbBlocks.SelectedItem = _selectedAb;
			}
		}

		/// <summary>
		/// Shows the block's TotalLots; the label is hidden when no block is selected.
		/// </summary>
		private void RefreshSumLots()
		{
			if (_selectedAb != null)
			{
				lblSumLots.Text = Resources.Localize("Total Lots: {0}", _selectedAb.TotalLots);
				lblSumLots.Visible = true;
			}
			else
			{
				lblSumLots.Visible = false;
			}
		}

		/// <summary>
		/// Placeholder name that marks a block not yet named; cbBlocks_SelectedIndexChanged and
		/// cbBlocks_Leave test for it to drop such a block.
		/// </summary>
		private static string newName => Resources.Localize("<Enter a name>");

		/// <summary>
		/// Starts an empty block under the placeholder name and selects the combo text so typing
		/// replaces it; leaving the combo with the placeholder still there deletes the block.
		/// </summary>
		private void btnNew_Click(object sender, EventArgs e)
		{
			_selectedAb = new UIAllocationBlockTemplate(newName, AllocationRule.AssignEqually,
				new List<UIAllocationBlockItemTemplate>());
			cbBlocks.Items.Add(_selectedAb);
			cbBlocks.SelectedItem = _selectedAb;
			RefreshBlock();
			cbBlocks.SelectAll();
			cbBlocks.Focus();
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			DeleteSelectedAB();
		}



		/// <summary>
		/// Removes the block from the combo only. Setting SelectedIndex to 0 raises
		/// cbBlocks_SelectedIndexChanged, which moves _selectedAb to the new first block; with none
		/// left, the state is cleared here instead.
		/// </summary>
		private void DeleteSelectedAB()
		{
			cbBlocks.Items.Remove(_selectedAb);
			if (cbBlocks.Items.Count > 0)
			{
				cbBlocks.SelectedIndex = 0;
			}
			else
			{
				_selectedAb = null;
				cbBlocks.Text = "";
				RefreshItems();
			}
		}


		private void lvItems_OnHideEditor(ListViewItem listItem, int subItemIndex, Control editor)
		{
			// Guards against a row index that no longer exists after the list was reloaded.
			if (listItem == null || listItem.Index < 0 || listItem.Index >= lvItems.List.Count)
				return;

			var ablockItem = lvItems.List[listItem.Index];

			// Column 1 is the lots column edited through nudLots; its value is written back to the
			// item and the total redrawn.
			if (subItemIndex == 1)
			{
				// Apply to Ablock item object.
				ablockItem.Lots = (int) nudLots.Value;
				RefreshSumLots();
			}

		}

		private void lbItems_OnShowEditor(ListViewItem listItem, int subItemIndex, Control editor, ref bool showEditor,
			ref bool useTextFromSubItem)
		{
			var ablockItem = lvItems.List[listItem.Index];

			if (subItemIndex == 1)
			{
				// Capped at Hub.Instance.MaxOrderQty; selecting all digits lets typing replace the
				// current lots.
				nudLots.Maximum = Hub.Instance.MaxOrderQty;
				nudLots.Value = ablockItem.Lots;
				nudLots.Select(0, ablockItem.Lots.ToString().Length);
			}
			// Keeps the value loaded into nudLots above rather than the cell text.
			useTextFromSubItem = false;
		}

		/// <summary>
		/// Adds the selected accounts with lots 0, then finds the last added item in the re-sorted
		/// list and opens its lots editor. The available list's selection is restored at the old
		/// index, clamped by SelectAt.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (lvAccounts.SelectedObjects.Count == 0)
				return;

			// Get last selected index.
			var accIndex = lvAccounts.SelectedIndices.Count > 0 ? lvAccounts.SelectedIndices[0] : -1;

			// Add trading accounts from selected available trading accounts.
			// Default to lots=0.
			var addedAccountItems = lvAccounts.SelectedObjects.Where(IsAvailable)
				.Select(newacc => new UIAllocationBlockItemTemplate(newacc, DefaultLots)).ToList();
			addedAccountItems.ForEach(_selectedAb.ItemTemplates.Add);
			RefreshPanels();

			if (addedAccountItems.Any())
			{
				// Move to created & scroll to view.
				var selectedi = lvItems.List.IndexOf(addedAccountItems.Last());
				SelectAt(lvItems, selectedi);

				// Activate editor.
				lvItems.ShowEditor(lvItems.Items[selectedi], lvItems.Items[selectedi].SubItems[1]);
			}

			SelectAt(lvAccounts, accIndex);
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			// Remembers the account of the last removed item so it can be selected in the
			// available list once it reappears there.
			IAccount lastAccount = null;

			// Get last selected index.
			var index = lvItems.SelectedIndices.Count > 0 ? lvItems.SelectedIndices[0] : -1;

			var selectedItems = lvItems.SelectedObjects;
			foreach (var ablockItem in selectedItems)
			{
				_selectedAb.ItemTemplates.Remove(ablockItem);
				lastAccount = ablockItem.Account;
			}

			RefreshPanels();
			if(lastAccount != null) lvAccounts.SelectedObject = lastAccount;

			// Move to created & scroll to view.
			SelectAt(lvItems, index);
		}

		private void btnRemoveAll_Click(object sender, EventArgs e)
		{
			_selectedAb.ItemTemplates.Clear();
			RefreshPanels();
		}

		private void RefreshPanels()
		{
			RefreshItems();
			RefreshSumLots();
		}

		private void lvItems_SelectedIndexChanged(object sender, EventArgs e)
		{
			RefreshItemButtonsPanel();
		}

		/// <summary>
		/// Switching away from an unnamed block drops it from the combo before the new selection
		/// becomes _selectedAb.
		/// </summary>
		private void cbBlocks_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Remove the "empty" template.
			if (_selectedAb != null && _selectedAb != cbBlocks.SelectedItem && _selectedAb.Name == newName)
			{
				cbBlocks.Items.Remove(_selectedAb);
			}

			if (cbBlocks.SelectedItem != null)
			{
				_selectedAb = cbBlocks.SelectedItem as UIAllocationBlockTemplate;
				RefreshBlock();
			}

			RefreshSumLots();
		}

		/// <summary>
		/// Applies the typed name when focus leaves the combo: an empty or placeholder name deletes
		/// the block, and any other changed name is checked and then renamed.
		/// </summary>
		private void cbBlocks_Leave(object sender, EventArgs e)
		{
			if (cbBlocks.Text == newName || cbBlocks.Text == "")
			{
				DeleteSelectedAB();
				return;
			}

			if (_selectedAb != null && cbBlocks.Text != _selectedAb.Name)
			{

				// See if we already have this name.
				var found = cbBlocks.Items
					.Cast<UIAllocationBlockTemplate>()
					.Aggregate(false, (cur, block) => cur | string.Equals(block.Name, cbBlocks.Text, StringComparison.OrdinalIgnoreCase));

				// Make sure the block name is not same as an existing account name.
				found |= Client.Accounts.Get(cbBlocks.Text) != null;

				if (found)
				{
					MessageDialog.AlertLocalized(
						FindForm(),
						"Name {0} already in use.",
						cbBlocks.Text);
					cbBlocks.SelectedItem = _selectedAb;
					return;
				}
				else if(_selectedAb.Name == newName || MessageDialog.Confirm(
					FindForm(),
					Resources.Localize("Do you want to rename {0} to {1}?",
						_selectedAb.Name,
						cbBlocks.Text),
					Resources.Localize(Global.Labeling.AppTitle), true))
				{
					// Removing and re-adding the same object refreshes its entry in the combo
					// list.
					cbBlocks.Items.Remove(_selectedAb);
					_selectedAb.Name = cbBlocks.Text;
					_selectedAb.Rule = _selectedAb.Rule;
					cbBlocks.Items.Add(_selectedAb);
					cbBlocks.SelectedItem = _selectedAb;
				}
				else
				{
					cbBlocks.Text = _selectedAb.Name;
				}
			}

			RefreshSumLots();
		}

		/// <summary>
		/// Stores the chosen rule on the block, then redraws both lists and the total.
		/// </summary>
		private void cbRule_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_selectedAb != null)
			{
				_selectedAb.Rule = (AllocationRule)cbRule.SelectedItem;
			}
			RefreshPanels();
		}

		private void nudLots_Enter(object sender, EventArgs e)
		{
			RefreshSumLots();
		}

		
		private void btnAddAll_Click(object sender, EventArgs e)
		{
			lvAccounts.List
				.Where(IsAvailable) // Filter by availablity.
				.Select(acc => new UIAllocationBlockItemTemplate(acc, DefaultLots))
				.ForEach(_selectedAb.ItemTemplates.Add);

			RefreshPanels();
		}

		/// <summary>
		/// Hard limits first, then the block's scope. Example: if the block holds a Segregated
		/// account at clearer X, an Inherit account at X passes, a Secured account at X fails and a
		/// Segregated account at clearer Y fails. For an empty block the scope is None with no
		/// clearer, so only the hard limits apply.
		/// </summary>
		private bool IsAvailable(IAccount acc)
		{
			// Hard limit on what accounts are even useable.
			if (!_availableClearers.Contains(acc.ClearingHouse))
				return false;

			// Hard limit by account type.
			if (acc.Type != AccountType.Inherit)
			{
				if (!_availableAccountTypes.Contains(acc.Type))
					return false;
			}

			var accountClearingScope = GetAccountClearingScope();
			var accountTypeScope = GetAccountTypeScope();

			//Allow when no type scope is set, OR the types match, OR the types are compatible
			var isOfCompatibleType = acc.Type == accountTypeScope || accountTypeScope == AccountType.None || IsOfCompatibleTypes(acc.Type, accountTypeScope);

			//Allow if no clearers set, OR it is the same as the clearer
			var isOfCompatibleClear = accountClearingScope == null || acc.ClearingHouse == accountClearingScope;

			return isOfCompatibleClear && isOfCompatibleType;
		}

		/// <summary>
		/// Inherit and Segregated are treated as interchangeable, in either direction.
		/// </summary>
		private bool IsOfCompatibleTypes(AccountType accountType, AccountType accTypeScope)
		{
			var isInherOfSeg = accountType == AccountType.Inherit && accTypeScope == AccountType.Segregated;
			var isSegOfInher = accountType == AccountType.Segregated && accTypeScope == AccountType.Inherit;
			return isInherOfSeg || isSegOfInher;
		}

		/// <summary>
		/// The first item with an account sets the clearer every other member must share; null when
		/// there is none.
		/// </summary>
		private ClearingHouse GetAccountClearingScope()
		{
			return _selectedAb.ItemTemplates.FirstOrDefault(i => i.Account != null)?.Account.ClearingHouse;
		}

		/// <summary>
		/// Returns the first non-Inherit type among the items. If all are Inherit, the first item
		/// with an account gives Inherit; with no accounts it returns None. For example [Inherit,
		/// Secured] gives Secured, [Inherit, Inherit] gives Inherit, [] gives None.
		/// </summary>
		private AccountType GetAccountTypeScope()
		{
			foreach (var i in _selectedAb.ItemTemplates)
			{
				var type = i.Account?.Type ?? AccountType.Inherit;
				if (type != AccountType.Inherit)
					return type;
			}

			return _selectedAb.ItemTemplates
				.Where(item => item.Account != null)
				.HeadOrNone()
				.Map(item => item.Account.Type)
				.IfNone(AccountType.None);
		}

		/// <summary>
		/// Wired to nudLots' KeyUp: Escape or Enter moves focus back to lvItems.
		/// </summary>
		private void cbAccount_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape
				|| e.KeyCode == Keys.Return)
			{
				// Move focus off of the combo box.
				lvItems.Select();
			}
		}

		private void lvItems_OnSelectedObjectsChanged(object sender, EventArgs e)
		{
			RefreshItemButtonsPanel();
		}

		private void lbAvailable_SelectedIndexChanged(object sender, EventArgs e)
		{
			RefreshItemButtonsPanel();
		}

		/// <summary>
		/// Detaches from the shared client's event so it no longer calls into a disposed dialog.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Global.Client.Allocation.AllocationBlocksChanged -= TalriTia_OnAllocationBlocksChanged;
				
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private IContainer components;
		private Panel panel1;
		private Panel panel2;
		private AllocBlockItemsListView lvItems;
		private Panel panel3;
		private Button btnCancel;
		private Button btnOK;
		private Label label2;
		private Label label1;
		private ComboBox cbRule;
		private Button btnNew;
		private Button btnDelete;
		private Panel pnlItemButtons;
		private Button btnAddItem;
		private Button btnDeleteItem;
		private System.Windows.Forms.NumericUpDown nudLots;
		private Label label3;
		private ComboBox cbBlocks;
		private Label lblSumLots;
		private Button btnAddAll;
		private SplitContainer splitContainer1;
		private Button btnRemoveAll;
		private AccountListView lvAccounts;

		/// <summary>
		/// Builds the controls, applies their layout and text from resources and wires the
		/// handlers; the lots editor is attached to lvItems later, in the Load handler.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(AllocationBlocksDialog));
			var allocBlockItemsView1 = new AllocBlockItemsView();
			panel1 = new Panel();
			btnOK = new Button();
			btnCancel = new Button();
			panel2 = new Panel();
			splitContainer1 = new SplitContainer();
			lvAccounts = new AccountListView();
			btnRemoveAll = new Button();
			btnAddAll = new Button();
			btnDeleteItem = new Button();
			btnAddItem = new Button();
			nudLots = new System.Windows.Forms.NumericUpDown();
			lvItems = new AllocBlockItemsListView();
			pnlItemButtons = new Panel();
			lblSumLots = new Label();
			cbRule = new ComboBox();
			label2 = new Label();
			panel3 = new Panel();
			label3 = new Label();
			cbBlocks = new ComboBox();
			btnDelete = new Button();
			btnNew = new Button();
			label1 = new Label();
			panel1.SuspendLayout();
			panel2.SuspendLayout();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			((ISupportInitialize)nudLots).BeginInit();
			pnlItemButtons.SuspendLayout();
			panel3.SuspendLayout();
			SuspendLayout();
			// 
			// panel1
			// 
			panel1.Controls.Add(btnOK);
			panel1.Controls.Add(btnCancel);
			resources.ApplyResources(panel1, "panel1");
			panel1.Name = "panel1";
			// 
			// btnOK
			// 
			resources.ApplyResources(btnOK, "btnOK");
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Name = "btnOK";
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += btnOK_Click;
			// 
			// btnCancel
			// 
			resources.ApplyResources(btnCancel, "btnCancel");
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Name = "btnCancel";
			btnCancel.UseVisualStyleBackColor = true;
			// 
			// panel2
			// 
			panel2.Controls.Add(splitContainer1);
			panel2.Controls.Add(pnlItemButtons);
			panel2.Controls.Add(panel3);
			resources.ApplyResources(panel2, "panel2");
			panel2.Name = "panel2";
			// 
			// splitContainer1
			// 
			resources.ApplyResources(splitContainer1, "splitContainer1");
			splitContainer1.Name = "splitContainer1";
			splitContainer1.Panel1.Controls.Add(lvAccounts);
			splitContainer1.Panel1.Controls.Add(btnRemoveAll);
			splitContainer1.Panel1.Controls.Add(btnAddAll);
			splitContainer1.Panel1.Controls.Add(btnDeleteItem);
			splitContainer1.Panel1.Controls.Add(btnAddItem);
			splitContainer1.Panel2.Controls.Add(nudLots);
			splitContainer1.Panel2.Controls.Add(lvItems);
			// 
			// lvAccounts
			// 
			lvAccounts.AllowColumnReorder = true;
			resources.ApplyResources(lvAccounts, "lvAccounts");
			lvAccounts.CustomColor = CustomColor.Fore;
			lvAccounts.FullRowSelect = true;
			lvAccounts.HideSelection = false;
			lvAccounts.Name = "lvAccounts";
			lvAccounts.SelectedObject = null;
			lvAccounts.SortColumn = "Account";
			lvAccounts.SortReverse = false;
			lvAccounts.UseCompatibleStateImageBehavior = false;
			lvAccounts.View = View.Details;
			lvAccounts.VirtualMode = true;
			lvAccounts.SelectedObjectsChanged += lbAvailable_SelectedIndexChanged;
			// 
			// btnRemoveAll
			// 
			resources.ApplyResources(btnRemoveAll, "btnRemoveAll");
			btnRemoveAll.Name = "btnRemoveAll";
			btnRemoveAll.UseVisualStyleBackColor = true;
			btnRemoveAll.Click += btnRemoveAll_Click;
			// 
			// btnAddAll
			// 
			resources.ApplyResources(btnAddAll, "btnAddAll");
			btnAddAll.Name = "btnAddAll";
			btnAddAll.UseVisualStyleBackColor = true;
			btnAddAll.Click += btnAddAll_Click;
			// 
			// btnDeleteItem
			// 
			resources.ApplyResources(btnDeleteItem, "btnDeleteItem");
			btnDeleteItem.Name = "btnDeleteItem";
			btnDeleteItem.UseVisualStyleBackColor = true;
			btnDeleteItem.Click += btnRemove_Click;
			// 
			// btnAddItem
			// 
			resources.ApplyResources(btnAddItem, "btnAddItem");
			btnAddItem.Name = "btnAddItem";
			btnAddItem.UseVisualStyleBackColor = true;
			btnAddItem.Click += btnAdd_Click;
			// 
			// nudLots
			// 
			resources.ApplyResources(nudLots, "nudLots");
			nudLots.Name = "nudLots";
			nudLots.TabStop = false;
			nudLots.KeyUp += cbAccount_KeyUp;
			// 
			// lvItems
			// 
			lvItems.AllowColumnReorder = true;
			lvItems.ColumnView = allocBlockItemsView1;
			lvItems.CustomColor = CustomColor.Fore;
			resources.ApplyResources(lvItems, "lvItems");
			lvItems.FullRowSelect = true;
			lvItems.HideSelection = false;
			lvItems.Name = "lvItems";
			lvItems.SelectedObject = null;
			lvItems.SortColumn = "AllocationBlockItem";
			lvItems.SortReverse = false;
			lvItems.UseCompatibleStateImageBehavior = false;
			lvItems.View = View.Details;
			lvItems.VirtualMode = true;
			lvItems.EditorShown += lbItems_OnShowEditor;
			lvItems.EditorHidden += lvItems_OnHideEditor;
			lvItems.SelectedObjectsChanged += lvItems_OnSelectedObjectsChanged;
			lvItems.SelectedIndexChanged += lvItems_SelectedIndexChanged;
			// 
			// pnlItemButtons
			// 
			pnlItemButtons.Controls.Add(lblSumLots);
			pnlItemButtons.Controls.Add(cbRule);
			pnlItemButtons.Controls.Add(label2);
			resources.ApplyResources(pnlItemButtons, "pnlItemButtons");
			pnlItemButtons.Name = "pnlItemButtons";
			// 
			// lblSumLots
			// 
			resources.ApplyResources(lblSumLots, "lblSumLots");
			lblSumLots.Name = "lblSumLots";
			// 
			// cbRule
			// 
			resources.ApplyResources(cbRule, "cbRule");
			cbRule.DropDownStyle = ComboBoxStyle.DropDownList;
			cbRule.FormattingEnabled = true;
			cbRule.Name = "cbRule";
			cbRule.SelectedIndexChanged += cbRule_SelectedIndexChanged;
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// panel3
			// 
			panel3.Controls.Add(label3);
			panel3.Controls.Add(cbBlocks);
			panel3.Controls.Add(btnDelete);
			panel3.Controls.Add(btnNew);
			panel3.Controls.Add(label1);
			resources.ApplyResources(panel3, "panel3");
			panel3.Name = "panel3";
			// 
			// label3
			// 
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			// 
			// cbBlocks
			// 
			resources.ApplyResources(cbBlocks, "cbBlocks");
			cbBlocks.FormattingEnabled = true;
			cbBlocks.Name = "cbBlocks";
			cbBlocks.SelectedIndexChanged += cbBlocks_SelectedIndexChanged;
			cbBlocks.Leave += cbBlocks_Leave;
			// 
			// btnDelete
			// 
			resources.ApplyResources(btnDelete, "btnDelete");
			btnDelete.Name = "btnDelete";
			btnDelete.UseVisualStyleBackColor = true;
			btnDelete.Click += btnDelete_Click;
			// 
			// btnNew
			// 
			resources.ApplyResources(btnNew, "btnNew");
			btnNew.Name = "btnNew";
			btnNew.UseVisualStyleBackColor = true;
			btnNew.Click += btnNew_Click;
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// AllocationBlocksDialog
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			Controls.Add(panel2);
			Controls.Add(panel1);
			FormBorderStyle = FormBorderStyle.Sizable;
			Name = "AllocationBlocksDialog";
			Load += AllocationBlocksDialog_Load;
			panel1.ResumeLayout(false);
			panel2.ResumeLayout(false);
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			splitContainer1.ResumeLayout(false);
			((ISupportInitialize)nudLots).EndInit();
			pnlItemButtons.ResumeLayout(false);
			pnlItemButtons.PerformLayout();
			panel3.ResumeLayout(false);
			panel3.PerformLayout();
			ResumeLayout(false);
		}
	}
}
