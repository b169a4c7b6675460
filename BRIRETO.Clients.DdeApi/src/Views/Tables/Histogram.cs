/*
 * Holds the histogram cells of one contract. Subscribe requests that contract's histogram by ID,
 * Unsubscribe cancels it and clears the handle so that a repeat call does nothing, and Create
 * binds each new HistogramCell to this object.
 */
using System;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Clients.DdeApi.Classes.Contract;

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	public class Histogram : ContractSubobject<HistogramCell>
	{
		private IHistogramSubscription? _subscription;

        internal IHistogram Hist => Contract.Histogram!;

        private ITalriTia Client => Global.Client;

        public Histogram(IContract contract)
			: base(contract)
		{
		}

        protected override HistogramCell Create(AdvisedValue value)
        {
            return new HistogramCell(this, value);
        }

		protected override void Subscribe()
		{
			_subscription = Client.Subscriptions.Histogram.Subscribe(Contract.ID);
        }		

		protected override void Unsubscribe()
		{
			if (_subscription == null) return;
			_subscription.Unsubscribe();
			_subscription = null;
		}
    }
}
