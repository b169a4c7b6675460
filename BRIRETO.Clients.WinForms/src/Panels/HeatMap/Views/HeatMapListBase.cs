/*
 * Base list of volatility states fed by a VolatilitySubscriptionManager. Attaching a manager loads
 * its states and, through a virtual hook, subscribes to per-contract updates. Each update
 * refreshes the item and raises ContractVolatilityStateChanged with its row index, but only when
 * the filtered list shows it. A subscription change reloads the whole list. Custom price-format
 * changes refresh either the whole list or the one affected contract.
 */
using System;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Views
{
    public abstract class HeatMapListBase : ExtList<VolatilityState>
    {
        public delegate void ContractVolatilityStateChangedHandler(
            object sender, VolatilityState state, int index);

        public event ContractVolatilityStateChangedHandler ContractVolatilityStateChanged;


        #region [Implementation]

        private VolatilitySubscriptionManager _manager;

        protected HeatMapListBase()
        {
            // Subscribes only when a client exists. Dispose unsubscribes regardless, and removing
            // a handler that was never added has no effect.
            if(Global.Client != null)
                Global.GlobalConfig.QuoteCustomPriceFormat.Changed += OnQuoteCustomPriceFormatOnChanged;
        }

        internal void SetSubscriptionManager(VolatilitySubscriptionManager manager)
        {
            // Detaches the previous manager first, so handlers are never attached twice. Passing
            // null leaves the list without a manager.
            ResetSubscriptionManager();
            _manager = manager;

            if(_manager != null)
            {
                _manager.SubscriptionChanged += OnSubscriptionChanged;
                Load(_manager.ContractVolatilityStates);
                DoSubscribeVolatilityUpdates();
            }
        }

        protected virtual void DoSubscribeVolatilityUpdates()
        {
            // Derived lists that override this hook skip per-contract updates. Unsubscribing in
            // ResetSubscriptionManager is still harmless for them.
            _manager.ContractVolatilityStateChanged += OnContractVolatilityStateChanged;
        }

        private void OnSubscriptionChanged(object sender, EventArgs e)
        {
            Reload();
        }

        private void OnContractVolatilityStateChanged(object sender, VolatilityState state)
        {
            int index;
            if(Changed(state, out index))
            {
                ContractVolatilityStateChanged?.Invoke(this, state, index);
            }
        }

        /// <summary>Refreshes the item; true with its (new) row when the list shows it.</summary>
        private bool Changed(VolatilityState item, out int index)
        {
            Changed(item);
            // IndexOf is read after Changed, so the row reflects the item's position after the
            // refresh, or −1 when the filter hides it.
            index = IndexOf(item);
            return index >= 0;
        }

        internal void UpdateAlerted(Action<VolatilityState> beforeUpdateAction = null)
        {
            // The alerted items are copied to an array first, so Changed runs against a snapshot
            // rather than a live enumeration of this list.
            foreach(var alerted in this.Where(v => v.IsAlerted).ToArray())
            {
                beforeUpdateAction?.Invoke(alerted);

                Changed(alerted);
            }
        }

        private void OnQuoteCustomPriceFormatOnChanged(object sender, Classes.CustomPriceFormatEventArgs e)
        {
            // A null ContractPriceFormat means the format changed for all contracts, so the whole
            // list is refreshed.
            if(e.ContractPriceFormat == null)
            {
                RaiseListChanged();
                return;
            }

            // Only the affected contract is refreshed. Nothing happens when no manager is attached
            // or it has no state for the symbol.
            var volatilityState = _manager?.GetContractVolatilityState(e.ContractPriceFormat.Contract.Symbol);
            if (volatilityState != null)
            {
                Changed(volatilityState);
            }
        }

        private void ResetSubscriptionManager()
        {
            if(_manager != null)
            {
                _manager.SubscriptionChanged -= OnSubscriptionChanged;
                _manager.ContractVolatilityStateChanged -= OnContractVolatilityStateChanged;
                _manager = null;
            }
        }

        public override void Dispose()
        {
            ResetSubscriptionManager();
            Global.GlobalConfig.QuoteCustomPriceFormat.Changed -= OnQuoteCustomPriceFormatOnChanged;
            base.Dispose();
        }


        #endregion
    }
}
