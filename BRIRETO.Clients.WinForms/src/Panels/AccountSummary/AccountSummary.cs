/*
 * Shows one IAccountOrBlock as a collapsible panel: a header holds the name label, a collapse icon
 * and a flow panel of summary controls, and below it sits a list area whose height subclasses
 * supply through DesiredHeight. Setting Account stores its spec and display name, then SetAccount
 * rebuilds the header controls from GetSummaryHeaderControls and fills them through
 * UpdateHeaderItem. Toggling Collapsed shows the summary row only while collapsed and resizes the
 * panel to either the header height or the header plus DesiredHeight. Header clicks are recorded
 * so SetupColumns can choose between header setup and row setup, while font and export are virtual
 * hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.Panels.AccountSummary
{
    public class AccountSummary : UserControl
    {
        /// <summary>
        /// Set only through SetLastClickedControl and read by IsHeaderLastClicked; it is separate
        /// from LastClickedControl, which header mouse-downs set and SetupColumns reads.
        /// </summary>
        protected Control _lastClickedControl;

        private IAccountOrBlock _account;
        private bool _allCurrencies;
        private bool _collapsed;
        protected Control LastClickedControl;
        private string _listFont;
        private string _accountSpec;

        private IContainer components;
        private PictureBox collapser;
        private Label lbName;
        protected SmoothPanel pnBack;
        protected SmoothPanel pnHeader;
        private BufferedFlowPanel flowHeaderPanel;

        public AccountSummary()
        {
            InitializeComponent();
        }

        public event EventHandler<EventArgs<Control>> HeaderSizeChanged;

        public event Action CollapsedChanged;

        [XmlSerializable]
        public string AccountSpec
        {
            get { return _accountSpec; }

            // This also overwrites the label text, so a restored layout shows the spec until an
            // Account supplies its DisplayName.
            set { _accountSpec = AccountDisplayName = value; }
        }

        public string AccountDisplayName
        {
            get { return lbName.Text; }
            set { lbName.Text = value; }
        }

        [XmlSerializable]
        public bool Collapsed
        {
            get { return _collapsed; }

            // The order is icon first, then visibility and height, then listeners, and finally the
            // label is refreshed from Account.
            set
            {
                _collapsed = value;

                collapser.Image = value ? Properties.Resources.tree_plus16x16 : Properties.Resources.tree_minus16x16;
                UpdateCollapsedState();
                RaiseCollapsedChanged();
                UpdateAccountDisplayName();
            }
        }

        internal bool IsHeaderLastClicked
        {
            get { return _lastClickedControl == flowHeaderPanel; }
        }

        public virtual void RefreshListView()
        {
            UpdateHeight();
        }

        private void RaiseCollapsedChanged()
        {
            var handler = CollapsedChanged;
            if (handler != null) handler();
        }

        [XmlSerializable]
        public string ListFont
        {
            get { return _listFont; }

            set
            {
                _listFont = value;

                // The raw string is kept even when it cannot be parsed, and a
                // NotSupportedException from the converter is swallowed, so SetupFont is not
                // called.
                try
                {
                    SetupFont((Font)Singleton<InvariantFontConverter>.Instance.ConvertFromString(_listFont));
                }
                catch (NotSupportedException)
                {
                }
            }
        }

        [XmlSerializable]
        public bool AllCurrencies
        {
            get { return _allCurrencies; }

            set
            {
                _allCurrencies = value;
                // The header is rebuilt only once an account exists, so a value restored before
                // Account is set is just stored.
                if (Account != null) SetAccount();
            }
        }

        public IAccountOrBlock Account
        {
            get { return _account; }

            set
            {
                // Assigning the same instance again does nothing, so no header rebuild happens.
                if (_account != value)
                {
                    _account = value;
                    // The AccountSpec setter puts the spec on the label first, and the next call
                    // replaces it with the account's DisplayName.
                    AccountSpec = _account.Spec;
                    UpdateAccountDisplayName();
                    SetAccount();
                }
            }
        }

        internal void SetLastClickedControl(Control control)
        {
            // Any control other than a ListView is treated as a click on the header row.
            _lastClickedControl = control is System.Windows.Forms.ListView ? control : flowHeaderPanel;
        }

        private void UpdateAccountDisplayName()
        {
            if (Account == null)
                return;

            AccountDisplayName = Account.DisplayName;
        }

        public virtual Type EntityType
        {
            get { return null; }
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            get { return base.ContextMenuStrip; }

            // The same menu goes on the label, the header and the summary row, so a right-click
            // anywhere in the header opens it.
            set { base.ContextMenuStrip = lbName.ContextMenuStrip = pnHeader.ContextMenuStrip = flowHeaderPanel.ContextMenuStrip = value; }
        }

        protected virtual int DesiredHeight
        {
            get { return 100; }
        }

        protected virtual void SetAccount()
        {
            // Header controls are rebuilt first so that UpdateAccount fills the new set, and
            // RecreateHeaderView also fills them once itself.
            RecreateHeaderView();
            UpdateAccount();
        }

        public virtual System.Windows.Forms.ListView ListView
        {
            get { return null; }
        }

        public FlowLayoutPanel HeaderPanel
        {
            get { return flowHeaderPanel; }
        }

        protected int GetListViewHeight(System.Windows.Forms.ListView lv)
        {
            if (lv == null) return 10;
            // A null or empty list gets a 10 pixel floor; otherwise every row is taken as tall as
            // the first, so 5 items of 17 pixels give 85.
            return lv.Items.Count == 0 ? 10 : lv.Items.Count * lv.Items[0].Bounds.Height;
        }

        public static AccountSummary Create(IAccountOrBlock account)
        {
            // Setting Account in the initializer runs SetAccount, so the returned panel already
            // has its header built.
            return new AccountSummaryFutures { Account = account };
        }

        public virtual void UpdateAccount()
        {
            // Layout is suspended so that updating many header controls triggers a single layout
            // pass.
            flowHeaderPanel.SuspendLayout();

            UpdateHeaderView();

            flowHeaderPanel.ResumeLayout();
        }

        protected virtual IEnumerable<Control> GetSummaryHeaderControls()
        {
            yield break;
        }

        private void RecreateHeaderView()
        {
            flowHeaderPanel.SuspendLayout();
            flowHeaderPanel.Controls.Clear();
            // The finally block resumes layout even if a subclass enumerator throws partway, and
            // the controls added up to that point stay in the panel.
            try
            {
                foreach (var ctrl in GetSummaryHeaderControls())
                {
                    // Each summary control forwards its mouse-downs as header clicks and reports
                    // its size changes through HeaderSizeChanged.
                    ctrl.MouseDown += HeaderMouseDown;
                    ctrl.SizeChanged += CtrlSizeChanged;
                    flowHeaderPanel.Controls.Add(ctrl);
                }
            }
            finally
            {
                flowHeaderPanel.ResumeLayout();
            }
            UpdateHeaderView();
        }

        private void CtrlSizeChanged(object sender, System.EventArgs e)
        {
            InvokeHeaderSizeChanged(new EventArgs<Control>((Control)sender));
        }

        private void InvokeHeaderSizeChanged(EventArgs<Control> e)
        {
            var handler = HeaderSizeChanged;
            if (handler != null) handler(this, e);
        }

        private void UpdateHeaderView()
        {
            // Values are pushed only while the summary row is visible, which UpdateCollapsedState
            // ties to Collapsed, so a hidden row is refilled when the panel is next collapsed.
            if (flowHeaderPanel.Visible && Account != null)
            {
                foreach (Control ctrl in flowHeaderPanel.Controls)
                {
                    UpdateHeaderItem(ctrl);
                }
            }
        }

        protected virtual void UpdateHeaderItem(Control control)
        {
        }

        private void UpdateCollapsedState()
        {
            // The summary row is shown when collapsed and takes the place of the hidden list.
            flowHeaderPanel.Visible = Collapsed;
            UpdateHeight();
            if (Collapsed) UpdateHeaderView();
        }

        protected void UpdateHeight()
        {
            // For example, a 24 pixel header with the base DesiredHeight of 100 gives 24 when
            // collapsed and 124 when expanded.
            Height = Collapsed ? pnHeader.Height : pnHeader.Height + DesiredHeight;
        }

        private void CollapserClick(object sender, System.EventArgs e)
        {
            Collapsed = !Collapsed;
        }

        protected virtual bool SetupHeader()
        {
            return false;
        }

        protected virtual void SetupRows()
        {
        }

        public virtual void ExportToClipboard()
        {
        }

        public virtual void ExportToCSV()
        {
        }

        protected virtual void SetupFont(Font newFont)
        {
        }

        public virtual void SetFont(Font newFont)
        {
            // Setting ListFont parses the string back and calls SetupFont if it can, and SetupFont
            // then runs again here with newFont itself.
            ListFont = Singleton<InvariantFontConverter>.Instance.ConvertToString(newFont);

            SetupFont(newFont);
        }

        public void SetupColumns()
        {
            // The choice follows the last header mouse-down: header setup rebuilds the summary
            // controls only when SetupHeader returns true, and otherwise row setup runs.
            if (LastClickedControl == flowHeaderPanel)
            {
                if (SetupHeader()) RecreateHeaderView();
            }
            else SetupRows();
        }

        private void HeaderMouseDown(object sender, MouseEventArgs e)
        {
            LastClickedControl = flowHeaderPanel;
            // The child's event is re-raised as this control's MouseDown, with its coordinates
            // still relative to the clicked child.
            OnMouseDown(e);
        }

        internal bool IsSuitableAccount(IAccountOrBlock account)
        {
            // The base EntityType is null, which never equals a runtime type, so there only a
            // matching spec qualifies, and the asset classes must also be equal.
            return (AccountSpec == account.Spec || EntityType == account.TotalBalance.GetType()) && AssetClass == AssetClassConditions.GetAssetClass(account);
        }

        internal bool IsSuitableAccountFuzzyAsset(IAccountOrBlock account)
        {
            var accountAssetClass = AssetClassConditions.GetAssetClass(account);
            // This is a looser asset test: the account's flags need only be a subset of this
            // panel's, so a panel without an account uses AssetClasses.All and accepts any class
            // contained in All.
            return (AccountSpec == account.Spec || EntityType == account.TotalBalance.GetType()) && (AssetClass & accountAssetClass) == accountAssetClass;
        }

        private AssetClasses AssetClass
        {
            get
            {
                return Account == null ? AssetClasses.All : AssetClassConditions.GetAssetClass(Account);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnHeader sits inside pnBack and holds the summary row, the name label and the collapse
        /// icon, with sizes and positions taken from resources. The header, label and summary row
        /// share HeaderMouseDown, and the icon starts as the minus image, which matches the
        /// expanded default.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountSummary));
            this.pnBack = new BRIRETO.WinForms.Controls.SmoothPanel();
            this.pnHeader = new BRIRETO.WinForms.Controls.SmoothPanel();
            this.flowHeaderPanel = new BRIRETO.WinForms.Controls.BufferedFlowPanel();
            this.collapser = new System.Windows.Forms.PictureBox();
            this.lbName = new System.Windows.Forms.Label();
            this.pnBack.SuspendLayout();
            this.pnHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.collapser)).BeginInit();
            this.SuspendLayout();
            // 
            // pnBack
            // 
            this.pnBack.BackColor = System.Drawing.Color.Transparent;
            this.pnBack.BackgroundColor = System.Drawing.SystemColors.Window;
            this.pnBack.BackgroundColor2 = System.Drawing.SystemColors.Window;
            this.pnBack.BorderColor = System.Drawing.Color.Gray;
            this.pnBack.BorderWidth = 1.5f;
            this.pnBack.Controls.Add(this.pnHeader);
            resources.ApplyResources(this.pnBack, "pnBack");
            this.pnBack.Name = "pnBack";
            this.pnBack.Radius = 1F;
            // 
            // pnHeader
            // 
            this.pnHeader.BackColor = System.Drawing.Color.Transparent;
            this.pnHeader.BackgroundColor = System.Drawing.SystemColors.Control;
            this.pnHeader.BackgroundColor2 = System.Drawing.SystemColors.Control;
            this.pnHeader.BorderColor = System.Drawing.Color.Gray;
            this.pnHeader.BorderWidth = 1.5f;
            this.pnHeader.Controls.Add(this.flowHeaderPanel);
            this.pnHeader.Controls.Add(this.lbName);
            this.pnHeader.Controls.Add(this.collapser);
            resources.ApplyResources(this.pnHeader, "pnHeader");
            this.pnHeader.Name = "pnHeader";
            this.pnHeader.Radius = 1F;
            this.pnHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderMouseDown);
            // 
            // flowHeaderPanel
            // 
            resources.ApplyResources(this.flowHeaderPanel, "flowHeaderPanel");
            this.flowHeaderPanel.Name = "flowHeaderPanel";
            this.flowHeaderPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderMouseDown);
            // 
            // collapser
            // 
            this.collapser.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.tree_minus16x16;
            resources.ApplyResources(this.collapser, "collapser");
            this.collapser.Name = "collapser";
            this.collapser.TabStop = false;
            this.collapser.Click += new System.EventHandler(this.CollapserClick);
            // 
            // lbName
            // 
            this.lbName.AutoEllipsis = true;
            resources.ApplyResources(this.lbName, "lbName");
            this.lbName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbName.Name = "lbName";
            this.lbName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderMouseDown);
            // 
            // AccountSummary
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnBack);
            this.Name = "AccountSummary";
            this.pnBack.ResumeLayout(false);
            this.pnHeader.ResumeLayout(false);
            this.pnHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.collapser)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
