/*
 * A numeric expression parameter that can be edited in the property grid and created from formula
 * text.
 */
using System.ComponentModel;
using System.Drawing.Design;
using BRIRETO.Clients.Charts.Custom.Colors;

namespace BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters
{
	[Editor(typeof(CustomIndicatorExpressionEditor<ExpressedParameterDouble>), typeof(UITypeEditor))]
	public class ExpressedParameterDouble : ExpressedParameterT<double>
	{
		public ExpressedParameterDouble() {}
		public ExpressedParameterDouble(string Text) : base(Text) { }

		public static implicit operator ExpressedParameterDouble(string Text)
		{
			return new ExpressedParameterDouble(Text);
		}

		/// <summary>
		/// The expression is evaluated through the double conversion and truncated to int, so 255.9
		/// gives StoredColor 255.
		/// </summary>
		public static implicit operator StoredColor(ExpressedParameterDouble expr)
		{
			return new StoredColor((int)(double)expr);
		}

	}

}
