/*
 * A function symbol for an indicator described by a time-series context, with calls emitted on the
 * type named Imported. Its result is a series array when the context has more than one subseries
 * and a single series otherwise. Its inputs come from the context's field aggregators.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.TimeSeries;
using System;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.Utils;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
	class ImportedFunction : Function
	{
		public TimeSeriesContext Context
		{
			get;
			private set;
		}

		protected override string TargetObjectName
		{
			get
			{
				return "Imported";
			}
		}

		public ImportedFunction(TimeSeriesContext context, string name, CompileTarget compileTarget)
			: base(name,
			       context.Subseries.Count > 1 ? typeof(ISeriesArray) : typeof (Series),
						 GetInputs(context),
						 Scope.DotNET,
						 compileTarget,
						 true,
			       false)
		{
			Context = context;
		}

		private static IEnumerable<Input> GetInputs(TimeSeriesContext context)
		{
			foreach (PropFieldAggregator aggregator in context.PropFieldAggregators)
			{
				Type t = aggregator.Type;

				// Aggregators without a type produce no input.
				if (t == null)
					continue;

				// The input named Input is always typed as a series, whatever the aggregator's own
				// type is.
				if (aggregator.Name == "Input")
					t = typeof(Series);

				yield return new Input(aggregator.Name, t, Scope.Local, true, false);
			}
		}

	}
}
