/*
 * Base user control for order tickets whose virtual members return null or do nothing, so that
 * subclasses supply the contract selector, price boxes, draft and time editor. On load it
 * subscribes to login completion, runs LoginComplete at once if already connected, then runs
 * UpdatePriceControls; Dispose removes that subscription. Limit and aux prices are filled either
 * from a draft or from the selected contract's current quote. A flag records which source was
 * used, so later quote arrivals refresh only contract-based prices.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using Global = BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Controls.OrderTicket
{
	public class SimpleTicketBase : UserControl
	{
		protected AssetPolicyType _uiAssetClass;

		/// <summary>
		/// True after SetContractPrices and false after SetDraftPrices, so live quotes never
		/// overwrite prices taken from a draft.
		/// </summary>
		bool _needPriceUpdate;
		/// <summary>
		/// True only while SetContractInternal assigns the selector, so handlers running during
		/// that assignment can tell it apart from a user choice.
		/// </summary>
		protected bool _internalContractSet;

		public SimpleTicketBase()
		{
			DoubleBuffered = true; // always!
            SetStyle(ControlStyles.SupportsTransparentBackColor, false); // This defaults to true in ctor, but very slow on applying style due rendering recursion
		}

		protected sealed override bool DoubleBuffered
		{
			get => base.DoubleBuffered;
			set { base.DoubleBuffered = value; } // prevent resetting in Ctor by disabling Property Grid setter
		}

		static ITalriTia Client => Global.Global.Client;

		#region Overrides

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (DesignMode || (Client == null))
				return;

			Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;

			// Covers a login that finished before this subscription was made.
			if (Client.Connection.Aggregate.IsConnected)
				LoginComplete();

			UpdatePriceControls();
		}

		protected override void Dispose(bool disposing)
		{
			if (!DesignMode && (Client != null))
				Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;

			base.Dispose(disposing);
		}

		#endregion

		public virtual void ContractPriceAvailable(IContract contract)
		{
			// Refreshes only when prices came from the contract and the updated contract, matched
			// by ID, is the one selected.
			if (_needPriceUpdate && ContractSelector.SelectedValue?.ID == contract.ID)
				SetContractPrices();
		}

		public virtual ContractLookup ContractSelector => null;

		public virtual PriceEditBox PedLimit => null;

		public virtual PriceEditBox PedAux => null;

		public virtual bool IsBuy => true;

		#region Custom Ticket Groups Contract

		protected virtual void LoginComplete()
		{
		}

		protected virtual void UpdatePriceControls()
		{
		}

		protected virtual void OnContractSelectionChanged(IContract contract)
		{
			ContractSelectionChanged?.Invoke(contract);
		}

		public bool IsDraftValid()
		{
			// A draft is valid when Validate reports nothing; this needs a subclass GetDraft,
			// since the base returns null.
			return GetDraft().Validate(Client).IsEmpty();
		}

		public event Action<IContract> ContractSelectionChanged;

		protected int GetDefaultQty(IContract contract)
		{
			// Uses the order default for the current asset class if configured, else the global
			// default; favorites may then give a per-contract quantity.
			var defaultQty = Global.Global.GlobalConfig.OrderDefaults[_uiAssetClass]?.Qty ?? Global.Global.DefaultQuantity;
			return Global.Global.GlobalConfig.Favorites.GetDefaultQty(contract, defaultQty);
		}

		#endregion

		#region Overridables

		public virtual UIOrderDraft GetDraft()
		{
			return null;
		}

		public virtual void SetMultiplier(int qty)
		{
		}

		public void Initialize(UIOrderDraft draft)
		{
			// The one-argument form never applies the draft's own price.
			Initialize(draft, setDraftPrice: false);
		}
		public virtual void Initialize(UIOrderDraft draft, bool setDraftPrice)
		{
		}

		public virtual void SetUIAssetClass(AssetPolicyType uiAssetClass)
		{
			_uiAssetClass = uiAssetClass;
		}

		#endregion

		protected void SetDraftPrices(UIOrderDraft draft)
		{
			_needPriceUpdate = false;
			SetPrices(draft.Contract, draft.Price ?? 0, draft.Price2 ?? 0);
		}

		protected void SetContractPrices()
		{
			double price1 = 0;
			// Set first so that quotes arriving later keep refreshing these prices.
			_needPriceUpdate = true;
			var contract = ContractSelector.SelectedValue;
			// With no selected contract or no quote, both boxes receive 0.
			if (contract?.CurrentPrice != null)
				price1 = GetPrice(contract);

			SetPrices(contract, price1, price1);
		}

		protected double GetPrice(IContract contract)
		{
			// Buys use the ask and sells the bid, and a zero quote falls back to the last price;
			// for example, a buy with ask 0 and last 101.5 returns 101.5.
			if (IsBuy)
			{
				if (contract.CurrentPrice.AskPrice == 0.0)
					return contract.CurrentPrice.LastPrice;
				return contract.CurrentPrice.AskPrice;
			}

			if (contract.CurrentPrice.BidPrice == 0.0)
				return contract.CurrentPrice.LastPrice;
			return contract.CurrentPrice.BidPrice;
		}

		protected virtual void SetPrices(IContract contract, double price1, double price2)
		{
			// Without a contract, fixed generic parameters are used in place of the contract's
			// own.
			if (contract == null)
			{
				PedLimit.setParameters(2, 0, 0.01, price1);
				PedAux.setParameters(2, 0, 0.01, price2);
			}
			else
			{
				PedLimit.setParameters(contract, price1);
				PedAux.setParameters(contract, price2);
			}
		}

		protected virtual OrderTimeEditor OrderTimeEditor => null;

		public virtual string Comments
		{
			get { return null; }
			set { }
		}

		public virtual bool CommentsEnabled
		{
			get { return false; }
			set { }
		}

		/// <summary>
		/// Both time helpers require a subclass that supplies OrderTimeEditor.
		/// </summary>
		internal void GetRelatedOrderTime(out DateTime relatedStart, out DateTime relatedEnd) => OrderTimeEditor.GetRelatedOrderTime(out relatedStart, out relatedEnd);

		internal void SetRelatedOrderTime(DateTime relatedStart, DateTime relatedEnd) => OrderTimeEditor.SetRelatedOrderTime(relatedStart, relatedEnd);

		public void SetContractInternal(IContract contract)
		{
			_internalContractSet = true;
			// Only fills an empty selector, so an existing selection is kept.
			if (ContractSelector.SelectedValue == null)
				ContractSelector.SelectedValue = contract;
			_internalContractSet = false;
		}

		void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs e) => LoginComplete();

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SimpleTicketBase
			// 
			this.Name = "SimpleTicketBase";
			this.ResumeLayout(false);

		}

		internal virtual void OnShow()
		{
		}
	}
}
