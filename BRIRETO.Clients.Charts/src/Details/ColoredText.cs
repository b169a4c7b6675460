/*
 * Pairs a text with a background colour; SimpleText wraps a single pair in a one-element array.
 */
using System.Drawing;

namespace BRIRETO.Clients.Charts.Details
{
    public struct ColoredText
    {
        public string Text;
        public Color BackColor;

        public ColoredText(string text, Color backColor)
        {
            Text = text;
            BackColor = backColor;
        }

        public static ColoredText[] SimpleText(string text, Color color)
        {
            return new[] { new ColoredText(text, color) };
        }
    }
}
