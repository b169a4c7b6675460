/*
 * Edits the expression of a custom indicator's expression input (for example "SMA(Close, 10)")
 * in the expression editor, checked against the indicator; Execute returns the edited expression,
 * or null when cancelled.
 */
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.Custom.Dialogs
{
    internal class SimpleExpressionEditorForm : DialogBase
    {
        private readonly ExpressionControl _editor = new ExpressionControl { Location = new Point(12, 12), Size = new Size(396, 120) };

        private SimpleExpressionEditorForm(CustomIndicator indicator, Expression expression)
        {
            Text = Resources.Localize("Expression");
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ClientSize = new Size(420, 180);
            _editor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            _editor.Calculator = new CustomIndicatorCalculator(indicator);
            _editor.Expression = expression;
            var ok = new Button { Text = Resources.Localize("OK"), Location = new Point(252, 144), Width = 75, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(333, 144), Width = 75, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            ok.Click += (s, e) =>
            {
                if (_editor.Check()) DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { _editor, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public static Expression Execute(CustomIndicator indicator, Expression expression)
        {
            using (var form = new SimpleExpressionEditorForm(indicator, expression))
                return form.ShowDialog() == DialogResult.OK ? expression : null;
        }
    }
}
