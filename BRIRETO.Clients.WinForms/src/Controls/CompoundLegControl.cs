/*
 * Edits one leg of a compound order: the user picks buy or sell and a quantity, while the contract
 * is shown read-only. The radio buttons show the leg's own side, and OrderSide maps it to and from
 * the order's side through OriginalSign. Scale gives the quantity as a multiple of OriginalQty,
 * and FillMultiplier needs OriginalQty set first. User edits update the stored values and raise
 * SideChanged or QtyChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Controls {
    using Classes.Global;
    using Hub=Classes.Hub;    

    public partial class CompoundLegControl : UserControl {
        public CompoundLegControl() {
            InitializeComponent();
            // Starts with neither side checked, matching the None held in _side.
            rbBuy.Checked = rbSell.Checked = false;
        }

        public CompoundLegControl HeadLeg;
        public EventHandler SideChanged, QtyChanged;

        public int OriginalSign { get; set; }

        private bool _isEnabled;

        private OrderSide _side = OrderSide.None;

        private IContract _contract;

        public IContract Sym {
            get { return _contract; }
            set {
                _contract = value;
                // Null clears the text, and the quantity handler ignores edits while it is empty.
                tbContract.Text = value == null ? string.Empty : value.Symbol + " - " + value.Description;
            }
        }

        private int _qty;

        public int Qty {
            get { return _qty; }
            set { qtyCombo.Value = _qty = value; }
        }

        public int OriginalQty { get; set; }

        public int Scale {
            // Integer division: OriginalQty 5 and Qty 12 give 2. Any OriginalQty of zero or below
            // gives 0.
            get { return OriginalQty > 0 ? Qty / OriginalQty : 0; }
            set { Qty = OriginalQty * value; }
        }

        public void FillMultiplier(int minQty) {
            // Skips when either factor is zero or the signs differ, so Fill never receives a
            // non-positive value.
            if (OriginalQty * minQty <= 0)
                return;
            // The cap scales with the base size: MaxOrderQty 10 and OriginalQty 5 allow 50.
            qtyCombo.MaxValue = Hub.Instance.MaxOrderQty*OriginalQty;
            qtyCombo.Fill(OriginalQty*minQty);
        }

        public void DisableAll() {
            // _isEnabled starts false, so DisableAll does nothing before a first EnableAll.
            // Neither method touches the quantity combo.
            if (!_isEnabled)
                return;
            tbContract.Enabled = false;
            rbBuy.Enabled = rbSell.Enabled = false;
            _isEnabled = false;
        }

        public void EnableAll() {
            if (_isEnabled)
                return;
            tbContract.Enabled = true;
            rbBuy.Enabled = rbSell.Enabled = true;
            _isEnabled = true;
        }

        public OrderSide OrderSide {
            get
            {
                // An OriginalSign of zero or below counts as reversed in both getter and setter,
                // so a side written and read back is unchanged. None stays None.
                return OriginalSign <= 0 ? Invert(LegSide) : LegSide; }
            set { LegSide = OriginalSign > 0 ? value : Invert(value); }
        }

        private OrderSide Invert(OrderSide side) {
            switch (side) {
                case OrderSide.Buy:
                    return OrderSide.Sell;
                case OrderSide.Sell:
                    return OrderSide.Buy;
            }
            // Any value other than Buy or Sell maps to None.
            return OrderSide.None;
        }

        private OrderSide LegSide {
            set {
                _side = value;
                // Refreshes the checks and colours even when the value is unchanged.
                UpdateSideUI();
            }
            get { return _side; }
        }

        private void UpdateSideUI() {
            rbBuy.Checked = LegSide == OrderSide.Buy;
            rbSell.Checked = LegSide == OrderSide.Sell;
            rbBuy.BackColor = rbBuy.Checked ? Global.clLong : SystemColors.Control;
            rbSell.BackColor = rbSell.Checked ? Global.clShort : SystemColors.Control;
        }

        /// <summary>
        /// Handles clicks on both radio buttons and reads their state after the click. The event is
        /// raised only when the derived side differs from the stored one.
        /// </summary>
        private void rbBuy_Click(object sender, EventArgs e) {
            var side = rbBuy.Checked ? OrderSide.Buy :
                rbSell.Checked ? OrderSide.Sell : OrderSide.None;
            if(side == LegSide)
                return;
            LegSide = side;
            SideChanged(this, null);
        }

        private void qtyCombo_SelectedValueChanged(object sender, EventArgs e) {
            // Edits are ignored until a contract is shown and a base size is set.
            if (string.IsNullOrEmpty(tbContract.Text) || OriginalQty == 0)
                return;
            // Comparing with the stored Qty makes QtyChanged fire only on a real change, even
            // though both combo events route here.
            if (Qty != qtyCombo.Value) {
                Qty = qtyCombo.Value;
                QtyChanged(this, null);
            }            
        }
        private void qtyCombo_TextChanged(object sender, EventArgs e) {
            qtyCombo_SelectedValueChanged(sender, e);
        }
    }
}
