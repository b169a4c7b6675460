/*
 * Panel for strategy positions, built on QuickViewPanel with StrategyPositionExtListView; the only
 * thing it adds is an empty context menu strip, created by the designer code and attached to
 * ListView.
 */
using System.Xml.Serialization;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;
using BRIRETO.Utils;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Docking;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.Clients.WinForms.Panels.Positions;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Clients.WinForms.Classes.Global;
using System.ComponentModel;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    [BusinessPanel("Strategy Positions", SuperCategory = "Custom Indicators", DefaultShowTools = false, MultipleMode = MultipleMode.MultipleNoMenu )]
    public class StrategyPositionsPanel : QuickViewPanel<StrategyPositionExtListView>
    {
        /// <summary>
        /// Container that owns the context menu strip, which Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public StrategyPositionsPanel() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// The menu is created inside components so that it is disposed with the panel.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BRIRETO.Clients.Charts.Custom.Strategy.UI.StrategyPositionsPanel));
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // ListView
            // 
            this.ListView.ContextMenuStrip = this.contextMenuStrip;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // StrategyPositionsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "StrategyPositionsPanel";
            this.Controls.SetChildIndex(this.ListView, 0);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Holds no items here; its settings are loaded from resources.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
    }
}
