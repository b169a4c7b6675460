/*
 * Wraps one contract's volatility data with view state: whether it is volatile, an alert state
 * with the time it last changed, and an exclusion flag. Instances sort by symbol, ignoring case.
 * DefaultContractsStateManager keeps its own case-insensitive map from symbol to excluded flag,
 * apart from the states' IsExcluded properties. It seeds that map from states it has not seen yet
 * and raises an event when a flag is inverted.
 */
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Clients.WinForms.Classes.Global;
using System;
using System.Linq;
using LanguageExt;
using BRIRETO.Collections;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.State
{
    public sealed class VolatilityState : IComparable
    {
        private VolatilityAlertState _alertState;

        public VolatilityState(IContractVolatility volatility)
        {
            ContractVolatility = volatility;
        }

        #region Properties

        public string Symbol => ContractVolatility.Symbol;

        public IContractVolatility ContractVolatility { get; }

        /// <summary>
        /// Uses the absolute value, so a change of -3 against a threshold of 2 counts as volatile,
        /// while a value equal to the threshold does not.
        /// </summary>
        public bool IsVolatile => Math.Abs(ContractVolatility.Volatility) > ContractVolatility.Threshold;

        public VolatilityAlertState AlertState
        {
            get => _alertState;
            internal set
            {
                // Assigning the current state again returns early, so LastAlertUpdate moves only
                // on a real change.
                if (_alertState == value)
                    return;

                _alertState = value;
                LastAlertUpdate = DateTime.Now;
            }
        }

        public bool IsAlerted => AlertState == VolatilityAlertState.Alerted;

        internal bool IsExcluded { get; set; }
        #endregion

        #region Common
        internal DateTime LastAlertUpdate { get; private set; }
        #endregion

        #region Methods

        internal void SetMutedState() => AlertState = VolatilityAlertState.Muted;

        internal VolatilityTrend GetVolatilityTrend()
        {
            var priceChange = ContractVolatility.PriceChange;
            if (priceChange > 0) return VolatilityTrend.Positive;
            if (priceChange < 0) return VolatilityTrend.Negative;
            
            return VolatilityTrend.None;
        }

        public string GetContractDescription() =>
            Global.Client.Contracts.Get(Symbol)?.Description ?? string.Empty;

        public override string ToString() => Symbol ?? "";

        public int CompareTo(object obj)
        {
            // A null argument sorts this instance after it; an argument that is not a
            // VolatilityState makes the cast throw.
            return obj != null ? string.Compare(ContractVolatility.Symbol, ((VolatilityState)obj).ContractVolatility.Symbol, StringComparison.OrdinalIgnoreCase) : 1;
        }
        #endregion
    }

    internal sealed class DefaultContractsStateManager
    {
        public delegate void IsExcludedChangedHandler(object sender, VolatilityState state);

        private readonly Dictionary<string, bool> _excluded
            = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        public void ReloadStates(IEnumerable<VolatilityState> states)
        {
            // Only symbols not yet in the map are seeded from the state's own flag, so flags
            // already set or inverted here survive a reload.
            foreach (var state in states.Where(s => !_excluded.ContainsKey(s.Symbol)))
            {
                SetExcludedState(state, state.IsExcluded);
            }
        }

        public void SetExcludedState(VolatilityState state, bool isExcluded)
        {
            _excluded[state.Symbol] = isExcluded;
        }

        public void InvertExcludedState(VolatilityState state)
        {
            SetExcludedState(state, !IsExcluded(state));

            // Raised after the map is updated, so handlers read the new value through IsExcluded;
            // the state's own IsExcluded property is left untouched.
            ExcludedStateInverted?.Invoke(this, state);
        }

        public bool IsExcluded(VolatilityState state)
        {
            // Symbols never seen by the manager read as not excluded.
            return _excluded.Lookup(state.Symbol).IfNone(false);
        }

        public IEnumerable<string> GetExcludedSymbols() => _excluded.Where(p => p.Value).Select(p => p.Key);

        public event IsExcludedChangedHandler ExcludedStateInverted;
    }
}
