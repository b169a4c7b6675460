/*
 * A boolean expression parameter. The Editor attribute routes property-grid edits to the modal
 * expression editor, and the string conversion lets a field be initialised from formula text.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters
{
	[Editor(typeof(CustomIndicatorExpressionEditor<ExpressedParameterBool>), typeof(UITypeEditor))]
	public class ExpressedParameterBool : ExpressedParameterT<bool>
	{
		public ExpressedParameterBool() {}

		public ExpressedParameterBool(string Text) : base(Text) { }

		public static implicit operator ExpressedParameterBool(string Text)
		{
			return new ExpressedParameterBool(Text);
		}
	}

}
