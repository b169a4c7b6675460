/*
 * Writes the C# source of a Rapid (wizard) indicator prototype: a class named after the formula,
 * marked with its TimeSeries attribute, holding the parameters as serialized fields and one
 * property per series (RArray[i]). An expression indicator sets each series from its translated
 * formula in Calculate; colouring and show-case indicators test the first series' formula as their
 * condition; a strategy prototype carries its code as written.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
    internal static class GeneratePrototypeCS
    {
        public const string Namespace = "BRIRETO.Clients.Charts.Custom.Library";

        public static void Generate(string filePath, IndicatorPrototype prototype)
        {
            using (var writer = new StreamWriter(filePath))
                Generate(writer, prototype);
        }

        public static void Generate(TextWriter writer, IndicatorPrototype prototype)
        {
            var usings = new[]
            {
                "System", typeof(CategoryAttribute).Namespace, typeof(Color).Namespace, typeof(CustomIndicator).Namespace,
                typeof(StoredColor).Namespace, typeof(ExpressedParameterSeries).Namespace, typeof(MathEL).Namespace,
                typeof(CustomStrategy).Namespace, typeof(Series).Namespace, typeof(Indicator).Namespace, typeof(DataSeries).Namespace,
                typeof(ChartStyle).Namespace, typeof(SeriesChartType).Namespace, typeof(MarkerStyle).Namespace, typeof(AreaScale).Namespace,
                typeof(XmlSerializableAttribute).Namespace, typeof(OrderType).Namespace
            }.Distinct();

            writer.WriteLine("// {0}: generated from the indicator prototype \"{1}\"", prototype.Formula, prototype.Name);
            foreach (var ns in usings)
                writer.WriteLine("using {0};", ns);
            writer.WriteLine();
            writer.WriteLine("namespace {0}", Namespace);
            writer.WriteLine("{");
            writer.WriteLine("\t[TimeSeries({0}, {1}, {2}, AreaScale.{3}, SourceScale = AreaScale.{4})]",
                Quote(prototype.Name), Quote(prototype.Formula), Quote(prototype.Category), prototype.ResultScale, prototype.SourceScale);
            writer.WriteLine("\tpublic class {0} : {1}", Tools.ObfuscatedFormula(prototype.Formula), BaseClass(prototype.Kind));
            writer.WriteLine("\t{");

            foreach (var parameter in prototype.Parameters)
                parameter.Generate(writer, true);

            if (prototype.Kind == CodeKind.Strategy)
            {
                foreach (var series in prototype.Series)
                    writer.WriteLine(series.Expression);
            }
            else
            {
                for (var i = 0; i < prototype.Series.Count; i++)
                    prototype.Series[i].Generate(writer, i, string.Empty);
                GenerateSubseries(writer, prototype);
                GenerateCalculation(writer, prototype);
            }

            writer.WriteLine("\t}");
            writer.WriteLine("}");
        }

        private static string BaseClass(CodeKind kind)
        {
            switch (kind)
            {
                case CodeKind.ColoringExpression: return typeof(CustomColoringIndicator).Name;
                case CodeKind.ShowCaseExpression: return typeof(CustomShowCase).Name;
                case CodeKind.Strategy: return typeof(CustomStrategy).Name;
                default: return typeof(CustomIndicator).Name;
            }
        }

        private static void GenerateSubseries(TextWriter writer, IndicatorPrototype prototype)
        {
            if (prototype.Series.Count == 0) return;
            writer.WriteLine("\t\tprotected override DataSeries[] DefaultSubseries");
            writer.WriteLine("\t\t{");
            writer.WriteLine("\t\t\tget");
            writer.WriteLine("\t\t\t{");
            writer.WriteLine("\t\t\t\treturn new DataSeries[]");
            writer.WriteLine("\t\t\t\t{");
            foreach (var series in prototype.Series)
            {
                var style = series.Style.Properties;
                var color = (Color)style.Color;
                writer.WriteLine("\t\t\t\t\tnew DataSeries(this, {0}, new ChartStyle(SeriesChartType.{1}, Color.FromArgb({2}), {3}, MarkerStyle.{4})),",
                    Quote(series.Style.Name), style.ChartType, (color.IsEmpty ? Color.Red : color).ToArgb(), Math.Max(1, style.Width), style.MarkerStyle);
            }
            writer.WriteLine("\t\t\t\t};");
            writer.WriteLine("\t\t\t}");
            writer.WriteLine("\t\t}");
        }

        private static void GenerateCalculation(TextWriter writer, IndicatorPrototype prototype)
        {
            if (prototype.Series.Count == 0) return;
            var translator = new LibraryIndicatorTranslator(prototype);
            if (prototype.Kind == CodeKind.ColoringExpression || prototype.Kind == CodeKind.ShowCaseExpression)
            {
                writer.WriteLine("\t\tprotected override bool CheckCondition()");
                writer.WriteLine("\t\t{");
                writer.WriteLine("\t\t\treturn (bool)({0});", Translate(translator, prototype.Series[0].Expression, "false"));
                writer.WriteLine("\t\t}");
                return;
            }
            writer.WriteLine("\t\tprotected override void Calculate()");
            writer.WriteLine("\t\t{");
            writer.WriteLine("\t\t\tbase.Calculate();");
            foreach (var series in prototype.Series)
                writer.WriteLine("\t\t\t{0}.Value = (double)({1});", Tools.ObfuscatedFormula(series.Style.Name + "Series"),
                    Translate(translator, series.Expression, "double.NaN"));
            writer.WriteLine("\t\t}");
        }

        private static string Translate(LibraryIndicatorTranslator translator, string expression, string empty)
            => string.IsNullOrWhiteSpace(expression) ? empty : translator.Translate(expression);

        private static string Quote(string text) => "\"" + (text ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }
}
