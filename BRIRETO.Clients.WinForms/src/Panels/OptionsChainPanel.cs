/*
 * Shows the option chain of one underlying contract, chosen in the contract lookup, as a virtual
 * list of rows that pair a call and a put. Choosing an underlying runs LoadContracts, which pages
 * option contracts in from the server; after each page FillChain rebuilds the selected chain
 * builder, the per-expiration strike table and the expiration combo, and then FillList filters the
 * rows by expiration and strike range. UpdateRangeIndices computes near-price bounds that
 * CheckAndCutRange and the price handler read. AdjustPriceSubscription keeps price and greeks
 * subscriptions in step with the visible rows. OnShow attaches the client events and starts the
 * timer, and FillChain and FillList do nothing while the timer is stopped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.Strategies;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Greeks;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using BRIRETO.WinForms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PanelAccessibility;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Controls.OptionsChain;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Collections.Lists;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Load.Expression;
using BRIRETO.Api.Contracts.Lookup;
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Contracts.Grouping;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Clients.WinForms.Panels
{
	[BusinessPanel("Options Chain", MultipleMode = MultipleMode.Single, ActivateInForm = true, DefaultWidth = 800, DefaultHeight = 200)]
	[NonForexPanel]
	public partial class OptionsChainPanel : BasePanel
	{
		/// <summary>
		/// Stored tag of a panel with no underlying symbol, and the recovery key CreatePopup uses
		/// for a null contract.
		/// </summary>
		const string EmptyTag = "Empty";
		/// <summary>
		/// For each expiration key, the distinct strikes in ascending order. The int values are
		/// always written as 0, and only the keys are read.
		/// </summary>
		private SafeSortedList<ExpDateTime, SortedList<double, int>> _strikes;
		/// <summary>
		/// Low and High strike bounds per expiration for the Near range, rebuilt by
		/// UpdateRangeIndices on every FillList.
		/// </summary>
		private SortedList<ExpDateTime, PriceRange> _nearPriceRanges;

		/// <summary>
		/// The nearest strikes above and below the underlying's last price within the selected
		/// expiration. A price outside [down, up) makes the price handler rebuild the list.
		/// </summary>
		private double _nearestPriceUp;
		private double _nearestPriceDown;
		/// <summary>
		/// True when the underlying's options have more than one base symbol. Every ExpDateTime
		/// built here receives it, so keys made in different methods match.
		/// </summary>
		private bool _multiBaseOption;
		/// <summary>
		/// Cancellation for the running contract load. OnHide cancels it and sets
		/// _contractLoadInterrupted, and OnShow then restarts the load.
		/// </summary>
		private CancellationTokenSource _contractLoadCancellationSource;
		private bool _contractLoadInterrupted;

		/// <summary>
		/// The field initializer runs before the constructor body, so this clone of the global
		/// defaults already exists when the tracked properties bind to it.
		/// </summary>
		[XmlSerializable]
		public OptionsChainSettings Settings { get; set; }= (OptionsChainSettings) Global.GlobalConfig.DefaultOptionsChainSettings.Clone();

		/// <summary>
		/// Live price and greeks subscriptions, reconciled against the visible rows by
		/// AdjustPriceSubscription.
		/// </summary>
		private readonly IList<BRIRETO.Api.Subscriptions.ISubscription> _subscriptions = new List<BRIRETO.Api.Subscriptions.ISubscription>();
		/// <summary>
		/// Leg items added to the context menu when it opens, kept so the next opening can remove
		/// them first.
		/// </summary>
		readonly List<ToolStripItem> _legMenuItems = new List<ToolStripItem>();

		/// <summary>
		/// Each tracked property binds a filter control to one Settings member. Writes to Settings
		/// start only after EnableSettingsUpdate: in OnLoad for most, and in FillChain for the
		/// expiration.
		/// </summary>
		private readonly TrackedControlProperty<CheckBox, bool> _greeks;
		private readonly TrackedControlProperty<NumericUpDown, int> _quantity;
		private readonly TrackedControlProperty<NumericUpDown, int> _noOfStrikes;
		private readonly TrackedControlProperty<OptionChainShowByCombo, int> _showBy;
		private readonly TrackedControlProperty<OptionChainTypeCombo, OptionChainType> _type;
		private readonly TrackedControlProperty<OptionChainRangeCombo, OptionChainRange> _range;
		private readonly TrackedControlProperty<OptionChainExpirationCombo, string> _expiration;

		// need to keep empty font to revert to, in case we choose empty string still show be
		// possible to change font 
		[XmlSerializable]
		public string ListFont;

		/// <summary>
		/// Kept so cbShowBy_SelectedIndexChanged can tell when the strike builder is selected.
		/// </summary>
		private readonly OptionChainBuilder<ExpDateTime, double> _showByComboStrikeItem;
		/// <summary>
		/// Horizontal scroll offset of the list. UpdateColumnWidth shifts the header panel left by
		/// this amount.
		/// </summary>
		private int _scrollOffset;
		/// <summary>
		/// Expiration set last loaded into cbExpiration. FillChain reloads the combo only when the
		/// new set differs from it.
		/// </summary>
		private System.Collections.Generic.HashSet<ExpDateTime> _availableDates;
		/// <summary>
		/// Pending symbol lookup. Only a response with this request ID sets Underlying.
		/// </summary>
		private LanguageExt.Option<SymbolLookupRequestID> _symbolResolvingRequestId = Option<SymbolLookupRequestID>.None;

		public OptionsChainPanel()
		{
			// Must run first, because every following line uses designer-created controls.
			InitializeComponent();

			// Order population from the list's column view uses the quantity in edQty.
			lvChain.ColumnView.Populate += PopulateOrder;
			contractLookup.OptionsRequired = true;
			contractLookup.ContractKindFilter = new List<ContractKind> {ContractKind.Future};
			// These callbacks are read when the symbol context acts, so they return the clicked
			// contract and quantity at that moment.
			symbolContext.RegisterContext(new ContractContextCallback(() => lvChain.ClickedOptionContract));
			symbolContext.RegisterContext(new QuantityContextCallback(() => (int)edQty.Value));

			// Replaces the designer's group contents with the symbol context's side and DOM
			// actions.
			grpSides.Actions.Clear();
			grpSides.Actions.AddRange(new [] {symbolContext.actSide1, symbolContext.actSide2});
			grpGeneral.Actions.Clear();
			grpGeneral.Actions.AddRange(new [] {symbolContext.actDOM, actAddToQuotes});

			// The strike column shows StrikeDisplayFactor times Strike. For example, a factor of
			// 0.01 and a strike of 12500 display as 125.
			var expirationColumn = new ExpDateTimeColumn(ExpirationDateTimeCreator);
			var strikeColumn = new Column<IContract, double>(
				"Strike", new ColumnStyle<double>(HorizontalAlignment.Center),
				x => x.BaseContract.StrikeDisplayFactor * x.Strike);

			// The combo lists the calendar builder first and the strike builder second, so the
			// ShowBy setting saved by index is 0 for calendar and 1 for strike.
			_showByComboStrikeItem = new OptionChainBuilder<ExpDateTime, double>(strikeColumn, expirationColumn, "Strike");
			var expirationComboItem = new OptionChainBuilder<double, ExpDateTime>(expirationColumn, strikeColumn, "Calendar");
			cbShowBy.Load(new IOptionChainBuilder[] {expirationComboItem, _showByComboStrikeItem});

			// CoerceValue clamps saved numbers into the control's range before assigning them.
			_quantity = edQty
				.TrackProperty(c => (int) c.Value, (c, v) => c.Value = CoerceValue(c, v))
				.WithSettings(Settings,  () => Settings.Quantity, (v) => Settings.Quantity = v);

			_range = cbRange
				.TrackProperty(c => c.SelectedValue, (c, v) => c.SelectedValue = v)
				.WithSettings(Settings, () => Settings.Range, (v) => Settings.Range = v);

			_noOfStrikes = edNoOfStrikes
				.TrackProperty(c=>(int) c.Value, (c,v)=>c.Value= CoerceValue(c,v))
				.WithSettings(Settings, () => Settings.NoOfStrikes, (v) => Settings.NoOfStrikes = v);

			_showBy = cbShowBy
				.TrackProperty(c => c.SelectedIndex, (c, v) => c.SelectedIndex = v)
				.WithSettings( Settings, () => Settings.ShowBy, (v) => Settings.ShowBy = v);

			_greeks = btGreeks
				.TrackProperty(c => c.Checked, (c, v) => c.Checked = v, (c, a) => c.CheckedChanged += a)
				.WithSettings(Settings, () => Settings.Greeks, (v) => Settings.Greeks = v);

			_type = cbType
				.TrackProperty(c => c.SelectedValue, (c, v) => c.SelectedValue = v)
				.WithSettings(Settings, () => Settings.Type, (v) => Settings.Type = v);

			// The expiration is saved by its caption, and FindFirst maps the caption back to a
			// combo item.
			_expiration = cbExpiration
				.TrackProperty(c => c.SelectedValue.ToString(), (c, v) => c.SelectedValue = FindFirst(c, v))
				.WithSettings(Settings, () => Settings.Expiration, (v) => Settings.Expiration = v);
		}

		ITalriTia Client

		{
			get { return Global.Client; }
		}
		
		/// <summary>
		/// The aggregate connection, used for the IsConnected checks and the LoginCompleted event.
		/// </summary>
		IServerConnectionApi ConnectionApi => Client.Connection.Aggregate;

		/// <summary>
		/// Wraps the lookup's selection as an Option. Assigning None writes null, because
		/// ValueUnsafe gives the default value for None.
		/// </summary>
		public Option<IContract> Underlying
		{
			get { return Prelude.Optional(contractLookup.SelectedValue); }
			set { contractLookup.SelectedValue = value.ValueUnsafe(); }
		}

		/// <summary>
		/// The expiration column builds its keys with the current _multiBaseOption, so they match
		/// the ones FillChain builds.
		/// </summary>
		ExpDateTime ExpirationDateTimeCreator(IContract contract)
		{
			return new ExpDateTime(contract, _multiBaseOption);
		}

		public override ContextMenuStrip ContextMenu
		{
			get { return ContextMenuStrip; }
		}


		/// <summary>
		/// Persisted with the panel. When true, ShouldSerializeColumnStatesPuts skips saving the
		/// separate puts column states.
		/// </summary>
		[XmlSerializable, DefaultValue(true)]
		public bool SynchronizeColumnsOrder
		{
			get { return lvChain.SynchronizeColumnsOrder; }
			set { lvChain.SynchronizeColumnsOrder = value;}
		}

		[XmlSerializable]
		public TColumnStates<IContract, ColumnState> ColumnStatesNormal { get { return lvChain.ColumnStatesNormal;} }

		[XmlSerializable]
		public TColumnStates<IContract, ColumnState> ColumnStatesGreeks { get { return lvChain.ColumnStatesGreeks;} }

		[XmlSerializable]
		public TColumnStates<IContract, ColumnState> ColumnStatesPuts { get { return lvChain.ColumnStatesPuts;} }

		/// <summary>
		/// Persisted symbol of the underlying. On recovery, OnShow resolves it back to a contract
		/// through UpdateContract.
		/// </summary>
		[XmlSerializable]
		public string UnderlyingSymbol
		{
			get
			{
				return lbSymbol.Text;
			}
			// With a symbol "XYZ", the tab reads "XYZ" and the header reads "XYZ " followed by
			// Category. An empty value shows Category alone.
			set
			{
				lbSymbol.Text = value;
				TabHeader = string.IsNullOrEmpty(value) ? Category : value;
				HeaderText = string.IsNullOrEmpty(value) ? Category : value + " " + Category;
				UpdatePriceLabel();
			}
		}

		/// <summary>
		/// The distinct base contracts of the underlying's options, which OnContractsChanged
		/// matches against.
		/// </summary>
		static List<IBaseContract> GetOptionBases(IContract underlying)
		{
			return underlying.Options.Select(c => c.BaseContract).Distinct().ToList();
		}

		internal static OptionsChainPanel CreatePopup(
			IContract underlying, UISymbolLookupRequest request)
		{
			// Put maps to Puts and Call maps to Calls. Both, and any other value, map to
			// CallsPuts.
			OptionChainType GetType(SymbolLookupCriteriaOptionType optionType)
			{
				switch (optionType)
				{
					case SymbolLookupCriteriaOptionType.Put:
						return OptionChainType.Puts;
					case SymbolLookupCriteriaOptionType.Call:
						return OptionChainType.Calls;
					case SymbolLookupCriteriaOptionType.Both:
					default:
						return OptionChainType.CallsPuts;
				}
			}
			var panel = CreatePopup(underlying);

			// Applied to Settings after the panel is obtained, so a reused panel also takes the
			// requested type.
			if (request != null)
				panel.Settings.Type = GetType( request.Criteria.OptionType);

			return panel;
		}

		public static OptionsChainPanel CreatePopup(IContract contract)
		{
			// Prefers an open panel showing the same symbol (an empty one for a null contract),
			// then a stored panel recovered by tag, and only then creates a new panel.
			var panel =
				BRIRETO.WinForms.Docking.ViewManager.Manager.GetPanels<OptionsChainPanel>().
					FirstOrDefault(bp => contract != null && bp.UnderlyingSymbol == contract.Symbol ||
					contract == null && string.IsNullOrEmpty(bp.UnderlyingSymbol)) ??
					BRIRETO.WinForms.Docking.ViewManager.Manager.RecoverPanel<OptionsChainPanel>(contract == null ? EmptyTag : contract.Symbol) ??
					new OptionsChainPanel() {Underlying = Prelude.Optional(contract)};

			BRIRETO.WinForms.Docking.ViewManager.Manager.Activate(panel, true);
			panel.contractLookup.Focus();

			return panel;
		}

		private void TalriTia_OnContractsChanged(ITalriTia a, ContractsChangedEventArgs e)
		{
			OnContractsChanged(e.BaseContract);
		}

		/// <summary>
		/// Rebuilds the chain only when the changed base belongs to the underlying's options. With
		/// no underlying, Bind yields nothing and nothing happens.
		/// </summary>
		void OnContractsChanged(IBaseContract baseContract)
		{
			if(Underlying.Bind(GetOptionBases).Contains(baseContract))
				FillChain();
		}
        
		public bool ShouldSerializeColumnStatesPuts() => !SynchronizeColumnsOrder;

		#region overrides
		/// <summary>
		/// The expiration's settings update is left out here and enabled in FillChain, after the
		/// combo holds loaded dates.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if (!DesignMode)
			{
				_quantity.EnableSettingsUpdate();
				_range.EnableSettingsUpdate();
				_noOfStrikes.EnableSettingsUpdate();
				_type.EnableSettingsUpdate();
				_showBy.EnableSettingsUpdate();
				_greeks.EnableSettingsUpdate();

				// when panel is recovered this will update Font
				if (!string.IsNullOrEmpty(ListFont))
				{
					var typeConverter = new InvariantFontConverter();
					SetFont(typeConverter.ConvertFromString(ListFont) as Font);
				}

				lvChain.UpdateColumns();

				// Keeps the header labels lined up with the columns while the list scrolls.
				lvChain.HorizontalScroll += offset =>
				{
					_scrollOffset = offset;
					UpdateColumnWidth();
				};

				UpdateColumnWidth();
			}

			base.OnLoad(e);
		}

		public override string StoredTag
		{
			get { return string.IsNullOrEmpty(UnderlyingSymbol) ? EmptyTag : UnderlyingSymbol; }
		}

		/// <summary>
		/// Event handlers live only while the panel is shown. OnHide detaches the same handlers.
		/// </summary>
		protected override void OnShow()
		{
			base.OnShow();
			if (!DesignMode)
			{
				Global.GlobalConfig.QuoteCustomPriceFormat.Changed += QuoteCustomPriceFormatChanged;

				ConnectionApi.LoginCompleted += TalriTia_OnLoginCompleted;
				Client.Contracts.ContractsChanged += TalriTia_OnContractsChanged;
				Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
				Client.Subscriptions.Greeks.GreeksChanged += TalriTia_GreeksChanged;
				Client.Contracts.Lookup.SymbolLookupReceived += TalriTia_OnSymbolLookupReceived;

				if (ConnectionApi.IsConnected)
				{
					UpdateContract(UnderlyingSymbol);
				}

				// The timer must run before FillChain, because FillChain returns early while the
				// timer is disabled.
				timer.Start();
				FillChain();

				if (_contractLoadInterrupted)
				{
					_contractLoadInterrupted = false;
					LoadContracts();
				}
			}
		}

		/// <summary>
		/// Cancels and disposes a running load and marks it interrupted, so the next OnShow
		/// restarts it.
		/// </summary>
		protected override void OnHide()
		{
			if (_contractLoadCancellationSource != null)
			{
				_contractLoadCancellationSource.Cancel();
				_contractLoadCancellationSource.Dispose();
				_contractLoadCancellationSource = null;
				_contractLoadInterrupted = true;
			}
			timer.Stop();

			UnSubscribePrices();
            
			Global.GlobalConfig.QuoteCustomPriceFormat.Changed -= QuoteCustomPriceFormatChanged;

			ConnectionApi.LoginCompleted -= TalriTia_OnLoginCompleted;
			Client.Contracts.ContractsChanged -= TalriTia_OnContractsChanged;
			Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
			Client.Subscriptions.Greeks.GreeksChanged -= TalriTia_GreeksChanged;
			Client.Contracts.Lookup.SymbolLookupReceived -= TalriTia_OnSymbolLookupReceived;
		}

		private void TalriTia_OnSymbolLookupReceived(ITalriTia a, SymbolLookupEventArgs e)
		{
			GlobalOnSymbolLookupReceived(e.RequestID, e.Contracts);
		}

		/// <summary>
		/// A matching response sets Underlying to the first returned contract, or to None when none
		/// came back, then clears the pending ID.
		/// </summary>
		void GlobalOnSymbolLookupReceived(SymbolLookupRequestID requestID, IReadOnlyList<IContract> contracts)
		{
			if (requestID == _symbolResolvingRequestId)
			{
				Underlying = contracts.HeadOrNone();
				_symbolResolvingRequestId = Option<SymbolLookupRequestID>.None;
			}
		}

		/// <summary>
		/// An empty symbol sends no lookup.
		/// </summary>
		private void UpdateContract(string underlyingSymbol)
		{
			if (!string.IsNullOrEmpty(underlyingSymbol))
			{
				var message = Client.Contracts.Lookup.ByCriteria(CreateUnderlyingCriteria( underlyingSymbol));
				
				_symbolResolvingRequestId = message;
			}
		}

		/// <summary>
		/// Asks for at most two synonym matches of the symbol, limited to contracts that have
		/// options.
		/// </summary>
		static SymbolLookupRequest CreateUnderlyingCriteria(string underlyingSymbol)
		{
			return
				new SymbolLookupRequestBuilder().WithResultCount( 2).
					WithSymbol( underlyingSymbol, TextSearchMode.Synonym).
					WithExpression( new HasOptionsCriterion(true)).Build();
		}

		/// <summary>
		/// The contracts in use are the call and put contracts of the visible rows plus the
		/// underlying. For example, with rows showing calls A and B, put C and underlying U, and
		/// subscriptions held for A and D: D is unsubscribed, then B, C and U are subscribed.
		/// </summary>
		private void AdjustPriceSubscription()
		{
			var chainItems = lvChain.VisibleItems.Where(i=>i!=null).ToList();
			var callContractsInUse = chainItems.Select(i => i.CallContract).Where(c => c != null);
			var putContractsInUse = chainItems.Select(i => i.PutContract).Where(c => c != null);
			var allContractsInUse = callContractsInUse.Concat(putContractsInUse).Concat(Underlying).ToList();
			// ToList runs the selection before any Remove, so _subscriptions does not change while
			// it is being enumerated.
			_subscriptions.Reverse().
				Where(subscription => !allContractsInUse.Contains(subscription.Contract)).
				ToList().
				Then(subscription => Console.WriteLine("OptionsChain: Unsubscribed " + subscription.Contract)).
				Then(subscription => subscription.Unsubscribe()).
				ForEach(subscription => _subscriptions.Remove(subscription));

			var subscribed = _subscriptions.Select(s => s.Contract).ToList();
			// Only contracts still found in Client.Contracts get new subscriptions.
			allContractsInUse.Except(subscribed).
				Then(contract => Console.WriteLine("OptionsChain: Subscribed " + contract)).
				Where(contract => Client.Contracts.Get(contract.ID) != null).
				SelectMany(GetSubscriptions).
				ForEach(_subscriptions.Add);
		}

		/// <summary>
		/// Each contract gets a price subscription, and option contracts also get a greeks
		/// subscription.
		/// </summary>
		IEnumerable<BRIRETO.Api.Subscriptions.ISubscription> GetSubscriptions(IContract c)
		{
			yield return Client.Subscriptions.Price.Subscribe(c.ID);
			if (c.IsOption)
				yield return Client.Subscriptions.Greeks.Subscribe(c.ID);
		}

		private void UnSubscribePrices()
		{
			_subscriptions.ForEach(s => s.Unsubscribe());
			_subscriptions.Clear();
		}

		/// <summary>
		/// Redraws the rows holding the contract whose price format changed.
		/// </summary>
		private void QuoteCustomPriceFormatChanged(object sender, CustomPriceFormatEventArgs e)
		{
			if (e.ContractPriceFormat != null)
				Changed(e.ContractPriceFormat.Contract);
		}

		/// <summary>
		/// A price tick refreshes the rows of its contract. A tick for the underlying also
		/// refreshes the price labels and rebuilds the list when the price crosses a neighbouring
		/// strike. With strikes 95, 100 and 105 and a price of 101, a last price of 105 or 99.5
		/// triggers the rebuild.
		/// </summary>
		private void TalriTia_OnPriceChanged(BRIRETO.Api.ITalriTia client, PriceChangedEventArgs e)
		{
			Changed(e.Contract);
			
			Underlying.Where(underlying => underlying.ID == e.Contract.ID)
			    .IfSome(underlying =>
			    {
				    UpdatePriceLabel();
				    if (e.Price.LastPrice >= _nearestPriceUp || e.Price.LastPrice < _nearestPriceDown)
					    FillList();
			    });
		}

		private void TalriTia_GreeksChanged(BRIRETO.Api.ITalriTia client, GreeksChangedEventArgs e)
		{
			Changed(e.Contract);
		}

		private void Changed(IContract contract)
		{
			lvChain.List?.Changed(contract);
		}

		/// <summary>
		/// Returns early unless the panel is created, visible and its timer is running. Otherwise
		/// it clears the builder and the list, then re-adds every option of the underlying and
		/// records its strike under its expiration key.
		/// </summary>
		private void FillChain()
		{
			if (!IsHandleCreated || !Visible || !timer.Enabled)
				return;

			OptionChainBuilder.Clear();
			lvChain.List.Clear();
			var selExpirationValue = cbExpiration.SelectedValue;

			Underlying.Match(
				underlying =>
				{
					var availableDates = new System.Collections.Generic.HashSet<ExpDateTime>();
					_strikes = new SafeSortedList<ExpDateTime, SortedList<double, int>>();
					_multiBaseOption = HasDuplicateBaseOptions();

					foreach (var option in underlying.Options)
					{
						OptionChainBuilder.AddItem(option);

						var dateTime = new ExpDateTime(option, _multiBaseOption);
						availableDates.Add(dateTime);
						if (!_strikes.ContainsKey(dateTime))
							_strikes.Add(dateTime, new SortedList<double, int>());
						if (!_strikes[dateTime].ContainsKey(option.Strike))
							_strikes[dateTime].Add(option.Strike, 0);
					}

					// A null previous set counts as a change, so the first fill always loads the
					// combo.
					if (_availableDates?.Count != availableDates.Count ||
					    _availableDates.Any(dt => !availableDates.Contains(dt)))
					{
						// The handler is detached while the dates reload, so the reload does not
						// run FillList. Afterwards the previous selection is kept if it still
						// exists; otherwise the first item is selected.
						cbExpiration.SelectedIndexChanged -= cbExpiration_SelectedIndexChanged;
						_availableDates = availableDates;
						cbExpiration.LoadDates(availableDates);
						cbExpiration.SelectedValue = selExpirationValue;

						if (cbExpiration.SelectedIndex == -1)
							cbExpiration.SelectedValue = cbExpiration.First;
						cbExpiration.SelectedIndexChanged += cbExpiration_SelectedIndexChanged;
					}

					// The expiration combo now holds real dates, so saving the expiration to
					// Settings can start.
					_expiration.EnableSettingsUpdate();
					FillList();
				},
				() =>
				{
					// With no underlying, the chain stays cleared and the expiration combo is
					// emptied.
					_availableDates?.Clear();
					cbExpiration.Items.Clear();
				});
		}

		/// <summary>
		/// True when any option's base symbol differs from the first option's base symbol. It is
		/// false when there is no underlying or it has no options.
		/// </summary>
		bool HasDuplicateBaseOptions()
		{
			var firstBase = Underlying
				.Bind(underlying => underlying.Options.HeadOrNone())
				.Map(contract => contract.BaseSymbol);

			return Underlying.Map(underlying =>
				underlying.Options.Any(optionContract => optionContract.BaseSymbol != firstBase)).IfNone(false);
		}

		/// <summary>
		/// The underlying's last price, or 0 when there is no underlying or no price.
		/// </summary>
		public double Strike => Underlying.Map(underlying => underlying.CurrentPrice?.LastPrice ?? 0).IfNone(0);

		private void FillList()
		{

			// Also skipped while no expiration is selected, because UpdateRangeIndices and the
			// expiration filter need one.
			if (!IsHandleCreated || !Visible || !timer.Enabled || cbExpiration.SelectedIndex == -1)
				return;

			var item = lvChain.SelectedObject;

			lvChain.BeginUpdate();
			try
			{
				lvChain.List.Clear();
				UpdatePriceLabel();
				ChainItem prevItem = null;

				// Must run before the loop, because CheckAndCutRange reads the Near bounds it
				// builds.
				UpdateRangeIndices();

				foreach (ChainItem chainItem in OptionChainBuilder.Values)
				{

					// Only strikes with both a call and a put contract produce a row.
					if (chainItem.CallContract != null && chainItem.PutContract != null)
					{
						var expDou = new ExpDateTime(chainItem.CallContract, _multiBaseOption);
						var dateTimeFilter = cbExpiration.SelectedValue;

						if (dateTimeFilter.Test(expDou))
						{
							// The row is a clone, so the range filter can clear a side without
							// changing the builder's item.
							var displayItem = chainItem.Clone();

							if (CheckAndCutRange(displayItem))
							{
								// A null entry is added before the first row and before each
								// change of GroupName.
								if (prevItem == null || displayItem.GroupName != prevItem.GroupName)
									lvChain.List.Add(null);
								lvChain.List.Add(displayItem);

								// Selects again the row whose strike equals the previously
								// selected row's strike.
								if (item != null && displayItem.Strike == item.Strike)
									lvChain.SelectedObject = item = displayItem;

								prevItem = displayItem;
							}
						}
					}
				}
			}
			finally
			{
				// EndUpdate runs even if filling throws, so the list is not left suspended.
				lvChain.EndUpdate();
			}

			// Runs after the list is rebuilt, because it reads the visible rows.
			AdjustPriceSubscription();
		}

		/// <summary>
		/// For each expiration, index counts the strikes at or below the price, and the Near window
		/// takes noOfStrikes strikes on each side. With strikes 90, 95, 100, 105 and 110, a price
		/// of 101 and N=2, index is 3, Low is strikes[1]=95 and High is strikes[4]=110. A price of
		/// 0 gives index 0, Low = strikes[0] and High = strikes[N-1].
		/// </summary>
		private void UpdateRangeIndices()
		{
			if (cbExpiration.SelectedIndex == -1)
				return;

			_nearestPriceUp = double.MaxValue;
			_nearestPriceDown = 0;
			double strike = Strike;
			var dictionaries = _strikes.CopyDictionary();
			var result = new SortedList<ExpDateTime, PriceRange>();
			foreach (var key in dictionaries.Keys)
			{
				IList<double> strikes = dictionaries[key].Keys;
				int index = 0;
				while (index < strikes.Count && strikes[index] <= strike) index++;
				int noOfStrikes = (int)edNoOfStrikes.Value;

				result.Add(key, new PriceRange
				{
					Low = strikes[System.Math.Max(0, index - noOfStrikes)],
					High = strikes[System.Math.Min(strikes.Count - 1, index + noOfStrikes - 1)]
				});

				// The up and down bounds come only from expirations that pass the selected filter:
				// the lowest up and the highest down among them.
				if (cbExpiration.SelectedValue.Test(key))
				{
					double currentPriceUp = index < strikes.Count ? strikes[index] : double.MaxValue;
					double currentPriceDown = index > 0 ? strikes[index - 1] : 0;
					_nearestPriceUp = System.Math.Min(currentPriceUp, _nearestPriceUp);
					_nearestPriceDown = System.Math.Max(currentPriceDown, _nearestPriceDown);
				}
			}
			_nearPriceRanges = result;
		}

		/// <summary>
		/// Near keeps only rows whose strike lies inside its expiration's window. InMoney and
		/// OutMoney keep every row but clear the side that falls outside the range. At a price of
		/// 100, InMoney clears the call of strike 105 and the put of strike 95. Any other range
		/// keeps the row unchanged.
		/// </summary>
		private bool CheckAndCutRange(ChainItem item)
		{
			if (cbRange.SelectedValue == OptionChainRange.Near)
			{
				var expDateTime = new ExpDateTime(item.CallContract, _multiBaseOption);
				var strike = item.CallContract.Strike;
				PriceRange itemRange;
				return _nearPriceRanges.TryGetValue( expDateTime, out itemRange) &&  strike >= itemRange.Low && strike <= itemRange.High;
			}
			else if (cbRange.SelectedValue == OptionChainRange.InMoney)
			{
				if (Strike < item.CallContract.Strike)
					item.CallContract = null;

				if (Strike > item.PutContract.Strike)
					item.PutContract = null;
			}
			else if (cbRange.SelectedValue == OptionChainRange.OutMoney)
			{
				if (Strike > item.CallContract.Strike)
					item.CallContract = null;

				if (Strike < item.PutContract.Strike)
					item.PutContract = null;
			}

			return true;
		}

		/// <summary>
		/// Every 1000 ms while connected, it matches the subscriptions to the visible rows again,
		/// for example after the list scrolls.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			if (!ConnectionApi.IsConnected || Underlying == (Option<IContract>) null)
				return;

			if (lvChain.List.Count > 0)
				AdjustPriceSubscription();
		}

		/// <summary>
		/// A new login drops all subscriptions and resolves the saved symbol again. The response
		/// resets Underlying.
		/// </summary>
		private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs loginCompleteEventArgs)
		{
			UnSubscribePrices();
			UpdateContract(UnderlyingSymbol);
		}
		#endregion
		#region actions
		private void actionList_Update(object sender, EventArgs e)
		{
			actAddToQuotes.Enabled = lvChain.ClickedOptionContract != null;
			actColumnSync.Checked = SynchronizeColumnsOrder;
		}

		/// <summary>
		/// The font is saved as an invariant string for persistence. When more than one panel of
		/// this type is open, the user is asked whether to apply it to the others too.
		/// </summary>
		private void actFont_Click(object sender, EventArgs e)
		{
			fontDialog.Font = lvChain.Font;

			if (fontDialog.ShowDialog(null) == DialogResult.OK)
			{
				var typeConverter = new InvariantFontConverter();
				ListFont = typeConverter.ConvertToString(fontDialog.Font);
				SetFont(fontDialog.Font.Clone() as Font);

				var ocpanels = new List<OptionsChainPanel>();
				foreach (var bp in ViewManager.Manager.GetPanels(GetType()))
					ocpanels.Add(bp as OptionsChainPanel);

				if (ocpanels.Count > 1 &&
				    MessageDialog.Confirm(FindForm(), Resources.Localize("Do you want apply font settings to all same views?"), 
				    Resources.Localize("Save to All"), true))
					foreach (var ocp in ocpanels)
					{
						if (ocp != this)
						{
							ocp.ListFont = ListFont;
							ocp.SetFont(fontDialog.Font.Clone() as Font);
						}
					}
			}
		}

		private void actAddToQuotes_Click(object sender, EventArgs e)
		{
			QuoteListPanels.AddQuote(null, lvChain.ClickedOptionContract);
		}

		/// <summary>
		/// The price header shows the list font in bold.
		/// </summary>
		private void SetFont(Font font)
		{
			lvChain.Font = font;
			pnCurrentPrice.Font = Tools.CreateNewFont(font, FontStyle.Bold);
		}

		private void actColumnSetup_Click(object sender, EventArgs e)
		{
			lvChain.SetupColumns();
		}

		#endregion

		/// <summary>
		/// Each label's Tag names a column of the shared quotes view, which supplies the label's
		/// text and colour for the underlying. Untagged labels are captions and are skipped, while
		/// an unknown tag throws.
		/// </summary>
		private void UpdatePriceLabel()
		{
			foreach (Control control in pnCurrentPrice.Controls)
			{
				var name = control.Tag as string;
				if (name != null)
				{
					var col = Singleton<BaseQuotesView>.Instance[name];
					if (col == null)
						throw new ArgumentException("incorrect column name provided");
					control.Text = col.GetString(Underlying.ValueUnsafe());
					control.ForeColor = col.GetColor(Underlying.ValueUnsafe());

				}
			}
		}

		/// <summary>
		/// The builder chosen in the show-by combo. FillChain and FillList read it.
		/// </summary>
		IOptionChainBuilder OptionChainBuilder => cbShowBy.SelectedValue;

		/// <summary>
		/// Updates the symbol, the header and the list's underlying, then starts loading the new
		/// underlying's options.
		/// </summary>
		private void SelectedContractChanged(object sender, EventArgs e)
		{
			UnderlyingSymbol = Underlying.Map(underlying => underlying.Symbol).IfNone( "");
			lvChain.Underlying = Underlying.ValueUnsafe();
			if (Underlying != (Option<IContract>) null)
			{
				lvChain.ColumnView.ShowSymbolColumn = true;
				lvChain.UpdateColumns();
			}
			LoadContracts();
		}

		/// <summary>
		/// Cancels any earlier load, then starts two loads for an underlying that has options: one
		/// grouped by UniqueExpirationDescription and one ungrouped. Both use the same token. Each
		/// completion runs on the UI context, refills the chain and hides the loading label. When
		/// the underlying has no options, the completion still runs.
		/// </summary>
		void LoadContracts()
		{
			var cancellationSource = new CancellationTokenSource();

			var underlyingContractForOptions = Underlying
				.Where(underlying => underlying.HasOptions);

			_contractLoadCancellationSource?.Cancel();

			void OnCompleted(Task<Unit> _)
			{
				FillChain();
				SetLoadControlsState(false);
			}

			underlyingContractForOptions
				.IfSomeAsync(async underlying =>
				{
					SetLoadControlsState(true);
					_contractLoadCancellationSource = cancellationSource;
					await LoadContractsAsync(underlying, cancellationSource.Token,
						new UniqueExpirationDescription());

				}).ContinueWith(OnCompleted, TaskScheduler.FromCurrentSynchronizationContext());

			underlyingContractForOptions
				.IfSomeAsync(async underlying =>
				{
					SetLoadControlsState(true);
					await LoadContractsAsync( underlying, cancellationSource.Token);
					_contractLoadCancellationSource?.Dispose();
					_contractLoadCancellationSource = null;
				}).ContinueWith(OnCompleted, TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// A null state asks for the first page. The loop fetches pages until the server reports
		/// completion and refills the chain after each page, so rows appear as they arrive.
		/// ConfigureAwait(true) keeps FillChain on the UI thread.
		/// </summary>
		async Task LoadContractsAsync(IContract underlying, CancellationToken cancellationToken, IContractLoadGroupDescription group = null)
		{
			ContractLoad.PageContext state = null;

			IContractLoadExpression expression = new ParentContractIDCriterion(underlying.ID);

			while (state == null || !state.IsCompleted)
			{
				state = await ContractLoad.LoadNextPageAsync(Client, expression, group, state, cancellationToken).ConfigureAwait(true);
				FillChain();
			}
		}

		private void SetLoadControlsState(bool isLoading)
		{
			lblLoading.Visible = isLoading;
		}

		private void lvChain_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
		{
			UpdateColumnWidth();
		}

		private void lvChain_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
		{
			UpdateColumnWidth();
		}

		/// <summary>
		/// Sizes the Calls and Puts header labels to the width of the call-side columns and the
		/// center label to the column after them. Example: CallsPuts, 11 columns, 5 visible column
		/// states, each 60 wide, and the list 20 wider than its client area. Then calls = 4, the
		/// side labels are 5 + 240 = 245 wide, and the center label takes column 4's width.
		/// </summary>
		private void UpdateColumnWidth()
		{
			var calls = cbType.SelectedValue == OptionChainType.CallsPuts
					? Math.Min(lvChain.Columns.Count, lvChain.VisibleColumnStatesCount) - 1			// normal columns 
					: lvChain.Columns.Count - 1;													// readJustColumn (Greeks or BidAsk) included
			var puts = (lvChain.Width - lvChain.ClientSize.Width) / 4;					// vertical scroller + borders
			for (var i = 0; i < calls; i++)
				puts += lvChain.Columns[i].Width;									// puts

			lbCalls.Width = lbPuts.Width = puts;
			lbCenter.Width = lvChain.Columns[calls].Width; // center

			if (lvChain.List.Count > 0)
				lvChain.RedrawVisibleItems(true);
			// Moving the header left by the scroll offset and widening it by the same amount keeps
			// it lined up with the scrolled columns.
			pnHeader.Left = -1 * _scrollOffset;
			pnHeader.Width = pnOuterHeader.Width + _scrollOffset;
		}

		public event Action<IContract> SelectedOptionChanged;

		/// <summary>
		/// Raises SelectedOptionChanged and publishes the contract through the hub's selected
		/// contract.
		/// </summary>
		private void SelectedOptionContractChanged(IContract contract)
		{
			SelectedOptionChanged?.Invoke( contract);
			Hub.Instance.SelectedContract .Set(contract);

			UpdateColumnWidth();
		}

		private void btGreeks_CheckedChanged(object sender, EventArgs e)
		{
			lvChain.ColumnView.Greeks = btGreeks.Checked;
			lvChain.UpdateColumns();
			UpdateColumnWidth();
		}

		/// <summary>
		/// Shows only the header labels that match the chosen type. CallsPuts shows all three.
		/// </summary>
		private void cbType_SelectedIndexChanged(object sender, EventArgs e)
		{
			lvChain.ColumnView.Type = cbType.SelectedValue;
			lvChain.UpdateColumns();

			if (cbType.SelectedValue == OptionChainType.Calls)
			{
				lbPuts.Visible = lbCenter.Visible = false;
				lbCalls.Visible = true;
			}
			else if (cbType.SelectedValue == OptionChainType.Puts)
			{
				lbCalls.Visible = lbCenter.Visible = false;
				lbPuts.Visible = true;
			}
			else
				lbPuts.Visible = lbCalls.Visible = lbCenter.Visible = true;

			UpdateColumnWidth();
		}

		/// <summary>
		/// cbRange in the designer is also wired to this handler, so a range change enables the
		/// strike count only for Near and rebuilds the list.
		/// </summary>
		private void cbExpiration_SelectedIndexChanged(object sender, EventArgs e)
		{
			edNoOfStrikes.Enabled = cbRange.SelectedValue == OptionChainRange.Near;
			FillList();
			UpdateColumnWidth();
		}

		/// <summary>
		/// Rebuilds the chain with the newly chosen builder and makes its item column the center
		/// column. Strike mode selects the "All" expiration entry.
		/// </summary>
		private void cbShowBy_SelectedIndexChanged(object sender, EventArgs e)
		{
			FillChain();
			lvChain.ColumnView.CenterColumn = OptionChainBuilder.ItemColumn;
			lvChain.UpdateColumns();
			UpdateColumnWidth();
			if (cbShowBy.SelectedValue == _showByComboStrikeItem)
			{
				cbExpiration.SelectedIndex = cbExpiration.FindStringExact("All");
			}
		}

		private void PopulateOrder(IContract contract, bool isBid)
		{
			OrderTicket.OrderEntry.PopulateOrder(contract, (int) edQty.Value, isBid);
		}

		/// <summary>
		/// Leg items are rebuilt on every opening and added only when more than one order leg is
		/// active. Leg 1 acts like selecting the option. Other legs call SetLeg and are enabled
		/// only when IsValidLeg accepts the contract. A separator follows the leg items.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			foreach (var item in _legMenuItems)
			{
				contextMenuStrip.Items.Remove(item);
			}
			_legMenuItems.Clear();

			var textTemplate = Resources.Localize("Leg {0} {1}");

			var count = OrderTicket.OrderEntry.GetGlobalActiveLegsCount();
			if (count <= 1)
				return;

			for (var index = 0; index < count; index++)
			{
				// Copied per iteration so each click handler gets its own leg index.
				var leg = index;
				var item = new ToolStripMenuItem(string.Format(textTemplate, index + 1,symbolContext.Contract!=null ? $"({symbolContext.Contract.Symbol})" : null ))
				{
					Enabled = symbolContext.Contract!=null ,
				};
				item.Click += (ss, ee) =>
				{
					if (leg == 0)
						SelectedOptionContractChanged(symbolContext.Contract);
					else
						OrderTicket.OrderEntry.SetLeg(leg, symbolContext.Contract);
				};
				item.Enabled = leg == 0 || OrderTicket.OrderEntry.IsValidLeg(leg, symbolContext.Contract);
				_legMenuItems.Add(item);
				contextMenuStrip.Items.Insert(index, item);
			}

			var separator = new ToolStripSeparator();
			contextMenuStrip.Items.Insert(count, separator);
			_legMenuItems.Add(separator);
		}

		private void symbolContext_PopulateOrder(IContract contract, OrderSide side, int qty)
		{
			OrderTicket.OrderEntry.PopulateOrder(contract, side, qty);
		}

		private void edNoOfStrikes_ValueChanged(object sender, EventArgs e)
		{
			FillList();
		}

		private void actColumnSync_Click(object sender, EventArgs e)
		{
			SynchronizeColumnsOrder = !SynchronizeColumnsOrder;
		}

		/// <summary>
		/// Finds the combo item whose caption matches. When the result equals
		/// DateRangeFilter.Empty, it falls back to the combo's First item.
		/// </summary>
		static OptionChainExpirationCombo.DateRangeFilter FindFirst(OptionChainExpirationCombo control, string caption)
		{
			var filter = control.Items
				.OfType<OptionChainExpirationCombo.DateRangeFilter>()
				.Find(f => f.ToString() == caption)
				.ValueUnsafe();

			if (!filter.Equals(OptionChainExpirationCombo.DateRangeFilter.Empty))
				return filter;

			return control.First;
		}

		/// <summary>
		/// Clamps into the control's range. For edNoOfStrikes (1..350), 500 becomes 350 and 0
		/// becomes 1.
		/// </summary>
		static int CoerceValue(NumericUpDown control, int value)
		{
			return (int) Math.Min(control.Maximum, Math.Max( control.Minimum, value));
		}
	}
}
