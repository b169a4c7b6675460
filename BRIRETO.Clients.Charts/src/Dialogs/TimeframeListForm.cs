/*
 * Edits a chart panel's custom time intervals on a working copy and writes them back only when
 * Apply is pressed. Execute copies the panel's intervals into _Timeframes and fills the list.
 * Delete removes an entry from both the copy and the view, then enables Apply. Set Default writes
 * to the global chart config at once, outside the Apply step. The Update handler keeps Delete and
 * Set Default enabled only while an item is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Dialogs;
using Tools = BRIRETO.WinForms.Classes.Tools;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.Charts.Dialogs
{
    internal class TimeframeListForm : DialogBase
    {
        private ChartPanel _ChartPanel;
        List<Timeframe> _Timeframes;

        private IContainer components;
        private ListView listView;
        private ActionList actionList;
        private ActionGroup actionGroup1;
        private Action actApply;
        private Action actDelete;
        private Action actSetDefault;
        private ToolStrip toolStrip;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton4;
        private ImageList imageList;

        /// <summary>
        /// Reads the selected interval back from the item's Tag. It is null when nothing is
        /// selected, and the Update handler uses that to disable the actions.
        /// </summary>
        private Timeframe? SelectedTimeframe => 
            (listView.SelectedIndices.Count > 0) ? (Timeframe?)listView.SelectedItems[0].Tag : null;

        public TimeframeListForm()
        {
            InitializeComponent();
            actApply.Enabled = false;
        }

        /// <summary>
        /// Rebuilds every item from _Timeframes in list order and bolds the one equal to the
        /// configured default. The current selection is lost, so callers that need it must restore
        /// it.
        /// </summary>
        private void LoadTimeframes()
        {
            listView.Items.Clear();
            foreach (Timeframe timeframe in _Timeframes)
            {
                ListViewItem item = new ListViewItem(timeframe.ToString())
                {
                    Tag = timeframe,
                };
                if (ChartConfig.Instance.DefaultTimeframe == timeframe)
                    item.Font = Tools.CreateNewFont(listView.Font, FontStyle.Bold);
                listView.Items.Add(item);
            }
        }

        public static void Execute(ChartPanel chartPanel)
        {
            using (TimeframeListForm I = new TimeframeListForm())
            {
                I._ChartPanel = chartPanel;
                // A copy, so deletions stay local until Apply; closing without Apply leaves the
                // panel's intervals unchanged.
                I._Timeframes = new List<Timeframe>(chartPanel.CustomTimeframes);
                I.LoadTimeframes();
                I.ShowDialog();
            }
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            actDelete.Enabled = actSetDefault.Enabled = SelectedTimeframe.HasValue;
        }

        private void actApply_Click(object sender, EventArgs e)
        {
            actApply.Enabled = false;
            // Clear then AddRange refills the panel's own list object in place, in the copy's
            // order.
            _ChartPanel.CustomTimeframes.Clear();
            _ChartPanel.CustomTimeframes.AddRange(_Timeframes);
        }

        private void actDelete_Click(object sender, EventArgs e)
        {
            // The interval the chart is currently showing cannot be removed, so the method alerts
            // and returns.
            if (_ChartPanel.State.Timeframe == SelectedTimeframe)
            {
                MessageDialog.Alert(FindForm(), Resources.Localize("Interval displayed in chart cannot be deleted. Please change interval and try again."));
                return;
            }
            if(MessageDialog.Confirm(FindForm(), Resources.Localize("Do you want to delete the timeframe {0}", SelectedTimeframe.ToString()), Resources.Localize("Delete Interval"), true))
            {
                // Removes the entry from both the working copy and the view, so later reloads and
                // Apply match what is shown.
                _Timeframes.Remove((Timeframe)listView.SelectedItems[0].Tag);
                listView.SelectedItems[0].Remove();
                actApply.Enabled = true;
            }
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-evaluates the enabled states so Delete and Set Default follow the selection as
            // soon as it changes.
            actionList.ForceUpdate();
        }

        private void actSetDefault_Click(object sender, EventArgs e)
        {
            // The index is taken before LoadTimeframes clears the items. Reloading keeps the order
            // of _Timeframes, so the same index finds the same interval: selecting item 2 and
            // making it default leaves item 2 selected and now bold.
            var index = listView.SelectedIndices[0];
            ChartConfig.Instance.DefaultTimeframe = (Timeframe)listView.SelectedItems[0].Tag;
            LoadTimeframes();
            listView.SelectedIndices.Add(index);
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TimeframeListForm));
            listView = new ListView();
            actionList = new ActionList(components);
            actionGroup1 = new ActionGroup();
            actApply = new Action();
            actDelete = new Action();
            actSetDefault = new Action();
            imageList = new ImageList(components);
            toolStripButton1 = new ToolStripButton();
            toolStripButton3 = new ToolStripButton();
            toolStripButton4 = new ToolStripButton();
            toolStrip = new ToolStrip();
            ((ISupportInitialize)actionList).BeginInit();
            toolStrip.SuspendLayout();
            SuspendLayout();
            // listView
            resources.ApplyResources(listView, "listView");
            listView.HideSelection = false;
            listView.MultiSelect = false;
            listView.Name = "listView";
            listView.UseCompatibleStateImageBehavior = false;
            listView.View = View.List;
            listView.SelectedIndexChanged += listView_SelectedIndexChanged;
            // actionList
            actionList.ActionGroups.Add(actionGroup1);
            actionList.DesignAtRuntime = false;
            actionList.Images = imageList;
            actionList.UpdateEnabled = true;
            actionList.Update += actionList_Update;
            // actionGroup1
            actionGroup1.Actions.AddRange(new Action[] { actApply, actDelete, actSetDefault });
            actionGroup1.Name = "actionGroup1";
            resources.ApplyResources(actionGroup1, "actionGroup1");
            // actApply
            actApply.ImageIndex = 2;
            actApply.Name = "actApply";
            resources.ApplyResources(actApply, "actApply");
            actApply.Click += actApply_Click;
            // actDelete
            actDelete.ImageIndex = 1;
            actDelete.Name = "actDelete";
            resources.ApplyResources(actDelete, "actDelete");
            actDelete.Click += actDelete_Click;
            // actSetDefault
            actSetDefault.ImageIndex = 3;
            actSetDefault.Name = "actSetDefault";
            resources.ApplyResources(actSetDefault, "actSetDefault");
            actSetDefault.Click += actSetDefault_Click;
            // imageList
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = Color.Transparent;
            imageList.Images.SetKeyName(0, "propertiesToolStripMenuItem1.Image.png");
            imageList.Images.SetKeyName(1, "areaRemoveToolStripMenuItem.Image.png");
            imageList.Images.SetKeyName(2, "loadMoreToolStripMenuItem.Image.png");
            imageList.Images.SetKeyName(3, "profileToolStripMenuItem1.Image.png");
            // toolStripButton1
            actionList.SetAction(toolStripButton1, "actApply");
            resources.ApplyResources(toolStripButton1, "toolStripButton1");
            toolStripButton1.Name = "toolStripButton1";
            // toolStripButton3
            actionList.SetAction(toolStripButton3, "actDelete");
            resources.ApplyResources(toolStripButton3, "toolStripButton3");
            toolStripButton3.Name = "toolStripButton3";
            // toolStripButton4
            actionList.SetAction(toolStripButton4, "actSetDefault");
            resources.ApplyResources(toolStripButton4, "toolStripButton4");
            toolStripButton4.Name = "toolStripButton4";
            // toolStrip
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { toolStripButton1, toolStripButton3, toolStripButton4 });
            resources.ApplyResources(toolStrip, "toolStrip");
            toolStrip.Name = "toolStrip";
            // TimeframeListForm
            resources.ApplyResources(this, "$this");
            Controls.Add(listView);
            Controls.Add(toolStrip);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = true;
            Name = "TimeframeListForm";
            ((ISupportInitialize)actionList).EndInit();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
