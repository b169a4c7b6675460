using System;
using System.Linq;
using System.Reflection;
using BRIRETO.Clients.Charts;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.WinForms.Classes.Global;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Threading;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Tests.ClientsWinForms;
using BRIRETO.WinForms.Docking;
using Xunit;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Tests.Charts
{
    // Chart templates and strategies in the chart the Trader's client opens on the stand-in server's bars,
    // calculated by the charts' default (multi-threaded) pool.
    [Collection("WinForms")]
    public class TemplateAndStrategyTests : IClassFixture<TraderFixture>
    {
        private readonly TraderFixture _trader;

        public TemplateAndStrategyTests(TraderFixture trader)
        {
            _trader = trader;
            ChartTests.Join(trader);
        }

        private ChartPanel OpenChart()
        {
            ChartStub.CreateChart(_trader.Contract);
            var chart = ViewManager.Manager.GetPanels<ChartPanel>().Last();
            chart.State = new ChartLoadState(new Timeframe(BarUnit.Minutes, 1), chart.State);
            _trader.Pump(() => chart.Profile.MasterSeries.MainSeries.Count > 20);
            return chart;
        }

        private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        private static void CaseClick(Action action, object @case) =>
            typeof(Action).GetMethod("OnCaseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(action, new[] { action, @case });

        [Fact]
        public void Template_with_a_moving_average_applied_to_a_second_chart_plots_the_average()
        {
            ChartConfig.Instance.ChartExecutionMode = ChartExecutionMode.MultiThreading;
            Pool.Reset();
            try
            {
                var first = OpenChart();
                var average = (MovingAverage)StaticAccess.GetTimeSeriesContexts.Get().First(c => c.TimeSeriesType == typeof(MovingAverage)).CreateInstance();
                average.Window = 3;
                average.Profile = first.Profile;
                average.Input = "Close:" + first.Profile.MasterSeries.Title;
                first.Profile.Areas[0].Add(average);
                first.Profile.Name = "Three-bar average";
                ProfileStorage.Instance.Save(first.Profile);

                // the second chart takes the template from its Apply Template menu
                var second = OpenChart();
                var template = Field<Action>(second, "actApplyTemplate").Cases.Cast<ChartProfile>().Single(p => p.Name == "Three-bar average");
                CaseClick(Field<Action>(second, "actApplyTemplate"), template);
                var master = second.Profile.MasterSeries;
                var plotted = second.Profile.Indicators.OfType<MovingAverage>().Single();
                _trader.Pump(() => master.MainSeries.Count > 20 && plotted.MainSeries.Count == master.MainSeries.Count && !double.IsNaN(plotted.MainSeries[master.MainSeries.Count - 1, SeriesOrder.Direct]));
                var closes = Enumerable.Range(8, 3).Select(i => master.MainSeries[i, SeriesOrder.Direct]);
                Assert.Equal(closes.Average(), plotted.MainSeries[10, SeriesOrder.Direct], 6);
                ProfileStorage.Instance.Remove("Three-bar average");
            }
            finally
            {
                ChartConfig.Instance.ChartExecutionMode = ChartExecutionMode.SingleThreading;
                Pool.Reset();
            }
        }
    }
}
