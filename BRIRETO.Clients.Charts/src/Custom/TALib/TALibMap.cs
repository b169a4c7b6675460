/*
 * Describes and calls TA-Lib functions. TaLibMap holds how one function appears as an indicator
 * (names, result scale, formula, category, default parameters, optional initializer and chart
 * style), with shorter constructors chaining down to the one that sets them. TALibMethod pairs a
 * map with the reflected function, its lookback function and its input, argument and output names;
 * Invoke builds the argument list from indicator members and chart series, calls the function and
 * returns the filled arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Utils;

namespace BRIRETO.Clients.Charts.Custom.TALib
{
	internal class TaLibMap
	{
		public const string TALibCategory = "TA Lib";

		/// <summary>
		/// Chains through the formula constructor with AreaScale.Any and the method name as
		/// indicator name and formula, so the category comes from the name check there.
		/// </summary>
		public TaLibMap(string methodName, IEnumerable<TaLibMapParam> parameters) : this(methodName, methodName, AreaScale.Any, parameters)
		{
			Prohibited = false;
		}

		public TaLibMap(string methodName, string indicatorName, AreaScale resultScale,
			IEnumerable<TaLibMapParam> parameters) : this(methodName, indicatorName, resultScale, methodName, parameters)
		{
		}

		public TaLibMap(
			string methodName, string indicatorName, AreaScale resultScale, IEnumerable<TaLibMapParam> parameters,
			Action<TALibBaseWrapper> initialization, ChartStyle chartStyle)
			: this(methodName, indicatorName, resultScale, parameters, initialization)
		{
			ChartStyle = chartStyle;
		}

		public TaLibMap(string methodName, string indicatorName, AreaScale resultScale,
			IEnumerable<TaLibMapParam> parameters, Action<TALibBaseWrapper> initialization)
			: this(methodName, indicatorName, resultScale, methodName, parameters)
		{
			Initialization = initialization;
		}

		public TaLibMap(string methodName, string indicatorName, IEnumerable<TaLibMapParam> parameters)
			: this(methodName, indicatorName, AreaScale.Free, methodName, parameters)
		{
		}

		public TaLibMap(
			string methodName, string indicatorName, AreaScale resultScale, string formula,
			IEnumerable<TaLibMapParam> Parameters)
			: this(methodName, indicatorName, resultScale, formula, String.Empty, Parameters)
		{
			// Case-insensitive check of the indicator name picks a subcategory; moving averages
			// win over oscillators, and other names keep the plain TA Lib category because an
			// empty category is passed on.
			if (indicatorName.ToLower().Contains("moving average"))
			{
				Category = TALibCategory + "|Moving Averages";
				return;
			}
			if (indicatorName.ToLower().Contains("oscillator"))
			{
				Category = TALibCategory + "|Oscillator";
			}
		}

		public string Category { get; } = TALibCategory;

		public AreaScale ResultScale { get; } = AreaScale.Any;

		public TaLibMap(string methodName, string indicatorName, AreaScale resultScale, string formula,
			string category, IEnumerable<TaLibMapParam> parameters)
		{
			MethodName = methodName;
			IndicatorName = indicatorName;
			ResultScale = resultScale;
			// A null formula falls back to the method name and null parameters to an empty list,
			// so Parameters is never null.
			Formula = formula ?? methodName;
			Parameters = parameters ?? new List<TaLibMapParam>();

			if (!string.IsNullOrEmpty(category))
			{
				Category = TALibCategory + "|" + category;
			}
		}

		public string MethodName { get; }

		public string IndicatorName { get; }

		public string Formula { get; }

		public bool Prohibited { get; }

		public IEnumerable<TaLibMapParam> Parameters { get; }

		public Action<TALibBaseWrapper> Initialization { get; }

		public ChartStyle ChartStyle { get; }

		/// <summary>
		/// Returns the first matching TaLibMapParam entry itself, typed as object, or null when no
		/// name matches.
		/// </summary>
		internal object ParamDefaultValue(string paramName) => Parameters.FirstOrDefault(p => p.Name == paramName);
	}

	/// <summary>
	/// Name and value pair for one default parameter; One, Two and Three build fixed-size arrays of
	/// them.
	/// </summary>
	internal class TaLibMapParam
	{
		public readonly string Name;
		public readonly object Value;

		public TaLibMapParam(string Name, object Value)
		{
			this.Name = Name;
			this.Value = Value;
		}

		internal static IEnumerable<TaLibMapParam> One(string Name, object Value)
		{
			return new TaLibMapParam[1]
			{
				new TaLibMapParam(Name, Value)
			};
		}

		internal static IEnumerable<TaLibMapParam> Two(string Name1, object Value1, string Name2, object Value2)
		{
			return new TaLibMapParam[2]
			{
				new TaLibMapParam(Name1, Value1),
				new TaLibMapParam(Name2, Value2)
			};
		}

		internal static IEnumerable<TaLibMapParam> Three(string Name1, object Value1, string Name2, object Value2,
			string Name3, object Value3)
		{
			return new TaLibMapParam[3]
			{
				new TaLibMapParam(Name1, Value1),
				new TaLibMapParam(Name2, Value2),
				new TaLibMapParam(Name3, Value3)
			};
		}
	}

	internal class TALibMethod
	{
		public readonly TaLibMap Map;
		public readonly MethodInfo Method;
		public readonly MethodInfo LookbackMethod;
		public readonly List<string> Inputs;
		public readonly List<ParameterInfo> Args;
		public readonly List<string> Results;

		public TALibMethod(
			MethodInfo method, MethodInfo lookbackMethod,
			TaLibMap map,
			List<string> inputSeries, List<ParameterInfo> args, List<string> results)
		{
			Method = method;
			LookbackMethod = lookbackMethod;
			Map = map;
			Inputs = inputSeries;
			Args = args;
			Results = results;
		}

		/// <summary>
		/// Sets begIndx as an absolute series index and len as the output count; returns null when
		/// an argument, input series or result shape can't be matched or the call does not report
		/// Success.
		/// </summary>
		public object[] Invoke(Indicator thisIndicator, RecalculateArg arg, int lookback, out int begIndx, out int len)
		{
			begIndx = 0;
			len = 0;
			List<object> param = new List<object>();
			for (int i = 0; i < Args.Count; i++)
			{
				string argName = Args[i].Name;
				FieldInfo field = thisIndicator.GetType().GetField(argName);
				// Each function argument is read from a public field of the same name, then a
				// property; if neither exists the call is abandoned.
				if (field == null)
				{
					PropertyInfo prop = thisIndicator.GetType().GetProperty(argName);
					if (prop == null)
						return null;
					param.Add(prop.GetValue(thisIndicator, null));
				}
				else
					param.Add(field.GetValue(thisIndicator));
			}
			if (LookbackMethod != null)
			{
				try
				{
					// The lookback function takes the same arguments; its int result extends the
					// base lookback, and any exception leaves the base value.
					var val = LookbackMethod.Invoke(null, param.ToArray());
					if ((val != null) && (val is int))
						lookback += (int)val;
				}
				catch
				{
				}
			}
			List<object> args = new List<object>();
			// Copies a window reaching lookback bars before Start, e.g. Start 500, End 510,
			// lookback 114 give beg 386, end 509, length 124, and the function runs over indices 0
			// to 123 of it.
			int beg = Math.Max(0, arg.Start - lookback);
			int end = arg.End - 1;
			int length = end - beg + 1;
			args.Add(0);
			args.Add(end - beg);
			if (Inputs.Count == 1)
			{
				var values = new double[length];
				for (int i = beg; i <= end; i++)
					values[i - beg] = arg.Input[i, SeriesOrder.Direct];
				args.Add(values);
			}
			else
				for (int i = 0; i < Inputs.Count; i++)
				{
					// Multi-input names lose their two-character prefix, e.g. inHigh becomes High,
					// and must match one of the five price or volume series.
					var sName = Inputs[i].Substring(2);
					Series s = null;
					if (sName == "Close")
					{
						s = arg.Stock.Close;
					}
					else if (sName == "Open")
					{
						s = arg.Stock.Open;
					}
					else if (sName == "High")
					{
						s = arg.Stock.High;
					}
					else if (sName == "Low")
					{
						s = arg.Stock.Low;
					}
					else if (sName == "Volume")
					{
						s = arg.Stock.Volume;
					}
					if (s == null)
						return null;
					var values = new double[length];
					for (int x = beg; x <= end; x++)
						values[x - beg] = s[x, SeriesOrder.Direct];
					args.Add(values);
				}
			args.AddRange(param);
			// Marks where the out begin index sits so the values the call writes back can be read
			// afterwards.
			int outIndex = args.Count;
			int outBegIndx = 0;
			int outNBElement = 0;
			args.Add(outBegIndx);
			args.Add(outNBElement);
			// Cdl functions take exactly one int[] output; others get one double[] per result,
			// prefilled from the matching result series with NaN left as 0.
			if (Method.Name.StartsWith("Cdl"))
			{
				if (Results.Count != 1)
					return null;
				var values = new int[length];
				args.Add(values);
			}
			else
				for (int i = 0; i < Results.Count; i++)
				{
					var values = new double[length];
					args.Add(values);
					Series s = arg.RArray[i];
					if (s == null)
						continue;
					for (int x = beg; x <= end; x++)
					{
						var val = s[x, SeriesOrder.Direct];
						if (!Double.IsNaN(val))
							values[x - beg] = val;
					}
				}
			var arguments = args.ToArray();
			var ret = Method.Invoke(null, arguments);
			if (ret.ToString() == "Success")
			{
				// MethodInfo.Invoke writes out parameters back into the arguments array; adding
				// beg turns the window-relative begin into a series index, e.g. 13 + 386 = 399.
				begIndx = (int)arguments[outIndex] + beg;
				len = (int)arguments[outIndex + 1];
				return arguments;
			}
			return null;
		}
	}
}
