/*
 * Binds a depth-of-market settings object to a panel of check boxes, radio buttons, price and
 * quantity editors and time pickers, and writes each user change straight back into that object.
 * Initialize must run before any handler, since the handlers read and write the stored options. It
 * loads every control from the options, hides or disables whatever the contract's asset policy
 * does not allow, and only then stores the owning panel. Most check box handlers update one option
 * and call ApplyOptions, which relabels both bracket editors and asks the panel to refresh. The
 * Xxx editors go through a shared price type selector that converts between stored factors and
 * displayed prices.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Panels.Dom;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class DOMOptionsControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Owning panel, stored partway through Initialize. Until then ApplyOptions skips the
        /// refresh through the null-conditional call, so handlers fired while the first controls
        /// load only update options and labels.
        /// </summary>
        private DOMPanel _domPanel;
        /// <summary>
        /// True only while Initialize loads the stop price selector, so
        /// _stopPriceTypeSelector_Changed does not copy half-loaded values back into the options.
        /// No other handler reads it.
        /// </summary>
        private bool _suppressEvents = false;
        /// <summary>
        /// Contract given to Initialize. The price selectors are configured with it, and while it
        /// is null the stop-limit factor editor stays disabled.
        /// </summary>
        private IContract _contract;
        /// <summary>
        /// Options object given to Initialize. Handlers write into it in place, so there is no
        /// separate save step.
        /// </summary>
        private DomOptions _options;
        /// <summary>
        /// Last order type picked in the Xxx type combo; RestoreSelectedXxxType writes it back into
        /// the combo.
        /// </summary>
        private OrderType _selectedXxxType;

        #endregion /Fields

        #region Controls

        private IContainer components;
        private GroupBox gbOrderFlags;
        private RadioButton rbIOC;
        private RadioButton rbFOK;
        private RadioButton rbGTC;
        private RadioButton rbNone;
        private GroupBox grOptions;
        private CheckBox cbAutoCenterPrice;
        private CheckBox cbOrderTypeHint;
        private CheckBox cbOpenPosPrice;
        private CheckBox cbOpenPL;
        private CheckBox cbAutoSum;
        private CheckBox cbOpenOrdersStats;
        private GroupBox grTrailing;
        private PriceEditBox peTSDelta;
        private Label lbTrailingStopFactor;
        private CheckBox cbTrailingStop;
        private DOMBracketOptions optBuyBracket;
        private DOMBracketOptions optSellBracket;
        private BRIRETO.WinForms.ActionList.ActionGroup actionGroup1;
        private BRIRETO.WinForms.ActionList.Action actDock;
        private BRIRETO.WinForms.ActionList.Action actHide;
        private TableLayoutPanel tableLayoutPanel1;
        private TimePicker tpStart;
        private Label lblRelease;
        private TimePicker tpEnd;
        private Label lblCancel;
        private TableLayoutPanel tableLayoutPanel2;
        private GroupBox grIceberg;
        private Label label3;
        private CheckBox cbIceberg;
        private GroupBox grStopLimit;
        private PriceEditBox peFactor;
        private Label lbStopLimitFactor;
        private CheckBox cbStopLimit;
        private QuantityEditor qeDripQty;
        private TableLayoutPanel tableLayoutPanel3;
        private GroupBox groupBox1;
        private QuantityEditor qeVBSFactor;
        private Label label4;
        private CheckBox cbVolStop;
        private CheckBox cbMIT;
        private Label label5;
        private Label label6;
        private Panel pnXXXBrackets;
        private GroupBox gpProfitLossTargets;
        private PriceEditBox pedXxxTargetStopLoss;
        private Label label8;
        private PriceEditBox pedXxxTargetProfit;
        private Label label7;
        private GroupBox gpXXXBrackets;
        private PriceEditBox pedXxxStopLmtFactor;
        private Label label11;
        private PriceEditBox pedXxxSellFactor;
        private Label label9;
        private PriceEditBox pedXxxBuyFactor;
        private Label label10;
        private CheckBox chbXxxEnabled;
        private OrderTypeCombo cbXxxType;
        private Label label12;
        private PriceEditorTypeSelector _typeSelector;
        private TableLayoutPanel tableLayoutPanel4;
        private Panel panel2;
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanel5;
        private Panel panel3;
        private Panel panel4;
        private Label label13;
        private GroupBox gbXxxExecutionTime;
        private DateTimePicker dtpXxxReleaseTime;
        private CheckBox chbXxxReleaseTime;
        private TimePicker tpXxxCancelTime;
        private PriceEditorTypeSelector _stopPriceTypeSelector;

        #endregion /Controls

        public DOMOptionsControl()
        {
            InitializeComponent();
            // Replaces whatever text the resources gave the cancel label, after the layout has
            // been built.
            lblCancel.Text = BRIRETO.WinForms.Classes.Resources.Localize("Cancel Time:");

            // Index 0 is the stop-limit factor and index 1 the trailing delta (see Initialize).
            _stopPriceTypeSelector.Selectors = new[]
            {
                new PriceSelector { CaptionLabel = lbStopLimitFactor, PriceEditor = peFactor, MinValueToTickSize = true },
                new PriceSelector { CaptionLabel = lbTrailingStopFactor, PriceEditor = peTSDelta, MinValueToTickSize = true },
            };
            _stopPriceTypeSelector.FillContextMenu(null);
            _stopPriceTypeSelector.SetContextMenuHolders(new Control[] { lbStopLimitFactor, lbTrailingStopFactor });
            _stopPriceTypeSelector.Changed += _stopPriceTypeSelector_Changed;
            _typeSelector.Selectors = new[]
            {
                new PriceSelector { CaptionLabel = label10, PriceEditor = pedXxxBuyFactor, IsLimit = true, IsBuy = true, CanSetExactPrice = true },
                new PriceSelector { CaptionLabel = label9, PriceEditor = pedXxxSellFactor, IsLimit = true, CanSetExactPrice = true },
                new PriceSelector { CaptionLabel = label11, PriceEditor = pedXxxStopLmtFactor, MinValueToTickSize = true },
                new PriceSelector { CaptionLabel = label7, PriceEditor = pedXxxTargetProfit, IsLimit = true },
                new PriceSelector { CaptionLabel = label8, PriceEditor = pedXxxTargetStopLoss },
            };
            _typeSelector.FillContextMenu(XxxPriceTypeMenuItem_Click);
            _typeSelector.SetContextMenuHolders(new Control[] { gpXXXBrackets, gpProfitLossTargets });
        }

        private void cbStopLimit_CheckedChanged(object sender, EventArgs e)
        {
            // The factor editor is usable only with the box checked and a contract known.
            // Initialize also calls this handler directly with null arguments, to sync the editor
            // and the option.
            peFactor.Enabled = cbStopLimit.Checked && _contract != null;
            _options.STPLMT = cbStopLimit.Checked;
            ApplyOptions();
        }

        /// <summary>
        /// Update Release and Cancel time controls enabled state
        /// </summary>
        private void UpdateOrderReleaseCancelTimesControls()
        {
            // This control never sets OrderReleaseCancelTimesEnabled itself; it only mirrors it.
            // It reruns after every ApplyOptions and whenever the Xxx enabled box toggles.
            bool enabled = _options.OrderReleaseCancelTimesEnabled;
            lblCancel.Enabled = tpEnd.Enabled = lblRelease.Enabled = tpStart.Enabled = enabled;
        }

        /// <summary>
        /// Order matters here. The stop selector loads first, under suppression. Display check
        /// boxes are set next; any that change fire handlers that write the same value back while
        /// _domPanel is still null. Flags and order types are filtered by policy, and the bracket
        /// row appears only under OSO. Then the panel is stored and the stops row is hidden if
        /// nothing is allowed. Finally the Xxx editors are filled either from saved factors or by
        /// recomputation.
        /// </summary>
        public void Initialize(DOMPanel domPanel, DomOptions options, IContract contract, bool xxxInitializing)
        {
            _options = options;
            _contract = contract;
            _suppressEvents = true;
            // Index 0 holds the stop-limit factor and index 1 the trailing delta, the same slots
            // _stopPriceTypeSelector_Changed reads back.
            _stopPriceTypeSelector.SetOptions(contract,options.STPLMTPriceType);
            _stopPriceTypeSelector[0] = options.STPLMTFactor;
            _stopPriceTypeSelector[1] = options.TrailingStopDelta;
            _suppressEvents = false;

            cbAutoCenterPrice.Checked = options.AutoCenterPrice;
            cbAutoSum.Checked = options.AutoSum;
            cbOpenOrdersStats.Checked = options.OrderStats;
            cbOpenPL.Checked = options.OpenPnL;
            cbOpenPosPrice.Checked = options.PosPrice;
            cbOrderTypeHint.Checked = options.ShowHint;

            // The policy decides which flag radio buttons are visible and which order-type boxes
            // stay enabled.
            var policy = AssetClassConditions.GetPolicy(contract);
            CheckOrderFlagsAsset(options.Flags, policy, rbFOK, OrderFlags.FillOrKill);
            CheckOrderFlagsAsset(options.Flags, policy, rbGTC, OrderFlags.GTC);
            CheckOrderFlagsAsset(options.Flags, policy, rbIOC, OrderFlags.IOC);
            CheckOrderFlagsAsset(options.Flags, policy, rbNone, OrderFlags.None);

            CheckOrderType(cbStopLimit, options.STPLMT, policy, OrderType.StopLimit);
            // Called directly because CheckedChanged fires only on a change. If the box already
            // held this value, peFactor's enabled state would otherwise not be refreshed.
            cbStopLimit_CheckedChanged(null, null);
            CheckOrderType(cbTrailingStop, options.TrailingStop, policy, OrderType.TrailingStop);

            cbVolStop.Checked = options.VBS;

            // Row 3 holds the buy and sell bracket editors. Without OSO it is hidden whatever
            // BracketsVisible says, and the bracket editors are not loaded.
            if (policy.OSO)
            {
                optBuyBracket.SetOptions(contract, options.BuyBracket);
                optSellBracket.SetOptions(contract, options.SellBracket);
                SetVisible(3, options.BracketsVisible);
            }
            else
            {
                SetVisible(3, false);
            }

            CheckOrderType(cbIceberg, options.Iceberg, policy, OrderType.Iceberg);
            cbIceberg_CheckedChanged(null, null);
            CheckOrderType(cbMIT, options.MIT, policy, OrderType.MarketIfTouched);
            qeDripQty.Value = options.DripQty;

            // Stored only after the check boxes above, so their handlers did not trigger a panel
            // refresh during loading.
            _domPanel = domPanel;

            // Tests Enabled, which CheckOrderType clears for disallowed types. When none of the
            // four types is allowed, row 2 is hidden regardless of StopsVisible.
            if (!cbIceberg.Enabled && !cbStopLimit.Enabled && !cbMIT.Enabled && !cbTrailingStop.Enabled)
            {
                SetVisible(2, false);
            }
            else
            {
                SetVisible(2, options.StopsVisible);
            }

            SetVisible(4, options.XxxShow);

            chbXxxEnabled.Checked = options.XxxEnable;
            _selectedXxxType = options.XxxType;
            SetVisible(1, options.FlagsVisible);

            _typeSelector.SetOptions(contract, options.XxxPriceType);
            // When true, saved factors go into the editors and their displayed values are
            // recomputed with TextChanged detached, so nothing writes back. When false,
            // XxxPriceTypeChanged recalculates and stores the factors instead.
            if (xxxInitializing)
            {
                _typeSelector[pedXxxBuyFactor] = options.XxxBuyFactor;
                _typeSelector[pedXxxSellFactor] = options.XxxSellFactor;
                _typeSelector[pedXxxStopLmtFactor] = options.XxxStopLimitFactor;
                _typeSelector[pedXxxTargetProfit] = options.XxxTargetProfit;
                _typeSelector[pedXxxTargetStopLoss] = options.XxxTargetStopLoss;

                foreach (var priceEditor in _typeSelector.Selectors.Select(s => s.PriceEditor))
                {
                    var value = _typeSelector.CalculateFactorEditorValue(priceEditor);
                    UpdateXxxFactorEditor(priceEditor, true, edit => _typeSelector.SetFactorEditorValue(edit, value));
                }
            }
            else
            {
                XxxPriceTypeChanged();
            }

            chbXxxReleaseTime.Checked = options.XxxReleaseTimeEnabled;
            dtpXxxReleaseTime.Value = options.XxxReleaseRelatedTime;
            tpXxxCancelTime.RelatedValue = options.XxxCancelRelatedTime;

            // Called here and again in OnLoad, so the pickers hold the stored times whichever
            // comes later.
            SetOrderTimes();
        }

        /// <summary>
        /// Reconfigures the selector for the current price type and refreshes each editor's display
        /// with its TextChanged handler detached. It then copies the converted factors back into
        /// the options.
        /// </summary>
        public void XxxPriceTypeChanged()
        {
            _typeSelector.SetOptions(_contract, _options.XxxPriceType);
            foreach (var priceEditor in _typeSelector.Selectors.Select(s => s.PriceEditor))
            {
                var value = _typeSelector.CalculateFactorEditorValue(priceEditor);
                UpdateXxxFactorEditor(priceEditor, true, edit => _typeSelector.SetFactorEditorValue(edit, value));
                _typeSelector.UpdatePrices(priceEditor);
            }

            // Read back after conversion, so the options hold factors expressed in the new price
            // type.
            _options.XxxBuyFactor = _typeSelector[pedXxxBuyFactor];
            _options.XxxSellFactor = _typeSelector[pedXxxSellFactor];
            _options.XxxStopLimitFactor = _typeSelector[pedXxxStopLmtFactor];
            _options.XxxTargetProfit = _typeSelector[pedXxxTargetProfit];
            _options.XxxTargetStopLoss = _typeSelector[pedXxxTargetStopLoss];
        }

        /// <summary>
        /// A type missing from the policy's flags forces the box unchecked and disabled, whatever
        /// the saved option says. An allowed type leaves Enabled untouched.
        /// </summary>
        private void CheckOrderType(CheckBox cb, bool option, AssetClassConditions.IAssetPolicy policy, OrderType orderType)
        {
            if (!policy.OrderTypeFlags.ContainsKey(orderType))
            {
                option = false;
                cb.Enabled = false;
            }
            cb.Checked = option;
        }

        /// <summary>
        /// A button is checked only when the policy allows its flag and the saved flags equal it
        /// exactly. Example: saved GoodTillCancelled with GTC disallowed leaves all four buttons
        /// unchecked, and rbGTC hidden.
        /// </summary>
        private void CheckOrderFlagsAsset(OrderFlags options, AssetClassConditions.IAssetPolicy policy, RadioButton rb, OrderFlags orderFlags)
        {
            var available = policy.AllOrderFlags.Contains(orderFlags);
            if (available)
            {
                rb.Checked = options == orderFlags;
            }
            else
            {
                rb.Checked = false;
            }
            rb.Visible = available;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Re-applies the stored order times once the control loads. This reads _options, so
            // Initialize must already have run.
            base.OnLoad(e);
            SetOrderTimes();
        }

        private void SetOrderTimes()
        {
            // Values flow the other way in the tpStart and tpEnd ValueChanged handlers.
            tpEnd.RelatedValue = _options.OrderCancelRelatedTime;
            tpStart.RelatedValue = _options.OrderReleaseRelatedTime;
        }

        /// <summary>
        /// Switches one bracket editor's price type and returns that editor's options afterwards.
        /// This method does not write into _options itself. Any side other than buy or sell throws
        /// ArgumentException.
        /// </summary>
        public BracketOption ChangeBracketType(BracketPriceType newBracketPriceType, BracketSide side)
        {
            if (side == BracketSide.BuyBracket)
            {
                optBuyBracket.ChangePriceType(newBracketPriceType);
                return optBuyBracket.GetOptions();
            }
            else if (side == BracketSide.SellBracket)
            {
                optSellBracket.ChangePriceType(newBracketPriceType);
                return optSellBracket.GetOptions();
            }
            else
            {
                throw new ArgumentException("Unknown bracket side");
            }
        }

        /// <summary>
        /// Shared tail of the display handlers. Bracket labels follow the current stop-limit,
        /// trailing and volume-stop boxes, then the panel refreshes (skipped while _domPanel is
        /// null) and the time controls' enabled state is updated.
        /// </summary>
        private void ApplyOptions()
        {
            optBuyBracket.UpdateLabels(cbStopLimit.Checked, cbTrailingStop.Checked, cbVolStop.Checked);
            optSellBracket.UpdateLabels(cbStopLimit.Checked, cbTrailingStop.Checked, cbVolStop.Checked);
            _domPanel?.ApplyOptions();
            UpdateOrderReleaseCancelTimesControls();
        }
        private void cbAutoSum_CheckedChanged(object sender, EventArgs e)
        {
            // AutoSum and order stats exclude each other. Unchecking the other box runs its
            // handler, which stores false and calls ApplyOptions, so ApplyOptions runs twice.
            if (cbAutoSum.Checked)
            {
                cbOpenOrdersStats.Checked = false;
            }
            _options.AutoSum = cbAutoSum.Checked;
            ApplyOptions();
        }

        private void cbOpenOrdersStats_CheckedChanged(object sender, EventArgs e)
        {
            if (cbOpenOrdersStats.Checked)
            {
                cbAutoSum.Checked = false;
            }
            _options.OrderStats = cbOpenOrdersStats.Checked;
            ApplyOptions();
        }

        private void cbAutoCenterPrice_CheckedChanged(object sender, EventArgs e)
        {
            _options.AutoCenterPrice = cbAutoCenterPrice.Checked;
            ApplyOptions();
        }

        private void cbOpenPL_CheckedChanged(object sender, EventArgs e)
        {
            _options.OpenPnL = cbOpenPL.Checked;
            ApplyOptions();
        }

        private void cbOpenPosPrice_CheckedChanged(object sender, EventArgs e)
        {
            _options.PosPrice = cbOpenPosPrice.Checked;
            ApplyOptions();
        }

        private void cbOrderTypeHint_CheckedChanged(object sender, EventArgs e)
        {
            _options.ShowHint = cbOrderTypeHint.Checked;
            ApplyOptions();
        }

        private void cbTrailingStop_CheckedChanged(object sender, EventArgs e)
        {
            // The assignment stores the new value and the if tests it; turning trailing stop on
            // clears volume stop.
            if (_options.TrailingStop = cbTrailingStop.Checked)
            {
                cbVolStop.Checked = false;
            }
            ApplyOptions();
        }

        private void OrderFlagChanged(object sender, EventArgs e)
        {
            // Fires for the button losing its check as well as the one gaining it. If none is
            // checked, Flags keeps its previous value. This handler does not call ApplyOptions.
            if (rbFOK.Checked)
            {
                _options.Flags = OrderFlags.FillOrKill;
            }
            else if (rbGTC.Checked)
            {
                _options.Flags = OrderFlags.GTC;
            }
            else if (rbIOC.Checked)
            {
                _options.Flags = OrderFlags.IOC;
            }
            else if (rbNone.Checked)
            {
                _options.Flags = OrderFlags.None;
            }

            // The cancel picker shows a date only for good-till-cancelled orders.
            tpEnd.ShowDate = rbGTC.Checked;
        }

        private void optBuyBracket_Changed(object sender, EventArgs e)
        {
            // Copied on every Changed event from the editor; no ApplyOptions follows.
            _options.BuyBracket = optBuyBracket.GetOptions();
        }

        private void optSellBracket_Changed(object sender, EventArgs e)
        {
            _options.SellBracket = optSellBracket.GetOptions();
        }

        /// <summary>
        /// Rows as laid out: 0 display options, 1 order flags and times, 2 stop and iceberg groups,
        /// 3 buy and sell brackets, 4 the Xxx panel. Every control in the row is shown or hidden,
        /// and empty cells are skipped.
        /// </summary>
        public void SetVisible(int row, bool visible)
        {
            for (int i = 0; i < tableLayoutPanel1.ColumnCount; i++)
            {
                Control control = tableLayoutPanel1.GetControlFromPosition(i, row);
                if (control != null)
                {
                    control.Visible = visible;
                }
            }
        }

        private void tpEnd_OnValueChanged()
        {
            _options.OrderCancelRelatedTime = tpEnd.RelatedValue;
        }

        private void tpStart_OnValueChanged()
        {
            _options.OrderReleaseRelatedTime = tpStart.RelatedValue;
            // The release time becomes the cancel picker's minimum time.
            tpEnd.MinimumTime = tpStart.Value;
        }

        private void qeDripQty_TextChanged(object sender, EventArgs e)
        {
            _options.DripQty = qeDripQty.Value;
        }

        private void cbIceberg_CheckedChanged(object sender, EventArgs e)
        {
            // The chained assignment stores Iceberg and enables the drip-quantity editor with the
            // same value. Iceberg and MIT exclude each other, each unchecking the other.
            if (_options.Iceberg = qeDripQty.Enabled = cbIceberg.Checked)
            {
                cbMIT.Checked = false;
            }
            ApplyOptions();
        }

        private void cbMIT_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the iceberg handler: storing MIT true clears the iceberg box, whose handler
            // then stores false.
            if (_options.MIT = cbMIT.Checked)
            {
                cbIceberg.Checked = false;
            }
            ApplyOptions();
        }

        private void cbVolStop_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void qeVBSFactor_TextChanged(object sender, EventArgs e)
        {
            _options.VBSVolume = qeVBSFactor.Value;
        }

        private void chbXxxEnabled_CheckedChanged(object sender, EventArgs e)
        {
            _options.XxxEnable = chbXxxEnabled.Checked;
            // Turning Xxx off also clears the release-time box, whose handler stores false and
            // raises XxxReleaseTimeChanged.
            if (!_options.XxxEnable)
            {
                chbXxxReleaseTime.Checked = false;
            }
            UpdateOrderReleaseCancelTimesControls();
        }

        private void chbXxxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The stop-limit factor editor is enabled only for the StopLimit type.
            _options.XxxType = _selectedXxxType = cbXxxType.SelectedValue;
            pedXxxStopLmtFactor.Enabled = _options.XxxType == OrderType.StopLimit;
        }

        /// <summary>
        /// Detaches and reattaches TextChanged around programmatic updates so they are not taken
        /// for user edits and written back. With suppressEvents false, updateAction runs with the
        /// handler attached.
        /// </summary>
        private void UpdateXxxFactorEditor(PriceEditBox editor, bool suppressEvents, Action<PriceEditBox> updateAction)
        {
            if (suppressEvents)
            {
                editor.TextChanged -= XxxFactorEditor_TextChanged;
            }
            updateAction(editor);
            if (suppressEvents)
            {
                editor.TextChanged += XxxFactorEditor_TextChanged;
            }
        }

        private void XxxFactorEditor_TextChanged(object sender, EventArgs e)
        {
            // On a user edit, the selector recomputes prices from the edited editor, then the
            // factor is stored.
            var edit = sender as PriceEditBox;
            _typeSelector.UpdatePrices(edit);
            XxxTypeSelector_Changed(sender, e);
        }

        private void XxxTypeSelector_Changed(object sender, EventArgs e)
        {
            // Maps the editor to its option field. A sender that is not one of the five editors
            // stores only the price type.
            var edit = sender as PriceEditBox;
            if (edit != null)
            {
                if (edit == pedXxxBuyFactor)
                {
                    _options.XxxBuyFactor = _typeSelector[edit];
                }
                else if (edit == pedXxxSellFactor)
                {
                    _options.XxxSellFactor = _typeSelector[edit];
                }
                else if (edit == pedXxxStopLmtFactor)
                {
                    _options.XxxStopLimitFactor = _typeSelector[edit];
                }
                else if (edit == pedXxxTargetProfit)
                {
                    _options.XxxTargetProfit = _typeSelector[edit];
                }
                else if (edit == pedXxxTargetStopLoss)
                {
                    _options.XxxTargetStopLoss = _typeSelector[edit];
                }
            }
            _options.XxxPriceType = _typeSelector.PriceType;
        }

        /// <summary>
        /// Raised when the release-time box toggles, or when the release time changes while both
        /// release time and Xxx are enabled.
        /// </summary>
        public event EventHandler XxxReleaseTimeChanged;

        private void RaiseXxxReleaseTimeChanged()
        {
            XxxReleaseTimeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void tpXxxCancelTime_OnValueChanged()
        {
            _options.XxxCancelRelatedTime = tpXxxCancelTime.RelatedValue;
        }

        private void RestoreSelectedXxxType(object s, EventArgs e)
        {
            // If this changes the selection, chbXxxType_SelectedIndexChanged stores the same type
            // again.
            cbXxxType.SelectedValue = _selectedXxxType;
        }

        private void chbXxxReleaseTime_CheckedChanged(object sender, EventArgs e)
        {
            _options.XxxReleaseTimeEnabled = chbXxxReleaseTime.Checked;
            RaiseXxxReleaseTimeChanged();
        }

        private void dtpXxxReleaseTime_ValueChanged(object sender, EventArgs e)
        {
            // The time is always stored; listeners hear of it only when both release time and Xxx
            // are enabled.
            _options.XxxReleaseRelatedTime = dtpXxxReleaseTime.Value;
            if (_options.XxxReleaseTimeEnabled && _options.XxxEnable)
            {
                RaiseXxxReleaseTimeChanged();
            }
        }

        private void _stopPriceTypeSelector_Changed(object sender, EventArgs e)
        {
            // Skips changes while Initialize loads the selector, so partial values never reach the
            // options.
            if (_suppressEvents)
                return;
            _options.STPLMTFactor        = _stopPriceTypeSelector[0];
            _options.TrailingStopDelta = _stopPriceTypeSelector[1];
            _options.STPLMTPriceType    = _stopPriceTypeSelector.PriceType;
        }
        private void XxxPriceTypeMenuItem_Click(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            // The menu item's Tag carries the new price type. XxxPriceTypeChanged then recomputes
            // the editors and the stored factors.
            _options.XxxPriceType = (BracketPriceType)menuItem.Tag;
            XxxPriceTypeChanged();
        }

        protected override void Dispose(bool disposing)
        {
            // Both price type selectors were created with components, so disposing it releases
            // them too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the control tree and wires every handler; texts, sizes and positions come from
        /// resources. tableLayoutPanel1 receives the rows that SetVisible addresses by index.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            Label label15;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DOMOptionsControl));
            this.gbOrderFlags = new GroupBox();
            this.lblRelease = new Label();
            this.lblCancel = new Label();
            this.rbIOC = new RadioButton();
            this.rbFOK = new RadioButton();
            this.rbGTC = new RadioButton();
            this.rbNone = new RadioButton();
            this.grOptions = new GroupBox();
            this.cbOrderTypeHint = new CheckBox();
            this.cbOpenPosPrice = new CheckBox();
            this.cbOpenPL = new CheckBox();
            this.cbAutoSum = new CheckBox();
            this.cbOpenOrdersStats = new CheckBox();
            this.cbAutoCenterPrice = new CheckBox();
            this.grTrailing = new GroupBox();
            this.lbTrailingStopFactor = new Label();
            this.cbTrailingStop = new CheckBox();
            this.actionGroup1 = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actDock = new BRIRETO.WinForms.ActionList.Action();
            this.actHide = new BRIRETO.WinForms.ActionList.Action();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.label6 = new Label();
            this.groupBox1 = new GroupBox();
            this.label4 = new Label();
            this.cbVolStop = new CheckBox();
            this.grStopLimit = new GroupBox();
            this.lbStopLimitFactor = new Label();
            this.cbStopLimit = new CheckBox();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.cbMIT = new CheckBox();
            this.grIceberg = new GroupBox();
            this.label3 = new Label();
            this.cbIceberg = new CheckBox();
            this.label5 = new Label();
            this.pnXXXBrackets = new Panel();
            this.gbXxxExecutionTime = new GroupBox();
            this.dtpXxxReleaseTime = new DateTimePicker();
            this.chbXxxReleaseTime = new CheckBox();
            this.gpProfitLossTargets = new GroupBox();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.panel3 = new Panel();
            this.label7 = new Label();
            this.panel4 = new Panel();
            this.label8 = new Label();
            this.gpXXXBrackets = new GroupBox();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.panel2 = new Panel();
            this.label9 = new Label();
            this.label11 = new Label();
            this.panel1 = new Panel();
            this.label13 = new Label();
            this.label10 = new Label();
            this.label12 = new Label();
            this.chbXxxEnabled = new CheckBox();
            this.tpStart = new TimePicker();
            this.tpEnd = new TimePicker();
            this.optSellBracket = new DOMBracketOptions();
            this.optBuyBracket = new DOMBracketOptions();
            this.qeVBSFactor = new QuantityEditor();
            this.peTSDelta = new PriceEditBox();
            this.peFactor = new PriceEditBox();
            this.qeDripQty = new QuantityEditor();
            this.tpXxxCancelTime = new TimePicker();
            this.pedXxxTargetProfit = new PriceEditBox();
            this.pedXxxTargetStopLoss = new PriceEditBox();
            this.pedXxxSellFactor = new PriceEditBox();
            this.pedXxxStopLmtFactor = new PriceEditBox();
            this.pedXxxBuyFactor = new PriceEditBox();
            this.cbXxxType = new OrderTypeCombo();
            this._typeSelector = new PriceEditorTypeSelector(this.components);
            this._stopPriceTypeSelector = new PriceEditorTypeSelector(this.components);
            label15 = new Label();
            this.gbOrderFlags.SuspendLayout();
            this.grOptions.SuspendLayout();
            this.grTrailing.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grStopLimit.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.grIceberg.SuspendLayout();
            this.pnXXXBrackets.SuspendLayout();
            this.gbXxxExecutionTime.SuspendLayout();
            this.gpProfitLossTargets.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.gpXXXBrackets.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // gbOrderFlags
            // 
            resources.ApplyResources(this.gbOrderFlags, "gbOrderFlags");
            this.tableLayoutPanel1.SetColumnSpan(this.gbOrderFlags, 2);
            this.gbOrderFlags.Controls.Add(this.tpStart);
            this.gbOrderFlags.Controls.Add(this.lblRelease);
            this.gbOrderFlags.Controls.Add(this.tpEnd);
            this.gbOrderFlags.Controls.Add(this.lblCancel);
            this.gbOrderFlags.Controls.Add(this.rbIOC);
            this.gbOrderFlags.Controls.Add(this.rbFOK);
            this.gbOrderFlags.Controls.Add(this.rbGTC);
            this.gbOrderFlags.Controls.Add(this.rbNone);
            this.gbOrderFlags.Name = "gbOrderFlags";
            this.gbOrderFlags.TabStop = false;
            // 
            // lblRelease
            // 
            resources.ApplyResources(this.lblRelease, "lblRelease");
            this.lblRelease.Name = "lblRelease";
            // 
            // lblCancel
            // 
            resources.ApplyResources(this.lblCancel, "lblCancel");
            this.lblCancel.Name = "lblCancel";
            // 
            // rbIOC
            // 
            resources.ApplyResources(this.rbIOC, "rbIOC");
            this.rbIOC.Name = "rbIOC";
            this.rbIOC.TabStop = true;
            this.rbIOC.UseVisualStyleBackColor = true;
            this.rbIOC.CheckedChanged += new EventHandler(this.OrderFlagChanged);
            // 
            // rbFOK
            // 
            resources.ApplyResources(this.rbFOK, "rbFOK");
            this.rbFOK.Name = "rbFOK";
            this.rbFOK.TabStop = true;
            this.rbFOK.UseVisualStyleBackColor = true;
            this.rbFOK.CheckedChanged += new EventHandler(this.OrderFlagChanged);
            // 
            // rbGTC
            // 
            resources.ApplyResources(this.rbGTC, "rbGTC");
            this.rbGTC.Name = "rbGTC";
            this.rbGTC.TabStop = true;
            this.rbGTC.UseVisualStyleBackColor = true;
            this.rbGTC.CheckedChanged += new EventHandler(this.OrderFlagChanged);
            // 
            // rbNone
            // 
            resources.ApplyResources(this.rbNone, "rbNone");
            this.rbNone.Name = "rbNone";
            this.rbNone.TabStop = true;
            this.rbNone.UseVisualStyleBackColor = true;
            this.rbNone.CheckedChanged += new EventHandler(this.OrderFlagChanged);
            // 
            // grOptions
            // 
            resources.ApplyResources(this.grOptions, "grOptions");
            this.tableLayoutPanel1.SetColumnSpan(this.grOptions, 2);
            this.grOptions.Controls.Add(this.cbOrderTypeHint);
            this.grOptions.Controls.Add(this.cbOpenPosPrice);
            this.grOptions.Controls.Add(this.cbOpenPL);
            this.grOptions.Controls.Add(this.cbAutoSum);
            this.grOptions.Controls.Add(this.cbOpenOrdersStats);
            this.grOptions.Controls.Add(this.cbAutoCenterPrice);
            this.grOptions.Name = "grOptions";
            this.grOptions.TabStop = false;
            // 
            // cbOrderTypeHint
            // 
            resources.ApplyResources(this.cbOrderTypeHint, "cbOrderTypeHint");
            this.cbOrderTypeHint.Name = "cbOrderTypeHint";
            this.cbOrderTypeHint.UseVisualStyleBackColor = true;
            this.cbOrderTypeHint.CheckedChanged += new EventHandler(this.cbOrderTypeHint_CheckedChanged);
            // 
            // cbOpenPosPrice
            // 
            resources.ApplyResources(this.cbOpenPosPrice, "cbOpenPosPrice");
            this.cbOpenPosPrice.Name = "cbOpenPosPrice";
            this.cbOpenPosPrice.UseVisualStyleBackColor = true;
            this.cbOpenPosPrice.CheckedChanged += new EventHandler(this.cbOpenPosPrice_CheckedChanged);
            // 
            // cbOpenPL
            // 
            resources.ApplyResources(this.cbOpenPL, "cbOpenPL");
            this.cbOpenPL.Name = "cbOpenPL";
            this.cbOpenPL.UseVisualStyleBackColor = true;
            this.cbOpenPL.CheckedChanged += new EventHandler(this.cbOpenPL_CheckedChanged);
            // 
            // cbAutoSum
            // 
            resources.ApplyResources(this.cbAutoSum, "cbAutoSum");
            this.cbAutoSum.Name = "cbAutoSum";
            this.cbAutoSum.UseVisualStyleBackColor = true;
            this.cbAutoSum.CheckedChanged += new EventHandler(this.cbAutoSum_CheckedChanged);
            // 
            // cbOpenOrdersStats
            // 
            resources.ApplyResources(this.cbOpenOrdersStats, "cbOpenOrdersStats");
            this.cbOpenOrdersStats.Name = "cbOpenOrdersStats";
            this.cbOpenOrdersStats.UseVisualStyleBackColor = true;
            this.cbOpenOrdersStats.CheckedChanged += new EventHandler(this.cbOpenOrdersStats_CheckedChanged);
            // 
            // cbAutoCenterPrice
            // 
            resources.ApplyResources(this.cbAutoCenterPrice, "cbAutoCenterPrice");
            this.cbAutoCenterPrice.Name = "cbAutoCenterPrice";
            this.cbAutoCenterPrice.UseVisualStyleBackColor = true;
            this.cbAutoCenterPrice.CheckedChanged += new EventHandler(this.cbAutoCenterPrice_CheckedChanged);
            // 
            // grTrailing
            // 
            resources.ApplyResources(this.grTrailing, "grTrailing");
            this.grTrailing.Controls.Add(this.peTSDelta);
            this.grTrailing.Controls.Add(this.lbTrailingStopFactor);
            this.grTrailing.Controls.Add(this.cbTrailingStop);
            this.grTrailing.Name = "grTrailing";
            this.grTrailing.TabStop = false;
            // 
            // lbTrailingStopFactor
            // 
            resources.ApplyResources(this.lbTrailingStopFactor, "lbTrailingStopFactor");
            this.lbTrailingStopFactor.Name = "lbTrailingStopFactor";
            // 
            // cbTrailingStop
            // 
            resources.ApplyResources(this.cbTrailingStop, "cbTrailingStop");
            this.cbTrailingStop.Name = "cbTrailingStop";
            this.cbTrailingStop.UseVisualStyleBackColor = true;
            this.cbTrailingStop.CheckedChanged += new EventHandler(this.cbTrailingStop_CheckedChanged);
            // 
            // actionGroup1
            // 
            this.actionGroup1.Name = "actionGroup1";
            resources.ApplyResources(this.actionGroup1, "actionGroup1");
            // 
            // actDock
            // 
            this.actDock.Name = "actDock";
            resources.ApplyResources(this.actDock, "actDock");
            // 
            // actHide
            // 
            this.actHide.Name = "actHide";
            resources.ApplyResources(this.actHide, "actHide");
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.grOptions, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.optSellBracket, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.gbOrderFlags, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.optBuyBracket, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.pnXXXBrackets, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label6, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.groupBox1, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.grStopLimit, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.grTrailing, 0, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.qeVBSFactor);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbVolStop);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbVolStop
            // 
            resources.ApplyResources(this.cbVolStop, "cbVolStop");
            this.cbVolStop.Name = "cbVolStop";
            this.cbVolStop.UseVisualStyleBackColor = true;
            this.cbVolStop.CheckedChanged += new EventHandler(this.cbVolStop_CheckedChanged);
            // 
            // grStopLimit
            // 
            resources.ApplyResources(this.grStopLimit, "grStopLimit");
            this.grStopLimit.Controls.Add(this.peFactor);
            this.grStopLimit.Controls.Add(this.lbStopLimitFactor);
            this.grStopLimit.Controls.Add(this.cbStopLimit);
            this.grStopLimit.Name = "grStopLimit";
            this.grStopLimit.TabStop = false;
            // 
            // lbStopLimitFactor
            // 
            resources.ApplyResources(this.lbStopLimitFactor, "lbStopLimitFactor");
            this.lbStopLimitFactor.Name = "lbStopLimitFactor";
            // 
            // cbStopLimit
            // 
            resources.ApplyResources(this.cbStopLimit, "cbStopLimit");
            this.cbStopLimit.Name = "cbStopLimit";
            this.cbStopLimit.UseVisualStyleBackColor = true;
            this.cbStopLimit.CheckedChanged += new EventHandler(this.cbStopLimit_CheckedChanged);
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.cbMIT, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.grIceberg, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // cbMIT
            // 
            resources.ApplyResources(this.cbMIT, "cbMIT");
            this.cbMIT.Name = "cbMIT";
            this.cbMIT.UseVisualStyleBackColor = true;
            this.cbMIT.CheckedChanged += new EventHandler(this.cbMIT_CheckedChanged);
            // 
            // grIceberg
            // 
            resources.ApplyResources(this.grIceberg, "grIceberg");
            this.grIceberg.Controls.Add(this.qeDripQty);
            this.grIceberg.Controls.Add(this.label3);
            this.grIceberg.Controls.Add(this.cbIceberg);
            this.grIceberg.Name = "grIceberg";
            this.grIceberg.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbIceberg
            // 
            resources.ApplyResources(this.cbIceberg, "cbIceberg");
            this.cbIceberg.Name = "cbIceberg";
            this.cbIceberg.UseVisualStyleBackColor = true;
            this.cbIceberg.CheckedChanged += new EventHandler(this.cbIceberg_CheckedChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // pnXXXBrackets
            // 
            resources.ApplyResources(this.pnXXXBrackets, "pnXXXBrackets");
            this.tableLayoutPanel1.SetColumnSpan(this.pnXXXBrackets, 2);
            this.pnXXXBrackets.Controls.Add(this.gbXxxExecutionTime);
            this.pnXXXBrackets.Controls.Add(this.gpProfitLossTargets);
            this.pnXXXBrackets.Controls.Add(this.gpXXXBrackets);
            this.pnXXXBrackets.Name = "pnXXXBrackets";
            // 
            // gbXxxExecutionTime
            // 
            resources.ApplyResources(this.gbXxxExecutionTime, "gbXxxExecutionTime");
            this.gbXxxExecutionTime.Controls.Add(this.dtpXxxReleaseTime);
            this.gbXxxExecutionTime.Controls.Add(this.chbXxxReleaseTime);
            this.gbXxxExecutionTime.Controls.Add(this.tpXxxCancelTime);
            this.gbXxxExecutionTime.Controls.Add(label15);
            this.gbXxxExecutionTime.Name = "gbXxxExecutionTime";
            this.gbXxxExecutionTime.TabStop = false;
            // 
            // dtpXxxReleaseTime
            // 
            this.dtpXxxReleaseTime.Format = DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtpXxxReleaseTime, "dtpXxxReleaseTime");
            this.dtpXxxReleaseTime.Name = "dtpXxxReleaseTime";
            this.dtpXxxReleaseTime.ShowUpDown = true;
            this.dtpXxxReleaseTime.ValueChanged += new EventHandler(this.dtpXxxReleaseTime_ValueChanged);
            // 
            // chbXxxReleaseTime
            // 
            resources.ApplyResources(this.chbXxxReleaseTime, "chbXxxReleaseTime");
            this.chbXxxReleaseTime.Name = "chbXxxReleaseTime";
            this.chbXxxReleaseTime.UseVisualStyleBackColor = true;
            this.chbXxxReleaseTime.CheckedChanged += new EventHandler(this.chbXxxReleaseTime_CheckedChanged);
            // 
            // gpProfitLossTargets
            // 
            resources.ApplyResources(this.gpProfitLossTargets, "gpProfitLossTargets");
            this.gpProfitLossTargets.Controls.Add(this.tableLayoutPanel5);
            this.gpProfitLossTargets.Name = "gpProfitLossTargets";
            this.gpProfitLossTargets.TabStop = false;
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
            this.tableLayoutPanel5.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.panel4, 1, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pedXxxTargetProfit);
            this.panel3.Controls.Add(this.label7);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.pedXxxTargetStopLoss);
            this.panel4.Controls.Add(this.label8);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // gpXXXBrackets
            // 
            resources.ApplyResources(this.gpXXXBrackets, "gpXXXBrackets");
            this.gpXXXBrackets.Controls.Add(this.tableLayoutPanel4);
            this.gpXXXBrackets.Controls.Add(this.cbXxxType);
            this.gpXXXBrackets.Controls.Add(this.label12);
            this.gpXXXBrackets.Controls.Add(this.chbXxxEnabled);
            this.gpXXXBrackets.Name = "gpXXXBrackets";
            this.gpXXXBrackets.TabStop = false;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pedXxxSellFactor);
            this.panel2.Controls.Add(this.label9);
            this.panel2.Controls.Add(this.label11);
            this.panel2.Controls.Add(this.pedXxxStopLmtFactor);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.pedXxxBuyFactor);
            this.panel1.Controls.Add(this.label10);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // chbXxxEnabled
            // 
            resources.ApplyResources(this.chbXxxEnabled, "chbXxxEnabled");
            this.chbXxxEnabled.Name = "chbXxxEnabled";
            this.chbXxxEnabled.UseVisualStyleBackColor = true;
            this.chbXxxEnabled.CheckedChanged += new EventHandler(this.chbXxxEnabled_CheckedChanged);
            // 
            // tpStart
            // 
            resources.ApplyResources(this.tpStart, "tpStart");
            this.tpStart.CancelMode = false;
            this.tpStart.MaximumTime = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpStart.MinimumTime = new DateTime(1753, 1, 1, 12, 0, 0, 0);
            this.tpStart.Name = "tpStart";
            this.tpStart.RelatedValue = new DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.tpStart.ShowDate = false;
            this.tpStart.UTCMinimumTime = new DateTime(1753, 1, 1, 5, 0, 0, 0);
            this.tpStart.UTCValue = new DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.tpStart.Value = new DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.tpStart.ValueChanged += new TimePicker.OnValueChangedEvent(this.tpStart_OnValueChanged);
            // 
            // tpEnd
            // 
            resources.ApplyResources(this.tpEnd, "tpEnd");
            this.tpEnd.CancelMode = true;
            this.tpEnd.MaximumTime = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpEnd.MinimumTime = new DateTime(1753, 1, 1, 12, 0, 0, 0);
            this.tpEnd.Name = "tpEnd";
            this.tpEnd.RelatedValue = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpEnd.ShowDate = false;
            this.tpEnd.UTCMinimumTime = new DateTime(1753, 1, 1, 5, 0, 0, 0);
            this.tpEnd.UTCValue = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpEnd.Value = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpEnd.ValueChanged += new TimePicker.OnValueChangedEvent(this.tpEnd_OnValueChanged);
            // 
            // optSellBracket
            // 
            resources.ApplyResources(this.optSellBracket, "optSellBracket");
            this.optSellBracket.BuySide = false;
            this.optSellBracket.Name = "optSellBracket";
            this.optSellBracket.Changed += new EventHandler(this.optSellBracket_Changed);
            // 
            // optBuyBracket
            // 
            resources.ApplyResources(this.optBuyBracket, "optBuyBracket");
            this.optBuyBracket.BuySide = true;
            this.optBuyBracket.Name = "optBuyBracket";
            this.optBuyBracket.Changed += new EventHandler(this.optBuyBracket_Changed);
            // 
            // qeVBSFactor
            // 
            resources.ApplyResources(this.qeVBSFactor, "qeVBSFactor");
            this.qeVBSFactor.Items.AddRange(new object[] {
                resources.GetString("qeVBSFactor.Items"),
                resources.GetString("qeVBSFactor.Items1"),
                resources.GetString("qeVBSFactor.Items2"),
                resources.GetString("qeVBSFactor.Items3"),
                resources.GetString("qeVBSFactor.Items4"),
                resources.GetString("qeVBSFactor.Items5"),
                resources.GetString("qeVBSFactor.Items6"),
                resources.GetString("qeVBSFactor.Items7")});
            this.qeVBSFactor.MaxValue = 100;
            this.qeVBSFactor.Name = "qeVBSFactor";
            this.qeVBSFactor.Value = 0;
            this.qeVBSFactor.TextChanged += new EventHandler(this.qeVBSFactor_TextChanged);
            // 
            // peTSDelta
            // 
            resources.ApplyResources(this.peTSDelta, "peTSDelta");
            this.peTSDelta.ForeColor = SystemColors.WindowText;
            this.peTSDelta.MaxValue = 1000000000D;
            this.peTSDelta.MinValue = 0D;
            this.peTSDelta.Name = "peTSDelta";
            this.peTSDelta.Price = 0D;
            // 
            // peFactor
            // 
            resources.ApplyResources(this.peFactor, "peFactor");
            this.peFactor.ForeColor = SystemColors.WindowText;
            this.peFactor.MaxValue = 1000000000D;
            this.peFactor.MinValue = 0D;
            this.peFactor.Name = "peFactor";
            this.peFactor.Price = 0D;
            // 
            // qeDripQty
            // 
            resources.ApplyResources(this.qeDripQty, "qeDripQty");
            this.qeDripQty.Items.AddRange(new object[] {
                resources.GetString("qeDripQty.Items"),
                resources.GetString("qeDripQty.Items1"),
                resources.GetString("qeDripQty.Items2"),
                resources.GetString("qeDripQty.Items3"),
                resources.GetString("qeDripQty.Items4"),
                resources.GetString("qeDripQty.Items5"),
                resources.GetString("qeDripQty.Items6"),
                resources.GetString("qeDripQty.Items7")});
            this.qeDripQty.MaxValue = 100;
            this.qeDripQty.Name = "qeDripQty";
            this.qeDripQty.Value = 0;
            this.qeDripQty.TextChanged += new EventHandler(this.qeDripQty_TextChanged);
            // 
            // tpXxxCancelTime
            // 
            this.tpXxxCancelTime.CancelMode = true;
            resources.ApplyResources(this.tpXxxCancelTime, "tpXxxCancelTime");
            this.tpXxxCancelTime.MaximumTime = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpXxxCancelTime.MinimumTime = new DateTime(1753, 1, 1, 12, 0, 0, 0);
            this.tpXxxCancelTime.Name = "tpXxxCancelTime";
            this.tpXxxCancelTime.RelatedValue = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpXxxCancelTime.ShowDate = false;
            this.tpXxxCancelTime.UTCMinimumTime = new DateTime(1753, 1, 1, 5, 0, 0, 0);
            this.tpXxxCancelTime.UTCValue = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpXxxCancelTime.Value = new DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpXxxCancelTime.ValueChanged += new TimePicker.OnValueChangedEvent(this.tpXxxCancelTime_OnValueChanged);
            // 
            // pedXxxTargetProfit
            // 
            resources.ApplyResources(this.pedXxxTargetProfit, "pedXxxTargetProfit");
            this.pedXxxTargetProfit.ForeColor = SystemColors.WindowText;
            this.pedXxxTargetProfit.MaxValue = 1000000000D;
            this.pedXxxTargetProfit.MinValue = 0D;
            this.pedXxxTargetProfit.Name = "pedXxxTargetProfit";
            this.pedXxxTargetProfit.Price = 0D;
            // 
            // pedXxxTargetStopLoss
            // 
            resources.ApplyResources(this.pedXxxTargetStopLoss, "pedXxxTargetStopLoss");
            this.pedXxxTargetStopLoss.ForeColor = SystemColors.WindowText;
            this.pedXxxTargetStopLoss.MaxValue = 1000000000D;
            this.pedXxxTargetStopLoss.MinValue = 0D;
            this.pedXxxTargetStopLoss.Name = "pedXxxTargetStopLoss";
            this.pedXxxTargetStopLoss.Price = 0D;
            // 
            // pedXxxSellFactor
            // 
            resources.ApplyResources(this.pedXxxSellFactor, "pedXxxSellFactor");
            this.pedXxxSellFactor.ForeColor = SystemColors.WindowText;
            this.pedXxxSellFactor.MaxValue = 1000000000D;
            this.pedXxxSellFactor.MinValue = 0D;
            this.pedXxxSellFactor.Name = "pedXxxSellFactor";
            this.pedXxxSellFactor.Price = 0D;
            // 
            // pedXxxStopLmtFactor
            // 
            resources.ApplyResources(this.pedXxxStopLmtFactor, "pedXxxStopLmtFactor");
            this.pedXxxStopLmtFactor.ForeColor = SystemColors.WindowText;
            this.pedXxxStopLmtFactor.MaxValue = 1000000000D;
            this.pedXxxStopLmtFactor.MinValue = 0D;
            this.pedXxxStopLmtFactor.Name = "pedXxxStopLmtFactor";
            this.pedXxxStopLmtFactor.Price = 0D;
            // 
            // pedXxxBuyFactor
            // 
            resources.ApplyResources(this.pedXxxBuyFactor, "pedXxxBuyFactor");
            this.pedXxxBuyFactor.ForeColor = SystemColors.WindowText;
            this.pedXxxBuyFactor.MaxValue = 1000000000D;
            this.pedXxxBuyFactor.MinValue = 0D;
            this.pedXxxBuyFactor.Name = "pedXxxBuyFactor";
            this.pedXxxBuyFactor.Price = 0D;
            // 
            // cbXxxType
            // 
            this.cbXxxType.DisabledBackColor = SystemColors.ButtonFace;
            this.cbXxxType.DisabledForeColor = SystemColors.GrayText;
            this.cbXxxType.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbXxxType.DropDownHeight = 150;
            this.cbXxxType.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbXxxType, "cbXxxType");
            this.cbXxxType.FormattingEnabled = true;
            this.cbXxxType.Name = "cbXxxType";
            this.cbXxxType.SelectedValue = default(OrderType);
            this.cbXxxType.SelectedIndexChanged += new EventHandler(this.chbXxxType_SelectedIndexChanged);
            // 
            // _typeSelector
            // 
            this._typeSelector.SkipUpdatingFactorEditors = false;
            // 
            // _stopPriceTypeSelector
            // 
            this._stopPriceTypeSelector.SkipUpdatingFactorEditors = false;
            // 
            // DOMOptionsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new Size(275, 328);
            this.Name = "DOMOptionsControl";
            this.gbOrderFlags.ResumeLayout(false);
            this.gbOrderFlags.PerformLayout();
            this.grOptions.ResumeLayout(false);
            this.grTrailing.ResumeLayout(false);
            this.grTrailing.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grStopLimit.ResumeLayout(false);
            this.grStopLimit.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.grIceberg.ResumeLayout(false);
            this.grIceberg.PerformLayout();
            this.pnXXXBrackets.ResumeLayout(false);
            this.gbXxxExecutionTime.ResumeLayout(false);
            this.gbXxxExecutionTime.PerformLayout();
            this.gpProfitLossTargets.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.gpXXXBrackets.ResumeLayout(false);
            this.gpXXXBrackets.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
