/*
 * Hosts a toolbar quantity editor: a panel with a localized "Qty:" label docked left and a
 * NumericUpDown filling the rest. Value changes are re-raised as Changed, and the typed properties
 * reach the spinner through the panel's first child, falling back to defaults when it is missing.
 */
using BRIRETO.WinForms.Classes;
using System;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Controls
{
    public class ToolQtyEditor : ToolStripControlHost
    {
        static Control CreateControlInstance()
        {
            var panel = new Panel();
            var num = new NumericUpDown() { Value = 1, Minimum = 0, Maximum = 10000, TextAlign = HorizontalAlignment.Right };
            // The spinner is added before the label so it stays at index 0, which the
            // NumericUpDown property relies on.
            panel.Controls.Add(num);

            var label = new Label() { Text = Resources.Localize("Qty:"), TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Dock = DockStyle.Left, AutoSize = false };
            // Width is the measured caption plus 4 pixels; AutoSize is off so this width holds.
            label.Width = TextRenderer.MeasureText(label.Text, label.Font).Width + 4;

            panel.Controls.Add(label);

            num.Left = label.Right + 1;
            num.Dock = DockStyle.Fill;

            panel.PerformLayout();

            return panel;
        }

        public ToolQtyEditor() : base(CreateControlInstance())
        {
            if (IsValid)
                NumericUpDown.ValueChanged += NumericUpDown_ValueChanged;
        }

        void NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown.Maximum = NumericUpDown.Maximum;
            // Forwards the spinner's event args with this host as sender.
            Changed?.Invoke(this, e);
        }

        protected NumericUpDown NumericUpDown => Control?.Controls?[0] as NumericUpDown;
        public bool IsValid => NumericUpDown != null;

        /// <summary>
        /// Without a spinner the getters return -1, 0 and 1. Value truncates the decimal to int,
        /// and NumericUpDown throws ArgumentOutOfRangeException for a Value outside
        /// Minimum..Maximum.
        /// </summary>
        public int Value { get => (int)(NumericUpDown?.Value ?? -1); set { var num = NumericUpDown; if (num != null) num.Value = value; } }
        public int Maximum { get => (int)(NumericUpDown?.Maximum ?? 0); set { var num = NumericUpDown; if (num != null) num.Maximum = value; } }
        public int Increment { get => (int)(NumericUpDown?.Increment ?? 1); set { var num = NumericUpDown; if (num != null) num.Increment = value; } }

        public event EventHandler Changed;

    }
}
