/*
 * Shows the stored chart templates in a single-select list and lets the user apply, rename or
 * delete one, or mark one as the default, for a given chart panel. Execute creates the form, sets
 * ChartPanel, fills the list from ProfileStorage.Instance.List and shows it modally, so ChartPanel
 * is in place before any action can run. Each list row carries its ChartProfile in Tag, and
 * SelectedProfile reads it back. The action list's Update handler enables the four actions only
 * while a row is selected. The default template is tracked by name in
 * ChartConfig.Instance.DefaultProfile, so rename and delete keep that name in step, and the
 * default row is drawn in bold.
 */
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.Charts.Dialogs
{
    internal class ProfileListForm : DialogBase
    {
        /// <summary>
        /// Target of Apply; set only by Execute, so it stays null for a form built with the public
        /// constructor alone.
        /// </summary>
        private ChartPanel ChartPanel;
        private System.ComponentModel.IContainer components;
        private ListView listView;
        private ActionList actionList;
        private ActionGroup actionGroup1;
        private Action actApply;
        private Action actRename;
        private Action actDelete;
        private Action actSetDefault;
        private ToolStrip toolStrip;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton4;
        private ImageList imageList;

        public ProfileListForm() : base()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the list from scratch, which drops any selection; a caller that needs the
        /// selection must restore it afterwards, as actSetDefault_Click does.
        /// </summary>
        private void LoadProfiles()
        {
            this.listView.Items.Clear();

            foreach (ChartProfile profile in ProfileStorage.Instance.List)
            {
                // добавляем элемент в список
                var item = new ListViewItem(profile.Name);

                item.Tag = profile;

                // The default is matched by name, so every row whose name equals DefaultProfile is
                // bold; rename refuses duplicate names, which keeps this to one row.
                if (ChartConfig.Instance.DefaultProfile == profile.Name)
                    item.Font = Tools.CreateNewFont(this.listView.Font, System.Drawing.FontStyle.Bold);

                this.listView.Items.Add(item);
            }
        }

        public static void Execute(ChartPanel ChartPanel)
        {
            using (ProfileListForm form = new ProfileListForm())
            {
                form.ChartPanel = ChartPanel;

                form.LoadProfiles();

                form.ShowDialog();
            }
        }

        /// <summary>
        /// Returns null when nothing is selected; MultiSelect is off, so the first selected item is
        /// the only one.
        /// </summary>
        private ChartProfile SelectedProfile
        {
            get
            {
                if (this.listView.SelectedIndices.Count > 0)
                    return (this.listView.SelectedItems[0].Tag as ChartProfile);

                return null;
            }
        }

        /// <summary>
        /// Keeping every action disabled without a selection is what lets the click handlers below
        /// use SelectedProfile without null checks.
        /// </summary>
        private void actionList_Update(object sender, System.EventArgs e)
        {
            var selected = this.SelectedProfile != null;

            this.actApply.Enabled = this.actDelete.Enabled = this.actRename.Enabled = this.actSetDefault.Enabled = selected;
        }

        private void actApply_Click(object sender, System.EventArgs e)
        {
            this.ChartPanel.ApplyProfile(this.SelectedProfile);
        }

        private void actRename_Click(object sender, System.EventArgs e)
        {
            // An empty or unchanged name is ignored, and a name already used by a stored template
            // is rejected before anything is changed.
            string name = InputBox.ExecuteLocalized("Rename Template", "New name:", this.SelectedProfile.Name);

            if (!string.IsNullOrEmpty(name) && this.SelectedProfile.Name != name)
            {
                if (ProfileStorage.Instance.Find(name) != null)
                {
                    MessageDialog.AlertLocalized(this.FindForm(), "The template with the same name exists already");
                    return;
                }

                // The default is stored by name, so it has to follow the rename or it would name a
                // template that is no longer in the list.
                if (ChartConfig.Instance.DefaultProfile == this.SelectedProfile.Name)
                    ChartConfig.Instance.DefaultProfile = name;

                this.SelectedProfile.Name = name;

                // Only the row text changes; Tag still holds the same profile object, so no reload
                // is needed.
                this.listView.SelectedItems[0].Text = name;
            }
        }

        private void actDelete_Click(object sender, System.EventArgs e)
        {
            if (MessageDialog.Confirm(this.FindForm(), Resources.Localize(@"Do you want to delete the template {0}", this.SelectedProfile.Name), Resources.Localize(@"Delete Profile"), true))
            {
                ProfileStorage.Instance.Remove(this.SelectedProfile.Name);

                // SelectedProfile still works after the storage removal because it reads the Tag
                // of the selected row, which is why the row is removed last.
                if (ChartConfig.Instance.DefaultProfile == this.SelectedProfile.Name)
                    ChartConfig.Instance.DefaultProfile = string.Empty;

                this.listView.SelectedItems[0].Remove();
            }
        }

        /// <summary>
        /// Re-runs the enable logic as soon as the selection changes.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.actionList.ForceUpdate();
        }

        /// <summary>
        /// The index is remembered because LoadProfiles clears the list; as long as the storage
        /// order is unchanged, the same index selects the same template again, now shown in bold.
        /// </summary>
        private void actSetDefault_Click(object sender, System.EventArgs e)
        {
            int index = this.listView.SelectedIndices[0];

            ChartConfig.Instance.DefaultProfile = this.listView.SelectedItems[0].Text;

            this.LoadProfiles();

            this.listView.SelectedIndices.Add(index);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileListForm));
            this.listView = new System.Windows.Forms.ListView();
            this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
            this.actionGroup1 = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actApply = new BRIRETO.WinForms.ActionList.Action();
            this.actRename = new BRIRETO.WinForms.ActionList.Action();
            this.actDelete = new BRIRETO.WinForms.ActionList.Action();
            this.actSetDefault = new BRIRETO.WinForms.ActionList.Action();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView
            // 
            resources.ApplyResources(this.listView, "listView");
            this.listView.HideSelection = false;
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.List;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // actionList
            // 
            this.actionList.ActionGroups.AddRange(new BRIRETO.WinForms.ActionList.ActionGroup[] {
            this.actionGroup1});
            this.actionList.DesignAtRuntime = false;
            this.actionList.Images = this.imageList;
            this.actionList.UpdateEnabled = true;
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // actionGroup1
            // 
            this.actionGroup1.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actApply,
            this.actRename,
            this.actDelete,
            this.actSetDefault});
            this.actionGroup1.Name = "actionGroup1";
            resources.ApplyResources(this.actionGroup1, "actionGroup1");
            // 
            // actApply
            // 
            this.actApply.ImageIndex = 2;
            this.actApply.Name = "actApply";
            resources.ApplyResources(this.actApply, "actApply");
            this.actApply.Click += new System.EventHandler(this.actApply_Click);
            // 
            // actRename
            // 
            this.actRename.ImageIndex = 0;
            this.actRename.Name = "actRename";
            resources.ApplyResources(this.actRename, "actRename");
            this.actRename.Click += new System.EventHandler(this.actRename_Click);
            // 
            // actDelete
            // 
            this.actDelete.ImageIndex = 1;
            this.actDelete.Name = "actDelete";
            resources.ApplyResources(this.actDelete, "actDelete");
            this.actDelete.Click += new System.EventHandler(this.actDelete_Click);
            // 
            // actSetDefault
            // 
            this.actSetDefault.ImageIndex = 3;
            this.actSetDefault.Name = "actSetDefault";
            resources.ApplyResources(this.actSetDefault, "actSetDefault");
            this.actSetDefault.Click += new System.EventHandler(this.actSetDefault_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "propertiesToolStripMenuItem1.Image.png");
            this.imageList.Images.SetKeyName(1, "areaRemoveToolStripMenuItem.Image.png");
            this.imageList.Images.SetKeyName(2, "loadMoreToolStripMenuItem.Image.png");
            this.imageList.Images.SetKeyName(3, "profileToolStripMenuItem1.Image.png");
            // 
            // toolStripButton1
            // 
            this.actionList.SetAction(this.toolStripButton1, "actApply");
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            // 
            // toolStripButton2
            // 
            this.actionList.SetAction(this.toolStripButton2, "actRename");
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            // 
            // toolStripButton3
            // 
            this.actionList.SetAction(this.toolStripButton3, "actDelete");
            resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
            this.toolStripButton3.Name = "toolStripButton3";
            // 
            // toolStripButton4
            // 
            this.actionList.SetAction(this.toolStripButton4, "actSetDefault");
            resources.ApplyResources(this.toolStripButton4, "toolStripButton4");
            this.toolStripButton4.Name = "toolStripButton4";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripButton4});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // ProfileListForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.listView);
            this.Controls.Add(this.toolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "ProfileListForm";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
