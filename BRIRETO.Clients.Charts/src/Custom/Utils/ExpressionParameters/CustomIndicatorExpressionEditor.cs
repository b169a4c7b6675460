/*
 * A property-grid editor that edits an indicator's expression parameter in a modal form. EditValue
 * copies the current text into a new TResult and passes that copy, along with the edited
 * CustomIndicator, to the form. It returns the copy, or the untouched old value when the form
 * returns null.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using BRIRETO.Clients.Charts.Custom.Dialogs;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters
{
	class CustomIndicatorExpressionEditor<TResult> : UITypeEditor where TResult : ExpressedParameter, new()
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Because the form edits a copy, a cancelled edit leaves the original parameter as it
			// was. A value that is not an ExpressedParameter makes the Text read here throw.
			var expression = new TResult { Text = (value as ExpressedParameter).Text };
			if (SimpleExpressionEditorForm.Execute(context.Instance as CustomIndicator, expression) == null)
				return value;
			
			return expression;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			base.PaintValue(e);
		}
	}
}
