/*
 * Tracks which contract symbols the heat map follows and holds one VolatilityState per symbol
 * reported by the server. The included symbols, the excluded symbols and the state table share one
 * lock. Changes to inclusion are written to HeatMapConfiguration, and when they alter the custom
 * set they trigger Subscribe, which sends the custom contract IDs. Server callbacks rebuild or
 * update states and raise SubscriptionChanged or ContractVolatilityStateChanged. Subscribe does
 * nothing unless connected; it hooks client events once, and Unsubscribe unhooks them and clears
 * the states.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup;
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap
{
	public sealed class VolatilitySubscriptionManager
	{
		public delegate void ContractVolatilityStateChangedHandler(object sender, VolatilityState state);

		public IEnumerable<string> CustomContracts
		{
			get { lock (_syncRoot) return _customContracts.Keys; }
			internal set
			{
				lock (_syncRoot)
				{
					// The custom set is replaced rather than merged; the given sequence is
					// enumerated once by Include and again for the configuration.
					ClearCustom();
					Include(value);
					_configuration.CustomContracts = value.ToList();
				}
			}
		}

		public IEnumerable<string> ExcludedContracts
		{
			get { lock (_syncRoot) return _excludedContracts.Keys; }
			internal set
			{
				lock (_syncRoot)
				{
					ClearExcluded();
					Exclude(value);
					_configuration.ExcludedContracts = value.ToList();
				}
			}
		}

		public ICollection<VolatilityState> ContractVolatilityStates
		{
			get { lock (_syncRoot) return _contractVolatilityStates.Values; }
		}

		public event EventHandler SubscriptionChanged;
		public event ContractVolatilityStateChangedHandler ContractVolatilityStateChanged;

		public VolatilitySubscriptionManager()
		{
			_customContracts = ToDictionary(_configuration.CustomContracts);
			_excludedContracts = ToDictionary(_configuration.ExcludedContracts);
		}

		public void Subscribe()
		{
			if (!Global.Client.Connection.Aggregate.IsConnected)
			{
				return;
			}

			// The flag is checked twice, so the four client events are hooked only once even when
			// Subscribe runs repeatedly.
			if (!_isEventsSubscribed)
			{
				lock (_syncRoot)
				{
					if (!_isEventsSubscribed)
					{
						_isEventsSubscribed = true;

						Global.Client.Contracts.ContractsChanged += OnContractsChanged;
						Global.Client.Contracts.Lookup.SymbolLookupReceived += OnSymbolLookupReceived;
						Global.Client.Contracts.Volatility.ContractVolatilityChanged += ContractVolatilityChanged;
						Global.Client.Contracts.Volatility.VolatilitySubscriptionChanged += VolatilitySubscriptionChanged;
					}
				}
			}

			// ToList runs the iterator, which holds the lock while it resolves symbols and starts
			// lookups for unknown ones.
			Global.Client.Contracts.Volatility.Subscribe(GetCustomContractIDs().ToList());
		}

		public void Unsubscribe()
		{
			if (!Global.Client.Connection.Aggregate.IsConnected)
			{
				return;
			}

			Global.Client.Contracts.Volatility.Unsubscribe();

			lock (_syncRoot)
			{
				_isEventsSubscribed = false;
				_contractVolatilityStates.Clear();

				Global.Client.Contracts.ContractsChanged -= OnContractsChanged;
				Global.Client.Contracts.Lookup.SymbolLookupReceived -= OnSymbolLookupReceived;
				Global.Client.Contracts.Volatility.ContractVolatilityChanged -= ContractVolatilityChanged;
				Global.Client.Contracts.Volatility.VolatilitySubscriptionChanged -= VolatilitySubscriptionChanged;
			}

			OnSubscriptionChanged();
		}

		public void Include(IEnumerable<string> symbols)
		{
			// Every non-empty symbol reports a change, so any real input ends in Subscribe, while
			// input with no non-empty symbols only refreshes the existing states.
			Update(symbols, (hasChanges, symbol) =>
			{
				_customContracts[symbol] = false;
				_excludedContracts.Remove(symbol);

				return true;
			});

			_configuration.CustomContracts = CustomContracts.ToList();
			_configuration.ExcludedContracts = ExcludedContracts.ToList();
		}

		public void Exclude(IEnumerable<string> symbols)
		{
			Update(symbols, (hasChanges, symbol) =>
			{
				if (!_customContracts.ContainsKey(symbol))
				{
					_excludedContracts[symbol] = false;
				}

				// Example: excluding ES while it is custom removes it from the custom set without
				// adding it to the excluded set and returns true, so Subscribe runs. Excluding ES
				// when it is not custom adds it to the excluded set and returns the prior flag, so
				// with no other changes only a state refresh follows.
				return hasChanges | _customContracts.Remove(symbol);
			});

			_configuration.CustomContracts = CustomContracts.ToList();
			_configuration.ExcludedContracts = ExcludedContracts.ToList();
		}

		public void Clear()
		{
			lock (_syncRoot)
			{
				ClearCustom();
				ClearExcluded();
				_configuration.CustomContracts = CustomContracts.ToList();
				_configuration.ExcludedContracts = ExcludedContracts.ToList();
				Subscribe();
			}
		}

		public VolatilityState GetContractVolatilityState(string symbol)
		{
			lock (_syncRoot)
			{
				if (!_contractVolatilityStates.TryGetValue(symbol, out var state))
				{
					return null;
				}

				return state;
			}
		}

		private void ClearCustom()
		{
			_customContracts.Clear();
		}

		private void ClearExcluded()
		{
			_excludedContracts.Clear();
		}

		private void OnContractsChanged(ITalriTia client, ContractsChangedEventArgs e)
		{
			RefreshVolatilityStates();
		}

		private void OnSymbolLookupReceived(ITalriTia client, SymbolLookupEventArgs e)
		{
            // A refresh runs only when the lookup mentions a symbol that already has a state.
            if (e.Contracts.Any(c => _contractVolatilityStates.ContainsKey(c.Symbol)))
            {
                RefreshVolatilityStates();
            }
        }

		private void VolatilitySubscriptionChanged(ITalriTia client, ContractVolatilitySubscriptionChangedEventArgs e)
		{
			OnVolatilitySubscriptionChanged(e.IsSubscribed, e.Volatilities);
		}

		private void OnVolatilitySubscriptionChanged(bool isSubscribed, IReadOnlyList<IContractVolatility> contractsVolatility)
		{
			if (!isSubscribed)
			{
				return;
			}

			lock (_syncRoot)
			{
				ClearCustom();

				// The custom set is rebuilt from the server's list, because AddOrUpdateState marks
				// each non-default volatility as custom. Example: with states A and B and an
				// update of B and C, B is updated, C is added and A is removed.
				var updated = new Set<string>(contractsVolatility.Select(AddOrUpdateState).Select(s => s.ContractVolatility.Symbol));

				foreach (var removed in _contractVolatilityStates.Keys.Where(k => !updated.Contains(k)).ToArray())
				{
					_contractVolatilityStates.Remove(removed);
				}
			}

			OnSubscriptionChanged();
		}

		private void ContractVolatilityChanged(ITalriTia client, ContractVolatilityChangedEventArgs e)
		{
			OnContractVolatilityChanged(e.Volatility);
		}

		private void OnContractVolatilityChanged(IContractVolatility volatility)
		{
            // A default volatility that is not valid is skipped, with no state created and no
            // event raised.
            if (volatility.IsDefault && !volatility.IsValid)
            {
                return;
            }

            VolatilityState state;

			lock (_syncRoot)
			{
				state = AddOrUpdateState(volatility);
			}

			// The event is raised after this method's lock block ends; when reached through
			// Update, the caller still holds the lock.
			OnContractVolatilityStateChanged(state);
		}

		private VolatilityState AddOrUpdateState(IContractVolatility volatility)
		{
			var symbol = volatility.Symbol;

			// An existing state object is reused; a new one is created only the first time a
			// symbol is seen.
			if (!_contractVolatilityStates.TryGetValue(symbol, out var state))
			{
				state = new VolatilityState(volatility);

				_contractVolatilityStates.Add(symbol, state);
			}

			if (!volatility.IsDefault)
			{
				// A value of true marks symbols added from server data, while false marks symbols
				// that were included by the user or loaded from configuration.
				_customContracts[symbol] = true;
			}

			// The excluded flag is recomputed on every update, which is how Include and Exclude
			// take effect on existing rows after a refresh.
			state.IsExcluded = _excludedContracts.ContainsKey(symbol);

			return state;
		}

		private void OnSubscriptionChanged()
		{
			SubscriptionChanged?.Invoke(this, EventArgs.Empty);
		}

		private void OnContractVolatilityStateChanged(VolatilityState state)
		{
			ContractVolatilityStateChanged?.Invoke(this, state);
		}

		private void Update(IEnumerable<string> symbols, Func<bool, string, bool> update)
		{
			lock (_syncRoot)
			{
				if (symbols.NotNull().Where(s => !string.IsNullOrEmpty(s)).Aggregate(false, update))
				{
					Subscribe();
				}
				else
				{
					RefreshVolatilityStates();
				}
			}
		}

		private void RefreshVolatilityStates()
		{
			VolatilityState[] states;

			lock (_syncRoot)
			{
				// States are copied under the lock and replayed afterwards; the lock is
				// re-entrant, so calls that come from Update inside the lock still proceed on the
				// same thread.
				states = _contractVolatilityStates.Values.ToArray();
			}

			foreach (var state in states)
			{
				OnContractVolatilityChanged(state.ContractVolatility);
			}
		}

		private IEnumerable<ContractID> GetCustomContractIDs()
		{
			lock (_syncRoot)
			{
				foreach (var symbol in _customContracts.Keys)
				{
                    if (Global.Client.Contracts.Get(symbol) is { } contract)
                    {
                        yield return ((IContract)contract).ID;
					}
					else
					{
						// An unknown symbol is passed to a lookup whose callback calls Include,
						// which subscribes again with the resolved symbol.
						Hub.Lookup.ResolveExactContract(symbol, c => Include(new[] { c.Symbol }));
					}
				}
			}
		}

		private static IDictionary<string, bool> ToDictionary(IEnumerable<string> source)
		{
			// Keys ignore case, so source entries that differ only in case make ToDictionary
			// throw.
			return source.ToDictionary(s => s, s => false, StringComparer.OrdinalIgnoreCase);
		}

		private readonly object _syncRoot = new();

		private readonly HeatMapConfiguration _configuration = UIGlobal.Storage.Get<HeatMapConfiguration>();

		private readonly Dictionary<string, VolatilityState> _contractVolatilityStates = new(StringComparer.OrdinalIgnoreCase);

		private bool _isEventsSubscribed;
		private readonly IDictionary<string, bool> _customContracts;
		private readonly IDictionary<string, bool> _excludedContracts;
	}
}
