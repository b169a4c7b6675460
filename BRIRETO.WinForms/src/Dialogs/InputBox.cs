using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Dialogs
{
    /// <summary> Asks for one line of text, or for a choice from a list </summary>
    public class InputBox : DialogBase
    {
        private readonly Label _prompt = new Label { AutoSize = true, Location = new Point(10, 10) };
        private readonly ComboBox _input = new ComboBox { Location = new Point(10, 32), Width = 300, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };

        private InputBox(string title, string prompt, string value, IEnumerable<string> items, bool onlyFromList)
        {
            Text = Resources.Localize(title);
            _prompt.Text = Resources.Localize(prompt);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StoreParameters = false;
            ClientSize = new Size(320, 96);
            var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Location = new Point(154, 64), Size = new Size(75, 23) };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(235, 64), Size = new Size(75, 23) };
            if (items != null)
                _input.Items.AddRange(items.Cast<object>().ToArray());
            else
                _input.DropDownStyle = ComboBoxStyle.Simple;
            if (onlyFromList && _input.Items.Count > 0)
            {
                _input.DropDownStyle = ComboBoxStyle.DropDownList;
                _input.SelectedItem = _input.Items.Contains(value ?? string.Empty) ? value : _input.Items[0];
            }
            else
            {
                if (items == null)
                    _input.Height = 20;
                _input.Text = value ?? string.Empty;
            }
            Controls.AddRange(new Control[] { _prompt, _input, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary> The entered (or chosen) text, null when cancelled </summary>
        public static string ExecuteLocalized(string title, string prompt, string value = "", IEnumerable<string> items = null, bool onlyFromList = false)
        {
            using (var box = new InputBox(title, prompt, value, items, onlyFromList))
                return box.ShowDialog() == DialogResult.OK ? box._input.Text : null;
        }
    }
}
