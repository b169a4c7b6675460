/*
 * Builds a three-leg linked order ticket inside a dockable WinForms panel: leg 1 is the primary
 * order and legs 2 and 3 are sent as its linked orders, with leg 3 included only while the OCO box
 * is checked, visible and enabled. Changes to a leg's side, type or contract controls go through
 * handlers into SetContractPrice, UpdatePriceControlsLayout and UpdateOrderTypes. GetDraft reads a
 * leg back into a UINewOrderDraft for validation, transmit, templates and per-asset-class drafts,
 * and Initialize does the reverse. The legs share the per-leg repricing flags, the last leg-1
 * contract and the saved drafts. OnLoad must run before any handler fires because it creates the
 * update monitor that Initialize and InitTicket suspend, and OnShow/OnHide must stay paired
 * because they add and remove the send and hub handlers.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts.Validation;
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
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Action = BRIRETO.WinForms.ActionList.Action;
using Global = BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
    [BusinessPanel("OSO Order Entry", MultipleMode = MultipleMode.Single, TabHeader = "OSO", SuperCategory = "Order Tickets", Order = 20)]
    [OSOEnabledPanel]
    public class OSOOrderPanel : MultiAssetTicket
    {
        #region Members

        /// <summary>
        /// One flag per leg, indexed by leg number minus one. SetContractPrice sets it after
        /// filling prices from market data, so OnPriceAvailable keeps refreshing that leg as quotes
        /// arrive. SetDraftPrice clears it, so prices loaded from a draft or template are not
        /// overwritten by later quotes.
        /// </summary>
        private readonly bool[] _needUpdatePrice = new bool[OSOTicketLegCount];
        /// <summary>
        /// Snapshot of the three legs per asset class. SaveDraft writes it when SetUIAssetClass
        /// leaves a class and LoadDraft reads it on return; a missing key makes LoadDraft fall back
        /// to Clear.
        /// </summary>
        private readonly SortedList<AssetPolicyType, Global.OSOOrderTemplate> _savedDrafts = new SortedList<AssetPolicyType, Global.OSOOrderTemplate>();

        /// <summary>
        /// Leg 1's contract as of its previous change. SelectedContractChanged uses it to find
        /// which of legs 2 and 3 still follow leg 1. Example: all legs on A, leg 3 moved to C, leg
        /// 1 changed to B; leg 2 matches A's ID and moves to B, leg 3 stays on C.
        /// </summary>
        private IContract _prevMainContractSelection;
        /// <summary>
        /// True only while SetSelectedContractInternal assigns a contract combo, so
        /// SelectedContractChanged skips repricing; Initialize sets the prices itself afterwards.
        /// </summary>
        private bool _internalContractSet;

        /// <summary>
        /// Created in OnLoad with OnTicketChanged as its callback. Bulk edits are bracketed by
        /// SuspendMonitor/ResumeMonitor so they do not re-evaluate the transmit state on every
        /// control change.
        /// </summary>
        private TicketUpdateMonitor _ticketUpdateMonitor;

        /// <summary>
        /// Leg indices run from 1 to this value, and per-leg arrays are indexed with leg minus one.
        /// </summary>
        public const int OSOTicketLegCount = 3;
        #endregion

        #region Constructors
        /// <summary>
        /// In TDM mode the panel, the ticket and the minimum height all grow by the same 27 pixels
        /// so the bottom buttons keep their room.
        /// </summary>
        public OSOOrderPanel()
        {
            InitializeComponent();
            Init();
            if (ControlHelper.IsTDM)
            {
                Height += 27;
                osoTicket.Height += 27;
                MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height + 27);
            }
        }
        #endregion

        #region Events
        public event SendOrderEvent ExtSendOrder;
        public event SnapshotEvent Snapshot;
        #endregion

        #region Properties
        /// <summary>
        /// Every leg access in this class goes through this property; it is virtual, so a derived
        /// panel may return a different IOSOTicket than the designer's osoTicket.
        /// </summary>
        protected virtual IOSOTicket Ticket
        {
            get { return osoTicket; }
        }

        public override UITicketType TicketType
        {
            get
            {
                return UITicketType.OSO;
            }
        }

        /// <summary>
        /// Yields each leg's contract combo from 1 to TicketLegCount, computed lazily on each
        /// enumeration.
        /// </summary>
        protected override IEnumerable<ContractLookup> ContractSelectorsForSubscription
        {
            get
            {
                for (int i = 1; i <= TicketLegCount; i++)
                {
                    yield return Ticket.ContractCombo(i);
                }
            }
        }

        private Classes.Hub Hub
        {
            get { return Classes.Hub.Instance; }
        }
        #endregion

        #region Methods
        
        #region Private Methods

        #region Init
        private void Init()
        {
            ClearHeaderText();
            DoubleBuffered = true;
            SetStyle(ControlStyles.SupportsTransparentBackColor, false);
        }
        #endregion
        
        #endregion

        #region Protected Methods

        #region OnLoad
        /// <summary>
        /// The monitor must exist before InitTicket runs, because InitTicket suspends and resumes
        /// it. The login check covers a login that completed before the subscription was made.
        /// Clear runs only once a multi-asset account is selected.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            _ticketUpdateMonitor = new TicketUpdateMonitor(osoTicket, OnTicketChanged);
            base.OnLoad(e);
            if (DesignMode) return;
            MultiAssetTicket.Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            InitTicket();
            if (MultiAssetTicket.Client.Connection.Aggregate.IsConnected)
                LoginComplete();
            if (Classes.Hub.Accounts?.SelectedMultiAssetAob?.Value != null)
                Clear();
        }

        /// <summary>
        /// The OCO box is checked before its handler is attached, so that first change does not run
        /// OCOCheckBox_CheckedChanged. The side index is set after attaching
        /// cbSellBuy_SelectedIndexChanged, so each leg gets market prices. The order type index is
        /// set before its handler is attached, which is why UpdatePriceControlsLayout is called
        /// explicitly.
        /// </summary>
        private void InitTicket()
        {
            _ticketUpdateMonitor.SuspendMonitor();
            Ticket.OCOCheckBox.Checked = true;
            Ticket.OCOCheckBox.CheckedChanged += OCOCheckBox_CheckedChanged;
            Ticket.OrderGroupingMethod.SelectedValue = OSOGroupingMethod.HoldUntilFirstOrderFill;

            for (var i = 1; i <= OSOTicketLegCount; i++)
            {
                Ticket.SideCombo(i).SelectedIndexChanged += cbSellBuy_SelectedIndexChanged;
                Ticket.SideCombo(i).SelectedIndex = 0;
                Ticket.OrderTypeCombo(i).SelectedIndex = 0;
                Ticket.OrderTypeCombo(i).SelectedIndexChanged += orderTypeCombo_SelectedIndexChanged;
                Ticket.ContractCombo(i).SelectedValueChanged += ContractComboSelectedValueChanged;
                UpdatePriceControlsLayout(i);
            }

            _ticketUpdateMonitor.ResumeMonitor();
        }
        #endregion
        
        /// <summary>
        /// The global OCO policy decides whether leg 3 exists at all: hiding it also unchecks the
        /// box. The minimum height is then recomputed to reach the last visible contract combo,
        /// plus the bottom buttons and 5 pixels.
        /// </summary>
        public override void HideInaccessible()
        {
            base.HideInaccessible();

            Ticket.OrderFlagsCombo.UpdateAssetClass(AssetPolicy, TicketType);

            var ocoVisible = AssetClassConditions.GetGlobalPolicy().OCO;
            if (!ocoVisible)
                Ticket.OCOCheckBox.Checked = false;
            Ticket.OCOCheckBox.Visible = ocoVisible;
            // This relies on naming: every control in leg 3's container whose name ends in "3" is
            // treated as part of leg 3.
            foreach  (Control control in Ticket.GetFactor(3).Parent.Controls)
            {
                if (control.Name.EndsWith("3"))
                    control.Visible = ocoVisible;
            }
            UpdatePriceControlsLayout(3);

            Ticket.UpdateQuotesLinkVisibility();

            var alias = ocoVisible ? Ticket.ContractCombo(3) : Ticket.ContractCombo(2);
            MinimumSize = new Size(MinimumSize.Width, pnlBottomButtons.Height + alias.Bottom + 5);

            DockContainer.PropagateMinSize(this);
        }

        private void FillTemplates()
        {
            FillTemplates(Global.Global.GlobalConfig.OSOTemplates.List, actTemplates, templateCombo);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Login can complete after the panel has loaded; each completion refreshes the per-leg
        /// maximum quantities.
        /// </summary>
        private void TalriTia_OnLoginCompleted(Api.ITalriTia a, Api.Connection.LoginCompleteEventArgs __)
        {
            LoginComplete();
        }
        private void LoginComplete()
        {
            for (var i = 1; i <= OSOTicketLegCount; i++)
                Ticket.UpdateMaxQty(i);
        }

        /// <summary>
        /// The bottom button panel carries the same actions as the toolbar (bound through
        /// actionList.SetAction), so only one of them is shown.
        /// </summary>
        protected override void OnToolBarVisibleChanged(bool visible)
        {
            pnlBottomButtons.Visible = !visible;
        }

        /// <summary>
        /// ExtSendOrder is a multicast event, so a second OnShow without an OnHide would deliver
        /// each send to Hub.Orders.SendOrder twice. A non-null ExtSendOrder is also what lets
        /// OnTicketChanged and actionList_Update enable transmit, so transmit works only while the
        /// panel is shown.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            Hub.SelectedContract.PropertyChanged += SelectedHubContractChanged;
            ExtSendOrder += Classes.Hub.Orders.SendOrder;
            if (OrderEntry != null) OrderEntry.IsAccountOrBlockReadOnly = false;
        }

        /// <summary>
        /// Each leg's quantity multiplier becomes the account's minimum quantity for the asset
        /// class of that leg's current contract; a null account leaves the multipliers as they
        /// were.
        /// </summary>
        protected override void OnSelectedAccountChanged(IAccountOrBlock accountOrBlock)
        {
            base.OnSelectedAccountChanged(accountOrBlock);
            if (accountOrBlock == null) return;
            var mab = MultiAssetAccountOrBlock.Get(accountOrBlock);
            for (int i = 1; i <= OSOTicketLegCount; i++)
                SetMultiplier(i, mab.GetMinQty(AssetClassConditions.GetAssetClass(Ticket.ContractCombo(i).SelectedValue)));
        }

        protected override void OnHide()
        {
            Hub.SelectedContract.PropertyChanged -= SelectedHubContractChanged;
            ExtSendOrder -= Classes.Hub.Orders.SendOrder;
            ClearHeaderText();
            base.OnHide();
        }

        /// <summary>
        /// Moves all legs to the hub's contract. Each assignment fires
        /// ContractComboSelectedValueChanged, after which every leg is repriced from the market and
        /// the OCO availability is re-evaluated for that contract.
        /// </summary>
        private void SelectedHubContractChanged(IContract value)
        {
            if (value == null || !IsContractSupported(value)) return;
            for (int i = 1; i <= TicketLegCount; i++)
                Ticket.ContractCombo(i).SelectedValue = value;
            SetContractPrices();
            OnFirstLegContractChanged(value);
        }

        /// <summary>
        /// Fills in a default quantity only when the leg's quantity is empty, so a user-entered
        /// quantity survives a contract change.
        /// </summary>
        private void SetDefQty(int idx, IContract contract)
        {
            if (Ticket.IsQtyEmpty(idx))
                Ticket.SetQty(idx, GetDefaultQty(contract));
        }

        /// <summary>
        /// Called with leg 2's contract from SelectedContractChanged and with the hub contract.
        /// When the asset policy disallows OCO, unchecking the box triggers
        /// OCOCheckBox_CheckedChanged, which disables leg 3's editors.
        /// </summary>
        private void OnFirstLegContractChanged(IContract value)
        {
            var isOco = AssetClassConditions.GetPolicy(value).OCO;
            Ticket.OCOCheckBox.Enabled = isOco;
            if (!isOco)
                Ticket.OCOCheckBox.Checked = false;
        }

        /// <summary>
        /// OCO applies only when the box is checked, visible and enabled; otherwise legs 1 and 2
        /// are confirmed and sent as a pair. With OCO on, legs 2 and 3 must share an asset class,
        /// or nothing is sent. After confirmation the drafts passed to SendLinkedOrders are rebuilt
        /// from the current controls through GetDraft.
        /// </summary>
        private void actTransmit_Click(object sender, EventArgs e)
        {
            bool result;
            bool isOCO = Ticket.OCOCheckBox.Checked && Ticket.OCOCheckBox.Visible && Ticket.OCOCheckBox.Enabled;
            if (isOCO)
            {
                var ocoDraft = GetDraft(2);
                var bracketDraft = GetDraft(3);

                var cc1 = AssetClassConditions.GetAssetClass(ocoDraft.Contract);
                var cc2 = AssetClassConditions.GetAssetClass(bracketDraft.Contract);
                if (cc1 != cc2)
                {
                    MessageDialog.AlertLocalized(FindForm(), "Contracts of diffrent asset classes cannot be commingled in OCO");
                    result = false;
                }
                else
                {
                    result = Classes.Hub.Orders.ConfirmOrders("OSO", new [] { GetDraft(1), ocoDraft, bracketDraft });
                }
            }
            else
            {
                result = Classes.Hub.Orders.ConfirmOrders("OSO", new[] {GetDraft(1), GetDraft(2)});
            }
            if (result)
            {
                Classes.Hub.Orders.SendLinkedOrders(GetDraft(1), Ticket.OrderGroupingMethod.SelectedValue, isOCO ? GetDraft(2).AsList().Concat(GetDraft(3)).ToList() : GetDraft(2).AsList());
                if (Global.Global.GlobalConfig.ClearOrder)
                    Clear();
            }
        }

        /// <summary>
        /// Leg 1 gets GetSide of one value and legs 2 and 3 the opposite; the two bracket actions
        /// swap which is which, and legs 2 and 3 become Limit and Stop. Leg 1 borrows the hub
        /// contract when it has none. Legs 2 and 3 then copy leg 1's combo value, which Initialize
        /// has just set, so that borrowed contract reaches all three legs.
        /// </summary>
        private void OnRapidAction(object sender, EventArgs e)
        {
            Ticket.OCOCheckBox.Checked = Ticket.OCOCheckBox.Visible && Ticket.OCOCheckBox.Enabled;
            for (var i = 1; i <= OSOTicketLegCount; i++)
            {
                var draft = GetDraft(i);
                if (draft.Contract == null)
                    draft.Contract = Hub.SelectedContract.Value;
                if (sender == actBuyBracket)
                {
                    draft.Side = APITools.GetSide(i == 1);
                    if (i == 2) draft.Type = OrderType.Limit;
                    if (i == 3) draft.Type = OrderType.Stop;
                }
                if (sender == actSellBracket)
                {
                    draft.Side = APITools.GetSide(i != 1);
                    if (i == 2) draft.Type = OrderType.Limit;
                    if (i == 3) draft.Type = OrderType.Stop;
                }
                if (i != 1)
                    draft.Contract = Ticket.ContractCombo(1).SelectedValue;
                Initialize(draft, i, false);
                if (draft.Contract != null && Snapshot != null && draft.Contract.CurrentPrice != null)
                    Snapshot(draft.Contract);
            }
        }

        /// <summary>
        /// Legs 1 and 2 must always validate; leg 3 counts only when the OCO box is checked.
        /// </summary>
        public bool IsValid() => IsValid(GetDraft(1)) && IsValid(GetDraft(2)) && IsValidOco;
        private bool IsValidOco => !Ticket.OCOCheckBox.Checked || IsValid(GetDraft(3));

        /// <summary>
        /// A draft is valid when Validate reports no entries for the current client.
        /// </summary>
        private bool IsValid(UINewOrderDraft draft) => draft.Validate(Client).IsEmpty();

        /// <summary>
        /// Transmit needs a subscribed ExtSendOrder, a live connection and valid legs; saving a
        /// template needs only valid legs.
        /// </summary>
        private void OnTicketChanged(object sender, EventArgs eventArgs)
        {
            var isConnected = MultiAssetTicket.Client.Connection.Aggregate.IsConnected;
            actTransmit.Enabled = ExtSendOrder != null && isConnected
                && IsValid();
            actSaveTemplate.Enabled = btnSaveTemplate.Enabled = IsValid();
        }

        /// <summary>
        /// Runs on the action list's Update event. It drops the template selection once the ticket
        /// no longer matches the selected template or its OCO flag. The check is skipped while the
        /// list is dropped down or a contract resolution is in progress, because a freshly loaded
        /// template whose contracts are still resolving would not match yet.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            var isConnected = MultiAssetTicket.Client.Connection.Aggregate.IsConnected;
            actSellBracket.Enabled = actBuyBracket.Enabled = actClear.Enabled = ExtSendOrder != null && isConnected;
            actBuyBracket.Text = Resources.Localize("{0} Bracket", AssetPolicy.OrderSideShortFormatter.Format(OrderSide.Buy));
            actSellBracket.Text = Resources.Localize("{0} Bracket", AssetPolicy.OrderSideShortFormatter.Format(OrderSide.Sell));

            templateCombo.Enabled = isConnected;
            actDeleteTemplate.Enabled = btnDeleteTemplate.Enabled = templateCombo.Items.Count > 0;
            if (templateCombo.SelectedItem != null && !templateCombo.DroppedDown && !ContractResolver.InProgress)
            {
                var oso = templateCombo.SelectedItem as Global.OSOOrderTemplate;
                var d = oso.OrderSpecs;
                var dr = new[] { GetDraft(1), GetDraft(2), GetDraft(3) };
                if (!IsEqualsOrders(d, dr) || oso.Linked != Ticket.OCOCheckBox.Checked)
                    templateCombo.SelectedItem = null;
            }
        }

        /// <summary>
        /// Every leg is first initialized from the default draft with market prices. When the asset
        /// class has no configured order defaults, each leg's combos, quantity, prices and contract
        /// are also reset. Setting the contract to null fires SelectedContractChanged for that leg.
        /// </summary>
        protected virtual void Clear()
        {
            ClearHeaderText();
            for (int i = 1; i <= TicketLegCount; i++)
                Initialize(GetDefaultDraft(), i, false);

            if (Global.Global.GlobalConfig.OrderDefaults[UIAssetClass] == null)
            {
                for (int i = 1; i <= TicketLegCount; i++)
                {
                    Ticket.OrderTypeCombo(i).SelectedIndex = 0;
                    Ticket.SideCombo(i).SelectedIndex = 0;
                    Ticket.SetQty(i, 0);
                    Ticket.OrderFlagsCombo.SelectedIndex = 0;
                    Ticket.PedLimit(i).Price = 0;
                    Ticket.GetFactor(i).Price = 0;
                    Ticket.QeDripQty(i).Value = 0;
                    Ticket.ContractCombo(i).SelectedValue = null;
                }
            }

            Ticket.OrderTimeEditor.Clear();
        }

        /// <summary>
        /// Runs for the clear action, for NewOrder and at the start of LoadTemplate, so each of
        /// these leaves the panel in modification mode.
        /// </summary>
        private void actNewOrder_Click(object sender, EventArgs e)
        {
            Clear();
            IsModificationMode = true;
        }

        /// <summary>
        /// Requires a subscriber: invoking ExtSendOrder while it is null throws.
        /// </summary>
        protected virtual IOrder SendOrder(UIOrderDraft draft) => ExtSendOrder(draft);

        #region Draft Initialization

        /// <summary>
        /// The side is set before the contract and prices so that SetContractPrice picks ask or bid
        /// for the right side. The multiplier is the allocation block's total lots, at least 1, or
        /// 1 without a block: a block of 0 lots gives 1 and one of 5 lots gives 5. The flags editor
        /// is shared by all legs, so the last leg initialized sets it.
        /// </summary>
        private void Initialize(UINewOrderDraft draft, int idx, bool setDraftPrice)
        {
            _ticketUpdateMonitor.SuspendMonitor();
            Ticket.SideCombo(idx).SelectedValue = draft.Side;

            SetMultiplier(idx, draft.AllocationBlock.Map(ab => Math.Max(1, ab.TotalLots())).IfNone(1));

            Ticket.SetQty(idx, draft.Quantity);
            SetSelectedContractInternal(idx, draft.Contract);
            Ticket.OrderTypeCombo(idx).SelectedValue = draft.Type;
            Ticket.OrderFlagsCombo.InitEditor(draft.Flags);

            if (setDraftPrice)
                SetDraftPrice(draft, idx);
            else SetContractPrices();

            UpdateHeaderText();
            _ticketUpdateMonitor.ResumeMonitor();
        }

        private void SetMultiplier(int idx, int mult)
        {
            Ticket.SetMultiplier(idx, mult);
        }

        /// <summary>
        /// Missing draft prices become 0. Clearing the flag keeps later quotes from replacing these
        /// prices.
        /// </summary>
        private void SetDraftPrice(UIOrderDraft draft, int idx)
        {
            _needUpdatePrice[idx - 1] = false;
            SetPrices(draft.Contract, idx, draft.Price ?? 0, draft.Price2 ?? 0);
        }

        private void SetContractPrices()
        {
            for (int i = 1; i <= TicketLegCount; i++)
                SetContractPrice(i);
        }

        /// <summary>
        /// Buy legs take the ask price and other legs the bid, falling back to the last price when
        /// that quote is 0. Example: a buy leg with ask 0 and last 101.5 gets 101.5 in both price
        /// editors. With no contract or no current price, both editors get 0.
        /// </summary>
        private void SetContractPrice(int idx)
        {
            _needUpdatePrice[idx - 1] = true;
            var contract = Ticket.ContractCombo(idx).SelectedValue;
            var price = 0.0;
            if (contract?.CurrentPrice != null)
                price = Ticket.SideCombo(idx).SelectedValue.IsBuySide() ?
                  contract.CurrentPrice.AskPrice != 0 ? contract.CurrentPrice.AskPrice : contract.CurrentPrice.LastPrice
                : contract.CurrentPrice.BidPrice != 0 ? contract.CurrentPrice.BidPrice : contract.CurrentPrice.LastPrice;
            SetPrices(contract, idx, price, price);
        }

        /// <summary>
        /// Without a contract the price editors get fixed parameters and the trailing factor is
        /// reset to 0. With one, the editors take their parameters from the contract, the factor
        /// keeps its current value, and both price editors are floored at -1000000. The tracking
        /// contract is assigned in both cases, null included.
        /// </summary>
        private void SetPrices(IContract contract, int idx, double price1, double price2)
        {
            Ticket.GetFactor(idx).SetMinValueToTickSize(contract);
            if (contract == null)
            {
                Ticket.PedLimit(idx).SetParameters(2, 0, .01, price1);
                Ticket.PedAux(idx).SetParameters(2, 0, .01, price2);
                Ticket.GetFactor(idx).SetParameters(2, 0, .01, 0.0);
            }
            else
            {
                Ticket.PedLimit(idx).setParameters(contract, price1);
                Ticket.PedAux(idx).setParameters(contract, price2);
                Ticket.GetFactor(idx).setParameters(contract, Ticket.GetFactor(idx).Price);
                Ticket.PedLimit(idx).MinValue = -1000000.0;
                Ticket.PedAux(idx).MinValue = -1000000.0;
            }
            Ticket.PedAux(idx).AssignTrackingContract(contract);
            Ticket.PedLimit(idx).AssignTrackingContract(contract);
            Ticket.GetFactor(idx).AssignTrackingContract(contract);
        }

        /// <summary>
        /// Only legs still following the market and whose selected contract has the quoted
        /// contract's ID are repriced.
        /// </summary>
        protected override void OnPriceAvailable(IContract contract)
        {
            for (int i = 1; i <= TicketLegCount; i++)
            {
                if (_needUpdatePrice[i - 1] && contract.ID == Ticket.ContractCombo(i).SelectedValue?.ID)
                    SetContractPrice(i);
            }
        }

        /// <summary>
        /// A leg-3 order type combo that is hidden is treated as Market, so it shows no price
        /// editors. One price shows the limit editor, two also show the auxiliary editor labelled
        /// "Limit". Iceberg shows the drip quantity labelled "Volume" and raises it from 0 to 1.
        /// The trailing factor shows only for the two trailing types.
        /// </summary>
        protected virtual void UpdatePriceControlsLayout(int idx)
        {
            var orderType = Ticket.OrderTypeCombo(idx).SelectedValue;
            if (idx == 3 && !Ticket.OrderTypeCombo(idx).Visible)
                orderType = OrderType.Market;
            var pc = Global.Global.Client.Orders.Drafts.GetPriceCount(orderType);
            Ticket.PriceLabel(idx).Visible = Ticket.PedLimit(idx).Visible = pc > 0;
            Ticket.PedAux(idx).Visible = pc > 1;
            Ticket.QeDripQty(idx).Visible = orderType == OrderType.Iceberg;

            var label = Ticket.ParamLabel(idx);
            label.Visible = Ticket.PedAux(idx).Visible || Ticket.QeDripQty(idx).Visible;
            if (Ticket.PedAux(idx).Visible)
                label.Text = "Limit";
            else if (Ticket.QeDripQty(idx).Visible)
            {
                label.Text = "Volume";
                if (Ticket.QeDripQty(idx).Value == 0 && Ticket.OrderTypeCombo(idx).SelectedValue == OrderType.Iceberg)
                    Ticket.QeDripQty(idx).Value = 1;
            }
            else
                label.Text = string.Empty;

            if (Ticket.OrderTypeCombo(idx).SelectedValue == OrderType.TrailingMarket || Ticket.OrderTypeCombo(idx).SelectedValue == OrderType.TrailingStop)
                Ticket.GetFactor(idx).Visible = Ticket.GetFactorLabel(idx).Visible = true;
            else
                Ticket.GetFactor(idx).Visible = Ticket.GetFactorLabel(idx).Visible = false;
        }

        /// <summary>
        /// Returns null in design mode. Price and Price2 are filled only up to the order type's
        /// price count and left null beyond it. The account comes from the order entry control,
        /// falling back to the hub's selected account. Trailing types take the factor value, and
        /// iceberg data is attached only for a drip quantity above 0. Comments are shared by all
        /// legs and the order time editor fills leg 1 only.
        /// </summary>
        protected virtual UINewOrderDraft GetDraft(int idx)
        {
            if (DesignMode)
                return null;
            var orderType = Ticket.OrderTypeCombo(idx).SelectedValue;
            var draft = new UINewOrderDraft
            {
                Side = Ticket.SideCombo(idx).SelectedValue,
                Contract = Ticket.ContractCombo(idx).SelectedValue,
                Quantity = Ticket.GetQty(idx),
                Type = orderType,
                Price = orderType.GetPriceCount() > 0 ? Ticket.PedLimit(idx).Price : (double?)null,
                Price2 = orderType.GetPriceCount() > 1 ? Ticket.PedAux(idx).Price : (double?)null,
            };
            Ticket.OrderFlagsCombo.FillOrder(draft);
            Classes.Hub.Orders.SetAccount(draft, MultiAssetAccountOrBlock.Get(OrderEntry?.AccountOrBlock) ?? Classes.Hub.Accounts.SelectedMultiAssetAob.Value);

            switch (orderType)
            {
                case OrderType.TrailingMarket:
                case OrderType.TrailingStop:
                    Classes.Hub.Orders.SetTrailingStopData(draft, draft.Contract, Ticket.GetFactor(idx).Price);
                    break;
                case OrderType.Iceberg:
                    if (Ticket.QeDripQty(idx).Value > 0)
                        draft.SetIcebergData(Ticket.QeDripQty(idx).Value);
                    break;
            }

            draft.Comments = Ticket.Comments;
            if (idx == 1)
                Ticket.OrderTimeEditor.FillOrder(draft);
            return draft;
        }

        /// <summary>
        /// Leg 2's side also reprices leg 3, since leg 3 usually takes the same side as leg 2.
        /// </summary>
        private void cbSellBuy_SelectedIndexChanged(object sender, EventArgs e)
        {
            var idx = GetIndex(i => Ticket.SideCombo(i) == sender);
            SetContractPrice(idx);
            if (idx == 2)
                SetContractPrice(3);
        }

        /// <summary>
        /// A type change can show or hide price editors, so the ticket width is recomputed after
        /// the layout update.
        /// </summary>
        private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            var idx = GetIndex(i => Ticket.OrderTypeCombo(i) == sender);
            UpdatePriceControlsLayout(idx);
            UpdateRightBorder();
        }

        /// <summary>
        /// The border is placed 4 pixels past the rightmost visible type, price, factor or drip
        /// control of any leg, starting from leg 1's type combo.
        /// </summary>
        private void UpdateRightBorder()
        {
            //update look and fit
            int right = Ticket.OrderTypeCombo(1).Right;
            for (int index = 1; index <= TicketLegCount; index++)
            {
                foreach (Control control in new Control[]
                {
                    Ticket.OrderTypeCombo(index),
                    Ticket.PedLimit(index),
                    Ticket.PedAux(index),
                    Ticket.GetFactor(index),
                    Ticket.QeDripQty(index)
                })
                {
                    if (control.Visible)
                        right = Math.Max(right, control.Right);
                }
            }

            SetRightBorder(right + 4);
        }

        /// <summary>
        /// The ticket width never drops below the bottom button panel or the ticket's own minimum
        /// width.
        /// </summary>
        protected virtual void SetRightBorder(int right)
        {
            osoTicket.Width = Math.Max(right, Math.Max(pnlBottomButtons.Width, Ticket.MinWidth));
            UpdateMinWidth(osoTicket.Width);
        }

        private void ContractComboSelectedValueChanged(object sender, EventArgs e)
        {
            SelectedContractChanged(GetIndex(i => Ticket.ContractCombo(i) == sender));
        }

        /// <summary>
        /// Contract sets made through SetSelectedContractInternal skip repricing; otherwise a leg-2
        /// change also reprices leg 3. A leg-2 change re-evaluates OCO availability. A leg-1 change
        /// carries legs 2 and 3 along when they still held leg 1's previous contract. Order type
        /// lists are rebuilt last because they depend on the exchange.
        /// </summary>
        protected virtual void SelectedContractChanged(int idx)
        {
            UpdateHeaderText();
            if (!_internalContractSet)
            {
                SetContractPrice(idx);
                if (idx == 2) SetContractPrice(3);
            }

            SetDefQty(idx, Ticket.ContractCombo(idx).SelectedValue);

            if (idx == 2)
                OnFirstLegContractChanged(Ticket.ContractCombo(2).SelectedValue);

            if (idx == 1)
            {
                for (int i = 2; i <= OSOTicketLegCount; i++)
                {
                    if (Ticket.ContractCombo(i).SelectedValue?.ID == _prevMainContractSelection?.ID)
                        Ticket.ContractCombo(i).SelectedValue = Ticket.ContractCombo(idx).SelectedValue;
                }
                _prevMainContractSelection = Ticket.ContractCombo(idx).SelectedValue;
            }
            UpdateOrderTypes();
        }

        /// <summary>
        /// Scans the fixed three legs for the control that raised an event and throws when none
        /// matches.
        /// </summary>
        private static int GetIndex(Predicate<int> check)
        {
            for (int i = 1; i <= OSOTicketLegCount; i++)
            {
                if (check(i))
                    return i;
            }
            throw new ArgumentException("no such index");
        }

        private void SetSelectedContractInternal(int idx, IContract contract)
        {
            _internalContractSet = true;
            Ticket.ContractCombo(idx).SelectedValue = contract;
            _internalContractSet = false;
        }
        /// <summary>
        /// Only leg 3's side, type, price and factor editors follow the box; its contract and
        /// quantity stay editable. Order type lists are rebuilt because legs 2 and 3 are offered
        /// different types under OCO.
        /// </summary>
        private void OCOCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            var idx = OSOTicketLegCount;
            var enable = (sender as CheckBox).Checked;
            Ticket.SideCombo(idx).Enabled = Ticket.OrderTypeCombo(idx).Enabled = Ticket.PedAux(idx).Enabled =
            Ticket.PedLimit(idx).Enabled = Ticket.GetFactor(idx).Enabled = enable;
            UpdateOrderTypes();
        }

        /// <summary>
        /// Per-leg hooks that SaveTemplate and LoadTemplate call with the leg number; here a draft
        /// is wrapped as is and loading adds nothing.
        /// </summary>
        public virtual OrderDraftSerializable CreateOrderDraftSerializable(int ind, UIOrderDraft draft)
        {
            return new OrderDraftSerializable(draft);
        }

        public virtual void InitializeFromOrderDraftSerializable(int ind, OrderDraftSerializable draft)
        {
        }

        #region Templates

        /// <summary>
        /// The suggested name is the selected template's name, or the three drafts joined by
        /// slashes. When GetTemplateName returns no name, nothing is saved. All three legs are
        /// stored even with OCO off, and Linked records the box state so loading restores it.
        /// </summary>
        private void SaveTemplate(Global.OSOOrderTemplate orderTemplate)
        {
            var drafts = new[] { GetDraft(1), GetDraft(2), GetDraft(3) };
            var name = GetTemplateName(Global.Global.GlobalConfig.OSOTemplates.List, orderTemplate?.ToString()
                ?? $"{drafts[0]}/{drafts[1]}/{drafts[2]}");
            name.IfSome(n =>
            {
                Ticket.OrderTimeEditor.GetRelatedOrderTime(out var start, out var end);
                var serializables = new[] { CreateOrderDraftSerializable(1, drafts[0]), CreateOrderDraftSerializable(2, drafts[1]), CreateOrderDraftSerializable(3, drafts[2]) };

                Global.Global.GlobalConfig.OSOTemplates.SetTemplate(n, serializables, UIAssetClass, start, end).Linked = Ticket.OCOCheckBox.Checked;
                FillTemplates();
                templateCombo.SelectedItem = Global.Global.GlobalConfig.OSOTemplates.GetTemplate(n, CurrentAsset);
            });
        }

        private void actSaveTemplate_Click(object sender, EventArgs e)
        {
            SaveTemplate(templateCombo.SelectedItem as Global.OSOOrderTemplate);
        }

        /// <summary>
        /// The picker lists template names sorted, preselecting the current template; an empty
        /// answer removes nothing.
        /// </summary>
        private void actDeleteTemplate_Click(object sender, EventArgs e)
        {
            var names = GetTemplateNames(Global.Global.GlobalConfig.OSOTemplates.List).OrderBy(
                    x => x);
            var name = string.Empty;
            if (templateCombo.SelectedItem != null)
                name = templateCombo.SelectedItem.ToString();
            var templateName = InputBox.ExecuteLocalized(
                    "Remove Template",
                    "Select template:", name, names, true);
            if (!string.IsNullOrEmpty(templateName))
            {
                Global.Global.GlobalConfig.OSOTemplates.RemoveTemplate(templateName, CurrentAsset);
                FillTemplates();
            }
        }

        private void actTemplates_CaseClick(Action sender, object Case)
        {
            LoadTemplate((Global.OSOOrderTemplate)Case);
        }

        /// <summary>
        /// The ticket is cleared first and legs are initialized in order with the template's own
        /// prices. Legs whose contract is unknown resolve it asynchronously through
        /// TemplateContractResolved. The OCO box is set last, so its handler enables or disables
        /// leg 3 after the legs are filled.
        /// </summary>
        private void LoadTemplate(Global.OSOOrderTemplate ot)
        {
            actNewOrder_Click(null, EventArgs.Empty);
            var drafts = ot.CreateDrafts();
            for (var i = 0; i < drafts.Length; ++i)
            {
                Classes.Hub.Orders.SetAccount(drafts[i]);
                Initialize(drafts[i], i + 1, true);
                InitializeFromOrderDraftSerializable(i + 1, ot.OrderSpecs[i]);
                if (drafts[i].Contract == null)
                {
                    ContractResolver.ResolveContract(ot.OrderSpecs[i], true, orderDraft =>
                        TemplateContractResolved(orderDraft, ot));
                }
            }

            Ticket.OrderTimeEditor.SetRelatedOrderTime(ot.RelatedOrderStartTime, ot.RelatedOrderEndTime);

            Ticket.OCOCheckBox.Checked = ot.Linked;
        }

        /// <summary>
        /// Fills the first leg whose spec compares equal with == and whose combo is still empty, so
        /// a late resolution never overwrites a contract the user has picked since.
        /// </summary>
        private void TemplateContractResolved(OrderDraftSerializable c, Global.OSOOrderTemplate ot)
        {

            for (var j = 0; j < ot.OrdersCount; ++j)
            {
                if (ot.OrderSpecs[j] == c && Ticket.ContractCombo(j + 1).SelectedValue == null)
                {
                    SetSelectedContractInternal(j + 1, c.ResolvedContract);
                    return;
                }

            }
        }

        private void templateCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (templateCombo.SelectedItem != null)
                LoadTemplate((Global.OSOOrderTemplate)templateCombo.SelectedItem);
        }
        #endregion

        /// <summary>
        /// The header gains leg 1's contract in parentheses only when leg 1 has a contract.
        /// </summary>
        protected override string GetHeaderText()
        {
            if (Ticket.ContractCombo(1).SelectedValue != null)
                return base.GetHeaderText() + " (" + APITools.GetContractTicketHeader(Ticket.ContractCombo(1).SelectedValue) + ")";
            return base.GetHeaderText();
        }

        public override IEnumerable<AssetPolicyType> SupportedUIAssets
        {
            get
            {
                yield return AssetPolicyType.Futures;
            }
        }

        /// <summary>
        /// The current legs are saved under the old class before base.SetUIAssetClass changes
        /// UIAssetClass, and the new class's draft is loaded afterwards. The side list is reloaded
        /// from the policy, restoring the previous side when one was selected. Price floors are
        /// reapplied to each leg.
        /// </summary>
        public override void SetUIAssetClass(AssetPolicyType assetClass)
        {
            var reaload = UIAssetClass != assetClass;
            if (reaload)
                SaveDraft(UIAssetClass);

            base.SetUIAssetClass(assetClass);
            Ticket.OrderFlagsCombo.UpdateAssetClass(AssetPolicy, TicketType);
            for (var i = 1; i <= OSOTicketLegCount; i++)
            {
                Ticket.ContractCombo(i).ContractKindFilter = OCOOrderPanel.GetExcludeOCOContractKinds(AssetPolicy.ContractKinds);
                OrderSide? orderSide = Ticket.SideCombo(i).SelectedIndex > -1 ? Ticket.SideCombo(i).SelectedValue : (OrderSide?)null;
                Ticket.SideCombo(i).Load(AssetPolicy.OrderSides, AssetPolicy.OrderSideFormatter);
                if (orderSide != null) Ticket.SideCombo(i).SelectedValue = orderSide.Value;
                Ticket.PedLimit(i).MinValue = -1000000.0;
            }
            UpdateOrderTypes();
            if (reaload)
                LoadDraft(UIAssetClass);
            FillTemplates();
        }

        /// <summary>
        /// Contracts on the exchange named "CFE" pass TrailingStop to the combo. Legs 2 and 3 under
        /// OCO also pass Market. A combo left without a selection falls back to its first entry.
        /// </summary>
        private void UpdateOrderTypes()
        {
            for (var i = 1; i <= OSOTicketLegCount; i++)
            {
                var cb = Ticket.OrderTypeCombo(i);
                var contract = Ticket.ContractCombo(i).SelectedValue;

                if (contract != null && contract.Exchange.Name == "CFE")
                {
                    if (i == 1 || !Ticket.OCOCheckBox.Checked)
                        cb.UpdateAssetClass(AssetPolicy, OrderType.TrailingStop);
                    else
                        cb.UpdateAssetClass(AssetPolicy, OrderType.TrailingStop, OrderType.Market);
                }
                else
                {
                    if (i == 1 || !Ticket.OCOCheckBox.Checked)
                        cb.UpdateAssetClass(AssetPolicy);
                    else
                        cb.UpdateAssetClass(AssetPolicy, new OrderType[] { OrderType.Market });
                }

                if (cb.SelectedIndex == -1)
                    cb.SelectedIndex = 0;
            }
        }
            
        /// <summary>
        /// Restores prices from the saved draft rather than the market, along with the related
        /// order times.
        /// </summary>
        private void LoadDraft(AssetPolicyType uiAssetClass)
        {
            if (_savedDrafts.ContainsKey(uiAssetClass))
            {
                var ot = _savedDrafts[uiAssetClass];
                var drafts = ot.CreateDrafts();
                for (var i = 0; i < drafts.Length; ++i)
                {
                    Initialize(drafts[i], i + 1, true);
                }
                Ticket.OrderTimeEditor.SetRelatedOrderTime(ot.RelatedOrderStartTime, ot.RelatedOrderEndTime);
            }
            else
            {
                Clear();
            }
        }

        /// <summary>
        /// In this class GetDraft returns null only in design mode; a null leg removes the class's
        /// saved draft instead of keeping a stale one.
        /// </summary>
        private void SaveDraft(AssetPolicyType uiAssetClass)
        {
            var draft1 = GetDraft(1);
            var draft2 = GetDraft(2);
            var draft3 = GetDraft(3);
            if (draft1 != null && draft2 != null && draft3 != null)
            {
                Ticket.OrderTimeEditor.GetRelatedOrderTime(out var start, out var end);
                _savedDrafts[uiAssetClass] = new Global.OSOOrderTemplate
                {
                    OrderSpecs = new[] {new OrderDraftSerializable(draft1), new OrderDraftSerializable(draft2), new OrderDraftSerializable(draft3) },
                    RelatedOrderStartTime = start,
                    RelatedOrderEndTime = end,
                };
            }
            else
                _savedDrafts.Remove(uiAssetClass);
        }

        #endregion
        #endregion
        #endregion

        #region ITrader implementation

        /// <summary>
        /// Drives subscription, repricing, clearing and layout loops, while event lookups and other
        /// loops use the constant.
        /// </summary>
        protected virtual int TicketLegCount
        {
            get { return OSOTicketLegCount; }
        }

        internal override int LegCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// The leg number is used directly as the contract combo index, and contracts the panel
        /// does not support are ignored.
        /// </summary>
        internal override void SetLegContract(int leg, IContract contract)
        {
            if (IsContractSupported(contract))
                Ticket.ContractCombo(leg).SelectedValue = contract;
        }

        public override void NewOrder()
        {
            actNewOrder_Click(null, EventArgs.Empty);
        }
        #endregion

        #region Windows Form Designer generated code

        private IContainer components = null;
        private ActionGroup groupOperations;
        private Action actTransmit;
        private Action actClear;
        private Button btnDeleteTemplate;
        private Button btnSaveTemplate;
        private ComboBox templateCombo;
        private Label label1;
        private Panel panel2;
        private Button button3;
        private Button button4;
        private Panel panel1;
        private Button btnClear;
        private Button btnTransmit;
        private ActionGroup groupQuickOrders;
        private Action actBuyBracket;
        private Action actSellBracket;
        private ActionGroup groupTemplates;
        private Action actSaveTemplate;
        private Action actDeleteTemplate;
        private Action actTemplates;
        /// <summary>
        /// Hidden while the toolbar is visible; its height also sets the minimum height in
        /// HideInaccessible, and its width bounds the ticket width.
        /// </summary>
        protected Panel pnlBottomButtons;
        private OSOTicket osoTicket;

        /// <summary>
        /// Mirrors OnLoad: the login handler is detached only outside design mode, where it was
        /// attached.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            if (disposing && !DesignMode)
                MultiAssetTicket.Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Buttons are bound to actions by name through actionList.SetAction, so a renamed action
        /// silently loses its button. F12 transmits, F8 clears, and F3/F4 build buy and sell
        /// brackets.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(OSOOrderPanel));
            groupOperations = new ActionGroup();
            actTransmit = new Action();
            actClear = new Action();
            pnlBottomButtons = new Panel();
            btnDeleteTemplate = new Button();
            btnSaveTemplate = new Button();
            templateCombo = new ComboBox();
            label1 = new Label();
            panel2 = new Panel();
            button3 = new Button();
            button4 = new Button();
            panel1 = new Panel();
            btnClear = new Button();
            btnTransmit = new Button();
            groupQuickOrders = new ActionGroup();
            actBuyBracket = new Action();
            actSellBracket = new Action();
            groupTemplates = new ActionGroup();
            actSaveTemplate = new Action();
            actDeleteTemplate = new Action();
            actTemplates = new Action();
            osoTicket = new OSOTicket();
            ((ISupportInitialize)actionList).BeginInit();
            pnlBottomButtons.SuspendLayout();
            SuspendLayout();
            // 
            // actionList
            // 
            actionList.ActionGroups.Add(groupOperations);
            actionList.ActionGroups.Add(groupQuickOrders);
            actionList.ActionGroups.Add(groupTemplates);
            actionList.Update += actionList_Update;
            // 
            // groupOperations
            // 
            groupOperations.Actions.AddRange(new Action[] { actTransmit, actClear });
            groupOperations.Name = "groupOperations";
            resources.ApplyResources(groupOperations, "groupOperations");
            // 
            // actTransmit
            // 
            actTransmit.Name = "actTransmit";
            actTransmit.Shortcut = Keys.F12;
            resources.ApplyResources(actTransmit, "actTransmit");
            actTransmit.Click += actTransmit_Click;
            // 
            // actClear
            // 
            actClear.Name = "actClear";
            actClear.Shortcut = Keys.F8;
            resources.ApplyResources(actClear, "actClear");
            actClear.Click += actNewOrder_Click;
            // 
            // pnlBottomButtons
            // 
            resources.ApplyResources(pnlBottomButtons, "pnlBottomButtons");
            pnlBottomButtons.Controls.Add(btnDeleteTemplate);
            pnlBottomButtons.Controls.Add(btnSaveTemplate);
            pnlBottomButtons.Controls.Add(templateCombo);
            pnlBottomButtons.Controls.Add(label1);
            pnlBottomButtons.Controls.Add(panel2);
            pnlBottomButtons.Controls.Add(button3);
            pnlBottomButtons.Controls.Add(button4);
            pnlBottomButtons.Controls.Add(panel1);
            pnlBottomButtons.Controls.Add(btnClear);
            pnlBottomButtons.Controls.Add(btnTransmit);
            pnlBottomButtons.Name = "pnlBottomButtons";
            // 
            // btnDeleteTemplate
            // 
            actionList.SetAction(btnDeleteTemplate, "actDeleteTemplate");
            resources.ApplyResources(btnDeleteTemplate, "btnDeleteTemplate");
            btnDeleteTemplate.Name = "btnDeleteTemplate";
            btnDeleteTemplate.UseVisualStyleBackColor = true;
            // 
            // btnSaveTemplate
            // 
            actionList.SetAction(btnSaveTemplate, "actSaveTemplate");
            resources.ApplyResources(btnSaveTemplate, "btnSaveTemplate");
            btnSaveTemplate.Name = "btnSaveTemplate";
            btnSaveTemplate.UseVisualStyleBackColor = true;
            // 
            // templateCombo
            // 
            templateCombo.FormattingEnabled = true;
            resources.ApplyResources(templateCombo, "templateCombo");
            templateCombo.Name = "templateCombo";
            templateCombo.SelectionChangeCommitted += templateCombo_SelectionChangeCommitted;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // panel2
            // 
            panel2.BackColor = Color.Silver;
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // button3
            // 
            actionList.SetAction(button3, "actSellBracket");
            resources.ApplyResources(button3, "button3");
            button3.Name = "button3";
            button3.UseVisualStyleBackColor = true;
            // 
            // button4
            // 
            actionList.SetAction(button4, "actBuyBracket");
            resources.ApplyResources(button4, "button4");
            button4.Name = "button4";
            button4.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            panel1.BackColor = Color.Silver;
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // btnClear
            // 
            actionList.SetAction(btnClear, "actClear");
            resources.ApplyResources(btnClear, "btnClear");
            btnClear.Name = "btnClear";
            btnClear.UseVisualStyleBackColor = true;
            // 
            // btnTransmit
            // 
            actionList.SetAction(btnTransmit, "actTransmit");
            resources.ApplyResources(btnTransmit, "btnTransmit");
            btnTransmit.Name = "btnTransmit";
            btnTransmit.UseVisualStyleBackColor = true;
            // 
            // groupQuickOrders
            // 
            groupQuickOrders.Actions.AddRange(new Action[] { actBuyBracket, actSellBracket });
            groupQuickOrders.Name = "groupQuickOrders";
            resources.ApplyResources(groupQuickOrders, "groupQuickOrders");
            // 
            // actBuyBracket
            // 
            actBuyBracket.Name = "actBuyBracket";
            actBuyBracket.Shortcut = Keys.F3;
            resources.ApplyResources(actBuyBracket, "actBuyBracket");
            actBuyBracket.Click += OnRapidAction;
            // 
            // actSellBracket
            // 
            actSellBracket.Name = "actSellBracket";
            actSellBracket.Shortcut = Keys.F4;
            resources.ApplyResources(actSellBracket, "actSellBracket");
            actSellBracket.Click += OnRapidAction;
            // 
            // groupTemplates
            // 
            groupTemplates.Actions.AddRange(new Action[] { actSaveTemplate, actDeleteTemplate, actTemplates });
            groupTemplates.Name = "groupTemplates";
            resources.ApplyResources(groupTemplates, "groupTemplates");
            // 
            // actSaveTemplate
            // 
            actSaveTemplate.Enabled = false;
            actSaveTemplate.Name = "actSaveTemplate";
            resources.ApplyResources(actSaveTemplate, "actSaveTemplate");
            actSaveTemplate.Click += actSaveTemplate_Click;
            // 
            // actDeleteTemplate
            // 
            actDeleteTemplate.Enabled = false;
            actDeleteTemplate.Name = "actDeleteTemplate";
            resources.ApplyResources(actDeleteTemplate, "actDeleteTemplate");
            actDeleteTemplate.Click += actDeleteTemplate_Click;
            // 
            // actTemplates
            // 
            actTemplates.HasCases = true;
            actTemplates.Name = "actTemplates";
            resources.ApplyResources(actTemplates, "actTemplates");
            actTemplates.CaseClick += actTemplates_CaseClick;
            // 
            // osoTicket
            // 
            osoTicket.Comments = "OSO";
            resources.ApplyResources(osoTicket, "osoTicket");
            osoTicket.Name = "osoTicket";
            // 
            // OSOOrderPanel
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(osoTicket);
            Controls.Add(pnlBottomButtons);
            MinimumSize = new Size(662, 277);
            Name = "OSOOrderPanel";
            ((ISupportInitialize)actionList).EndInit();
            pnlBottomButtons.ResumeLayout(false);
            pnlBottomButtons.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
