/*
 * Shows a modeless window that lists the alerts of the chart's current profile and lets the user
 * create, edit, remove, enable and validate them. Each list row keeps its Alert in Tag, and
 * UpdateAlert is the one place that fills a row's columns from that alert. The list is rebuilt
 * from the profile's alert collection on load, and again whenever that collection raises Changed
 * with a sender that is not an Alert. When the sender is an Alert, only that alert's row is
 * refreshed. The create and remove handlers change only the profile's collection, never the list,
 * so the list depends on Changed to show those edits.
 */
using Tools = BRIRETO.WinForms.Classes.Tools;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.Charts.Alerts
{
	/// <summary>
	/// Form for managing alerts.
	/// </summary>
	internal class AlertsForm : DialogBase
	{
		#region Fields
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private ActionList actionList;
		private ActionGroup actionGroup1;
		private Action actNewAlert;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem newAlertToolStripMenuItem;
		/// <summary>
		/// Columns follow sub-item order 0 to 4: expression, message, sound, lifetime and trade
		/// action.
		/// </summary>
		private ListView listView;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader4;
		private ColumnHeader columnHeader5;
		private Action actRemoveAlert;
		private Action actEditAlert;
		private ToolStripMenuItem editToolStripMenuItem;
		private ToolStripMenuItem removeToolStripMenuItem;
		private Action actCheck;
		private ImageList imageList;
		private ToolStrip toolStrip;
		private ToolStripButton toolStripButton1;
		private ToolStripButton toolStripButton2;
		private ToolStripButton toolStripButton3;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButton4;
		private ColumnHeader columnHeader3;
		private ColumnHeader columnHeader2;
		/// <summary>
		/// The chart.
		/// </summary>
		private readonly ChartControl Chart;
		#endregion //Fields

		#region AlertsForm()
		/// <summary>
		/// Initializes a new instance of the <see cref="AlertsForm"/> class.
		/// </summary>
		public AlertsForm(ChartPanel ChartPanel)
		{
			InitializeComponent();
			Chart = ChartPanel.ChartControl;
			Text = ChartPanel.Text + " - " + Resources.Localize("Alerts");
			// Owner is the chart's form, and Show passes the panel's form as the owner as well.
			Owner = Chart.FindForm();
		}
		#endregion //AlertsForm()

		#region Show
		/// <summary>
		/// Shows the alerts of the specified chart panel.
		/// </summary>
		public static void Show(ChartPanel ChartPanel)
		{
			var a = new AlertsForm(ChartPanel);
			// Non-blocking; no reference to the new form is kept, so the form lives on through its
			// Changed subscription and its open window.
			a.Show(ChartPanel.FindForm());
		}
		#endregion //Show

		#region OnLoad
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Form.Load" /> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Skipped at design time so the designer never touches the chart profile.
			if (!DesignMode)
			{
				Reload();
				// Paired with the removal in OnClosed; without that removal, the collection would
				// keep this form referenced after it closes.
				Chart.CurrentProfile.Alerts.Changed += Alerts_Changed;
			}
		}
		#endregion //OnLoad

		#region AutoResize
		private void AutoResize()
		{
			listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
		}
		#endregion //AutoResize

		#region Reload
		void Reload()
		{
			// Stops repainting while every row is rebuilt; the finally block restores it even if
			// adding a row throws.
			listView.BeginUpdate();
			try
			{
				listView.Items.Clear();
				foreach (Alert a in Chart.CurrentProfile.Alerts.List)
				{
					// Passing false keeps a full reload from changing the selection.
					Add(a, false);
				}
			}
			finally
			{
				listView.EndUpdate();
				AutoResize();
			}
		}
		#endregion //Reload

		#region Alerts_Changed
		void Alerts_Changed(object sender, EventArgs e)
		{
			// An Alert sender means one alert changed; any other sender means the whole list is
			// rebuilt.
			if (sender is Alert)
			{
				foreach (ListViewItem li in listView.Items)
				{
					// Matches by reference; if no row holds this alert, nothing is refreshed.
					if (li.Tag == sender)
					{
						UpdateAlert(li);
						return;
					}
				}
			}
			else
			{
				Reload();
			}
		}
		#endregion //Alerts_Changed

		#region OnClosed
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Form.Closed" /> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
		protected override void OnClosed(EventArgs e)
		{
			Chart.CurrentProfile.Alerts.Changed -= Alerts_Changed;
			base.OnClosed(e);
		}
		#endregion //OnClosed

		#region Add
		void Add(Alert Alert, bool AndSelect)
		{
			ListViewItem li = new ListViewItem();
			li.Text = string.Empty;
			// Four sub-items are added so that indexes 1 to 4 exist before UpdateAlert writes
			// them; index 0 is the item's own Text.
			li.SubItems.Add(string.Empty);
			li.SubItems.Add(string.Empty);
			li.SubItems.Add(string.Empty);
			li.SubItems.Add(string.Empty);
			li.Tag = Alert;
			UpdateAlert(li);
			listView.Items.Add(li);
			if (AndSelect)
			{
				li.Selected = true;
				li.EnsureVisible();
			}
		}
		#endregion //Add

		#region UpdateAlert
		void UpdateAlert(ListViewItem li)
		{
			Alert a = (Alert)li.Tag;
			li.Text = a.Expression.Text;
			li.SubItems[1].Text = a.PlaySoundOnly ? string.Empty : a.Message;
			string s = a.Sound;
			// A sound that is an existing file path shows as its bare name, so C:\s\Ding.wav
			// becomes Ding; any other value is shown as is.
			if (File.Exists(s))
				s = Path.GetFileNameWithoutExtension(s);
			li.SubItems[2].Text = s;
			string ss = a.Lifetime.ToString();
			// Example: a Reminder with MaxIterations 3, Timeout 60 and Iterations 1 shows its
			// lifetime followed by " 3 iters each 60 sec (1 times are reached)".
			if (a.Lifetime != AlertLifetime.Once)
			{
				ss += Resources.Localize(" {0} iters", a.MaxIterations);
				if (a.Lifetime == AlertLifetime.Reminder)
					ss += Resources.Localize(" each {0} sec", a.Timeout);
				if (a.Iterations > 0)
					ss += Resources.Localize(" ({0} times are reached)", a.Iterations);
			}
			li.SubItems[3].Text = ss;
			li.SubItems[4].Text = a.TradeAction.ToString();
			// For a row already in the list, a change here can raise ItemChecked, which writes the
			// same value back to the alert.
			li.Checked = a.Enabled;
			listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
		}
		#endregion //UpdateAlert

		#region Create
		void actNewAlert_Click(object sender, EventArgs e)
		{
			Alert a;
			if (ChartConfig.Instance.DefaultAlert != null)
			{
				// The configured template is cloned so that it is never shared, and the clone is
				// then pointed at this profile's collection.
				a = Tools.Clone(ChartConfig.Instance.DefaultAlert);
				a._Alerts = Chart.CurrentProfile.Alerts;
			}
			else
			{
				// With no template, the starter rule is High[1] < Close.
				a = new Alert(Chart.CurrentProfile.Alerts);
				a.Message = Resources.Localize("New Alert");
				a.Expression.Left = "High[1]";
				a.Expression.Right = "Close";
				a.Expression.Sign = "<";
			}
			// The alert is added only if the dialog is confirmed; on cancel it is dropped.
			if (AlertForm.Execute(a, Chart))
			{
				Chart.CurrentProfile.Alerts.Add(a);
			}
		}
		#endregion //Create

		#region listView_DoubleClick
		void listView_DoubleClick(object sender, EventArgs e)
		{
			actEditAlert.Execute();
		}
		#endregion //listView_DoubleClick

		#region actionList_Update
		void actionList_Update(object sender, EventArgs e)
		{
			// Edit, Remove and Check need a selection; New is always available.
			actCheck.Enabled = actRemoveAlert.Enabled = actEditAlert.Enabled = listView.SelectedIndices.Count > 0;
		}
		#endregion //actionList_Update

		#region Edit
		void actEditAlert_Click(object sender, EventArgs e)
		{
			// Only the first selected alert is edited.
			if (AlertForm.Execute((Alert)listView.SelectedItems[0].Tag, Chart) == true)
			{
				UpdateAlert(listView.SelectedItems[0]);
			}
		}
		#endregion //Edit

		#region listView_ItemChecked
		void listView_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			Alert a = (Alert)e.Item.Tag;
			bool check = e.Item.Checked;
			a.Enabled = e.Item.Checked;
			// If the alert stays disabled after being checked, the row is resynced so its checkbox
			// matches the alert again.
			if (check && !a.Enabled)
			{
				UpdateAlert(e.Item);
			}
		}
		#endregion //listView_ItemChecked

		#region Remove
		void actRemoveAlert_Click(object sender, EventArgs e)
		{
			var Alerts = new System.Collections.Generic.List<Alert>();
			// The alerts are collected before any removal, because removing can change the list
			// and its selection while they are being read.
			for (int i = listView.SelectedIndices.Count - 1; i >= 0; i--)
			{
				var ix = listView.SelectedIndices[i];
				var li = listView.Items[ix];
				Alerts.Add((Alert)li.Tag);
			}
			foreach (var a in Alerts)
			{
				Chart.CurrentProfile.Alerts.Remove(a);
			}
		}
		#endregion //Remove

		#region Check
		void actCheck_Click(object sender, EventArgs e)
		{
			bool r = true;
			foreach (ListViewItem li in listView.SelectedItems)
			{
				var a = (Alert)li.Tag;
				// Each selected alert is compiled against the current profile; each failure gets
				// its own message box, and the summary is shown only when none failed.
				a.Compile(Chart.CurrentProfile);
				if (a.Expression.LastError != null)
				{
					r = false;
					MessageDialog.AlertExceptionMessage(FindForm(), a.Expression.LastError, false);
				}
				// Every checked row is refreshed, whether its compile failed or not.
				UpdateAlert(li);
			}
			if (r)
				MessageDialog.AlertLocalized(FindForm(), "All selected alerts are valid");
		}
		#endregion //Check

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion //Dispose

		#region InitializeComponent
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertsForm));
			contextMenuStrip = new ContextMenuStrip(components);
			newAlertToolStripMenuItem = new ToolStripMenuItem();
			editToolStripMenuItem = new ToolStripMenuItem();
			removeToolStripMenuItem = new ToolStripMenuItem();
			actionList = new ActionList(components);
			actionGroup1 = new ActionGroup();
			actNewAlert = new Action();
			actEditAlert = new Action();
			actRemoveAlert = new Action();
			actCheck = new Action();
			imageList = new ImageList(components);
			toolStripButton1 = new ToolStripButton();
			toolStripButton2 = new ToolStripButton();
			toolStripButton3 = new ToolStripButton();
			toolStripButton4 = new ToolStripButton();
			listView = new ListView();
			columnHeader1 = new ColumnHeader();
			columnHeader4 = new ColumnHeader();
			columnHeader5 = new ColumnHeader();
			columnHeader3 = new ColumnHeader();
			columnHeader2 = new ColumnHeader();
			toolStrip = new ToolStrip();
			toolStripSeparator1 = new ToolStripSeparator();
			contextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			toolStrip.SuspendLayout();
			SuspendLayout();
			// 
			// contextMenuStrip
			// 
			contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            newAlertToolStripMenuItem,
            editToolStripMenuItem,
            removeToolStripMenuItem});
			contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(contextMenuStrip, "contextMenuStrip");
			// 
			// newAlertToolStripMenuItem
			// 
			actionList.SetAction(newAlertToolStripMenuItem, "actNewAlert");
			resources.ApplyResources(newAlertToolStripMenuItem, "newAlertToolStripMenuItem");
			newAlertToolStripMenuItem.Name = "newAlertToolStripMenuItem";
			// 
			// editToolStripMenuItem
			// 
			actionList.SetAction(editToolStripMenuItem, "actEditAlert");
			resources.ApplyResources(editToolStripMenuItem, "editToolStripMenuItem");
			editToolStripMenuItem.Name = "editToolStripMenuItem";
			// 
			// removeToolStripMenuItem
			// 
			actionList.SetAction(removeToolStripMenuItem, "actRemoveAlert");
			resources.ApplyResources(removeToolStripMenuItem, "removeToolStripMenuItem");
			removeToolStripMenuItem.Name = "removeToolStripMenuItem";
			// 
			// actionList
			// 
			actionList.ActionGroups.Add(actionGroup1);
			actionList.DesignAtRuntime = false;
			actionList.Images = imageList;
			actionList.UpdateEnabled = true;
			actionList.Update += new EventHandler(actionList_Update);
			// 
			// actionGroup1
			// 
			actionGroup1.Actions.AddRange(new Action[] {
            actNewAlert,
            actEditAlert,
            actRemoveAlert,
            actCheck});
			actionGroup1.Name = "actionGroup1";
			resources.ApplyResources(actionGroup1, "actionGroup1");
			// 
			// actNewAlert
			// 
			actNewAlert.ImageIndex = 3;
			actNewAlert.Name = "actNewAlert";
			resources.ApplyResources(actNewAlert, "actNewAlert");
			actNewAlert.Click += new EventHandler(actNewAlert_Click);
			// 
			// actEditAlert
			// 
			actEditAlert.ImageIndex = 0;
			actEditAlert.Name = "actEditAlert";
			resources.ApplyResources(actEditAlert, "actEditAlert");
			actEditAlert.Click += new EventHandler(actEditAlert_Click);
			// 
			// actRemoveAlert
			// 
			actRemoveAlert.ImageIndex = 2;
			actRemoveAlert.Name = "actRemoveAlert";
			resources.ApplyResources(actRemoveAlert, "actRemoveAlert");
			actRemoveAlert.Click += new EventHandler(actRemoveAlert_Click);
			// 
			// actCheck
			// 
			actCheck.ImageIndex = 1;
			actCheck.Name = "actCheck";
			resources.ApplyResources(actCheck, "actCheck");
			actCheck.Click += new EventHandler(actCheck_Click);
			// 
			// imageList
			// 
			imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			imageList.TransparentColor = Color.Transparent;
			imageList.Images.SetKeyName(0, "PROP.BMP");
			imageList.Images.SetKeyName(1, "SPELLING.BMP");
			imageList.Images.SetKeyName(2, "DELETE.BMP");
			imageList.Images.SetKeyName(3, "NEW.BMP");
			// 
			// toolStripButton1
			// 
			actionList.SetAction(toolStripButton1, "actNewAlert");
			toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(toolStripButton1, "toolStripButton1");
			toolStripButton1.Name = "toolStripButton1";
			// 
			// toolStripButton2
			// 
			actionList.SetAction(toolStripButton2, "actEditAlert");
			toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(toolStripButton2, "toolStripButton2");
			toolStripButton2.Name = "toolStripButton2";
			// 
			// toolStripButton3
			// 
			actionList.SetAction(toolStripButton3, "actRemoveAlert");
			toolStripButton3.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(toolStripButton3, "toolStripButton3");
			toolStripButton3.Name = "toolStripButton3";
			// 
			// toolStripButton4
			// 
			actionList.SetAction(toolStripButton4, "actCheck");
			toolStripButton4.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(toolStripButton4, "toolStripButton4");
			toolStripButton4.Name = "toolStripButton4";
			// 
			// listView
			// 
			listView.CheckBoxes = true;
			listView.Columns.AddRange(new ColumnHeader[] {
            columnHeader1,
            columnHeader4,
            columnHeader5,
            columnHeader3,
            columnHeader2});
			listView.ContextMenuStrip = contextMenuStrip;
			resources.ApplyResources(listView, "listView");
			listView.FullRowSelect = true;
			listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			listView.HideSelection = false;
			listView.Name = "listView";
			listView.UseCompatibleStateImageBehavior = false;
			listView.View = View.Details;
			listView.ItemChecked += new ItemCheckedEventHandler(listView_ItemChecked);
			listView.DoubleClick += new EventHandler(listView_DoubleClick);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(columnHeader1, "columnHeader1");
			// 
			// columnHeader4
			// 
			resources.ApplyResources(columnHeader4, "columnHeader4");
			// 
			// columnHeader5
			// 
			resources.ApplyResources(columnHeader5, "columnHeader5");
			// 
			// columnHeader3
			// 
			resources.ApplyResources(columnHeader3, "columnHeader3");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(columnHeader2, "columnHeader2");
			// 
			// toolStrip
			// 
			toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			toolStrip.Items.AddRange(new ToolStripItem[] {
            toolStripButton1,
            toolStripButton2,
            toolStripButton3,
            toolStripSeparator1,
            toolStripButton4});
			resources.ApplyResources(toolStrip, "toolStrip");
			toolStrip.Name = "toolStrip";
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(listView);
			Controls.Add(toolStrip);
			FormBorderStyle = FormBorderStyle.Sizable;
			MaximizeBox = true;
			Name = "AlertsForm";
			ShowIcon = false;
			contextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			toolStrip.ResumeLayout(false);
			toolStrip.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion //InitializeComponent
	}
}
