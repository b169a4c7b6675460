/*
 * Keeps the trade console's ordered rows, one PositionState per contract, in step with client
 * events. It also keeps the row symbols as stored strings. EnsureLoaded clears the rows and
 * resolves the stored symbols one at a time through lookup callbacks, adding a row and a price
 * subscription for each resolved contract until the list is marked loaded. Price events feed each
 * row's tracker, and position, command, order-state and fill events refresh that row's wrapper and
 * exit levels. A disconnect clears the rows and a change of selected account reloads them.
 * Handlers are attached in the constructor and detached in Dispose.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Views.Orders;
using BRIRETO.WinForms.ExtList;
using LanguageExt;
using System.Collections.Generic;
using System.Linq;
using LanguageExt.UnsafeValueAccess;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;

namespace BRIRETO.Clients.Trader.Panels.TradeConsole {
	public class TradeConsoleExtList : BaseExtList<PositionState> {
		bool _loaded = false;
		bool _loading = false;
		public TradeConsoleOptions Options = new TradeConsoleOptions();

		private readonly List<string> _storedContracts = new List<string>();

		public TradeConsoleExtList() {
			AssignGlobalEventHandlers();
		}
		/// <summary>
		/// Once loaded, each read rebuilds the stored list from the current rows. Before that, the
		/// stored list is returned as it is, and the same list instance is returned every time.
		/// </summary>
		public List<string> Symbols {
			get {
				if (_loaded) {
					SetSymbols(GetSymbols());
				}

				return _storedContracts;
			}
		}

		private ITalriTia Client => Global.Client;
		private IOrdersApi OrdersApi => Client.Orders;

		/// <summary>
		/// The index must be at least 1. Both swapped positions raise a change so both rows
		/// repaint.
		/// </summary>
		public void MoveUp(int indx) {
			PositionState t = this[indx];
			this[indx] = this[indx - 1];
			this[indx - 1] = t;

			RaiseItemChanged(indx, this[indx]);
			RaiseItemChanged(indx - 1, this[indx - 1]);
		}

		/// <summary>
		/// The index must be below Count - 1.
		/// </summary>
		public void MoveDown(int indx) {
			PositionState t = this[indx];
			this[indx] = this[indx + 1];
			this[indx + 1] = t;

			RaiseItemChanged(indx, this[indx]);
			RaiseItemChanged(indx + 1, this[indx + 1]);
		}

		public bool AddContract(IContract contract) {
			return InsertContract(Count, contract);
		}

		public bool InsertContract(int index, IContract contract) {
			// A contract that is already listed is rejected with false and gets no second price
			// subscription.
			var existingPosition = Find(x => Equals(x.Position.Contract, contract));
			if (existingPosition != null) {
				return false;
			}

			Insert(index, CreatePositionState(contract));
			Client.Subscriptions.Price.Subscribe(contract.ID);
			return true;
		}

		public override void Dispose() {
			Clear();

			RemoveGlobalEventHandlers();
		}

		public override void Clear() {
			// The symbols are saved before the rows go, so a later reload can restore them.
			// Unsubscribing is skipped while disconnected.
			SetSymbols(GetSymbols());

			if (Client.Connection.Aggregate.IsConnected) {
				foreach (var ps in this) {
					Client.UnsubscribePrice(ps.Position.Contract);
				}
			}

			base.Clear();
			_loaded = false;
		}

		public void EnsureLoaded() {
			// The flag blocks a second reload while lookup callbacks are still pending. Only the
			// final callback or a disconnect clears it.
			if (_loading) {
				return;
			}
			_loading = true;

			// A copy is needed because the recursive loader removes each symbol as it goes, which
			// would otherwise empty the stored list.
			var serverContracts = new List<string>(Symbols);
			Clear();
			EnsureLoaded(serverContracts);
		}

		private void EnsureLoaded(List<string> storedContracts) {
			if (storedContracts.Count == 0) {
				_loaded = true;
				_loading = false;
				return;
			}

			var item = storedContracts[0];
			storedContracts.RemoveAt(0);
			// Each callback starts the next lookup, so contracts are added in stored order. A
			// symbol that does not resolve is skipped, and it drops out of the stored symbols once
			// they are rebuilt from the rows.
			Hub.Lookup.ResolveExactContract(item, contract => {
				if (contract != null) {
					Add(CreatePositionState(contract));

					Client.Subscriptions.Price.Subscribe(contract.ID);
				}
				EnsureLoaded(storedContracts);
			});
		}

		private PositionState CreatePositionState(IContract contract) {
			// The account or block is chosen by the contract's asset class from the selected
			// multi-asset selection. Without a real averaged position, the row gets a placeholder
			// wrapper.
			var aob = Hub.Accounts.SelectedMultiAssetAob.Value.GetAob(contract.GetAssetClass()).ValueUnsafe();
			var pwrap = aob?.AvgPositions.GetPosition(contract) ??
				        (IPositionWrapper) new DummyPositionWrapper(aob, contract);
			return new PositionState(pwrap, Options);
		}

		private void UpdatePosition(IAccount account, IContract contract) {
			// do not update hidden position
			var ps = Find(x => Equals(x.Position.Contract, contract));
			if (ps == null) {
				return;
			}
			// Only placeholder rows are upgraded, and only when the account holds the position and
			// passes the current selection test. Real wrappers are kept and just get their levels
			// recomputed.
			if (ps.Position is DummyPositionWrapper) {
				ps.Position = account.AvgPositions.Lookup(contract)
					.Where(_ => Hub.Accounts.SelectedMultiAssetAob.Value.Test(new AccountOrBlock(account)))
					.Map(position => (IPositionWrapper) new OrdinaryPositionWrapper(position))
					.IfNone(ps.Position);
			}

			ps.UpdateLevels();
			Changed(ps);
		}


		private IEnumerable<string> GetSymbols() {
			// ToList copies the values, so SetSymbols can clear the stored list without losing the
			// source it reads from.
			return !_loaded ? _storedContracts.ToList() : this.Select(x => x.Position.Contract.Symbol).ToList();
		}

		private void SetSymbols(IEnumerable<string> value) {
			_storedContracts.Clear();
			_storedContracts.AddRange(value);
		}
		#region Events

		public void AssignGlobalEventHandlers() {
			// Without a client, no handlers are attached, including the Hub selection handler.
			if (Client == null) {
				return;
			}

			Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
			Client.Accounts.AvgPositionChanged += TalriTia_OnAvgPositionChanged;

			Client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;

			Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
			Client.Orders.OrderStateChanged += TalriTia_OnOrderStateChanged;
			Client.Orders.OrderFilled += TalriTia_OnOrderFilled;

			Hub.Accounts.SelectedMultiAssetAob.PropertyChanged += SelectedAccountPropertyChanged;
		}

		private void TalriTia_OnDisconnected(ITalriTia _, DisconnectedEventArgs __) {
			// The loading flag is reset so a reload after reconnecting is not blocked by a lookup
			// chain that was cut off.
			_loading = false;
			Clear();
		}

		private void SelectedAccountPropertyChanged(IMultiAssetAccountOrBlock value) {
			EnsureLoaded();
		}

		public void RemoveGlobalEventHandlers() {
			if (Client == null) {
				return;
			}

			Client.Connection.Aggregate.Disconnected -= TalriTia_OnDisconnected;
			Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
			Client.Accounts.AvgPositionChanged -= TalriTia_OnAvgPositionChanged;

			Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
			Client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
			Client.Orders.OrderFilled -= TalriTia_OnOrderFilled;

			Hub.Accounts.SelectedMultiAssetAob.PropertyChanged -= SelectedAccountPropertyChanged;
		}


		private void TalriTia_OnAvgPositionChanged(ITalriTia _, PositionChangedEventArgs e) {
			UpdatePosition(e.Account, e.ContractPosition.Contract);
		}

		private void TalriTia_OnPriceChanged(ITalriTia _, PriceChangedEventArgs e) {
			var item = Find(x => Equals(x.Position.Contract, e.Contract));
			if (item != null) {
				// The tracker is updated before Changed, so the repaint sees the new tick colours.
				item.Tracker.AddPrice(e.Price);
				Changed(item);
			}
		}

		
		/// <summary>
		/// Command updates, order-state changes and fills all change the working orders, so each
		/// one recomputes the exit levels for its contract.
		/// </summary>
		private void TalriTia_OnCommandUpdated(ITalriTia _, CommandUpdatedEventArgs e) {
			UpdatePosition(e.Order.Account, e.Order.Contract);
		}

		private void TalriTia_OnOrderStateChanged(ITalriTia _, OrderStateChangedEventArgs e) {
			UpdatePosition(e.Order.Account, e.Order.Contract);
		}

		private void TalriTia_OnOrderFilled(ITalriTia _, OrderFilledEventArgs e) {
			UpdatePosition(e.Order.Account, e.Order.Contract);
		}
		#endregion
	}
}
