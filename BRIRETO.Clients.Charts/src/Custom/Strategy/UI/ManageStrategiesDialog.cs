/*
 * Edits a cloned copy of the strategy host's configuration in a modal dialog and writes it back to
 * the host only when the user accepts and something changed. OnLoad copies the clone into the
 * controls, and UpdateConfig copies the controls back into the clone. The clone is refreshed
 * before closing, before a backtest and before opening the code editor. The action list's Update
 * event recomputes which commands are enabled from the current selection and focus. New strategies
 * come from the right-hand list of available names, by the insert command or by drag and drop.
 * Both paths go through AddStrategy, which creates an instance and lets the user edit its
 * properties first.
 */
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Utils;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Controls.Selectors;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtListView;
using LanguageExt.UnsafeValueAccess;
using BRIRETO.Clients.WinForms.Classes.Global;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    internal class ManageStrategiesDialog : DialogBase
    {
        /// <summary>
        /// Static, so the value is shared by every instance of the dialog; OnClosed stores the tab
        /// that was showing and the next OnLoad reopens on it, starting from 0 the first time.
        /// </summary>
        static int _lastVisibleTab = 0;
        readonly StrategyHostConfig _config;
        readonly Host _strategyHost;
        readonly IGetStrategyNames _getStrategyNames;
        readonly IGetStrategyContext _getStrategyContext;
        readonly IIsStrategyAvailable _isStrategyAvailable;
        readonly IGetStrategyCiRef _getStrategyCiRef;
        readonly IEditCiRef _editCiRef;
        readonly IFindCiRef _findCiRef;
        /// <summary>
        /// Set only by GetCIRef, and only while one of the two lists has focus, so it keeps the
        /// reference from whichever list was focused last; actEditCode both enables on it and opens
        /// it.
        /// </summary>
        CIRef? _lastSelectedCIRef;
        /// <summary>
        /// Dependencies are passed in so that lookups of strategy names, contexts and code
        /// references stay outside the dialog; Show supplies the StaticAccess ones.
        /// </summary>
        public ManageStrategiesDialog(Host strategyHost,
            IGetStrategyNames getStrategyNames,
            IGetStrategyContext getStrategyContext,
            IIsStrategyAvailable isStrategyAvailable,
            IGetStrategyCiRef getStrategyCiRef,
            IEditCiRef editCiRef,
            IFindCiRef findCiRef)
        {
            InitializeComponent();

            _strategyHost = strategyHost;

            _getStrategyNames = getStrategyNames;
            _getStrategyContext = getStrategyContext;
            _isStrategyAvailable = isStrategyAvailable;
            _getStrategyCiRef = getStrategyCiRef;
            _editCiRef = editCiRef;
            _findCiRef = findCiRef;

            // Working on a clone leaves the host's live settings untouched until ApplySettings;
            // Modified relies on having both copies to compare.
            _config = strategyHost.Config.Clone();
        }

        /// <summary>
        /// Read from Global on every access, so connection checks always see the current client.
        /// </summary>
        private BRIRETO.Api.ITalriTia Client { get { return Global.Client; } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Skips all data loading while the form is hosted by the designer.
            if (DesignMode)
                return;


            //Have to do it manually if tab control any tap is not selected the value is 0
            //That why i create desc method to expand maximum Tab Page
            for (int i = tabControl.TabPages.Count - 1; i >= 0; i--)
                tabControl.SelectedIndex = i;

            // Restores the tab from the previous opening after the loop above has shown every page
            // once.
            tabControl.SelectedIndex = _lastVisibleTab;

            // These strategy objects are what the move, remove, edit and toggle commands change,
            // and UpdateConfig writes them back into the config.
            ListView.List.Load(_config.Strategies);

            foreach (var strategyName in _getStrategyNames.Get())
                lvStrategyList.Items.Add(new ListViewItem(strategyName));

            cmbExecutionMode.SelectedValue = _config.ExecutionMode;

            // While disconnected the account combo stays empty and backtesting is disabled;
            // UpdateConfig then keeps the stored ExecutionAccount because it skips a null
            // selection.
            if (Client.Connection.Aggregate.IsConnected)
                accountOrBlockCombo.SelectedValue = RealTimeTradeEngine.FindAccountOrBlock(_config.ExecutionAccount);
            else
                btnBackTest.Enabled = false;

            // Called by hand so the account and confirmation controls match the loaded mode and
            // connection even if setting SelectedValue raised no change event.
            cmbExecutionMode_SelectedIndexChanged(null, null);

            cmbPyramiding.SelectedValue = _config.Pyramiding;

            nudTradeSize.Value = _config.TradeSize;

            // On a tick chart the minutes resolution is switched off; which radio button ends up
            // checked then depends only on the config value set for ticks below.
            if (_strategyHost.MasterSeries.CurrentTimeframe.Unit == BarUnit.Ticks)
            {
                rbResolutionMinutes.Enabled = false;
                rbResolutionMinutes.Checked = false;
            }
            else
                rbResolutionMinutes.Checked = !_config.IntrabarBackTestResolutionTicks;

            nudIntraResolution.Value = _config.IntrabarBackTestResolution;
            chkIntrabarBackTest.Checked = _config.IntrabarBackTest;
            rbResolutionTicks.Checked = _config.IntrabarBackTestResolutionTicks;

            chkRealisticLimits.Checked = _config.RealisticLimits;

            nudBackTestPeriod.Value = _config.BackTestPeriod;
            cmbBackTestPeriodUnit.SelectedValue = _config.BackTestPeriodUnit;

            if (_config.CustomCommission)
                rbCommCustom.Checked = true;
            else
                rbCommStandard.Checked = true;

            // NumericUpDown rejects values outside Minimum..Maximum, so a stored value must fit
            // the designer ranges, for example 1..1000 for trade size and 1..100000000 for initial
            // cash.
            nudCustomComm.Value = (decimal)_config.CustomCommissionRate;
            nudSlippage.Value = (decimal)_config.Slippage;

            nudInitialCash.Value = (decimal)_config.InitialNetLiq;

            chkEnoughData.Checked = _config.SyncCheckBackTestData;
            chkSyncPosition.Checked = _config.SyncCheckPosition;
            chkSyncWorkingOrders.Checked = _config.SyncCheckWorkingOrders;
            chkSyncAutoSwitch.Checked = _config.SyncAutoSwitch;

            chkConfirmations.Checked = _config.AskConfirmations;
            chkWithSound.Checked = _config.ConfirmationsWithSound;

            // Handlers are run once after every value is in place, because a CheckedChanged event
            // does not fire when a value is assigned that the control already held.
            chkIntrabarBackTest_CheckedChanged(null, null);
            rbResolutionMinutes_CheckedChanged(null, null);
            rbCommCustom_CheckedChanged(null, null);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Saved before the result check, so even a cancelled dialog remembers its tab.
            _lastVisibleTab = tabControl.SelectedIndex;

            if ((DialogResult == DialogResult.OK) ||
                (DialogResult == DialogResult.Yes))
            {
                // UpdateConfig must run first because Modified compares the refreshed clone with
                // the host's config; unchanged settings are never reapplied.
                UpdateConfig();
                if (Modified)
                    _strategyHost.ApplySettings(_config);
            }
        }

        /// <summary>
        /// Runs the dialog modally and disposes it afterwards; the code editor panel is brought to
        /// front whatever the result, which is where actEditCode leads.
        /// </summary>
        internal static void Show(Host strategyHost)
        {
            using var dialog = new ManageStrategiesDialog(strategyHost,
                StaticAccess.GetStrategyNames,
                StaticAccess.GetStrategyContext,
                StaticAccess.IsStrategyAvailable,
                StaticAccess.GetStrategyCiRef,
                StaticAccess.EditCiRef, 
                StaticAccess.FindCiRef);
            
            dialog.ShowDialog();
            BRIRETO.WinForms.Docking.ViewManager.Manager.BringToFront<IDE.CodeEditorPanel>();
        }

        /// <summary>
        /// Reads every control back into the clone. It is safe to call repeatedly since it
        /// overwrites each field, and the decimal-to-int casts drop any fractional part.
        /// </summary>
        private void UpdateConfig()
        {
            _config.Pyramiding = cmbPyramiding.SelectedValue;
            _config.ExecutionMode = cmbExecutionMode.SelectedValue;
            // A null selection, as when disconnected, keeps the previously stored account.
            if (accountOrBlockCombo.SelectedValue != null)
                _config.ExecutionAccount = accountOrBlockCombo.SelectedValue.Spec;
            _config.TradeSize = (int)nudTradeSize.Value;

            _config.IntrabarBackTest = chkIntrabarBackTest.Checked;
            _config.IntrabarBackTestResolution = (int)nudIntraResolution.Value;
            _config.IntrabarBackTestResolutionTicks = rbResolutionTicks.Checked;

            _config.RealisticLimits = chkRealisticLimits.Checked;

            _config.BackTestPeriod = (int)nudBackTestPeriod.Value;
            _config.BackTestPeriodUnit = cmbBackTestPeriodUnit.SelectedValue;

            _config.CustomCommission = rbCommCustom.Checked;
            _config.CustomCommissionRate = (double)nudCustomComm.Value;
            _config.Slippage = (double)nudSlippage.Value;

            _config.InitialNetLiq = (double)nudInitialCash.Value;

            _config.SyncCheckBackTestData = chkEnoughData.Checked;
            _config.SyncCheckPosition = chkSyncPosition.Checked;
            _config.SyncCheckWorkingOrders = chkSyncWorkingOrders.Checked;
            _config.SyncAutoSwitch = chkSyncAutoSwitch.Checked;

            _config.AskConfirmations = chkConfirmations.Checked;
            _config.ConfirmationsWithSound = chkWithSound.Checked;

            // The strategy list is written last, taking the order, removals and Running flags made
            // in the list view.
            _config.Strategies.Load(ListView.List);
        }

        /// <summary>
        /// Only reachable with a selection, since actionList_Update disables the action otherwise;
        /// Changed refreshes the row after the property dialog confirms.
        /// </summary>
        private void actEdit_Click(object sender, EventArgs e)
        {
            var Strategy = ListView.SelectedObject;

            if (PropertyDialog.Edit(Strategy, Strategy.Name))
                ListView.List.Changed(Strategy);
        }

        private void actRemove_Click(object sender, EventArgs e)
        {
            ListView.List.Remove(ListView.SelectedObject);
        }

        /// <summary>
        /// Flips Running only on the dialog's copy; the host sees it after the dialog is accepted
        /// and the config is applied.
        /// </summary>
        private void actSwitchStatus_Click(object sender, EventArgs e)
        {
            var Strategy = ListView.SelectedObject;

            Strategy.Running = !Strategy.Running;

            ListView.List.Changed(Strategy);
        }

        /// <summary>
        /// Looks the name up as an Option: when a context exists a new instance is created and
        /// added only if the user confirms the new-object property dialog; when none exists a
        /// localized alert is shown and nothing is added.
        /// </summary>
        void AddStrategy(string strategyName)
        {
            _getStrategyContext.GetByStrategyName(strategyName)
                .Match(context =>
                    {
                        var strategyObj = context.CreateInstance() as IStrategy;

                        if (BRIRETO.Clients.Charts.Dialogs.PropertyDialog.EditNew(strategyObj, strategyObj.Name))
                            ListView.List.Add(strategyObj);
                    },
                    () => MessageDialog
                        .AlertLocalized(FindForm(), "Error adding strategy. Cannot find or create strategy."));
        }

        /// <summary>
        /// Raised by the action list because UpdateEnabled is true. It derives every action's
        /// enabled state from the current selections; many menu items and buttons share one action,
        /// so this covers them all.
        /// </summary>
        void actionList_Update(object sender, EventArgs e)
        {
            var Strategy = ListView.SelectedObject;

            actEditProps.Enabled =
            actRemove.Enabled =
            actSwitchStatus.Enabled = (Strategy != null);

            if (actSwitchStatus.Enabled)
                actSwitchStatus.Checked = Strategy.Running;

            // Refreshes the remembered code reference before deciding on actEditCode; Binary
            // sources cannot be opened in the editor.
            GetCIRef();
            actEditCode.Enabled = 
                _lastSelectedCIRef != null && 
                _lastSelectedCIRef.Kind != SourceKind.Binary;

            //Up and down buttons
            if (Strategy != null)
            {
                // MultiSelect is off, so index 0 is the one selected row; for example, with 3
                // strategies and index 2 selected, down is disabled and up enabled.
                var index = ListView.SelectedIndices[0];

                actMoveDown.Enabled = (index < ListView.List.Count - 1);
                actMoveUp.Enabled = index > 0;
            }
            else
            {
                actMoveDown.Enabled = false;
                actMoveUp.Enabled = false;
            }

            //Create new/insert selected
            actInsert.Enabled = lvStrategyList.SelectedIndices.Count > 0;
        }

        /// <summary>
        /// Double-click goes through the same edit action as the menu and toolbar.
        /// </summary>
        private void ListView_DoubleClick(object sender, EventArgs e)
        {
            actEditProps.Execute();
        }

        /// <summary>
        /// Compares serialized XML, so any difference that reaches the XML counts as a change,
        /// including the order of strategies.
        /// </summary>
        bool Modified
        {
            get { return _strategyHost.Config.ToXML() != _config.ToXML(); }
        }

        /// <summary>
        /// Refreshes the clone so the backtest uses what is on screen without closing the dialog or
        /// applying anything to the host.
        /// </summary>
        private void btnBackTest_Click(object sender, EventArgs e)
        {
            UpdateConfig();
            DialogBase.LastActiveForm = this;
            BackTestPanel.BackTest(_config, _strategyHost, true);
        }


        /// <summary>
        /// The drag payload is the item's text, which is the strategy name that AddStrategy later
        /// looks up.
        /// </summary>
        private void lvStrategyList_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ListViewItem Item = e.Item as ListViewItem;

            if (Item != null)
                DoDragDrop(Item.Text, DragDropEffects.All);
        }

        /// <summary>
        /// Accepts the drop only for text that names a strategy reported as available; anything
        /// else shows the no-drop cursor.
        /// </summary>
        private void ListView_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text) &&
                    _isStrategyAvailable.Get(e.Data.GetData(DataFormats.Text).ToString()))
            {
                e.Effect = DragDropEffects.All;
            }
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Posts AddStrategy to run after the drop event returns, so the property dialog it opens
        /// is not shown from inside the drag-and-drop handler.
        /// </summary>
        private void ListView_DragDrop(object a, DragEventArgs e)
        {
            var s = e.Data.GetData(DataFormats.Text).ToString();
            BeginInvoke(new Action(() => AddStrategy(s)));
        }

        /// <summary>
        /// Account, confirmation and sound options are enabled only when connected and the mode is
        /// Server.
        /// </summary>
        private void cmbExecutionMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            accountOrBlockCombo.Enabled = chkWithSound.Enabled =
            chkConfirmations.Enabled =
                 Client.Connection.Aggregate.IsConnected && cmbExecutionMode.SelectedValue == ExecutionMode.Server;
        }

        /// <summary>
        /// The pattern both checks for null and unwraps the reference. Declining the prompt leaves
        /// the dialog open; otherwise setting DialogResult to OK closes it, and OnClosed then
        /// applies the changes.
        /// </summary>
        private void actEditCode_Click(object sender, EventArgs e)
        {
            if (_lastSelectedCIRef is not { } sr)
                return;
            
            UpdateConfig();
            if (Modified && !MessageDialog.Confirm(FindForm(),
                    Resources.Localize(
                        @"All changes will be applied and set in real-time execution before switching to Code Editor. Do you want to proceed this execution?"),
                    Resources.Localize("Code Editor"),
                    true))
                return;

            _editCiRef.Edit(sr);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Only the focused list can replace the reference, and a list with no selection leaves it
        /// unchanged. ValueUnsafe yields the default value when the lookup finds nothing, which
        /// disables actEditCode.
        /// </summary>
        void GetCIRef()
        {
            if (ListView.Focused)
            {
                // Only strategies that are CustomIndicatorInternal instances have a code reference
                // to find.
                if (ListView.SelectedObject is CustomIndicatorInternal ci)
                    _lastSelectedCIRef = _findCiRef.Find(ci).ValueUnsafe();
            }

            if (!lvStrategyList.Focused)
                return;

            if (lvStrategyList.SelectedIndices.Count > 0)
                _lastSelectedCIRef = _getStrategyCiRef.Get(lvStrategyList.SelectedItems[0].Text).ValueUnsafe();
        }

        /// <summary>
        /// actionList_Update enables this only when index &gt; 0, so index - 1 is always valid.
        /// </summary>
        private void actMoveUp_Click(object sender, EventArgs e)
        {
            var index = ListView.SelectedIndices[0];
            Swap(index, index - 1);
        }

        /// <summary>
        /// Enabled only when the row is not last, so index + 1 stays inside the list.
        /// </summary>
        private void actMoveDown_Click(object sender, EventArgs e)
        {
            var index = ListView.SelectedIndices[0];
            Swap(index, index + 1);
        }

        /// <summary>
        /// Removing and reinserting moves the item by one place; for example, [A,B,C] with sel 1
        /// and another 0 becomes [A,C], then [B,A,C]. Reselecting the moved row lets repeated
        /// clicks keep moving the same strategy.
        /// </summary>
        void Swap(int sel, int another)
        {
            var strategy = ListView.List[sel];
            ListView.List.RemoveAt(sel);
            ListView.List.Insert(another, strategy);

            ListView.SelectedIndices.Clear();
            ListView.SelectedIndices.Add(another);
        }

        /// <summary>
        /// actInsert is enabled only when an available strategy is selected, so SelectedItems[0]
        /// exists.
        /// </summary>
        private void actInsert_Click(object sender, EventArgs e)
        {
            AddStrategy(lvStrategyList.SelectedItems[0].Text);
        }

        /// <summary>
        /// The loop enables or disables every child of the group except the checkbox itself, so the
        /// two handlers below must run afterwards to turn off controls whose radio button is not
        /// chosen.
        /// </summary>
        private void chkIntrabarBackTest_CheckedChanged(object sender, EventArgs e)
        {
            foreach (var child in gbIntrabar.Controls)
                if (child != chkIntrabarBackTest)
                    ((Control)child).Enabled = chkIntrabarBackTest.Checked;

            if (_strategyHost.MasterSeries.CurrentTimeframe.Unit == BarUnit.Ticks)
                rbResolutionMinutes.Enabled = false;

            rbResolutionMinutes_CheckedChanged(null, null);
            rbResolutionTicks_CheckedChanged(null, null);
        }

        /// <summary>
        /// The resolution value applies only to the minutes option with intrabar testing on.
        /// </summary>
        private void rbResolutionMinutes_CheckedChanged(object sender, EventArgs e)
        {
            nudIntraResolution.Enabled = rbResolutionMinutes.Checked && chkIntrabarBackTest.Checked;
        }

        private void rbCommCustom_CheckedChanged(object sender, EventArgs e)
        {
            nudCustomComm.Enabled = rbCommCustom.Checked;
        }

        /// <summary>
        /// Realistic limits apply only to tick resolution with intrabar testing on.
        /// </summary>
        private void rbResolutionTicks_CheckedChanged(object sender, EventArgs e)
        {
            chkRealisticLimits.Enabled = rbResolutionTicks.Checked && chkIntrabarBackTest.Checked;
        }

        /// <summary>
        /// Disposes the designer container, which owns the action list and both context menus.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private IContainer components;
        private BRIRETO.WinForms.ActionList.ActionList actionList;
        private BRIRETO.WinForms.ActionList.ActionGroup groupGeneral;
        private Panel panel1;
        private ContextMenuStrip contextMenuStrip;
        private BRIRETO.WinForms.ActionList.Action actEditProps;
        private BRIRETO.WinForms.ActionList.Action actRemove;
        private BRIRETO.WinForms.ActionList.Action actSwitchStatus;
        private Button btnOK;
        private Button btnBackTest;
        private Button btnCancel;
        private SplitContainer splitContainer1;
        private StrategyExtListView ListView;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem switchStatuesToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ListView lvStrategyList;
        private Panel panel3;
        private Label label3;
        private BRIRETO.WinForms.ActionList.Action actEditCode;
        private ToolStripMenuItem openCodeEditorToolStripMenuItem;
        private Button btnCodeEditor;
        private ToolStrip toolStrip;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton4;
        private ToolStripSeparator toolStripSeparator1;
        private BRIRETO.WinForms.ActionList.Action actMoveUp;
        private BRIRETO.WinForms.ActionList.Action actMoveDown;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem moveUpToolStripMenuItem;
        private ToolStripMenuItem moveDownToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButton5;
        private ToolStripButton toolStripButton6;
        private BRIRETO.WinForms.ActionList.ActionGroup groupAvailableStrategies;
        private BRIRETO.WinForms.ActionList.Action actInsert;
        private ContextMenuStrip menuRight;
        private ToolStripMenuItem insertToolStripMenuItem;
        private ToolStripMenuItem openCodeToolStripMenuItem;
        private TabControl tabControl;
        private TabPage tabPage1;
        private NumericUpDown nudTradeSize;
        private Label label5;
        private PyramidingCombo cmbPyramiding;
        private Label label4;
        private AccountOrBlockCombo accountOrBlockCombo;
        private Label label2;
        private ExecutionModeCombo cmbExecutionMode;
        private Label label1;
        private TabPage tabPage2;
        private BackTestPeriodUnitCombo cmbBackTestPeriodUnit;
        private NumericUpDown nudBackTestPeriod;
        private Label label8;
        private NumericUpDown nudCustomComm;
        private RadioButton rbCommCustom;
        private RadioButton rbCommStandard;
        private Label label9;
        private Label label10;
        private Label label11;
        private NumericUpDown nudInitialCash;
        private TabPage tpSync;
        private CheckBox chkSyncPosition;
        private Label label12;
        private CheckBox chkEnoughData;
        private CheckBox chkSyncWorkingOrders;
        private CheckBox chkSyncAutoSwitch;
        private NumericUpDown nudSlippage;
        private Label label13;
        private Label label14;
        private GroupBox gbIntrabar;
        private RadioButton rbResolutionTicks;
        private RadioButton rbResolutionMinutes;
        private Label label7;
        private NumericUpDown nudIntraResolution;
        private Label label6;
        private CheckBox chkIntrabarBackTest;
        private CheckBox chkRealisticLimits;
        private CheckBox chkConfirmations;
        private CheckBox chkWithSound;

        /// <summary>
        /// Builds the layout from resources. Each menu item, toolbar button and btnCodeEditor is
        /// bound by name to an action with SetAction, so one Enabled change in actionList_Update
        /// reaches all of them. The strategy list view is virtual, single-select and accepts drops,
        /// and the available-strategies list starts item drags.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ManageStrategiesDialog));
            this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
            this.groupGeneral = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actEditProps = new BRIRETO.WinForms.ActionList.Action();
            this.actRemove = new BRIRETO.WinForms.ActionList.Action();
            this.actSwitchStatus = new BRIRETO.WinForms.ActionList.Action();
            this.actEditCode = new BRIRETO.WinForms.ActionList.Action();
            this.actMoveUp = new BRIRETO.WinForms.ActionList.Action();
            this.actMoveDown = new BRIRETO.WinForms.ActionList.Action();
            this.groupAvailableStrategies = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actInsert = new BRIRETO.WinForms.ActionList.Action();
            this.editToolStripMenuItem = new ToolStripMenuItem();
            this.switchStatuesToolStripMenuItem = new ToolStripMenuItem();
            this.removeToolStripMenuItem = new ToolStripMenuItem();
            this.openCodeEditorToolStripMenuItem = new ToolStripMenuItem();
            this.btnCodeEditor = new Button();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripButton2 = new ToolStripButton();
            this.toolStripButton3 = new ToolStripButton();
            this.toolStripButton4 = new ToolStripButton();
            this.moveUpToolStripMenuItem = new ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripButton5 = new ToolStripButton();
            this.toolStripButton6 = new ToolStripButton();
            this.insertToolStripMenuItem = new ToolStripMenuItem();
            this.openCodeToolStripMenuItem = new ToolStripMenuItem();
            this.panel1 = new Panel();
            this.btnCancel = new Button();
            this.btnBackTest = new Button();
            this.btnOK = new Button();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.splitContainer1 = new SplitContainer();
            this.ListView = new StrategyExtListView();
            this.toolStrip = new ToolStrip();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.lvStrategyList = new System.Windows.Forms.ListView();
            this.menuRight = new ContextMenuStrip(this.components);
            this.panel3 = new Panel();
            this.label3 = new Label();
            this.tabControl = new TabControl();
            this.tabPage1 = new TabPage();
            this.chkConfirmations = new CheckBox();
            this.nudTradeSize = new NumericUpDown();
            this.label5 = new Label();
            this.cmbPyramiding = new PyramidingCombo();
            this.label4 = new Label();
            this.accountOrBlockCombo = new AccountOrBlockCombo();
            this.label2 = new Label();
            this.cmbExecutionMode = new ExecutionModeCombo();
            this.label1 = new Label();
            this.tabPage2 = new TabPage();
            this.gbIntrabar = new GroupBox();
            this.chkRealisticLimits = new CheckBox();
            this.rbResolutionTicks = new RadioButton();
            this.rbResolutionMinutes = new RadioButton();
            this.label7 = new Label();
            this.nudIntraResolution = new NumericUpDown();
            this.label6 = new Label();
            this.chkIntrabarBackTest = new CheckBox();
            this.label14 = new Label();
            this.nudSlippage = new NumericUpDown();
            this.label13 = new Label();
            this.label11 = new Label();
            this.nudInitialCash = new NumericUpDown();
            this.nudCustomComm = new NumericUpDown();
            this.label10 = new Label();
            this.rbCommCustom = new RadioButton();
            this.rbCommStandard = new RadioButton();
            this.label9 = new Label();
            this.cmbBackTestPeriodUnit = new BackTestPeriodUnitCombo();
            this.nudBackTestPeriod = new NumericUpDown();
            this.label8 = new Label();
            this.tpSync = new TabPage();
            this.chkSyncAutoSwitch = new CheckBox();
            this.chkEnoughData = new CheckBox();
            this.chkSyncWorkingOrders = new CheckBox();
            this.chkSyncPosition = new CheckBox();
            this.label12 = new Label();
            this.chkWithSound = new CheckBox();
            ((ISupportInitialize)(this.actionList)).BeginInit();
            this.panel1.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.menuRight.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((ISupportInitialize)(this.nudTradeSize)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.gbIntrabar.SuspendLayout();
            ((ISupportInitialize)(this.nudIntraResolution)).BeginInit();
            ((ISupportInitialize)(this.nudSlippage)).BeginInit();
            ((ISupportInitialize)(this.nudInitialCash)).BeginInit();
            ((ISupportInitialize)(this.nudCustomComm)).BeginInit();
            ((ISupportInitialize)(this.nudBackTestPeriod)).BeginInit();
            this.tpSync.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupGeneral);
            this.actionList.ActionGroups.Add(this.groupAvailableStrategies);
            this.actionList.DesignAtRuntime = false;
            this.actionList.Images = null;
            this.actionList.UpdateEnabled = true;
            this.actionList.Update += new EventHandler(this.actionList_Update);
            // 
            // groupGeneral
            // 
            this.groupGeneral.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
                this.actEditProps,
                this.actRemove,
                this.actSwitchStatus,
                this.actEditCode,
                this.actMoveUp,
                this.actMoveDown});
            this.groupGeneral.Name = "groupGeneral";
            resources.ApplyResources(this.groupGeneral, "groupGeneral");
            // 
            // actEditProps
            // 
            this.actEditProps.Image = ((Image)(resources.GetObject("actEditProps.Image")));
            this.actEditProps.IntroductionDate = new DateTime(2008, 4, 8, 16, 33, 49, 468);
            this.actEditProps.Name = "actEditProps";
            resources.ApplyResources(this.actEditProps, "actEditProps");
            this.actEditProps.Click += new EventHandler(this.actEdit_Click);
            // 
            // actRemove
            // 
            this.actRemove.Image = ((Image)(resources.GetObject("actRemove.Image")));
            this.actRemove.IntroductionDate = new DateTime(2008, 4, 8, 16, 34, 35, 578);
            this.actRemove.Name = "actRemove";
            resources.ApplyResources(this.actRemove, "actRemove");
            this.actRemove.Click += new EventHandler(this.actRemove_Click);
            // 
            // actSwitchStatus
            // 
            this.actSwitchStatus.Image = ((Image)(resources.GetObject("actSwitchStatus.Image")));
            this.actSwitchStatus.IntroductionDate = new DateTime(2008, 4, 8, 16, 34, 15, 562);
            this.actSwitchStatus.Name = "actSwitchStatus";
            resources.ApplyResources(this.actSwitchStatus, "actSwitchStatus");
            this.actSwitchStatus.Click += new EventHandler(this.actSwitchStatus_Click);
            // 
            // actEditCode
            // 
            this.actEditCode.Image = ((Image)(resources.GetObject("actEditCode.Image")));
            this.actEditCode.IntroductionDate = new DateTime(2008, 4, 14, 11, 51, 33, 218);
            this.actEditCode.Name = "actEditCode";
            resources.ApplyResources(this.actEditCode, "actEditCode");
            this.actEditCode.Click += new EventHandler(this.actEditCode_Click);
            // 
            // actMoveUp
            // 
            this.actMoveUp.Image = ((Image)(resources.GetObject("actMoveUp.Image")));
            this.actMoveUp.IntroductionDate = new DateTime(2008, 4, 15, 9, 40, 24, 656);
            this.actMoveUp.Name = "actMoveUp";
            resources.ApplyResources(this.actMoveUp, "actMoveUp");
            this.actMoveUp.Click += new EventHandler(this.actMoveUp_Click);
            // 
            // actMoveDown
            // 
            this.actMoveDown.Image = ((Image)(resources.GetObject("actMoveDown.Image")));
            this.actMoveDown.IntroductionDate = new DateTime(2008, 4, 15, 9, 40, 25, 218);
            this.actMoveDown.Name = "actMoveDown";
            resources.ApplyResources(this.actMoveDown, "actMoveDown");
            this.actMoveDown.Click += new EventHandler(this.actMoveDown_Click);
            // 
            // groupAvailableStrategies
            // 
            this.groupAvailableStrategies.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
                this.actInsert});
            this.groupAvailableStrategies.Name = "groupAvailableStrategies";
            resources.ApplyResources(this.groupAvailableStrategies, "groupAvailableStrategies");
            // 
            // actInsert
            // 
            this.actInsert.Image = ((Image)(resources.GetObject("actInsert.Image")));
            this.actInsert.IntroductionDate = new DateTime(2008, 4, 15, 9, 56, 31, 234);
            this.actInsert.Name = "actInsert";
            resources.ApplyResources(this.actInsert, "actInsert");
            this.actInsert.Click += new EventHandler(this.actInsert_Click);
            // 
            // editToolStripMenuItem
            // 
            this.actionList.SetAction(this.editToolStripMenuItem, "actEditProps");
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            // 
            // switchStatuesToolStripMenuItem
            // 
            this.actionList.SetAction(this.switchStatuesToolStripMenuItem, "actSwitchStatus");
            resources.ApplyResources(this.switchStatuesToolStripMenuItem, "switchStatuesToolStripMenuItem");
            this.switchStatuesToolStripMenuItem.Name = "switchStatuesToolStripMenuItem";
            // 
            // removeToolStripMenuItem
            // 
            this.actionList.SetAction(this.removeToolStripMenuItem, "actRemove");
            resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            // 
            // openCodeEditorToolStripMenuItem
            // 
            this.actionList.SetAction(this.openCodeEditorToolStripMenuItem, "actEditCode");
            resources.ApplyResources(this.openCodeEditorToolStripMenuItem, "openCodeEditorToolStripMenuItem");
            this.openCodeEditorToolStripMenuItem.Name = "openCodeEditorToolStripMenuItem";
            // 
            // btnCodeEditor
            // 
            this.actionList.SetAction(this.btnCodeEditor, "actEditCode");
            resources.ApplyResources(this.btnCodeEditor, "btnCodeEditor");
            this.btnCodeEditor.Name = "btnCodeEditor";
            this.btnCodeEditor.TabStop = false;
            this.btnCodeEditor.UseVisualStyleBackColor = true;
            // 
            // toolStripButton1
            // 
            this.actionList.SetAction(this.toolStripButton1, "actEditProps");
            this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            // 
            // toolStripButton2
            // 
            this.actionList.SetAction(this.toolStripButton2, "actRemove");
            this.toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            // 
            // toolStripButton3
            // 
            this.actionList.SetAction(this.toolStripButton3, "actSwitchStatus");
            this.toolStripButton3.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
            this.toolStripButton3.Name = "toolStripButton3";
            // 
            // toolStripButton4
            // 
            this.actionList.SetAction(this.toolStripButton4, "actEditCode");
            this.toolStripButton4.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton4, "toolStripButton4");
            this.toolStripButton4.Name = "toolStripButton4";
            // 
            // moveUpToolStripMenuItem
            // 
            this.actionList.SetAction(this.moveUpToolStripMenuItem, "actMoveUp");
            resources.ApplyResources(this.moveUpToolStripMenuItem, "moveUpToolStripMenuItem");
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            // 
            // moveDownToolStripMenuItem
            // 
            this.actionList.SetAction(this.moveDownToolStripMenuItem, "actMoveDown");
            resources.ApplyResources(this.moveDownToolStripMenuItem, "moveDownToolStripMenuItem");
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            // 
            // toolStripButton5
            // 
            this.actionList.SetAction(this.toolStripButton5, "actMoveUp");
            this.toolStripButton5.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton5, "toolStripButton5");
            this.toolStripButton5.Name = "toolStripButton5";
            // 
            // toolStripButton6
            // 
            this.actionList.SetAction(this.toolStripButton6, "actMoveDown");
            this.toolStripButton6.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton6, "toolStripButton6");
            this.toolStripButton6.Name = "toolStripButton6";
            // 
            // insertToolStripMenuItem
            // 
            this.actionList.SetAction(this.insertToolStripMenuItem, "actInsert");
            resources.ApplyResources(this.insertToolStripMenuItem, "insertToolStripMenuItem");
            this.insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            // 
            // openCodeToolStripMenuItem
            // 
            this.actionList.SetAction(this.openCodeToolStripMenuItem, "actEditCode");
            resources.ApplyResources(this.openCodeToolStripMenuItem, "openCodeToolStripMenuItem");
            this.openCodeToolStripMenuItem.Name = "openCodeToolStripMenuItem";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCodeEditor);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnBackTest);
            this.panel1.Controls.Add(this.btnOK);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnBackTest
            // 
            resources.ApplyResources(this.btnBackTest, "btnBackTest");
            this.btnBackTest.Name = "btnBackTest";
            this.btnBackTest.UseVisualStyleBackColor = true;
            this.btnBackTest.Click += new EventHandler(this.btnBackTest_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.editToolStripMenuItem,
                this.openCodeEditorToolStripMenuItem,
                this.switchStatuesToolStripMenuItem,
                this.toolStripMenuItem1,
                this.removeToolStripMenuItem,
                this.toolStripMenuItem2,
                this.moveUpToolStripMenuItem,
                this.moveDownToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.ListView);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip);
            this.splitContainer1.Panel2.Controls.Add(this.lvStrategyList);
            this.splitContainer1.Panel2.Controls.Add(this.panel3);
            // 
            // ListView
            // 
            this.ListView.AllowColumnReorder = true;
            this.ListView.AllowDrop = true;
            this.ListView.ContextMenuStrip = this.contextMenuStrip;
            this.ListView.CustomColor = CustomColor.Fore;
            resources.ApplyResources(this.ListView, "ListView");
            this.ListView.FullRowSelect = true;
            this.ListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.ListView.MultiSelect = false;
            this.ListView.Name = "ListView";
            this.ListView.SelectedObject = null;
            this.ListView.SortColumn = "";
            this.ListView.SortReverse = true;
            this.ListView.UseCompatibleStateImageBehavior = false;
            this.ListView.View = View.Details;
            this.ListView.VirtualMode = true;
            this.ListView.DragDrop += new DragEventHandler(this.ListView_DragDrop);
            this.ListView.DragOver += new DragEventHandler(this.ListView_DragOver);
            this.ListView.DoubleClick += new EventHandler(this.ListView_DoubleClick);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.toolStripButton1,
                this.toolStripButton3,
                this.toolStripButton4,
                this.toolStripSeparator1,
                this.toolStripButton2,
                this.toolStripSeparator2,
                this.toolStripButton5,
                this.toolStripButton6});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // lvStrategyList
            // 
            this.lvStrategyList.ContextMenuStrip = this.menuRight;
            resources.ApplyResources(this.lvStrategyList, "lvStrategyList");
            this.lvStrategyList.MultiSelect = false;
            this.lvStrategyList.Name = "lvStrategyList";
            this.lvStrategyList.UseCompatibleStateImageBehavior = false;
            this.lvStrategyList.View = View.List;
            this.lvStrategyList.ItemDrag += new ItemDragEventHandler(this.lvStrategyList_ItemDrag);
            // 
            // menuRight
            // 
            this.menuRight.Items.AddRange(new ToolStripItem[] {
                this.insertToolStripMenuItem,
                this.openCodeToolStripMenuItem});
            this.menuRight.Name = "menuRight";
            resources.ApplyResources(this.menuRight, "menuRight");
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label3);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // label3
            // 
            this.label3.BackColor = SystemColors.GradientInactiveCaption;
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = SystemColors.ActiveCaptionText;
            this.label3.Name = "label3";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Controls.Add(this.tpSync);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Multiline = true;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.chkWithSound);
            this.tabPage1.Controls.Add(this.chkConfirmations);
            this.tabPage1.Controls.Add(this.nudTradeSize);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.cmbPyramiding);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.accountOrBlockCombo);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.cmbExecutionMode);
            this.tabPage1.Controls.Add(this.label1);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // chkConfirmations
            // 
            resources.ApplyResources(this.chkConfirmations, "chkConfirmations");
            this.chkConfirmations.Name = "chkConfirmations";
            this.chkConfirmations.UseVisualStyleBackColor = true;
            // 
            // nudTradeSize
            // 
            resources.ApplyResources(this.nudTradeSize, "nudTradeSize");
            this.nudTradeSize.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudTradeSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudTradeSize.Name = "nudTradeSize";
            this.nudTradeSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cmbPyramiding
            // 
            this.cmbPyramiding.DisabledBackColor = SystemColors.ButtonFace;
            this.cmbPyramiding.DisabledForeColor = SystemColors.GrayText;
            this.cmbPyramiding.DrawMode = DrawMode.OwnerDrawFixed;
            this.cmbPyramiding.DropDownHeight = 150;
            this.cmbPyramiding.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPyramiding.FormattingEnabled = true;
            resources.ApplyResources(this.cmbPyramiding, "cmbPyramiding");
            this.cmbPyramiding.Name = "cmbPyramiding";
            this.cmbPyramiding.SelectedValue = Pyramiding.Single;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // accountOrBlockCombo
            // 
            resources.ApplyResources(this.accountOrBlockCombo, "accountOrBlockCombo");
            this.accountOrBlockCombo.DisabledBackColor = SystemColors.ButtonFace;
            this.accountOrBlockCombo.DisabledForeColor = SystemColors.GrayText;
            this.accountOrBlockCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.accountOrBlockCombo.DropDownHeight = 150;
            this.accountOrBlockCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.accountOrBlockCombo.FormattingEnabled = true;
            this.accountOrBlockCombo.Name = "accountOrBlockCombo";
            this.accountOrBlockCombo.SelectedValue = null;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbExecutionMode
            // 
            this.cmbExecutionMode.DisabledBackColor = SystemColors.ButtonFace;
            this.cmbExecutionMode.DisabledForeColor = SystemColors.GrayText;
            this.cmbExecutionMode.DrawMode = DrawMode.OwnerDrawFixed;
            this.cmbExecutionMode.DropDownHeight = 150;
            this.cmbExecutionMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbExecutionMode.FormattingEnabled = true;
            resources.ApplyResources(this.cmbExecutionMode, "cmbExecutionMode");
            this.cmbExecutionMode.Name = "cmbExecutionMode";
            this.cmbExecutionMode.SelectedValue = ExecutionMode.None;
            this.cmbExecutionMode.SelectedIndexChanged += new EventHandler(this.cmbExecutionMode_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.gbIntrabar);
            this.tabPage2.Controls.Add(this.label14);
            this.tabPage2.Controls.Add(this.nudSlippage);
            this.tabPage2.Controls.Add(this.label13);
            this.tabPage2.Controls.Add(this.label11);
            this.tabPage2.Controls.Add(this.nudInitialCash);
            this.tabPage2.Controls.Add(this.nudCustomComm);
            this.tabPage2.Controls.Add(this.label10);
            this.tabPage2.Controls.Add(this.rbCommCustom);
            this.tabPage2.Controls.Add(this.rbCommStandard);
            this.tabPage2.Controls.Add(this.label9);
            this.tabPage2.Controls.Add(this.cmbBackTestPeriodUnit);
            this.tabPage2.Controls.Add(this.nudBackTestPeriod);
            this.tabPage2.Controls.Add(this.label8);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // gbIntrabar
            // 
            this.gbIntrabar.Controls.Add(this.chkRealisticLimits);
            this.gbIntrabar.Controls.Add(this.rbResolutionTicks);
            this.gbIntrabar.Controls.Add(this.rbResolutionMinutes);
            this.gbIntrabar.Controls.Add(this.label7);
            this.gbIntrabar.Controls.Add(this.nudIntraResolution);
            this.gbIntrabar.Controls.Add(this.label6);
            this.gbIntrabar.Controls.Add(this.chkIntrabarBackTest);
            resources.ApplyResources(this.gbIntrabar, "gbIntrabar");
            this.gbIntrabar.Name = "gbIntrabar";
            this.gbIntrabar.TabStop = false;
            // 
            // chkRealisticLimits
            // 
            resources.ApplyResources(this.chkRealisticLimits, "chkRealisticLimits");
            this.chkRealisticLimits.Name = "chkRealisticLimits";
            this.chkRealisticLimits.UseVisualStyleBackColor = true;
            // 
            // rbResolutionTicks
            // 
            resources.ApplyResources(this.rbResolutionTicks, "rbResolutionTicks");
            this.rbResolutionTicks.Name = "rbResolutionTicks";
            this.rbResolutionTicks.TabStop = true;
            this.rbResolutionTicks.UseVisualStyleBackColor = true;
            this.rbResolutionTicks.CheckedChanged += new EventHandler(this.rbResolutionTicks_CheckedChanged);
            // 
            // rbResolutionMinutes
            // 
            resources.ApplyResources(this.rbResolutionMinutes, "rbResolutionMinutes");
            this.rbResolutionMinutes.Name = "rbResolutionMinutes";
            this.rbResolutionMinutes.TabStop = true;
            this.rbResolutionMinutes.UseVisualStyleBackColor = true;
            this.rbResolutionMinutes.CheckedChanged += new EventHandler(this.rbResolutionMinutes_CheckedChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // nudIntraResolution
            // 
            resources.ApplyResources(this.nudIntraResolution, "nudIntraResolution");
            this.nudIntraResolution.Maximum = new decimal(new int[] { 720, 0, 0, 0 });
            this.nudIntraResolution.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudIntraResolution.Name = "nudIntraResolution";
            this.nudIntraResolution.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // chkIntrabarBackTest
            // 
            resources.ApplyResources(this.chkIntrabarBackTest, "chkIntrabarBackTest");
            this.chkIntrabarBackTest.Name = "chkIntrabarBackTest";
            this.chkIntrabarBackTest.UseVisualStyleBackColor = true;
            this.chkIntrabarBackTest.CheckedChanged += new EventHandler(this.chkIntrabarBackTest_CheckedChanged);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // nudSlippage
            // 
            this.nudSlippage.DecimalPlaces = 2;
            resources.ApplyResources(this.nudSlippage, "nudSlippage");
            this.nudSlippage.Name = "nudSlippage";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // nudInitialCash
            // 
            resources.ApplyResources(this.nudInitialCash, "nudInitialCash");
            this.nudInitialCash.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
            this.nudInitialCash.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudInitialCash.Name = "nudInitialCash";
            this.nudInitialCash.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // 
            // nudCustomComm
            // 
            this.nudCustomComm.DecimalPlaces = 2;
            resources.ApplyResources(this.nudCustomComm, "nudCustomComm");
            this.nudCustomComm.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudCustomComm.Name = "nudCustomComm";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // rbCommCustom
            // 
            resources.ApplyResources(this.rbCommCustom, "rbCommCustom");
            this.rbCommCustom.Name = "rbCommCustom";
            this.rbCommCustom.TabStop = true;
            this.rbCommCustom.UseVisualStyleBackColor = true;
            this.rbCommCustom.CheckedChanged += new EventHandler(this.rbCommCustom_CheckedChanged);
            // 
            // rbCommStandard
            // 
            resources.ApplyResources(this.rbCommStandard, "rbCommStandard");
            this.rbCommStandard.Name = "rbCommStandard";
            this.rbCommStandard.TabStop = true;
            this.rbCommStandard.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // cmbBackTestPeriodUnit
            // 
            this.cmbBackTestPeriodUnit.DisabledBackColor = SystemColors.ButtonFace;
            this.cmbBackTestPeriodUnit.DisabledForeColor = SystemColors.GrayText;
            this.cmbBackTestPeriodUnit.DrawMode = DrawMode.OwnerDrawFixed;
            this.cmbBackTestPeriodUnit.DropDownHeight = 150;
            this.cmbBackTestPeriodUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBackTestPeriodUnit.FormattingEnabled = true;
            resources.ApplyResources(this.cmbBackTestPeriodUnit, "cmbBackTestPeriodUnit");
            this.cmbBackTestPeriodUnit.Name = "cmbBackTestPeriodUnit";
            this.cmbBackTestPeriodUnit.SelectedValue = BackTestPeriodUnit.Day;
            // 
            // nudBackTestPeriod
            // 
            resources.ApplyResources(this.nudBackTestPeriod, "nudBackTestPeriod");
            this.nudBackTestPeriod.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudBackTestPeriod.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudBackTestPeriod.Name = "nudBackTestPeriod";
            this.nudBackTestPeriod.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tpSync
            // 
            this.tpSync.Controls.Add(this.chkSyncAutoSwitch);
            this.tpSync.Controls.Add(this.chkEnoughData);
            this.tpSync.Controls.Add(this.chkSyncWorkingOrders);
            this.tpSync.Controls.Add(this.chkSyncPosition);
            this.tpSync.Controls.Add(this.label12);
            resources.ApplyResources(this.tpSync, "tpSync");
            this.tpSync.Name = "tpSync";
            this.tpSync.UseVisualStyleBackColor = true;
            // 
            // chkSyncAutoSwitch
            // 
            resources.ApplyResources(this.chkSyncAutoSwitch, "chkSyncAutoSwitch");
            this.chkSyncAutoSwitch.Name = "chkSyncAutoSwitch";
            this.chkSyncAutoSwitch.UseVisualStyleBackColor = true;
            // 
            // chkEnoughData
            // 
            resources.ApplyResources(this.chkEnoughData, "chkEnoughData");
            this.chkEnoughData.Name = "chkEnoughData";
            this.chkEnoughData.UseVisualStyleBackColor = true;
            // 
            // chkSyncWorkingOrders
            // 
            resources.ApplyResources(this.chkSyncWorkingOrders, "chkSyncWorkingOrders");
            this.chkSyncWorkingOrders.Name = "chkSyncWorkingOrders";
            this.chkSyncWorkingOrders.UseVisualStyleBackColor = true;
            // 
            // chkSyncPosition
            // 
            resources.ApplyResources(this.chkSyncPosition, "chkSyncPosition");
            this.chkSyncPosition.Name = "chkSyncPosition";
            this.chkSyncPosition.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // chkWithSound
            // 
            resources.ApplyResources(this.chkWithSound, "chkWithSound");
            this.chkWithSound.Name = "chkWithSound";
            this.chkWithSound.UseVisualStyleBackColor = true;
            // 
            // ManageStrategiesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "ManageStrategiesDialog";
            this.ShowIcon = false;
            ((ISupportInitialize)(this.actionList)).EndInit();
            this.panel1.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.menuRight.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((ISupportInitialize)(this.nudTradeSize)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.gbIntrabar.ResumeLayout(false);
            this.gbIntrabar.PerformLayout();
            ((ISupportInitialize)(this.nudIntraResolution)).EndInit();
            ((ISupportInitialize)(this.nudSlippage)).EndInit();
            ((ISupportInitialize)(this.nudInitialCash)).EndInit();
            ((ISupportInitialize)(this.nudCustomComm)).EndInit();
            ((ISupportInitialize)(this.nudBackTestPeriod)).EndInit();
            this.tpSync.ResumeLayout(false);
            this.tpSync.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
