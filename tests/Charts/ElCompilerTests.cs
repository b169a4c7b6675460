using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.TimeSeries;
using Xunit;

namespace BRIRETO.Tests.Charts
{
    // The EasyLanguage compiler (Custom/EL): parse, check, generate C# and compile it with the
    // platform's C# compiler; the compiled functions and the built-in library run over a bar series.
    public class ElCompilerTests
    {
        /// <summary>A price series whose current bar moves forward as a chart calculates it.</summary>
        private class Bars : Series
        {
            private readonly double[] _values;
            public int Count;

            public Bars(params double[] values) { _values = values; }

            public override int Length => Count;
            public override string Text => "Bars";
            public override ITimeArr Timestamps => throw new NotSupportedException();

            public override double this[int index, SeriesOrder order]
            {
                get
                {
                    var at = order == SeriesOrder.Back ? Count - 1 - index : index;
                    return at >= 0 && at < Count ? _values[at] : double.NaN;
                }
                set => throw new NotSupportedException();
            }
        }

        private static ELCompiler Compile(string fileName, string source, out Assembly assembly)
        {
            var compiler = ELCompiler.Create(new[] { new CodeDomData(fileName, source, Path.GetFileNameWithoutExtension(fileName)) }, "Tests");
            assembly = null;
            if (compiler.Errors.HasErrors) return compiler;
            var dll = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dll");
            compiler.Compile(dll);
            if (!compiler.Errors.HasErrors) assembly = Assembly.Load(File.ReadAllBytes(dll));
            return compiler;
        }

        /// <summary>Steps a functor over every bar of the series and returns its value at each bar.</summary>
        private static List<double> Run(Series functor, Bars bars, int count)
        {
            var values = new List<double>();
            for (bars.Count = 1; bars.Count <= count; bars.Count++)
            {
                ((IHistorical)functor).PreCalculate(true);
                values.Add(functor);
                ((IHistorical)functor).PostCalculate();
            }
            return values;
        }

        [Fact]
        public void AverageIndicatorCompilesWithItsPlotAndInput()
        {
            var compiler = Compile("Avg.el", "Inputs: Length(3);\r\nPlot1(Average(Close, Length), \"Avg\");", out var assembly);

            Assert.Empty(compiler.Errors.Where(e => !e.Warning).Select(e => e.ToString()));
            var type = assembly.GetTypes().Single(t => typeof(CustomIndicator).IsAssignableFrom(t));
            var attribute = type.GetCustomAttribute<TimeSeriesAttribute>();
            Assert.Equal("Avg", attribute.Name);
            Assert.NotNull(type.GetField("Length"));
        }

        [Fact]
        public void FunctionAveragesItsInputOverTheLength()
        {
            var compiler = Compile("AvgOf.elf",
                "Inputs: Price(NumericSeries), Length(NumericSimple);\r\nAvgOf = Summation(Price, Length) / Length;", out var assembly);

            Assert.Empty(compiler.Errors.Where(e => !e.Warning).Select(e => e.ToString()));
            var bars = new Bars(1, 2, 3, 4, 8, 12);
            var functor = (Series)Activator.CreateInstance(assembly.GetTypes().Single(t => t.Name == "AvgOf"), bars, (Series)3.0);
            var values = Run(functor, bars, 6);
            Assert.Equal(new[] { 2.0, 3, 5, 8 }, values.Skip(2));
        }

        [Fact]
        public void ConditionsLoopsAndVariablesCompute()
        {
            var compiler = Compile("UpCount.elf",
                "Inputs: Price(NumericSeries), Length(NumericSimple);\r\n" +
                "Vars: Count(0), I(0);\r\n" +
                "Count = 0;\r\n" +
                "For I = 0 to Length - 1 begin\r\n" +
                "  If Price[I] > Price[I + 1] then Count = Count + 1;\r\n" +
                "end;\r\n" +
                "UpCount = Count;", out var assembly);

            Assert.Empty(compiler.Errors.Where(e => !e.Warning).Select(e => e.ToString()));
            var bars = new Bars(5, 6, 4, 7, 8, 9);
            var functor = (Series)Activator.CreateInstance(assembly.GetTypes().Single(t => t.Name == "UpCount"), bars, (Series)3.0);
            Assert.Equal(new[] { 2.0, 2, 3 }, Run(functor, bars, 6).Skip(3));
        }

        [Fact]
        public void SyntaxErrorIsReportedAtItsLine()
        {
            var compiler = ELCompiler.Create(new[]
            {
                new CodeDomData("Bad.el", "Inputs: Length(3);\r\nValue1 = (Close + ;\r\nPlot1(Value1, \"V\");", "Bad")
            }, "Tests");

            var error = compiler.Errors.First(e => e.Code == ErrorCode.SyntaxError);
            Assert.Equal(2, error.Location.Line);
            Assert.Contains("expression expected", error.Text);
        }

        [Fact]
        public void MisusedStatementIsReportedAtItsLine()
        {
            var compiler = ELCompiler.Create(new[]
            {
                new CodeDomData("Trade.el", "Inputs: Length(3);\r\nPlot1(Close, \"C\");\r\nBuy next bar at market;", "Trade")
            }, "Tests");

            var error = compiler.Errors.First(e => !e.Warning);
            Assert.Equal(ErrorCode.TradingIsNotAllowed, error.Code);
            Assert.Equal(3, error.Location.Line);
        }

        [Fact]
        public void HighestGivesTheHighestOfTheLastBars()
        {
            var bars = new Bars(3, 1, 4, 1, 5, 9, 2, 6);
            var highest = new Builtin.Highest(bars, (Series)3);

            Assert.Equal(new[] { 4.0, 4, 5, 9, 9, 9 }, Run(highest, bars, 8).Skip(2));
        }

        [Fact]
        public void IndicatorTranslatesToCSharpForImport()
        {
            var compiler = ELCompiler.Create(new[] { new CodeDomData("Avg.el", "Inputs: Length(3);\r\nPlot1(Average(Close, Length), \"Avg\");", "Avg") }, "Tests");

            var code = compiler.Translate(".cs");

            Assert.Contains("class Avg : CustomIndicator", code);
            Assert.Contains("Builtin.Average", code);
        }
    }
}
