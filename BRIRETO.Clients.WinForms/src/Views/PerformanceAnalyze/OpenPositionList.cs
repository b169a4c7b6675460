/*
 * Keeps the loaded open positions in step with live prices. Loading a list replaces the old price
 * subscriptions with new ones for the positions' contracts. Each price change is written into
 * every row on that contract. AllPricesReceived fires once every contract has had its first price
 * after a load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Subscriptions.Price;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Views.PerformanceAnalyze
{
    class OpenPositionList : BaseExtList<OpenPosition>
    {
        /// <summary>
        /// Maps a contract ID to whether a first price has arrived since the last Load; several
        /// positions on one contract share a single entry.
        /// </summary>
        private readonly Dictionary<int, bool> _waitList = new Dictionary<int, bool>();
        private IEnumerable<IPriceSubscription> _priceSubscriptions = new List<IPriceSubscription>();
        public OpenPositionList()
        {
            if (Client != null)
                Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
        }
        public event Action AllPricesReceived;
        ITalriTia Client => Global.Client;

        public override void Dispose()
        {
            if (Client != null)
                Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
            Unsubscribe();
            base.Dispose();
        }

        public override void Load(IEnumerable<OpenPosition> list)
        {
            // Old subscriptions are dropped before the rows change and new ones are made only
            // after, so the subscriptions match the loaded positions.
            Unsubscribe();
            base.Load(list);
            Subscribe();
        }

        void TalriTia_OnPriceChanged(ITalriTia a, PriceChangedEventArgs e)
        {
            for (int i = 0; i < Count; i++)
            {
                var position = this[i];
                if (position.ContractID == e.Contract.ID.Value)
                {
                    position.UpdatePrice(e.Price);
                    ChangedAt(i);
                }
            }

            // Only the first price per contract flips its entry. The wait list is cleared after
            // the event, so it fires once per load. With no positions the list stays empty and the
            // event never fires.
            if (_waitList.TryGetValue(e.Contract.ID.Value, out bool vlaue) && !vlaue)
            {
                _waitList[e.Contract.ID.Value] = true;
                if (_waitList.All(pair => pair.Value))
                {
                    OnAllPricesReceived();
                    _waitList.Clear();
                }
            }
        }

        protected void OnAllPricesReceived()
        {
            AllPricesReceived?.Invoke();
        }

        void Subscribe()
        {
            _waitList.Clear();
            foreach (OpenPosition openPosition in this)
            {
                _waitList[openPosition.ContractID] = false;
            }
            // ToList runs the Subscribe calls once, so Unsubscribe acts on these same objects
            // instead of re-running the query.
            _priceSubscriptions = ContractKeys.Select(key => Client.Subscriptions.Price.Subscribe(key)).ToList();
        }

        void Unsubscribe()
        {
            _priceSubscriptions.ForEach(subs => subs.Unsubscribe());
        }
        /// <summary>
        /// Choose leaves out positions whose contract lookup returns null.
        /// </summary>
        IEnumerable<ContractID> ContractKeys => this.Choose(position => GetContract(position.ContractID)).Select(c => c.ID);
        Option<IContract> GetContract(int id) => Prelude.Optional(Client.Contracts.GetElectronicOrPit(id));
    }
}
