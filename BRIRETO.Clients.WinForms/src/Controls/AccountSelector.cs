/*
 * Shows a menu-strip drop-down for choosing an account or allocation block of the asset class
 * derived from AssetPolicyType, and keeps it in step with Hub.Accounts. Outside design mode the
 * constructor subscribes to login completion and to changes of the hub's allocation blocks and
 * selected multi-asset entry; these either rebuild the cases through ReloadAccounts or replace the
 * selection. The AccountOrBlock setter writes actSelectAccount.SelectedCase and raises
 * SelectedAccountChanged. The action list's Update callback refreshes visibility, enabled state
 * and caption, and CaseDetails marks the checked case.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class AccountSelector : System.Windows.Forms.UserControl
    {
        private AssetPolicyType _assetPolicyType;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem accountToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.ActionList actionList;
        private BRIRETO.WinForms.ActionList.ActionGroup actionGroup1;
        private BRIRETO.WinForms.ActionList.Action actSelectAccount;

        public event Action<IAccountOrBlock> SelectedAccountChanged; 

        public AccountSelector()
        {
            InitializeComponent();
            // Subscriptions are made only at run time; Dispose removes the same three handlers.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                Global.Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
                Hub.Accounts.SelectedMultiAssetAob.PropertyChanged += HubSelectedAccountChanged;
                Hub.Accounts.AllocationBlocks.PropertyChanged += HubAllocationBlocksChanged;
            }
        }

        public bool IsReadOnly { get; set; }

        private void TalriTia_OnLoginCompleted(Api.ITalriTia _, LoginCompleteEventArgs __)
        {
            ReloadAccounts();
        }

        private void HubAllocationBlocksChanged(System.Collections.Generic.IReadOnlyList<Api.Allocation.IAllocationBlock> _)
        {
            ReloadAccounts();
        }

        private void HubSelectedAccountChanged(IMultiAssetAccountOrBlock multiAssetAob)
        {
            // A null hub selection yields None; otherwise GetAob picks the entry for this
            // control's asset class, and Bind is used because GetAob itself returns an Option.
            AccountOrBlock = Optional(multiAssetAob).Bind(maAob => maAob.GetAob(AssetClass));
        }

        public Option<IAccountOrBlock> AccountOrBlock
        {
            get { return Optional(actSelectAccount.SelectedCase as IAccountOrBlock); }
            // An entry holding both a block and an account becomes a new block-only
            // AccountOrBlock, matching the form GetAllocationBlocks builds. None turns into null
            // through ValueUnsafe, clearing the selection, and the event fires on every set, even
            // with an unchanged or null value.
            set
            {
                actSelectAccount.SelectedCase = value.Map(aob =>
                {
                    if (aob.AllocationBlock == null || aob.Account == null)
                        return aob;
                    IAccountOrBlock newAob = new AccountOrBlock(aob.AllocationBlock);
                    return newAob;
                }).ValueUnsafe();
                OnSelectedAccountChanged(actSelectAccount.SelectedCase as IAccountOrBlock);
            }
        }

        /// <summary>
        /// Changing AssetPolicyType changes this value and so which blocks and accounts are loaded.
        /// </summary>
        private AssetClasses AssetClass => AssetClassConditions.GetPolicy(this.AssetPolicyType)
            .AssetClass;

        public AssetPolicyType AssetPolicyType
        {
            get { return _assetPolicyType; }
            set
            {
                // The field is stored before reloading because ReloadAccounts reads AssetClass
                // from it.
                _assetPolicyType = value;
                ReloadAccounts();
            }
        }

        public bool IsVisibleWhenSingleAccount { get; set; }

        private System.Collections.Generic.IEnumerable<IAccountOrBlock>
            GetAllocationBlocks(AssetClasses assetClass)
        {
            // Only blocks whose template gets an empty result from Validate and whose asset class
            // matches are offered; a null block list gives none. The query is lazy and runs when
            // GetAccountDisplayItems enumerates it.
            if (Hub.Accounts.AllocationBlocks.Value != null)
            {
                return Hub.Accounts.AllocationBlocks.Value
                    .Where(allocationBlock =>
                        Global.Client.Allocation
                            .Validate(Api.Allocation.AllocationBlockTemplate.Create(allocationBlock))
                            .IsEmpty())
                    .Select(allocationBlock => new AccountOrBlock(allocationBlock))
                    .Cast<IAccountOrBlock>()
                    .Where(accountOrBlock => accountOrBlock.GetAssetClass() == assetClass);
            }
            return Enumerable.Empty<IAccountOrBlock>();
        }

        private static System.Collections.Generic.IEnumerable<IAccountOrBlock>
            GetAccounts(AssetClasses assetClass)
        {
            return Hub.Accounts.GetAccounts(assetClass);
        }

        private IAccountOrBlock GetSeparator()
        {
            return null;
        }

        internal void ReloadAccounts()
        {
            var accountDisplayItems = GetAccountDisplayItems(AssetClass);
            actSelectAccount.Cases = null;
            actSelectAccount.Cases = accountDisplayItems;
            // The current pick is kept if it is still among the new cases; otherwise, or with no
            // pick, the hub's multi-asset selection supplies the entry for this asset class. If
            // the hub has no selection, nothing changes.
            if (AccountOrBlock.IsNone || !IsSelectedAccountAvailable)
            {
                Optional(Hub.Accounts.SelectedMultiAssetAob?.Value).IfSome(maAob => 
                    AccountOrBlock = maAob.GetAob(AssetClass));
            }
        }

        bool IsSelectedAccountAvailable
        {
            get
            {
                // Null entries from GetSeparator are skipped before Equals; the caller only
                // reaches here when a selection exists.
                return actSelectAccount.Cases.Cast<IAccountOrBlock>()
                    .Where(accountOrBlock => accountOrBlock != null)
                    .Any(accountOrBlock => accountOrBlock.Equals(AccountOrBlock.ValueUnsafe()));
            }
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            // Visibility counts AvailableAccountsSeparated, not the built case list. The caption
            // falls back to the first entry of the hub's multi-asset selection, then to "?".
            Visible = HasMultipleAccounts() || IsVisibleWhenSingleAccount;
            actSelectAccount.Enabled = !IsReadOnly && Global.Client.Connection.Aggregate.IsConnected;
            actSelectAccount.Text = Resources.Localize("&Account: {0}", AccountOrBlock
                .OrElse(() => Optional(Hub.Accounts.SelectedMultiAssetAob?.Value?.First.ValueUnsafe()))
                .Map(accountOrBlock => accountOrBlock.DisplayName)
                .IfNone("?"));
        }

        private System.Collections.Generic.IEnumerable<IAccountOrBlock> GetAccountDisplayItems(AssetClasses assetClass)
        {
            // Blocks come first, then one null entry only if any block was added, then plain
            // accounts; two blocks and three accounts give six entries, the third being null.
            var list = new System.Collections.Generic.List<IAccountOrBlock>();
            list.AddRange(GetAllocationBlocks(assetClass));
            if (list.Any())
                list.Add(GetSeparator());
            list.AddRange(GetAccounts(assetClass));
            return list;
        }

        private void actSelectAccount_CaseClick(Action sender, object @case)
        {
            // A case that is not an IAccountOrBlock, including the null entry, becomes None and
            // clears the selection.
            AccountOrBlock = Optional(@case as IAccountOrBlock);
        }

        private bool HasMultipleAccounts()
        {
            return Hub.Accounts.AvailableAccountsSeparated.Count() > 1;
        }

        private void actSelectAccount_CaseDetails(Action sender, BRIRETO.WinForms.ActionList.ActionCaseDetails details)
        {
            IAccountOrBlock accountOrBlock = details.Case as IAccountOrBlock;
            // With no selection every case is unchecked.
            details.Checked = AccountOrBlock.Map(aob=> aob.Equals(accountOrBlock)).IfNone(false);
        }

        protected virtual void OnSelectedAccountChanged(IAccountOrBlock e)
        {
            SelectedAccountChanged?.Invoke(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The handlers are removed so the hub and connection stop calling into the
                // disposed control.
                Hub.Accounts.AllocationBlocks.PropertyChanged -= HubAllocationBlocksChanged;
                Hub.Accounts.SelectedMultiAssetAob.PropertyChanged -= HubSelectedAccountChanged;
                Global.Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;

                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Binds accountToolStripMenuItem to actSelectAccount and wires the Update, CaseClick and
        /// CaseDetails handlers used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.accountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
            this.actionGroup1 = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actSelectAccount = new BRIRETO.WinForms.ActionList.Action();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.accountToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(83, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // accountToolStripMenuItem
            // 
            this.actionList.SetAction(this.accountToolStripMenuItem, "actSelectAccount");
            this.accountToolStripMenuItem.BackColor = System.Drawing.SystemColors.Control;
            this.accountToolStripMenuItem.Name = "accountToolStripMenuItem";
            this.accountToolStripMenuItem.Size = new System.Drawing.Size(75, 20);
            this.accountToolStripMenuItem.Text = "Account: ?";
            this.accountToolStripMenuItem.ToolTipText = "Account: ?";
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.actionGroup1);
            this.actionList.DesignAtRuntime = false;
            this.actionList.Images = null;
            this.actionList.UpdateEnabled = true;
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // actionGroup1
            // 
            this.actionGroup1.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actSelectAccount});
            this.actionGroup1.Name = "actionGroup1";
            this.actionGroup1.Text = "actionGroup1";
            // 
            // actSelectAccount
            // 
            this.actSelectAccount.CustomChecked = true;
            this.actSelectAccount.HasCases = true;
            this.actSelectAccount.IntroductionDate = new System.DateTime(2017, 7, 20, 2, 51, 6, 896);
            this.actSelectAccount.Name = "actSelectAccount";
            this.actSelectAccount.Text = "Account: ?";
            this.actSelectAccount.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actSelectAccount_CaseClick);
            this.actSelectAccount.CaseDetails += new BRIRETO.WinForms.ActionList.CaseDetailsEventHandler(this.actSelectAccount_CaseDetails);
            // 
            // AccountSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.menuStrip1);
            this.Name = "AccountSelector";
            this.Size = new System.Drawing.Size(83, 24);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
