/*
 * Simulates strategy orders against live prices by listening to the global client's price updates.
 * For each update of the runner's contract, while history has at least one close, it matches
 * orders against price with isRealTime false and then checks exit strategies. Dispose removes the
 * handler before the base cleanup.
 */
using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
	class SimulationTradeEngine : BackTestTradeEngine
	{
		private ITalriTia Client { get { return Global.Client; } }

		internal SimulationTradeEngine(Runner runner, System.Action<StrategyOrder> registerOrder)
			: base(runner, registerOrder)
		{
			Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
		}

		public override void Dispose()
		{
			this.Client.Subscriptions.Price.PriceChanged -= this.TalriTia_OnPriceChanged;

			base.Dispose();
		}

		private void TalriTia_OnPriceChanged(ITalriTia a, Api.Contracts.PriceChangedEventArgs e)
		{
			// Updates that arrive before the runner has a master series and a contract are
			// ignored.
			if (this.Runner?.MasterSeries == null || this.Runner.ContractInfo?.Contract == null)
				return;

			if (object.Equals(e.Contract, Runner.ContractInfo.Contract) && Runner.History.Close.Length>0)
			{
				OrderPriceMatching(isRealTime: false);

				CheckExitStrategies();
			}
		}

		protected override void SendToExecution(List<StrategyOrder> orders)
		{
			base.SendToExecution(orders);
		}
	}
}
