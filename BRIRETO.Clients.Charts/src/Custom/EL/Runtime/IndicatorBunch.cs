/*
 * Holds one indicator together with its context, input index and result array, and brings those
 * results up to a given bar incrementally. Recalculate runs the indicator only from where the
 * previous run stopped. It runs at most once until IsRecalculated is cleared, and always hands
 * back a view capped at end-1. The nested Key identifies an indicator call by its name and
 * arguments for ordered or hashed lookups.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
	class IndicatorBunch
	{
		public readonly CustomIndicatorInternal Context;
		public readonly Indicator Indicator;
		public readonly ISeriesArray Result;
		public readonly int InputIndex;
		public bool IsRecalculated;
		private int _start =0;

		public IndicatorBunch(CustomIndicatorInternal context, Indicator indicator, int inputIndex)
		{
			Context = context;
			Indicator = indicator;
			InputIndex = inputIndex;
			Result = new ResultArray(indicator);
		}

		internal ISeriesArray Recalculate(int end, Series input, StockArray stockArray)
		{
			var limited = new LimitedSeriesArray(Result, end-1);
			// Skipped when the indicator already ran in this pass or has no master series; the
			// existing results are still returned through the cap.
			if (IsRecalculated || Indicator.MasterSeries==null) {
				return limited;
			}
			// Calling again with the same end re-runs just the last bar: with _start and end both
			// 100, the range becomes 99 to 100.
			if (_start == end) _start = Math.Max(0, _start - 1);
			Indicator.Recalculate(_start, end, input, stockArray, DataChangedMode.None, Context);
			_start = end;
			IsRecalculated = true;
			return limited;
		}

		public class Key : IComparable<Key> {
			readonly string _name;
			readonly object[] _args;

			public Key(string name, object[] args)
			{
				_name = name;
				_args = args;
			}

			public override bool Equals(object other)
			{
				// A null or non-Key argument compares as 1, so Equals returns false.
				return CompareTo(other as Key) == 0;
			}

			public override int GetHashCode()
			{
			  // Hashes the same text that ToString builds, in the form name(a, b).
			  return ToString().GetHashCode();
			}

			/// <summary>
			/// Orders by name, then argument by argument: by type name first, then series-like
			/// arguments by Text, and other arguments by Equals and then hash code. When one
			/// argument list is a prefix of the other, the shorter one sorts first.
			/// </summary>
			public int CompareTo(Key other)
			{
				if (other == null) return 1;
			  var c = String.Compare(_name, other._name);
			  if (c != 0) return c;
			  for (var i = 0; i < Math.Min(_args.Length, other._args.Length); i++) {
			    var arg = _args[i];
				var otherArg = other._args[i];
				c = string.Compare(arg.GetType().FullName, otherArg.GetType().FullName, StringComparison.Ordinal);
				if (c != 0) return c;
			    if (arg is Series) {
					c = String.Compare((arg as Series).Text, (otherArg as Series).Text);
					if (c != 0) return c;
				} else if (arg is Utils.ExpressionParameters.ExpressedParameterSeries) {
					c = String.Compare((arg as Utils.ExpressionParameters.ExpressedParameterSeries).Text, (otherArg as Utils.ExpressionParameters.ExpressedParameterSeries).Text);
					if (c != 0) return c;

			    }
			    else if (!arg.Equals(otherArg)) {
			      c = Comparer<int>.Default.Compare(arg.GetHashCode(), otherArg.GetHashCode());
			      if (c != 0) return c;
			    }
			  }

			  return Comparer<int>.Default.Compare(_args.Length, other._args.Length);
			}

			public override string ToString()
			{
				var res = string.Empty;
				foreach (var arg in _args) {
					if (!string.IsNullOrEmpty(res)) res += ", ";
					if (arg is Series) {
						res += (arg as Series).Text;
					} else {
						res += arg.ToString();
					}
				}

				return _name + "(" + res + ")";
			}
		}
	}
}
