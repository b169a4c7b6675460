using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.Charts;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes.Global;
using Moq;
using Xunit;
using Bar = BRIRETO.Clients.Charts.Utils.Bar;

namespace BRIRETO.Tests.Charts
{
    // An EasyLanguage indicator built by the EL compiler, placed on a chart over known bars and
    // calculated as the chart calculates it: its input is an expression compiled at its first bar.
    [Collection("WinForms")]
    public class ElIndicatorTests
    {
        static ElIndicatorTests()
        {
            if (Global.Client == null)
                Global.Client = new Mock<IGFAdminClient> { DefaultValue = DefaultValue.Mock }.Object;
            ChartsCompositionRoot.Compose().GetInstance<StaticAccess>();
        }

        [Fact]
        public void AverageIndicatorPlotsTheAverageOfClose()
        {
            var compiler = ELCompiler.Create(new[] { new CodeDomData("Avg.el", "Inputs: Length(3);\r\nPlot1(Average(Close, Length), \"Avg\");", "Avg") }, "Tests");
            Assert.Empty(compiler.Errors.Where(e => !e.Warning).Select(e => e.ToString()));
            var dll = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dll");
            compiler.Compile(dll);
            Assert.Empty(compiler.Errors.Where(e => !e.Warning).Select(e => e.ToString()));
            var type = Assembly.Load(File.ReadAllBytes(dll)).GetTypes().Single(t => typeof(CustomIndicator).IsAssignableFrom(t));

            var contract = new Mock<IContract>();
            contract.SetupGet(c => c.Symbol).Returns("ESZ9");
            contract.SetupGet(c => c.TickSize).Returns(1.0);
            var timeframe = new Timeframe(BarUnit.Minutes, 1);
            var contractInfo = new ContractInfo(contract.Object);
            var bars = new BarList();
            var time = new DateTime(2020, 1, 6, 10, 0, 0);
            foreach (var close in new double[] { 1, 2, 3, 4, 8, 12 })
            {
                bars.Add(new Bar(time, close, 100, 10) { Close = close, High = close + 1, Low = close - 1, CloseTimestamp = time.AddMinutes(1) });
                time = time.AddMinutes(1);
            }
            contractInfo.Add(bars, timeframe);
            var profile = new ChartProfile();
            profile.EnsureMasterSeries();
            var master = profile.MasterSeries;
            master.CurrentTimeframe = timeframe;
            master.ContractInfo = contractInfo;
            var processed = false;
            master.HistoryChanged(bars, DataChangedMode.Insert, ref processed);
            Assert.Equal(6, master.MainSeries.Count);

            var indicator = (CustomIndicator)StaticAccess.CreateTimeSeriesContext.Create(type).IfNone(() => throw new InvalidOperationException()).CreateInstance();
            indicator.Source = master;
            profile.Areas[0].Add(indicator);
            indicator.Recalculate(0, 6, new InputSeries(indicator.SourceSeriesRef), new StockArray(indicator.SourceSeriesRef), DataChangedMode.Insert);

            // the indicator logs what stops it and keeps it here
            var failure = (Exception)typeof(CustomIndicatorInternal).GetProperty("LastException", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(indicator);
            Assert.Null(failure?.Message);
            var plot = indicator.SubSeries.First();
            Assert.Equal(new[] { 2.0, 3, 5, 8 }, Enumerable.Range(2, 4).Select(i => plot[i].Y));
        }
    }
}
