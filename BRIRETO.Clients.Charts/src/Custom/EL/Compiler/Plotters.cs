/*
 * The plots an indicator unit declares (Plot1..PlotN, in the order their plot statements appear),
 * each a SubseriesDef of the generated indicator. A plot's series is RArray[index]; the index after
 * the last plot is the extra "Colorer"/"Fake" series the generator appends.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRIRETO.Clients.Charts.Details;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler
{
    internal class Plotters : IEnumerable<SubseriesDef>
    {
        private static readonly Color[] DefaultColors = { Color.Blue, Color.Red, Color.Green, Color.Magenta, Color.DarkOrange, Color.Cyan, Color.Brown, Color.Gray };

        private readonly List<int> _numbers = new List<int>();
        private readonly List<SubseriesDef> _defs = new List<SubseriesDef>();

        public static bool IsPlotter(string name, out int index)
        {
            index = -1;
            return name.Length > 4 && name.StartsWith("plot", StringComparison.OrdinalIgnoreCase)
                   && int.TryParse(name.Substring(4), out index) && index > 0;
        }

        public static bool IsValidSeriesChartType(string name)
            => Enum.GetNames(typeof(SeriesChartType)).Any(n => n.Equals(name, StringComparison.OrdinalIgnoreCase));

        public bool Empty => _defs.Count == 0;

        public int Count => _defs.Count;

        public bool IsDeclared(int plotNo) => _numbers.Contains(plotNo);

        /// <summary>The subseries index of plot number plotNo (Plot1 is the first declared).</summary>
        public int MapIndex(int plotNo)
        {
            var index = _numbers.IndexOf(plotNo);
            return index < 0 ? plotNo - 1 : index;
        }

        public SubseriesDef AddPlot(int plotNo, string name, Color color, double width, string chartType)
        {
            var index = _numbers.IndexOf(plotNo);
            if (index >= 0) return _defs[index];

            var type = chartType == null
                ? SeriesChartType.Line
                : (SeriesChartType)Enum.Parse(typeof(SeriesChartType), chartType, true);
            if (color.IsEmpty) color = DefaultColors[_defs.Count % DefaultColors.Length];
            var def = new SubseriesDef(string.IsNullOrEmpty(name) ? "Plot" + plotNo : name,
                new ChartStyle(type, color, (int)width, MarkerStyle.Square));
            _numbers.Add(plotNo);
            _defs.Add(def);
            return def;
        }

        public CodeExpression GenerateSeriesReference(SubseriesDef def)
            => GenerateSeriesReference(new CodePrimitiveExpression(_defs.IndexOf(def)));

        public CodeExpression GenerateSeriesReference(CodeExpression index)
            => new CodeIndexerExpression(new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "RArray"), index);

        public IEnumerator<SubseriesDef> GetEnumerator() => _defs.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _defs.GetEnumerator();
    }
}
