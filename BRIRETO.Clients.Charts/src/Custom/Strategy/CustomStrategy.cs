/*
 * A chart indicator base class that also acts as a trading strategy, driven from two sides. Chart
 * refreshes call RefreshInternal, which recalculates a range of bars and then writes 1 into every
 * cell of its single placeholder subseries. A runner calls Pre once to hand over its IRunner, then
 * calls Process(Completeness) on each bar update. Process sets the bar status, makes this strategy
 * the CurrentContext, and runs the derived Process between Dependents.PreCalculate and
 * PostCalculate. TradeEngine and Statistics read from the runner. The remaining members expose
 * accounts, balances, positions and orders from Global.Client under EasyLanguage names, returning
 * 0 or an empty string when a lookup finds nothing.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Clients.Charts.Custom.EL;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.Strategy.Stats;
using BRIRETO.Api;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Balances;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.Charts.Profiles;
using LanguageExt.UnsafeValueAccess;
using System.Linq;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
	[TypeDescriptionProvider(typeof(StrategyTypeDescriptorProvider))]
	public abstract class CustomStrategy : CustomIndicator, IStrategy
	{
		/// <summary>
		/// Shared by all instances: each new strategy takes the current value as its ID, and the
		/// counter is then incremented.
		/// </summary>
		internal static int counter;

		/// <summary>
		/// While set, RefreshInternal returns at once and recalculates nothing.
		/// </summary>
		internal bool _SuppressVarInitialize;

		private string _name;

		private IRunner _runner;

		/// <summary>
		/// Holds the completeness from the previous Process call; Process reads it to choose the
		/// bar status before overwriting it.
		/// </summary>
		protected Completeness Completeness;

		protected bool _Intrabar;

		protected abstract void Process();
		
		private ITalriTia Client => Global.Client;

		/// <summary>
		/// After the base calculation the result is forced to the constant 1, the same value
		/// RefreshInternal writes into the subseries cells.
		/// </summary>
		protected override void Calculate()
		{
			base.Calculate();
			Result.Value = 1;
		}
		
		protected internal override void RefreshInternal(DataChangedMode mode)
		{
			if (_SuppressVarInitialize)
				return;

			base.RefreshInternal(mode);

			// Changes to the last bar (UpdateLast) are ignored unless tick-by-tick updating is on.
			if (!TickByTickUpdate && mode == DataChangedMode.UpdateLast)
				return;

			// A missing area profile or profile counts as BarByBar, so in that case last-bar
			// updates are skipped too.
			if ((AreaProfile?.Profile?.BackTestMode ?? BackTestMode.BarByBar) == BackTestMode.BarByBar && mode == DataChangedMode.UpdateLast)
				return;

			// Each missing or uninitialized input below ends the refresh; ClearIfSourceEmpty
			// clears results only when a source exists but has no bars.
			if (SourceSeriesRef == null)
			{
				ClearIfSourceEmpty();
				return;
			}

			if (string.IsNullOrEmpty(MainSeries?.Name))
			{
				ClearIfSourceEmpty();
				return;
			}

			if (Source == null)
			{
				ClearIfSourceEmpty();
				return;
			}

			if (!Source.Initialized)
			{
				ClearIfSourceEmpty();
				return;
			}

			if (Source.MainSeries.LastVisible == null)
			{
				ClearIfSourceEmpty();
				return;
			}

			base.RefreshInternal(mode);

			var iFrom = 0;
			var sourceSeries = SourceSeriesRef.DataSeries;

			// An empty source series wipes earlier results, unless the strategy has no points yet.
			if (sourceSeries.Count == 0)
			{
				if (MainSeries.Count == 0)
					return;
				ClearAll();
				return;
			}

			// An Insert rebuilds from bar 0. Other modes resume at the largest LocalX among the
			// subseries' last visible points, e.g. last visible LocalX values 40 and 42 give iFrom
			// 42.
			if (mode == DataChangedMode.Insert)
			{
				
				iFrom = 0;
				ClearAll();
				
				
			}
			else
			{
				
				foreach (var series in SubSeries)
				{
					if (series.LastVisible != null)
						iFrom = Math.Max(series.LastVisible.LocalX, iFrom);
				}
				
			}


			LocalAlignExt(mode);

			// With fewer source bars than MinPointCount nothing is recalculated, although
			// alignment has already run.
			if (sourceSeries.Count < MinPointCount)
				return;

			// iTo is exclusive: one past the last visible source bar.
			var iTo = SourceSeriesRef.DataSeries.LastVisible.LocalX + 1;

			// FromLastCalculated starts no earlier than the last existing point, e.g. iFrom 42
			// with MainSeries.Count 50 becomes 49. FromFirst always restarts at 0, and any other
			// value keeps iFrom as computed.
			switch (IncrementalCalculation)
			{
				case IncrementalCalculation.FromLastCalculated:
					iFrom = Math.Max(iFrom, MainSeries.Count - 1);
					break;
				case IncrementalCalculation.FromFirst:
					iFrom = 0;
					break;
			}

			// Without tick-by-tick updates the last visible bar is left out, e.g. last visible
			// LocalX 99 gives iTo 100 and then 99.
			if (!TickByTickUpdate) 
				iTo--;
			
			Recalculate(iFrom, iTo, new InputSeries(SourceSeriesRef), new StockArray(SourceSeriesRef), mode, null);

			// Every subseries cell in [iFrom, iTo) is set to 1 after recalculation.
			for (var i = iFrom; i < iTo; i++)
			{
				for (int j = 0; j < _Arg.RArray.SubseriesCount; j++)
				{
					_Arg.RArray[i, j] = 1;
				}
			}
		}

		/// <summary>
		/// A null Source or MainSeries makes the comparison null rather than 0, so nothing is
		/// cleared in that case.
		/// </summary>
		private void ClearIfSourceEmpty()
		{
			if (Source?.MainSeries?.Count == 0)
			{
				ClearAll();
				RaiseSeriesChanged(DataChangedMode.Insert, 0);
			}
		}
		
		public override string ToString()
		{
			return Name;
		}
		
		//--------------------- Interface implementations -------------------
		
		[Browsable(false)]
		public string Name => _name ?? (_name = StrategyAttribute.GetName(this));

		/// <summary>
		/// Starts true; Process sets it to false when the derived Process throws.
		/// </summary>
		[Browsable(false)]
		[XmlSerializable]
		public bool Running { get; set; } = true;

		/// <summary>
		/// Stores the runner that TradeEngine, Statistics and TradeSize read without a null check,
		/// so this must be called before any of them.
		/// </summary>
		public void Pre(IRunner runner)
		{
			_runner = runner;
		}

		public void Process(Completeness completeness)
		{
			if (Source == null)
				return;
			
		

			// A bar is a candidate when this update completes it (CompleteWithNewBar or WholeBar),
			// or when the previous update was CompleteSoft.
			var candidate = completeness == Completeness.CompleteWithNewBar || completeness == Completeness.WholeBar || this.Completeness == Completeness.CompleteSoft;

			// NewBar gives Opening only if the previous update was also NewBar, and Within
			// otherwise. CompleteSoft and CompleteWithNewBar give Closing. Other values leave
			// _BarStatus unchanged.
			switch (completeness)
			{
				case Completeness.NewBar:
					_BarStatus = this.Completeness == Completeness.NewBar ? BarStatus_Opening : BarStatus_Within;
					
					break;
				case Completeness.CompleteSoft:
				case Completeness.CompleteWithNewBar:
					_BarStatus = BarStatus_Closing;
					break;
			}

			this.Completeness = completeness;

			// The previous context is restored in finally, so it comes back even when Process
			// throws.
			var preContext = CurrentContext;
			try
			{
				CurrentContext = this;

				// Without intrabar generation, dependents are prepared with the candidate flag
				// before Process. With it, they are prepared with false, and with true again after
				// PostCalculate when the bar is a candidate.
				Dependents.PreCalculate(!Intrabar && candidate);
				Process();
				Dependents.PostCalculate();

				if (Intrabar && candidate)
				{
					Dependents.PreCalculate(true);
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and not rethrown, so the runner's call returns normally.
				Log.Error(ex);
				Running = false; // disable strategy after an error occured
			}
			finally
			{
				CurrentContext = preContext;
			}
			
		}

		public void Post()
		{
		}
		
		[Browsable(false)]
		public bool Intrabar => _Intrabar;
		
		[Browsable(false)]
		[ELComplexSynonym]
		public TradeEngine TradeEngine => _runner.TradeEngine;

		/// <summary>
		/// Each read builds a new one-element array holding the placeholder series that
		/// RefreshInternal fills with 1s.
		/// </summary>
		protected internal override DataSeries[] DefaultSubseries
		{
			get { return new[] { new DataSeries(this, "strategy_fake") }; }
		}

		protected internal override bool IsColorer => false;
		
		//--------- IStrategy Properties

		public override string Title => Name;
		
		protected internal int TradeSize => this.TradeEngine.TradeSize;

		[Browsable(true)]
		[DisplayName("Enabled")]
		[Category("Intrabar Order Generation")]
		[XmlSerializable]
		[TypeConverter(typeof(BoolOnOffConverter))]
		public bool IntrabarOrderGeneration
		{
			// Shares _Intrabar with Intrabar, so this setting changes how Process prepares
			// dependents.
			get => _Intrabar;
			set => _Intrabar = value;
		}

		[Browsable(true)]
		[DisplayName("Entry Signals")]
		[Category("Intrabar Order Generation")]
		[XmlSerializable]
		public IntrabarMode IntrabarEntryMode { get; set; }

		[Browsable(false)]
		public int ID { get; } = counter++;

	 	/// <summary>
	 	/// Every source change runs a full RefreshInternal with the same mode.
	 	/// </summary>
	 	protected override void SourceSeriesChanged(TimeSeriesBase timeSeries, DataChangedMode mode)
		{
			RefreshInternal(mode);
		}
		
		
		[Browsable(false)]
		[ELComplexSynonym]
		public Statistics Statistics => _runner.Statistics;

		#region EasyLanguage standard functions

		[Browsable(false)]
		[ELSynonym]
		public int GetNumAccounts => Accounts.Get().Count;

		private IAccountsApi Accounts => Client.Accounts;

		[ELSynonym]
		public string GetAccount(int AccountNum)
		{
			// AccountNum is 1-based, e.g. with 3 accounts the values 1..3 map to entries 0..2, and
			// 0 or 4 return an empty string.
			if (AccountNum < 1 || AccountNum > Accounts.Get().Count)
				return string.Empty;

			return Accounts.Get()[AccountNum - 1].Spec;
		}

		[ELSynonym(nameof(GetAccountID))]
		public string GetAccountID_()
		{
			// Takes the execution account from the runner's config, not from the client's account
			// list.
			return TradeEngine.Runner.Config.ExecutionAccount;
		}

		[Browsable(false)]
		public string GetAccountID => GetAccountID_();

		/// <summary>
		/// Returns null for an unknown account or one without a total balance; the callers below
		/// turn null into 0.
		/// </summary>
		private IBalance GetBalance(string accountSpec)
		{
			var pos = Accounts.Get(accountSpec);
			return pos != null && pos.TotalBalance != null ? pos.TotalBalance : null;
		}

		private IPosition GetPosition(string accountSpec, string symbolName)
		{
			var account = Accounts.Get(accountSpec);
			var contract = Client.Contracts.Get(symbolName);
			return account != null && contract != null ? account.AvgPositions.Lookup(contract).ValueUnsafe() : null;
		}

		/// <summary>
		/// posNum is 1-based over AvgPositions.Values, e.g. with 2 positions the value 2 gives the
		/// second one and 3 gives null.
		/// </summary>
		private IPosition GetPosition(string accountSpec, int posNum)
		{
			var account = Accounts.Get(accountSpec);
			return account != null && posNum > 0 && posNum <= account.AvgPositions.Count ? account.AvgPositions.Values.ElementAt(posNum - 1) : null;
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetRTAccountEquity(string accountSpec)
		{
			var balance = GetBalance(accountSpec);
			return balance?.NetLiq ?? 0;
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetRTTradeEquity(string AccountSpec)
		{
			// Both this method and GetTodaysRTTradeEquity return the unrealized P&L of the account
			// balance.
			return GetRTUnrealizedPL(AccountSpec);
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetRTUnrealizedPL(string accountSpec)
		{
			var balance = GetBalance(accountSpec);
			return balance?.OpenPnL ?? 0;
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetTodaysRTTradeEquity(string AccountSpec)
		{
			return GetRTUnrealizedPL(AccountSpec);
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetRTCashBalance(string accountSpec)
		{
			var balance = GetBalance(accountSpec);
			return balance?.Cash ?? 0;
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetRTInitialMargin(string accountSpec)
		{
			var balance = GetBalance(accountSpec);
			return balance?.InitialMargin ?? 0;
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetRTMaintMargin(string accountSpec)
		{
			var balance = GetBalance(accountSpec);
			return balance?.MaintenanceMargin ?? 0;
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetRTRealizedPL(string accountSpec)
		{
			var balance = GetBalance(accountSpec);
			return balance?.RealizedPnL ?? 0;
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetPositionAveragePrice(string symbolName, string accountSpec)
		{
			var pos = GetPosition(accountSpec, symbolName);
			return pos?.Net.Price ?? 0;
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetPositionMarketValue(string symbolName, string accountSpec)
		{
			var pos = GetPosition(accountSpec, symbolName);
			if (pos != null)
			{
				// Uses the contract's last price when it has a current price, otherwise the
				// average price, e.g. 2 × 50.5 × 100 = 10100.
				var amount = pos.Contract.CurrentPrice?.LastPrice ?? pos.Net.Price;
				return pos.Net.Volume * amount * pos.ContractSize;
			}
			return 0;
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetPositionOpenPL(string symbolName, string accountSpec)
		{
			var pos = GetPosition(accountSpec, symbolName);
			if (pos != null)
			{
				// For volume 2, average 50, last 51.5 and contract size 100 this gives 2 × 1.5 ×
				// 100 = 300. Without a current price it falls back to the average price and yields
				// 0.
				var price = pos.Contract.CurrentPrice?.LastPrice ?? pos.Net.Price;
				return pos.Net.Volume * (price - pos.Net.Price) * pos.ContractSize;
			}
			return 0;
		}

		[ELSynonym]
		[Browsable(false)]
		public int GetPositionQuantity(string symbolName, string accountSpec)
		{
			var pos = GetPosition(accountSpec, symbolName);
			return pos?.Net.Volume ?? 0;
		}

		[ELSynonym]
		[Browsable(false)]
		public string GetPositionSymbol(string accountSpec, int posNum)
		{
			var pos = GetPosition(accountSpec, posNum);
			return pos?.Contract.Symbol ?? string.Empty;
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetPositionTotalCost(string symbolName, string accountSpec)
		{
			var pos = GetPosition(accountSpec, symbolName);
			return pos != null ? (double)pos.Net.Volume * pos.Net.Price * pos.ContractSize : 0;
		}

		[ELSynonym]
		[Browsable(false)]
		public int GetNumPositions(string accountSpec)
		{
			var account = Accounts.Get(accountSpec);
			return account?.AvgPositions.Count ?? 0;
		}

		[ELSynonym]
		[Browsable(false)]
		public double GetOpenOrderInitialMargin(string accountSpec)
		{
			var totalMargin = 0.0;
			var account = Accounts.Get(accountSpec);
			
			if (account != null)
			{
				var orders = Client.Orders.Get();
				
				foreach (var order in orders)
				{
					// Only orders not in a final state and belonging to the account (matched by
					// ID) count. Each adds its unfilled quantity times the contract's initial
					// margin, e.g. quantity 5 with 2 filled at margin 1000 adds 3000.
					if (!order.IsFinalState && order.Account.ID == account.ID)
					{
						var openQuantity = order.Quantity - order.Fills.TotalQuantity;
						totalMargin += openQuantity * order.Contract.GetInitialMargin(order.Account);
					}
				}
			}
			return totalMargin;
		}
		#endregion
	}
}
