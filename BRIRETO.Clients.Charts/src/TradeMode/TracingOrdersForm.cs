/*
 * Shows a tracing service's orders in a dialog, where each row's check box sets that order's
 * Tracing flag and the toolbar edits, cancels or switches tracing. Selected rows are marked
 * through Inverse, cleared for every row on each selection change and on close, while
 * actionList_Update recomputes which actions apply.
 */
using System;
using System.Windows.Forms;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.TradeMode
{
	public class TracingOrdersForm : DialogBase
	{
		readonly TracingService TracingService;
		private System.ComponentModel.IContainer components;
		private TracedOrderListView listView;
		private ToolStrip toolStrip;
		private BRIRETO.WinForms.ActionList.ActionList actionList;
		private BRIRETO.WinForms.ActionList.ActionGroup actionGroup1;
		private BRIRETO.WinForms.ActionList.Action actEdit;
		private BRIRETO.WinForms.ActionList.Action actTracing;
		private BRIRETO.WinForms.ActionList.Action actCancel;
		private ToolStripButton toolStripButton1;
		private ToolStripButton toolStripButton2;
		private ToolStripButton toolStripButton4;

		public TracingOrdersForm(TracingService TracingService)
		{
			InitializeComponent();

			this.TracingService = TracingService;

			listView.List.AddRange(TracingService.OrderList);

			// Keeps the view in step with later changes to the service list; Dispose removes this
			// handler so the service stops calling into the closed form.
			TracingService.OrderList.ListChanged += listView.List.RaiseListChanged;
		}

		public static void Execute(TracingService TracingService)
		{
			using (var form = new TracingOrdersForm(TracingService))
            {
                form.ShowDialog();
            }
		}

		protected override void OnClosed(EventArgs e)
		{
			// Clears the Inverse marks so no order stays marked after the dialog closes.
			UnselectAll();

			base.OnClosed(e);
		}

		void UnselectAll()
		{
			foreach (var item in listView.List)
				item.Inverse = false;
		}

		private void listView_SelectedIndexChanged(object sender, EventArgs e)
		{
			UnselectAll();

			foreach (var item in listView.SelectedObjects)
				item.Inverse = true;
		}

		private void actTracing_Click(object sender, EventArgs e)
		{
			TracingService.Enabled = !TracingService.Enabled;
		}

		private void actCancel_Click(object sender, EventArgs e)
		{
			foreach (var item in listView.SelectedObjects)
				item.Cancel();

			// Raised once after all cancels so the view redraws every row.
			listView.List.RaiseListChanged();
		}

		private void actEdit_Click(object sender, EventArgs e)
		{
			TracedOrderForm.Execute(TracingService.Profile, listView.SelectedObject);
			// Runs after the modal edit form returns, so the row shows the edited values.
			listView.List.Changed(listView.SelectedObject);
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			var item = listView.SelectedObject;

			// Cancel needs a placed order that is not final; Edit also allows a row with no order
			// yet (Order null) but not a final one, so a row with a final-state order enables
			// neither.
			actCancel.Enabled = item != null && item.Order != null && !item.Order.IsFinalState;
			actEdit.Enabled = item != null && (item.Order == null || !item.Order.IsFinalState);
			actTracing.Checked = TracingService.Enabled;
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TracingService.OrderList.ListChanged -= listView.List.RaiseListChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingOrdersForm));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
            this.actionGroup1 = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actEdit = new BRIRETO.WinForms.ActionList.Action();
            this.actTracing = new BRIRETO.WinForms.ActionList.Action();
            this.actCancel = new BRIRETO.WinForms.ActionList.Action();
            this.listView = new BRIRETO.Clients.Charts.TradeMode.TracedOrderListView();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripButton4});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButton1
            // 
            this.actionList.SetAction(this.toolStripButton1, "actTracing");
            this.toolStripButton1.Checked = true;
            this.toolStripButton1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            // 
            // toolStripButton2
            // 
            this.actionList.SetAction(this.toolStripButton2, "actEdit");
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            // 
            // toolStripButton4
            // 
            this.actionList.SetAction(this.toolStripButton4, "actCancel");
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButton4, "toolStripButton4");
            this.toolStripButton4.Name = "toolStripButton4";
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
            this.actEdit,
            this.actTracing,
            this.actCancel});
            this.actionGroup1.Name = "actionGroup1";
            resources.ApplyResources(this.actionGroup1, "actionGroup1");
            // 
            // actEdit
            // 
            this.actEdit.Name = "actEdit";
            resources.ApplyResources(this.actEdit, "actEdit");
            this.actEdit.Click += new System.EventHandler(this.actEdit_Click);
            // 
            // actTracing
            // 
            this.actTracing.Checked = true;
            this.actTracing.Name = "actTracing";
            resources.ApplyResources(this.actTracing, "actTracing");
            this.actTracing.Click += new System.EventHandler(this.actTracing_Click);
            // 
            // actCancel
            // 
            this.actCancel.Name = "actCancel";
            resources.ApplyResources(this.actCancel, "actCancel");
            this.actCancel.Click += new System.EventHandler(this.actCancel_Click);
            // 
            // listView
            // 
            this.listView.AllowColumnReorder = true;
            this.listView.CheckBoxes = true;
            this.listView.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.listView, "listView");
            this.listView.FullRowSelect = true;
            this.listView.Name = "listView";
            this.listView.SelectedObject = null;
            this.listView.SortColumn = "TracedOrder";
            this.listView.SortReverse = false;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.VirtualMode = true;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // TracingOrdersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView);
            this.Controls.Add(this.toolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "TracingOrdersForm";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

	public class TracedOrderListView : BRIRETO.WinForms.ExtListView.ExtListView<TracedOrder, TracedOrderList, TracedOrderView>
	{
		protected override ListViewItem CreateItem(int index)
		{
			// Sets the row's check box from the order's Tracing flag each time the virtual list
			// builds that item.
			CheckObject(List[index], List[index].Tracing);

			return base.CreateItem(index);
		}
		protected override void OnItemCheck(ItemCheckEventArgs ice)
		{
			// Writes the new check state back to the order before the base handler runs.
			List[ice.Index].Tracing = ice.NewValue == CheckState.Checked;

			base.OnItemCheck(ice);
		}
	}

}
