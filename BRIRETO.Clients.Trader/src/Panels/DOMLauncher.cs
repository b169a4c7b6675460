/*
 * Shows nine launcher items, one per DOM slot, and keeps their settings in the shared
 * configuration list. On load, each slot's options come from an open DOM panel at that launch
 * position. Failing that, they come from the saved list, and otherwise from fresh defaults. The
 * list is rebuilt in slot order and a Clear All button is appended. On hide, the list is replaced
 * with the items' current options.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LanguageExt;
using BRIRETO.Clients.Trader.Classes;
using BRIRETO.Clients.WinForms.Classes.PanelAccessibility;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Clients.Trader.Controls;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.Trader.Panels
{
	[BusinessPanel("Depth Of Market Order Entry", MultipleMode = MultipleMode.Single
		, SuperCategory = "Repeating Orders", TabHeader = "DOM", Order = 4)]
	[DomEnabledPanel]
	public class DOMLauncher : BasePanel
	{

		#region Private constants
        /// <summary>
        /// Number of launcher slots; launch positions run from 0 to 8.
        /// </summary>
        private const int NumDoms = 9;
		#endregion

		#region Private fields
		private IContainer components;
		private FlowLayoutPanel flp;
		private BRIRETO.WinForms.ActionList.ActionGroup agDefault;
		private BRIRETO.WinForms.ActionList.Action actClearAll;
		#endregion

        public DOMLauncher()
		{
			InitializeComponent();
		}

		#region Private properties

		/// <summary>
		/// Returns the list held by Config.Instance, so edits here change the stored configuration
		/// itself.
		/// </summary>
		List<DomOptions> DOMs
		{
			get
			{
				return Config.Instance.DOMs;
			}
		}

		#endregion

		#region Event handlers

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );

			if( !DesignMode ) {
				FillDOMs();
			}
		}

		protected override void OnHide()
		{
			base.OnHide();

			// Items whose startup contract is null or empty are not saved back.
			DOMs.Clear();
			DOMs.AddRange( flp.Controls.OfType<DOMLauncherItemControl>().Select( ctrl => ctrl.DomOptions )
				.Where( domOptions => !string.IsNullOrEmpty( domOptions.StartupContract ) ) );
		}

		#endregion

		#region Private methods

		private void FillDOMs()
		{
			// The copy is taken first because the live list is emptied and refilled below.
			List<DomOptions> oldDOMs = DOMs.ToList();
			DOMs.Clear();
			int Width = 0;

			for( int idx = 0; idx < NumDoms; idx++ ) {
				Option<DOMPanel> existingPanel = ViewManager.Manager.GetPanels<DOMPanel>()
					.Find( panel => panel.Options.LaunchPosition == idx );

				// For example, slot 3 with no open panel and no saved entry gets new options with
				// LaunchPosition 3.
				DomOptions domOption =
					existingPanel.Map( panel => panel.Options ).OrElse( () => oldDOMs.OptionFind( opt => opt.LaunchPosition == idx ) )
						.IfNone( () => new DomOptions { LaunchPosition = idx } );

				DOMs.Add( domOption );
				DOMLauncherItemControl ctrl = new DOMLauncherItemControl( domOption );
				flp.Controls.Add( ctrl );
                // Only the last item's width is kept; it is used to place the button below.
                Width = ctrl.Width;
			}

            Button btnClearAll = new Button {Name = "btnClearAll"};
	        actionList.SetAction(btnClearAll, "actClearAll");
            flp.Controls.Add(btnClearAll);
            // The left margin lines the button's right edge up with an item's width: an item width
            // of 300 and a button width of 75 give a margin of 225, floored at 0.
            btnClearAll.Margin = new Padding(Math.Max(0, Width - btnClearAll.Width), btnClearAll.Margin.Top, btnClearAll.Margin.Right,
                btnClearAll.Margin.Bottom);
		}

		private void actClearAll_Click( object sender, EventArgs e )
		{
			// The type filter skips the Clear All button.
			foreach( DOMLauncherItemControl ctrl in flp.Controls.OfType<DOMLauncherItemControl>() ) {
				ctrl.Clear();
			}
		}

		#endregion

		#region IDisposable implementation

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Designer methods

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DOMLauncher));
			this.flp = new System.Windows.Forms.FlowLayoutPanel();
			this.agDefault = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actClearAll = new BRIRETO.WinForms.ActionList.Action();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.agDefault);
			// 
			// flp
			// 
			resources.ApplyResources(this.flp, "flp");
			this.flp.Name = "flp";
			// 
			// agDefault
			// 
			this.agDefault.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actClearAll});
			this.agDefault.Name = "agDefault";
			resources.ApplyResources(this.agDefault, "agDefault");
			// 
			// actClearAll
			// 
			this.actClearAll.Name = "actClearAll";
			resources.ApplyResources(this.actClearAll, "actClearAll");
			this.actClearAll.Click += new System.EventHandler(this.actClearAll_Click);
			// 
			// DOMLauncher
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.flp);
			this.MinimumSize = new System.Drawing.Size(500, 200);
			this.Name = "DOMLauncher";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

	}
}
