using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Controls
{
    /// <summary>One cell of a BarView: a small header over a value.</summary>
    public class BarItem : TableLayoutPanel
    {
        private readonly Label _header = new Label { AutoSize = true, ForeColor = SystemColors.GrayText, Margin = new Padding(0) };
        private readonly Label _value = new Label { AutoSize = true, Margin = new Padding(0) };

        public BarItem()
        {
            AutoSize = true;
            ColumnCount = 1;
            RowCount = 2;
            Margin = new Padding(3);
            Controls.Add(_header, 0, 0);
            Controls.Add(_value, 0, 1);
        }

        public string Header { get => _header.Text; set => _header.Text = value; }
        public string Value { get => _value.Text; set => _value.Text = value; }
        public Font HeaderFont { get => _header.Font; set => _header.Font = value; }
        public Font ValueFont { get => _value.Font; set => _value.Font = value; }

        public Color ValueColor
        {
            get => _value.ForeColor;
            set => _value.ForeColor = value.IsEmpty ? ForeColor : value;
        }
    }
}
