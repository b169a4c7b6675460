/*
 * Runs a strategy back-test in the background and shows the results in a docked panel: statistics,
 * trades, orders, logs, a chart of the trades and a text description. BackTest creates the panel,
 * either inside a modal DockForm or through the view manager, and then calls Execute. Execute
 * clones the config, builds a runner, writes the description, clears the lists and starts the run.
 * When a run completes, FillResults stores the runner in _runner and loads every view from it.
 * ReExecute repeats the run with the stored config, series and chart. When SyncChart is on, the
 * selection handlers move a chart to the selected order, trade or log entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

using BRIRETO.Api.Values.Orders;

using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Custom.Strategy.Stats;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Properties;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;

using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;
using BRIRETO.Clients.WinForms.Controls;

using BRIRETO.Common;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtListView;

using Action = BRIRETO.WinForms.ActionList.Action;
using Tools = BRIRETO.WinForms.Classes.Tools;
using Resources = BRIRETO.Clients.Charts.Properties.Resources;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
	[BusinessPanel("Back-Test Results", SuperCategory = "Custom Indicators", DefaultShowTools = false)]
	public class BackTestPanel : BasePanel
	{
		public enum PresentationTradeFilter
		{
			All,
			Profit,
			Loss
		}

		#region Serializable variables

		/// <summary>
		/// Saved as XML. When true, selecting an order, trade or log row moves the chart;
		/// actSyncWithChart toggles it.
		/// </summary>
		[XmlSerializable]
		public bool SyncChart;

		[XmlSerializable]
		public bool ShowDateTimes = false;

		#endregion

		/// <summary>
		/// Created in the constructor and hosted in the chart tab. Its timeframe callback reads
		/// _masterSeries on each call and falls back to one tick before any run has set it.
		/// </summary>
		private readonly PresentationChartControlBase _chartControl;

		/// <summary>
		/// The last completed run, set only by FillResults and cleared by ReExecute. Statistics,
		/// ReloadChart and the enabled state of the re-test action all depend on it.
		/// </summary>
		private QuickBackTestRunner _runner;
		/// <summary>
		/// The most recently started runner, whether or not it has finished. It is handed to the
		/// next BackgroundExecution call and interrupted when the panel hides.
		/// </summary>
		private QuickBackTestRunner _inProgress;

		private StrategyHostConfig _config;
		private ChartPanel _chart;
		private HistoryTimeSeries _masterSeries;

		public BackTestPanel()
		{
			InitializeComponent();

			_chartControl = new PresentationChartControl(this, (() => _masterSeries?.CurrentTimeframe ?? new Timeframe(BarUnit.Ticks, 1)));
			tpChart.Controls.Add(_chartControl);
			_chartControl.Name = "chartControl";
			_chartControl.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Dereferences _runner, so it is valid only after FillResults has run.
		/// </summary>
		private Stats.Statistics Statistics => _runner.Statistics;

		internal static void BackTest(StrategyHostConfig config, Host strategyHost, bool modal)
		{
			BackTestPanel panel;
			DockForm form = null;
			// In modal mode a fresh panel gets its own container and form, owned by and as topmost
			// as the last active form.
			if (modal)
			{
				panel = new BackTestPanel() { Dock = DockStyle.Fill };
				DockContainer container = new DockContainer(panel);

				container.AutoConfigure(false, true, false, ToolStripItemDisplayStyle.Image);

				form = new DockForm()
				{
					Owner = DialogBase.LastActiveForm,
					ClientSize = panel.Size,
					TopMost = DialogBase.LastActiveForm.TopMost,
					MinimizeBox = false,
					StartPosition = FormStartPosition.CenterParent,
					Text = panel.HeaderText,
					Contained = container
				};
			}
			else
			{
				// In non-modal mode the view manager supplies the panel to reuse.
				panel = ViewManager.Manager.Activate<BackTestPanel>();
			}

			// The run starts before ShowDialog, because ShowDialog blocks until the form closes.
			panel.Execute(config, strategyHost);

			// Both calls are skipped in non-modal mode, where form stays null.
			form?.ShowDialog();
			form?.Dispose();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (DesignMode)
			{
				return;
			}

			// Selects each tab page once in turn so that every page is shown at load; the first
			// page is then selected again.
			for (int i = 0; i < tabControl.TabPages.Count; i++)
			{
				tabControl.SelectedIndex = i;
			}

			tabControl.SelectedIndex = 0;
		}

		protected override void OnHide()
		{
			// Stops a running back-test, but leaves _inProgress set.
			_inProgress?.Interrupt();

			base.OnHide();
		}

		private void Execute(StrategyHostConfig config, Host strategyHost)
		{
			// Works on a private copy, so later edits to the caller's config do not change what a
			// re-test uses.
			_config = Tools.Clone(config);
			_chart = strategyHost.ChartPanel;

			var runner = QuickBackTestRunner.CreateBackTestRunner(_config, strategyHost.MasterSeries, _chart, false);
			_masterSeries = runner.MasterSeries;

			// Written once before the run and again by FillResults with the finished runner's
			// statistics.
			FillDescription(runner);

			lvOrders.List.Clear();
			lvStats.List.Clear();
			lvSubStats.List.Clear();
			lvLogs.List.Clear();
			lvTrades.List.Clear();

			// Without a licence the description stays filled and the lists empty, no run starts
			// and the cursor is unchanged.
			if (!runner.Licensed)
			{
				return;
			}

			Cursor = Cursors.WaitCursor;

			// The previous runner is passed in first, and the new one is recorded only afterwards.
			// FillResults is the completion callback.
			runner.BackgroundExecution(_inProgress, this, FillResults);
			_inProgress = runner;
		}

		private void ReExecute()
		{
			// Works only after a completed run. Clearing _runner disables actReTest through
			// actionList_Update until the next FillResults. Unlike Execute, it does not clear the
			// lists or change the cursor.
			if (_runner == null)
				return;

			_runner = null;

			var runner = QuickBackTestRunner.CreateBackTestRunner(_config, _masterSeries, _chart, false);

			runner.BackgroundExecution(_inProgress, this, FillResults);
			_inProgress = runner;
		}

		private void FillResults(QuickBackTestRunner runner)
		{
			// Must come first, because the Statistics property reads _runner.
			_runner = runner;

			Cursor = Cursors.Default;

			lvOrders.List.Load(runner.SentOrders, false);

			// Finishes the statistics before any list reads them.
			Statistics.PostCalculate();
			lvStats.List.Clear();
			// The stats list holds a single row, the whole Statistics object.
			lvStats.List.Add(Statistics);

			lvSubStats.List.Load(Statistics.SubStatsList);
			lvLogs.List.SimpleLoad(runner.Logs);
			lvTrades.List.Load(Statistics.Trades);

			ReloadChart();
			FillDescription(_runner);
		}

		private void FillDescription(QuickBackTestRunner runner)
		{
			tbDescription.Clear();

			AddDescHeader("Chart");
			AddDescInfo(_chart.ChartName);
			AddDescEmpty();

			AddDescHeader("Strategies");
			// One line per strategy, with its name and its parameter string.
			foreach (IStrategy strategy in _config.Strategies)
			{
				AddDescInfo(strategy.Name, StrategyTypeDescriptor.GetParametersString(strategy));
			}
			AddDescEmpty();

			AddDescHeader("Common Settings");
			AddDescInfo("Multiple Signals (pyramiding)", Singleton<CamelFormatter<Pyramiding>>.Instance.Format(_config.Pyramiding));
			AddDescInfo("Default Trade Size", _config.TradeSize);
			// Two decimals, so a contract size of 50 shows as "$50.00".
			AddDescInfo("Contract Size", "$" + runner.ContractSize.ToString("f2"));
			// Shows the custom rate when CustomCommission is set; otherwise shows a fixed
			// localized label.
			AddDescInfo("Commission Rate", _config.CustomCommission ? "{0:f2} $/contract".Localize(_config.CustomCommissionRate) : "TORLAFEN Setup".Localize());
			AddDescInfo("Slippage", $"{_config.Slippage:f2} $/contract");
			AddDescEmpty();

			AddDescHeader("Back-Test Settings");
			AddDescInfo("Timeframe", _masterSeries.CurrentTimeframe);
			AddDescInfo("Required Period", $"{_config.BackTestPeriod} {_config.BackTestPeriodUnit}");
			AddDescInfo("Start Date: ", runner.Statistics.FromDate);
			AddDescInfo("End Date: ", runner.Statistics.EndDate);
			AddDescInfo("Trading Period: ", runner.Statistics.TradingPeriod);
			// Shows the intrabar timeframe only when the runner is an IntrabarBackTestRunner;
			// otherwise shows a localized "no".
			AddDescInfo("Intrabar Simulation", (runner as IntrabarBackTestRunner)?.IntrabarTimeframe.ToString() ?? "no".Localize());

			// The panel header combines the attribute's category with the chart name.
			HeaderText = Attribute.Category + " - " + _chart.ChartName;
		}

		private void AddDescEmpty()
		{
			AddDescInfo(string.Empty);
		}

		private void AddDescInfo(string text)
		{
			tbDescription.AppendText(text.Localize() + "\n");
		}

		private void AddDescInfo(string param, object text)
		{
			tbDescription.AppendText($"{param.Localize()}: {text}\n");
		}

		private void AddDescHeader(string header)
		{
			// Records where the header will start, appends it, and bolds exactly that range. For
			// example, with 20 characters present, "Chart\n" spans positions 20 to 25. Collapsing
			// the selection afterwards keeps later appended text out of the bolded range.
			int count = tbDescription.TextLength;
			tbDescription.AppendText(header.Localize() + "\n");
			tbDescription.SelectionStart = count;
			tbDescription.SelectionLength = tbDescription.TextLength - count;
			tbDescription.SelectionFont = Tools.CreateNewFont(tbDescription.Font, FontStyle.Bold);
			tbDescription.SelectionLength = 0;
		}

		#region Events

		private void lvOrders_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!SyncChart)
			{
				return;
			}

			// Items in the list are StrategyOrder objects, which carry the chart they came from.
			StrategyOrder order = lvOrders.SelectedObject;

			// A filled order jumps to its completion time, and any other order to its sent time.
			// The price is the average fill price when the draft has no prices, otherwise the
			// draft price, or 0 when that is null.
			order?.SourceChart?.ChartControl.MoveTo(order.CurrentState == OrderState.Filled ? order.CompleteTime : order.SentTime,
				order.Draft.GetPriceCount() == 0 ? order.AvgFillPrice : order.Draft.Price.GetValueOrDefault());
		}

		private void lvLogs_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!SyncChart)
			{
				return;
			}

			LogMessage logMessage = lvLogs.SelectedObject;

			// Log entries carry only a time, so NaN is passed as the price.
			logMessage?.SourceChart?.ChartControl.MoveTo(logMessage.Timestamp, double.NaN);
		}

		private void actSyncWithChart_Click(object sender, EventArgs e)
		{
			SyncChart = !SyncChart;
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			actSyncWithChart.Checked = SyncChart;
			// Re-test is allowed only with a completed run and a stored config.
			actReTest.Enabled = _runner != null && _config != null;
		}

		private void actReTest_Click(object sender, EventArgs e)
		{
			ReExecute();
		}

		private void lvTrades_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Trades move this panel's _chart rather than a per-item source chart, so they need it
			// set.
			if (!SyncChart || (_chart == null))
			{
				return;
			}

			var trade = lvTrades.SelectedObject;
			if (trade != null)
			{
				// A closed trade jumps to its close time and exit price; an open trade jumps to
				// its entry time and entry price.
				_chart.ChartControl.MoveTo(
					trade.Closed ? trade.CloseTimestamp : trade.OpenTimestamp,
					trade.Closed ? trade.ExitPrice : trade.EntryPrice);
			}
		}

		private void ReloadChart()
		{
			// Redraws the chart tab from the trades of the last completed run.
			_chartControl.ReloadChart(Statistics.Trades.Select(x => x));
		}

		private void actExportLogToCsvClipboard_Click(object sender, EventArgs e)
		{
			lvLogs.ExportToCsvClipboard();
		}

		private void actExportLogToCsvFile_Click(object sender, EventArgs e)
		{
			lvLogs.ExportToCsvFile();
		}

		private void actExportTradeListToCsvClipboard_Click(object sender, EventArgs e)
		{
			lvTrades.ExportToCsvClipboard();
		}

		private void actExportTradeListToCsvFile_Click(object sender, EventArgs e)
		{
			lvTrades.ExportToCsvFile();
		}

		private void actExportOrdersToClipboard_Click(object sender, EventArgs e)
		{
			lvOrders.ExportToCsvClipboard();
		}

		private void actExportOrdersToCsvFile_Click(object sender, EventArgs e)
		{
			lvOrders.ExportToCsvFile();
		}


		#endregion



		#region 	[Designer generated code]

		protected override void Dispose(bool disposing)
		{
			// Releases the designer-created components before the base panel is disposed.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private IContainer components;
		private ActionGroup groupCommon;
		private Action actSyncWithChart;
		private ContextMenuStrip contextMenuStrip;
		private Action actReTest;
		private SplitContainer splitContainer1;
		private TabControl tabControl;
		private TabPage tpStatistics;
		private SplitContainer splitContainer;
		private Statistics.StatisticsExtListView lvStats;
		private Statistics.SubStatisticsExtListView lvSubStats;
		private TabPage tpTrades;
		private StrategyTradeExtListView lvTrades;
		private TabPage tpOrders;
		private StrategyOrderExtListView lvOrders;
		private TabPage tpChart;
		private TabPage tpDescription;
		private RichTextBox tbDescription;
		private Logs.LogExtListView lvLogs;
		private ActionGroup groupLog;
		private Action actExportLogToCSVFile;
		private Action actExportLogToClipboard;
		private ToolStripMenuItem syncToolStripMenuItem;
		private ToolStripMenuItem executeAgainToolStripMenuItem;
		private ActionGroup groupTradeList;
		private Action actExportTradeListToCSV;
		private Action actExportTradeListToClipboard;
		private ToolStripMenuItem tradeListToolStripMenuItem;
		private ToolStripMenuItem exportTradeListToCSVToolStripMenuItem;
		private ToolStripMenuItem exportTradeListToClipboardToolStripMenuItem;
		private ToolStripMenuItem logToolStripMenuItem;
		private ToolStripMenuItem exportLogToCSVToolStripMenuItem;
		private ToolStripMenuItem exportLogToClipboardToolStripMenuItem;
		private ActionGroup groupOrders;
		private Action actExportOrdersToCsv;
		private Action actExportOrdersToClipboard;
		private ToolStripMenuItem ordersToolStripMenuItem;
		private ToolStripMenuItem exportOrdersToCSVToolStripMenuItem;
		private ToolStripMenuItem exportOrdersToClipboardToolStripMenuItem;

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BackTestPanel));
			contextMenuStrip = new ContextMenuStrip(components);
			syncToolStripMenuItem = new ToolStripMenuItem();
			executeAgainToolStripMenuItem = new ToolStripMenuItem();
			tradeListToolStripMenuItem = new ToolStripMenuItem();
			exportTradeListToCSVToolStripMenuItem = new ToolStripMenuItem();
			exportTradeListToClipboardToolStripMenuItem = new ToolStripMenuItem();
			ordersToolStripMenuItem = new ToolStripMenuItem();
			exportOrdersToCSVToolStripMenuItem = new ToolStripMenuItem();
			exportOrdersToClipboardToolStripMenuItem = new ToolStripMenuItem();
			logToolStripMenuItem = new ToolStripMenuItem();
			exportLogToCSVToolStripMenuItem = new ToolStripMenuItem();
			exportLogToClipboardToolStripMenuItem = new ToolStripMenuItem();
			groupCommon = new ActionGroup();
			actSyncWithChart = new Action();
			actReTest = new Action();
			splitContainer1 = new SplitContainer();
			tabControl = new TabControl();
			tpStatistics = new TabPage();
			splitContainer = new SplitContainer();
			lvStats = new Statistics.StatisticsExtListView();
			lvSubStats = new Statistics.SubStatisticsExtListView();
			tpTrades = new TabPage();
			lvTrades = new StrategyTradeExtListView();
			tpOrders = new TabPage();
			lvOrders = new StrategyOrderExtListView();
			tpChart = new TabPage();
			tpDescription = new TabPage();
			tbDescription = new RichTextBox();
			lvLogs = new Logs.LogExtListView();
			groupLog = new ActionGroup();
			actExportLogToCSVFile = new Action();
			actExportLogToClipboard = new Action();
			groupTradeList = new ActionGroup();
			actExportTradeListToCSV = new Action();
			actExportTradeListToClipboard = new Action();
			groupOrders = new ActionGroup();
			actExportOrdersToCsv = new Action();
			actExportOrdersToClipboard = new Action();
			((ISupportInitialize)(actionList)).BeginInit();
			contextMenuStrip.SuspendLayout();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			tabControl.SuspendLayout();
			tpStatistics.SuspendLayout();
			splitContainer.Panel1.SuspendLayout();
			splitContainer.Panel2.SuspendLayout();
			splitContainer.SuspendLayout();
			tpTrades.SuspendLayout();
			tpOrders.SuspendLayout();
			tpChart.SuspendLayout();
			tpDescription.SuspendLayout();
			SuspendLayout();
			// 
			// actionList
			// 
			actionList.ActionGroups.Add(groupCommon);
			actionList.ActionGroups.Add(groupLog);
			actionList.ActionGroups.Add(groupTradeList);
			actionList.ActionGroups.Add(groupOrders);
			actionList.Update += actionList_Update;
			// 
			// contextMenuStrip
			// 
			contextMenuStrip.Items.AddRange(new ToolStripItem[] { syncToolStripMenuItem, executeAgainToolStripMenuItem, tradeListToolStripMenuItem, ordersToolStripMenuItem, logToolStripMenuItem });
			contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(contextMenuStrip, "contextMenuStrip");
			// 
			// syncToolStripMenuItem
			// 
			actionList.SetAction(syncToolStripMenuItem, "actSyncWithChart");
			syncToolStripMenuItem.Name = "syncToolStripMenuItem";
			resources.ApplyResources(syncToolStripMenuItem, "syncToolStripMenuItem");
			// 
			// executeAgainToolStripMenuItem
			// 
			actionList.SetAction(executeAgainToolStripMenuItem, "actReTest");
			resources.ApplyResources(executeAgainToolStripMenuItem, "executeAgainToolStripMenuItem");
			executeAgainToolStripMenuItem.Name = "executeAgainToolStripMenuItem";
			// 
			// tradeListToolStripMenuItem
			// 
			tradeListToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { exportTradeListToCSVToolStripMenuItem, exportTradeListToClipboardToolStripMenuItem });
			tradeListToolStripMenuItem.Name = "tradeListToolStripMenuItem";
			resources.ApplyResources(tradeListToolStripMenuItem, "tradeListToolStripMenuItem");
			// 
			// exportTradeListToCSVToolStripMenuItem
			// 
			actionList.SetAction(exportTradeListToCSVToolStripMenuItem, "actExportTradeListToCSV");
			resources.ApplyResources(exportTradeListToCSVToolStripMenuItem, "exportTradeListToCSVToolStripMenuItem");
			exportTradeListToCSVToolStripMenuItem.Name = "exportTradeListToCSVToolStripMenuItem";
			// 
			// exportTradeListToClipboardToolStripMenuItem
			// 
			actionList.SetAction(exportTradeListToClipboardToolStripMenuItem, "actExportTradeListToClipboard");
			resources.ApplyResources(exportTradeListToClipboardToolStripMenuItem, "exportTradeListToClipboardToolStripMenuItem");
			exportTradeListToClipboardToolStripMenuItem.Name = "exportTradeListToClipboardToolStripMenuItem";
			// 
			// ordersToolStripMenuItem
			// 
			ordersToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { exportOrdersToCSVToolStripMenuItem, exportOrdersToClipboardToolStripMenuItem });
			ordersToolStripMenuItem.Name = "ordersToolStripMenuItem";
			resources.ApplyResources(ordersToolStripMenuItem, "ordersToolStripMenuItem");
			// 
			// exportOrdersToCSVToolStripMenuItem
			// 
			actionList.SetAction(exportOrdersToCSVToolStripMenuItem, "actExportOrdersToCsv");
			resources.ApplyResources(exportOrdersToCSVToolStripMenuItem, "exportOrdersToCSVToolStripMenuItem");
			exportOrdersToCSVToolStripMenuItem.Name = "exportOrdersToCSVToolStripMenuItem";
			// 
			// exportOrdersToClipboardToolStripMenuItem
			// 
			actionList.SetAction(exportOrdersToClipboardToolStripMenuItem, "actExportOrdersToClipboard");
			resources.ApplyResources(exportOrdersToClipboardToolStripMenuItem, "exportOrdersToClipboardToolStripMenuItem");
			exportOrdersToClipboardToolStripMenuItem.Name = "exportOrdersToClipboardToolStripMenuItem";
			// 
			// logToolStripMenuItem
			// 
			logToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { exportLogToCSVToolStripMenuItem, exportLogToClipboardToolStripMenuItem });
			logToolStripMenuItem.Name = "logToolStripMenuItem";
			resources.ApplyResources(logToolStripMenuItem, "logToolStripMenuItem");
			// 
			// exportLogToCSVToolStripMenuItem
			// 
			actionList.SetAction(exportLogToCSVToolStripMenuItem, "actExportLogToCSVFile");
			resources.ApplyResources(exportLogToCSVToolStripMenuItem, "exportLogToCSVToolStripMenuItem");
			exportLogToCSVToolStripMenuItem.Name = "exportLogToCSVToolStripMenuItem";
			// 
			// exportLogToClipboardToolStripMenuItem
			// 
			actionList.SetAction(exportLogToClipboardToolStripMenuItem, "actExportLogToClipboard");
			resources.ApplyResources(exportLogToClipboardToolStripMenuItem, "exportLogToClipboardToolStripMenuItem");
			exportLogToClipboardToolStripMenuItem.Name = "exportLogToClipboardToolStripMenuItem";
			// 
			// groupCommon
			// 
			groupCommon.Actions.AddRange(new Action[] { actSyncWithChart, actReTest });
			groupCommon.Name = "groupCommon";
			resources.ApplyResources(groupCommon, "groupCommon");
			// 
			// actSyncWithChart
			// 
			actSyncWithChart.IntroductionDate = new DateTime(2008, 4, 15, 11, 22, 24, 515);
			actSyncWithChart.Name = "actSyncWithChart";
			resources.ApplyResources(actSyncWithChart, "actSyncWithChart");
			actSyncWithChart.Click += actSyncWithChart_Click;
			// 
			// actReTest
			// 
			actReTest.Image = ((Image)(resources.GetObject("actReTest.Image")));
			actReTest.IntroductionDate = new DateTime(2008, 4, 16, 10, 28, 26, 562);
			actReTest.Name = "actReTest";
			resources.ApplyResources(actReTest, "actReTest");
			actReTest.Click += actReTest_Click;
			// 
			// splitContainer1
			// 
			resources.ApplyResources(splitContainer1, "splitContainer1");
			splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			splitContainer1.Panel1.Controls.Add(tabControl);
			// 
			// splitContainer1.Panel2
			// 
			splitContainer1.Panel2.Controls.Add(lvLogs);
			// 
			// tabControl
			// 
			tabControl.Controls.Add(tpStatistics);
			tabControl.Controls.Add(tpTrades);
			tabControl.Controls.Add(tpOrders);
			tabControl.Controls.Add(tpChart);
			tabControl.Controls.Add(tpDescription);
			resources.ApplyResources(tabControl, "tabControl");
			tabControl.Name = "tabControl";
			tabControl.SelectedIndex = 0;
			// 
			// tpStatistics
			// 
			tpStatistics.Controls.Add(splitContainer);
			resources.ApplyResources(tpStatistics, "tpStatistics");
			tpStatistics.Name = "tpStatistics";
			tpStatistics.UseVisualStyleBackColor = true;
			// 
			// splitContainer
			// 
			resources.ApplyResources(splitContainer, "splitContainer");
			splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			splitContainer.Panel1.Controls.Add(lvStats);
			// 
			// splitContainer.Panel2
			// 
			splitContainer.Panel2.Controls.Add(lvSubStats);
			// 
			// lvStats
			// 
			lvStats.AutoColumnWidth = false;
			lvStats.ContextMenuStrip = contextMenuStrip;
			lvStats.CustomColor = CustomColor.Fore;
			resources.ApplyResources(lvStats, "lvStats");
			lvStats.FullRowSelect = true;
			lvStats.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			lvStats.HideSelection = false;
			lvStats.Name = "lvStats";
			lvStats.SortReverse = false;
			lvStats.UseCompatibleStateImageBehavior = false;
			lvStats.View = View.Details;
			lvStats.VirtualListSize = 43;
			lvStats.VirtualMode = true;
			// 
			// lvSubStats
			// 
			lvSubStats.AutoColumnWidth = false;
			lvSubStats.ContextMenuStrip = contextMenuStrip;
			lvSubStats.CustomColor = CustomColor.Fore;
			resources.ApplyResources(lvSubStats, "lvSubStats");
			lvSubStats.FullRowSelect = true;
			lvSubStats.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			lvSubStats.HideSelection = false;
			lvSubStats.Name = "lvSubStats";
			lvSubStats.SortReverse = false;
			lvSubStats.UseCompatibleStateImageBehavior = false;
			lvSubStats.View = View.Details;
			lvSubStats.VirtualListSize = 9;
			lvSubStats.VirtualMode = true;
			// 
			// tpTrades
			// 
			tpTrades.Controls.Add(lvTrades);
			resources.ApplyResources(tpTrades, "tpTrades");
			tpTrades.Name = "tpTrades";
			tpTrades.UseVisualStyleBackColor = true;
			// 
			// lvTrades
			// 
			lvTrades.AllowColumnReorder = true;
			lvTrades.ContextMenuStrip = contextMenuStrip;
			lvTrades.CustomColor = CustomColor.Fore;
			resources.ApplyResources(lvTrades, "lvTrades");
			lvTrades.FullRowSelect = true;
			lvTrades.HideSelection = false;
			lvTrades.Name = "lvTrades";
			lvTrades.SelectedObject = null;
			lvTrades.SortColumn = "Trade";
			lvTrades.SortReverse = false;
			lvTrades.UseCompatibleStateImageBehavior = false;
			lvTrades.View = View.Details;
			lvTrades.VirtualMode = true;
			lvTrades.SelectedIndexChanged += lvTrades_SelectedIndexChanged;
			// 
			// tpOrders
			// 
			tpOrders.Controls.Add(lvOrders);
			resources.ApplyResources(tpOrders, "tpOrders");
			tpOrders.Name = "tpOrders";
			tpOrders.UseVisualStyleBackColor = true;
			// 
			// lvOrders
			// 
			lvOrders.AllowColumnReorder = true;
			lvOrders.ContextMenuStrip = contextMenuStrip;
			lvOrders.CustomColor = CustomColor.Fore;
			resources.ApplyResources(lvOrders, "lvOrders");
			lvOrders.FullRowSelect = true;
			lvOrders.HideSelection = false;
			lvOrders.Name = "lvOrders";
			lvOrders.SelectedObject = null;
			lvOrders.SortColumn = "StrategyOrder";
			lvOrders.SortReverse = false;
			lvOrders.UseCompatibleStateImageBehavior = false;
			lvOrders.View = View.Details;
			lvOrders.VirtualMode = true;
			lvOrders.SelectedIndexChanged += lvOrders_SelectedIndexChanged;
			// 
			// tpChart
			// 
			resources.ApplyResources(tpChart, "tpChart");
			tpChart.Name = "tpChart";
			tpChart.UseVisualStyleBackColor = true;
			// 
			// tpDescription
			// 
			tpDescription.Controls.Add(tbDescription);
			resources.ApplyResources(tpDescription, "tpDescription");
			tpDescription.Name = "tpDescription";
			tpDescription.UseVisualStyleBackColor = true;
			// 
			// tbDescription
			// 
			tbDescription.BackColor = SystemColors.Window;
			tbDescription.BorderStyle = BorderStyle.None;
			resources.ApplyResources(tbDescription, "tbDescription");
			tbDescription.Name = "tbDescription";
			tbDescription.ReadOnly = true;
			// 
			// lvLogs
			// 
			lvLogs.AllowColumnReorder = true;
			lvLogs.ContextMenuStrip = contextMenuStrip;
			lvLogs.CustomColor = CustomColor.Fore;
			resources.ApplyResources(lvLogs, "lvLogs");
			lvLogs.FullRowSelect = true;
			lvLogs.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			lvLogs.Name = "lvLogs";
			lvLogs.SelectedObject = null;
			lvLogs.SortColumn = "LogMessage";
			lvLogs.SortReverse = false;
			lvLogs.UseCompatibleStateImageBehavior = false;
			lvLogs.View = View.Details;
			lvLogs.VirtualMode = true;
			lvLogs.SelectedIndexChanged += lvLogs_SelectedIndexChanged;
			// 
			// groupLog
			// 
			groupLog.Actions.AddRange(new Action[] { actExportLogToCSVFile, actExportLogToClipboard });
			groupLog.Name = "groupLog";
			resources.ApplyResources(groupLog, "groupLog");
			// 
			// actExportLogToCSVFile
			// 
			actExportLogToCSVFile.Image = Resources.csv;
			actExportLogToCSVFile.IntroductionDate = new DateTime(2009, 12, 29, 8, 41, 7, 508);
			actExportLogToCSVFile.Name = "actExportLogToCSVFile";
			resources.ApplyResources(actExportLogToCSVFile, "actExportLogToCSVFile");
			actExportLogToCSVFile.Click += actExportLogToCsvFile_Click;
			// 
			// actExportLogToClipboard
			// 
			actExportLogToClipboard.Image = Resources.Copy;
			actExportLogToClipboard.IntroductionDate = new DateTime(2009, 12, 29, 9, 6, 48, 222);
			actExportLogToClipboard.Name = "actExportLogToClipboard";
			resources.ApplyResources(actExportLogToClipboard, "actExportLogToClipboard");
			actExportLogToClipboard.Click += actExportLogToCsvClipboard_Click;
			// 
			// groupTradeList
			// 
			groupTradeList.Actions.AddRange(new Action[] { actExportTradeListToCSV, actExportTradeListToClipboard });
			groupTradeList.Name = "groupTradeList";
			resources.ApplyResources(groupTradeList, "groupTradeList");
			// 
			// actExportTradeListToCSV
			// 
			actExportTradeListToCSV.Image = Resources.csv;
			actExportTradeListToCSV.IntroductionDate = new DateTime(2009, 12, 29, 9, 10, 25, 179);
			actExportTradeListToCSV.Name = "actExportTradeListToCSV";
			resources.ApplyResources(actExportTradeListToCSV, "actExportTradeListToCSV");
			actExportTradeListToCSV.Click += actExportTradeListToCsvFile_Click;
			// 
			// actExportTradeListToClipboard
			// 
			actExportTradeListToClipboard.Image = Resources.Copy;
			actExportTradeListToClipboard.IntroductionDate = new DateTime(2009, 12, 29, 9, 11, 8, 243);
			actExportTradeListToClipboard.Name = "actExportTradeListToClipboard";
			resources.ApplyResources(actExportTradeListToClipboard, "actExportTradeListToClipboard");
			actExportTradeListToClipboard.Click += actExportTradeListToCsvClipboard_Click;
			// 
			// groupOrders
			// 
			groupOrders.Actions.AddRange(new Action[] { actExportOrdersToCsv, actExportOrdersToClipboard });
			groupOrders.Name = "groupOrders";
			resources.ApplyResources(groupOrders, "groupOrders");
			// 
			// actExportOrdersToCsv
			// 
			actExportOrdersToCsv.Image = Resources.csv;
			actExportOrdersToCsv.IntroductionDate = new DateTime(2009, 12, 29, 9, 23, 9, 807);
			actExportOrdersToCsv.Name = "actExportOrdersToCsv";
			resources.ApplyResources(actExportOrdersToCsv, "actExportOrdersToCsv");
			actExportOrdersToCsv.Click += actExportOrdersToCsvFile_Click;
			// 
			// actExportOrdersToClipboard
			// 
			actExportOrdersToClipboard.Image = Resources.Copy;
			actExportOrdersToClipboard.IntroductionDate = new DateTime(2009, 12, 29, 9, 23, 55, 11);
			actExportOrdersToClipboard.Name = "actExportOrdersToClipboard";
			resources.ApplyResources(actExportOrdersToClipboard, "actExportOrdersToClipboard");
			actExportOrdersToClipboard.Click += actExportOrdersToClipboard_Click;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(splitContainer1);
			Name = "BackTestPanel";
			((ISupportInitialize)(actionList)).EndInit();
			contextMenuStrip.ResumeLayout(false);
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			splitContainer1.ResumeLayout(false);
			tabControl.ResumeLayout(false);
			tpStatistics.ResumeLayout(false);
			splitContainer.Panel1.ResumeLayout(false);
			splitContainer.Panel2.ResumeLayout(false);
			splitContainer.ResumeLayout(false);
			tpTrades.ResumeLayout(false);
			tpOrders.ResumeLayout(false);
			tpChart.ResumeLayout(false);
			tpChart.PerformLayout();
			tpDescription.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion
	}
}
