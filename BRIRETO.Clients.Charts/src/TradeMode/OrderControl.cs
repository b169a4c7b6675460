/*
 * Edits one TracedOrder in place: Set loads it into the side, type, quantity, price, delta and
 * volume editors, and Get writes the edited values back into the same object and returns it. Every
 * editor event goes through OnChanged, which refreshes UpdatePreview (price label, visible panels,
 * height) and then raises Changed. Valid is read straight from the editors and never touches the
 * order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using BRIRETO.Clients.WinForms.Controls;

namespace BRIRETO.Clients.Charts.TradeMode
{
    public class OrderControl : UserControl
    {
        /// <summary>
        /// Held by reference and changed by Get; null when no order is shown and while Set is
        /// loading one.
        /// </summary>
        private TracedOrder _order;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel;
        private Label label1;
        private OrderSideCombo cmbSide;
        private PriceEditBox tbPrice;
        private Label label2;
        private OrderTypeCombo cmbType;
        private Label label3;
        private QuantityEditor cmbQty;
        private ExpressionControl ExpressionCtrl;
        private Panel pnPrice;
        private Label lbPrice;
        private Panel pnPrice2;
        private PriceEditBox tbPrice2;
        private Label lbPrice2;
        private Panel pnVolume;
        private Label lbVolume;
        private QuantityEditor qeVolume;
        private PriceEditBox pedDelta;
        private Label lbDelta;
        private Panel pnDelta;
        private FlowLayoutPanel simplePricePanel;
        private CheckBox cbTraced;

        public OrderControl()
        {
            InitializeComponent();
        }

        public event EventHandler Changed;

        public ChartCalculator Calculator
        {
            get => ExpressionCtrl.Calculator as ChartCalculator;
            set => ExpressionCtrl.Calculator = value;
        }

        /// <summary>
        /// Quantity must be positive. The expression state must be nonzero unless its editor is
        /// disabled or hidden. The first price must be positive unless its box is disabled or
        /// hidden; WinForms reports a child as hidden or disabled when its parent is, so a hidden
        /// or disabled simplePricePanel lets a zero price pass.
        /// </summary>
        public bool Valid => cmbQty.Value > 0
            && (ExpressionCtrl.Expression.State != 0 || !ExpressionCtrl.Enabled || !ExpressionCtrl.Visible)
            && ((tbPrice.Price > 0) || !tbPrice.Enabled || !tbPrice.Visible);

        public int Qty
        {
            get => cmbQty.Value;
            set => cmbQty.Value = value;
        }

        /// <summary>
        /// These types take no price, so Get skips prices and extra data for them and UpdatePreview
        /// hides the price row and the tracing box.
        /// </summary>
        private bool IsMarket => false
            || cmbType.SelectedValue == OrderType.Market
            || cmbType.SelectedValue == OrderType.MarketOnOpen
            || cmbType.SelectedValue == OrderType.MarketOnClose
            || cmbType.SelectedValue == OrderType.MarketWithProtection;

        /// <summary>
        /// Returns the same object passed to Set. The side is copied only when cmbSide is enabled,
        /// which Set allows only for orders with no Order attached.
        /// </summary>
        public TracedOrder Get()
        {
            if (_order == null)
            {
                return null;
            }

            if (cmbSide.Enabled)
            {
                _order.OrderDraft.Side = cmbSide.SelectedValue;
            }

            _order.OrderDraft.Type = cmbType.SelectedValue;
            _order.OrderDraft.Quantity = cmbQty.Value;
            if (!IsMarket)
            {
                // With tracing on and an expression at least ProperValue, prices flow the other
                // way: the draft's current prices are shown in the boxes and only the expression
                // text is stored.
                if (cbTraced.Checked && ExpressionCtrl.Expression.State >= ExpressionState.ProperValue)
                {
                    // GetPriceCount decides the fields used: 1 touches only the first price, 2
                    // also the second.
                    if (_order.OrderDraft.Type.GetPriceCount() >= 1)
                    {
                        tbPrice.Price = _order.OrderDraft.Price ?? 0;
                    }
                    if (_order.OrderDraft.Type.GetPriceCount() >= 2)
                    {
                        tbPrice2.Price = _order.OrderDraft.Price2 ?? 0;
                    }

                    _order.Expression.Text = ExpressionCtrl.Expression.Text;
                }
                else
                {
                    if (_order.OrderDraft.Type.GetPriceCount() >= 1)
                    {
                        _order.OrderDraft.Price = tbPrice.Price;
                    }

                    if (_order.OrderDraft.Type.GetPriceCount() >= 2)
                    {
                        _order.OrderDraft.Price2 = tbPrice2.Price;
                    }
                }

                // Trailing types take the distance from pedDelta, Iceberg takes the display size
                // from qeVolume, and every other type clears the extra data.
                switch (_order.Type)
                {
                    case OrderType.TrailingStop:
                    case OrderType.TrailingStopLimit:
                        Orders.SetTrailingStopData(_order.OrderDraft, _order.OrderDraft.Contract, pedDelta.Price);
                        break;
                    case OrderType.Iceberg:
                        _order.OrderDraft.SetIcebergData(qeVolume.Value);
                        break;
                    default:
                        _order.OrderDraft.ClearExtData();
                        break;
                }
            }

            _order.Tracing = cbTraced.Checked;
            return _order;
        }

        public void SetColors(Color backColor, Color foreColor)
        {
            ExpressionCtrl.ExpressionBackColor = backColor;
            ExpressionCtrl.ExpressionForeColor = foreColor;
        }

        /// <summary>
        /// Null hides the panel and leaves _order null. Otherwise _order stays null until the
        /// editors are filled, so a Changed handler that calls Get during loading gets null instead
        /// of a half-loaded order.
        /// </summary>
        public void Set(TracedOrder order)
        {
            _order = null;
            var visible = order != null;
            Visible = visible;
            if (!visible)
            {
                return;
            }

            var contract = order.OrderDraft.Contract;
            var expression = new DoubleExpression
            {
                Text = order.Expression.Text,
            };
            ExpressionCtrl.Expression = expression;
            // Invalid is always hidden; futures also hide StrongSell and StrongBuy.
            var ex = new System.Collections.Generic.List<OrderSide>
            {
                OrderSide.Invalid
            };
            if (contract?.IsFuture == true)
            {
                ex.Add(OrderSide.StrongSell);
                ex.Add(OrderSide.StrongBuy);
            }
            cmbSide.ExcludeItems = ex.ToArray();

            cmbSide.SelectedValue = order.OrderDraft.Side;
            // The type list is rebuilt for the contract before the type is selected, so the
            // selection is made from the matching list.
            cmbType.UpdateAssetClass(contract);
            cmbType.SelectedValue = order.OrderDraft.Type;
            cmbQty.Value = order.Qty;
            qeVolume.Value = order.OrderDraft.IcebergData?.ShowVolume ?? 0;
            // The second price falls back to the first when Price2 is null; if both are null the
            // box gets 0.
            var price2 = order.OrderDraft.Price2 ?? order.OrderDraft.Price;
            if (contract != null)
            {
                tbPrice.setParameters(order.OrderDraft.Contract, order.OrderDraft.Price ?? 0);
                tbPrice2.setParameters(order.OrderDraft.Contract, price2 ?? 0);
            }
            else
            {
                tbPrice.Price = order.OrderDraft.Price ?? 0;
                tbPrice2.Price = price2 ?? 0;
            }
            cbTraced.Checked = order.Tracing;
            _order = order;
            // Called directly because OnChanged skips it when nothing is subscribed to Changed.
            UpdatePreview();
            // Quantity is editable only for Main linked orders.
            cmbQty.Enabled = order.LinkedType == OrderLinkedType.Main;
            cmbSide.Enabled = order.Order == null;

            // Without a contract, the delta editor uses a tick size of 1 and a zero format and
            // multiplier. It shows the trailing distance with the contract's tick added back,
            // which Get takes off again, or 0 without trailing data.
            var tickSize = contract?.TickSize ?? 1.0;
            var priceFormat = contract?.PriceFormat ?? 0;
            var priceMultiplier = contract?.PriceMultiplier ?? 0;
            var trailing = order.OrderDraft.TrailingStopData;
            pedDelta.SetParameters(priceFormat, priceMultiplier, tickSize, trailing != null ? trailing.Delta + (contract?.TickSize ?? 0) : 0);
        }

        private void OnChanged()
        {
            // With no subscriber this returns before UpdatePreview, so edits do not refresh the
            // layout.
            if (Changed == null)
            {
                return;
            }

            UpdatePreview();
            Changed(this, EventArgs.Empty);
        }

        private void UpdatePreview()
        {
            var type = cmbType.SelectedValue;

            switch (type)
            {
                case OrderType.Limit:
                case OrderType.MarketIfTouched:
                case OrderType.Iceberg:
                {
                    lbPrice.Text = @"Limit:";
                    break;
                }

                case OrderType.Stop:
                case OrderType.StopLimit:
                case OrderType.TrailingStop:
                case OrderType.TrailingStopLimit:
                {
                    lbPrice.Text = @"Stop:";
                    break;
                }

                default:
                {
                    lbPrice.Text = @"Price:";
                    break;
                }
            }

            // The tracing box is shown only with the price row.
            simplePricePanel.Visible = cbTraced.Visible = !IsMarket;
            ExpressionCtrl.Visible = !IsMarket && cbTraced.Checked;
            pnPrice2.Visible = type == OrderType.StopLimit || type == OrderType.TrailingStopLimit;
            pnDelta.Visible = type == OrderType.TrailingStop || type == OrderType.TrailingStopLimit;
            pnVolume.Visible = type == OrderType.Iceberg;

            // The height adds the first row, then the price row and 100 px for the expression
            // editor when needed, plus 4. Example: rows of 30 and 35 with tracing give 30+35+100+4
            // = 169, at a fixed width of 400.
            var h = tableLayoutPanel.RowStyles[0].Height;
            if (!IsMarket)
            {
                h += tableLayoutPanel.RowStyles[1].Height;
                if (cbTraced.Checked)
                {
                    h += 100;
                }
            }
            MinimumSize = new Size(400, (int)h + 4);
            ClientSize = MinimumSize;
        }

        private void cmbSide_SelectedValueChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void cmbType_SelectedValueChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void ExpressionCtrl_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void tbPrice_TextChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void cmbQty_SelectedValueChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// OnChanged runs after the Enabled flags change, so a Changed handler that reads Valid
        /// sees the current enabled state.
        /// </summary>
        private void cbTraced_CheckedChanged(object sender, EventArgs e)
        {
            ExpressionCtrl.Enabled = cbTraced.Checked;
            simplePricePanel.Enabled = !cbTraced.Checked;
            OnChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The price boxes, the delta box and the volume editor share the tbPrice_TextChanged
        /// handler. Prices range from -1000000 to 1000000000, the delta from 0 to 1000000, and both
        /// quantity editors go up to 100.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(OrderControl));
            this.tableLayoutPanel = new TableLayoutPanel();
            this.simplePricePanel = new FlowLayoutPanel();
            this.pnPrice = new Panel();
            this.tbPrice = new PriceEditBox();
            this.lbPrice = new Label();
            this.pnPrice2 = new Panel();
            this.tbPrice2 = new PriceEditBox();
            this.lbPrice2 = new Label();
            this.pnDelta = new Panel();
            this.lbDelta = new Label();
            this.pedDelta = new PriceEditBox();
            this.pnVolume = new Panel();
            this.qeVolume = new QuantityEditor();
            this.lbVolume = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.cmbType = new OrderTypeCombo();
            this.label3 = new Label();
            this.cmbQty = new QuantityEditor();
            this.cbTraced = new CheckBox();
            this.cmbSide = new OrderSideCombo();
            this.ExpressionCtrl = new ExpressionControl();
            this.tableLayoutPanel.SuspendLayout();
            this.simplePricePanel.SuspendLayout();
            this.pnPrice.SuspendLayout();
            this.pnPrice2.SuspendLayout();
            this.pnDelta.SuspendLayout();
            this.pnVolume.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.simplePricePanel, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.label2, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.cmbType, 3, 0);
            this.tableLayoutPanel.Controls.Add(this.label3, 4, 0);
            this.tableLayoutPanel.Controls.Add(this.cmbQty, 5, 0);
            this.tableLayoutPanel.Controls.Add(this.cbTraced, 6, 0);
            this.tableLayoutPanel.Controls.Add(this.cmbSide, 1, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            // 
            // simplePricePanel
            // 
            this.tableLayoutPanel.SetColumnSpan(this.simplePricePanel, 7);
            this.simplePricePanel.Controls.Add(this.pnPrice);
            this.simplePricePanel.Controls.Add(this.pnPrice2);
            this.simplePricePanel.Controls.Add(this.pnDelta);
            this.simplePricePanel.Controls.Add(this.pnVolume);
            resources.ApplyResources(this.simplePricePanel, "simplePricePanel");
            this.simplePricePanel.Name = "simplePricePanel";
            // 
            // pnPrice
            // 
            resources.ApplyResources(this.pnPrice, "pnPrice");
            this.pnPrice.Controls.Add(this.tbPrice);
            this.pnPrice.Controls.Add(this.lbPrice);
            this.pnPrice.Name = "pnPrice";
            // 
            // tbPrice
            // 
            this.tbPrice.ForeColor = SystemColors.WindowText;
            resources.ApplyResources(this.tbPrice, "tbPrice");
            this.tbPrice.MaxValue = 1000000000D;
            this.tbPrice.MinValue = -1000000D;
            this.tbPrice.Name = "tbPrice";
            this.tbPrice.Price = 0D;
            this.tbPrice.TextChanged += new EventHandler(this.tbPrice_TextChanged);
            // 
            // lbPrice
            // 
            resources.ApplyResources(this.lbPrice, "lbPrice");
            this.lbPrice.Name = "lbPrice";
            // 
            // pnPrice2
            // 
            resources.ApplyResources(this.pnPrice2, "pnPrice2");
            this.pnPrice2.Controls.Add(this.tbPrice2);
            this.pnPrice2.Controls.Add(this.lbPrice2);
            this.pnPrice2.Name = "pnPrice2";
            // 
            // tbPrice2
            // 
            this.tbPrice2.ForeColor = SystemColors.WindowText;
            resources.ApplyResources(this.tbPrice2, "tbPrice2");
            this.tbPrice2.MaxValue = 1000000000D;
            this.tbPrice2.MinValue = -1000000D;
            this.tbPrice2.Name = "tbPrice2";
            this.tbPrice2.Price = 0D;
            this.tbPrice2.TextChanged += new EventHandler(this.tbPrice_TextChanged);
            // 
            // lbPrice2
            // 
            resources.ApplyResources(this.lbPrice2, "lbPrice2");
            this.lbPrice2.Name = "lbPrice2";
            // 
            // pnDelta
            // 
            resources.ApplyResources(this.pnDelta, "pnDelta");
            this.pnDelta.Controls.Add(this.lbDelta);
            this.pnDelta.Controls.Add(this.pedDelta);
            this.pnDelta.Name = "pnDelta";
            // 
            // lbDelta
            // 
            resources.ApplyResources(this.lbDelta, "lbDelta");
            this.lbDelta.Name = "lbDelta";
            // 
            // pedDelta
            // 
            this.pedDelta.BackColor = SystemColors.Window;
            this.pedDelta.ForeColor = SystemColors.WindowText;
            resources.ApplyResources(this.pedDelta, "pedDelta");
            this.pedDelta.MaxValue = 1000000D;
            this.pedDelta.MinValue = 0D;
            this.pedDelta.Name = "pedDelta";
            this.pedDelta.Price = 0D;
            this.pedDelta.TextChanged += new EventHandler(this.tbPrice_TextChanged);
            // 
            // pnVolume
            // 
            resources.ApplyResources(this.pnVolume, "pnVolume");
            this.pnVolume.Controls.Add(this.qeVolume);
            this.pnVolume.Controls.Add(this.lbVolume);
            this.pnVolume.Name = "pnVolume";
            // 
            // qeVolume
            // 
            resources.ApplyResources(this.qeVolume, "qeVolume");
            this.qeVolume.FormattingEnabled = true;
            this.qeVolume.Items.AddRange(new object[]
            {
                resources.GetString("qeVolume.Items"),
                resources.GetString("qeVolume.Items1"),
                resources.GetString("qeVolume.Items2"),
                resources.GetString("qeVolume.Items3"),
                resources.GetString("qeVolume.Items4"),
                resources.GetString("qeVolume.Items5"),
                resources.GetString("qeVolume.Items6"),
                resources.GetString("qeVolume.Items7")
            });
            this.qeVolume.MaxValue = 100;
            this.qeVolume.Name = "qeVolume";
            this.qeVolume.Value = 0;
            this.qeVolume.TextChanged += new EventHandler(this.tbPrice_TextChanged);
            // 
            // lbVolume
            // 
            resources.ApplyResources(this.lbVolume, "lbVolume");
            this.lbVolume.Name = "lbVolume";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbType
            // 
            this.cmbType.DisabledBackColor = SystemColors.ButtonFace;
            this.cmbType.DisabledForeColor = SystemColors.GrayText;
            resources.ApplyResources(this.cmbType, "cmbType");
            this.cmbType.DrawMode = DrawMode.OwnerDrawFixed;
            this.cmbType.DropDownHeight = 150;
            this.cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Name = "cmbType";
            this.cmbType.SelectedValue = OrderType.Market;
            this.cmbType.SelectedValueChanged += new EventHandler(this.cmbType_SelectedValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cmbQty
            // 
            resources.ApplyResources(this.cmbQty, "cmbQty");
            this.cmbQty.DropDownHeight = 70;
            this.cmbQty.FormattingEnabled = true;
            this.cmbQty.MaxValue = 100;
            this.cmbQty.Name = "cmbQty";
            this.cmbQty.Value = 0;
            this.cmbQty.SelectedValueChanged += new EventHandler(this.cmbQty_SelectedValueChanged);
            // 
            // cbTraced
            // 
            resources.ApplyResources(this.cbTraced, "cbTraced");
            this.cbTraced.Name = "cbTraced";
            this.cbTraced.UseVisualStyleBackColor = true;
            this.cbTraced.CheckedChanged += new EventHandler(this.cbTraced_CheckedChanged);
            // 
            // cmbSide
            // 
            this.cmbSide.DisabledBackColor = SystemColors.ButtonFace;
            this.cmbSide.DisabledForeColor = SystemColors.GrayText;
            this.cmbSide.DrawMode = DrawMode.OwnerDrawFixed;
            this.cmbSide.DropDownHeight = 150;
            this.cmbSide.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSide.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSide, "cmbSide");
            this.cmbSide.Name = "cmbSide";
            this.cmbSide.SelectedValue = default(OrderSide);
            this.cmbSide.SelectedValueChanged += new EventHandler(this.cmbSide_SelectedValueChanged);
            // 
            // ExpressionCtrl
            // 
            this.ExpressionCtrl.AllowColoring = true;
            this.ExpressionCtrl.Calculator = null;
            resources.ApplyResources(this.ExpressionCtrl, "ExpressionCtrl");
            this.ExpressionCtrl.Expression = null;
            this.ExpressionCtrl.ExpressionBackColor = SystemColors.Window;
            this.ExpressionCtrl.ExpressionForeColor = SystemColors.WindowText;
            this.ExpressionCtrl.Name = "ExpressionCtrl";
            this.ExpressionCtrl.ReadOnly = false;
            this.ExpressionCtrl.Changed += new EventHandler(this.ExpressionCtrl_Changed);
            // 
            // OrderControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ExpressionCtrl);
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "OrderControl";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.simplePricePanel.ResumeLayout(false);
            this.simplePricePanel.PerformLayout();
            this.pnPrice.ResumeLayout(false);
            this.pnPrice.PerformLayout();
            this.pnPrice2.ResumeLayout(false);
            this.pnPrice2.PerformLayout();
            this.pnDelta.ResumeLayout(false);
            this.pnDelta.PerformLayout();
            this.pnVolume.ResumeLayout(false);
            this.pnVolume.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
