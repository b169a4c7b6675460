/*
 * Provides the base behaviour for order-ticket panels hosted inside an OrderEntry control, keyed
 * on an asset class that drives the header text, default quantities, default drafts and template
 * filtering. Subclasses supply contract lookups. Each lookup gets a slot in a parallel list that
 * remembers the contract last subscribed for it, so choosing a new contract unsubscribes the old
 * price feed and subscribes the new one. OnShow and OnHide must strictly alternate: they pair
 * account-selector, login and price subscriptions. Contracts with no current price are tracked by
 * symbol until a price event arrives, and then OnPriceAvailable runs through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;
using static BRIRETO.WinForms.Classes.Resources;
using static BRIRETO.Clients.WinForms.Classes.Global.Global;
using BRIRETO.Domain.Strategies;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
    public class MultiAssetTicket : BasePanel
    {
		#region Variables

		/// <summary>
		/// Asset class the ticket currently presents; it is read by the header, default quantities,
		/// default drafts, template filtering and IsContractSupported.
		/// </summary>
		protected AssetPolicyType UIAssetClass;

		protected readonly ContractResolver ContractResolver = new ContractResolver();
		/// <summary>
		/// Scratch object reused by IsEqualsOrders: each comparison overwrites it with FromDraft,
		/// so it only ever holds the last converted draft.
		/// </summary>
		private readonly OrderDraftSerializable _orderSpec = new OrderDraftSerializable();
		/// <summary>
		/// Parallel to _lastSubscribed: index i of this list and index i of that one describe the
		/// same lookup, and OnLoad fills both together.
		/// </summary>
		private readonly List<ContractLookup> _contractLookups = new List<ContractLookup>();
		private readonly List<Option<IContract>> _lastSubscribed = new List<Option<IContract>>();
		/// <summary>
		/// Symbols still waiting for a first price; the PriceChanged handler is attached exactly
		/// while this list is non-empty.
		/// </summary>
		private readonly List<string> _awaitingPriceContracts = new List<string>();

		#endregion
        #region Properties

		public virtual bool IsEnabled => true;

		internal virtual int LegCount => -1;

		/// <summary>
		/// Walks up the parent chain and returns the nearest OrderEntry ancestor, or null when the
		/// ticket is not hosted in one, which is why callers use ?. on it.
		/// </summary>
		protected OrderEntry OrderEntry
		{
		    get
		    {
		        for (Control control = Parent; control != null; control = control.Parent)
		        {
		            var orderEntry = control as OrderEntry;
		            if (orderEntry != null)
		            {
		                return orderEntry;
		            }
		        }
		        return null;
		    }
		}

		/// <summary>
		/// With no OrderEntry ancestor this reads false and silently drops writes.
		/// </summary>
		protected bool IsModificationMode
		{
		    get { return this.OrderEntry?.IsModificationMode ?? false; }
		    set
		    {
		        var orderEntry = this.OrderEntry;
		        if (orderEntry != null)
		        {
		            orderEntry.IsModificationMode = value;
		        }
		    }
		}

		protected AccountSelector AccountSelector => this.OrderEntry?.AccountSelector;

		protected virtual string HeaderAssetPart => Resources.Localize(CurrentAsset, null);

		/// <summary>
		/// For a Complex ticket the asset part comes first ("{1} {0} {2}" gives asset, ticket type,
		/// "Order Entry"); every other ticket type gives ticket type, asset, "Order Entry".
		/// </summary>
		protected string HeaderTextBase =>
		    string.Format(
		        TicketType != UITicketType.Complex ? "{0} {1} {2}" : "{1} {0} {2}",
		        Resources.Localize(TicketType, null),
		        HeaderAssetPart,
		        Resources.Localize("Order Entry"));

		protected static ITalriTia Client => Global.Client;

		public virtual UITicketType TicketType => UITicketType.Standard;

		public virtual string TicketProperty { get; set; }

		public virtual bool CustomOptionType => false;

		public virtual StrategyType TicketStrategyType { get; set; }

		public virtual string[] AvailableTicketProperties => new string[0];

		public AssetPolicyType CurrentAsset => UIAssetClass;

		public AssetClassConditions.IAssetPolicy AssetPolicy => AssetClassConditions.GetPolicy(UIAssetClass);

		/// <summary>
		/// The base class yields only the current asset class.
		/// </summary>
		public virtual IEnumerable<AssetPolicyType> SupportedUIAssets
		{
		    get
		    {
		        yield return UIAssetClass;
		    }
		}

		#endregion

		#region Header, assets and templates

		protected virtual string GetHeaderText()
		{
		    return HeaderTextBase;
		}

		protected void ClearHeaderText()
		{
		    HeaderText = HeaderTextBase;
		}

		protected void UpdateHeaderText()
		{
		    HeaderText = GetHeaderText();
		}

		public virtual IEnumerable<StrategyType> GetValidStrategyTypes()
		{
		    yield break;
		}

		public virtual void SetUIAssetClass(AssetPolicyType assetClass)
		{
		    UIAssetClass = assetClass;
		    UpdateHeaderText();
		}

		/// <summary>
		/// The per-asset default quantity falls back to Global.DefaultQuantity when the entry or
		/// its Qty is null; that value is then passed as the fallback to Favorites.GetDefaultQty,
		/// whose result is returned.
		/// </summary>
		protected virtual int GetDefaultQty(IContract contract)
		{
		    int defaultQty = Global.GlobalConfig.OrderDefaults[UIAssetClass]?.Qty ?? Global.DefaultQuantity;
		    return Global.GlobalConfig.Favorites.GetDefaultQty(contract, defaultQty);
		}

		protected virtual bool IsContractSupported(IContract contract)
		{
		    return AssetClassConditions.GetPolicy(contract).Type == UIAssetClass;
		}

		/// <summary>
		/// The action receives the full list, but the combo shows only templates for the current
		/// asset class; the selection and text are then cleared so no template appears chosen.
		/// </summary>
		protected void FillTemplates<T>(IList<T> lst, BRIRETO.WinForms.ActionList.Action actTemplates, ComboBox templateCombo)
		    where T : MultiAssetTemplate
		{
		    actTemplates.Cases = lst;
		    templateCombo.Items.Clear();
		    foreach (var template in lst)
		    {
		        if (template.UIAssetClass == UIAssetClass)
		        {
		            templateCombo.Items.Add(template);
		        }
		    }
		    templateCombo.SelectedValue = null;
		    templateCombo.Text = "";
		}

		/// <summary>
		/// Keeps prompting until the user either enters a new name or confirms overwriting an
		/// existing one; a declined overwrite re-opens the prompt prefilled with the rejected name,
		/// and an empty or null answer returns None.
		/// </summary>
		protected Option<string> GetTemplateName(IReadOnlyList<string> existingTemplateNames, string defaultName)
		{
		    var sortedNames = existingTemplateNames.OrderBy(x => x).ToList();
		    do
		    {
		        defaultName = InputBox.ExecuteLocalized("Save Template", "Select or enter template name:", defaultName, sortedNames, false);
		        if (string.IsNullOrEmpty(defaultName))
		        {
		            return None;
		        }
		    }
		    while (sortedNames.Contains(defaultName)
		           && !MessageDialog.ConfirmLocalized(FindForm(), "Template with same name already exists.\r\nOverwrite existing template?", null, true, false));
		    return defaultName;
		}

		protected Option<string> GetTemplateName<T>(List<T> existingTemplates, string defaultName)
		    where T : MultiAssetTemplate
		{
		    return GetTemplateName(GetTemplateNames(existingTemplates), defaultName);
		}

		/// <summary>
		/// Only names for the current asset class are returned, so the duplicate-name check in
		/// GetTemplateName applies within that asset class alone.
		/// </summary>
		protected IReadOnlyList<string> GetTemplateNames<T>(List<T> templates)
		    where T : MultiAssetTemplate
		{
		    return templates
		        .Where(template => template.UIAssetClass == CurrentAsset)
		        .Select(template => template.Name)
		        .ToList();
		}

		/// <summary>
		/// Converts each draft into _orderSpec and compares it with the spec at the same index. The
		/// loop length comes from orderDrafts, so orderDraftSpecs must be at least that long, and
		/// an empty orderDrafts yields true.
		/// </summary>
		protected bool IsEqualsOrders(OrderDraftSerializable[] orderDraftSpecs, params UIOrderDraft[] orderDrafts)
		{
		    if (orderDraftSpecs == null)
		    {
		        throw new ArgumentNullException(nameof(orderDraftSpecs));
		    }
		    if (orderDrafts == null)
		    {
		        throw new ArgumentNullException(nameof(orderDrafts));
		    }
		    for (int i = 0; i < orderDrafts.Length; i++)
		    {
		        _orderSpec.FromDraft(orderDrafts[i]);
		        if (!_orderSpec.Equals(orderDraftSpecs[i]))
		        {
		            return false;
		        }
		    }
		    return true;
		}

		/// <summary>
		/// Unlike the other overload, this one has no null checks and iterates over the length of
		/// the second array.
		/// </summary>
		protected bool IsEqualsOrders(OrderDraftSerializable[] orderDraftSpecs, OrderDraftSerializable[] orderDraftSpecs2)
		{
		    for (int i = 0; i < orderDraftSpecs2.Length; i++)
		    {
		        if (!orderDraftSpecs[i].Equals(orderDraftSpecs2[i]))
		        {
		            return false;
		        }
		    }
		    return true;
		}

		internal virtual void OnTicketHide(OrderEntry orderEntry)
		{
		}

		/// <summary>
		/// Optional turns a null account-or-block into None; AccountSelector is dereferenced
		/// directly here, so the ticket must be hosted in an OrderEntry.
		/// </summary>
		internal virtual void OnTicketShow(OrderEntry orderEntry)
		{
		    AccountSelector.AccountOrBlock = Optional(orderEntry.AccountOrBlock);
		}

		internal virtual void OnTicketToolBarVisibleChanged(bool visible)
		{
		    OnToolBarVisibleChanged(visible);
		    this.OrderEntry?.UpdateMinSize(this);
		}

		protected UINewOrderDraft GetDefaultDraft(IContract contract)
		{
		    return Global.GlobalConfig.OrderDefaults.CreateDraft(UIAssetClass, contract);
		}

		protected UINewOrderDraft GetDefaultDraft()
		{
		    return Global.GlobalConfig.OrderDefaults.CreateDraft(UIAssetClass);
		}

		/// <summary>
		/// Changes only the width, keeping the current minimum height, and then lets the host
		/// recompute its own minimum size.
		/// </summary>
		protected void UpdateMinWidth(int width)
		{
		    MinimumSize = new Size(width, MinimumSize.Height);
		    this.OrderEntry?.UpdateMinSize(this);
		}

		#endregion
		
		#region Panel state functions
		
		/// <summary>
		/// OnFirstShown runs once, before base.OnShow. The selector is captured so OnHide detaches
		/// from that same instance, and the immediate call passes the current account, which
		/// ValueUnsafe gives as null when none is selected.
		/// </summary>
		protected override void OnShow()
		{
		    if (!_isFirstShown)
		    {
		        OnFirstShown();
		        _isFirstShown = true;
		    }
		    base.OnShow();
		    StartTicketPriceSubscription();
		    AssertShowStatus();
		    SetUIAssetClass(CurrentAsset);
		    _subscribedAccountSelector = AccountSelector;
		    if (_subscribedAccountSelector != null)
		    {
		        _subscribedAccountSelector.SelectedAccountChanged += OnSelectedAccountChanged;
		        OnSelectedAccountChanged(_subscribedAccountSelector.AccountOrBlock.ValueUnsafe());
		    }
		}
		
		protected virtual void OnSelectedAccountChanged(IAccountOrBlock accountOrBlock)
		{
		    UpdateHeaderText();
		}
		
		protected virtual void OnFirstShown()
		{
		}
		
		/// <summary>
		/// Detaches from the selector captured in OnShow rather than re-reading AccountSelector,
		/// then stops price tracking and all contract resolution.
		/// </summary>
		protected override void OnHide()
		{
		    if (_subscribedAccountSelector != null)
		    {
		        _subscribedAccountSelector.SelectedAccountChanged -= OnSelectedAccountChanged;
		    }
		    AssertHideStatus();
		    StopTicketPriceSubscription();
		    ContractResolver.StopAll();
		    base.OnHide();
		}
		#endregion
		
		#region Subscribing for price updates
		#region Lifecicles. Showing & hiding panel
		
		private bool _isFirstShown;
		private bool _shown;
		
		/// <summary>
		/// Together with AssertHideStatus this enforces strict show/hide alternation; a second show
		/// without a hide throws.
		/// </summary>
		private void AssertShowStatus()
		{
		    if (_shown)
		    {
		        throw new Exception("internal error: ticket already shown");
		    }
		    _shown = true;
		    Console.WriteLine($"{this} is shown");
		}
		
		private void AssertHideStatus()
		{
		    if (!_shown)
		    {
		        throw new Exception("internal error: already hidden");
		    }
		    _shown = false;
		    Console.WriteLine($"{this} is hidden");
		}
		
		#endregion
		
		#region AccountSelector subscribtion
		
		private AccountSelector _subscribedAccountSelector;
		
		#endregion
		
		#region Subscription for price updates
		#region Properties and fields
		
		/// <summary>
		/// Read once in OnLoad; lookups yielded later are never wired up.
		/// </summary>
		protected virtual IEnumerable<ContractLookup> ContractSelectorsForSubscription
		{
		    get
		    {
		        yield break;
		    }
		}
		
		/// <summary>
		/// Skips None slots, yielding only lookups that currently have a subscribed contract.
		/// </summary>
		protected IEnumerable<IContract> SubscribedContracts => _lastSubscribed.Choose();
		#endregion
		#region Event handlers
		
		/// <summary>
		/// Each lookup gets its change handler and a None slot, so the indexes of the two lists
		/// stay aligned.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
		    base.OnLoad(e);
		    foreach (var contractLookup in ContractSelectorsForSubscription)
		    {
		        contractLookup.SelectedValueChanged += contractLookup_SelectedValueChanged;
		        _contractLookups.Add(contractLookup);
		        _lastSubscribed.Add(None);
		    }
		}
		
		protected override void Dispose(bool disposing)
		{
		    if (_contractLookups != null)
		    {
		        foreach (var contractLookup in _contractLookups)
		        {
		            contractLookup.SelectedValueChanged -= contractLookup_SelectedValueChanged;
		        }
		    }
		    base.Dispose(disposing);
		}
		
		private void contractLookup_SelectedValueChanged(object sender, EventArgs e)
		{
		    // The sender's index in _contractLookups locates its slot in _lastSubscribed.
		    SubscribePrice(Optional(((ContractLookup)sender).SelectedValue), _contractLookups.IndexOf((ContractLookup)sender));
		}
		
		private void SubscribePrice(Option<IContract> contract, int idx)
		{
		    // Subscribes first and only then records the new contract, so the comparison below
		    // still sees the previous one.
		    SubscribePrice(contract, _lastSubscribed[idx]);
		    _lastSubscribed[idx] = contract;
		}
		
		/// <summary>
		/// Compares by contract ID, so an unchanged ID, or None on both sides, does nothing. For
		/// example, changing from A to B unsubscribes A, stops waiting for A's price, subscribes B
		/// and waits for B's price; changing from B to None only unsubscribes B.
		/// </summary>
		private void SubscribePrice(Option<IContract> contract, Option<IContract> lastSubscribed)
		{
		    var contractId = contract.Map(c => c.ID);
		    if (contractId.Equals(lastSubscribed.Map(c => c.ID)))
		    {
		        return;
		    }
		    lastSubscribed.IfSome(lastSub =>
		    {
		        Client.UnsubscribePrice(lastSub);
		        Console.WriteLine($"Ticket unsubscribed from price: {lastSub.Symbol}");
		        StopResolvePrice(lastSub);
		    });
		    contract.IfSome(c =>
		    {
		        Client.Subscriptions.Price.Subscribe(c.ID);
		        Console.WriteLine($"Ticket subscribed on price: {c.Symbol}");
		        ResolvePrice(c);
		    });
		}
		
		/// <summary>
		/// Returns early if a price is already known or the symbol is already awaited. The handler
		/// is attached only when the list goes from empty to one entry, so it is never attached
		/// twice.
		/// </summary>
		private void ResolvePrice(IContract contract)
		{
		    if (contract.CurrentPrice != null)
		    {
		        return;
		    }
		    if (_awaitingPriceContracts.Contains(contract.Symbol))
		    {
		        return;
		    }
		    Console.WriteLine($"Waiting price for: {contract.Symbol}");
		    _awaitingPriceContracts.Add(contract.Symbol);
		    if (_awaitingPriceContracts.Count != 1)
		    {
		        return;
		    }
		    Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
		    Console.WriteLine($"Listening prices by {HeaderText} started");
		}
		
		/// <summary>
		/// Detaches the shared handler only once the last awaited symbol is removed.
		/// </summary>
		private void StopResolvePrice(IContract contract)
		{
		    if (!_awaitingPriceContracts.Contains(contract.Symbol))
		    {
		        return;
		    }
		    Console.WriteLine($"Waiting price for: {contract.Symbol} stopped.");
		    _awaitingPriceContracts.Remove(contract.Symbol);
		    if (_awaitingPriceContracts.Any())
		    {
		        return;
		    }
		    Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
		    Console.WriteLine($"Listening prices by {HeaderText} stopped");
		}
		
		private void TalriTia_OnPriceChanged(ITalriTia client, PriceChangedEventArgs e)
		{
		    OnPriceChanged(e.Contract);
		}
		
		private void OnPriceChanged(IContract contract)
		{
		    // StopResolvePrice runs first, so later events for the same symbol are ignored;
		    // BeginInvoke queues OnPriceAvailable onto the control's UI thread.
		    if (_awaitingPriceContracts.Contains(contract.Symbol))
		    {
		        Console.WriteLine($"Price available for: {contract.Symbol}");
		        StopResolvePrice(contract);
		        BeginInvoke(
		            new Action<IContract>(OnPriceAvailable),
		            contract);
		    }
		}
		#endregion
		#region Methods
		
		/// <summary>
		/// Called at most once per wait, after the first price for an awaited contract arrives.
		/// </summary>
		protected virtual void OnPriceAvailable(IContract contract)
		{
		}
		
		/// <summary>
		/// Subscribes to LoginCompleted before checking the connection; when already connected, the
		/// remembered contracts are resubscribed immediately.
		/// </summary>
		private void StartTicketPriceSubscription()
		{
		    Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
		    if (Client.Connection.Aggregate.IsConnected)
		    {
		        Resubscribe();
		    }
		}
		
		/// <summary>
		/// Unsubscribes every remembered contract but keeps the _lastSubscribed slots, so the next
		/// OnShow can restore them through Resubscribe.
		/// </summary>
		private void StopTicketPriceSubscription()
		{
		    SubscribedContracts.ForEach(contract =>
		    {
		        Client.UnsubscribePrice(contract);
		        Console.WriteLine($"Ticket unsubscribed from price: {contract.Symbol}");
		        StopResolvePrice(contract);
		    });
		    Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
		}
		
		private void Resubscribe()
		{
		    SubscribedContracts.ForEach(contract =>
		    {
		        Client.Subscriptions.Price.Subscribe(contract.ID);
		        Console.WriteLine($"Ticket subscribed on price: {contract.Symbol}");
		        ResolvePrice(contract);
		    });
		}
		
		/// <summary>
		/// After a login, slots whose contract ID no longer appears in the client's contract list
		/// are cleared without unsubscribing. For example, slots [A, B] with B missing become [A,
		/// None], and only A is resubscribed.
		/// </summary>
		private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs __)
		{
		    var contracts = Client.Contracts.Get();
		    var missingContractIds =
		        SubscribedContracts
		            .Where(
		                subscribedContract =>
		                    contracts.All(
		                        contract => subscribedContract.ID != contract.ID))
		            .Select(c => c.ID)
		            .ToList();
		    for (int i = 0; i < _lastSubscribed.Count; i++)
		    {
		        if (_lastSubscribed[i].Exists(c => missingContractIds.Contains(c.ID)))
		        {
		            _lastSubscribed[i] = None;
		        }
		    }
		    Resubscribe();
		}
		
		/// <summary>
		/// Sets contract for a certain <paramref name="leg"/>.
		/// </summary>
		internal virtual void SetLegContract(int leg, IContract contract)
		{
		}
		
		/// <summary>
		/// The base class accepts any contract for any leg.
		/// </summary>
		internal virtual bool IsValidLeg(int legNumber, IContract contract)
		{
		    return true;
		}
		
		#endregion
		#endregion
		
		#endregion
		
		public virtual void NewOrder()
		{
		}
    }
}
