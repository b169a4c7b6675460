/*
 * Edits one order mapping through a dialog of twelve drop-down lists. Each list stands for an
 * incoming side and order type and offers the side and type it should be sent as. The constructor
 * fills every list and preselects the target currently found in the mapping, and CreateNew or Edit
 * then shows the form modally. On OK, the click handler checks the name (only for a mapping that
 * has none yet), adds a new mapping to the configuration's list, then rebuilds the mapping's pairs
 * from the lists. The mapping object is changed in place, so callers see the edits on the instance
 * they passed.
 */
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.AutoX.TS;
using BRIRETO.WinForms.Dialogs.Messages;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRIRETO.Clients.AutoX.Maps.Order
{
    public class OrderTypeMappingForm : BRIRETO.WinForms.Dialogs.DialogBase
    {
        /// <summary>
        /// The mapping shown and written by the form; its Name and Pairs are only changed in
        /// btnOK_Click.
        /// </summary>
        private readonly NamedOrderMapping _mapping;
        /// <summary>
        /// Supplies the list of existing mappings, which is used to reject duplicate names and
        /// receives a newly created mapping.
        /// </summary>
        private readonly TSConfig _config;

        public OrderTypeMappingForm(NamedOrderMapping mapping, TSConfig config)
        {
            InitializeComponent();

            _mapping = mapping;
            _config = config;

            FillMarketCmb(cmbBuyMarket, OrderSide.Buy);
            FillMarketCmb(cmbSellMarket, OrderSide.Sell);
            FillMarketCmb(cmbCoverMarket, OrderSide.BuyToCover);
            FillMarketCmb(cmbShortMarket, OrderSide.SellShort);

            FillConditionalCmb(cmbBuyLimit, OrderSide.Buy, OrderType.Limit);
            FillConditionalCmb(cmbBuyStop, OrderSide.Buy, OrderType.Stop);
            FillConditionalCmb(cmbCoverLimit, OrderSide.BuyToCover, OrderType.Limit);
            FillConditionalCmb(cmbCoverStop, OrderSide.BuyToCover, OrderType.Stop);

            FillConditionalCmb(cmbSellLimit, OrderSide.Sell, OrderType.Limit);
            FillConditionalCmb(cmbSellStop, OrderSide.Sell, OrderType.Stop);
            FillConditionalCmb(cmbShortLimit, OrderSide.SellShort, OrderType.Limit);
            FillConditionalCmb(cmbShortStop, OrderSide.SellShort, OrderType.Stop);

            txtName.Text = _mapping.Name;
            // Only a mapping without a name can be named here, and an existing name stays locked.
            // btnOK_Click uses this Enabled flag to tell a new mapping from an edited one.
            txtName.Enabled = string.IsNullOrEmpty(_mapping.Name);
        }

        /// <summary>
        /// Returns the new mapping on OK, by which point btnOK_Click has already added it to
        /// Config.OrderMap.List; returns null on Cancel.
        /// </summary>
        public static NamedOrderMapping CreateNew(TSConfig Config)
        {
            var map = new NamedOrderMapping();
            using (var form = new OrderTypeMappingForm(map, Config))
            {
                if (form.ShowDialog() == DialogResult.OK)
                    return map;
                return null;
            }
        }

        /// <summary>
        /// Returns true on OK, and the mapping has then been rewritten in place. On Cancel it is
        /// left as it was, since its pairs are only touched in the OK handler.
        /// </summary>
        public static bool Edit(NamedOrderMapping mapping, TSConfig Config)
        {
            using (var form = new OrderTypeMappingForm(mapping, Config))
            {
                return (form.ShowDialog() == DialogResult.OK);
            }
        }

        #region private methods

        /// <summary>
        /// Offers all 20 side and type combinations (4 sides times 5 types), so a limit or stop
        /// order can be redirected to any type, including StopLimit and TrailingStop, which have no
        /// list of their own.
        /// </summary>
        private void FillConditionalCmb(ComboBox cmb,
        BRIRETO.Api.Values.Orders.OrderSide orderSide, BRIRETO.Api.Values.Orders.OrderType orderType)
        {
            foreach (var side in
                new BRIRETO.Api.Values.Orders.OrderSide[]{BRIRETO.Api.Values.Orders.OrderSide.Buy,
                BRIRETO.Api.Values.Orders.OrderSide.Sell,
                BRIRETO.Api.Values.Orders.OrderSide.BuyToCover,
                BRIRETO.Api.Values.Orders.OrderSide.SellShort})
            {
                foreach (var type in new BRIRETO.Api.Values.Orders.OrderType[]{
                    BRIRETO.Api.Values.Orders.OrderType.Market,
                    BRIRETO.Api.Values.Orders.OrderType.Limit,
                    BRIRETO.Api.Values.Orders.OrderType.Stop,
                    BRIRETO.Api.Values.Orders.OrderType.StopLimit,
                    BRIRETO.Api.Values.Orders.OrderType.TrailingStop})
                {
                    cmb.Items.Add(new
                        NamedOrderMapping.Atom(side, type));
                }
            }

            // Preselects the current target for orderSide and orderType. The ComboBox matches the
            // returned atom against its items by equality, so the selection depends on how Atom
            // compares.
            var a = _mapping.FindMap(new NamedOrderMapping.Atom(
                                    orderSide, orderType));

            cmb.SelectedItem = a;
        }

        /// <summary>
        /// Market orders can only be sent on as market orders: the list holds the four sides, each
        /// paired with Market.
        /// </summary>
        private void FillMarketCmb(ComboBox cmb,
                    BRIRETO.Api.Values.Orders.OrderSide orderSide)
        {
            cmb.Items.Add(new NamedOrderMapping.Atom(
                OrderSide.Buy, OrderType.Market));
            cmb.Items.Add(new NamedOrderMapping.Atom(
                OrderSide.BuyToCover, OrderType.Market));
            cmb.Items.Add(new NamedOrderMapping.Atom(
                OrderSide.Sell, OrderType.Market));
            cmb.Items.Add(new NamedOrderMapping.Atom(
                OrderSide.SellShort, OrderType.Market));

            var a = _mapping.FindMap(new NamedOrderMapping.Atom(
                                    orderSide, OrderType.Market));

            cmb.SelectedItem = a;
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, so the form closes after this handler unless the handler
        /// sets DialogResult to None. Each failed check does this to keep the dialog open with
        /// focus on the name.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtName.Enabled)
            {
                // Reserved names are rejected first, then an empty name, then a name already in
                // the list. All comparisons are exact and case-sensitive, so "standard" passes.
                if (txtName.Text == "Standard" || txtName.Text == "Ignore")
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    txtName.Focus();
                    MessageDialog.AlertLocalized(FindForm(),
                        "Name of mapping is in use. Please select another.");
                    return;
                }

                if (string.IsNullOrEmpty(txtName.Text))
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    txtName.Focus();
                    MessageDialog.AlertLocalized(FindForm(),
                        "Please enter name of mapping");
                    return;
                }
                else
                    if (_config.OrderMap.List.Find(m => { return
                        m.Name == txtName.Text; }) != null)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    txtName.Focus();
                    MessageDialog.AlertLocalized(FindForm(),
                        "Name of mapping is in use. Please select another.");
                    return;
                }

                // The mapping is added to the configuration list before its pairs are filled. The
                // same instance is filled below, so the list entry ends up with the new pairs.
                _mapping.Name = txtName.Text;
                _config.OrderMap.List.Add(_mapping);
            }

            // Pairs are rebuilt from scratch, so a choice set back to its own side and type drops
            // its earlier pair.
            _mapping.Pairs.Clear();

            GetCmbValue(cmbBuyMarket, OrderSide.Buy, OrderType.Market);
            GetCmbValue(cmbSellMarket, OrderSide.Sell, OrderType.Market);
            GetCmbValue(cmbCoverMarket, OrderSide.BuyToCover, OrderType.Market);
            GetCmbValue(cmbShortMarket, OrderSide.SellShort, OrderType.Market);

            GetCmbValue(cmbBuyLimit, OrderSide.Buy, OrderType.Limit);
            GetCmbValue(cmbBuyStop, OrderSide.Buy, OrderType.Stop);
            GetCmbValue(cmbCoverLimit, OrderSide.BuyToCover, OrderType.Limit);
            GetCmbValue(cmbCoverStop, OrderSide.BuyToCover, OrderType.Stop);
            GetCmbValue(cmbSellLimit, OrderSide.Sell, OrderType.Limit);
            GetCmbValue(cmbSellStop, OrderSide.Sell, OrderType.Stop);
            GetCmbValue(cmbShortLimit, OrderSide.SellShort, OrderType.Limit);
            GetCmbValue(cmbShortStop, OrderSide.SellShort, OrderType.Stop);
        }

        /// <summary>
        /// Stores a pair only when the chosen target differs from the list's own side and type.
        /// Example: cmbBuyLimit set to Sell Limit adds (Buy, Limit) to (Sell, Limit); left at Buy
        /// Limit, nothing is stored.
        /// </summary>
        private void GetCmbValue(ComboBox cmb,
            BRIRETO.Api.Values.Orders.OrderSide orderSide, BRIRETO.Api.Values.Orders.OrderType orderType)
        {
            var atom = cmb.SelectedItem as NamedOrderMapping.Atom;
            if (atom.Side != orderSide || atom.Type != orderType)
            {
                _mapping.Pairs.Add(new NamedOrderMapping.Pair(
                    new NamedOrderMapping.Atom(orderSide, orderType), atom));
            }
        }

        #endregion private methods

        #region form methods and properties

        /// <summary>
        /// Container for non-control components, disposed with the form in Dispose.
        /// </summary>
        private IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.ComboBox cmbBuyLimit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbBuyStop;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbBuyMarket;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbSellMarket;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbSellStop;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbSellLimit;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cmbShortMarket;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cmbShortStop;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cmbShortLimit;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cmbCoverMarket;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cmbCoverStop;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cmbCoverLimit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every list uses DropDownList style, so only the listed atoms can be chosen; positions
        /// and texts come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderTypeMappingForm));
            label1 = new System.Windows.Forms.Label();
            txtName = new System.Windows.Forms.TextBox();
            cmbBuyLimit = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            cmbBuyStop = new System.Windows.Forms.ComboBox();
            label4 = new System.Windows.Forms.Label();
            cmbBuyMarket = new System.Windows.Forms.ComboBox();
            label5 = new System.Windows.Forms.Label();
            cmbSellMarket = new System.Windows.Forms.ComboBox();
            label6 = new System.Windows.Forms.Label();
            cmbSellStop = new System.Windows.Forms.ComboBox();
            label7 = new System.Windows.Forms.Label();
            cmbSellLimit = new System.Windows.Forms.ComboBox();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            label8 = new System.Windows.Forms.Label();
            cmbShortMarket = new System.Windows.Forms.ComboBox();
            label9 = new System.Windows.Forms.Label();
            cmbShortStop = new System.Windows.Forms.ComboBox();
            label10 = new System.Windows.Forms.Label();
            cmbShortLimit = new System.Windows.Forms.ComboBox();
            label11 = new System.Windows.Forms.Label();
            cmbCoverMarket = new System.Windows.Forms.ComboBox();
            label12 = new System.Windows.Forms.Label();
            cmbCoverStop = new System.Windows.Forms.ComboBox();
            label13 = new System.Windows.Forms.Label();
            cmbCoverLimit = new System.Windows.Forms.ComboBox();
            SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // txtName
            // 
            resources.ApplyResources(txtName, "txtName");
            txtName.Name = "txtName";
            // 
            // cmbBuyLimit
            // 
            cmbBuyLimit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbBuyLimit.FormattingEnabled = true;
            resources.ApplyResources(cmbBuyLimit, "cmbBuyLimit");
            cmbBuyLimit.Name = "cmbBuyLimit";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // cmbBuyStop
            // 
            cmbBuyStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbBuyStop.FormattingEnabled = true;
            resources.ApplyResources(cmbBuyStop, "cmbBuyStop");
            cmbBuyStop.Name = "cmbBuyStop";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // cmbBuyMarket
            // 
            cmbBuyMarket.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbBuyMarket.FormattingEnabled = true;
            resources.ApplyResources(cmbBuyMarket, "cmbBuyMarket");
            cmbBuyMarket.Name = "cmbBuyMarket";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // cmbSellMarket
            // 
            cmbSellMarket.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbSellMarket.FormattingEnabled = true;
            resources.ApplyResources(cmbSellMarket, "cmbSellMarket");
            cmbSellMarket.Name = "cmbSellMarket";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // cmbSellStop
            // 
            cmbSellStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbSellStop.FormattingEnabled = true;
            resources.ApplyResources(cmbSellStop, "cmbSellStop");
            cmbSellStop.Name = "cmbSellStop";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // cmbSellLimit
            // 
            cmbSellLimit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbSellLimit.FormattingEnabled = true;
            resources.ApplyResources(cmbSellLimit, "cmbSellLimit");
            cmbSellLimit.Name = "cmbSellLimit";
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // cmbShortMarket
            // 
            cmbShortMarket.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbShortMarket.FormattingEnabled = true;
            resources.ApplyResources(cmbShortMarket, "cmbShortMarket");
            cmbShortMarket.Name = "cmbShortMarket";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // cmbShortStop
            // 
            cmbShortStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbShortStop.FormattingEnabled = true;
            resources.ApplyResources(cmbShortStop, "cmbShortStop");
            cmbShortStop.Name = "cmbShortStop";
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // cmbShortLimit
            // 
            cmbShortLimit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbShortLimit.FormattingEnabled = true;
            resources.ApplyResources(cmbShortLimit, "cmbShortLimit");
            cmbShortLimit.Name = "cmbShortLimit";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // cmbCoverMarket
            // 
            cmbCoverMarket.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbCoverMarket.FormattingEnabled = true;
            resources.ApplyResources(cmbCoverMarket, "cmbCoverMarket");
            cmbCoverMarket.Name = "cmbCoverMarket";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // cmbCoverStop
            // 
            cmbCoverStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbCoverStop.FormattingEnabled = true;
            resources.ApplyResources(cmbCoverStop, "cmbCoverStop");
            cmbCoverStop.Name = "cmbCoverStop";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // cmbCoverLimit
            // 
            cmbCoverLimit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbCoverLimit.FormattingEnabled = true;
            resources.ApplyResources(cmbCoverLimit, "cmbCoverLimit");
            cmbCoverLimit.Name = "cmbCoverLimit";
            // 
            // OrderTypeMappingForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(cmbCoverMarket);
            Controls.Add(cmbShortMarket);
            Controls.Add(label8);
            Controls.Add(label9);
            Controls.Add(cmbShortStop);
            Controls.Add(label10);
            Controls.Add(cmbShortLimit);
            Controls.Add(label11);
            Controls.Add(label12);
            Controls.Add(cmbCoverStop);
            Controls.Add(label13);
            Controls.Add(cmbCoverLimit);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(label5);
            Controls.Add(cmbSellMarket);
            Controls.Add(label6);
            Controls.Add(cmbSellStop);
            Controls.Add(label7);
            Controls.Add(cmbSellLimit);
            Controls.Add(label4);
            Controls.Add(cmbBuyMarket);
            Controls.Add(label3);
            Controls.Add(cmbBuyStop);
            Controls.Add(label2);
            Controls.Add(cmbBuyLimit);
            Controls.Add(txtName);
            Controls.Add(label1);
            Name = "OrderTypeMappingForm";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion form methods and properties
    }
}
