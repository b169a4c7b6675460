/*
 * Runs an order ticket that enters and modifies user-defined multi-leg strategy orders on futures,
 * or a plain single-contract order when no strategy applies. Setting TicketProperty picks a
 * compound type and rebuilds the candidate strategies; SelectedStrategy then drives the leg rows
 * held by CompoundLegs, the pricer and the rules text. Edits flow through LegChanged, which is
 * guarded by a shared InterlockedCounter so that updates made by code don't re-enter it.
 * GetSerializableDraft and GetDraft turn the controls back into a draft for sending, for
 * validation and for templates. Showing an existing order switches the panel into modify mode
 * until that order finishes or a new order is started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Domain.Strategies;
using BRIRETO.Clients.WinForms.Values;
using BRIRETO.Domain.Common;
using BRIRETO.Utils;
using BRIRETO.Utils.Interlocked;
using BRIRETO.WinForms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Api.Orders.Versions;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using Resource = BRIRETO.Clients.WinForms.Properties.Resources;
using StrategyInfoResource = BRIRETO.Clients.WinForms.Properties.StrategyInfoResources;
using static LanguageExt.Prelude;
using CustomCompoundLegSerializable = BRIRETO.Clients.WinForms.Classes.OrderDraftSerializable.CustomCompoundSerializable.CustomCompoundLegSerializable;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
	[BusinessPanel("User-Defined Strategy Order Entry", MultipleMode = MultipleMode.Single, TabHeader = "Strategy", SuperCategory = "Order Tickets", Order = 30)]
	[CustomCompoundOrderPanel]
	public class CustomCompoundOrderPanel : MultiAssetTicket, IShowOrderDraft, IShowOrder
	{
		/// <summary>
		/// Three-state setting: Unchecked turns suggestions off, and Checked or Indeterminate are
		/// passed to SuggestContracts as true or false.
		/// </summary>
		[XmlSerializable]
		public CheckState SuggestContracts
		{
			get { return cbSuggestFirstContract.CheckState; }
			set { cbSuggestFirstContract.CheckState = value; }
		}

		/// <summary>
		/// Leg rows built from the side, contract and quantity controls laid out in tlPanel.
		/// </summary>
		private readonly CompoundLegs _legs;
		private CompoundType _compoundType;
		/// <summary>
		/// Draft reused by GetDraft; it is a UIModifyOrderDraft while an order is being modified,
		/// otherwise a UINewOrderDraft.
		/// </summary>
		private UIOrderDraft _draft;
		/// <summary>
		/// Non-null exactly while in modify mode; IsInModify, the header text and action enabling
		/// all read it.
		/// </summary>
		private IOrder _originalOrder;
		/// <summary>
		/// Non-zero while code is changing legs; LegChanged returns early in that case so that
		/// change events raised by the code are ignored.
		/// </summary>
		private readonly InterlockedCounter _updateCounter = new InterlockedCounter();
		/// <summary>
		/// Contract whose price was last copied into pedLimit; UpdateContractPrices skips repricing
		/// while leg 1 still shows this contract.
		/// </summary>
		private IContract _lastPriceUpdatedContract;
		private readonly List<SuggestedStrategyPolicy> _strategies = new List<SuggestedStrategyPolicy>();
		/// <summary>
		/// Sizes of the Order Entry combos borrowed in OnTicketShow; indexes 0 and 1 are restored
		/// in OnTicketHide.
		/// </summary>
		private readonly List<Size> _storedSizes = new List<Size>();
		private TicketUpdateMonitor _ticketUpdateMonitor;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gbOrderSpec;
		private OrderTimeEditor orderTimeEditor;
		private OrderSideCombo cbSide4;
		private OrderSideCombo cbSide3;
		private OrderSideCombo cbSide2;
		private OrderSideCombo cbSide1;
		private ContractLookup contractLookup4;
		private ContractLookup contractLookup3;
		private ContractLookup contractLookup2;
		private ContractLookup contractLookup1;
		private System.Windows.Forms.NumericUpDown edQty3;
		private System.Windows.Forms.NumericUpDown edQty2;
		private System.Windows.Forms.NumericUpDown edQty1;
		private System.Windows.Forms.NumericUpDown edQty4;
		private PriceEditBox pedLimit;
		private OrderFlagsCombo cbOrderFlags;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Button btNewOrder;
		private System.Windows.Forms.Button btTransmit;
		private ActionGroup groupGeneral;
		private BRIRETO.WinForms.ActionList.Action actTransmit;
		private BRIRETO.WinForms.ActionList.Action actModify;
		private BRIRETO.WinForms.ActionList.Action actNewOrder;
		private BRIRETO.WinForms.ActionList.Action actCancel;
		private ActionGroup groupTemplates;
		private BRIRETO.WinForms.ActionList.Action actSaveTemplate;
		private BRIRETO.WinForms.ActionList.Action actDeleteTemplate;
		private BRIRETO.WinForms.ActionList.Action actTemplates;
		private System.Windows.Forms.Button btnDeleteTemplate;
		private System.Windows.Forms.Button btnSaveTemplate;
		private System.Windows.Forms.ComboBox templateCombo;
		private System.Windows.Forms.Label lblTemplate;
		private EquityOptionsPricer equityOptionsPricer;
		private System.Windows.Forms.Label label7;
		private OrderTypeCombo orderTypeCombo;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox cbLockPrice;
		private System.Windows.Forms.GroupBox gbRules;
		private System.Windows.Forms.LinkLabel llMoreInfo;
		private ScrollableRichTextBox rtbRules;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button btModifyOrder;
		private System.Windows.Forms.TableLayoutPanel tlPanel;
		private System.Windows.Forms.Panel commentsPanel;
		private System.Windows.Forms.TextBox commentsTextBox;
		private System.Windows.Forms.Label commentsLabel;
		private System.Windows.Forms.CheckBox cbSuggestFirstContract;
		private System.Windows.Forms.GroupBox gbSide;
		private System.Windows.Forms.TableLayoutPanel pnlSide;
		private System.Windows.Forms.RadioButton rbBuy;
		private System.Windows.Forms.RadioButton rbSell;
		private AccountSelector accountSelector;
		private System.Windows.Forms.Label lModifying;
		private System.Windows.Forms.TableLayoutPanel tblDisclaimer;
		private System.Windows.Forms.Label lblDisclaimerReference;
		private System.Windows.Forms.Label lblDisclaimer;

		public CustomCompoundOrderPanel()
		{
			InitializeComponent();
			_legs = new CompoundLegs(this, tlPanel.Controls);

			if (!ControlHelper.IsTDM)
			{
				commentsPanel.Visible = false;
				// With the comments panel hidden, the panel and its minimum height shrink by the
				// panel's 27 pixels.
				Height -= 27;
				MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height - 27);
			}

			UIAssetClass = AssetPolicyType.Futures;
			cbOrderFlags.UpdateAssetClass(AssetPolicy);
			orderTypeCombo.UpdateAssetClass(AssetPolicy);

			// Only Limit and Market remain selectable; every other OrderType value is excluded
			// from the combo.
			List<OrderType> excludedOrderTypes = new List<OrderType>();
			foreach (OrderType orderType in Enum.GetValues(typeof(OrderType)))
			{
				if (orderType != OrderType.Limit && orderType != OrderType.Market)
					excludedOrderTypes.Add(orderType);
			}

			orderTypeCombo.ExcludeItems = excludedOrderTypes;
			FillTemplates();
			rtbRules.BackColor = gbRules.BackColor;
			rtbRules.LinkToolTipRequest += rtbRules_LinkToolTipRequest;
			// TickedUpdated is invoked by the monitor to refresh the transmit, cancel and
			// save-template actions.
			_ticketUpdateMonitor = new TicketUpdateMonitor(this, TickedUpdated);
		}

		public override bool IsEnabled => CustomCompoundOrderPanelAttribute.IsAccessible();

		public override UITicketType TicketType => UITicketType.UDS;

		protected sealed override string HeaderAssetPart => "Spread";

		protected override string GetHeaderText() => _originalOrder != null ? Resources.Localize("Modifying #{0}", _originalOrder.TicketNumber) : base.GetHeaderText();

		private bool IsBuy => rbBuy.Checked;

		public override string TicketProperty
		{
			get { return base.TicketProperty; }
			set
			{
				// Guard: setting the same value again would otherwise reset the whole ticket
				// through NewOrderInternal.
				if (base.TicketProperty == value) return;

				base.TicketProperty = value;
				// An unparsable value gives the default compound type, which leaves _strategies
				// empty and SelectedStrategy null, so the ticket falls back to simple mode.
				_compoundType = ParseCompoundType(value);
				_strategies.Clear();
				if (_compoundType != default(CompoundType))
				{
					foreach (var strategyPolicy in StrategyPolicyHolder.GetPolicy(_compoundType.ToStrategies()))
					{
						_strategies.Add(new SuggestedStrategyPolicy(strategyPolicy));
					}
				}

				NewOrderInternal();
			}
		}

		public override StrategyType TicketStrategyType
		{
			get { return base.TicketStrategyType; }
			set
			{
				if (base.TicketStrategyType == value) return;

				base.TicketStrategyType = value;
				// Rebuilds the leg controls for the newly matched strategy and rechecks the
				// contracts already entered.
				UpdateStrategyType(true);
			}
		}

		/// <summary>
		/// Offers each supported compound type by its description text, which ParseCompoundType
		/// accepts back.
		/// </summary>
		public override string[] AvailableTicketProperties
			=> StrategyPolicyHolder.SupportedCompoundTypes.Select(t => t.ToApi()).Select(FormatCompoundType).ToArray();

		public override bool CustomOptionType => SelectedStrategy == null ? base.CustomOptionType : SelectedStrategy.StrategyType != StrategyType.None;

		protected override IEnumerable<ContractLookup> ContractSelectorsForSubscription => _legs.StrategyLegs.Select(l => l.ContractControl);

		/// <summary>
		/// Valid only if draft validation reports no errors and, in strategy mode, the legs pass
		/// the strategy's own check.
		/// </summary>
		private bool IsValid => GetDraft().Validate(Client).IsEmpty()
								&& (SelectedStrategy == null || SelectedStrategy.Check(_legs.StrategyLegs).IsOK);

		private bool IsInModify => _originalOrder != null;

		public IEnumerable<ContractKind> SupportedContractKindsForPopulating
		{
			get { yield return ContractKind.CustomCompound; }
		}

		public void ShowOrderDraft(UIOrderDraft orderDraft)
		{
			// Leaves modify mode first so that the shown draft starts a new order.
			if (IsInModify)
			{
				actNewOrder.Execute();
			}

			Initialize(orderDraft);
		}

		/// <summary>
		/// Accepts either an enum name or a description text, ignoring case. For example, the text
		/// from AvailableTicketProperties fails TryParse and is then matched in the loop; null,
		/// empty or unknown text gives default(CompoundType).
		/// </summary>
		static CompoundType ParseCompoundType(string s)
		{
			if (string.IsNullOrEmpty(s))
				return default(CompoundType);

			if (GFEnum<CompoundType>.TryParse(s, true, out var type))
				return type;

			foreach (var t in GFEnum<CompoundType>.GetValues())
			{
				if (string.Compare(FormatCompoundType(t), s, StringComparison.OrdinalIgnoreCase) == 0)
					return t;
			}

			return default(CompoundType);
		}

		internal static string FormatCompoundType(CompoundType c)
		{
			return BRIRETO.Domain.Common.Tools.GetEnumDescription(c);
		}

		#region Event's handlers

		protected override void OnLoad(EventArgs e)
		{
			// opened on its own (View > Order Tickets), no Order Entry shows it: it takes the first strategy, as an Order Entry does (before
			// its legs' lookups are taken for the price subscriptions), and sets up its legs and account selector as OnTicketShow does
			if (OrderEntry == null && TicketProperty == null)
			{
				TicketProperty = AvailableTicketProperties.FirstOrDefault();
				_legs.InitializeControls(AssetPolicyType.Futures, GetSymbolColor);
				accountSelector.AssetPolicyType = UIAssetClass;
			}
			base.OnLoad(e);
			InitializeControls();
		}

		protected override void OnShow()
		{
			// Event subscriptions made here are removed in OnHide, so they are active only while
			// the panel is shown.
			base.OnShow();
			UpdateSideSelector();
			Hub.Instance.SelectedContract.PropertyChanged += SelectedContractPropertyChanged;
			Hub.Instance.SelectedPosition.PropertyChanged += SelectedPositionPropertyChanged;
			Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
			Client.Orders.OrderStateChanged += TalriTia_OnOrderStateChanged;
			Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
			Client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;
		}

		internal override void OnTicketShow(OrderEntry orderEntry)
		{
			base.OnTicketShow(orderEntry);
			// Hides the entry's top panel and moves its type and option-type combos onto this
			// panel. The first combo spans leg 1 from the contract lookup to the quantity box, the
			// second sits over the Transmit button, and the first takes focus. Original sizes are
			// kept in _storedSizes so OnTicketHide can put them back.
			orderEntry.topPanel.Visible = false;
			_storedSizes.Clear();

			var leg1Controls = _legs[0];
			var tlPanelX = tlPanel.Left;
			var controls = new Control[] { orderEntry.cbType, orderEntry.cbOptionType };
			var sizes = new[]
			{
				new { Left = leg1Controls.ContractControl.Left + tlPanelX, Width = leg1Controls.QtyControl.Right - leg1Controls.ContractControl.Left },
				new { Left = btTransmit.Left, Width = btTransmit.Width }
			};
			for (var i = 0; i < controls.Length; i++)
			{
				var control = controls[i];
				var size = sizes[i];
				_storedSizes.Add(control.Size);
				control.Dock = DockStyle.None;
				control.Parent = this;
				control.Top = control.Margin.Top;
				control.Left = size.Left;
				control.Width = size.Width;
				if (i == 0)
				{
					control.Focus();
				}
			}

			// Leg controls and the account selector are set up here, after the host has shown the
			// ticket; OnLoad does the same when no Order Entry hosts the panel.
			_legs.InitializeControls(AssetPolicyType.Futures, GetSymbolColor);
			accountSelector.AssetPolicyType = UIAssetClass;
		}

		protected override void OnHide()
		{
			Hub.Instance.SelectedContract.PropertyChanged -= SelectedContractPropertyChanged;
			Hub.Instance.SelectedPosition.PropertyChanged -= SelectedPositionPropertyChanged;
			Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
			Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
			Client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
			Client.Connection.Aggregate.Disconnected -= TalriTia_OnDisconnected;

			base.OnHide();
		}

		internal override void OnTicketHide(OrderEntry orderEntry)
		{
			base.OnTicketHide(orderEntry);
			var controls = new Control[] { orderEntry.cbType, orderEntry.cbOptionType };
			for (var i = 0; i < controls.Length; i++)
			{
				var control = controls[i];
				// This appends a second pair of sizes; the lookup below reads indexes 0 and 1, the
				// sizes captured in OnTicketShow.
				_storedSizes.Add(control.Size);

				control.Dock = DockStyle.Left;
				control.Parent = orderEntry.assetTypePanel;
				control.Size = _storedSizes[i];
				// Docks the combos back at child positions 1 and 3 of assetTypePanel, then copies
				// the chosen account to the host.
				orderEntry.assetTypePanel.Controls.SetChildIndex(control, i * 2 + 1);
			}

			orderEntry.AccountOrBlock = accountSelector.AccountOrBlock.ValueUnsafe();
			orderEntry.topPanel.Visible = true;
		}

		private void TalriTia_OnDisconnected(ITalriTia a, DisconnectedEventArgs b)
		{
			// Drops back to the single-leg layout when the connection is lost.
			_legs.UpdateControls(null);
		}

		/// <summary>
		/// Selecting an open position fills a market exit order for its contract, unless the
		/// position is flat, the contract is missing or unsupported, or an order is being modified.
		/// </summary>
		private void SelectedPositionPropertyChanged(IPositionWrapper value)
		{
			if (APITools.IsFlat(value) || IsInModify || value.Contract == null)
			{
				return;
			}
			if (IsContractSupported(value.Contract))
			{
				PopulateSimpleExitOrder(value.Contract, value.Net.Volume);
			}
		}

		/// <summary>
		/// Starts from the current time settings, clears any compound definition and closes the
		/// net. For example, net = -3 gives the side GetCloseSide(true) returns and a quantity of
		/// 3.
		/// </summary>
		private void PopulateSimpleExitOrder(IContract contract, int net)
		{
			var draft = GetSerializableDraft();
			draft.CustomCompoundDefinition = null;
			draft.ResolvedContract = contract;
			draft.Side = APITools.GetCloseSide(net <= 0);
			draft.Quantity = Math.Abs(net);
			draft.Type = OrderType.Market;
			InitializeFromSerializableDraft(draft, false);
		}

		private void TalriTia_OnOrderStateChanged(ITalriTia a, OrderStateChangedEventArgs e)
		{
			// Once the order being modified reaches a final state, the ticket resets to a new
			// order.
			if (IsOrderInModify(e.Order) && e.Order.IsFinalState)
			{
				NewOrder();
			}
		}
		private void TalriTia_OnCommandUpdated(ITalriTia a, CommandUpdatedEventArgs e)
		{
			// The ticket also resets as soon as a command on the modified order becomes active.
			if (IsOrderInModify(e.Order) && e.Command.State == CommandState.Active)
			{
				NewOrder();
			}
		}

		private bool IsOrderInModify(IOrder order)
		{
			return IsInModify && Equals(order, _originalOrder);
		}

		#endregion

		public override void NewOrder() => actNewOrder_Click(null, EventArgs.Empty);

		/// <summary>
		/// Clears modify state and starts a fresh draft. In simple mode it loads the default draft;
		/// in strategy mode it keeps the legs and resets price to 0, type to Market, side to Buy
		/// and flags to the default draft's flags, or to the first flag if that value isn't listed.
		/// </summary>
		private void NewOrderInternal()
		{
			_originalOrder = null;
			_draft = new UINewOrderDraft();
			orderTypeCombo.Enabled = gbOrderSpec.Enabled = orderTimeEditor.Enabled = gbSide.Enabled = true;
			cbLockPrice.Checked = false;

			var defaultDraft = GetDefaultDraft();
			if (SelectedStrategy == null)
			{
				Initialize(defaultDraft);
			}
			else
			{
				UpdateStrategyType(validateContracts: true);
				pedLimit.Price = 0;
				orderTypeCombo.SelectedValue = OrderType.Market;
				rbBuy.Checked = true;
				cbOrderFlags.SelectedValue = defaultDraft.Flags;
				if (cbOrderFlags.Items.Count > 0 && cbOrderFlags.SelectedIndex < 0)
					cbOrderFlags.SelectedIndex = 0;
			}

			orderTimeEditor.Clear();
			UpdateHeaderText();

			UpdateModifyingLabel(isNewOrder: true);
		}

		private void UpdateModifyingLabel(bool isNewOrder)
		{
			lModifying.Text = isNewOrder ? string.Empty : GetHeaderText();
			lModifying.Visible = !isNewOrder;
		}

		private void Initialize(UIOrderDraft draft, bool userDraftPrice = false)
		{
			InitializeFromSerializableDraft(new OrderDraftSerializable(draft), userDraftPrice);
		}

		/// <summary>
		/// If the draft carries a different compound type while the panel sits in an Order Entry
		/// with a strategy, the entry's ticket type is switched to that type. The layout is
		/// refreshed before either the single leg or the compound legs are filled.
		/// </summary>
		private void InitializeFromSerializableDraft(OrderDraftSerializable draft, bool useDraftPrice)
		{
			var compoundType = GetCustomCompoundType(draft);
			var orderEntry = OrderEntry;
			if (orderEntry != null && compoundType != default(CompoundType) && compoundType != _compoundType && SelectedStrategy != null)
			{
				orderEntry.TicketType = new ExtUITicketType { TicketType = TicketType, Property = FormatCompoundType(compoundType) };
			}

			UpdateStrategyType();

			if (draft.CustomCompoundDefinition == null)
			{
				FillSimpleLeg(draft, useDraftPrice);
			}
			else
			{
				FillCompoundLeg(draft);
			}
		}

		public ExtUITicketType GetTicketType(IOrder order)
		{
			var compoundType = GetCustomCompoundType(order);
			return new ExtUITicketType { TicketType = TicketType, Property = FormatCompoundType(compoundType) };
		}

		private static CompoundType GetCustomCompoundType(OrderDraftSerializable draft)
		{
			return draft?.CustomCompoundDefinition?.CompoundType ?? default(CompoundType);
		}

		public static CompoundType GetCustomCompoundType(IOrder order)
		{
			return order?.Contract?.CompoundType ?? default(CompoundType);
		}

		private void FillCompoundLeg(OrderDraftSerializable draft)
		{
			cbOrderFlags.SelectedValue = draft.Flags;
			orderTimeEditor.FillTicket(draft);
			// Any non-market type is shown as Limit, and the price is locked so that later quote
			// updates don't overwrite the loaded price.
			orderTypeCombo.SelectedValue = draft.Type == OrderType.Market ? OrderType.Market : OrderType.Limit;
			(draft.Side == OrderSide.Buy ? rbBuy : rbSell).Checked = true;

			cbLockPrice.Checked = draft.Type != OrderType.Market;
			pedLimit.Price = draft.Price ?? 0;

			_legs.UpdateControls(SelectedStrategy);
			_legs.SetDraftValues(draft.CustomCompoundDefinition.Legs);
			_legs.SetMode(draft.CustomCompoundDefinition.Legs, draft.IsModifyDraft ? CompoundLeg.Mode.Modify : CompoundLeg.Mode.New);
		}

		private void FillSimpleLeg(OrderDraftSerializable draft, bool useDraftPrice)
		{
			// Single-leg fill: leg 0 gets the draft's side, quantity and contract. The draft price
			// is applied only when asked, and it is recorded as the last repriced contract so
			// UpdateContractPrices won't replace it.
			_legs.UpdateControls(null);
			_legs[0].SetMode(draft.IsModifyDraft ? CompoundLeg.Mode.Modify : CompoundLeg.Mode.New);
			_legs.SetDraftValues(new[]
			{
				new OrderDraftSerializable.CustomCompoundSerializable.CustomCompoundLegSerializable
				{
					Side = draft.Side,
					Quantity = draft.Quantity,
					ResolvedContract = draft.ResolvedContract
				}
			});
			if (useDraftPrice)
			{
				_lastPriceUpdatedContract = draft.ResolvedContract;
				SetPrices(draft.ResolvedContract, draft.Price ?? 0);
			}

			orderTimeEditor.FillTicket(draft);
		}

		private void SetControlsLayout(bool isSimple)
		{
			// Simple mode hides the pricer, the order spec group and the first quantity box.
			equityOptionsPricer.Visible = gbOrderSpec.Visible = !isSimple;
			edQty1.Visible = !isSimple;
		}

		/// <summary>
		/// Refreshes the cached draft from the controls on every call. Comments are copied only
		/// into new drafts, and a modify draft returns before the account is set, so it keeps the
		/// order's own account.
		/// </summary>
		protected UIOrderDraft GetDraft()
		{
			if (_draft == null)
			{
				_draft = new UINewOrderDraft();
			}

			GetSerializableDraft().ToDraft(_draft);
			if (_draft is UINewOrderDraft)
			{
				_draft.Comments = commentsTextBox.Text;
			}
			if (_draft is UIModifyOrderDraft)
			{
				return _draft;
			}

			accountSelector?.AccountOrBlock.IfSome(accountOrBlock => Hub.Orders.SetAccount(_draft, accountOrBlock));

			return _draft;
		}

		/// <summary>
		/// Without a strategy, only the time fields are filled. In strategy mode the compound
		/// definition carries the legs, the overall quantity is 1 and a Market order carries price
		/// 0.
		/// </summary>
		private OrderDraftSerializable GetSerializableDraft()
		{
			var draft = new OrderDraftSerializable();
			orderTimeEditor.FillDraft(draft);

			if (SelectedStrategy == null)
				return draft;

			draft.CustomCompoundDefinition = new OrderDraftSerializable.CustomCompoundSerializable { CompoundType = _compoundType };
			draft.Quantity = 1;
			draft.Type = orderTypeCombo.SelectedValue;
			draft.Price = draft.Type == OrderType.Market ? 0 : pedLimit.Price;
			draft.Side = IsBuy ? OrderSide.Buy : OrderSide.Sell;
			draft.Flags = cbOrderFlags.SelectedValue;
			draft.ExecInst = ExecInst.NotReported;
			draft.CustomCompoundDefinition.Legs.AddRange(_legs.GetDraftValues(SelectedStrategy));
			return draft;
		}

		private void InitializeControls()
		{
			// pedLimit starts with fixed generic parameters until a contract supplies its own.
			pedLimit.setParameters(2, 0, 0.01, 0);
			cbLockPrice.Checked = false;
			NewOrderInternal();
			UpdateControls();
			LegChanged();
		}

		private void UpdateControls()
		{
			cbLockPrice.Enabled = pedLimit.Enabled = orderTypeCombo.SelectedValue == OrderType.Limit;
		}

		/// <summary>
		/// Reacts to a change on one leg: finds the leg from the control name, rechecks the legs,
		/// refreshes the pricer and rules, and suggests contracts. The counter scope keeps changes
		/// made by those steps from calling back in.
		/// </summary>
		private void LegChanged(string controlName = null, bool validateContracts = false)
		{
			if (!_updateCounter.Zero || SelectedStrategy == null)
			{
				return;
			}
			using (CounterUpdater.Use(_updateCounter))
			{
				var leg = GetLegIndex(controlName);
				if (leg >= LegCount)
				{
					return;
				}

				_legs.CheckLegs(SelectedStrategy, leg, validateContracts);

				equityOptionsPricer.UpdatePricer(_legs.GetPricerItems(), SelectedStrategy);
				UpdateRulesDescription();
				DoSuggestContracts(leg);
			}
		}

		/// <summary>
		/// Reads the leg from the last character of a control name. For example, "contractLookup3"
		/// gives 3 - 1 = 2 and "edQty1" gives 0, while null or empty gives leg 0. Only single-digit
		/// suffixes work.
		/// </summary>
		private static int GetLegIndex(string controlName)
		{
			return string.IsNullOrEmpty(controlName) ? 0 : int.Parse(controlName.Last().ToString()) - 1;
		}

		private void TalriTia_OnPriceChanged(ITalriTia a, PriceChangedEventArgs e)
		{
			// Only quotes for contracts this ticket subscribed to trigger repricing.
			if (SubscribedContracts.Contains(e.Contract))
			{
				equityOptionsPricer.UpdatePricer();
				UpdateContractPrices();
			}
		}

		private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateControls();
			UpdateContractPrices();
			SetTabOrderBehavior();

		}

		void SetTabOrderBehavior()
		{
			// The flags combo is skipped by Tab when the order type is Market.
			cbOrderFlags.TabStop = orderTypeCombo.SelectedValue != OrderType.Market;
		}

		private void contractLookup_SelectedValueChanged(object sender, EventArgs e)
		{
			LegChanged(((Control)sender).Name, validateContracts: true);
			// Only leg 1's contract feeds the limit price.
			if (sender != contractLookup1) return;
			UpdateContractPrices();
		}

		/// <summary>
		/// Derives the suggested limit price. Without a strategy, a sell uses the bid and a buy
		/// uses the ask, falling back to the last price when that quote is zero; for example, a
		/// sell with bid 0 and last 101.5 gives 101.5. With a strategy and a Limit type, it uses
		/// the pricer's ask for buy or bid for sell. For a non-limit type, a null contract is
		/// passed so pedLimit gets generic parameters.
		/// </summary>
		private void UpdateContractPrices()
		{
			var contract = contractLookup1.SelectedValue;
			tblDisclaimer.Visible = contract != null;
			if (Equals(contract, _lastPriceUpdatedContract))
			{
				return;
			}

			var newPrice = 0.0;

			if (SelectedStrategy == null)
			{
				var price = contract?.CurrentPrice;
				if (price != null)
				{
					newPrice = !cbSide1.SelectedValue.IsBuySide()
						? Math.Abs(price.BidPrice) > double.Epsilon
							? price.BidPrice
							: price.LastPrice
						: Math.Abs(price.AskPrice) > double.Epsilon
							? price.AskPrice
							: price.LastPrice;
					_lastPriceUpdatedContract = contract;
				}
			}
			else if (orderTypeCombo.SelectedValue == OrderType.Limit)
			{
				newPrice = cbSide1.SelectedValue.IsBuySide() ? equityOptionsPricer.Ask : equityOptionsPricer.Bid;
			}

			if (contract == null)
			{
				_lastPriceUpdatedContract = null;
			}

			SetPrices(orderTypeCombo.SelectedValue == OrderType.Limit ? contract : null, newPrice);
		}

		private void SetPrices(IContract contract, double price)
		{
			if (contract == null)
			{
				pedLimit.setParameters(2, 0, 0.01, price);
				cbLockPrice.Checked = false;
				return;
			}
			// When the price is locked, only the contract's parameters change and the typed price
			// stays.
			pedLimit.setParameters(contract, cbLockPrice.Checked ? pedLimit.Price : price);
		}

		private void edQty_ValueChanged(object sender, EventArgs e)
		{
			LegChanged(((Control)sender).Name);
		}

		private void cbSide1_SelectedIndexChanged(object sender, EventArgs e)
		{
			_legs.SetSides(SelectedStrategy, cbSide1.SelectedValue);
			// Changing leg 1's side flips the other legs through SetSides and forces a reprice,
			// since buy and sell take different quote sides.
			_lastPriceUpdatedContract = null;

			LegChanged();
			UpdateContractPrices();
		}

		private void cbSimpleOrderFlags_SelectedValueChanged(object sender, EventArgs e)
		{
			orderTimeEditor.ShowEndDate = cbOrderFlags.Visible && cbOrderFlags.SelectedValue == OrderFlags.GTD;
		}

		private void equityOptionsPricer_BidAskClicked(object sender, BidAskClickedHandlerEventArgs e)
		{
			if (!IsInModify)
			{
				// The type combo is disabled in modify mode, so the type is only switched for new
				// orders; the clicked price is locked in either way.
				orderTypeCombo.SelectedValue = OrderType.Limit;
			}
			cbLockPrice.Checked = true;
			pedLimit.Price = e.Price;
		}

		private void cbLockPrice_CheckedChanged(object sender, EventArgs e)
		{
			// Detached while repricing so that the programmatic price change doesn't re-lock the
			// price through pedLimit_TextChanged.
			pedLimit.TextChanged -= pedLimit_TextChanged;

			if (!cbLockPrice.Checked)
				UpdateContractPrices();

			pedLimit.TextChanged += pedLimit_TextChanged;
		}

		private void pedLimit_TextChanged(object sender, EventArgs e)
		{
			// Any text change, typed or set by code while attached, locks the price against
			// automatic updates.
			cbLockPrice.Checked = true;
		}

		#region ActionList

		private void actNewOrder_Click(object sender, EventArgs e)
		{
			// Clearing the legs inside the counter scope keeps each cleared control from
			// triggering LegChanged.
			using (CounterUpdater.Use(_updateCounter))
			{
				_legs.ClearValues();
			}
			NewOrderInternal();
			IsModificationMode = false;
		}

		private void actCancel_Click(object sender, EventArgs e)
		{
			Hub.Orders.CancelOrder(_originalOrder);
		}

		private void SendOrder(object sender, EventArgs e)
		{
			var draft = GetDraft();
			// The panel resets only if the user confirms and the send returns a result. Both
			// Transmit and Modify use this handler; the draft type decides which is sent.
			if (ConfirmDraft(draft) && Hub.Orders.SendOrder(draft) != null)
			{
				NewOrder();
			}
		}

		private bool ConfirmDraft(UIOrderDraft draft)
		{
			return CompoundOrderPreviewDialog.Confirm(ref Global.GlobalConfig.Alerts.ConfirmationCustomCompoundOrder, draft) == DialogResult.OK;
		}

		private void TickedUpdated(object sender, EventArgs eventArgs)
		{
			var connectedAndValid = Client.Connection.Aggregate.IsConnected && IsValid;
			actTransmit.Enabled = connectedAndValid && !IsInModify;
			// Cancel needs modify mode and an order that is neither final nor read-only.
			actCancel.Enabled = connectedAndValid && IsInModify && !_originalOrder.IsFinalState && !_originalOrder.IsReadOnly;
			actSaveTemplate.Enabled = connectedAndValid;
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			actNewOrder.Enabled = Client.Connection.Aggregate.IsConnected;
			actModify.Enabled = _originalOrder != null && !_originalOrder.IsFinalState && !_originalOrder.IsReadOnly;
			templateCombo.Enabled = Client.Connection.Aggregate.IsConnected;
			actDeleteTemplate.Enabled = Global.GlobalConfig.CompoundEquityTemplates.List.Count > 0;
			// Runs on each action-list update. A selected template is deselected once the ticket
			// no longer matches its spec, but not while the list is open or contracts are still
			// resolving.
			if (templateCombo.SelectedItem != null && !templateCombo.DroppedDown && !ContractResolver.InProgress)
			{
				var orderTemplate = (OrderTemplate)templateCombo.SelectedItem;
				if (!IsEqualsOrders(orderTemplate.OrderSpecs, new[] { GetSerializableDraft() }))
					templateCombo.SelectedItem = null;
			}
			accountSelector.IsReadOnly = _originalOrder != null;
		}

		#endregion

		#region Private helpers

		/// <summary>
		/// Returns the strategy whose type equals TicketStrategyType, otherwise the first
		/// candidate, or null when there are none, which means simple mode.
		/// </summary>
		private SuggestedStrategyPolicy SelectedStrategy
		{
			get
			{
				SuggestedStrategyPolicy ret = null;
				foreach (var strategy in Strategies)
				{
					if (ret == null) ret = strategy;
					if (strategy.StrategyType == TicketStrategyType)
						return strategy;
				}

				return ret;
			}
		}

		private IEnumerable<SuggestedStrategyPolicy> Strategies => _strategies;

		public override IEnumerable<StrategyType> GetValidStrategyTypes()
		{
			return Strategies.Select(strategy => strategy.StrategyType);
		}

		private void UpdateStrategyType(bool validateContracts = false)
		{
			// Leg controls are rebuilt inside the counter scope, and LegChanged runs once
			// afterwards.
			using (CounterUpdater.Use(_updateCounter))
			{
				_legs.UpdateControls(SelectedStrategy);
				SetControlsLayout(SelectedStrategy == null);
			}
			LegChanged(validateContracts: validateContracts);
		}

		private void FillTemplates()
		{
			FillTemplates<OrderTemplate>(Global.GlobalConfig.CompoundEquityTemplates.List, actTemplates, templateCombo);
		}

		private void actSaveTemplate_Click(object sender, EventArgs e)
		{
			SaveTemplate(templateCombo.SelectedItem as OrderTemplate);
		}

		private void actDeleteTemplate_Click(object sender, EventArgs e)
		{
			var templateNames = Global.GlobalConfig.CompoundEquityTemplates.List.ConvertAll(ot => ot.Name);
			var text = string.Empty;
			if (templateCombo.SelectedItem != null)
			{
				text = templateCombo.SelectedItem.ToString();
			}
			templateNames.Sort();
			var res = InputBox.ExecuteLocalized("Remove Template", "Select template:", text, templateNames);
			if (!string.IsNullOrEmpty(res))
			{
				Global.GlobalConfig.CompoundEquityTemplates.RemoveTemplate(res);
				FillTemplates();
			}
		}

		private void actTemplates_CaseClick(BRIRETO.WinForms.ActionList.Action sender, object @case)
		{
			LoadTemplate(((OrderTemplate)@case));
		}

		private void LoadTemplate(MultiAssetTemplate ot)
		{
			if (IsInModify)
			{
				actNewOrder.Execute();
			}
			// Only the first order spec of a template is used. Contracts are applied again when
			// ContractResolver returns the resolved draft.
			var orderDraft = ot.OrderSpecs[0];
			InitializeFromSerializableDraft(orderDraft, true);

			ContractResolver.ResolveContract(orderDraft, true, x =>
			{
				_lastPriceUpdatedContract = x.ResolvedContract;
				if (x.CustomCompoundDefinition == null)
				{
					_legs[0].APIContract = x.ResolvedContract;
				}
				else
				{
					_legs.SetDraftValues(x.CustomCompoundDefinition.Legs);
				}
			});
		}

		private void templateCombo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (templateCombo.SelectedItem != null)
			{
				LoadTemplate(((OrderTemplate)templateCombo.SelectedItem));
			}
		}

		private void SaveTemplate(OrderTemplate orderTemplate)
		{
			var draft = GetSerializableDraft();
			// The name box proposes the selected template's name or, failing that, the draft's
			// text; saving under an existing name goes through SetTemplate.
			var defaultValue = orderTemplate?.ToString() ?? draft.CreateDraft().ToString();

			var templateNames = Global.GlobalConfig.CompoundEquityTemplates.List.ConvertAll(ot => ot.Name);
			templateNames.Sort();
			var res = InputBox.ExecuteLocalized("Save Template", "Select or enter template name:", defaultValue, templateNames, false);
			if (!string.IsNullOrEmpty(res))
			{
				Global.GlobalConfig.CompoundEquityTemplates.SetTemplate(res, new[] { draft }, UIAssetClass);
				FillTemplates();
				templateCombo.SelectedItem = Global.GlobalConfig.CompoundEquityTemplates.GetTemplate(res);
			}
		}

		#endregion

		#region IShowOrder

		internal override int LegCount => SelectedStrategy?.LegCount ?? 0;

		internal override void SetLegContract(int leg, IContract contract)
		{
			// Ignored for unsupported contracts and in modify mode, where legs are fixed.
			if (!IsContractSupported(contract) || IsInModify)
				return;

			SetLegOptionLeg(leg, contract);
		}

		internal override bool IsValidLeg(int legNumber, IContract contract)
		{
			var lookup = _legs[legNumber].ContractControl;
			// Requires every leg before legNumber to already have a contract (for legNumber 2,
			// legs 0 and 1), the lookup's criteria to match, and the strike to be within any
			// minimum and maximum bounds.
			return _legs.All(l => l.Index >= legNumber || l.APIContract != null)
				   && UISymbolLookupRequest.IsMatch(lookup.Request.Criteria, contract)
				   && (lookup.Request.Criteria.MinStrikePrice == null || lookup.Request.Criteria.MinStrikePrice <= contract.Strike)
				   && (lookup.Request.Criteria.MaxStrikePrice == null || lookup.Request.Criteria.MaxStrikePrice >= contract.Strike);
		}

		private void SetLegOptionLeg(int leg, IContract contract)
		{
			var contractLookup = _legs[leg].ContractControl;
			// A contract under a different parent than the lookup requires clears all legs before
			// it is placed.
			if (contractLookup.Request.Criteria.ParentContract != null
				&& !Equals(contract.ParentContract, contractLookup.Request.Criteria.ParentContract))
			{
				_legs.ClearValues();
			}
			_legs[leg].APIContract = contract;
		}

		private void SelectedContractPropertyChanged(IContract value)
		{
			if (IsInModify)
			{
				return;
			}
			// Simple mode puts the selected contract into leg 0. In strategy mode it goes to the
			// focused leg if that leg matches, otherwise to leg 0 or leg 1, whichever matches
			// first.
			if (SelectedStrategy == null)
			{
				_legs[0].APIContract = value;
			}
			else
			{
				CompoundLeg activeLeg = null;
				var activeControl = ActiveControl as ContractLookup;
				if (activeControl != null)
				{
					foreach (var leg in _legs)
					{
						if (leg.ContractControl.Equals(activeControl))
						{
							activeLeg = leg;
							break;
						}
					}
				}
				if (activeLeg != null)
				{
					if (activeLeg.ContractControl.IsMatch(value))
					{
						activeLeg.APIContract = value;
					}
				}
				else
				{
					if (_legs[0].ContractControl.IsMatch(value))
					{
						_legs[0].APIContract = value;
					}
					else if (_legs[1].ContractControl.IsMatch(value))
					{
						_legs[1].APIContract = value;
					}
				}
			}
		}

		public void ShowOrder(IOrder order)
		{
			// Orders that can't be modified here reset the ticket instead.
			if (!CanModify(order))
			{
				actNewOrder.Execute();
				return;
			}

			orderTypeCombo.Enabled = orderTimeEditor.Enabled = gbSide.Enabled = cbOrderFlags.Enabled = false;
			accountSelector.AccountOrBlock = Some<IAccountOrBlock>(new AccountOrBlock(order));

			// Side, type, time and flags are locked and the account is taken from the order.
			// Showing the same ticket again keeps the current edits.
			if (_originalOrder != null && _originalOrder.TicketNumber == order.TicketNumber) return;

			_draft = new UIModifyOrderDraft(Client, order);
			_originalOrder = order;
			Initialize(_draft, userDraftPrice: true);
			UpdateHeaderText();
			UpdateModifyingLabel(isNewOrder: false);
		}

		public bool IsOrderSupported(IOrder order)
		{
			return CanModify(order);
		}

		/// <summary>
		/// Accepts live orders on a supported contract, or compound contracts with more than one
		/// leg.
		/// </summary>
		private bool CanModify(IOrder order)
		{
			if (order?.Contract == null
				|| order.IsFinalState)
			{
				return false;
			}
			if (IsContractSupported(order.Contract))
			{
				return true;
			}

			return order.Contract.IsCompound && order.Contract.Legs.Count > 1;
		}

		#endregion

		private Color GetSymbolColor(object sender, IContract contract)
		{
			var legIndex = GetLegIndex(((Control)sender).Name);
			// Symbols that break the strategy's rules for that leg are drawn grey.
			return _legs.CheckContractValid(SelectedStrategy, legIndex, contract) ? SystemColors.ControlText : Color.LightGray;
		}

		private void cbSuggestFirstContract_CheckedChanged(object sender, EventArgs e)
		{
			DoSuggestContracts();
		}

		private void DoSuggestContracts(int changedIndex = -1)
		{
			if (SuggestContracts == CheckState.Unchecked)
				return;
			// No suggestion is made when the changed leg has no contract.
			if (changedIndex >= 0 && _legs[changedIndex].APIContract == null)
				return;

			_legs.SuggestContracts(SelectedStrategy, SuggestContracts == CheckState.Checked, _updateCounter);
		}

		private void rbBuy_CheckedChanged(object sender, EventArgs e)
		{
			UpdateSideSelector();
		}

		private void rbSell_CheckedChanged(object sender, EventArgs e)
		{
			UpdateSideSelector();
		}

		private void UpdateSideSelector()
		{
			rbBuy.BackColor = rbBuy.Checked ? Global.clLong : SystemColors.Control;
			rbSell.BackColor = rbSell.Checked ? Global.clShort : SystemColors.Control;
		}

		internal static string GetStrategyFullName(IStrategyPolicy strategy)
		{
			var r = BRIRETO.Domain.Common.Tools.ExpandCamelCasing(FormatCompoundType(strategy.CompoundType.ToApi()));
			if (strategy.StrategyType != StrategyType.None)
				r = r + " " + BRIRETO.Domain.Common.Tools.ExpandCamelCasing(strategy.StrategyType.ToString());
			return r;
		}

		/// <summary>
		/// Builds the rules box for the selected strategy. SelectedStrategy is non-null here
		/// because LegChanged returns early without one. The More Info link carries the strategy
		/// type only for custom option types.
		/// </summary>
		private void UpdateRulesDescription()
		{
			gbRules.Text = Resources.Localize("{0} Options Rules", GetStrategyFullName(SelectedStrategy));
			llMoreInfo.Tag = null;

			if (CustomOptionType)
			{
				llMoreInfo.Tag = TicketStrategyType.ToString();
			}

			// To make links and text appear correctly, newlines are replaced by \line, which is RTF version of newline.
			var rulesDescription =
				SelectedStrategy.DetailsFor(cbSide1.SelectedValue.ToStrategies())
					.Replace(System.Environment.NewLine, @"\line ");

			rtbRules.BeginUpdate();
			try
			{
				// A placeholder is set as plain text and then replaced inside the RTF, so that the
				// description's RTF codes such as \line are kept as formatting instead of being
				// escaped.
				rtbRules.Text = "[RULE]";
				rtbRules.Rtf = rtbRules.Rtf.Replace("[RULE]", rulesDescription);
				rtbRules.ReplaceAHrefTags();
				rtbRules.SelectAll();
				rtbRules.SetSelectionLineSpacing(LineSpacing.OnePointFive, 1);
				rtbRules.SelectionLength = 0;
			}
			finally
			{
				rtbRules.EndUpdate();
			}
		}

		private static void rtbRules_LinkToolTipRequest(object sender, ToolTipRequestEventArgs e)
		{
			e.Handled = true;

			// Link tooltips come from the strategy info resources, keyed by the link text.
			e.ToolTip = StrategyInfoResource.ResourceManager.GetString(e.LinkText);
		}

		private void llMoreInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			CustomCompoundInfoDialog.ShowDialog(SelectedStrategy);
		}

		/// <summary>
		/// Disposes the components container, which owns the tooltip, before the base class cleans
		/// up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Builds the control tree. tlPanel is a four-row grid, one row per leg, with side,
		/// contract and quantity in columns 0 to 2. The transmit and modify actions both call
		/// SendOrder. cbSuggestFirstContract is three-state and starts Indeterminate, and Buy
		/// starts checked.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomCompoundOrderPanel));
			cbSide4 = new OrderSideCombo();
			cbSide3 = new OrderSideCombo();
			cbSide2 = new OrderSideCombo();
			cbSide1 = new OrderSideCombo();
			contractLookup4 = new ContractLookup();
			contractLookup3 = new ContractLookup();
			contractLookup2 = new ContractLookup();
			contractLookup1 = new ContractLookup();
			pedLimit = new PriceEditBox();
			edQty4 = new System.Windows.Forms.NumericUpDown();
			edQty3 = new System.Windows.Forms.NumericUpDown();
			edQty2 = new System.Windows.Forms.NumericUpDown();
			edQty1 = new System.Windows.Forms.NumericUpDown();
			gbOrderSpec = new System.Windows.Forms.GroupBox();
			cbLockPrice = new System.Windows.Forms.CheckBox();
			label7 = new System.Windows.Forms.Label();
			orderTypeCombo = new OrderTypeCombo();
			label6 = new System.Windows.Forms.Label();
			cbOrderFlags = new OrderFlagsCombo();
			label2 = new System.Windows.Forms.Label();
			btnDeleteTemplate = new System.Windows.Forms.Button();
			Cancel = new System.Windows.Forms.Button();
			btnSaveTemplate = new System.Windows.Forms.Button();
			btNewOrder = new System.Windows.Forms.Button();
			templateCombo = new System.Windows.Forms.ComboBox();
			btTransmit = new System.Windows.Forms.Button();
			lblTemplate = new System.Windows.Forms.Label();
			groupGeneral = new ActionGroup();
			actTransmit = new BRIRETO.WinForms.ActionList.Action();
			actModify = new BRIRETO.WinForms.ActionList.Action();
			actNewOrder = new BRIRETO.WinForms.ActionList.Action();
			actCancel = new BRIRETO.WinForms.ActionList.Action();
			groupTemplates = new ActionGroup();
			actSaveTemplate = new BRIRETO.WinForms.ActionList.Action();
			actDeleteTemplate = new BRIRETO.WinForms.ActionList.Action();
			actTemplates = new BRIRETO.WinForms.ActionList.Action();
			orderTimeEditor = new OrderTimeEditor();
			equityOptionsPricer = new EquityOptionsPricer();
			gbRules = new System.Windows.Forms.GroupBox();
			tblDisclaimer = new System.Windows.Forms.TableLayoutPanel();
			lblDisclaimerReference = new System.Windows.Forms.Label();
			lblDisclaimer = new System.Windows.Forms.Label();
			rtbRules = new ScrollableRichTextBox();
			llMoreInfo = new System.Windows.Forms.LinkLabel();
			toolTip = new System.Windows.Forms.ToolTip(components);
			cbSuggestFirstContract = new System.Windows.Forms.CheckBox();
			btModifyOrder = new System.Windows.Forms.Button();
			tlPanel = new System.Windows.Forms.TableLayoutPanel();
			commentsPanel = new System.Windows.Forms.Panel();
			commentsTextBox = new System.Windows.Forms.TextBox();
			commentsLabel = new System.Windows.Forms.Label();
			gbSide = new System.Windows.Forms.GroupBox();
			pnlSide = new System.Windows.Forms.TableLayoutPanel();
			rbBuy = new System.Windows.Forms.RadioButton();
			rbSell = new System.Windows.Forms.RadioButton();
			lModifying = new System.Windows.Forms.Label();
			accountSelector = new AccountSelector();
			((System.ComponentModel.ISupportInitialize)actionList).BeginInit();
			((System.ComponentModel.ISupportInitialize)edQty4).BeginInit();
			((System.ComponentModel.ISupportInitialize)edQty3).BeginInit();
			((System.ComponentModel.ISupportInitialize)edQty2).BeginInit();
			((System.ComponentModel.ISupportInitialize)edQty1).BeginInit();
			gbOrderSpec.SuspendLayout();
			gbRules.SuspendLayout();
			tblDisclaimer.SuspendLayout();
			tlPanel.SuspendLayout();
			commentsPanel.SuspendLayout();
			gbSide.SuspendLayout();
			pnlSide.SuspendLayout();
			SuspendLayout();
			// 
			// actionList
			// 
			actionList.ActionGroups.Add(groupGeneral);
			actionList.ActionGroups.Add(groupTemplates);
			actionList.Update += actionList_Update;
			// 
			// cbSide4
			// 
			cbSide4.DisabledBackColor = SystemColors.ButtonFace;
			cbSide4.DisabledForeColor = SystemColors.GrayText;
			cbSide4.DrawMode = DrawMode.OwnerDrawFixed;
			cbSide4.DropDownHeight = 150;
			cbSide4.DropDownStyle = ComboBoxStyle.DropDownList;
			cbSide4.FormattingEnabled = true;
			resources.ApplyResources(cbSide4, "cbSide4");
			cbSide4.Name = "cbSide4";
			cbSide4.SelectedValue = OrderSide.Buy;
			// 
			// cbSide3
			// 
			cbSide3.DisabledBackColor = SystemColors.ButtonFace;
			cbSide3.DisabledForeColor = SystemColors.GrayText;
			cbSide3.DrawMode = DrawMode.OwnerDrawFixed;
			cbSide3.DropDownHeight = 150;
			cbSide3.DropDownStyle = ComboBoxStyle.DropDownList;
			cbSide3.FormattingEnabled = true;
			resources.ApplyResources(cbSide3, "cbSide3");
			cbSide3.Name = "cbSide3";
			cbSide3.SelectedValue = OrderSide.Buy;
			// 
			// cbSide2
			// 
			cbSide2.DisabledBackColor = SystemColors.ButtonFace;
			cbSide2.DisabledForeColor = SystemColors.GrayText;
			cbSide2.DrawMode = DrawMode.OwnerDrawFixed;
			cbSide2.DropDownHeight = 150;
			cbSide2.DropDownStyle = ComboBoxStyle.DropDownList;
			cbSide2.FormattingEnabled = true;
			resources.ApplyResources(cbSide2, "cbSide2");
			cbSide2.Name = "cbSide2";
			cbSide2.SelectedValue = OrderSide.Buy;
			// 
			// cbSide1
			// 
			cbSide1.DisabledBackColor = SystemColors.ButtonFace;
			cbSide1.DisabledForeColor = SystemColors.GrayText;
			cbSide1.DrawMode = DrawMode.OwnerDrawFixed;
			cbSide1.DropDownHeight = 150;
			cbSide1.DropDownStyle = ComboBoxStyle.DropDownList;
			cbSide1.FormattingEnabled = true;
			resources.ApplyResources(cbSide1, "cbSide1");
			cbSide1.Name = "cbSide1";
			cbSide1.SelectedValue = OrderSide.Buy;
			cbSide1.SelectedIndexChanged += cbSide1_SelectedIndexChanged;
			// 
			// contractLookup4
			// 
			contractLookup4.BackColor = Color.Transparent;
			contractLookup4.HighlightIncorrectText = true;
			resources.ApplyResources(contractLookup4, "contractLookup4");
			contractLookup4.Name = "contractLookup4";
			contractLookup4.SimpleTabStopOrder = true;
			contractLookup4.ToolTip = "";
			contractLookup4.SelectedValueChanged += contractLookup_SelectedValueChanged;
			// 
			// contractLookup3
			// 
			contractLookup3.BackColor = Color.Transparent;
			contractLookup3.HighlightIncorrectText = true;
			resources.ApplyResources(contractLookup3, "contractLookup3");
			contractLookup3.Name = "contractLookup3";
			contractLookup3.SimpleTabStopOrder = true;
			contractLookup3.ToolTip = "";
			contractLookup3.SelectedValueChanged += contractLookup_SelectedValueChanged;
			// 
			// contractLookup2
			// 
			contractLookup2.BackColor = Color.Transparent;
			contractLookup2.HighlightIncorrectText = true;
			resources.ApplyResources(contractLookup2, "contractLookup2");
			contractLookup2.Name = "contractLookup2";
			contractLookup2.SimpleTabStopOrder = true;
			contractLookup2.ToolTip = "";
			contractLookup2.SelectedValueChanged += contractLookup_SelectedValueChanged;
			// 
			// contractLookup1
			// 
			contractLookup1.BackColor = Color.Transparent;
			contractLookup1.HighlightIncorrectText = true;
			resources.ApplyResources(contractLookup1, "contractLookup1");
			contractLookup1.Name = "contractLookup1";
			contractLookup1.SimpleTabStopOrder = true;
			contractLookup1.ToolTip = "";
			contractLookup1.SelectedValueChanged += contractLookup_SelectedValueChanged;
			// 
			// pedLimit
			// 
			pedLimit.BackColor = SystemColors.Window;
			pedLimit.ForeColor = SystemColors.WindowText;
			resources.ApplyResources(pedLimit, "pedLimit");
			pedLimit.MaxValue = 1000000D;
			pedLimit.MinValue = -1000000D;
			pedLimit.Name = "pedLimit";
			pedLimit.Price = 0D;
			pedLimit.TextChanged += pedLimit_TextChanged;
			// 
			// edQty4
			// 
			resources.ApplyResources(edQty4, "edQty4");
			edQty4.Maximum = new decimal(new int[] { -1530494976, 232830, 0, 0 });
			edQty4.Name = "edQty4";
			edQty4.ValueChanged += edQty_ValueChanged;
			// 
			// edQty3
			// 
			resources.ApplyResources(edQty3, "edQty3");
			edQty3.Maximum = new decimal(new int[] { -1530494976, 232830, 0, 0 });
			edQty3.Name = "edQty3";
			edQty3.ValueChanged += edQty_ValueChanged;
			// 
			// edQty2
			// 
			resources.ApplyResources(edQty2, "edQty2");
			edQty2.Maximum = new decimal(new int[] { -1530494976, 232830, 0, 0 });
			edQty2.Name = "edQty2";
			edQty2.ValueChanged += edQty_ValueChanged;
			// 
			// edQty1
			// 
			resources.ApplyResources(edQty1, "edQty1");
			edQty1.Maximum = new decimal(new int[] { -1530494976, 232830, 0, 0 });
			edQty1.Name = "edQty1";
			edQty1.ValueChanged += edQty_ValueChanged;
			// 
			// gbOrderSpec
			// 
			gbOrderSpec.Controls.Add(cbLockPrice);
			gbOrderSpec.Controls.Add(label7);
			gbOrderSpec.Controls.Add(orderTypeCombo);
			gbOrderSpec.Controls.Add(label6);
			gbOrderSpec.Controls.Add(pedLimit);
			gbOrderSpec.Controls.Add(cbOrderFlags);
			gbOrderSpec.Controls.Add(label2);
			resources.ApplyResources(gbOrderSpec, "gbOrderSpec");
			gbOrderSpec.Name = "gbOrderSpec";
			gbOrderSpec.TabStop = false;
			// 
			// cbLockPrice
			// 
			resources.ApplyResources(cbLockPrice, "cbLockPrice");
			cbLockPrice.Name = "cbLockPrice";
			cbLockPrice.UseVisualStyleBackColor = true;
			cbLockPrice.CheckedChanged += cbLockPrice_CheckedChanged;
			// 
			// label7
			// 
			resources.ApplyResources(label7, "label7");
			label7.Name = "label7";
			// 
			// orderTypeCombo
			// 
			orderTypeCombo.DisabledBackColor = SystemColors.ButtonFace;
			orderTypeCombo.DisabledForeColor = SystemColors.GrayText;
			orderTypeCombo.DrawMode = DrawMode.OwnerDrawFixed;
			orderTypeCombo.DropDownHeight = 150;
			orderTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			resources.ApplyResources(orderTypeCombo, "orderTypeCombo");
			orderTypeCombo.FormattingEnabled = true;
			orderTypeCombo.Name = "orderTypeCombo";
			orderTypeCombo.SelectedValue = OrderType.Market;
			orderTypeCombo.SelectedIndexChanged += orderTypeCombo_SelectedIndexChanged;
			// 
			// label6
			// 
			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";
			// 
			// cbOrderFlags
			// 
			cbOrderFlags.DisabledBackColor = SystemColors.ButtonFace;
			cbOrderFlags.DisabledForeColor = SystemColors.GrayText;
			cbOrderFlags.DrawMode = DrawMode.OwnerDrawFixed;
			cbOrderFlags.DropDownHeight = 150;
			cbOrderFlags.DropDownStyle = ComboBoxStyle.DropDownList;
			cbOrderFlags.FormattingEnabled = true;
			resources.ApplyResources(cbOrderFlags, "cbOrderFlags");
			cbOrderFlags.Name = "cbOrderFlags";
			cbOrderFlags.SelectedValue = default(OrderFlags);
			cbOrderFlags.SelectedValueChanged += cbSimpleOrderFlags_SelectedValueChanged;
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// btnDeleteTemplate
			// 
			actionList.SetAction(btnDeleteTemplate, "actDeleteTemplate");
			resources.ApplyResources(btnDeleteTemplate, "btnDeleteTemplate");
			btnDeleteTemplate.Name = "btnDeleteTemplate";
			btnDeleteTemplate.UseVisualStyleBackColor = true;
			// 
			// Cancel
			// 
			actionList.SetAction(Cancel, "actCancel");
			resources.ApplyResources(Cancel, "Cancel");
			Cancel.Name = "Cancel";
			Cancel.UseVisualStyleBackColor = true;
			// 
			// btnSaveTemplate
			// 
			actionList.SetAction(btnSaveTemplate, "actSaveTemplate");
			resources.ApplyResources(btnSaveTemplate, "btnSaveTemplate");
			btnSaveTemplate.Name = "btnSaveTemplate";
			btnSaveTemplate.UseVisualStyleBackColor = true;
			// 
			// btNewOrder
			// 
			actionList.SetAction(btNewOrder, "actNewOrder");
			resources.ApplyResources(btNewOrder, "btNewOrder");
			btNewOrder.Name = "btNewOrder";
			btNewOrder.UseVisualStyleBackColor = true;
			// 
			// templateCombo
			// 
			templateCombo.FormattingEnabled = true;
			resources.ApplyResources(templateCombo, "templateCombo");
			templateCombo.Name = "templateCombo";
			templateCombo.SelectionChangeCommitted += templateCombo_SelectionChangeCommitted;
			// 
			// btTransmit
			// 
			actionList.SetAction(btTransmit, "actTransmit");
			resources.ApplyResources(btTransmit, "btTransmit");
			btTransmit.Name = "btTransmit";
			btTransmit.UseVisualStyleBackColor = true;
			// 
			// lblTemplate
			// 
			resources.ApplyResources(lblTemplate, "lblTemplate");
			lblTemplate.Name = "lblTemplate";
			// 
			// groupGeneral
			// 
			groupGeneral.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] { actTransmit, actModify, actNewOrder, actCancel });
			groupGeneral.Name = "groupGeneral";
			resources.ApplyResources(groupGeneral, "groupGeneral");
			// 
			// actTransmit
			// 
			actTransmit.IntroductionDate = new DateTime(2009, 7, 29, 18, 17, 56, 750);
			actTransmit.Name = "actTransmit";
			actTransmit.Shortcut = Keys.F12;
			resources.ApplyResources(actTransmit, "actTransmit");
			actTransmit.Click += SendOrder;
			// 
			// actModify
			// 
			actModify.IntroductionDate = new DateTime(2009, 7, 29, 18, 17, 57, 109);
			actModify.Name = "actModify";
			actModify.Shortcut = Keys.F10;
			resources.ApplyResources(actModify, "actModify");
			actModify.Click += SendOrder;
			// 
			// actNewOrder
			// 
			actNewOrder.IntroductionDate = new DateTime(2009, 7, 29, 18, 17, 57, 484);
			actNewOrder.Name = "actNewOrder";
			actNewOrder.Shortcut = Keys.F8;
			resources.ApplyResources(actNewOrder, "actNewOrder");
			actNewOrder.Click += actNewOrder_Click;
			// 
			// actCancel
			// 
			actCancel.IntroductionDate = new DateTime(2009, 7, 29, 18, 17, 57, 812);
			actCancel.Name = "actCancel";
			actCancel.Shortcut = Keys.F9;
			resources.ApplyResources(actCancel, "actCancel");
			actCancel.Click += actCancel_Click;
			// 
			// groupTemplates
			// 
			groupTemplates.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] { actSaveTemplate, actDeleteTemplate, actTemplates });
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
			// orderTimeEditor
			// 
			resources.ApplyResources(orderTimeEditor, "orderTimeEditor");
			orderTimeEditor.Name = "orderTimeEditor";
			orderTimeEditor.ShowEndDate = false;
			orderTimeEditor.ShowStartDate = true;
			orderTimeEditor.ShowTitlesInLine = true;
			// 
			// equityOptionsPricer
			// 
			equityOptionsPricer.Ask = 0D;
			resources.ApplyResources(equityOptionsPricer, "equityOptionsPricer");
			equityOptionsPricer.Bid = 0D;
			equityOptionsPricer.Name = "equityOptionsPricer";
			equityOptionsPricer.BidAskClicked += equityOptionsPricer_BidAskClicked;
			// 
			// gbRules
			// 
			gbRules.Controls.Add(tblDisclaimer);
			gbRules.Controls.Add(rtbRules);
			gbRules.Controls.Add(llMoreInfo);
			resources.ApplyResources(gbRules, "gbRules");
			gbRules.Name = "gbRules";
			gbRules.TabStop = false;
			// 
			// tblDisclaimer
			// 
			resources.ApplyResources(tblDisclaimer, "tblDisclaimer");
			tblDisclaimer.Controls.Add(lblDisclaimerReference, 0, 0);
			tblDisclaimer.Controls.Add(lblDisclaimer, 1, 0);
			tblDisclaimer.Name = "tblDisclaimer";
			// 
			// lblDisclaimerReference
			// 
			resources.ApplyResources(lblDisclaimerReference, "lblDisclaimerReference");
			lblDisclaimerReference.Name = "lblDisclaimerReference";
			// 
			// lblDisclaimer
			// 
			resources.ApplyResources(lblDisclaimer, "lblDisclaimer");
			lblDisclaimer.Name = "lblDisclaimer";
			// 
			// rtbRules
			// 
			rtbRules.BackColor = SystemColors.Control;
			rtbRules.BorderStyle = BorderStyle.None;
			rtbRules.ContentAutoSize = true;
			rtbRules.DetectUrls = true;
			resources.ApplyResources(rtbRules, "rtbRules");
			rtbRules.Name = "rtbRules";
			rtbRules.ReadOnly = true;
			// 
			// llMoreInfo
			// 
			resources.ApplyResources(llMoreInfo, "llMoreInfo");
			llMoreInfo.Name = "llMoreInfo";
			llMoreInfo.TabStop = true;
			llMoreInfo.LinkClicked += llMoreInfo_LinkClicked;
			// 
			// toolTip
			// 
			toolTip.AutoPopDelay = 50000;
			toolTip.InitialDelay = 500;
			toolTip.ReshowDelay = 100;
			// 
			// cbSuggestFirstContract
			// 
			resources.ApplyResources(cbSuggestFirstContract, "cbSuggestFirstContract");
			cbSuggestFirstContract.Checked = true;
			cbSuggestFirstContract.CheckState = CheckState.Indeterminate;
			cbSuggestFirstContract.Name = "cbSuggestFirstContract";
			cbSuggestFirstContract.ThreeState = true;
			toolTip.SetToolTip(cbSuggestFirstContract, resources.GetString("cbSuggestFirstContract.ToolTip"));
			cbSuggestFirstContract.UseVisualStyleBackColor = true;
			cbSuggestFirstContract.CheckedChanged += cbSuggestFirstContract_CheckedChanged;
			// 
			// btModifyOrder
			// 
			actionList.SetAction(btModifyOrder, "actModify");
			resources.ApplyResources(btModifyOrder, "btModifyOrder");
			btModifyOrder.Name = "btModifyOrder";
			btModifyOrder.UseVisualStyleBackColor = true;
			// 
			// tlPanel
			// 
			resources.ApplyResources(tlPanel, "tlPanel");
			tlPanel.Controls.Add(edQty4, 2, 3);
			tlPanel.Controls.Add(edQty3, 2, 2);
			tlPanel.Controls.Add(edQty2, 2, 1);
			tlPanel.Controls.Add(edQty1, 2, 0);
			tlPanel.Controls.Add(contractLookup4, 1, 3);
			tlPanel.Controls.Add(contractLookup3, 1, 2);
			tlPanel.Controls.Add(contractLookup2, 1, 1);
			tlPanel.Controls.Add(contractLookup1, 1, 0);
			tlPanel.Controls.Add(cbSide4, 0, 3);
			tlPanel.Controls.Add(cbSide2, 0, 1);
			tlPanel.Controls.Add(cbSide3, 0, 2);
			tlPanel.Controls.Add(cbSide1, 0, 0);
			tlPanel.Name = "tlPanel";
			// 
			// commentsPanel
			// 
			resources.ApplyResources(commentsPanel, "commentsPanel");
			commentsPanel.Controls.Add(commentsTextBox);
			commentsPanel.Controls.Add(commentsLabel);
			commentsPanel.Name = "commentsPanel";
			// 
			// commentsTextBox
			// 
			resources.ApplyResources(commentsTextBox, "commentsTextBox");
			commentsTextBox.Name = "commentsTextBox";
			// 
			// commentsLabel
			// 
			resources.ApplyResources(commentsLabel, "commentsLabel");
			commentsLabel.Name = "commentsLabel";
			// 
			// gbSide
			// 
			gbSide.Controls.Add(pnlSide);
			resources.ApplyResources(gbSide, "gbSide");
			gbSide.Name = "gbSide";
			gbSide.TabStop = false;
			// 
			// pnlSide
			// 
			resources.ApplyResources(pnlSide, "pnlSide");
			pnlSide.Controls.Add(rbBuy, 0, 0);
			pnlSide.Controls.Add(rbSell, 1, 0);
			pnlSide.Name = "pnlSide";
			// 
			// rbBuy
			// 
			rbBuy.BackColor = SystemColors.Control;
			rbBuy.Checked = true;
			resources.ApplyResources(rbBuy, "rbBuy");
			rbBuy.Name = "rbBuy";
			rbBuy.TabStop = true;
			rbBuy.UseVisualStyleBackColor = false;
			rbBuy.CheckedChanged += rbBuy_CheckedChanged;
			// 
			// rbSell
			// 
			rbSell.BackColor = SystemColors.Control;
			resources.ApplyResources(rbSell, "rbSell");
			rbSell.Name = "rbSell";
			rbSell.UseVisualStyleBackColor = false;
			rbSell.CheckedChanged += rbSell_CheckedChanged;
			// 
			// lModifying
			// 
			resources.ApplyResources(lModifying, "lModifying");
			lModifying.ForeColor = Color.Red;
			lModifying.Name = "lModifying";
			// 
			// accountSelector
			// 
			accountSelector.AccountOrBlock = None;
			resources.ApplyResources(accountSelector, "accountSelector");
			accountSelector.IsVisibleWhenSingleAccount = false;
			accountSelector.Name = "accountSelector";
			// 
			// CustomCompoundOrderPanel
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(accountSelector);
			Controls.Add(lModifying);
			Controls.Add(gbSide);
			Controls.Add(cbSuggestFirstContract);
			Controls.Add(commentsPanel);
			Controls.Add(tlPanel);
			Controls.Add(btnSaveTemplate);
			Controls.Add(btnDeleteTemplate);
			Controls.Add(gbRules);
			Controls.Add(templateCombo);
			Controls.Add(lblTemplate);
			Controls.Add(Cancel);
			Controls.Add(btModifyOrder);
			Controls.Add(btNewOrder);
			Controls.Add(btTransmit);
			Controls.Add(gbOrderSpec);
			Controls.Add(orderTimeEditor);
			Controls.Add(equityOptionsPricer);
			MinimumSize = new Size(600, 401);
			Name = "CustomCompoundOrderPanel";
			((System.ComponentModel.ISupportInitialize)actionList).EndInit();
			((System.ComponentModel.ISupportInitialize)edQty4).EndInit();
			((System.ComponentModel.ISupportInitialize)edQty3).EndInit();
			((System.ComponentModel.ISupportInitialize)edQty2).EndInit();
			((System.ComponentModel.ISupportInitialize)edQty1).EndInit();
			gbOrderSpec.ResumeLayout(false);
			gbOrderSpec.PerformLayout();
			gbRules.ResumeLayout(false);
			gbRules.PerformLayout();
			tblDisclaimer.ResumeLayout(false);
			tblDisclaimer.PerformLayout();
			tlPanel.ResumeLayout(false);
			tlPanel.PerformLayout();
			commentsPanel.ResumeLayout(false);
			commentsPanel.PerformLayout();
			gbSide.ResumeLayout(false);
			pnlSide.ResumeLayout(false);
			pnlSide.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
