/*
 * Keeps a table of histograms, one per contract. Each received histogram refreshes the cells of
 * its contract, Create supplies a Histogram for a newly requested contract, and Dispose detaches
 * the handler before the base cleanup.
 */
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Clients.DdeApi.Classes.Contract;

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	public class TableHistogram : TableContractSubobjects<Histogram>
	{
        public TableHistogram(string tableName) : base(tableName)
		{
			Client.Subscriptions.Histogram.HistogramReceived += TalriTia_OnHistogramReceived;
		}

        private ITalriTia Client => Global.Client;

        private void TalriTia_OnHistogramReceived(ITalriTia a, HistogramReceivedEventArgs e)
		{
			Refresh(e.Subscription.Contract);
		}

		protected override Histogram Create(IContract contract)
		{
			return new Histogram(contract);
		}

		public override void Dispose()
		{
			Client.Subscriptions.Histogram.HistogramReceived -= TalriTia_OnHistogramReceived;
			base.Dispose();
		}
	}
}
