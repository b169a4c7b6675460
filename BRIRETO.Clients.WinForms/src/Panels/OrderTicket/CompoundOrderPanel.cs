/*
 * Runs a strategy (compound contract) order ticket. The user picks a compound contract, side,
 * quantity, order type, prices and an optional time window, and the panel turns these into a UI
 * order draft that it sends through ExtSendOrder. One CompoundLegControl per contract leg shows
 * each leg's ratio. Side or quantity edits made on a leg are pushed back to the panel, which then
 * rewrites every leg. _original marks whether an existing order is being modified, and _draft
 * caches the draft that GetDraft refreshes from the controls. A TicketUpdateMonitor calls
 * TicketChanged to enable transmit, modify and save actions, while named templates from the global
 * config can refill the whole ticket.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Docking;

using Hub = BRIRETO.Clients.WinForms.Classes.Hub;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
    [BusinessPanel("Strategy Order Entry", MultipleMode = MultipleMode.Single, SuperCategory = "Order Tickets", Order = 30, TabHeader = "Strategy")]
    [Classes.PanelAccessibility.NonForexPanel]
    public partial class CompoundOrderPanel : MultiAssetTicket, IShowOrderDraft
    {
        /// <summary>
        /// Leg controls are created on demand and never removed; those past LegsCount are hidden
        /// and reused. Indices match panel.Controls because CreateLeg adds each control to both.
        /// </summary>
        private readonly List<CompoundLegControl> _legs;

        /// <summary>
        /// Order being modified; null means a new order is being entered. UpdateState,
        /// TicketChanged, actionList_Update and SelectedContract_Changed all branch on it.
        /// </summary>
        private IOrder _original;
        /// <summary>
        /// Created lazily by GetDraft as a new-order draft, replaced by a modify draft in
        /// ShowOrder, and cleared by actNewOrder_Click.
        /// </summary>
        private UIOrderDraft _draft;
        private OrderSide _side;
        /// <summary>
        /// Calls TicketChanged when a watched control changes; FillLegs suspends it while rewriting
        /// leg fields.
        /// </summary>
        private readonly TicketUpdateMonitor _ticketUpdateMonitor;

        public override UITicketType TicketType
        {
            get { return UITicketType.Complex; }
        }

        internal const string CompoundComments = "Compound";

        /// <summary>
        /// _legs must exist before the Load handler runs FillLegs, which indexes into it.
        /// </summary>
        public CompoundOrderPanel()
        {
            InitializeComponent();
            _legs = new List<CompoundLegControl>();
            _ticketUpdateMonitor = new TicketUpdateMonitor(this, TicketChanged);
        }
        
        /// <summary>
        /// SendOrder invokes this directly; OnShow attaches Hub.Orders.SendOrder and OnHide
        /// detaches it.
        /// </summary>
        public event SendOrderEvent ExtSendOrder;

        /// <summary>
        /// Toolbar visibility decides whether the bottom buttons and template picker are shown.
        /// </summary>
        protected override void OnToolBarVisibleChanged(bool visible)
        {
            RefreshButtons();
        }

        /// <summary>
        /// The chained assignment stores _qty before writing the quantity box, then rescales every
        /// active leg.
        /// </summary>
        private int OrderQty
        {
            get
            {
                return _qty;
            }
            set
            {
                qtyCombo.Value = _qty = value;
                UpdateLegQtys();
            }
        }

        /// <summary>
        /// The combo is written only when the contract ID differs, because the combo's own change
        /// handler calls back into this setter. A null value gives zero legs, hides the leg group
        /// and the quotes link, and leaves the plain header text. The description is appended after
        /// UpdateHeaderText sets the base header.
        /// </summary>
        private IContract SelectedContract
        {
            get
            {
                return contractCombo.SelectedValue;
            }
            set
            {
                if (contractCombo.SelectedValue?.ID != value?.ID)
                    contractCombo.SelectedValue = value;

                FillLegs();
                UpdateState();
                UpdateHeaderText();
                LanguageExt.Prelude.Optional(value).Match(
                    v => {
                        HeaderText += " (" + v.Description + ")";
                        llAddToQuotes.Visible = true;
                    },
                    () => { llAddToQuotes.Visible = false; });
                UpdateLegQtys();
                UpdatePriceControls();
            }
        }

        /// <summary>
        /// Zero when no contract is selected.
        /// </summary>
        private int LegsCount { get { return SelectedContract?.Legs.Count ?? 0; } }
        private Classes.Hub Hub { get { return Hub.Instance; } }

        /// <summary>
        /// Setting the side refreshes the radio buttons and copies the side to each active leg.
        /// </summary>
        private OrderSide OrderSide
        {
            get
            {
                return _side;
            }
            set
            {
                _side = value;
                UpdateSideUI();
                UpdateLegsSide();
            }
        }

        /// <summary>
        /// Builds the draft through GetDraft, so every validity check also rewrites the cached
        /// draft from the controls.
        /// </summary>
        private bool IsValid()
        {
            return IsValid(GetDraft());
        }

        /// <summary>
        /// Valid when validation against the client returns no errors.
        /// </summary>
        private bool IsValid(UIOrderDraft orderDraft)
        {
            return orderDraft.Validate(Client).IsEmpty();
        }


        /// <summary>
        /// Each subscription here has a matching removal in OnHide. The current account is replayed
        /// through SelectedAccount_Changed, which can refill quantity choices and reset to a new
        /// order. The first order type is chosen if none is selected.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            Hub.Orders.SelectedOrder.PropertyChanged += TryShowOrder;
            Hub.Accounts.SelectedMultiAssetAob.PropertyChanged += SelectedAccount_Changed;
            Hub.Accounts.AllocationBlocks.PropertyChanged += AllocationBlocksPropertyChanged;
            Client.Orders.OrderStateChanged += Client_OnOrderStateChanged;
            Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
            Hub.SelectedContract.PropertyChanged += SelectedContract_Changed;
            ExtSendOrder += Classes.Hub.Orders.SendOrder;

            RefreshButtons();
            UpdateSideUI();
            SelectedAccount_Changed(Hub.Accounts.SelectedMultiAssetAob.Value);
            if (orderTypeCombo.SelectedIndex == -1)
                orderTypeCombo.SelectedIndex = 0;

            rbBuy.Focus();
        }

        protected override void OnHide()
        {
            ExtSendOrder -= Classes.Hub.Orders.SendOrder;
            Hub.Orders.SelectedOrder.PropertyChanged -= TryShowOrder;
            Hub.Accounts.SelectedMultiAssetAob.PropertyChanged -= SelectedAccount_Changed;
            Hub.Accounts.AllocationBlocks.PropertyChanged -= AllocationBlocksPropertyChanged;
            Client.Orders.OrderStateChanged -= Client_OnOrderStateChanged;
            Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
            Hub.SelectedContract.PropertyChanged -= SelectedContract_Changed;

            base.OnHide();
        }


        /// <summary>
        /// Returns whatever the attached handler returns; actTransmit treats null as not sent.
        /// </summary>
        protected virtual IOrder SendOrder(UIOrderDraft draft)
        {
            return ExtSendOrder(draft);
        }

        /// <summary>
        /// Reacts to the hub's contract selection only while entering a new order, only for
        /// compound contracts, and only when the contract differs from the current one. The
        /// quantity box gets the contract's default before the switch.
        /// </summary>
        private void SelectedContract_Changed(IContract value)
        {
            if (_original == null && value != null && value.IsCompound &&
                (SelectedContract == null || SelectedContract.ID != value.ID))
            {
                qtyCombo.Value = GetDefaultQty(value);
                SelectedContract = value;
            }
        }

        /// <summary>
        /// When the order being modified reaches a final state, the ticket resets to a new order.
        /// </summary>
        private void Client_OnOrderStateChanged(ITalriTia _, OrderStateChangedEventArgs e)
        {
            if (_original != null && Equals(e.Order, _original) && e.Order.IsFinalState)
                actNewOrder.Execute();
        }

        /// <summary>
        /// A succeeded command on the order being modified also resets the ticket to a new order.
        /// </summary>
        public void TalriTia_OnCommandUpdated(ITalriTia _, CommandUpdatedEventArgs e)
        {
            if (_original != null && Equals(e.Order, _original) &&
                e.Command.State == CommandState.Succeeded)
            {
                actNewOrder.Execute(); 
            }
        }

        /// <summary>
        /// Clearing the hub's order selection resets the ticket.
        /// </summary>
        private void TryShowOrder(IOrder order)
        {
            if (order != null)
                ShowOrder(order);
            else
                actNewOrder.Execute();
        }

        /// <summary>
        /// The bottom buttons and template picker show only when the dock container hides its
        /// toolbars.
        /// </summary>
        private void RefreshButtons()
        {
            panelBottom.Visible = templateCombo.Visible = labelTemplate.Visible = !DockContainer.ShowToolBars;
        }

        /// <summary>
        /// Only a compound order that is not final enters modify mode; any other order leads to a
        /// reset to a new order. The modify draft is created first so GetDraft, which runs from the
        /// monitor as controls change, keeps the original side, contract and account. Missing start
        /// or end times map to the picker bounds, which GetDraft turns back into null. Missing
        /// prices are shown as 0. The side is set last so it reaches the freshly filled legs.
        /// </summary>
        private void ShowOrder(IOrder order)
        {
            _original = order;
            if (_original != null && !order.IsFinalState && _original.Contract.IsCompound)
            {
                _draft = new UIModifyOrderDraft(Client, _original);
                SelectedContract = _original.Contract;
                OrderQty = _original.Quantity;
                UpdateState();
                orderFlagsCombo.SelectedValue = _original.Flags;
                tpStart.UTCValue = _draft.Start ?? tpStart.MinimumTime;
                tpEnd.UTCValue = _draft.End ?? tpEnd.MaximumTime;

                HeaderText = "Modifying #" + _original.TicketNumber;
                lModifying.Text = HeaderText;
                lModifying.Visible = true;

                pedPrice.Price = _original.Price ?? 0;
                pedAux.Price = _original.Price2 ?? 0;
                orderTypeCombo.SelectedValue = _original.Type;
                OrderSide = order.Side;
            }
            else
            {
                actNewOrder.Execute();
            }
        }

        /// <summary>
        /// A leg's scale becomes the order quantity, and the OrderQty setter then rescales all
        /// legs, including the sender.
        /// </summary>
        private void OnLegQtyChanged(object sender, EventArgs e)
        {
            var leg = sender as CompoundLegControl;
            OrderQty = leg.Scale;
        }

        /// <summary>
        /// Only the first LegsCount legs are updated; hidden legs keep their old scale.
        /// </summary>
        private void UpdateLegQtys()
        {
            for (int i = 0; i < LegsCount; i++)
                _legs[i].Scale = OrderQty;
        }

        /// <summary>
        /// Side changes from a leg are ignored while disconnected.
        /// </summary>
        private void OnLegSideChanged(object sender, EventArgs e)
        {
            if (!Client.Connection.Aggregate.IsConnected)
                return;

            var leg = sender as CompoundLegControl;
            OrderSide = leg.OrderSide;
        }

        private void UpdateLegsSide()
        {
            for (int i = 0; i < LegsCount; i++)
                _legs[i].OrderSide = OrderSide;
        }
         
        /// <summary>
        /// With OrderSide.None neither button is checked and both keep the default color.
        /// </summary>
        private void UpdateSideUI()
        {
            rbBuy.Checked = OrderSide == OrderSide.Buy;
            rbSell.Checked = OrderSide == OrderSide.Sell;
            rbBuy.BackColor = rbBuy.Checked ? Global.clLong : SystemColors.Control;
            rbSell.BackColor = rbSell.Checked ? Global.clShort : SystemColors.Control;
        }

        /// <summary>
        /// Seeds the price boxes with the ask for Buy and the bid otherwise, using the last price
        /// when that quote is 0. For example, a buy with ask 0 and last 101.5 seeds 101.5. With no
        /// contract, tick size 1.0, format 0 and multiplier 0 are used. The delta box starts at one
        /// tick.
        /// </summary>
        private void UpdatePriceControls()
        {
            var c = contractCombo.SelectedValue;
            var tikSize = c?.TickSize ?? 1.0;
            var format = c?.PriceFormat ?? 0;
            var multiplier = c?.PriceMultiplier ?? 0;
            var px = 0.0;

            if (c?.CurrentPrice != null)
            {
                px = OrderSide == OrderSide.Buy ? c.CurrentPrice.AskPrice : c.CurrentPrice.BidPrice;
                if (px == 0.0)
                    px = c.CurrentPrice.LastPrice;
            }

            pedPrice.setParameters(format, multiplier, tikSize, px);
            pedAux.setParameters(format, multiplier, tikSize, px);
            pedDelta.setParameters(format, multiplier, tikSize, tikSize);
        }

        /// <summary>
        /// The monitor is suspended so that rewriting many leg fields does not fire TicketChanged
        /// for each one. The loop covers every created leg and hides those beyond the contract's
        /// leg count. Each active leg takes its contract, the absolute ratio and its sign; for
        /// example, a leg quantity of -2 gives OriginalQty 2 and OriginalSign -1. When an account
        /// is selected, the leg's multiplier comes from its futures minimum quantity.
        /// </summary>
        private void FillLegs()
        {
            _ticketUpdateMonitor.SuspendMonitor();
            CreateMissingLegs();
            
            gbLegs.Visible = LegsCount > 0;
            for (int i = 0; i < panel.Controls.Count; i++)
            {
                if (i >= LegsCount)
                {
                    _legs[i].Visible = false;
                }
                else
                {
                    _legs[i].Sym = SelectedContract.Legs[i].Contract;
                    _legs[i].OriginalQty = Math.Abs(SelectedContract.Legs[i].Quantity);
                    _legs[i].OriginalSign = Math.Sign(SelectedContract.Legs[i].Quantity);
                    _legs[i].OrderSide = OrderSide;
                    _legs[i].Qty = OrderQty;
                    _legs[i].Visible = true;
                    if (Hub.Accounts?.SelectedMultiAssetAob?.Value != null)
                        _legs[i].FillMultiplier(Hub.Accounts.SelectedMultiAssetAob.Value.GetMinQty(AssetClasses.Futures));
                }
                _legs[i].TabIndex = i;
            }

            _ticketUpdateMonitor.ResumeMonitor();
        }

        /// <summary>
        /// Creates leg controls until the panel holds max(1, LegsCount); one leg exists even with
        /// no contract. For example, 2 existing controls and a 4-leg contract create legs at
        /// indices 2 and 3.
        /// </summary>
        private void CreateMissingLegs()
        {
            for (int i = Math.Max(1, LegsCount), controlsCount = panel.Controls.Count; i > controlsCount; ++controlsCount)
                CreateLeg(controlsCount);
        }

        /// <summary>
        /// Legs sit 30 pixels apart and are 26 pixels high, so index 3 is placed at y = 91. Each
        /// leg starts hidden until FillLegs fills it, is registered with the monitor, and is hooked
        /// to the panel's side and quantity handlers.
        /// </summary>
        private void CreateLeg(int i)
        {
            var cc = new CompoundLegControl
            {
                Location = new Point(0, i*30 + 1),
                Margin = new Padding(2, 2, 2, 2),
                Size = new Size(panel.ClientRectangle.Width - 4, 26),
                Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right),
                Visible = false
            };

            cc.tbContract.Font = contractCombo.Font;
            cc.Parent = panel;
            cc.SideChanged += OnLegSideChanged;
            cc.QtyChanged += OnLegQtyChanged;
            _legs.Add(cc);
            _ticketUpdateMonitor.Add(cc);
        }

        /// <summary>
        /// modifyMode is true when no order is being modified: legs, contract, side and flags are
        /// then editable, and they are locked while an existing order is shown.
        /// </summary>
        private void UpdateState()
        {
            var modifyMode = _original == null;
            foreach (CompoundLegControl cc in _legs)
            {
                if (modifyMode)
                    cc.EnableAll();
                else
                    cc.DisableAll();
            }

            contractCombo.Enabled = rbBuy.Enabled = rbSell.Enabled = orderFlagsCombo.Enabled = modifyMode;
        }


        /// <summary>
        /// Returns null in the designer. A modify draft keeps its original side, contract and
        /// account; every other field is rewritten from the controls on each call. The account is
        /// the order entry's account or block when one resolves, otherwise the hub's selected
        /// account. The type's price count decides which prices are sent; a one-price type sends
        /// Price and a null Price2. Stop and TrailingStop carry the delta box value, and other
        /// types have their extra data cleared. A disabled picker, or one left at its minimum or
        /// maximum bound, means no start or end time.
        /// </summary>
        protected UIOrderDraft GetDraft()
        {
            if (_draft == null)
            {
                if (DesignMode) return null;
                _draft = new UINewOrderDraft();
            }

            if (!(_draft is UIModifyOrderDraft))
            {
                _draft.Side = OrderSide;
                _draft.Contract = SelectedContract;
                Classes.Hub.Orders.SetAccount(_draft, MultiAssetAccountOrBlock.Get(OrderEntry?.AccountOrBlock) ?? Classes.Hub.Accounts.SelectedMultiAssetAob.Value);
            }
            _draft.Quantity = OrderQty;
            _draft.Type = orderTypeCombo.SelectedValue;
            _draft.Flags = orderFlagsCombo.SelectedValue;
            _draft.Price = _draft.Type.GetPriceCount() > 0 ? pedPrice.Price : default(double?);
            _draft.Price2 = _draft.Type.GetPriceCount() > 1 ? pedAux.Price : default(double?);
            if (orderTypeCombo.SelectedValue == OrderType.TrailingStop || orderTypeCombo.SelectedValue == OrderType.Stop)
                Classes.Hub.Orders.SetTrailingStopData(_draft, pedDelta.Price);
            else
                _draft.ClearExtData();

            _draft.Start = (tpStart.TimePickerEnabled && tpStart.UTCValue != tpStart.MinimumTime) ? tpStart.UTCValue : default(DateTime?);
            _draft.End = (tpEnd.TimePickerEnabled && tpEnd.UTCValue != tpEnd.MaximumTime) ? tpEnd.UTCValue : default(DateTime?);

            return _draft;
        }

        /// <summary>
        /// The suggested name is the selected template's text or the draft's text. If the user
        /// cancels the name prompt nothing happens, and reusing an existing name replaces that
        /// template.
        /// </summary>
        private void SaveTemplate(CompoundOrderTemplate orderTemplate)
        {
            var draft = GetDraft();
            if (draft == null)
                throw new Exception("draft cannot be null");

            var globalCompTemplates = Global.GlobalConfig.CompoundOrderTemplates;
            var existingTemplateNames = globalCompTemplates.List.ConvertAll(ot => ot.Name).ToList();
            GetTemplateName(existingTemplateNames, orderTemplate?.ToString() ?? draft.ToString()).IfSome(name => {
                if (existingTemplateNames.Contains(name))
                    globalCompTemplates.RemoveTemplate(name);

                globalCompTemplates.Add(CreateTemplate(name));
                FillTemplates();
            });
        }

        /// <summary>
        /// Reads SelectedContract.Symbol, so a contract must be selected. Picker times are stored
        /// from Value rather than UTCValue, and flags become 0 when none is selected.
        /// </summary>
        private CompoundOrderTemplate CreateTemplate(string name)
        {
            return new CompoundOrderTemplate
            {
                Name = name,
                Contract = SelectedContract.Symbol,
                Side = OrderSide,
                Qty = OrderQty,
                Price = pedPrice.Price,
                Price2 = pedAux.Price,
                Type = orderTypeCombo.SelectedValue,
                Delta = pedDelta.Price,
                StartCancelMode = tpStart.CancelMode,
                EndCancelMode = tpEnd.CancelMode,
                StartDatetime = tpStart.Value,
                EndDatetime = tpEnd.Value,
                Flags = orderFlagsCombo.SelectedItem != null ? (int)orderFlagsCombo.SelectedItem : 0,
            };
        }

        /// <summary>
        /// The action's cases and the combo are filled from the same global list, and the selection
        /// and text are cleared so no template appears chosen.
        /// </summary>
        private void FillTemplates()
        {
            actTemplates.Cases = Global.GlobalConfig.CompoundOrderTemplates.List;
            templateCombo.Items.Clear();
            foreach (CompoundOrderTemplate template in Global.GlobalConfig.CompoundOrderTemplates.List)
                templateCombo.Items.Add(template);

            templateCombo.SelectedValue = null;
            templateCombo.Text = string.Empty;
        }

        private void actSaveTemplate_Click(object sender, EventArgs e)
        {
            SaveTemplate(templateCombo.SelectedItem as CompoundOrderTemplate);
        }

        private void actDeleteTemplate_Click(object sender, EventArgs e)
        {
            DeleteTemplate();
        }

        /// <summary>
        /// Offers the sorted template names with the current selection preselected; an empty result
        /// removes nothing.
        /// </summary>
        private void DeleteTemplate()
        {
            var list = Global.GlobalConfig.CompoundOrderTemplates.List.ConvertAll(ot => ot.Name);
            list.Sort();
            string strCurrentTemplate = string.Empty;
            if (templateCombo.SelectedItem != null)
                strCurrentTemplate = templateCombo.SelectedItem.ToString();

            var templateToRemove = BRIRETO.WinForms.Dialogs.InputBox.ExecuteLocalized("Remove Template", "Select template:", strCurrentTemplate, list, true);
            if (!string.IsNullOrEmpty(templateToRemove))
            {
                Global.GlobalConfig.CompoundOrderTemplates.RemoveTemplate(templateToRemove);
                FillTemplates();
            }
        }

        private void actTemplates_CaseClick(BRIRETO.WinForms.ActionList.Action sender, object Case)
        {
            LoadTemplate((CompoundOrderTemplate)Case);
        }

        /// <summary>
        /// Starts from a fresh new order, which clears any modify state and the cached draft, then
        /// applies the template. Contract and quantity are applied only when the template names a
        /// contract and the client is connected; otherwise the default contract stays. Quantity
        /// follows the contract so the new legs get the template quantity. The side is applied last
        /// so it reaches those legs. Tag records the template for ValidateTemplate.
        /// </summary>
        private void LoadTemplate(CompoundOrderTemplate template)
        {
            actNewOrder.Execute();
            orderFlagsCombo.SelectedItem = (OrderFlags)template.Flags;
            orderTypeCombo.SelectedValue = template.Type;
            tpStart.CancelMode = template.StartCancelMode;
            tpEnd.CancelMode = template.EndCancelMode;
            tpStart.Value = template.StartDatetime;
            tpEnd.Value = template.EndDatetime;
            if (!string.IsNullOrEmpty(template.Contract) && Client.Connection.Aggregate.IsConnected)
            {
                SelectedContract = Client.Contracts.Get(template.Contract);
                OrderQty = template.Qty;
            }
            pedPrice.Price = template.Price;
            pedAux.Price = template.Price2;
            pedDelta.Price = template.Delta;
            OrderSide = template.Side;

            templateCombo.Tag = template;
        }

        /// <summary>
        /// Runs on each action list update. The first field that no longer matches the loaded
        /// template returns early, and the finally block then clears Tag and the combo selection,
        /// so the picker stops naming a template once the ticket diverges. modified is set only
        /// when every field matched. Contract and quantity are compared under the same condition
        /// LoadTemplate used to apply them.
        /// </summary>
        private void ValidateTemplate()
        {
            if (templateCombo.Tag is CompoundOrderTemplate template)
            {
                var modified = false;
                try
                {
                    if ((orderFlagsCombo.SelectedItem as OrderFlags?) != (OrderFlags)template.Flags)
                        return;
                    if (orderTypeCombo.SelectedValue != template.Type)
                        return;
                    if (tpStart.CancelMode != template.StartCancelMode)
                        return;
                    if (tpEnd.CancelMode != template.EndCancelMode)
                        return;
                    if (tpStart.Value != template.StartDatetime)
                        return;
                    if (tpEnd.Value != template.EndDatetime)
                        return;
                    if (!string.IsNullOrEmpty(template.Contract) && Client.Connection.Aggregate.IsConnected)
                    {
                        if (!Equals(SelectedContract, Client.Contracts.Get(template.Contract)))
                            return;

                        if (OrderQty != template.Qty)
                            return;
                    }

                    if (pedPrice.Price != template.Price)
                        return;
                    if (pedAux.Price != template.Price2)
                        return;
                    if (pedDelta.Price != template.Delta)
                        return;

                    modified = true;
                }
                finally
                {
                    if (!modified)
                    {
                        templateCombo.Tag = null;
                        templateCombo.SelectedItem = null;
                    }
                }
            }
        }
         
        /// <summary>
        /// Tag is cleared before loading; LoadTemplate sets it again on success.
        /// </summary>
        private void templateCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            templateCombo.Tag = null;
            if (templateCombo.SelectedItem != null)
                LoadTemplate((CompoundOrderTemplate)templateCombo.SelectedItem);
        }

        /// <summary>
        /// Transmit is allowed only for a new order, and modify only for an existing order that is
        /// neither final nor read-only. Saving a template depends on validity alone, not on the
        /// connection.
        /// </summary>
        private void TicketChanged(object sender, EventArgs eventArgs)
        {
            var connected = Client.Connection.Aggregate.IsConnected;
            var isValid = IsValid() && connected;
            actTransmit.Enabled = isValid && _original == null;
            actModify.Enabled = isValid && _original != null && !_original.IsFinalState && !_original.IsReadOnly;
            actSaveTemplate.Enabled = btnSaveTemplate.Enabled = IsValid();
        }

        /// <summary>
        /// Recomputes state that does not come from ticket edits: connection, cancellability,
        /// whether any template exists, and template matching. The account picker is locked while
        /// an order is being modified.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            var connected = Client.Connection.Aggregate.IsConnected;
            actNewOrder.Enabled = connected;
            actCancel.Enabled = _original != null && !_original.IsFinalState && !_original.IsReadOnly;
            templateCombo.Enabled = connected;
            actDeleteTemplate.Enabled = btnDeleteTemplate.Enabled = Global.GlobalConfig.CompoundOrderTemplates.List.Count > 0;
            ValidateTemplate();
            if (OrderEntry != null)
                OrderEntry.IsAccountOrBlockReadOnly = _original != null;
        }

        /// <summary>
        /// A returned order resets the ticket only when the global ClearOrder setting is on.
        /// </summary>
        private void actTransmit_Click(object sender, EventArgs e)
        {
            if (orderTypeCombo.SelectedIndex == -1)
                orderTypeCombo.SelectedIndex = 0;

            var draft = GetDraft();
            draft.Comments = commentsTextBox.Text;
            var order = SendOrder(draft);

            if (order != null && Global.GlobalConfig.ClearOrder)
                actNewOrder.Execute();
        }

        /// <summary>
        /// Clears modify state and refills every control from the default draft. The default
        /// contract is used only if it is compound. An order type excluded from the combo falls
        /// back to the first item.
        /// </summary>
        private void actNewOrder_Click(object sender, EventArgs e)
        {
            _original = null;
            _draft = null;
            UpdateHeaderText();
            var draft = GetDefaultDraft();
            orderFlagsCombo.SelectedValue = draft.Flags;
            pedPrice.Price = pedAux.Price = 0.0;
            SelectedContract = draft.Contract != null && draft.Contract.IsCompound ? draft.Contract : null;
            pedDelta.Price = 0.0;
            qtyCombo.Value = draft.Quantity;
            lModifying.Visible = false;
            OrderSide = draft.Side;
            tpStart.Value = tpStart.MinimumTime;
            tpEnd.Value = tpEnd.MaximumTime;

            if (orderTypeCombo.ExcludeItems.Contains(draft.Type))
                orderTypeCombo.SelectedIndex = 0;
            else
                orderTypeCombo.SelectedValue = draft.Type;

            IsModificationMode = false;
        }

        /// <summary>
        /// The order being modified is the one cancelled; actionList_Update enables this only for a
        /// live, writable order.
        /// </summary>
        private void actCancel_Click(object sender, EventArgs e)
        {
            Hub.Orders.CancelOrder(_original);
        }

        /// <summary>
        /// Modify failures are shown to the user in a dialog instead of propagating.
        /// </summary>
        private void actModify_Click(object sender, EventArgs e)
        {
            try
            {
                SendOrder(GetDraft());
            }
            catch (Exception exc)
            {
                BRIRETO.WinForms.Dialogs.Messages.MessageDialog.AlertLocalized(FindForm(), "Cannot modify order: {0}", exc.Message);
            }
        }

        private void llAddToQuotes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            QuoteListPanels.AddQuote(null, SelectedContract);
        }

        /// <summary>
        /// FillLegs guarantees at least one leg; the combo font is then applied again to every leg,
        /// and flags start at None.
        /// </summary>
        private void OptionsOrderPanel_Load(object sender, EventArgs e)
        {
            FillLegs();
            foreach (var cc in _legs)
                cc.tbContract.Font = contractCombo.Font;
            orderFlagsCombo.SelectedValue = OrderFlags.None;
        }

        /// <summary>
        /// A nonzero quantity the user already had is kept across the contract change. Only a
        /// quantity of 0 is replaced by the new contract's default; for example, 5 stays 5.
        /// </summary>
        private void contractCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            var qty = qtyCombo.Value;
            bool qtyValueExist = qty != 0;

            SelectedContract = contractCombo.SelectedValue;
            qtyCombo.Value = qtyValueExist ? qty : GetDefaultQty(contractCombo.SelectedValue);
        }

        /// <summary>
        /// Shared by both radio buttons; if neither is checked the side becomes None.
        /// </summary>
        private void rbSell_Click(object sender, EventArgs e)
        {
            OrderSide = rbBuy.Checked ? OrderSide.Buy : rbSell.Checked ? OrderSide.Sell : OrderSide.None;
        }

        private void qtyCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            OrderQty = qtyCombo.Value;
        }

        /// <summary>
        /// Typed text updates the quantity the same way a list selection does.
        /// </summary>
        private void qtyCombo_TextChanged(object sender, EventArgs e)
        {
            qtyCombo_SelectedValueChanged(sender, e);
        }

        /// <summary>
        /// Quantity choices are refilled from the account's futures minimum quantity unless a
        /// modify draft is active. While not modifying, any non-null account change resets the
        /// ticket to a new order, which discards the current entries.
        /// </summary>
        private void SelectedAccount_Changed(IMultiAssetAccountOrBlock value)
        {
            if (value != null && (_draft == null || _draft is UINewOrderDraft))
                qtyCombo.Fill(value.GetMinQty(AssetClasses.Futures));

            if (_original == null && value != null)
                actNewOrder.Execute();
        }

        /// <summary>
        /// A change in allocation blocks is handled as a change of the current account.
        /// </summary>
        private void AllocationBlocksPropertyChanged(IReadOnlyList<IAllocationBlock> value)
        {
            SelectedAccount_Changed(Hub.Accounts.SelectedMultiAssetAob.Value);
        }

        /// <summary>
        /// Backing field for OrderQty; starts at 0.
        /// </summary>
        private int _qty;

        /// <summary>
        /// This ticket supports futures only.
        /// </summary>
        public override IEnumerable<AssetPolicyType> SupportedUIAssets { get { yield return AssetPolicyType.Futures; } }

        /// <summary>
        /// The contract combo accepts only the spread kinds and rate futures that the asset class
        /// policy also allows. Templates are reloaded here.
        /// </summary>
        public override void SetUIAssetClass(AssetPolicyType assetClass)
        {
            base.SetUIAssetClass(assetClass);
            contractCombo.ContractKindFilter = Tools.Intersect(
                new[] {ContractKind.Spread, ContractKind.AutoSpread, ContractKind.RollSpread, ContractKind.RateFutures},
                AssetClassConditions.GetPolicy(assetClass).ContractKinds);
            FillTemplates();
        }

        #region IShowOrderDraft Implementation

        /// <summary>
        /// Only the draft's contract is taken.
        /// </summary>
        public void ShowOrderDraft(UIOrderDraft orderDraft)
        {
            SelectedContract = orderDraft.Contract;
        }

        #endregion IShowOrderDraft Implementation

        public IEnumerable<ContractKind> SupportedContractKindsForPopulating
        {
            get
            {
                yield return ContractKind.Spread;
                yield return ContractKind.AutoSpread;
                yield return ContractKind.RollSpread;
            }
        }

        #region IUISpreadPanel Implementation

        /// <summary>
        /// The whole strategy contract counts as one leg slot.
        /// </summary>
        internal override int LegCount { get { return 1; } }

        /// <summary>
        /// The leg index is ignored, and an unsupported contract leaves the combo unchanged.
        /// </summary>
        internal override void SetLegContract(int leg, IContract contract)
        {
            if (IsContractSupported(contract))
            {
                contractCombo.SelectedValue = contract;
            }
        }

        #endregion IUISpreadPanel Implementation

        #region GUI Handlers

        private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePriceControlsVisibility();
        }

        #endregion GUI Handlers

        /// <summary>
        /// The price box shows for types needing at least one price, and the second price box for
        /// types needing two. The label reads "Stop:" whenever the type name contains Stop, so
        /// TrailingStop gets "Stop:" along with the delta box.
        /// </summary>
        private void UpdatePriceControlsVisibility()
        {
            lblPrice.Visible = (pedPrice.Visible = (Client.Orders.Drafts.GetPriceCount(orderTypeCombo.SelectedValue) > 0));
            lblPrice2.Visible = (pedAux.Visible = (Client.Orders.Drafts.GetPriceCount(orderTypeCombo.SelectedValue) > 1));
            lblPrice.Text = orderTypeCombo.SelectedValue.ToString().Contains("Stop") ? "Stop:" : "Limit:";
            lbDelta.Visible = pedDelta.Visible = (orderTypeCombo.SelectedValue == OrderType.Stop || orderTypeCombo.SelectedValue == OrderType.TrailingStop);
        }

        /// <summary>
        /// Public entry that resets the ticket to a new order, as the New action does.
        /// </summary>
        public override void NewOrder()
        {
            actNewOrder_Click(null, EventArgs.Empty);
        }
    }
}
