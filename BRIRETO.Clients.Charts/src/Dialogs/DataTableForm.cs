/*
 * Shows a chart panel's bars and indicator values in a virtual-mode list view, in a modeless
 * window owned by the panel's form. The table is filled when the form loads and rebuilt on Refresh
 * from the chart control as it is at that moment. Find asks for a date and selects the first row
 * at or after it, while Export writes the list to a CSV file through the list view. The Update
 * handler enables Find only when rows exist.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.WinForms.ExtListView;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.Charts.Dialogs
{
    internal class DataTableForm : DialogBase
    {
        private readonly ChartPanel ChartPanel;

        private IContainer components;
        private ChartListView listView;
        private ContextMenuStrip contextMenuStrip;
        private ActionList actionList;
        private ActionGroup actionGroup;
        private Action actFind;
        private Action actExport;
        private ToolStripMenuItem findToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem;
        private ImageList imageList;
        private Action actRefresh;
        private Action actFocus;
        private ToolStripMenuItem focusToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem refreshToolStripMenuItem;

        public DataTableForm(ChartPanel ChartPanel)
        {
            InitializeComponent();
            this.ChartPanel = ChartPanel;
            Text = ChartPanel.Text + " - " + Resources.Localize("Table View");
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Filling is skipped in design mode; at run time the table is built once the form
            // loads.
            if (!DesignMode)
                FillTable();
        }

        /// <summary>
        /// Read through the panel on each use, so every fill takes the panel's current chart
        /// control.
        /// </summary>
        private ChartControl Chart
        {
            get { return ChartPanel.ChartControl; }
        }


        public static void Execute(ChartPanel ChartPanel)
        {
            // The wait cursor covers construction and Show, and finally restores the previous
            // cursor even if either throws. Show returns at once, so the table stays open
            // alongside the chart.
            Cursor previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                DataTableForm frm = new DataTableForm(ChartPanel);
                frm.Show(ChartPanel.FindForm());
            }
            finally
            {
                Cursor.Current = previousCursor;
            }
        }

        private void listView_DoubleClick(object sender, EventArgs e)
        {
            actFocus.Execute();
        }

        private void actExport_Click(object sender, EventArgs e)
        {
            listView.ExportToCsvFile();
        }

        private void actFind_Click(object sender, EventArgs e)
        {
            // The date prompt starts from the selected row's time, or from today when no row is
            // selected. The time part is asked for only when the chart's interval is not daily.
            DateTime Time = DateTime.Today;
            if (listView.SelectedObject != null)
                Time = listView.SelectedObject.Time;
            if (InputDateTimeBox.Execute(this, !ChartPanel.State.Timeframe.IsDaily, ref Time))
            {
                // Scans in list order for the first bar whose time is at or after the entered one:
                // with bars at 10:00, 10:05 and 10:10, entering 10:03 selects 10:05. IndexOf maps
                // that item to its row, so the virtual item can be selected, focused and scrolled
                // into view.
                foreach (TimeframeItem item in listView.List)
                    if (item.Time >= Time)
                    {
                        listView.SelectedIndices.Clear();
                        int index = listView.List.IndexOf(item);
                        ListViewItem lvi = listView.Items[index];
                        lvi.Selected = true;
                        lvi.Focused = true;
                        lvi.EnsureVisible();
                        return;
                    }
                // Reached when every bar is earlier than the entered time.
                MessageDialog.AlertLocalized(FindForm(), "The required bar has been not found");
            }
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            // Returns early once the form is disposed, so the list view is not read after
            // disposal.
            if (IsDisposed)
                return;
            actFocus.Enabled = listView.SelectedObject != null;
            actFind.Enabled = listView.List.Count > 0;
        }

        private void actRefresh_Click(object sender, EventArgs e)
        {
            FillTable();
        }

        private void FillTable()
        {
            listView.BeginUpdate();
            try
            {
                // Setting the virtual size to zero first stops the view from requesting rows while
                // columns and data are rebuilt. ResetView and EndUpdate run in finally, so the
                // view is redrawn even if loading throws.
                listView.VirtualListSize = 0;
                listView.Columns.Clear();
                // Columns are cleared and rebuilt from the chart on every fill, so a refresh
                // reflects the chart as it is now rather than when the window opened.
                listView.ColumnView = new TimeframeView();
                listView.List.PreLoad(Chart);
                listView.CreateIndicatorColumns();
                listView.List.Load();
            }
            finally
            {
                listView.ResetView(); 
                listView.EndUpdate(); 
            }
        }

        private void actFocus_Click(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DataTableForm));
            contextMenuStrip = new ContextMenuStrip(components);
            findToolStripMenuItem = new ToolStripMenuItem();
            focusToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem1 = new ToolStripSeparator();
            exportToolStripMenuItem = new ToolStripMenuItem();
            refreshToolStripMenuItem = new ToolStripMenuItem();
            actionList = new ActionList(components);
            actionGroup = new ActionGroup();
            actFind = new Action();
            actExport = new Action();
            actRefresh = new Action();
            actFocus = new Action();
            imageList = new ImageList(components);
            listView = new ChartListView();
            contextMenuStrip.SuspendLayout();
            ((ISupportInitialize)actionList).BeginInit();
            SuspendLayout();
            // contextMenuStrip
            contextMenuStrip.Items.AddRange(new ToolStripItem[] { findToolStripMenuItem, focusToolStripMenuItem, toolStripMenuItem1, exportToolStripMenuItem, refreshToolStripMenuItem });
            contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(contextMenuStrip, "contextMenuStrip");
            // findToolStripMenuItem
            actionList.SetAction(findToolStripMenuItem, "actFind");
            resources.ApplyResources(findToolStripMenuItem, "findToolStripMenuItem");
            findToolStripMenuItem.Name = "findToolStripMenuItem";
            // focusToolStripMenuItem
            actionList.SetAction(focusToolStripMenuItem, "actFocus");
            resources.ApplyResources(focusToolStripMenuItem, "focusToolStripMenuItem");
            focusToolStripMenuItem.Name = "focusToolStripMenuItem";
            // toolStripMenuItem1
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(toolStripMenuItem1, "toolStripMenuItem1");
            // exportToolStripMenuItem
            actionList.SetAction(exportToolStripMenuItem, "actExport");
            resources.ApplyResources(exportToolStripMenuItem, "exportToolStripMenuItem");
            exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            // refreshToolStripMenuItem
            actionList.SetAction(refreshToolStripMenuItem, "actRefresh");
            refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            resources.ApplyResources(refreshToolStripMenuItem, "refreshToolStripMenuItem");
            // actionList
            actionList.ActionGroups.Add(actionGroup);
            actionList.DesignAtRuntime = false;
            actionList.Images = imageList;
            actionList.UpdateEnabled = true;
            actionList.Update += actionList_Update;
            // actionGroup
            actionGroup.Actions.AddRange(new Action[] { actFind, actExport, actRefresh, actFocus });
            actionGroup.Name = "actionGroup";
            resources.ApplyResources(actionGroup, "actionGroup");
            // actFind
            actFind.ImageIndex = 1;
            actFind.Name = "actFind";
            resources.ApplyResources(actFind, "actFind");
            actFind.Click += actFind_Click;
            // actExport
            actExport.ImageIndex = 0;
            actExport.Name = "actExport";
            resources.ApplyResources(actExport, "actExport");
            actExport.Click += actExport_Click;
            // actRefresh
            actRefresh.Name = "actRefresh";
            resources.ApplyResources(actRefresh, "actRefresh");
            actRefresh.Click += actRefresh_Click;
            // actFocus
            actFocus.Enabled = false;
            actFocus.Name = "actFocus";
            resources.ApplyResources(actFocus, "actFocus");
            actFocus.Visible = false;
            actFocus.Click += actFocus_Click;
            // imageList
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = Color.Transparent;
            imageList.Images.SetKeyName(0, "SAVE.BMP");
            imageList.Images.SetKeyName(1, "FIND.BMP");
            // listView
            listView.AllowColumnReorder = true;
            listView.ContextMenuStrip = contextMenuStrip;
            listView.CustomColor = CustomColor.Fore;
            resources.ApplyResources(listView, "listView");
            listView.FullRowSelect = true;
            listView.HideSelection = false;
            listView.Name = "listView";
            listView.SelectedObject = null;
            listView.SortColumn = "TimeframeItem";
            listView.SortReverse = false;
            listView.UseCompatibleStateImageBehavior = false;
            listView.View = View.Details;
            listView.VirtualMode = true;
            listView.DoubleClick += listView_DoubleClick;
            // DataTableForm
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(listView);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = true;
            Name = "DataTableForm";
            ShowIcon = false;
            contextMenuStrip.ResumeLayout(false);
            ((ISupportInitialize)actionList).EndInit();
            ResumeLayout(false);
        }
    }
}
