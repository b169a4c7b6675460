/*
 * Attaches strategy execution to one chart panel. The constructor subscribes to panel, chart,
 * data-hub and rebuild events, loads a StrategyHostConfig from panel storage, creates a
 * RealTimeRunner and calls Restart. Restart clears earlier backtest signals and, when there are
 * strategies, bars and contract info, starts a background quick backtest. ApplyBackTestSignals
 * handles the result: filled orders go to the signal annotation provider, strategy drawings move
 * onto the master series area, and the real-time runner starts from the backtest runner. Dispose
 * removes every handler the constructor added. The order and position lists and the list of active
 * hosts are static and shared by all hosts.
 */
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Custom.EL;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Storage;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Serializer = BRIRETO.WinForms.Storage.Serializer;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
	internal class Host : IDisposable
	{
		/// <summary>
		/// Shared by every host; ApplyBackTestSignals removes only this panel's orders before the
		/// runner starts.
		/// </summary>
		public static readonly StrategyOrderExtList StrategyOrders = new StrategyOrderExtList();
		public static readonly StrategyPositionList StrategyPositions = new StrategyPositionList();

		/// <summary>
		/// Each constructed host is added here and removed again in Dispose.
		/// </summary>
		private static readonly List<Host> ActiveHosts = new List<Host>();

		public readonly RealTimeRunner RealTimeRunner;
		private readonly IStrategyRebuiltEvent _strategyRebuiltEvent;
		public ChartPanel ChartPanel;
		/// <summary>
		/// The constructor replaces this with the config from panel storage, and ApplySettings
		/// copies new values into that same instance.
		/// </summary>
		public StrategyHostConfig Config = new StrategyHostConfig();
		/// <summary>
		/// The most recent backtest runner: its predecessor is passed to BackgroundExecution when a
		/// new one starts, and Dispose interrupts it.
		/// </summary>
		private QuickBackTestRunner _annotationRunner;

		public Host(ChartPanel chartPanel, IStrategyRebuiltEvent strategyRebuiltEvent)
		{
			ChartPanel = chartPanel;
			_strategyRebuiltEvent = strategyRebuiltEvent;
			chartPanel.CustomInitialRequest += Chart_CustomInitialRequest;
			chartPanel.ChartControl.CustomPaint += ChartControl_CustomPaint;
			ActiveHosts.Add(this);
			// Restart reads Strategies through Config, so the config is loaded before Restart runs
			// at the end.
			Config = chartPanel.Storage.Get<StrategyHostConfig>(null);
			RealTimeRunner = new RealTimeRunner(this);

			DataHub.Instance.Loading += Instance_Loading;
			_strategyRebuiltEvent.StrategyRebuilt += Strategies_StrategyRebuilt;
			Restart();
		}

		public event EventHandler StrategiesLoaded;

		public StrategyExtList Strategies => Config.Strategies;

		internal SignalAnnotationProvider SignalAnnotationProvider => GetSignalAnnotationProvider(ChartPanel.ChartControl);

		public HistoryTimeSeries MasterSeries => ChartPanel.ChartControl.CurrentProfile.MasterSeries;

		public static SignalAnnotationProvider GetSignalAnnotationProvider(ChartControl ChartControl)
		{
			return ChartControl.AutoAnnotationProviders.OfType<SignalAnnotationProvider>().FirstOrDefault();
		}

		/// <summary>
		/// The runner is always stopped first. With strategies but no master bars, signals are not
		/// cleared and no backtest starts.
		/// </summary>
		internal void Restart()
		{
			RealTimeRunner.Stop();
			var restarted = false;
			if (Strategies.Any())
			{
				if (MasterSeries.MainSeries.Count > 0)
				{
					ClearBackTestSignals();
					if (RealTimeRunner.ContractInfo != null)
					{
						RefreshBackTestSignals();
						restarted = true;
					}
				}
			}
			else
			{
				ClearBackTestSignals();
			}
			if (!restarted)
				OnStrategyLoaded(); // if restarted, OnStrategyLoaded will be called after backtest is finished
		}

		/// <summary>
		/// Strategy sources are detached, and the rebuild handler is off while properties are
		/// copied; it is then reattached and Restart recomputes the signals.
		/// </summary>
		internal void ApplySettings(StrategyHostConfig config)
		{
			Config.Strategies.ForEach(true, strategy =>
			{
				if (strategy is CustomIndicatorInternal indicator)
					indicator.Source = null;
			});
			_strategyRebuiltEvent.StrategyRebuilt -= Strategies_StrategyRebuilt;
			Serializer.CopyProps(config, Config);
			_strategyRebuiltEvent.StrategyRebuilt += Strategies_StrategyRebuilt;
			Restart();
		}

		internal void OnStrategyLoaded()
		{
			StrategiesLoaded?.Invoke(this, EventArgs.Empty);
		}

		private void ChartControl_CustomPaint(object sender, CustomPaintArgs e)
		{
			// The label shows only at the post-grid stage, in server execution mode, while the
			// runner is running. It reads AUTO for a real-time engine and MONITORING otherwise,
			// and is drawn right-aligned with a 2 px margin just below the working area.
			if (e.Stage != PaintStage.PostGrid || Config.ExecutionMode != ExecutionMode.Server || RealTimeRunner.State != RunnerState.Running) return;
			var text = RealTimeRunner.TradeEngine is RealTimeTradeEngine ? "AUTO" : "MONITORING";
			var workingArea = (RectangleF)(sender as ChartControl).WorkingArea;
			var clientRectangle = (RectangleF)(sender as ChartControl).ClientRectangle;

			var size = e.Graphics.MeasureString(text, ChartPanel.Profile.GridAxisFont);
			e.Graphics.DrawString(text,
				ChartPanel.Profile.GridAxisFont,
				Brushes.Red,
				clientRectangle.Width - size.Width - 2 - workingArea.X,
				workingArea.Height + 2);
		}

		private void Chart_CustomInitialRequest(Timeframe timeframe, ref double Days)
		{
			if (!Config.Strategies.Any())
				return;

			// Requested history only grows, e.g. 30 requested days with a backtest of 500 one-hour
			// bars (about 20.8 days) stays 30.
			var strategyBackTestPeriod = CalculateBackTestDays(Config, timeframe);
			Days = Math.Max(Days, strategyBackTestPeriod);
		}

		private void Strategies_StrategyRebuilt(TimeSeriesContext oldContext, TimeSeriesContext newContext)
		{
			var strategiesRebuilt = false;
			for (var i = 0; i < Strategies.Count; i++)
			{
				var strategy = Strategies[i];
				// A matching strategy is serialized with the old type's serializer, deserialized
				// with the new type's, and put back at the same index; the old serializer entry is
				// deleted.
				if (strategy.Name != oldContext.StrategyAttributeName) continue;

				try
				{
					var timeSeriesType = oldContext.TimeSeriesType;
					var serializer = Serializer.Get(timeSeriesType);
					Serializer.Delete(timeSeriesType);

					StringWriter stringWriter = new StringWriter();
					serializer.Serialize(stringWriter, strategy);

					var strategyDeserialized = Serializer.Get(newContext.TimeSeriesType).Deserialize(new StringReader(stringWriter.ToString())) as IStrategy;
					Strategies.Insert(i, strategyDeserialized);
					Strategies.RemoveAt(i + 1);
					strategiesRebuilt = true;
				}
				catch (InvalidOperationException)
				{
					// A failed round trip shows a message and leaves that strategy unchanged; the
					// loop goes on with the others.
					MessageBox.Show("Error rebuilding strategy: " + oldContext.StrategyAttributeName);
				}
			}

			if (strategiesRebuilt)
				StrategyRebuiltRestart();
		}

		private void StrategyRebuiltRestart()
		{
			RealTimeRunner.Stop();
			// Restart is posted to the chart control's thread, and only once its handle is
			// created; otherwise only the runner stops.
			if (ChartPanel.ChartControl.Created)
				ChartPanel.ChartControl.BeginInvoke((Action)(() => { Restart(); }));
		}

		private void Instance_Loading(string symbol, Timeframe timeframe, LoadingStatus loadingStatus)
		{
			if (MasterSeries?.ContractInfo == null || MasterSeries.MainSeries == null)
				return;

			// Only loads for the master series' symbol and timeframe matter: a request clears
			// signals, and a finished load with bars restarts.
			if (MasterSeries.ContractInfo.Symbol != symbol || MasterSeries.CurrentTimeframe != timeframe)
				return;

			if (loadingStatus == LoadingStatus.Requested)
			{
				ClearBackTestSignals();
			}
			else if (loadingStatus == LoadingStatus.Finished)
			{
				if (MasterSeries.MainSeries.Count > 0)
				{
					Restart();
				}
			}
		}

		/// <summary>
		/// Removes strategy drawings, resets the annotations, repaints and detaches the strategy
		/// sources.
		/// </summary>
		private void ClearBackTestSignals()
		{
			CleanDrawings();
			SignalAnnotationProvider.BeforeBackTest();
			ChartPanel.ChartControl.InvalidateAll();
			Config.Strategies.ForEach(true, strategy =>
			{
				if (strategy is CustomIndicatorInternal indicator)
					indicator.Source = null;
			});
		}

		private void RefreshBackTestSignals()
		{
			RealTimeRunner.Stop();
			var old = _annotationRunner;
			// ApplyBackTestSignals is the completion callback for the background run.
			_annotationRunner = QuickBackTestRunner.CreateBackTestRunner(Config, MasterSeries, ChartPanel, true);
			_annotationRunner.BackgroundExecution(old, ChartPanel.ChartControl, ApplyBackTestSignals);
		}

		private void ApplyBackTestSignals(QuickBackTestRunner runner)
		{
			// Only filled orders become chart annotations.
			SignalAnnotationProvider.AfterBackTest(runner.SentOrders.FindAll(order => order.CurrentState == BRIRETO.Api.Values.Orders.OrderState.Filled));
			CleanDrawings();

			var area = MasterSeries.MainSeries.AssignedArea;
			// Drawings each strategy made during the backtest are re-owned by the master area so
			// they show on the chart.
			runner.Config.Strategies.ForEach(true, strategy =>
			{
				if (strategy is CustomIndicator indicator)
					indicator.DrawingObjects.List.ForEach(drObj =>
					{
						drObj.Owner = area;
						area.DrawingObjects.List.Add(drObj);
					});
			});
			ChartPanel.ChartControl.InvalidateAll();

			StrategyOrders.Remove(ChartPanel); // All sent orders in ChartPanel are replaced with the new ones. Orders recieved from other ChartPanels stay there.
			RealTimeRunner.Run(runner);
		}

		private void CleanDrawings()
		{
			// Strategy drawings are recognized by an IStrategy tag.
			MasterSeries.MainSeries.AssignedArea.DrawingObjects.List.RemoveIf(drObj => drObj.Tag is IStrategy);
		}

		public void Dispose()
		{
			ChartPanel.Profile?.CleanupDrawingObjects();
			ChartPanel.ChartControl.CustomPaint -= ChartControl_CustomPaint;
			ChartPanel.CustomInitialRequest -= Chart_CustomInitialRequest;
			_strategyRebuiltEvent.StrategyRebuilt -= Strategies_StrategyRebuilt;
			DataHub.Instance.Loading -= Instance_Loading;
			// The runner is stopped before it is disposed, and any backtest still running is
			// interrupted.
			RealTimeRunner.Stop();
			RealTimeRunner.Dispose();
			_annotationRunner?.Interrupt();
			ActiveHosts.Remove(this);
			Strategies.Dispose();
		}

		internal static double CalculateBackTestDays(StrategyHostConfig config, Timeframe timeframe)
		{
			// For Bar, a one-hour timeframe with period 500 gives 500/24 ≈ 20.83 days, and Week
			// with period 4 gives 28. An unknown unit gives 0, which leaves non-negative requested
			// days unchanged.
			switch (config.BackTestPeriodUnit)
			{
				case BackTestPeriodUnit.Bar:
					return timeframe.TimeSpan.TotalDays * config.BackTestPeriod;
				case BackTestPeriodUnit.Day:
					return config.BackTestPeriod;
				case BackTestPeriodUnit.Week:
					return config.BackTestPeriod * 7;
				default:
					return 0;
			}
		}
	}
}
