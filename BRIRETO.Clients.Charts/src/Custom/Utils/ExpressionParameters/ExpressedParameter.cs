/*
 * A common base for parameters whose value comes from expression text; subclasses set Text through
 * the protected constructor.
 */
using BRIRETO.Clients.Charts.Expressions;

namespace BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters
{
	public class ExpressedParameter : Expression
	{
		protected ExpressedParameter() {}

		protected ExpressedParameter(string Text) : this()
		{
			this.Text = Text;
		}
	}
}
