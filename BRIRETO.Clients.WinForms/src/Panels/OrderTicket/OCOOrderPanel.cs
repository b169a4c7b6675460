/*
 * Turns a two-leg ticket control into a pair of order drafts and sends them together as one OCO
 * pair through Hub.Orders. GetDraft reads a leg's controls into a UINewOrderDraft, and Initialize
 * writes a draft back into them. Each programmatic edit suspends the TicketUpdateMonitor so that
 * OcoTicketOnTicketChanged only reacts to user edits. Prices come from the selected contract's
 * quotes, and legs flagged in _needUpdatePrice are refreshed again when OnPriceAvailable reports a
 * quote for their contract. Templates and per-asset-class drafts are stored as OCOOrderTemplate
 * pairs of OrderDraftSerializable and replayed through Initialize, so OnLoad must run first
 * because it creates the monitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Controls.OrderTicket;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using JetBrains.Annotations;
using static BRIRETO.Clients.WinForms.Classes.Tools.APITools;
using Action = BRIRETO.WinForms.ActionList.Action;
using Global = BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
	[BusinessPanel("OCO Order Entry", TabHeader = "OCO", SuperCategory = "Order Tickets", Order = 10, MultipleMode = MultipleMode.Single)]
	[OCOEnabledPanel]
	public partial class OCOOrderPanel : MultiAssetTicket
	{
		/// <summary>
		/// One saved two-leg snapshot per asset class, written by SaveDraft before the class
		/// changes and read back by LoadDraft; saving the same class again overwrites its entry.
		/// </summary>
		private readonly SortedList<AssetPolicyType, OCOOrderTemplate> _savedDrafts = new SortedList<AssetPolicyType, OCOOrderTemplate>();

		/// <summary>
		/// Subscribed to Hub.Orders.SendOrder only between OnShow and OnHide; while it has no
		/// subscriber, the transmit, clear and quick-order actions stay disabled, and SendOrder
		/// needs a subscriber to call.
		/// </summary>
		public event SendOrderEvent ExtSendOrder;

		/// <summary>
		/// Raised by OnRapidAction for each leg whose contract has a current price, and only when
		/// something has subscribed.
		/// </summary>
		public event SnapshotEvent Snapshot;

		/// <summary>
		/// Virtual so that a derived panel can supply another IOCOTicket; in this class it is
		/// always the designer's ocoTicket.
		/// </summary>
		protected virtual IOCOTicket Ticket
		{
			get { return ocoTicket; }
		}

		public override UITicketType TicketType
		{
			get { return UITicketType.OCO; }
		}

		/// <summary>
		/// Yields the contract combo of each leg from 1 to TicketLegCount, one at a time as the
		/// caller enumerates.
		/// </summary>
		protected override IEnumerable<ContractLookup> ContractSelectorsForSubscription
		{
			get
			{
				for(int i = 1; i <= TicketLegCount; i++)
					yield return Ticket.ContractCombo(i);
			}
		}

		/// <summary>
		/// Created in OnLoad; it watches ocoTicket and calls OcoTicketOnTicketChanged on edits
		/// unless it is suspended.
		/// </summary>
		private TicketUpdateMonitor _ticketUpdateMonitor;
		/// <summary>
		/// Leg 1's contract before its latest change; SelectedContractChanged uses it to decide
		/// whether leg 2 should follow leg 1.
		/// </summary>
		private IContract _prevMainContractSelection;
		/// <summary>
		/// True only inside SetSelectedContractInternal, so SelectedContractChanged keeps the
		/// draft's prices instead of replacing them with quote prices.
		/// </summary>
		private bool _internalContractSet;
		/// <summary>
		/// Slot idx - 1 belongs to leg idx; it is true while that leg's prices came from quotes and
		/// may be refreshed, and false once a draft supplied explicit prices.
		/// </summary>
		private readonly bool[] _needUpdatePrice = new bool[OCOTicketLegCount];

		/// <summary>
		/// When IsTDM is set, the panel, the ticket and the minimum height each grow by 27 pixels,
		/// so the designer minimum of 657x277 becomes 657x304.
		/// </summary>
		public OCOOrderPanel()
		{
			InitializeComponent();

			Init();

			if(ControlHelper.IsTDM)
			{
				Height += 27;
				ocoTicket.Height += 27;
				MinimumSize = new System.Drawing.Size(MinimumSize.Width, MinimumSize.Height + 27);
			}
		}

		private void Init()
		{
			ClearHeaderText();

			DoubleBuffered = true;
			SetStyle(ControlStyles.SupportsTransparentBackColor, false);
		}

		/// <summary>
		/// The monitor is created before anything else because InitTicket, Clear and Initialize all
		/// suspend it. When the connection is already up, max quantities are set at once instead of
		/// waiting for the login event, which Dispose unsubscribes. Clear runs only when a
		/// multi-asset account or block is selected.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			_ticketUpdateMonitor = new TicketUpdateMonitor(ocoTicket, OcoTicketOnTicketChanged);

			base.OnLoad(e);

			if (!DesignMode)
			{
				Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;

				InitTicket();
				if (Client.Connection.Aggregate.IsConnected)
					LoginComplete();

				if (Hub.Accounts?.SelectedMultiAssetAob?.Value != null)
					Clear();
			}
		}

		/// <summary>
		/// Each side and type combo gets its first entry before its handler is attached, so setting
		/// these starting values fires no repricing or layout. Only leg 1's contract combo gets a
		/// change handler, and SelectedContractChanged carries the change over to leg 2.
		/// </summary>
		private void InitTicket()
		{
			_ticketUpdateMonitor.SuspendMonitor();

			for(int idx = 1; idx <= OCOTicketLegCount; ++idx)
			{
				Ticket.SideCombo(idx).SelectedIndex = 0;
				Ticket.SideCombo(idx).SelectedIndexChanged += cbSellBuy_SelectedIndexChanged;
				Ticket.OrderTypeCombo(idx).SelectedIndex = 0;
				Ticket.OrderTypeCombo(idx).SelectedIndexChanged += orderTypeCombo_SelectedIndexChanged;
				UpdatePriceControlsLayout(idx);
			}
			Ticket.ContractCombo(1).SelectedValueChanged += ContractComboSelectedValueChanged;

			_ticketUpdateMonitor.ResumeMonitor();
		}

		/// <summary>
		/// Runs on show and gives any leg whose type combo has no selection the first order type.
		/// </summary>
		private void ValidateOrderType()
		{
			for(int idx = 1; idx <= OCOTicketLegCount; ++idx)
			{
				var typeCombo = Ticket.OrderTypeCombo(idx);
				if(typeCombo.SelectedIndex == -1)
					typeCombo.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Refills both the actTemplates cases and templateCombo from the global OCO template list.
		/// </summary>
		private void FillTemplates()
		{
			FillTemplates<OCOOrderTemplate>(Global.Global.GlobalConfig.OCOTemplates.List, actTemplates, templateCombo);
		}

		private void TalriTia_OnLoginCompleted(ITalriTia a, Api.Connection.LoginCompleteEventArgs __)
		{
			LoginComplete();
		}

		/// <summary>
		/// Recomputes the maximum quantity of both legs once a login has completed.
		/// </summary>
		private void LoginComplete()
		{
			Ticket.UpdateMaxQty(1);
			Ticket.UpdateMaxQty(2);
		}

		/// <summary>
		/// The bottom button panel offers the same actions as the toolbar, so it is shown only
		/// while the toolbar is hidden.
		/// </summary>
		protected override void OnToolBarVisibleChanged(bool visible)
		{
			pnlBottomButtons.Visible = !visible;
		}

		/// <summary>
		/// OnHide removes exactly these two subscriptions, so the two methods must stay paired or
		/// handlers pile up on each show.
		/// </summary>
		protected override void OnShow()
		{
			base.OnShow();

			Hub.SelectedContract.PropertyChanged += SelectedHubContractChanged;
			ExtSendOrder +=  Hub.Orders.SendOrder;

			ValidateOrderType();

			if(OrderEntry != null)
				OrderEntry.IsAccountOrBlockReadOnly = false;
		}

		protected override void OnHide()
		{
			Hub.SelectedContract.PropertyChanged -= SelectedHubContractChanged;
			ExtSendOrder -=  Hub.Orders.SendOrder;
			ClearHeaderText();
			base.OnHide();
		}

		/// <summary>
		/// For a non-null account or block, each leg's multiplier becomes that account's minimum
		/// quantity for the leg's current draft; a null selection leaves multipliers as they are.
		/// </summary>
		protected override void OnSelectedAccountChanged(IAccountOrBlock accountOrBlock)
		{
			base.OnSelectedAccountChanged(accountOrBlock);

			if(accountOrBlock != null)
			{
				IMultiAssetAccountOrBlock multiAab = MultiAssetAccountOrBlock.Get(accountOrBlock);
				for(int i = 1; i <= OCOTicketLegCount; ++i)
					SetMultiplier(i, multiAab.GetMinQty(GetDraft(i)));
			}
		}

		/// <summary>
		/// Null or unsupported contracts are ignored; otherwise every leg takes the hub's contract
		/// and both legs are repriced from its quotes.
		/// </summary>
		private void SelectedHubContractChanged(IContract value)
		{
			if(value == null || !IsContractSupported(value))
				return;

			for(int i = 1; i <= TicketLegCount; ++i)
				Ticket.ContractCombo(i).SelectedValue = value;
			SetContractPrices();
		}

		/// <summary>
		/// Fills the default quantity only when the field is empty, so a quantity the user typed is
		/// kept.
		/// </summary>
		private void SetDefQty(int idx, IContract contract)
		{
			if(Ticket.IsQtyEmpty(idx))
				Ticket.SetQty(idx, GetDefaultQty(contract));
		}

		/// <summary>
		/// Both drafts are built fresh from the controls. Legs whose contracts belong to different
		/// asset classes are refused with an alert. Nothing is sent unless the user confirms both
		/// drafts, and the ticket is cleared after sending only when the ClearOrder setting is on.
		/// </summary>
		private void actTransmit_Click(object sender, EventArgs e)
		{
			var orderDraft1 = GetDraft(1);
			var orderDraft2 = GetDraft(2);

			if (orderDraft1.Contract.GetAssetClass() != orderDraft2.Contract.GetAssetClass())
			{
				MessageDialog.AlertLocalized(FindForm(), "Contracts of diffrent asset classes cannot be commingled in OCO");
				return;
			}

			if(Hub.Orders.ConfirmOrders("OCO", orderDraft1, orderDraft2))
			{
				Hub.Orders.SendOCOOrders(false, new List<UINewOrderDraft> { orderDraft1, orderDraft2 });
				if(Global.Global.GlobalConfig.ClearOrder)
					Clear();
			}
		}

		/// <summary>
		/// For each leg, a missing contract is taken from the hub and the side and type are set by
		/// the action: actBuyStopOrLimit gives leg 1 Buy Stop and leg 2 Buy Limit, and
		/// actBuyOrSellLimit gives leg 1 GetOpenSide(true) and leg 2 GetOpenSide(false), both
		/// Limit. Initialize with update false then reprices from quotes.
		/// </summary>
		private void OnRapidAction(object sender, EventArgs e)
		{
			for(int i = 1; i <= OCOTicketLegCount; i++)
			{
				var draft = GetDraft(i);
				if(draft.Contract == null)
					draft.Contract = Hub.SelectedContract.Value;

				if(sender == actBuyOrSellLimit)
				{
					draft.Side = GetOpenSide(i == 1);
					draft.Type = OrderType.Limit;
				}
				if(sender == actBuyOrSellStop)
				{
					draft.Side = GetOpenSide(i == 1);
					draft.Type = OrderType.Stop;
				}
				if(sender == actBuyStopOrLimit)
				{
					draft.Side = OrderSide.Buy;
					draft.Type = i == 1 ? OrderType.Stop : OrderType.Limit;
				}
				if(sender == actSellStopOrLimit)
				{
					draft.Side = OrderSide.Sell;
					draft.Type = i == 1 ? OrderType.Stop : OrderType.Limit;
				}

				// By now leg 1 has been initialized in the previous pass, so leg 2 copies whatever
				// leg 1's combo holds, which overrides the contract chosen above.
				if(i != 1)
					draft.Contract = Ticket.ContractCombo(1).SelectedValue;
				
				Initialize(draft, i, false);

				if(draft.Contract != null && Snapshot != null && draft.Contract.CurrentPrice != null)
					Snapshot.Invoke(draft.Contract);
			}
		}

		/// <returns> True if order is valid. </returns>
		public bool IsValid()
		{
			return IsValid(GetDraft(1)) && IsValid(GetDraft(2));
		}

		/// <summary>
		/// A draft counts as valid when validating it against Client returns no errors.
		/// </summary>
		public bool IsValid(UIOrderDraft orderDraft)
		{
			var errs = orderDraft.Validate(Client);
			return errs.IsEmpty();
		}

		/// <summary>
		/// Transmitting needs a send subscriber, a live connection and two valid legs; saving a
		/// template needs only two valid legs.
		/// </summary>
		private void OcoTicketOnTicketChanged(object sender, EventArgs eventArgs)
		{
			var connected = Client.Connection.Aggregate.IsConnected;
			var canSend = ExtSendOrder != null && connected;

			actTransmit.Enabled = canSend && IsValid();
			actSaveTemplate.Enabled = btnSaveTemplate.Enabled = IsValid();
		}

		/// <summary>
		/// Refreshes the enabled states and builds the quick-order captions from the policy's short
		/// side names; with short forms X and Y, actBuyOrSellStop reads "X or Y Stop".
		/// </summary>
		private void actionList_Update(object sender, EventArgs e)
		{
			var connected = Client.Connection.Aggregate.IsConnected;
			actBuyOrSellLimit.Enabled = actBuyOrSellStop.Enabled = actBuyStopOrLimit.Enabled = actSellStopOrLimit.Enabled = actClear.Enabled = ExtSendOrder != null && connected;

			var capBuy = AssetPolicy.OrderSideShortFormatter.Format(OrderSide.Buy);
			var capSell = AssetPolicy.OrderSideShortFormatter.Format(OrderSide.Sell);
			actBuyStopOrLimit.Text = Resources.Localize("{0} Stop or Limit", capBuy);
			actBuyOrSellStop.Text = Resources.Localize("{0} or {1} Stop", capBuy, capSell);
			actSellStopOrLimit.Text = Resources.Localize("{0} Stop or Limit", capSell);
			actBuyOrSellLimit.Text = Resources.Localize("{0} or {1} Limit", capBuy, capSell);

			templateCombo.Enabled = connected;
			btnDeleteTemplate.Enabled = actDeleteTemplate.Enabled = templateCombo.Items.Count > 0;
			// Clears the template selection once the ticket no longer matches it. This is skipped
			// while the list is dropped down or contracts are still resolving, so a template that
			// is still loading is not deselected.
			if(templateCombo.SelectedItem != null && !templateCombo.DroppedDown && !ContractResolver.InProgress)
			{
				var template = templateCombo.SelectedItem as OCOOrderTemplate;
				var firstDraft = GetDraft(1);
				var secondDraft = GetDraft(2);
				if(!IsEqualsOrders(template.OrderSpecs, firstDraft, secondDraft))
					templateCombo.SelectedItem = null;
			}
		}

		private Hub Hub
		{
			get { return Hub.Instance; }
		}

		/// <summary>
		/// Resets both legs to the default draft while the monitor is suspended. When the current
		/// asset class has no configured order defaults, it also resets the combos, sets quantities
		/// to the global default and zeroes the prices, factors and drip quantities. The time
		/// editor is cleared in every case.
		/// </summary>
		protected virtual void Clear()
		{
			_ticketUpdateMonitor.SuspendMonitor();
			ClearHeaderText();

			for(int idx = 1; idx <= TicketLegCount; ++idx)
				Initialize(GetDefaultDraft(), idx, update: false);

			if(Global.Global.GlobalConfig.OrderDefaults[UIAssetClass] == null)
			{
				for(int idx = 1; idx <= TicketLegCount; ++idx)
				{
					Ticket.OrderTypeCombo(idx).SelectedIndex = 0;
					Ticket.SideCombo(idx).SelectedIndex = 0;
					Ticket.SetQty(idx, Global.Global.DefaultQuantity);

					Ticket.OrderFlagsCombo.SelectedIndex = 0;

					Ticket.PedLimit(idx).Price = 0;
					Ticket.GetFactor(idx).Price = 0;

					Ticket.QeDripQty(idx).Value = 0;

					Ticket.ContractCombo(idx).SelectedValue = null;
				}
			}
			Ticket.OrderTimeEditor.Clear();

			_ticketUpdateMonitor.ResumeMonitor();
		}

		/// <summary>
		/// Clears the ticket and leaves modification mode; NewOrder and LoadTemplate reuse this
		/// method.
		/// </summary>
		private void actNewOrder_Click(object sender, EventArgs e)
		{
			Clear();
			IsModificationMode = false;
		}

		protected virtual IOrder SendOrder([NotNull] UIOrderDraft draft)
		{
			return ExtSendOrder(draft);
		}

		/// <summary>
		/// Order matters here. The multiplier is set before the quantity. The contract is set
		/// through SetSelectedContractInternal so its change handler keeps the draft's prices, and
		/// the type is set only after the contract. With update false, SetContractPrices reprices
		/// every leg, not only idx.
		/// </summary>
		private void Initialize(UINewOrderDraft draft, int idx, bool update)
		{
			_ticketUpdateMonitor.SuspendMonitor();

			Ticket.SideCombo(idx).SelectedValue = draft.Side;

			// The multiplier is the allocation block's total lots with a floor of 1: 5 lots gives
			// 5, 0 lots gives 1, and no block gives 1.
			int mult = draft.AllocationBlock.Map(ab => Math.Max(1, ab.TotalLots())).IfNone(1);
			SetMultiplier(idx, mult);
			Ticket.SetQty(idx, draft.Quantity);

			SetSelectedContractInternal(idx, draft.Contract);

			Ticket.OrderTypeCombo(idx).SelectedValue = draft.Type;
			Ticket.OrderFlagsCombo.InitEditor(draft.Flags);

			if(update)
				SetDraftPrice(draft, idx);
			else
				SetContractPrices();

			var flagscombo = Ticket.OrderFlagsCombo;
			Ticket.SideCombo(idx).Enabled = Ticket.ContractCombo(idx).Enabled = flagscombo.Enabled = true;

			UpdateHeaderText();

			_ticketUpdateMonitor.ResumeMonitor();
		}

		private void SetMultiplier(int idx, int mult)
		{
			Ticket.SetMultiplier(idx, mult);
		}

		/// <summary>
		/// Missing draft prices become 0, and the flag is cleared so later quotes do not overwrite
		/// prices the draft supplied.
		/// </summary>
		private void SetDraftPrice(UIOrderDraft draft, int idx)
		{
			_needUpdatePrice[idx - 1] = false;
			SetPrices(draft.Contract, idx, draft.Price ?? 0, draft.Price2 ?? 0);
		}

		private void SetContractPrices()
		{
			for(int idx = 1; idx <= TicketLegCount; ++idx)
				SetContractPrice(idx);
		}

		/// <summary>
		/// A buy side takes the ask and any other side takes the bid; a zero ask or bid falls back
		/// to the last price, for example bid 0 and last 98.25 gives 98.25. With no contract or no
		/// quote the price is 0. Either way the flag is set so OnPriceAvailable can refresh it.
		/// </summary>
		private void SetContractPrice(int idx)
		{
			_needUpdatePrice[idx - 1] = true;
			IContract contract = Ticket.ContractCombo(idx).SelectedValue;
			double currentPrice = 0;
			if(contract?.CurrentPrice != null)
			{
				double priceValue = Ticket.SideCombo(idx).SelectedValue.IsBuySide() ? contract.CurrentPrice.AskPrice : contract.CurrentPrice.BidPrice;
				currentPrice = priceValue != 0 ? priceValue : contract.CurrentPrice.LastPrice;
			}
			SetPrices(contract, idx, currentPrice, currentPrice);
		}

		/// <summary>
		/// Without a contract the editors get fixed generic parameters. With a contract they are
		/// set up from it, and the minimums of the two price editors are lowered to -1e6 so that
		/// negative prices are accepted. The factor keeps its current value, and all three editors
		/// track the contract, even when it is null.
		/// </summary>
		private void SetPrices(IContract contract, int idx, double price1, double price2)
		{
			Ticket.GetFactor(idx).SetMinValueToTickSize(contract);
			if(contract == null)
			{
				Ticket.PedLimit(idx).SetParameters(2, 0, 0.01, price1);
				Ticket.PedAux(idx).SetParameters(2, 0, 0.01, price2);
				Ticket.GetFactor(idx).SetParameters(2, 0, 0.01, 0);
			}
			else
			{
				Ticket.PedLimit(idx).setParameters(contract, price1);
				Ticket.PedAux(idx).setParameters(contract, price2);
				Ticket.GetFactor(idx).setParameters(contract, Ticket.GetFactor(idx).Price);
				Ticket.PedLimit(idx).MinValue = -1e6;
				Ticket.PedAux(idx).MinValue = -1e6;
			}

			Ticket.PedAux(idx).AssignTrackingContract(contract);
			Ticket.PedLimit(idx).AssignTrackingContract(contract);
			Ticket.GetFactor(idx).AssignTrackingContract(contract);
		}

		/// <summary>
		/// Repricing happens only for legs still flagged whose selected contract has the same ID as
		/// the contract that got a price.
		/// </summary>
		protected override void OnPriceAvailable(IContract contract)
		{
			for(int idx = 1; idx <= TicketLegCount; ++idx)
				if(_needUpdatePrice[idx - 1] && contract.ID == Ticket.ContractCombo(idx).SelectedValue?.ID)
					SetContractPrice(idx);
		}

		/// <summary>
		/// The number of prices for the order type decides what is shown: 0 hides both price
		/// editors, 1 shows the limit price, 2 also shows the auxiliary one. The shared label reads
		/// Limit for a second price or Volume for an iceberg, whose drip quantity is raised from 0
		/// to 1. The factor shows only for trailing stop types.
		/// </summary>
		protected virtual void UpdatePriceControlsLayout(int idx)
		{
			var oType = Ticket.OrderTypeCombo(idx).SelectedValue;
			int priceCount = Client.Orders.Drafts.GetPriceCount(oType);

			Ticket.PriceLabel(idx).Visible = Ticket.PedLimit(idx).Visible = priceCount > 0;
			Ticket.PedAux(idx).Visible = priceCount > 1;

			Ticket.QeDripQty(idx).Visible = oType == OrderType.Iceberg;

			var auxLabel = Ticket.ParamLabel(idx);
			auxLabel.Visible = Ticket.PedAux(idx).Visible || Ticket.QeDripQty(idx).Visible;

			if(Ticket.PedAux(idx).Visible)
				auxLabel.Text = "Limit";
			else if(Ticket.QeDripQty(idx).Visible)
			{
				auxLabel.Text = "Volume";
				if(Ticket.QeDripQty(idx).Value == 0 && Ticket.OrderTypeCombo(idx).SelectedValue == OrderType.Iceberg)
					Ticket.QeDripQty(idx).Value = 1;
			}
			else
				auxLabel.Text = string.Empty;

			if((Ticket.OrderTypeCombo(idx).SelectedValue == OrderType.TrailingStopLimit) || (Ticket.OrderTypeCombo(idx).SelectedValue == OrderType.TrailingStopMarket))
				Ticket.GetFactor(idx).Visible = Ticket.GetFactorLabel(idx).Visible = true;
			else
				Ticket.GetFactor(idx).Visible = Ticket.GetFactorLabel(idx).Visible = false;
		}

		/// <summary>
		/// Returns null in design mode. Prices are filled only up to the type's price count: a
		/// count of 1 sets Price from the limit editor and leaves Price2 null. The account comes
		/// from the order entry's account or block, or else from the hub's selection. Trailing
		/// stops get factor data, icebergs get drip data only when it is above 0, and the comments
		/// and times come from controls that both legs share.
		/// </summary>
		protected virtual UINewOrderDraft GetDraft(int idx)
		{
			if(DesignMode)
				return null;

			var type = Ticket.OrderTypeCombo(idx).SelectedValue;

			var result = new UINewOrderDraft
				{
					Side = Ticket.SideCombo(idx).SelectedValue,
					Contract = Ticket.ContractCombo(idx).SelectedValue,

					Quantity = Ticket.GetQty(idx),
					Type = type,
					Price = type.GetPriceCount() > 0 ? Ticket.PedLimit(idx).Price : (double?)null,
					Price2 = type.GetPriceCount() > 1 ? Ticket.PedAux(idx).Price : (double?)null
				};

			Ticket.OrderFlagsCombo.FillOrder(result);
			Hub.Orders.SetAccount(result, MultiAssetAccountOrBlock.Get(this.OrderEntry?.AccountOrBlock) ?? Hub.Accounts.SelectedMultiAssetAob.Value);

			switch(type)
			{
				case OrderType.TrailingStopLimit:
				case OrderType.TrailingStopMarket:
					Hub.Orders.SetTrailingStopData(result, result.Contract, Ticket.GetFactor(idx).Price);
					break;
				case OrderType.Iceberg:
					if(Ticket.QeDripQty(idx).Value > 0)
						result.SetIcebergData(Ticket.QeDripQty(idx).Value);
					break;
			}

			result.Comments = Ticket.Comments;

			Ticket.OrderTimeEditor.FillOrder(result);

			return result;
		}

		/// <summary>
		/// Finds the leg whose side changed and reprices it, because the side decides whether the
		/// ask or the bid is used.
		/// </summary>
		private void cbSellBuy_SelectedIndexChanged(object sender, EventArgs e)
		{
			int idx = GetIndex(i => Ticket.SideCombo(i) == sender);
			SetContractPrice(idx);
		}

		/// <summary>
		/// Lays out the changed leg's price controls again and then widens or narrows the ticket to
		/// fit them.
		/// </summary>
		private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			int idx = GetIndex(i => Ticket.OrderTypeCombo(i) == sender);
			UpdatePriceControlsLayout(idx);
			UpdateRightBorder();
		}

		/// <summary>
		/// Starts from leg 1's type combo and takes the rightmost visible editor edge of all legs,
		/// plus 4 pixels: an edge at 300 gives 304.
		/// </summary>
		private void UpdateRightBorder()
		{
			int newWidth = Ticket.OrderTypeCombo(1).Right;
			for(int i = 1; i <= TicketLegCount; i++)
			{
				foreach(Control control in new Control[] { Ticket.OrderTypeCombo(i), Ticket.PedLimit(i), Ticket.PedAux(i), Ticket.GetFactor(i), Ticket.QeDripQty(i) })
					if(control.Visible)
						newWidth = Math.Max(newWidth, control.Right);
			}

			SetRightBorder(newWidth + 4);
		}

		/// <summary>
		/// The width is never smaller than the bottom button panel or the ticket's MinWidth.
		/// </summary>
		protected virtual void SetRightBorder(int right)
		{
			ocoTicket.Width = Math.Max(right, Math.Max(pnlBottomButtons.Width, Ticket.MinWidth));
			UpdateMinWidth(ocoTicket.Width);
		}

		private void ContractComboSelectedValueChanged(object sender, EventArgs e)
		{
			SelectedContractChanged();
		}

		/// <summary>
		/// Runs only when leg 1's contract changes. Both legs are repriced unless the change came
		/// from SetSelectedContractInternal. On the exchange named CFE, a leg set to
		/// TrailingStopMarket is first reset to the first type, and TrailingStopMarket is passed
		/// along with Market when the type lists are rebuilt.
		/// </summary>
		protected virtual void SelectedContractChanged()
		{
			_ticketUpdateMonitor.SuspendMonitor();
			UpdateHeaderText();

			if(!_internalContractSet)
			{
				SetContractPrice(1);
				SetContractPrice(2);
			}

			SetDefQty(1, Ticket.ContractCombo(1).SelectedValue);
			var contract = Ticket.ContractCombo(1).SelectedValue;
			if(contract != null && contract.Exchange.Name == "CFE")
			{
				for(int i = 1; i <= OCOTicketLegCount; i++)
				{
					if(Ticket.OrderTypeCombo(i).SelectedValue == OrderType.TrailingStopMarket)
						Ticket.OrderTypeCombo(i).SelectedIndex = 0;

					Ticket.OrderTypeCombo(i).UpdateAssetClass(AssetPolicy, OrderType.Market, OrderType.TrailingStopMarket);
				}
			}
			else
			{
				for(int i = 1; i <= OCOTicketLegCount; i++)
					Ticket.OrderTypeCombo(i).UpdateAssetClass(AssetPolicy, OrderType.Market);
			}

			// Leg 2 follows leg 1 only if it still held leg 1's previous contract, where both null
			// also counts: legs A/A becoming B/A turns into B/B, but B/C stays B/C.
			if(Ticket.ContractCombo(2).SelectedValue?.ID == _prevMainContractSelection?.ID)
				Ticket.ContractCombo(2).SelectedValue = Ticket.ContractCombo(1).SelectedValue;

			_prevMainContractSelection = Ticket.ContractCombo(1).SelectedValue;

			_ticketUpdateMonitor.ResumeMonitor();
		}

		/// <summary>
		/// Returns the first leg number whose predicate holds and throws ArgumentException when
		/// none does.
		/// </summary>
		private int GetIndex(Predicate<int> check)
		{
			for(int i = 1; i <= TicketLegCount; ++i)
				if(check(i))
					return i;
			throw new ArgumentException("no such index");
		}

		/// <summary>
		/// The flag covers only the assignment, so the contract change handler can tell a
		/// programmatic set from a user selection.
		/// </summary>
		private void SetSelectedContractInternal(int idx, IContract contract)
		{
			_internalContractSet = true;
			Ticket.ContractCombo(idx).SelectedValue = contract;
			_internalContractSet = false;
		}

		/// <summary>
		/// Virtual hook used when saving templates; this class ignores the leg number.
		/// </summary>
		public virtual OrderDraftSerializable CreateOrderDraftSerializable(int ind, UIOrderDraft draft)
		{
			return new OrderDraftSerializable(draft);
		}

		/// <summary>
		/// Does nothing in this class; LoadTemplate calls it for each leg after Initialize, so a
		/// derived panel can restore extra fields.
		/// </summary>
		public virtual void InitializeFromOrderDraftSerializable(int ind, OrderDraftSerializable draft)
		{

		}

		/// <summary>
		/// The proposed name is the selected template's name or the two drafts' texts joined by
		/// "/". Nothing is saved when GetTemplateName returns no name. Both legs and the related
		/// time range are stored under the current asset class, and the list is refilled with the
		/// new template selected.
		/// </summary>
		private void SaveTemplate(OCOOrderTemplate orderTemplate)
		{
			var orderDraft1 = GetDraft(1);
			var orderDraft2 = GetDraft(2);

			var templates = Global.Global.GlobalConfig.OCOTemplates.List;
			var names = GetTemplateName(templates, orderTemplate?.ToString() ?? (orderDraft1?.ToString() + "/" + orderDraft2));
			names.IfSome(name =>
			{
				DateTime startOrderTime, endOrderTime; 
				Ticket.OrderTimeEditor.GetRelatedOrderTime(out startOrderTime, out endOrderTime);
				var ser1 = CreateOrderDraftSerializable(1,orderDraft1);
				var ser2 = CreateOrderDraftSerializable(2,orderDraft2);
				Global.Global.GlobalConfig.OCOTemplates.SetTemplate(name, new[] { ser1, ser2 }, UIAssetClass, startOrderTime,
																								endOrderTime);

				FillTemplates();
				templateCombo.SelectedItem = Global.Global.GlobalConfig.OCOTemplates.GetTemplate(name, CurrentAsset);
			});
		}

		private void actSaveTemplate_Click(object sender, EventArgs e)
		{
			SaveTemplate(templateCombo.SelectedItem as OCOOrderTemplate);
		}

		/// <summary>
		/// Offers the sorted template names with the current selection preselected; an empty or
		/// cancelled answer removes nothing.
		/// </summary>
		private void actDeleteTemplate_Click(object sender, EventArgs e)
		{
			var templateNames = GetTemplateNames(Global.Global.GlobalConfig.OCOTemplates.List).OrderBy(x => x);
			string selected = String.Empty;
			if(templateCombo.SelectedItem != null)
				selected = templateCombo.SelectedItem.ToString();

			string name = InputBox.ExecuteLocalized("Remove Template",
				"Select template:", selected, templateNames, true);
			if(!string.IsNullOrEmpty(name))
			{
				Global.Global.GlobalConfig.OCOTemplates.RemoveTemplate(name, CurrentAsset);
				FillTemplates();
			}
		}

		private void actTemplates_CaseClick(Action sender, object Case)
		{
			LoadTemplate((OCOOrderTemplate)Case);
		}

		/// <summary>
		/// The ticket is cleared first, then each leg gets its account and the template's own
		/// prices. Legs whose contract is still null request resolution, and
		/// TemplateContractResolved fills them in later.
		/// </summary>
		private void LoadTemplate(OCOOrderTemplate ot)
		{
			actNewOrder_Click(null, EventArgs.Empty);
			var drafts = ot.CreateDrafts();
			for(int i = 0; i < drafts.Length; i++)
			{
				Hub.Orders.SetAccount(drafts[i]);
				Initialize(drafts[i], i + 1, true);
				InitializeFromOrderDraftSerializable(i + 1,ot.OrderSpecs[i]);
				if(drafts[i].Contract == null)
					ot.OrderSpecs[i].ResolveContracts(true, c => TemplateContractResolved(c, ot));
			}
			Ticket.OrderTimeEditor.SetRelatedOrderTime(ot.RelatedOrderStartTime, ot.RelatedOrderEndTime);
		}

		private void templateCombo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if(templateCombo.SelectedItem != null)
				LoadTemplate((OCOOrderTemplate)templateCombo.SelectedItem);
		}

		/// <summary>
		/// Fills only the first leg whose spec matches and whose combo is still empty, so a
		/// contract the user picked in the meantime is kept.
		/// </summary>
		private void TemplateContractResolved(OrderDraftSerializable c, OCOOrderTemplate ot)
		{
			for(int i = 0; i < ot.OrdersCount; i++)
				if(ot.OrderSpecs[i] == c && Ticket.ContractCombo(i + 1).SelectedValue == null)
				{
					SetSelectedContractInternal(i + 1, c.ResolvedContract);
					return;
				}
		}

		/// <summary>
		/// Distinct contract headers of both legs are joined, so two legs on the same contract
		/// yield a single name in parentheses; an empty result adds nothing to the base text.
		/// </summary>
		protected override string GetHeaderText()
		{
			var contractNamesArr = Enumerable.Range(1, 2)
					.Select(index => Ticket.ContractCombo(index).SelectedValue).Select(APITools.GetContractTicketHeader).Distinct().ToArray();
			string contractNames = string.Join(", ", contractNamesArr);
			if(!string.IsNullOrEmpty(contractNames))
				contractNames = $" ({contractNames})";

			return base.GetHeaderText() + contractNames;
		}

		/// <summary>
		/// Futures is the only asset class this panel offers.
		/// </summary>
		public override IEnumerable<AssetPolicyType> SupportedUIAssets
		{
			get
			{
				yield return AssetPolicyType.Futures;
			}
		}

		/// <summary>
		/// The current legs are saved under the old class before the base switches it. The controls
		/// are then rebuilt for the new policy, with each leg's side kept when it was selected, and
		/// the saved drafts of the new class are loaded or the ticket is cleared. Templates are
		/// refilled on every call.
		/// </summary>
		public override void SetUIAssetClass(AssetPolicyType assetClass)
		{
			bool isChanged = UIAssetClass != assetClass;
			if(isChanged)
				SaveDraft(UIAssetClass);

			base.SetUIAssetClass(assetClass);

			Ticket.OrderFlagsCombo.UpdateAssetClass(AssetPolicy, TicketType);
			for(int i = 1; i <= OCOTicketLegCount; i++)
			{
				Ticket.ContractCombo(i).ContractKindFilter = GetExcludeOCOContractKinds(AssetPolicy.ContractKinds);
				var orderSide = Ticket.SideCombo(i).SelectedIndex > -1 ? (OrderSide?)Ticket.SideCombo(i).SelectedValue : null;
				Ticket.SideCombo(i).UpdateAssetClass(AssetPolicy);
				// restore previous selection if possible
				if(orderSide.HasValue)
					Ticket.SideCombo(i).SelectedValue = orderSide.Value;
				Ticket.OrderTypeCombo(i).UpdateAssetClass(AssetPolicy, OrderType.Market);
				Ticket.PedLimit(i).MinValue = -1e6;
			}

			Ticket.QtyEditor.UpdateAssetClass(UIAssetClass);

			if(isChanged)
				LoadDraft(UIAssetClass);

			FillTemplates();
		}

		/// <summary>
		/// Keeps only the contract kinds whose asset policy has OCO set.
		/// </summary>
		public static List<ContractKind> GetExcludeOCOContractKinds(IEnumerable<ContractKind> all)
		{
			return all.Where(ck => AssetClassConditions.GetPolicy(ck).OCO).ToList();
		}

		/// <summary>
		/// Replays the saved legs with their own prices and time range, or clears the ticket when
		/// the class has nothing saved.
		/// </summary>
		private void LoadDraft(AssetPolicyType _uiAssetClass)
		{
			if(_savedDrafts.ContainsKey(_uiAssetClass))
			{
				var template = _savedDrafts[_uiAssetClass];
				var drafts = template.CreateDrafts();
				for(int i = 0; i < drafts.Length; i++)
					Initialize(drafts[i], i + 1, true);
				Ticket.OrderTimeEditor.SetRelatedOrderTime(template.RelatedOrderStartTime, template.RelatedOrderEndTime);
			}
			else
				Clear();
		}

		/// <summary>
		/// GetDraft returns null only in design mode; in that case any saved entry for the class is
		/// removed instead of being overwritten.
		/// </summary>
		private void SaveDraft(AssetPolicyType uiAssetClass)
		{
			UINewOrderDraft draft = GetDraft(1);
			UINewOrderDraft draft1 = GetDraft(2);
			if(draft != null && draft1 != null)
			{
				DateTime startTime, endTime;
				Ticket.OrderTimeEditor.GetRelatedOrderTime(out startTime, out endTime);
				_savedDrafts[uiAssetClass] = new OCOOrderTemplate {
					OrderSpecs = new[] { new OrderDraftSerializable(draft), new OrderDraftSerializable(draft1)},
					 RelatedOrderStartTime = startTime, RelatedOrderEndTime = endTime};
			}
			else
				_savedDrafts.Remove(uiAssetClass);
		}

		/// <summary>
		/// Number of legs the panel's loops use; virtual so a derived panel can change it, while
		/// OCOTicketLegCount stays fixed.
		/// </summary>
		protected virtual int TicketLegCount {get {return OCOTicketLegCount;}}
		
		/// <summary>
		/// Reports 1 to the base class, while this panel's own loops use TicketLegCount.
		/// </summary>
		internal override int LegCount {get {return 1;}}

		/// <summary>
		/// Unsupported contracts are ignored; otherwise the given leg's combo is set and its change
		/// handlers run.
		/// </summary>
		internal override void SetLegContract(int leg, IContract contract)
		{
			if(!IsContractSupported(contract))
				return;

			Ticket.ContractCombo(leg).SelectedValue = contract;
		}

		public override void NewOrder()
		{
			actNewOrder_Click(null, EventArgs.Empty);
		}

		/// <summary>
		/// Sizes _needUpdatePrice and bounds the loops over both legs.
		/// </summary>
		public const int OCOTicketLegCount = 2;
	}
}
