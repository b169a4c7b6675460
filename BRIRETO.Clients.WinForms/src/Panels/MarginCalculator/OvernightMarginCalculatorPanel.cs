/*
 * Hosts a margin calculator page and a second page in portfolio view mode in a two-column table.
 * The second page is shown only after the calculator raises its compare event. While the panel is
 * shown, it re-resolves contracts on login and forwards a margin result only when it matches the
 * calculator's last request ID. Current is applied to the calculator on show and stored back on
 * hide. Switching compare mode resizes the columns, swaps the minimum size between single and
 * double width, and doubles or halves the top-level container's width once per change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Margin.Calculation;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.WinForms.Docking;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms;
using LanguageExt;
using BRIRETO.Api.Contracts;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtList;
using BRIRETO.Filtering.Fields;
using System.Xml.Serialization;
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Orders;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.Clients.WinForms.Classes.PanelAccessibility;
using BRIRETO.Common;
using BRIRETO.Filtering;

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
    [MarginCalculatorEntitledPanel, BusinessPanel("Margin Calculator", MultipleMode = MultipleMode.Single, DefaultShowTools = true)]
    public class OvernightMarginCalculatorPanel : BasePanel, IUpdateMinSize
    {
        #region Constructors and destructor

        public OvernightMarginCalculatorPanel()
        {
            InitializeComponent();
            mcpCalculator.ComparePortfolio += mcpCalculator_ComparePortfolio;
            var s = mcpCalculator.MinimumSize;
            // Adds 6 pixels of width to the page's minimum. For example, a page minimum of 300
            // gives 306, and the compare minimum is then 612 wide at the same height.
            _MinimumSize = new Size(s.Width + 6, s.Height);
            _DoubleMinimumSize = new Size(_MinimumSize.Width * 2, s.Height);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The calculator page fills this in OnHide, and it is applied back in OnShow.
        /// </summary>
        [XmlSerializable]
        public PortfolioDescription Current = new PortfolioDescription();

        private ITalriTia Client
        {
            get { return Global.Client; }
        }
         private readonly Size _MinimumSize;
        private readonly Size _DoubleMinimumSize;
        private bool _compareEnabled;
        private bool _widthDoubled;

        #endregion

        #region Private

        #region Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Starts with comparison off, which hides the portfolio page. This replaces the
            // designer's 270×260 minimum with _MinimumSize.
            SwitchPortfolioCompare(false);
        }
        protected override void OnShow()
        {
            base.OnShow();
            // Each subscription here has a matching unsubscription in OnHide, so repeated show and
            // hide cycles never attach a handler twice.
            Client.Margin.MarginCalculationCompleted += TalriTia_OnMarginCalculationCompleted;
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            mcpCalculator.contextMenuStrip = ContextMenuStrip;
            mcpCalculator.Apply(Current);
        }
        protected override void OnHide()
        {
            // The page state is stored before the handlers are removed, and before the base hide
            // runs.
            mcpCalculator.Store(Current);
            Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            Client.Margin.MarginCalculationCompleted -= TalriTia_OnMarginCalculationCompleted;
            base.OnHide();
        }
        private void TalriTia_OnLoginCompleted(ITalriTia sender, Api.Connection.LoginCompleteEventArgs e)
        {
            mcpCalculator.ResolveContracts();
        }
        private void TalriTia_OnMarginCalculationCompleted(ITalriTia sender, MarginCalculationCompletedEventArgs e)
        {
            // A result is filled in only when there is a last request and its ID equals the
            // result's RequestID. A missing ID maps to false, so results for any other request are
            // ignored.
            if (mcpCalculator.LastRequest.IsSome)
                if (mcpCalculator.LastRequestID.Map(id => id == e.Result.RequestID).IfNone(false))
                    mcpCalculator.FillCalculationResults(e.Result);
        }
        private void mcpCalculator_ComparePortfolio(object sender, BRIRETO.WinForms.Classes.EventArgs<bool> e)
        {
            SwitchPortfolioCompare(e.Value);
        }

        private void SwitchPortfolioCompare(Boolean compareEnabled)
        {
            mcpPortfolio.Visible = compareEnabled;
            _compareEnabled = compareEnabled;
            tlpPanel.SuspendLayout();
            try
            {
                // In compare mode the loop starts at column 0, giving both columns 50%. When
                // comparison is off, column 0 is left alone and the columns from 1 onward become
                // AutoSize, so the hidden portfolio column collapses.
                for (int i = compareEnabled ? 0 : 1; i < tlpPanel.ColumnStyles.Count; i++)
                {
                    var c = tlpPanel.ColumnStyles[i];
                    // The width of 50 only takes effect as a percentage. AutoSize ignores it.
                    c.Width = 50;
                    c.SizeType = compareEnabled ? SizeType.Percent : SizeType.AutoSize;
                }
                MinimumSize = compareEnabled ? _DoubleMinimumSize : _MinimumSize;
            }
            finally
            {
                // Layout is resumed in finally so it is never left suspended if an exception
                // occurs, and the top-level width is adjusted afterwards.
                tlpPanel.ResumeLayout();
                UpdateMinSize();
            }
        }

        #endregion

        #endregion

        #region Windows Form Designer generated code

        public void UpdateMinSize()
        {
            // Walks up to the outermost ancestor, the one whose Parent is null.
            var c = Parent;
            while (c != null && c.Parent != null)
                c = c.Parent;
            if (c != null)
            {
                // The width is captured before PropagateMinSize, so doubling or halving works from
                // the pre-propagation width.
                var w = c.Width;
                DockContainer.PropagateMinSize(this);
                // _widthDoubled records whether the container was already widened, so calls in the
                // same mode don't resize again. For example, 600 becomes 1200 on enable and goes
                // back to 600 on disable. Without an ancestor, nothing changes, including the
                // flag.
                if (_compareEnabled != _widthDoubled)
                {
                    c.Width = _compareEnabled ? w * 2 : w / 2;
                    _widthDoubled = _compareEnabled;
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the calculator in column 0 and the portfolio page in column 1, with the portfolio
        /// page set to PortfolioViewMode.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OvernightMarginCalculatorPanel));
            this.tlpPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mcpPortfolio = new BRIRETO.Clients.WinForms.Panels.MarginCalculator.MarginCalculatorPage();
            this.mcpCalculator = new BRIRETO.Clients.WinForms.Panels.MarginCalculator.MarginCalculatorPage();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.tlpPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpPanel
            // 
            resources.ApplyResources(this.tlpPanel, "tlpPanel");
            this.tlpPanel.Controls.Add(this.mcpPortfolio, 1, 0);
            this.tlpPanel.Controls.Add(this.mcpCalculator, 0, 0);
            this.tlpPanel.Name = "tlpPanel";
            // 
            // mcpPortfolio
            // 
            resources.ApplyResources(this.mcpPortfolio, "mcpPortfolio");
            this.mcpPortfolio.Name = "mcpPortfolio";
            this.mcpPortfolio.PortfolioViewMode = true;
            // 
            // mcpCalculator
            // 
            resources.ApplyResources(this.mcpCalculator, "mcpCalculator");
            this.mcpCalculator.Name = "mcpCalculator";
            // 
            // OvernightMarginCalculatorPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tlpPanel);
            this.MinimumSize = new System.Drawing.Size(270, 260);
            this.Name = "OvernightMarginCalculatorPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.tlpPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        private MarginCalculatorPage mcpCalculator;
        private MarginCalculatorPage mcpPortfolio;
        private TableLayoutPanel tlpPanel;
    }
}
