/*
 * Shows a modal preview of a multi-leg order draft. `Confirm` creates the dialog and sets its
 * fields. `OnShown` then runs `Init`, which builds one label per leg, and `UpdateDescription`
 * fills every label. While the dialog is open, a price subscription re-runs `UpdateDescription`
 * for any tick on one of the legs' contracts, and `OnClosing` detaches it. Every leg accessor
 * reads the draft's custom compound legs when there are any, and otherwise the draft contract's
 * own legs.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using static BRIRETO.Clients.WinForms.Classes.EquityOptionsPrices;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.CustomCompounds;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public partial class CompoundOrderPreviewDialog : DialogBase
    {
        /// <summary>
        /// Set through the object initializer in `Confirm` after the constructor runs; when null,
        /// `Init` and `UpdateDescription` do nothing.
        /// </summary>
        private UIOrderDraft _draft;
        private bool _costOfTrade;
        private EquityPriceRuleHandler _priceRule;

        private int LegsCount =>
            _draft.CustomCompound.Map(cc => cc.Legs.Count).IfNone(() => _draft.Contract.Legs.Count);

        private IContract GetLegContract(int index) =>
            _draft.CustomCompound.Map(cc => cc.Legs[index].Contract).IfNone(() => _draft.Contract.Legs[index].Contract);

        private int GetLegQty(int index) =>
            _draft.CustomCompound.Map(cc => cc.Legs[index].Quantity).IfNone(() => _draft.Contract.Legs[index].Quantity);

        /// <summary>
        /// Contract legs have no side of their own, so it comes from the sign of the quantity: -2
        /// gives Sell, and 0 also gives Sell.
        /// </summary>
        private OrderSide GetLegSide(int index) =>
            _draft.CustomCompound
            .Map(cc => cc.Legs[index].Side)
            .IfNone(() => _draft.Contract.Legs[index].Quantity > 0 ? OrderSide.Buy : OrderSide.Sell);

        /// <summary>
        /// If a custom compound exists, its answer is final, even when false; the contract legs are
        /// only checked when there is no compound.
        /// </summary>
        private bool IsLegsContainContract(IContract contract) =>
            _draft?.CustomCompound.ValueUnsafe()?.Legs.Any(leg => leg.Contract.Equals(contract)) ??
            _draft?.Contract?.Legs.Any(leg => leg.Contract.Equals(contract)) ?? false;

        /// <summary>
        /// Leg quantity is scaled by the order quantity: leg 2 × draft 3 gives `Qty` 6.
        /// </summary>
        private System.Collections.Generic.IEnumerable<PricerItem> ConvertLegsToPricerItem() =>
            _draft.CustomCompound.ValueUnsafe()?.Legs.Select(leg =>
                new PricerItem
                {
                     Contract = leg.Contract,
                     Qty = leg.Quantity* _draft.Quantity,
                     Side = leg.Side
                }) ??
            _draft.Contract.Legs.Select(leg =>
                new PricerItem
                {
                     Contract = leg.Contract,
                     Qty = leg.Quantity* _draft.Quantity,                
                     Side = leg.Quantity > 0 ? OrderSide.Buy : OrderSide.Sell
                });
                

        private CompoundType CompoundType =>
            _draft.CustomCompound.Map(cc => cc.CompoundType).IfNone(() =>_draft.Contract.CompoundType);

        protected CompoundOrderPreviewDialog()
        {
            InitializeComponent();
        }

        private ITalriTia Client => Global.Client;

		/// <summary>
		/// When `confirm` is already false, nothing is shown and OK is returned. After OK,
		/// `confirm` becomes the inverse of the suppress box, so ticking it stops later previews.
		/// Cancel leaves `confirm` as it was.
		/// </summary>
		public static DialogResult Confirm(ref bool confirm, UIOrderDraft draft, bool costOfTrade = true, EquityPriceRuleHandler priceRule = null)
		{
			if (!confirm)
				return DialogResult.OK;
			using (var dlg = new CompoundOrderPreviewDialog() {
			   _draft = draft, _costOfTrade = costOfTrade, _priceRule = priceRule
			})
			{
				if (dlg.ShowDialog() == DialogResult.OK)
					confirm = !dlg.cbSupress.Checked;
				return dlg.DialogResult;
			}
		}

        /// <summary>
        /// `UpdateDescription` finds these labels with `GetControlFromPosition(0, i)`, so each one
        /// must sit in column 0 at its leg's index.
        /// </summary>
        protected virtual void Init()
        {		
            if (_draft == null)
            {
				return;
            }
            
            var legs = LegsCount;
            tlpLegsDescription.RowCount = legs;
            tlpLegsDescription.RowStyles.Clear();
            for (var i = 0; i < legs; i++)
            {
                var label = new Label
                {
					AutoSize = true,
                    Parent = tlpLegsDescription,
                    Padding = lbOrderDescription.Padding
                };
                tlpLegsDescription.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                tlpLegsDescription.SetCellPosition(label, new TableLayoutPanelCellPosition(0, i));
            }
            UpdateDescription();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // `Init` has to run before `AdjustSize`, because the sizing depends on the legs
            // table's row count.
            Init();
            pnlButtons.Show();
			btnEdit.Select();            
			AdjustSize();		

            Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Detached here so a closed dialog no longer reacts to price events.
            Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
            base.OnClosing(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Skips centring until the button panel exists.
            if (pnlButtons != null)
            {
                pnlButtons.Left = (Width - pnlButtons.Width) / 2;
            }
        }

        private void TalriTia_OnPriceChanged(ITalriTia client, PriceChangedEventArgs e)
        {
            if (_draft != null && IsLegsContainContract(e.Contract))
            {
                UpdateDescription();               
            }
        }
        
        private void UpdateDescription()
        {
            if (_draft == null)
            {
                return;
            }

			// Sell orders flip the sign. A sell at 1.50 shows -1.50 and is labelled Credit with
			// "minus fees"; exactly 0 counts as Debit.
			var priceMultiplier = _draft.Side.IsBuySide() ? 1 : -1;
            var limit = _draft.Type == OrderType.Limit;

            var pricerItems = ConvertLegsToPricerItem().ToList();

			// Limit orders show the draft's own price. Other orders get a net price computed from
			// the legs, with the optional price rule.
			var price = limit ? _draft.Price : CalculatePrices(pricerItems, true, _priceRule).Price;
			string priceNote;
			string feesNote;
			var lPrice = price * priceMultiplier;
			if (lPrice >= 0)
			{
				priceNote = Resources.Localize("Debit");
				feesNote =  Resources.Localize("plus fees");
			}
			else
			{
				priceNote = Resources.Localize("Credit");
				feesNote = Resources.Localize("minus fees");
			}			
			
			// Shows the allocation block's name when there is one, otherwise the account's display
			// name.
			_draft.AllocationBlock.Match(ab => {
					lAccount.Text = Resources.Localize("Alloc.Block");
					lAccountValue.Text = ab.Name;
				}, ()=>
				{
					lAccount.Text = Resources.Localize("Account");
					lAccountValue.Text = new AccountOrBlock(_draft.Account.ValueUnsafe()).DisplayName;
				});

			lOrderDescription.Text = Tools.ExpandCamelCasing(CustomCompoundOrderPanel.FormatCompoundType(CompoundType));

            var contract0 = GetLegContract(0);
			lNetPrice.Text = Resources.Localize("Net price: {0}", contract0.PriceToString(lPrice));

			// Order flags are only appended when they differ from the default.
			if(_draft.Flags != default(OrderFlags))
				lNetPrice.Text += " " + _draft.Flags.ToString();

			pnlLine.Visible = lbCostOfTrade.Visible = lCostOfTrade.Visible = _costOfTrade;
			// Limit orders cost from the limit price times quantity; others use the pricer with
			// `false`. The absolute value is shown, and the sign is carried by Debit/Credit.
			if (_costOfTrade)
				lCostOfTrade.Text = $"{priceNote} {Classes.MoneyFuncs.ToString(contract0.Currency.Name, Math.Abs(limit ? CalculateLimitCost(contract0, _draft.Quantity, _draft.Price.GetValueOrDefault()) : CalculatePrices(pricerItems, false, _priceRule).Price))} {feesNote}";

			// Layout is suspended while all leg texts change and resumed in `finally`, even if a
			// price lookup throws.
			tlpDescription.SuspendLayout();
			tlpLegsDescription.SuspendLayout();
			try
			{
				var legs = LegsCount;
				for (var i = 0; i < legs; i++)
				{
					var leg = GetLegContract(i);
					var side = GetLegSide(i);
					var qty = GetLegQty(i);
					// Stays null for limit orders, so the leg line has no per-leg price.
					var price2 = (limit) ? null : "@ " + leg.PriceToString(GetPrice(leg, side)) + " " +
												   Resources.Localize(Classes.OrderTypeExtensions.ToFormat(_draft.Type), "");

					var labelLeg = tlpLegsDescription.GetControlFromPosition(0, i);
                    // A buy leg of 1 on a sell order of 5 gives -5, a sell leg of 1 on it +5. The
                    // format prints "+5" for positives and "0" for zero.
                    var totalQty = (side.IsBuySide() ? 1 : -1) * Math.Abs(qty) * priceMultiplier * _draft.Quantity;
                    labelLeg.Text = $"{totalQty:+#;-#;0} {leg}{price2}";
				}
			}
			finally
			{
				tlpLegsDescription.ResumeLayout();
				tlpDescription.ResumeLayout();
			}
        }
        
		private void AdjustSize()
		{			
			// Height allows one label height per row of both tables minus 5, plus the fixed
			// panels, caption and borders. Width adds a scrollbar width and 20 pixels.
			var b = Tools.WindowBorderPadding * 2 + tlpDescription.Padding.Horizontal;
			var w = tlpDescription.Width + SystemInformation.VerticalScrollBarWidth + b + 20;
			var h = lAccount.Height * (tlpDescription.RowCount + tlpLegsDescription.RowCount - 5) + tlpDescription.Padding.Vertical;
            h += pnlSupress.Height + pnlButtons.Height + 
                SystemInformation.CaptionHeight + b + SystemInformation.Border3DSize.Height * 2 ;
			SetBounds(Left, Top, w, h);

		}

        private void CompoundOrderPreviewDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Enter clicks Submit, whose OK result closes the dialog.
            if (e.Control && e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                btnSubmit.PerformClick();
            }
        }
    }
}
