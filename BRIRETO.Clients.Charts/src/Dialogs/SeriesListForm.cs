/*
 * Lists every series of a chart profile in a two-column list and lets the user edit a series'
 * properties, remove one series, or remove all indicators. Execute stores the profile and fills
 * the list before showing the form. FillSeries runs again on every activation and after each
 * removal, so the rows follow the profile's current TimeSeries and the selected index is kept when
 * it still exists. Each row is a SeriesListViewItem that holds its series, and Remove is disabled
 * while the profile's master series is selected.
 */
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.Charts.Dialogs
{
    internal class SeriesListForm : DialogBase
    {
        /// <summary>
        /// The profile whose series are listed; it must be set before FillSeries runs, as Execute
        /// does.
        /// </summary>
        private ChartProfile _chartProfile;
        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Button btnClose;
        private Button btnProperties;
        private ListView listView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Button btnRemove;
        private CheckBox checkBox1;
        private Button btnRemoveAll;
        public SeriesListForm()
            : base()
        {
            this.InitializeComponent();

            this._StoreParameters = false;
        }
        /// <summary>
        /// Refilling on every activation lets changes made to the profile while another window was
        /// active appear when this form regains focus.
        /// </summary>
        protected override void OnActivated(System.EventArgs e)
        {
            base.OnActivated(e);

            this.FillSeries();
        }
        /// <summary>
        /// The form is shown owned by Owner; if that call throws ArgumentException, it is shown
        /// again without an owner.
        /// </summary>
        public static void Execute(Form Owner, ChartProfile ChartProfile)
        {
            using (SeriesListForm form = new SeriesListForm())
            {
                form._chartProfile = ChartProfile;
                form.FillSeries();

                try
                {
                    form.ShowDialog(Owner);
                }
                catch (System.ArgumentException)
                {
                    form.ShowDialog();                
                }
            }
        }
        /// <summary>
        /// Properties needs any selection; Remove also needs the selected series not to be the
        /// profile's master series.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            var hasSelect = this.listView.SelectedIndices.Count > 0;

            this.btnProperties.Enabled = hasSelect;
            this.btnRemove.Enabled = hasSelect && (this.listView.SelectedItems[0] as SeriesListViewItem).TimeSeries != this._chartProfile.MasterSeries;
        }

        private void btnProperties_Click(object sender, System.EventArgs e)
        {
            if (this.listView.SelectedIndices.Count > 0)
            {
                var item = this.listView.SelectedItems[0] as SeriesListViewItem;

                // Starting with true shows the Save as default box; EditChartObject replaces the
                // value with the box's state on OK.
                bool saveDefault = true;

                if (PropertyDialog.EditChartObject(item.TimeSeries, item.TimeSeries.Title, ref saveDefault))
                {
                    if (saveDefault)
                        ChartConfig.Instance.DefaultSeriesProperties.Save(item.TimeSeries);
                }

                // Refreshes the row from its series whatever the dialog result was.
                item.Update();
            }
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            if (this.listView.SelectedIndices.Count > 0)
            {
                var item = this.listView.SelectedItems[0] as SeriesListViewItem;

                // When CanRemove returns false, the prompt warns that dependent series go too.
                // Declining either prompt aborts; confirming calls Delete and then rebuilds the
                // list.
                if (!this._chartProfile.CanRemove(item.TimeSeries))
                {
                    if (!MessageDialog.Confirm(this.FindForm(), Resources.Localize(@"Do you want to delete {0} and dependent series?", item.TimeSeries.Title), Resources.Localize(@"Remove Series"), true))
                        return;
                }
                else
                {
                    if (!MessageDialog.Confirm(this.FindForm(), Resources.Localize(@"Do you want to delete {0}?", item.TimeSeries.Title), Resources.Localize(@"Remove Series"), true))
                        return;
                }

                item.TimeSeries.Delete();
                this.FillSeries();
            }
        }

        /// <summary>
        /// Only rows whose series is an Indicator are deleted. The rows are left alone until the
        /// loop ends, when FillSeries rebuilds them.
        /// </summary>
        private void btnRemoveAll_Click(object sender, System.EventArgs e)
        {
            if (this.listView.Items.Count == 0)
                return;

            if (!MessageDialog.Confirm(this.FindForm(), Resources.Localize(@"Do you want to remove all indicators?"), Resources.Localize(@"Remove Indicators"), true))
                return;

            foreach (SeriesListViewItem item in this.listView.Items)
            {
                if (item.TimeSeries is Indicator)
                    item.TimeSeries.Delete();
            }

            this.FillSeries();
        }

        /// <summary>
        /// The selection is kept by position. Example: with row 3 selected, if the list shrinks to
        /// 3 rows, index 3 is out of range and nothing is selected; with 4 or more rows, row 3 is
        /// selected again, which may now be a different series.
        /// </summary>
        private void FillSeries()
        {
            var index = this.listView.SelectedIndices.Count > 0 ? this.listView.SelectedIndices[0] : -1;

            this.listView.Items.Clear();

            foreach (TimeSeriesBase series in this._chartProfile.TimeSeries)
                this.listView.Items.Add(new SeriesListViewItem(series));

            this.listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

            if (index > -1 && index < this.listView.Items.Count)
            {
                this.listView.SelectedIndices.Add(index);
            }
        }

        /// <summary>
        /// Double-clicking acts like the Properties button, and its handler does nothing when no
        /// row is selected.
        /// </summary>
        private void listView_DoubleClick(object sender, System.EventArgs e)
        {
            this.btnProperties.PerformClick();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeriesListForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.btnRemoveAll = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnProperties = new System.Windows.Forms.Button();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBox1);
            this.panel1.Controls.Add(this.btnRemoveAll);
            this.panel1.Controls.Add(this.btnRemove);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.btnProperties);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // btnRemoveAll
            // 
            resources.ApplyResources(this.btnRemoveAll, "btnRemoveAll");
            this.btnRemoveAll.Name = "btnRemoveAll";
            this.btnRemoveAll.UseVisualStyleBackColor = true;
            this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnProperties
            // 
            resources.ApplyResources(this.btnProperties, "btnProperties");
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.UseVisualStyleBackColor = true;
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            resources.ApplyResources(this.listView, "listView");
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.Name = "listView";
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // SeriesListForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.listView);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "SeriesListForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
