/*
 * SimpleTicket is an order-entry control that moves order settings between its child controls and
 * a UIOrderDraft. Initialize writes a draft into the controls with the update monitor suspended
 * and the contract handler detached. GetDraft reads the controls back into the same cached draft
 * object. Changes to the contract or order type run UpdatePriceControls, which shows, hides and
 * reconfigures the price, delta and drip fields from the order type's price count and the
 * contract's format and tick size. For modify drafts, side, contract, flags and comments are
 * locked.
 */
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.Strategies;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Filtering;
using BRIRETO.Utils;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtCombo;
using LanguageExt;
using LanguageExt.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Controls.OrderTicket
{
    public partial class SimpleTicket : SimpleTicketBase
    {
        /// <summary>
        /// Created with this control; Initialize suspends it while it sets controls and resumes it
        /// afterwards.
        /// </summary>
        public TicketUpdateMonitor TicketUpdateMonitor;
        /// <summary>
        /// Cached draft. It is null until Initialize or the first GetDraft, and every later
        /// GetDraft call writes into this same object.
        /// </summary>
        UIOrderDraft _draft = null;

        public SimpleTicket()
        {
            InitializeComponent();
            orderTimeEditor.Visible = Global.TimeReleased;
            llAddToQuotes.TabStop = false;

            // At design time IsTDM is not evaluated and the comments panel keeps its designer
            // visibility.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
                commentsPanel.Visible = ControlHelper.IsTDM;

            // Created after InitializeComponent, so the child controls already exist.
            TicketUpdateMonitor = new TicketUpdateMonitor(this, null);
        }

        /// <summary>
        /// Adds the type to the combo, selects it and disables the combo, so the user cannot pick
        /// another type.
        /// </summary>
        protected void LockOnType(OrderType type)
        {
            orderTypeCombo.Enabled = false;
            orderTypeCombo.Items.Add(type);
            orderTypeCombo.SelectedValue = type;
        }

        protected override void LoginComplete()
        {
            // Removes quantity presets above the maximum quantity once login has completed.
            qtyCombo.RemoveItemsOverMaxQty();
        }

        protected override OrderTimeEditor OrderTimeEditor => orderTimeEditor;

        public override PriceEditBox PedLimit => pedLimit;

        public override PriceEditBox PedAux => pedAux;

        public override bool IsBuy => rbBuy.Checked;

        public override ContractLookup ContractSelector => contractCombo;

        /// <summary>
        /// Both side buttons share this handler. It recolours them, then reloads prices from the
        /// contract for the new side.
        /// </summary>
        private void rbBuySell_Click(object sender, EventArgs e)
        {
            UpdateSideSelector();
            SetContractPrices();
        }

        private void UpdateSideSelector()
        {
            // Only the checked button gets the long or short colour; the other goes back to the
            // system control colour.
            rbBuy.BackColor = rbBuy.Checked ? Global.clLong : SystemColors.Control;
            rbSell.BackColor = rbSell.Checked ? Global.clShort : SystemColors.Control;
        }

        public override UIOrderDraft GetDraft()
        {
            if (_draft == null)
            {
                // In design mode no draft is created and null is returned.
                if (DesignMode) return null;
                _draft = new UINewOrderDraft();
            }

            // Modify drafts keep their original side and contract; only new-order fields come from
            // the controls.
            if (!(_draft is UIModifyOrderDraft))
            {
                // OrderSide.None is used when neither button is checked.
                _draft.Side = rbSell.Checked ? OrderSide.Sell : (rbBuy.Checked ? OrderSide.Buy : OrderSide.None);
                _draft.Contract = contractCombo.SelectedValue;
            }

            _draft.Quantity = qtyCombo.Value;
            _draft.Type = orderTypeCombo.SelectedValue;
            _draft.Flags = orderFlagsCombo.SelectedValue;

            // Prices are filled by the type's price count. With a count of 1, Price comes from
            // pedLimit and Price2 is null; with 2, both are set.
            _draft.Price = _draft.Type.GetPriceCount() > 0 ? pedLimit.Price : (double?)null;
            _draft.Price2 = _draft.Type.GetPriceCount() > 1 ? pedAux.Price : (double?)null;

            orderTimeEditor.FillOrder(_draft);

            // Extended data is cleared on every call, so changing from Iceberg to Limit leaves no
            // old drip data on the draft.
            _draft.ClearExtData();

            if (DoesExtDataExist(_draft.Type))
            {
                if (_draft.Type == OrderType.Iceberg)
                    _draft.SetIcebergData(qeDripQty.Value);

                // Trailing data is built by Hub.Orders from the draft's contract and the delta box
                // value.
                if (_draft.Type == OrderType.TrailingStop || _draft.Type == OrderType.TrailingStopLimit)
                    Hub.Orders.SetTrailingStopData(_draft, _draft.Contract, pedDelta.Price);
            }


            return _draft;
        }

        public override string Comments
        {
            get => commentsTextBox.Text;
            set => commentsTextBox.Text = value;
        }

        public override bool CommentsEnabled
        {
            get => commentsTextBox.Enabled;
            set => commentsTextBox.Enabled = value;
        }

        /// <summary>
        /// Loads iceberg or trailing-stop values from the draft into the extra editors, or resets
        /// them when the draft has no matching data.
        /// </summary>
        internal void SetExtendedDataControls(UIOrderDraft draft)
        {
            if (draft.Type == OrderType.Iceberg && draft.IcebergData != null)
            {
                qeDripQty.Value = draft.IcebergData.ShowVolume;
                return;
            }

            if (draft.Type == OrderType.TrailingStopLimit || draft.Type == OrderType.TrailingStop)
            {
                if (draft.TrailingStopData != null)
                {
                    // Shown delta is the stored Delta plus one tick (0 with no contract). For
                    // example, Delta 0.5 and tick 0.25 show 0.75.
                    pedDelta.Price = draft.TrailingStopData.Delta + (draft.Contract?.TickSize ?? 0);
                    return;
                }
            }

            // Reached for other types and for Iceberg or trailing types that have no data: delta
            // goes back to 0 and drip quantity to 1.
            pedDelta.Price = 0;
            qeDripQty.Value = 1;
        }

        /// <summary>
        /// The three order types that carry extended data, read by GetDraft.
        /// </summary>
        bool DoesExtDataExist(OrderType type)
        {
            return type == OrderType.Iceberg ||
                   type == OrderType.TrailingStopLimit ||
                   type == OrderType.TrailingStop;
        }



        public override void Initialize(UIOrderDraft draft, bool setDraftPrice)
        {
            // A disposed control is left untouched.
            if (IsDisposed) return;

            TicketUpdateMonitor.SuspendMonitor();

            _draft = draft;

            rbBuy.Checked = _draft.Side == OrderSide.Buy;
            rbSell.Checked = _draft.Side == OrderSide.Sell;
            UpdateSideSelector();

            // Multiplier is the allocation block's total lots, at least 1, or 1 with no block. A
            // block totalling 0 lots gives 1.
            var multiplayer = _draft.AllocationBlock.Map(ab => Math.Max(1, ab.TotalLots())).IfNone(1);
            SetMultiplier(multiplayer);

            // Handler is detached so it does not run before quantity, type and flags are set from
            // the draft.
            contractCombo.SelectedValueChanged -= contractCombo_SelectedValueChanged;
            contractCombo.SelectedValue = _draft.Contract;
            contractCombo.SelectedValueChanged += contractCombo_SelectedValueChanged;

            qtyCombo.Value = _draft.Quantity;
            orderTypeCombo.SelectedValue = _draft.Type;
            orderFlagsCombo.SelectedValue = _draft.Flags;

            // Modify drafts lock flags, side and contract. Order type and quantity stay editable.
            orderFlagsCombo.Enabled = rbBuy.Enabled = rbSell.Enabled =
                contractCombo.Enabled = !(_draft is UIModifyOrderDraft);

            orderTimeEditor.InitEditor(_draft);
            UpdatePriceControls();

            // Either keeps the draft's own prices or loads prices from the contract.
            if (setDraftPrice)
                SetDraftPrices(_draft);
            else
                SetContractPrices();

            // Modify drafts show their stored comments read-only. For new drafts the box is
            // enabled and its text is kept.
            if (_draft is UIModifyOrderDraft)
            {
                commentsTextBox.Enabled = false;
                commentsTextBox.Text = _draft.Comments;
            }
            else
            {
                commentsTextBox.Enabled = true;
            }


            SetExtendedDataControls(_draft);

            // The handler is run once by hand so combos and price controls match the contract. The
            // flag makes it skip SetContractPrices, so the prices set above are kept.
            _internalContractSet = true;
            contractCombo_SelectedValueChanged(null, null);
            _internalContractSet = false;

            TicketUpdateMonitor.ResumeMonitor();
        }

       

        public override void SetMultiplier(int mult)
        {
            // Quantity presets are refilled only when there is no draft or a new-order draft.
            if (_draft == null || _draft is UINewOrderDraft)
                qtyCombo.Fill(mult);
        }

        protected override void UpdatePriceControls()
        {
            var type = orderTypeCombo.SelectedValue;
            var priceCount = Global.Client.Orders.Drafts.GetPriceCount(type);

            lblPrice.Visible = pedLimit.Visible = priceCount > 0;
            lPriceFormat.Visible = lPriceFormatLabel.Visible = priceCount > 0;

            var contract = contractCombo.SelectedValue;
            var tickSize = contract?.TickSize ?? 1.0;
            var format = contract?.PriceFormat ?? 0;
            var mult = contract?.PriceMultiplier ?? 0;

            // With no contract, prices cannot go negative and the delta is reset to 0. Tick size
            // defaults to 1.0, and format and multiplier to 0.
            if (contract != null)
            {
                pedLimit.MinValue = -1000000;
                pedAux.MinValue = -1000000;
            }
            else
            {
                pedLimit.MinValue = 0;
                pedAux.MinValue = 0;
                pedDelta.Price = 0;
            }

            if (priceCount > 0)
                lPriceFormat.Text = Global.Client.Strings.GetPriceMask(format, tickSize);

            lblPrice2.Visible = pedAux.Visible = priceCount > 1;

            if (priceCount > 0)
                pedLimit.setParameters(format, mult, tickSize, pedLimit.Price);

            if (priceCount > 1)
            {
                pedAux.setParameters(format, mult, tickSize, pedAux.Price);
                // A second price of zero starts out equal to the first price.
                if (pedAux.Price == 0) pedAux.Price = pedLimit.Price;
            }

            // Shows "Stop:" for two-price types and for Stop, and "Limit:" otherwise.
            lblPrice.Text = Global.Client.Orders.Drafts.GetPriceCount(type) > 1 || type == OrderType.Stop ? "Stop:" : "Limit:";

            lDripQty.Visible = qeDripQty.Visible = type == OrderType.Iceberg;

            // Volume row is placed 21 px below the drip row, then hidden.
            lbVolume.Location = new System.Drawing.Point(lDripQty.Location.X, lDripQty.Location.Y + 21);
            qeVolume.Location = new System.Drawing.Point(qeDripQty.Location.X, qeDripQty.Location.Y + 21);

            lbVolume.Visible = qeVolume.Visible = false;

            pedDelta.setParameters(format, mult, tickSize, pedDelta.Price);
            // With a contract the delta must be at least one tick; with none, at least 0.
            pedDelta.MinValue = contract == null ? 0 : contract.TickSize;

            // TrailingStop has no second price, so the delta takes that row. Other types put it
            // one row lower.
            if (type == OrderType.TrailingStop)
            {
                lbDelta.Location = new System.Drawing.Point(lblPrice2.Location.X, lblPrice2.Location.Y);
                pedDelta.Location = new System.Drawing.Point(pedAux.Location.X, pedAux.Location.Y);

                lblPrice.Text = "Stop:";
            }
            else
            {
                lbDelta.Location = new System.Drawing.Point(lblPrice2.Location.X, lblPrice2.Location.Y + 21);
                pedDelta.Location = new System.Drawing.Point(pedAux.Location.X, pedAux.Location.Y + 21);
            }

            lbDelta.Visible = pedDelta.Visible = type == OrderType.TrailingStop || type == OrderType.TrailingStopLimit;
        }

        private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePriceControls();
            orderTimeEditor.UpdateEnableState(orderTypeCombo.SelectedValue);

            orderFlagsCombo.UpdateAssetClass(
                AssetClassConditions.GetPolicy(_uiAssetClass),
                orderTypeCombo.SelectedValue
                );

            SetTabOrderBehavior();
        }

        private void contractCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            var c = contractCombo.SelectedValue;

            // For contracts whose exchange is named CFE, a selected TrailingStop becomes Market,
            // and TrailingStop is passed as an extra argument when the type policy is refreshed.
            if (c != null && c.Exchange.Name == "CFE")
            {
                if (orderTypeCombo.SelectedValue == OrderType.TrailingStop)
                    orderTypeCombo.SelectedValue = OrderType.Market;

                orderTypeCombo.UpdateAssetClass(AssetClassConditions.GetPolicy(_uiAssetClass), OrderType.TrailingStop);
            }
            else
            {
                orderTypeCombo.UpdateAssetClass(AssetClassConditions.GetPolicy(_uiAssetClass));
            }

            UpdatePriceControls();

            // Set while Initialize runs, so the draft's prices are not replaced.
            if (!_internalContractSet)
                SetContractPrices();

            OnContractSelectionChanged(c);

            llAddToQuotes.Visible = c != null;

            SetDefQty(c);
        }

        private void SetDefQty(IContract contract)
        {
            // A nonzero quantity is kept; only 0 is replaced by the contract's default.
            if (qtyCombo.Value == 0)
                qtyCombo.Value = GetDefaultQty(contract);
        }

        private void llAddToQuotes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            QuoteListPanels.AddQuote(null, contractCombo.SelectedValue);
        }

        private void orderFlagsCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // End date is shown only for GTD orders.
            orderTimeEditor.ShowEndDate = orderFlagsCombo.SelectedValue == OrderFlags.GTD;
        }

        public override void SetUIAssetClass(AssetPolicyType assetClass)
        {
            // Pushes the asset-class policy to both combos and to the contract filter.
            base.SetUIAssetClass(assetClass);

            var policy = AssetClassConditions.GetPolicy(assetClass);

            orderFlagsCombo.UpdateAssetClass(policy);
            orderTypeCombo.UpdateAssetClass(policy);
            contractCombo.ContractKindFilter = policy.ContractKinds;

            // The contract is cleared when the stored asset class differs from the new one.
            if (_uiAssetClass != assetClass)
            {
                contractCombo.SelectedValue = null;
            }
        }

        internal override void OnShow()
        {
            base.OnShow();
            rbBuy.Focus();
        }

        private void SetTabOrderBehavior()
        {
            // Flags combo is in the tab order only for non-Market types.
            orderFlagsCombo.TabStop = orderTypeCombo.SelectedValue != OrderType.Market;
        }
    }
}
