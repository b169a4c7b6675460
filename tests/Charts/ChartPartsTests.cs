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
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
using Bar = BRIRETO.Clients.Charts.Utils.Bar;

namespace BRIRETO.Tests.Charts
{
    // EasyLanguage statements as the EL compiler turns them into C#, and custom indicators built from
    // their sources as the library builds them.
    [Collection("WinForms")]
    public class ChartPartsTests
    {
        static ChartPartsTests()
        {
            if (Global.Client == null)
                Global.Client = new Mock<IGFAdminClient> { DefaultValue = DefaultValue.Mock }.Object;
            ChartsCompositionRoot.Compose().GetInstance<StaticAccess>();
        }

        private static Type CompileEl(string source)
        {
            var compiler = ELCompiler.Create(new[] { new CodeDomData("Parts.el", source, "Parts") }, "Tests");
            Assert.Empty(compiler.Errors.Where(e => !e.Warning).Select(e => e.ToString()));
            var dll = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dll");
            compiler.Compile(dll);
            Assert.Empty(compiler.Errors.Where(e => !e.Warning).Select(e => e.ToString()));
            return Assembly.Load(File.ReadAllBytes(dll)).GetTypes().Single(t => typeof(CustomIndicator).IsAssignableFrom(t));
        }

        /// <summary>The indicator's first plot over bars closing at the given prices, calculated as a chart calculates it.</summary>
        private static double[] PlotOver(Type type, params double[] closes)
        {
            var contract = new Mock<IContract>();
            contract.SetupGet(c => c.Symbol).Returns("ESZ9");
            contract.SetupGet(c => c.TickSize).Returns(1.0);
            var timeframe = new Timeframe(BarUnit.Minutes, 1);
            var contractInfo = new ContractInfo(contract.Object);
            var bars = new BarList();
            var time = new DateTime(2020, 1, 6, 10, 0, 0);
            foreach (var close in closes)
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

            var indicator = (CustomIndicator)StaticAccess.CreateTimeSeriesContext.Create(type).IfNone(() => throw new InvalidOperationException()).CreateInstance();
            indicator.Source = master;
            profile.Areas[0].Add(indicator);
            indicator.Recalculate(0, closes.Length, new InputSeries(indicator.SourceSeriesRef), new StockArray(indicator.SourceSeriesRef), DataChangedMode.Insert);
            var failure = (Exception)typeof(CustomIndicatorInternal).GetProperty("LastException", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(indicator);
            Assert.Null(failure?.Message);
            var plot = indicator.SubSeries.First();
            return Enumerable.Range(0, closes.Length).Select(i => plot[i].Y).ToArray();
        }

        [Fact]
        public void El_repeat_until_runs_its_body_until_the_condition_holds()
        {
            var type = CompileEl("Value1 = 0;\r\nRepeat\r\n  Value1 = Value1 + 1;\r\nUntil Value1 >= 3;\r\nPlot1(Value1, \"N\");");
            Assert.Equal(new[] { 3.0, 3, 3 }, PlotOver(type, 1, 2, 3));
        }

        [Fact]
        public void El_plot_given_another_color_and_a_width_compiles()
        {
            CompileEl("Plot1(Close, \"C\", Red);\r\nIf Close > Open Then Plot1(Close, \"C\", Blue, Default, 2);");
        }

        [Fact]
        public void El_indicator_whose_source_draws_only_a_warning_builds()
        {
            var name = "Warned" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, name + ".el");
            File.WriteAllText(file, "[LegacyColorValue = true];\r\nPlot1(Close, \"C\");");

            var error = StaticAccess.BuildCiRef.Build(StaticAccess.CreateCiRef.Create(file), true);

            Assert.True(error.IsNone, error.Map(e => e.ToString()).IfNone(""));
            Assert.Contains(StaticAccess.GetTimeSeriesContexts.Get(), c => c.Name == name);
        }

        [Fact]
        public void Daily_bars_coming_again_with_a_new_day_update_the_last_bar_and_add_only_the_new_one()
        {
            var contract = new Mock<IContract>();
            contract.SetupGet(c => c.Symbol).Returns("ESZ9");
            contract.SetupGet(c => c.TickSize).Returns(1.0);
            var timeframe = new Timeframe(BarUnit.Days, 1);
            var contractInfo = new ContractInfo(contract.Object);
            BarList Days(params double[] closes)
            {
                var list = new BarList();
                for (var i = 0; i < closes.Length; i++)
                {
                    var day = new DateTime(2020, 1, 6).AddDays(i);
                    list.Add(new Bar(day, closes[i], 100, 10) { Close = closes[i], High = closes[i] + 1, Low = closes[i] - 1, CloseTimestamp = day.AddDays(1) });
                }
                return list;
            }
            var bars = Days(10, 11, 12);
            contractInfo.Add(bars, timeframe);
            var profile = new ChartProfile();
            profile.EnsureMasterSeries();
            var master = profile.MasterSeries;
            master.CurrentTimeframe = timeframe;
            master.ContractInfo = contractInfo;
            var processed = false;
            master.HistoryChanged(bars, DataChangedMode.Insert, ref processed);

            // the day of the last bar comes again with a later close, and the next day is new
            master.HistoryChanged(Days(10, 11, 15, 16), DataChangedMode.AddTrail, ref processed);

            Assert.Equal(new[] { 10.0, 11, 15, 16 }, Enumerable.Range(0, master.MainSeries.Count).Select(i => ((BRIRETO.Clients.Charts.Details.StockPoint)master.MainSeries[i]).Close).ToArray());
        }

        [Fact]
        public void Fibonacci_retracement_line_read_by_a_formula_is_the_level_drawn_from_the_second_corner()
        {
            var fibonacci = new BRIRETO.Clients.Charts.Details.Fibonacci.FibonacciRetracements();
            fibonacci.Corner1.Y = 100;
            fibonacci.Corner2.Y = 200;

            // drawn: 0% at the second corner, 100% at the first
            Assert.Equal(200f, fibonacci.GetLine(0).Y);
            Assert.Equal(176.4f, fibonacci.GetLine(1).Y, 3);
        }
    }
}
