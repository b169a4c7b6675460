using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Custom.Panels;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Tests.ClientsWinForms;
using BRIRETO.WinForms.Docking;
using Xunit;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Tests.Charts
{
    // Custom indicators built from their sources in the library (Custom/Compilation) while a chart is
    // open, and the code editor's identifier lookup under the mouse.
    public partial class ChartTests
    {
        private static string[] CustomIndicators(ChartPanel chart) =>
            ((Action)typeof(ChartPanel).GetField("actCustomIndicators", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart)).Cases.Cast<object>()
                .Select(c => ((TimeSeriesContext)c.GetType().GetField("TimeSeriesContext").GetValue(c)).Name).ToArray();

        [Fact]
        public void Indicator_built_while_a_chart_is_open_is_listed_in_its_custom_indicators()
        {
            var chart = OpenChart(new Timeframe(BarUnit.Minutes, 1));
            var name = "Avg" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, name + ".el");
            File.WriteAllText(file, "Inputs: Length(3);\r\nPlot1(Average(Close, Length), \"Avg\");");
            Assert.DoesNotContain(name, CustomIndicators(chart));

            var error = StaticAccess.BuildCiRef.Build(StaticAccess.CreateCiRef.Create(file), true);

            Assert.True(error.IsNone, error.Map(e => e.ToString()).IfNone(""));
            Assert.Contains(name, CustomIndicators(chart));
        }

        [Fact]
        public void CSharp_indicator_from_its_template_saved_in_a_mixed_case_folder_builds_and_is_registered()
        {
            // as the library's New > C# Indicator writes it
            var name = "MyInd" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var def = new IndicatorPrototype { Category = "My Indicators", Formula = name, Kind = CodeKind.Expression, Name = name };
            var param = new IndicatorPrototype.Parameter();
            def.Parameters.Add(param);
            def.Series.Add(new IndicatorPrototype.SeriesDef(new SubseriesDef("Value", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red)), "SMA(Close, " + param.Name + ")"));
            var file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "My Indicators " + Guid.NewGuid())).FullName, name + ".cs");
            GeneratePrototypeCS.Generate(file, def);

            var error = StaticAccess.BuildCiRef.Build(StaticAccess.CreateCiRef.Create(file), true);

            Assert.True(error.IsNone, error.Map(e => e.ToString()).IfNone(""));
            Assert.Contains(StaticAccess.GetTimeSeriesContexts.Get(), c => c.Name == name);
        }

        [Fact]
        public void Indicator_built_in_the_library_is_added_to_the_open_library_view()
        {
            var panel = new CustomIndicatorLibraryPanel();
            ViewManager.Manager.Activate(panel);
            var name = "MidUp" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // where the library's Add puts an EasyLanguage file
            var file = Path.Combine(Directory.CreateDirectory(StaticAccess.GetCiImportPath.Get()).FullName, name + ".el");
            File.WriteAllText(file, "Plot1((High + Low) / 2, \"Mid\");");
            try
            {
                var error = StaticAccess.BuildCiRef.Build(StaticAccess.CreateCiRef.Create(file), true);

                Assert.True(error.IsNone, error.Map(e => e.ToString()).IfNone(""));
                _trader.Pump(() => panel.ListView.List.Any(c => c.Name == name));
                // the build's own file events name the same indicator: its row stays one
                var until = DateTime.UtcNow.AddSeconds(2);
                _trader.Pump(() => DateTime.UtcNow > until);
                Assert.Single(panel.ListView.List, c => c.Name == name);
            }
            finally
            {
                File.Delete(file);
                ViewManager.Manager.ClearAll();
            }
        }

        [Fact]
        public void Log_panel_lists_the_print_lines_of_two_indicators_on_a_chart()
        {
            var panel = new OutputPanel();
            ViewManager.Manager.Activate(panel);
            var chart = OpenChart(new Timeframe(BarUnit.Minutes, 1));
            var names = new[] { "PrintA", "PrintB" }.Select(n => n + Guid.NewGuid().ToString("N").Substring(0, 8)).ToArray();
            foreach (var name in names)
            {
                var file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName, name + ".el");
                File.WriteAllText(file, "Print(\"" + name + " close \", Close);\r\nPlot1(Close, \"Close\");");
                var error = StaticAccess.BuildCiRef.Build(StaticAccess.CreateCiRef.Create(file), true);
                Assert.True(error.IsNone, error.Map(e => e.ToString()).IfNone(""));
                // as the chart's Custom Indicators menu adds it, past its properties dialog
                typeof(ChartPanel).GetMethod("AddIndicator", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart,
                    new object[] { StaticAccess.GetTimeSeriesContexts.Get().Single(c => c.Name == name), chart.Profile.Areas[0], chart.Profile.MasterSeries, false });
            }

            var view = panel.ListView.ColumnView;
            var rows = panel.ListView.List;
            _trader.Pump(() => names.All(n => rows.Any(m => view["Message"].GetString(m).StartsWith(n + " close "))));
            foreach (var name in names)
            {
                var row = rows.First(m => view["Message"].GetString(m).StartsWith(name));
                Assert.StartsWith(name, view["Sender"].GetString(row));
                Assert.NotEmpty(view["Time"].GetString(row));
            }
        }

        [Fact]
        public void Identifier_under_the_mouse_past_the_texts_end_is_the_last_one()
        {
            var text = new RichTextBox { Text = "Plot1(Average" };
            Assert.Equal("Average", ExpressionControl.GetIdent(text, text.TextLength, true, false, true));
        }
    }
}
