/*
 * Builds a checked list of positions and gives each one a target contract, then rolls the checked
 * ones. The target comes from the roll config if one matches, and otherwise from the next month's
 * contract. Each add also starts an async load of the base contract's contracts; after it, rows
 * that still lack a target get another try and are redrawn. The contract combo is the in-place
 * editor for column 3: showing it loads that row's contract and current target, and hiding it
 * writes the selection back. Roll runs a roll exit strategy for each checked, non-flat position
 * whose target differs from its current contract, and then drops that row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Strategy;
using BRIRETO.Clients.WinForms.Controls.Selectors;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes.Strategy.Exit;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtListView;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.WinForms.Dialogs
{
	public class AutoRollSignalsForm : DialogBase
	{
		/// <summary>
		/// Null when the parameterless constructor is used, as Execute does, so targets then come
		/// only from the next-month rule.
		/// </summary>
		readonly AutoRollConfig _autoRollConfig;

		private System.ComponentModel.IContainer components;
		private Panel panel1;
		private Button btnClose;
		private AutoRollSignalsExtListView listView;
		private Button btnRoll;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem checkAllToolStripMenuItem;
		private ToolStripMenuItem uncheckAllToolStripMenuItem;
		private BrotherContractCombo cmbContract;
		private Button btConfig;

		public AutoRollSignalsForm()
		{
			InitializeComponent();

			Text = "Roll";

			// Column 3 holds the target contract, so cmbContract is used to edit it in place.
			listView.AssignEditor(3, cmbContract);
		}

		public AutoRollSignalsForm(string comment, AutoRollConfig autoRollConfig)
		{
			InitializeComponent();

			Text = Text + ": " + comment;
			_autoRollConfig = autoRollConfig;

			listView.AssignEditor(3, cmbContract);
		}

		private ITalriTia Client
		{
			get { return Classes.Global.Global.Client; }
		}

		public void Add(BRIRETO.Api.Positions.IPosition position, bool check)
		{
			Add(new OrdinaryPositionWrapper(position), check);
		}

		/// <summary>
		/// Runs fire-and-forget: the row is shown and checked at once with whatever target is known
		/// so far, and the rest runs after the load completes.
		/// </summary>
		private async void Add(IPositionWrapper position, bool check)
		{
			var p = new AutoRollPosition(position);
			SetNewPositionContract(p);
			
			listView.List.Add(p);
			listView.CheckObject(p, check);
			
			var c = position.Contract.BaseContract;
						
			await ContractLoad.LoadAllPagesAsync(Client, new BaseContractIDCriterion(c.ID));
				
			// Every row with the same base contract is revisited, not only the new one, so rows
			// added earlier can also pick up the loaded contracts.
			foreach (var k in listView.List)
			{
				if (Equals(k.Position.Contract.BaseContract, c))
				{
					if (k.NewContract == null)
					{
						SetNewPositionContract(k);
					}
					
					if (k.NewContract != null)
					{
						listView.List.Changed(k);
					}
				}
			}

			// A combo that is open on a contract of this base reloads its choices.
			if (cmbContract.Contract != null && c.ID == cmbContract.Contract.BaseContract.ID)
			{
				cmbContract.Refresh();
			}
		}

		private void SetNewPositionContract(AutoRollPosition pos)
		{
			// A config match overrides any existing target. The next-month contract is used only
			// when the row still has no target. ValueUnsafe gives null when there is no next
			// month, which leaves the target empty.
			var c = _autoRollConfig?.FindRollContract(pos.Position.Contract);

			if (c != null)
			{
				pos.NewContract = c;
			}

			if (pos.NewContract == null)
			{
				pos.NewContract = APITools.GetNextMonthContract(pos.Position.Contract).ValueUnsafe();
			}
		}

		internal static void Execute(List<IPositionWrapper> list, bool showConfig)
		{
			using (var f = new AutoRollSignalsForm())
			{
				f.btConfig.Visible = showConfig;

				foreach (var p in list)
				{
					f.Add(p, false);
				}

				f.ShowDialog();
			}
		}

		private void btnRoll_Click(object sender, EventArgs e)
		{
			//надо сделать копию, потому что после выполнения стратегии изменится контроль IsChecked У DisplayStrategy
			var list = new List<AutoRollPosition>(listView.CheckedObjects);

			foreach (AutoRollPosition p in list)
			{
				var strategyPos = p.Position;

				// Flat positions are skipped and stay in the list, as do rows with no target or
				// with a target equal to their current contract.
				if (strategyPos.Net.Volume == 0)
				{ 
					continue; 
				}

				var contract = strategyPos.Contract;
				var newContract = p.NewContract;

				if (newContract != null && newContract.ID != contract.ID)
				{
					var strategy = new RollExitStrategy(newContract);

					strategy.Execute(new StrategyContext(), strategyPos, new StrategyAction[] { });

					listView.List.Remove(p);
				}	
			}	
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void checkAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var list = new List<AutoRollPosition>(listView.List);

			foreach (AutoRollPosition pos in list)
			{
				// Both menu items share this handler, and the sender picks whether to check or
				// uncheck.
				listView.CheckObject(pos, (sender == checkAllToolStripMenuItem));
			}
		}

		private void listView_OnShowEditor(ListViewItem ListItem, int ColumnIndex, Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem)
		{
			// ListItem.Index is taken as the row's index in listView.List.
			var c = listView.List[ListItem.Index].Position.Contract;
			cmbContract.Contract = c;
			cmbContract.SelectedValue = listView.List[ListItem.Index].NewContract;
		}

		private void listView_OnHideEditor(ListViewItem ListItem, int ColumnIndex, Control Editor)
		{
			// The row may no longer exist, for example after Roll removed it, so the selection is
			// dropped.
			if (ListItem == null || ListItem.Index < 0 || ListItem.Index >= listView.List.Count)
			{
				return;
			}

		    listView.List[ListItem.Index].NewContract = cmbContract.SelectedValue;
		}

		private void btConfig_Click(object sender, EventArgs e)
		{
			RollSettings.Execute();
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoRollSignalsForm));
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnRoll = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.listView = new AutoRollSignalsExtListView();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.checkAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.uncheckAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cmbContract = new BRIRETO.Clients.WinForms.Controls.Selectors.BrotherContractCombo();
			this.btConfig = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btConfig);
			this.panel1.Controls.Add(this.btnRoll);
			this.panel1.Controls.Add(this.btnClose);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// btnRoll
			// 
			resources.ApplyResources(this.btnRoll, "btnRoll");
			this.btnRoll.Name = "btnRoll";
			this.btnRoll.UseVisualStyleBackColor = true;
			this.btnRoll.Click += new System.EventHandler(this.btnRoll_Click);
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// listView
			// 
			this.listView.AllowColumnReorder = true;
			this.listView.CheckBoxes = true;
			this.listView.ContextMenuStrip = this.contextMenuStrip;
			this.listView.CustomColor = CustomColor.Fore;
			resources.ApplyResources(this.listView, "listView");
			this.listView.FullRowSelect = true;
			this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView.MultiSelect = false;
			this.listView.Name = "listView";
			this.listView.SelectedObject = null;
			this.listView.SortColumn = "AutoRollPosition";
			this.listView.SortReverse = false;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.VirtualMode = true;
			this.listView.EditorShown += new EditableListView<AutoRollPosition, AutoRollPositionList>.OnShowEditorEvent(this.listView_OnShowEditor);
			this.listView.EditorHidden += new EditableListView<AutoRollPosition, AutoRollPositionList>.OnHideEditorEvent(this.listView_OnHideEditor);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.checkAllToolStripMenuItem,
			this.uncheckAllToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// checkAllToolStripMenuItem
			// 
			this.checkAllToolStripMenuItem.Name = "checkAllToolStripMenuItem";
			resources.ApplyResources(this.checkAllToolStripMenuItem, "checkAllToolStripMenuItem");
			this.checkAllToolStripMenuItem.Click += new System.EventHandler(this.checkAllToolStripMenuItem_Click);
			// 
			// uncheckAllToolStripMenuItem
			// 
			this.uncheckAllToolStripMenuItem.Name = "uncheckAllToolStripMenuItem";
			resources.ApplyResources(this.uncheckAllToolStripMenuItem, "uncheckAllToolStripMenuItem");
			this.uncheckAllToolStripMenuItem.Click += new System.EventHandler(this.checkAllToolStripMenuItem_Click);
			// 
			// cmbContract
			// 
			this.cmbContract.Contract = null;
			this.cmbContract.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.cmbContract.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.cmbContract.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbContract.DropDownHeight = 150;
			this.cmbContract.FormattingEnabled = true;
			resources.ApplyResources(this.cmbContract, "cmbContract");
			this.cmbContract.Name = "cmbContract";
			this.cmbContract.SelectedValue = null;
			// 
			// btConfig
			// 
			resources.ApplyResources(this.btConfig, "btConfig");
			this.btConfig.Name = "btConfig";
			this.btConfig.UseVisualStyleBackColor = true;
			this.btConfig.Click += new System.EventHandler(this.btConfig_Click);
			// 
			// AutoRollSignalsForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cmbContract);
			this.Controls.Add(this.listView);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "AutoRollSignalsForm";
			this.panel1.ResumeLayout(false);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
