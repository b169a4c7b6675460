/*
 * Toolbar panel that lets the user pick a trade filter and a data presentation, then redraws the
 * embedded PresentationChart. The constructor registers this control's actions in the parent
 * panel's action list and binds the combo boxes and button to them by name. OnLoad fills the
 * choices. Each action handler reuses the trade set cached by the last ReloadChart, so switching
 * views does not need the trades again. ShowDateTimes is persisted and is reset whenever the
 * chosen provider supplies no dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.Strategy.Stats;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    public partial class PresentationChartControl : PresentationChartControlBase
    {
        /// <summary>
        /// Persisted flag. It only takes effect when the current provider supplies dates.
        /// </summary>
        [XmlSerializable]
        public bool ShowDateTimes;
        private readonly Func<Timeframe> _timeframeCallback;

        public PresentationChartControl(BasePanel parent) : this(parent, null)
        {
        }

        public PresentationChartControl(BasePanel parent, Func<Timeframe> timeframeCallback)
        {
            InitializeComponent();
            ActionList al = parent.actionList;
            al.ActionGroups.Add(groupCharts);
            al.Update += actionList_Update;
            al.SetAction(cmbFilter, "actTradeFilter");
            al.SetAction(cmbData, "actPresentationData");
            al.SetAction(toolStripButton1, "actShowDateTimes");
            _timeframeCallback = timeframeCallback;
        }

        /// <summary>
        /// Maps the selected filter case to a TradeList predicate; with no selection or an unknown
        /// case, all trades are kept.
        /// </summary>
        private Predicate<ITrade> Filter
        {
            get
            {
                if (actTradeFilter.SelectedCase == null)
                    return TradeList.AllTrades;
                switch ((PresentationTradeFilter) actTradeFilter.SelectedCase)
                {
                    case PresentationTradeFilter.Profit:
                        return TradeList.ProfitTrade;
                    case PresentationTradeFilter.Loss:
                        return TradeList.LossTrade;
                    default:
                        return TradeList.AllTrades;
                }
            }
        }

        /// <summary>
        /// The selected case cast to a provider; this is null when nothing is selected or the case
        /// is not a provider.
        /// </summary>
        private IResultDataProvider DataProvider
        {
            get { return actPresentationData.SelectedCase as IResultDataProvider; }
        }

        private Timeframe CurrentTimeframe
        {
            // Falls back to a one-tick timeframe when there is no callback or it returns null.
            get { return _timeframeCallback?.Invoke() ?? new Timeframe(BarUnit.Ticks, 1); }
        }

        public static PresentationChartControlBase Create(BasePanel parent)
        {
            return new PresentationChartControl(parent);
        }

        /// <summary>
        /// The button is disabled for providers without dates, and it shows as checked only when
        /// dates are both available and requested.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            actShowDateTimes.Checked = DataProvider != null && DataProvider.DateProvided && ShowDateTimes;
            actShowDateTimes.Enabled = DataProvider != null && DataProvider.DateProvided;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode)
                return;

            // The order here is the order shown in the drop-downs.
            actTradeFilter.Cases = new object[] {PresentationTradeFilter.All, PresentationTradeFilter.Profit, PresentationTradeFilter.Loss};
            object[] pres =
            {
                new ResultDataProviderPnL(ResultDataProviderPnL.PnLPresentation.PnL),
                new ResultDataProviderPnL(ResultDataProviderPnL.PnLPresentation.AdjustedPnL),
                new ResultDataProviderPnL(ResultDataProviderPnL.PnLPresentation.CumPnL),
                new ResultDataProviderPnL(ResultDataProviderPnL.PnLPresentation.AdjustedCumPnL),
                new ResultDataProviderHourDistribution(ResultDataProviderHourDistribution.HourDistribution.SummaryPnL),
                new ResultDataProviderHourDistribution(ResultDataProviderHourDistribution.HourDistribution.NumberOfTrade),
                new ResultDataProviderHourDistribution(ResultDataProviderHourDistribution.HourDistribution.AvgPnL)
            };
            actPresentationData.Cases = pres;
            // Starts on adjusted cumulative PnL, the fourth entry.
            actPresentationData.SelectedCase = pres[3];
            actTradeFilter.SelectedCase = PresentationTradeFilter.All;
        }

        private void actTradeFilter_CaseClick(BRIRETO.WinForms.ActionList.Action sender, object @case)
        {
            ReloadChart(_currentTrades);
        }

        private static readonly KeyValuePair<DateTime, double>[] EmptyData = new KeyValuePair<DateTime, double>[0];
        private IEnumerable<ITrade> _currentTrades;

        /// <summary>
        /// Clears the flag so a switch to a provider without dates does not leave date labels
        /// requested.
        /// </summary>
        private void actPresentationData_CaseClick(BRIRETO.WinForms.ActionList.Action sender, object @case)
        {
            if(!DataProvider.DateProvided)
                ShowDateTimes = false;
            ReloadChart(_currentTrades);
        }

        private void actShowDateTimes_Click(object sender, EventArgs e)
        {
            ShowDateTimes = !ShowDateTimes;
            ReloadChart(_currentTrades);
        }

        /// <summary>
        /// Before the first ReloadChart, the cached trades are null, so a change of filter or data
        /// draws an empty chart instead of failing.
        /// </summary>
        private IEnumerable<KeyValuePair<DateTime, double>> GetData(IEnumerable<ITrade> trades)
        {
            return DataProvider != null && trades != null ? DataProvider.GetData(Filter, trades) : EmptyData;
        }

        /// <summary>
        /// Caches the trades so that later filter, data or date toggles can redraw without them
        /// being passed in again. The tick size is fixed at 1.0.
        /// </summary>
        public override void ReloadChart(IEnumerable<ITrade> trades)
        {
            _currentTrades = trades;
            if (DataProvider == null)
                return;
            presentationChart.LoadData(GetData(_currentTrades), 1.0, ShowDateTimes, CurrentTimeframe, DataProvider.Style);
        }

        public enum PresentationTradeFilter
        {
            All,
            Profit,
            Loss
        }
    }
}
