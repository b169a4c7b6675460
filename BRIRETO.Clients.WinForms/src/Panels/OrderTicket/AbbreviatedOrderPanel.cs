/*
 * Provides a futures order-entry panel that wraps one SimpleTicket control and runs it in two
 * modes: entering a new order, or modifying the order held in _original. While the panel is shown,
 * OnShow subscribes it to hub contract, position and order events, and OnHide removes those
 * subscriptions. Picking a contract or a position with nonzero net volume pre-fills the ticket,
 * and a final state or a succeeded command on the order being modified resets it through Clear.
 * The transmit, modify, cancel and quick buy/sell actions read the ticket's draft, fill in the
 * account, and send the draft through the ExtSendOrder event. Drafts are kept in memory per asset
 * class when the class changes, and named templates are saved to and loaded from the global
 * configuration.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Controls.OrderTicket;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;
using Action = BRIRETO.WinForms.ActionList.Action;

#endregion

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
    [BusinessPanel("Standard Order Entry", Order = 1, SuperCategory = "Order Tickets", MultipleMode = MultipleMode.Single, TabHeader = "Standard")]
    public class AbbreviatedOrderPanel : MultiAssetTicket, IShowOrderDraft, IShowOrder
    {
        /// <summary>
        /// The order being modified, or null in new-order mode. Most hub-driven handlers return
        /// early while it is set, so a selection change elsewhere cannot overwrite a modification
        /// in progress. ShowOrder sets it; Clear and ShowOrderDraft reset it.
        /// </summary>
        IOrder _original; // Этот ордер мы модифицируем
        /// <summary>
        /// Set by ShowOrderDraft when the draft carries an account that differs from the one the
        /// selected multi-asset account-or-block gives for the contract's asset class.
        /// SetCurrentAccount resets it to null when it assigns an account from that selection.
        /// </summary>
        protected IAccount ExternalAccount;
        /// <summary>
        /// Holds one draft per UI asset class. SaveDraft writes to it and LoadDraft reads it while
        /// SetUIAssetClass switches classes. It lives only in memory.
        /// </summary>
        readonly SortedList<AssetPolicyType, OrderTemplate> _savedDrafts = new SortedList<AssetPolicyType, OrderTemplate>();

        private IContainer components;
        private BRIRETO.Clients.WinForms.Controls.OrderTicket.SimpleTicket simpleTicket;
        private ActionGroup groupOperations;
        private ActionGroup groupQuickOrders;
        private Action actTransmit;
        private Action actNewOrder;
        private Action actModify;
        private Action actCancel;
        private Action actBLmt;
        private Action actBMkt;
        private Action actSLmt;
        private ActionGroup groupTemplates;
        private Action actSMkt;
        private Action actSaveTemplate;
        private Action actDeleteTemplate;
        private Action actTemplates;
        private System.Windows.Forms.Label lModifying;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.Panel pnlBottomButtons;
        private System.Windows.Forms.Button btnDeleteTemplate;
        private System.Windows.Forms.Button btnSaveTemplate;
        private System.Windows.Forms.ComboBox templateCombo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel pnlTopButtons;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button button10;
        private System.Windows.Forms.Panel panel3;

        /// <summary>
        /// The designer size becomes the minimum size before any resizing. The TicketChanged
        /// subscription is made once here rather than in OnShow, so the enabled state of the
        /// actions keeps following the ticket while the panel is hidden.
        /// </summary>
        public AbbreviatedOrderPanel()
        {
            InitializeComponent();

            MinimumSize = Size;
            
            ClearHeaderText();
            FillTemplates();
            
            // In this mode the ticket and the panel both grow by 27 pixels, so the panel's height
            // change matches the ticket's.
            if (ControlHelper.IsTDM)
            {
                simpleTicket.Height += 27;
                Height += 27;
            }
            
            
            simpleTicket.TicketUpdateMonitor.TicketChanged += OnTicketChanged;
        }

        /// <summary>
        /// Virtual. Most members reach the ticket through this property; only the constructor and
        /// InitializeComponent use the simpleTicket field directly.
        /// </summary>
        public virtual SimpleTicketBase SimpleTicket => simpleTicket;

        public override UITicketType TicketType => UITicketType.Standard;

        public override ContextMenuStrip ContextMenu => ContextMenuStrip;

        static Hub Hub => Hub.Instance;

        /// <summary>
        /// Only the ticket's single contract selector is offered for price subscription.
        /// </summary>
        protected override IEnumerable<ContractLookup> ContractSelectorsForSubscription
        {
            get { yield return SimpleTicket.ContractSelector; }
        }

        public override IEnumerable<AssetPolicyType> SupportedUIAssets
        {
            get { yield return AssetPolicyType.Futures; }
        }

        /// <summary>
        /// The order of calls matters: the old class's draft is saved before the base call changes
        /// UIAssetClass, and the new class's draft is loaded only after the base and the ticket
        /// have switched. Example: going from Futures to another class runs SaveDraft(Futures),
        /// switches, then LoadDraft for the new class, which restores its stored draft or falls
        /// back to Clear. Templates are refilled even when the class is unchanged.
        /// </summary>
        public override void SetUIAssetClass(AssetPolicyType assetClass)
        {
            bool changed = UIAssetClass != assetClass;
            if (changed)
                SaveDraft(UIAssetClass);

            base.SetUIAssetClass(assetClass);

            SimpleTicket.SetUIAssetClass(assetClass);

            if (changed)
                LoadDraft(UIAssetClass);

            FillTemplates();
        }

        /// <summary>
        /// Rebuilds a draft from the stored template and applies the current account before
        /// initializing the ticket, then restores the related-order times. With no stored entry it
        /// falls back to Clear, which gives the default draft.
        /// </summary>
        private void LoadDraft(AssetPolicyType uiAssetClass)
        {
            if (_savedDrafts.ContainsKey(uiAssetClass))
            {
                var ot = _savedDrafts[uiAssetClass];
                var draft = ot.CreateDraft();
                SetCurrentAccount(draft);
                SimpleTicket.Initialize(draft, true);
                SimpleTicket.SetRelatedOrderTime(ot.RelatedOrderStartTime, ot.RelatedOrderEndTime);
            }
            else
                Clear();
        }

        /// <summary>
        /// Only new-order drafts are stored. If the ticket holds any other draft, such as a modify
        /// draft, the entry for that class is removed, so switching back starts from Clear. The
        /// indexer assignment overwrites an existing entry.
        /// </summary>
        private void SaveDraft(AssetPolicyType uiAssetClass)
        {
            var x = SimpleTicket.GetDraft() as UINewOrderDraft;
            if (x == null)
                _savedDrafts.Remove(uiAssetClass);
            else
            {
                SimpleTicket.GetRelatedOrderTime(out var startTime, out var endTime);
                _savedDrafts[uiAssetClass] = new OrderTemplate
                {
                    OrderSpecs = new[] { new OrderDraftSerializable(x) },
                    RelatedOrderStartTime = startTime,
                    RelatedOrderEndTime = endTime,
                };
            }
        }


        /// <summary>
        /// OnShow attaches Hub.Orders.SendOrder and OnHide detaches it. While it has no handler,
        /// OnTicketChanged and actionList_Update disable transmit, modify and new-order.
        /// </summary>
        public event SendOrderEvent ExtSendOrder;
        /// <summary>
        /// Raised by the quick-order actions with the draft's contract, and only when a handler is
        /// attached and the contract has a current price.
        /// </summary>
        public event SnapshotEvent Snapshot;
        protected override void OnToolBarVisibleChanged(bool visible)
        {
            RefreshButtons();
        }

        /// <summary>
        /// The button panels are shown only while the dock container hides toolbars. The minimum
        /// width is then the larger of the button panel width and the ticket width; otherwise it is
        /// the ticket width. The minimum height is the bottom panel height, when shown, plus the
        /// ticket's minimum height, or its actual height if that minimum is 0. Example: bottom
        /// panel 120, ticket minimum 0, ticket height 200 gives 320. The result is pushed to the
        /// dock container.
        /// </summary>
        private void RefreshButtons()
        {
            bool toolBarInvisible = !DockContainer.ShowToolBars;
            pnlBottomButtons.Visible = pnlTopButtons.Visible = toolBarInvisible;
            MinimumSize = new Size(toolBarInvisible ? Math.Max(pnlBottomButtons.Width, SimpleTicket.Width) : SimpleTicket.Width, (toolBarInvisible ? pnlBottomButtons.Height : 0) + (SimpleTicket.MinimumSize.Height == 0 ? SimpleTicket.Height : SimpleTicket.MinimumSize.Height));
            DockContainer.PropagateMinSize(this);
        }

        /// <summary>Заполняет список сохранённых шаблонов</summary>
        private void FillTemplates()
        {
            FillTemplates(Global.GlobalConfig.Templates.List, actTemplates, templateCombo);
        }

        /// <summary>
        /// The initial reset happens only if a multi-asset account-or-block is already selected
        /// when the panel first appears.
        /// </summary>
        protected override void OnFirstShown()
        {
            base.OnFirstShown();
            
            if (Hub.Accounts.SelectedMultiAssetAob.Value != null)
                Clear();
        }

        /// <summary>
        /// Each subscription here is paired with a removal in OnHide, so a hidden panel ignores hub
        /// selections and order updates.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();

            Hub.SelectedContract.PropertyChanged += SelectedHubContractChanged;
            Hub.SelectedPosition.PropertyChanged += SelectedPositionPropertyChanged;
            ExtSendOrder += Hub.Orders.SendOrder;

            Hub.Client.Orders.OrderStateChanged += TalriTia_OnOrderStateChanged;
            Hub.Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;

            RefreshButtons();

            SimpleTicket.ContractSelectionChanged += ContractSelectionChanged;

            // The designer sets TabStop to false; it is turned on only once the panel is shown.
            SimpleTicket.TabStop = true;

            UpdateHeaderText();
            SimpleTicket.OnShow();
        }

        /// <summary>
        /// Mirrors OnShow: it detaches the same handlers and clears the header before the base hide
        /// runs.
        /// </summary>
        protected override void OnHide()
        {
            Hub.SelectedContract.PropertyChanged -= SelectedHubContractChanged;
            Hub.SelectedPosition.PropertyChanged -= SelectedPositionPropertyChanged;
            ExtSendOrder -= Hub.Orders.SendOrder;

            Hub.Client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
            Hub.Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
            SimpleTicket.ContractSelectionChanged -= ContractSelectionChanged;
            ClearHeaderText();

            base.OnHide();
        }

        /// <summary>
        /// Pre-fills an order that closes the selected position. This happens only in new-order
        /// mode, for a supported contract with nonzero net volume and a kind listed in
        /// SupportedContractKindsForPopulating. Example: net volume -3 calls GetCloseSide(true) and
        /// sets quantity 3. The current draft is edited in place, so its other fields are kept.
        /// </summary>
        private void SelectedPositionPropertyChanged(Classes.PositionWrappers.IPositionWrapper value)
        {
            if (value.Contract == null)
                return;

            if (_original != null)
                return;

            if (!IsContractSupported(value.Contract))
                return;

            if (value.Net.Volume == 0)
                return;

            if (!SupportedContractKindsForPopulating.Contains(value.ContractKind))
                return;

            var draft = SimpleTicket.GetDraft();
            draft.Contract = value.Contract;
            draft.Side = APITools.GetCloseSide(value.Net.Volume <= 0);
            draft.Quantity = Math.Abs(value.Net.Volume);

            SimpleTicket.Initialize(draft);
        }

        /// <summary>
        /// Re-applies the account because SetCurrentAccount picks the multi-asset account by the
        /// contract's asset class. Modify drafts keep their account.
        /// </summary>
        protected virtual void ContractSelectionChanged(IContract value)
        {
            UpdateHeaderText();
            var draft = SimpleTicket.GetDraft() as UINewOrderDraft;
            if (draft != null)
                SetCurrentAccount(draft);
        }

        /// <summary>
        /// Appends the order-entry account-or-block spec in parentheses when the selected
        /// multi-asset account-or-block does not accept it (its Test returns false), so a ticket
        /// bound to a different account shows which one.
        /// </summary>
        protected override string GetHeaderText()
        {
            var sb = BuildHeader();

            var accountOrBlock = OrderEntry?.AccountOrBlock;
            IMultiAssetAccountOrBlock selectedMultiAssetAob = Hub.Accounts.SelectedMultiAssetAob.Value;
            if (accountOrBlock != null && selectedMultiAssetAob != null && !selectedMultiAssetAob.Test(accountOrBlock))
                sb.Append(" (" + accountOrBlock.Spec + ")");
            return sb.ToString();
        }

        /// <summary> Собирает заголовок для тикета
        /// </summary> 
        protected StringBuilder BuildHeader()
        {
            var sb = new StringBuilder();
            if (_original != null)
            {
                sb.Append(ModifyingOrderText);
                return sb;
            }

            sb.Append(base.GetHeaderText());

            var contract = SimpleTicket.ContractSelector.SelectedValue;
            if (contract != null)
                sb.AppendFormat(" ({0})", APITools.GetContractTicketHeader(contract));

            return sb;
        }

        /// <summary>
        /// Returns the panel to new-order mode once the order being modified reaches a final state.
        /// </summary>
        private void TalriTia_OnOrderStateChanged(Api.ITalriTia a, OrderStateChangedEventArgs e)
        {
            if (_original != null && Equals(e.Order, _original) && e.Order.IsFinalState)
            {
                Clear();
            }
        }

        /// <summary>
        /// Returns the panel to new-order mode once a command on the order being modified has
        /// succeeded.
        /// </summary>
        public void TalriTia_OnCommandUpdated(Api.ITalriTia a, CommandUpdatedEventArgs e)
        {
            if (_original != null && Equals(e.Order, _original) && e.Command.State == CommandState.Succeeded)
                Clear();
        }

        /// <summary>
        /// Ignored for a null selection or in modify mode. The multiplier is set to the minimum
        /// quantity for the current draft. A new order is then started if the draft uses an
        /// allocation block, has a different account, or has neither. Only a draft that already
        /// holds this account without a block is kept.
        /// </summary>
        protected override void OnSelectedAccountChanged(IAccountOrBlock accountOrBlock)
        {
            base.OnSelectedAccountChanged(accountOrBlock);

            if (accountOrBlock == null)
                return;

            if (_original != null)
                return;

            var maAob = MultiAssetAccountOrBlock.Get(accountOrBlock);
            SimpleTicket.SetMultiplier(maAob.GetMinQty(SimpleTicket.GetDraft()));

            var draft = SimpleTicket.GetDraft();
            if (draft.AllocationBlock.IsSome || !Equals(draft.Account.ValueUnsafe(), accountOrBlock.Account) || (draft.AllocationBlock.IsNone && draft.Account.IsNone))
                actNewOrder.Execute();
        }

        /// <summary>
        /// Applies a hub contract selection only in new-order mode and only for supported
        /// contracts. It returns when the ticket holds a UIModifyOrderDraft. The quantity is reset
        /// to the default draft quantity for the new contract.
        /// </summary>
        private void SelectedHubContractChanged(IContract contract)
        {
            if (_original != null)
                return;

            if (!IsContractSupported(contract))
                return;

            var draft = SimpleTicket.GetDraft();
            var newOrderDraft = draft as UIModifyOrderDraft;
            if (newOrderDraft != null)
                return;

            draft.Contract = contract;
            draft.Quantity = GetDefaultDraft(contract).Quantity;
            SimpleTicket.Initialize(draft);
        }

        /// <summary>
        /// Dereferences _original, so it is read only where _original is known to be non-null.
        /// </summary>
        private string ModifyingOrderText => Resources.Localize("Modifying #{0}", _original.TicketNumber);

        /// <summary>
        /// Enters modify mode for a live, supported order. The order entry's account-or-block is
        /// forced to the order's, and actionList_Update then makes it read-only. A given draft is
        /// used as is; otherwise one is built from the order. For a null, final or unsupported
        /// order it falls back to the new-order action. _original is assigned and the header
        /// updated before that check.
        /// </summary>
        public void ShowOrder(IOrder order, UIModifyOrderDraft orderDraft)
        {
            _original = order;

            UpdateHeaderText();
            if (_original != null && !order.IsFinalState && IsOrderSupported(order))
            {
                lModifying.Text = ModifyingOrderText;
                lModifying.Visible = true;

                if (orderDraft == null)
                    orderDraft = new UIModifyOrderDraft(Client, _original);

                var orderEntry = OrderEntry;
                if (orderEntry != null)
                {
                    orderEntry.AccountOrBlock = new AccountOrBlock(order);
                }
                SimpleTicket.Initialize(orderDraft, true);
            }
            else
            {
                actNewOrder.Execute();
            }
        }


        /// <summary>
        /// The order entry's account is applied just before sending. Only when SendOrder returns an
        /// order, and the ClearOrder setting is on, is the ticket reset; otherwise the draft stays
        /// for correction.
        /// </summary>
        private void actTransmit_Click(object sender, EventArgs e)
        {
            var draft = SimpleTicket.GetDraft();
            Hub.Orders.SetAccount(draft, OrderEntry?.AccountOrBlock);
            if (SendOrder(draft) != null)
            {
                if (Global.GlobalConfig.ClearOrder)
                    actNewOrder.Execute();
            }
        }

        /// <summary>
        /// Transmit is enabled only in new-order mode. Modify is enabled only for a live, writable
        /// original; both also need a valid draft, a send handler and a connection. Quick-order
        /// actions follow actNewOrder, whose state is set in actionList_Update. While modifying,
        /// only the original's side stays enabled: modifying a sell order disables the buy actions.
        /// </summary>
        private void OnTicketChanged(object sender, EventArgs eventArgs)
        {
            bool isConnected = Client.Connection.Aggregate.IsConnected;
            bool isValidDraft = SimpleTicket.IsDraftValid();
            bool enabledTransmitButton = isValidDraft && ExtSendOrder != null && isConnected;
            actTransmit.Enabled = enabledTransmitButton && _original == null;
            actModify.Enabled = enabledTransmitButton && _original != null && !_original.IsFinalState && !_original.IsReadOnly;
            actSaveTemplate.Enabled = btnSaveTemplate.Enabled = isValidDraft;
            actBLmt.Enabled = actBMkt.Enabled = actNewOrder.Enabled && (!actModify.Enabled || _original.Side == OrderSide.Buy);
            actSLmt.Enabled = actSMkt.Enabled = actNewOrder.Enabled && (!actModify.Enabled || _original.Side == OrderSide.Sell);
        }

        /// <summary>
        /// Cancel is enabled only for a live, writable original, and the ticket is disabled for a
        /// read-only original. Delete is enabled if any template exists for the current asset. The
        /// template selection is dropped once the draft no longer matches it, except while the list
        /// is open or a contract resolution started by LoadTemplate is in progress.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            bool isConnected = Client.Connection.Aggregate.IsConnected;
            actCancel.Enabled = _original != null && !_original.IsFinalState && !_original.IsReadOnly;
            SimpleTicket.Enabled = _original == null || !_original.IsReadOnly;
            templateCombo.Enabled = actNewOrder.Enabled = ExtSendOrder != null && isConnected;
            actDeleteTemplate.Enabled = btnDeleteTemplate.Enabled = Global.GlobalConfig.Templates.List.Find(t => t.UIAssetClass == CurrentAsset) != null;
            if (templateCombo.SelectedItem != null && !templateCombo.DroppedDown && !ContractResolver.InProgress)
            {
                var template = templateCombo.SelectedItem as OrderTemplate;
                if (!IsEqualsOrders(template.OrderSpecs, SimpleTicket.GetDraft()))
                    templateCombo.SelectedItem = null;
            }

            var orderEntry = OrderEntry;
            if (orderEntry != null) orderEntry.IsAccountOrBlockReadOnly = _original != null;
        }

        /// <summary>
        /// Resets to new-order mode with the default draft and the current account. If the draft
        /// has an allocation block and a nonzero quantity, the quantity becomes the block's total
        /// lots; otherwise it is unchanged. Example: quantity 1 with a block of 10 lots gives 10;
        /// quantity 0 stays 0. The ticket comment is set to the localized "Abbreviated".
        /// </summary>
        protected virtual void Clear()
        {
            _original = null;
            lModifying.Visible = false;

            var draft = GetDefaultDraft();

            SetCurrentAccount(draft);

            draft.Quantity = draft.AllocationBlock.Where(_ => draft.Quantity != 0).Map(ab => ab.TotalLots()).IfNone(draft.Quantity);

            SimpleTicket.Initialize(draft);
            SimpleTicket.Comments = Resources.Localize("Abbreviated");
            UpdateHeaderText();
        }

        /// <summary>
        /// Besides Clear, this also switches the base class out of modification mode; LoadTemplate
        /// and NewOrder reuse it for the same reset.
        /// </summary>
        private void actNewOrder_Click(object sender, EventArgs e)
        {
            Clear();
            IsModificationMode = false;
        }

        /// <summary>
        /// Sends the modify draft; any exception is shown to the user as an alert instead of
        /// propagating.
        /// </summary>
        private void actModify_Click(object sender, EventArgs e)
        {
            try
            {
                SendOrder(SimpleTicket.GetDraft());
            }
            catch (Exception ex)
            {
                MessageDialog.AlertLocalized(FindForm(), "Cannot modify order: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Enabled only while _original is live and writable.
        /// </summary>
        private void actCancel_Click(object sender, EventArgs e)
        {
            Hub.Orders.CancelOrder(_original);
        }

        /// <summary>
        /// Shared by all four quick-order actions; the sender decides. The side is set only in
        /// new-order mode, so a modification keeps the original's side. BLmt and SLmt give Limit;
        /// BMkt and SMkt give Market. Example: actSMkt gives GetSide(false) and Market. A missing
        /// contract falls back to the hub's selected contract.
        /// </summary>
        private void actBLmt_Click(object sender, EventArgs e)
        {
            var draft = SimpleTicket.GetDraft();
            if (draft.Contract == null)
                draft.Contract = Hub.SelectedContract.Value;
            if (_original == null)
                draft.Side = APITools.GetSide(sender == actBLmt || sender == actBMkt);
            draft.Type = (sender == actBLmt || sender == actSLmt) ? OrderType.Limit : OrderType.Market;

            SimpleTicket.Initialize(draft);

            if (draft.Contract != null && Snapshot != null && draft.Contract.CurrentPrice != null)
                Snapshot(draft.Contract);
        }

        /// <summary>
        /// Forwards price availability straight to the ticket.
        /// </summary>
        protected override void OnPriceAvailable(IContract contract)
        {
            SimpleTicket.ContractPriceAvailable(contract);
        }

        /// <summary>
        /// Virtual hook used when saving templates.
        /// </summary>
        public virtual OrderDraftSerializable CreateOrderDraftSerializable(UIOrderDraft draft)
        {
            return new OrderDraftSerializable(draft);
        }

        /// <summary>
        /// Virtual hook that LoadTemplate calls with the template's first spec; the base does
        /// nothing.
        /// </summary>
        public virtual void InitializeFromOrderDraftSerializable(OrderDraftSerializable draft)
        {
        }

        /// <summary>Сохраняет шаблон</summary>
        private void SaveTemplate(OrderTemplate orderTemplate)
        {
            var draft = SimpleTicket.GetDraft();

            GetTemplateName(Global.GlobalConfig.Templates.List, orderTemplate?.ToString() ?? draft.ToString()).IfSome(name =>
            {
                SimpleTicket.GetRelatedOrderTime(out var startTime, out var endTime);
                Global.GlobalConfig.Templates.SetTemplate(name, new[] { CreateOrderDraftSerializable(draft) }, UIAssetClass, startTime, endTime);
                FillTemplates();
                templateCombo.SelectedItem = Global.GlobalConfig.Templates.GetTemplate(name, CurrentAsset);
            });
        }

        /// <summary>Загружает быстрый шаблон</summary>
        private void LoadTemplate(OrderTemplate ot)
        {
            actNewOrder_Click(null, EventArgs.Empty);
            var draft = ot.CreateDraft();
            SetCurrentAccount(draft);
            SimpleTicket.Initialize(draft, true);
            InitializeFromOrderDraftSerializable(ot.OrderSpecs[0]);
            if (draft.Contract == null)
                ContractResolver.ResolveContract(ot.OrderSpecs[0], true, orderDraft => SimpleTicket.SetContractInternal(orderDraft.ResolvedContract));
            SimpleTicket.SetRelatedOrderTime(ot.RelatedOrderStartTime, ot.RelatedOrderEndTime);
        }

        /// <summary>Устанавливает в ордер счет, исходя из текущих настроек OrderEntry (Если в OrderEntry не задан счет, то устанавливает счет из выбранного мультиактивного счета)
        /// </summary>
        protected void SetCurrentAccount(UINewOrderDraft draft)
        {
            var aob = OrderEntry?.AccountOrBlock;
            if (aob != null)
                Hub.Orders.SetAccount(draft, aob);
            else if (Hub.Accounts.SelectedMultiAssetAob.Value == null)
                return;
            else
            {
                var currentAssetClass = draft.Contract == null
                    ? AssetClassConditions.GetPolicy(CurrentAsset).AssetClass
                    : AssetClassConditions.GetAssetClass(draft.Contract);
            
                Hub.Orders.SetAccount(draft, Hub.Accounts.SelectedMultiAssetAob.Value, currentAssetClass);
                ExternalAccount = null;
                UpdateHeaderText();
            }
        }


        /// <summary>
        /// Delegates to the button handler, which ignores its arguments.
        /// </summary>
        private void actSaveTemplate_Click(object sender, EventArgs e)
        {
            btnSaveTemplate_Click(null, null);
        }

        private void actDeleteTemplate_Click(object sender, EventArgs e)
        {
            btnDeleteTemplate_Click(null, null);
        }

        /// <summary>
        /// Each case of the templates action is cast to OrderTemplate and loaded.
        /// </summary>
        private void actTemplates_CaseClick(Action sender, object Case)
        {
            LoadTemplate((OrderTemplate)Case);
        }

        private void btnSaveTemplate_Click(object sender, EventArgs e)
        {
            SaveTemplate(templateCombo.SelectedItem as OrderTemplate);
        }

        /// <summary>
        /// Offers the template names sorted, preselecting the selected template's name. The chosen
        /// name is removed for the current asset; an empty or cancelled choice changes nothing.
        /// </summary>
        private void btnDeleteTemplate_Click(object sender, EventArgs e)
        {
            var templates = GetTemplateNames(Global.GlobalConfig.Templates.List).OrderBy(x => x);
            string lastName = string.Empty;
            if (templateCombo.SelectedItem != null)
                lastName = templateCombo.SelectedItem.ToString();
            var templateName = InputBox.ExecuteLocalized("Remove Template", "Select template:", lastName, templates, true);
            if (!string.IsNullOrEmpty(templateName))
            {
                Global.GlobalConfig.Templates.RemoveTemplate(templateName, CurrentAsset);
                FillTemplates();
            }
        }

        /// <summary>
        /// SelectionChangeCommitted fires for user choices, not for programmatic SelectedItem
        /// changes, so SaveTemplate and actionList_Update can set the selection without reloading
        /// the template.
        /// </summary>
        private void templateCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (templateCombo.SelectedItem != null)
                LoadTemplate((OrderTemplate)templateCombo.SelectedItem);
        }

        /// <summary>
        /// Ticket comments are copied only into new-order drafts; modify drafts keep their own. The
        /// event is invoked directly, and transmit and modify are enabled only while it has a
        /// handler.
        /// </summary>
        protected virtual IOrder SendOrder(UIOrderDraft draft)
        {
            if (draft is UINewOrderDraft)
            {
                draft.Comments = SimpleTicket.Comments;
            }
            return ExtSendOrder(draft);
        }

        /// <summary>
        /// A null draft becomes the default draft. A draft without an account gets the current
        /// account; the cast assumes a UINewOrderDraft. A draft with an account and a contract
        /// records ExternalAccount when the multi-asset selection would choose a different account.
        /// A missing contract is taken from the hub. _original is cleared after the ticket is
        /// initialized.
        /// </summary>
        public void ShowOrderDraft(UIOrderDraft orderDraft)
        {
            if (orderDraft == null)
                orderDraft = GetDefaultDraft();

            if (orderDraft.Account.IsNone)
                SetCurrentAccount((UINewOrderDraft)orderDraft);
            else if (orderDraft.Contract != null)
            {
                var x = Optional(Hub.Accounts.SelectedMultiAssetAob.Value)
                    .Bind(maAob => maAob.GetAob(AssetClassConditions.GetAssetClass(orderDraft.Contract)))
                    .Where(aob => !Equals(aob.Account, orderDraft.Account.ValueUnsafe()));
                if (x.IsSome)
                    ExternalAccount = orderDraft.Account.ValueUnsafe();
            }

            if (orderDraft.Contract == null)
                orderDraft.Contract = Hub.SelectedContract.Value;            
            SimpleTicket.Initialize(orderDraft, true);
            _original = null;
            UpdateHeaderText();

        }


        /// <summary>
        /// Virtual list of the contract kinds that a position selection may pre-fill.
        /// </summary>
        public virtual IEnumerable<ContractKind> SupportedContractKindsForPopulating
        {
            get
            {
                yield return ContractKind.Option;
                yield return ContractKind.Future;
                yield return ContractKind.Spread;
            }
        }

        /// <summary>
        /// Same as the two-argument overload with a null draft: the modify draft is always built
        /// from the order.
        /// </summary>
        public void ShowOrder(IOrder order)
        {
            _original = order;
            UpdateHeaderText();
            if (_original != null && !order.IsFinalState && IsOrderSupported(order))
            {
                lModifying.Text = ModifyingOrderText;
                lModifying.Visible = true;

                var orderDraft = new UIModifyOrderDraft(Client, _original);

                var orderEntry = OrderEntry;
                if (orderEntry != null)
                {
                    orderEntry.AccountOrBlock = new AccountOrBlock(order);
                }
                SimpleTicket.Initialize(orderDraft, true);
            }
            else
            {
                actNewOrder.Execute();
            }
        }

        /// <summary>
        /// Relies on enum order: base contract kinds declared before StandardTrigger count as
        /// supported.
        /// </summary>
        public bool IsOrderSupported(IOrder order)
        {
            if (!IsContractSupported(order.Contract))
                return false;
            return order.Contract.BaseContract.ContractKind < ContractKind.StandardTrigger;
        }

        /// <summary>
        /// Returns this panel's ticket type with the first available ticket property, or the
        /// default when there is none.
        /// </summary>
        public ExtUITicketType GetTicketType(IOrder order)
        {
            return new ExtUITicketType { TicketType = TicketType, Property = AvailableTicketProperties.FirstOrDefault() };
        }

        internal override int LegCount => 1;

        /// <summary>
        /// Selects the contract in the ticket only if it is supported; unsupported contracts are
        /// ignored.
        /// </summary>
        internal override void SetLegContract(int leg, IContract contract)
        {
            if (IsContractSupported(contract))
            {
                SimpleTicket.ContractSelector.SelectedValue = contract;
            }
        }


        /// <summary>
        /// Runs the same reset as the new-order action.
        /// </summary>
        public override void NewOrder()
        {
            actNewOrder_Click(null, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The four quick actions share actBLmt_Click. The shortcuts are F3–F6 for
        /// quick orders, F8 new, F9 cancel, F10 modify and F12 transmit. Buttons are bound to
        /// actions by name through SetAction, so their enabled state follows the actions, and the
        /// top panel repeats new and transmit.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(AbbreviatedOrderPanel));
            groupOperations = new ActionGroup();
            actTransmit = new Action();
            actNewOrder = new Action();
            actModify = new Action();
            actCancel = new Action();
            groupQuickOrders = new ActionGroup();
            actBLmt = new Action();
            actBMkt = new Action();
            actSLmt = new Action();
            actSMkt = new Action();
            groupTemplates = new ActionGroup();
            actSaveTemplate = new Action();
            actDeleteTemplate = new Action();
            actTemplates = new Action();
            lModifying = new System.Windows.Forms.Label();
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            pnlBottomButtons = new System.Windows.Forms.Panel();
            panel3 = new System.Windows.Forms.Panel();
            btnDeleteTemplate = new System.Windows.Forms.Button();
            btnSaveTemplate = new System.Windows.Forms.Button();
            templateCombo = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            button7 = new System.Windows.Forms.Button();
            button8 = new System.Windows.Forms.Button();
            panel2 = new System.Windows.Forms.Panel();
            button5 = new System.Windows.Forms.Button();
            button6 = new System.Windows.Forms.Button();
            button3 = new System.Windows.Forms.Button();
            button4 = new System.Windows.Forms.Button();
            panel1 = new System.Windows.Forms.Panel();
            button2 = new System.Windows.Forms.Button();
            button1 = new System.Windows.Forms.Button();
            pnlTopButtons = new System.Windows.Forms.Panel();
            button9 = new System.Windows.Forms.Button();
            button10 = new System.Windows.Forms.Button();
            simpleTicket = new BRIRETO.Clients.WinForms.Controls.OrderTicket.SimpleTicket();
            ((ISupportInitialize)actionList).BeginInit();
            pnlBottomButtons.SuspendLayout();
            pnlTopButtons.SuspendLayout();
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
            groupOperations.Actions.AddRange(new[] { actTransmit, actNewOrder, actModify, actCancel });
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
            // actNewOrder
            // 
            actNewOrder.Name = "actNewOrder";
            actNewOrder.Shortcut = Keys.F8;
            resources.ApplyResources(actNewOrder, "actNewOrder");
            actNewOrder.Click += actNewOrder_Click;
            // 
            // actModify
            // 
            actModify.Name = "actModify";
            actModify.Shortcut = Keys.F10;
            resources.ApplyResources(actModify, "actModify");
            actModify.Click += actModify_Click;
            // 
            // actCancel
            // 
            actCancel.Name = "actCancel";
            actCancel.Shortcut = Keys.F9;
            resources.ApplyResources(actCancel, "actCancel");
            actCancel.Click += actCancel_Click;
            // 
            // groupQuickOrders
            // 
            groupQuickOrders.Actions.AddRange(new[] { actBLmt, actBMkt, actSLmt, actSMkt });
            groupQuickOrders.Name = "groupQuickOrders";
            resources.ApplyResources(groupQuickOrders, "groupQuickOrders");
            // 
            // actBLmt
            // 
            actBLmt.Name = "actBLmt";
            actBLmt.Shortcut = Keys.F3;
            resources.ApplyResources(actBLmt, "actBLmt");
            actBLmt.Click += actBLmt_Click;
            // 
            // actBMkt
            // 
            actBMkt.Name = "actBMkt";
            actBMkt.Shortcut = Keys.F4;
            resources.ApplyResources(actBMkt, "actBMkt");
            actBMkt.Click += actBLmt_Click;
            // 
            // actSLmt
            // 
            actSLmt.Name = "actSLmt";
            actSLmt.Shortcut = Keys.F5;
            resources.ApplyResources(actSLmt, "actSLmt");
            actSLmt.Click += actBLmt_Click;
            // 
            // actSMkt
            // 
            actSMkt.Name = "actSMkt";
            actSMkt.Shortcut = Keys.F6;
            resources.ApplyResources(actSMkt, "actSMkt");
            actSMkt.Click += actBLmt_Click;
            // 
            // groupTemplates
            // 
            groupTemplates.Actions.AddRange(new[] { actSaveTemplate, actDeleteTemplate, actTemplates });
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
            // lModifying
            // 
            lModifying.ForeColor = Color.Red;
            resources.ApplyResources(lModifying, "lModifying");
            lModifying.Name = "lModifying";
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(contextMenuStrip1, "contextMenuStrip1");
            // 
            // pnlBottomButtons
            // 
            resources.ApplyResources(pnlBottomButtons, "pnlBottomButtons");
            pnlBottomButtons.Controls.Add(panel3);
            pnlBottomButtons.Controls.Add(btnDeleteTemplate);
            pnlBottomButtons.Controls.Add(btnSaveTemplate);
            pnlBottomButtons.Controls.Add(templateCombo);
            pnlBottomButtons.Controls.Add(label1);
            pnlBottomButtons.Controls.Add(button7);
            pnlBottomButtons.Controls.Add(button8);
            pnlBottomButtons.Controls.Add(panel2);
            pnlBottomButtons.Controls.Add(button5);
            pnlBottomButtons.Controls.Add(button6);
            pnlBottomButtons.Controls.Add(button3);
            pnlBottomButtons.Controls.Add(button4);
            pnlBottomButtons.Controls.Add(panel1);
            pnlBottomButtons.Controls.Add(button2);
            pnlBottomButtons.Controls.Add(button1);
            pnlBottomButtons.Name = "pnlBottomButtons";
            // 
            // panel3
            // 
            panel3.BackColor = Color.Silver;
            resources.ApplyResources(panel3, "panel3");
            panel3.Name = "panel3";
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
            // button7
            // 
            actionList.SetAction(button7, "actCancel");
            resources.ApplyResources(button7, "button7");
            button7.Name = "button7";
            button7.UseVisualStyleBackColor = true;
            // 
            // button8
            // 
            actionList.SetAction(button8, "actModify");
            resources.ApplyResources(button8, "button8");
            button8.Name = "button8";
            button8.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            panel2.BackColor = Color.Silver;
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // button5
            // 
            actionList.SetAction(button5, "actSMkt");
            resources.ApplyResources(button5, "button5");
            button5.Name = "button5";
            button5.UseVisualStyleBackColor = true;
            // 
            // button6
            // 
            actionList.SetAction(button6, "actBMkt");
            resources.ApplyResources(button6, "button6");
            button6.Name = "button6";
            button6.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            actionList.SetAction(button3, "actSLmt");
            resources.ApplyResources(button3, "button3");
            button3.Name = "button3";
            button3.UseVisualStyleBackColor = true;
            // 
            // button4
            // 
            actionList.SetAction(button4, "actBLmt");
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
            // button2
            // 
            actionList.SetAction(button2, "actNewOrder");
            resources.ApplyResources(button2, "button2");
            button2.Name = "button2";
            button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            actionList.SetAction(button1, "actTransmit");
            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            // 
            // pnlTopButtons
            // 
            pnlTopButtons.Controls.Add(button9);
            pnlTopButtons.Controls.Add(button10);
            resources.ApplyResources(pnlTopButtons, "pnlTopButtons");
            pnlTopButtons.Name = "pnlTopButtons";
            // 
            // button9
            // 
            actionList.SetAction(button9, "actNewOrder");
            resources.ApplyResources(button9, "button9");
            button9.Name = "button9";
            button9.UseVisualStyleBackColor = true;
            // 
            // button10
            // 
            actionList.SetAction(button10, "actTransmit");
            resources.ApplyResources(button10, "button10");
            button10.Name = "button10";
            button10.UseVisualStyleBackColor = true;
            // 
            // simpleTicket
            // 
            resources.ApplyResources(simpleTicket, "simpleTicket");
            simpleTicket.Name = "simpleTicket";
            simpleTicket.TabStop = false;
            // 
            // AbbreviatedOrderPanel
            // 
            resources.ApplyResources(this, "$this");
            ContextMenuStrip = contextMenuStrip1;
            Controls.Add(pnlTopButtons);
            Controls.Add(pnlBottomButtons);
            Controls.Add(lModifying);
            Controls.Add(simpleTicket);
            MinimumSize = new Size(514, 227);
            Name = "AbbreviatedOrderPanel";
            ((ISupportInitialize)actionList).EndInit();
            pnlBottomButtons.ResumeLayout(false);
            pnlBottomButtons.PerformLayout();
            pnlTopButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
