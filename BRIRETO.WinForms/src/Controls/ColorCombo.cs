using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Controls
{
    /// <summary>A drop-down list of named colours, each drawn with a swatch; "Custom..." opens the colour dialog.</summary>
    public class ColorCombo : ComboBox
    {
        private const string CustomItem = "Custom...";

        private static readonly Color[] StandardColors = typeof(Color)
            .GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(Color))
            .Select(p => (Color)p.GetValue(null, null))
            .Where(c => c.A == 255)
            .ToArray();

        private int _lastIndex = -1;

        public ColorCombo()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (var color in StandardColors)
                Items.Add(color);
            Items.Add(CustomItem);
        }

        [Browsable(true), DefaultValue(typeof(Color), "Empty")]
        public Color Color
        {
            get => SelectedItem is Color color ? color : Color.Empty;
            set
            {
                if (value.IsEmpty)
                {
                    SelectedIndex = -1;
                    return;
                }
                var index = Items.IndexOf(value);
                if (index < 0)
                {
                    index = Items.Count - 1;
                    Items.Insert(index, value);
                }
                SelectedIndex = index;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedItem as string == CustomItem)
            {
                using (var dialog = new ColorDialog { Color = _lastIndex >= 0 && Items[_lastIndex] is Color c ? c : Color.Black })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        Color = dialog.Color;
                        return;
                    }
                }
                SelectedIndex = _lastIndex;
                return;
            }
            _lastIndex = SelectedIndex;
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                var item = Items[e.Index];
                var textLeft = e.Bounds.Left + 2;
                if (item is Color color)
                {
                    var swatch = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 20, e.Bounds.Height - 5);
                    using (var brush = new SolidBrush(color))
                        e.Graphics.FillRectangle(brush, swatch);
                    e.Graphics.DrawRectangle(SystemPens.WindowText, swatch);
                    textLeft = swatch.Right + 4;
                }
                var text = item is Color named ? (named.IsNamedColor ? named.Name : $"#{named.R:X2}{named.G:X2}{named.B:X2}") : Classes.Resources.Localize(item.ToString());
                TextRenderer.DrawText(e.Graphics, text, e.Font, new Point(textLeft, e.Bounds.Top + 1), e.ForeColor);
            }
            e.DrawFocusRectangle();
        }
    }
}
