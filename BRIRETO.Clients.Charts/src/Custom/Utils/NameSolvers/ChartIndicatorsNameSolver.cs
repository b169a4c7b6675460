/*
 * Lets expressions refer to the internal indicators already on a chart profile by their call text.
 * Names pass through Translate unchanged, and KnownName asks the chart's FindReference. Lookups
 * are case-sensitive and Flush writes nothing.
 */
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Profiles;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BRIRETO.Clients.Charts.Custom.Utils.NameSolvers
{
	class ChartIndicatorsNameSolver : NameSolver
	{
		private readonly ChartProfile _chart;

		public ChartIndicatorsNameSolver(ChartProfile chart)
		{
			_chart = chart;
		}

		public IEnumerable<ExpressionName> Names
		{
			get { return _chart.Indicators.Where(indicator => indicator.Context.IsInternal).SelectMany(indicator =>
				{
					string txt = indicator.Context.CallWithEnums;
					IReadOnlyList<string> subseries = indicator.Context.Subseries;
					// An indicator with one subseries is listed by its plain call text. One with
					// three subseries is listed as text[0], text[1] and text[2].
					return subseries.Count == 1
						? new ExpressionName(txt).Yield()
						: Enumerable.Range(0, subseries.Count).Select(i => new ExpressionName(txt + "[" + i + "]"));
				}); 

			}
		}

		public string Namespace
		{
			get { return "Chart Indicators"; }
		}

		public bool Functional
		{
			get { return false; }
		}

		public bool CaseSensitive
		{
			get { return true; }
		}

		public string Translate(string name, NameType nameType)
		{
			return name;
		}

		public bool KnownName(string name, NameType nameType)
		{
			// Parameterized names are never claimed by this solver.
			return nameType != NameType.Parameterized && _chart.FindReference(name) != null;
		}

		public void Flush(FlushScope scope, TextWriter writer)
		{
		}
	}
}
