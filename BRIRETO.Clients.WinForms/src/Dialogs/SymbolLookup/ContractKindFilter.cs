/*
 * Filters contract kinds with check boxes that each carry a comma-separated list of kind names in
 * their Tag, plus an untagged box that checks or clears the other four. The constructor collects
 * the tagged boxes. The two setters match the requested kinds against each Tag, then reuse the
 * click handler to resync the all box and raise the change event. The getter turns the chosen Tags
 * back into kinds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
    public class ContractKindFilter : UserControl
    {
        public ContractKindFilter()
        {
            InitializeComponent();

            foreach (Control c in this.Controls)
            {
                // Only tagged boxes become filters, so btAllFutures, which has no Tag, stays out
                // of the list.
                if (c is CheckBox cb && cb.Tag != null)
                    _filters.Add(cb);
            }
        }


        private readonly List<CheckBox> _filters = new List<CheckBox>();
        public event EventHandler ContractKindSelectionChanged;

        /// <summary>
        /// Callback type that ApplyToFilters calls with each box and whether its Tag matched.
        /// </summary>
        private delegate void Action<T1, T2>(T1 p1, T2 p2);

        public void SetSelectedContractKinds(IEnumerable<ContractKind> selectedValues)
        {
            // Null means every kind; the input is copied into a list because ApplyToFilters walks
            // it once per box.
            selectedValues = new List<ContractKind>(selectedValues ?? GFEnum<ContractKind>.GetValues());
            ApplyToFilters(selectedValues, (chb, found) => chb.Checked = found);
            // A null sender skips the all-box propagation, so this only recomputes the all box and
            // raises the event.
            bt_Click(null, null);
        }

        public void SetEnabledContractKinds(IEnumerable<ContractKind> selectedValues)
        {
            ApplyToFilters(selectedValues, (chb, found) => chb.Enabled = found);
            bt_Click(null, null);
        }

        public IEnumerable<ContractKind> GetSelectedContractKinds(bool onlyEnabled)
        {
            // If any box is checked, only checked boxes count, and they must also be enabled when
            // onlyEnabled is set; if none is checked, every enabled box counts. Because this is an
            // iterator, the choice is made when enumeration starts.
            Predicate<CheckBox> selector = (_filters.Find(chb => chb.Checked) != null) ? (Predicate<CheckBox>)(chb => chb.Checked && (!onlyEnabled || chb.Enabled)) : (chb => chb.Enabled);
            foreach (var chb in _filters)
            {
                // A Tag such as "Future,Continuous" yields both kinds; names that fail to parse
                // are skipped.
                if (selector(chb))
                    foreach (var contractKindString in ((string)chb.Tag).Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                        if (GFEnum<ContractKind>.TryParse(contractKindString, true, out ContractKind kind)) yield return kind;
            }            
        }

        private void ApplyToFilters(IEnumerable<ContractKind> selectedValues, Action<CheckBox, bool> action)
        {
            foreach (var chb in _filters)
            {
                var found = false;
                var applicable = new List<string>(chb.Tag.ToString().Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                foreach (var kind in selectedValues)
                {
                    // Matching compares exact, case-sensitive names against the Tag entries.
                    if (applicable.Contains(kind.ToString()))
                    {
                        found = true;
                        break;
                    }
                }
                action(chb, found);
            }
        }

        private void bt_Click(object sender, EventArgs e)
        {
            // Clicking the all box copies its new state to the four kind boxes before the resync
            // below.
            if (sender == btAllFutures)
            {
                btFuturesFilter.Checked = btOptionsFilter.Checked = btStrategiesFilter.Checked = btIndexesFilter.Checked = btAllFutures.Checked;
            }
            // The all box ends checked only when all four boxes are checked, and enabled only when
            // all four are enabled.
            btAllFutures.Checked = btFuturesFilter.Checked && btOptionsFilter.Checked && btStrategiesFilter.Checked && btIndexesFilter.Checked;
            btAllFutures.Enabled = btFuturesFilter.Enabled && btOptionsFilter.Enabled && btStrategiesFilter.Enabled && btIndexesFilter.Enabled;
            ContractKindSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private CheckBox btOptionsFilter;
        private Panel pnHorLine3;
        private CheckBox btFuturesFilter;
        private Panel pnVertLine1;
        private CheckBox btAllFutures;
        private CheckBox btStrategiesFilter;
        private Panel pnHorLine2;
        private Panel pnHorLine4;
        private ImageList imageList;
        private Panel panel1;
        private CheckBox btIndexesFilter;
        /// <summary>
        /// All boxes start checked, and each Tag lists the kind names its box stands for.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContractKindFilter));
            this.imageList = new ImageList(this.components);
            this.btOptionsFilter = new CheckBox();
            this.pnHorLine3 = new Panel();
            this.btFuturesFilter = new CheckBox();
            this.pnVertLine1 = new Panel();
            this.btAllFutures = new CheckBox();
            this.btStrategiesFilter = new CheckBox();
            this.pnHorLine2 = new Panel();
            this.pnHorLine4 = new Panel();
            this.panel1 = new Panel();
            this.btIndexesFilter = new CheckBox();
            this.SuspendLayout();

            //IMAGES
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, "FolderIcon.png");

            // 
            // btOptionsFilter
            // 
            this.btOptionsFilter.Checked = true;
            this.btOptionsFilter.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.btOptionsFilter, "btOptionsFilter");
            this.btOptionsFilter.ImageList = this.imageList;
            this.btOptionsFilter.Name = "btOptionsFilter";
            this.btOptionsFilter.Tag = "Option";
            this.btOptionsFilter.UseVisualStyleBackColor = true;
            this.btOptionsFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // pnHorLine3
            // 
            this.pnHorLine3.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorLine3, "pnHorLine3");
            this.pnHorLine3.Name = "pnHorLine3";
            // 
            // btFuturesFilter
            // 
            this.btFuturesFilter.Checked = true;
            this.btFuturesFilter.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.btFuturesFilter, "btFuturesFilter");
            this.btFuturesFilter.ImageList = this.imageList;
            this.btFuturesFilter.Name = "btFuturesFilter";
            this.btFuturesFilter.Tag = "Future,Continuous";
            this.btFuturesFilter.UseVisualStyleBackColor = true;
            this.btFuturesFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // pnVertLine1
            // 
            this.pnVertLine1.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnVertLine1, "pnVertLine1");
            this.pnVertLine1.Name = "pnVertLine1";
            // 
            // btAllFutures
            // 
            this.btAllFutures.Checked = true;
            this.btAllFutures.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.btAllFutures, "btAllFutures");
            this.btAllFutures.ImageList = this.imageList;
            this.btAllFutures.Name = "btAllFutures";
            this.btAllFutures.UseVisualStyleBackColor = true;
            this.btAllFutures.Click += new System.EventHandler(this.bt_Click);
            // 
            // btStrategiesFilter
            // 
            this.btStrategiesFilter.Checked = true;
            this.btStrategiesFilter.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.btStrategiesFilter, "btStrategiesFilter");
            this.btStrategiesFilter.ImageList = this.imageList;
            this.btStrategiesFilter.Name = "btStrategiesFilter";
            this.btStrategiesFilter.Tag = "GenericCompound,FutureCompound,OptionsCompound";
            this.btStrategiesFilter.UseVisualStyleBackColor = true;
            this.btStrategiesFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // pnHorLine2
            // 
            this.pnHorLine2.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorLine2, "pnHorLine2");
            this.pnHorLine2.Name = "pnHorLine2";
            // 
            // pnHorLine4
            // 
            this.pnHorLine4.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.pnHorLine4, "pnHorLine4");
            this.pnHorLine4.Name = "pnHorLine4";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btIndexesFilter
            // 
            this.btIndexesFilter.Checked = true;
            this.btIndexesFilter.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.btIndexesFilter, "btIndexesFilter");
            this.btIndexesFilter.ImageList = this.imageList;
            this.btIndexesFilter.Name = "btIndexesFilter";
            this.btIndexesFilter.Tag = "Index";
            this.btIndexesFilter.UseVisualStyleBackColor = true;
            this.btIndexesFilter.Click += new System.EventHandler(this.bt_Click);
            // 
            // ContractKindFilter
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btIndexesFilter);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btOptionsFilter);
            this.Controls.Add(this.pnHorLine3);
            this.Controls.Add(this.btFuturesFilter);
            this.Controls.Add(this.pnVertLine1);
            this.Controls.Add(this.btAllFutures);
            this.Controls.Add(this.btStrategiesFilter);
            this.Controls.Add(this.pnHorLine2);
            this.Controls.Add(this.pnHorLine4);
            this.Name = "ContractKindFilter";
            this.ResumeLayout(false);

        }
    }
}
