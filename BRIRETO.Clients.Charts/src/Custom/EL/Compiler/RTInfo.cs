/*
 * CodeDom fragments that name the runtime the generated indicator, function and strategy classes
 * run on: enum values, colours resolved at compile time, the Dependents list that steps series
 * variables and function instances each bar, series equality, the plot result series and the trade
 * engine.
 */
using System;
using System.CodeDom;
using System.Drawing;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler
{
    internal static class RTInfo
    {
        public static CodeExpression GetEnum(Enum value)
            => new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(value.GetType()), value.ToString());

        /// <summary>A colour given by name ("Red", "Pink, 75%") or as #RRGGBB, as Color.FromArgb(argb).</summary>
        public static CodeExpression GetColor(string value)
        {
            Color color;
            if (value.StartsWith("#"))
                color = ColorTranslator.FromHtml(value);
            else
                color = new StoredColor { FullName = value };
            return GetColor(color);
        }

        public static CodeExpression GetColor(Color color)
            => new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(typeof(Color)), "FromArgb", new CodePrimitiveExpression(color.ToArgb()));

        public static CodeExpression ConvertIntToColor(CodeExpression value)
            => new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(typeof(ColorUtils).Name), "FromArgb", value);

        public static CodeExpression DoubleNaN => new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(double)), "NaN");

        public static CodeExpression Dependents_Add(CodeExpression created, bool intrabarPersist)
        {
            var dependents = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "Dependents");
            return intrabarPersist
                ? new CodeMethodInvokeExpression(dependents, "Add", created, new CodePrimitiveExpression(true))
                : new CodeMethodInvokeExpression(dependents, "Add", created);
        }

        public static CodeMethodReferenceExpression GetEqualReplacement(bool equal)
            => new CodeMethodReferenceExpression(new CodeTypeReferenceExpression(typeof(Series).Name), equal ? "ValuesEqual" : "ValuesNotEqual");

        public static CodeExpression ResultSeriesForPlotter => new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Result");

        public static CodeExpression TradeEngine(bool inFunction)
            => inFunction
                ? new CodePropertyReferenceExpression(new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Strategy"), "TradeEngine")
                : new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "TradeEngine");
    }
}
