/*
 * An expression parameter that yields a Series. It can be built from formula text, from an
 * existing Series or from a constant. Each conversion out to a double, an int or a StoredColor
 * evaluates the expression again and uses the resulting series' current Value.
 */
using System.ComponentModel;
using System.Drawing.Design;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters
{
	[Editor(typeof(CustomIndicatorExpressionEditor<ExpressedParameterSeries>), typeof(UITypeEditor))]
	public class ExpressedParameterSeries : ExpressedParameterT<Series>
	{
		public ExpressedParameterSeries() {}

		public ExpressedParameterSeries(string Text) : base(Text) { }

		public ExpressedParameterSeries(Series series): base(series){}

		// Cast ExpressedParameter

		public static implicit operator double(ExpressedParameterSeries expr)
		{
			return expr.Evaluate().Value;
		}

		/// <summary>
		/// This conversion is explicit because it truncates: a Value of 3.7 gives 3.
		/// </summary>
		public static explicit operator int(ExpressedParameterSeries expr)
		{
			return (int)expr.Evaluate().Value;
		}

		public static implicit operator StoredColor(ExpressedParameterSeries expr)
		{
			return new StoredColor((int)expr.Evaluate().Value);
		}

		// Cast string

		public static implicit operator ExpressedParameterSeries(string Text)
		{
			return new ExpressedParameterSeries(Text);
		}

		// Cast Series

		public static implicit operator ExpressedParameterSeries(Series series)
		{
			return new ExpressedParameterSeries(series);
		}

		// Cast Double

		public static implicit operator ExpressedParameterSeries(double d)
		{
			// The constant first goes through Series' own explicit conversion. The resulting
			// parameter then holds a fixed result and needs no compiling.
			return new ExpressedParameterSeries((Series)d);
		}
	}
}
