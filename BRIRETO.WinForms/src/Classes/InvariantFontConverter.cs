using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace BRIRETO.WinForms.Classes
{
    /// <summary>Stores a font as text that reads back the same whatever the user's culture.</summary>
    public class InvariantFontConverter : FontConverter
    {
        public new string ConvertToString(object value) => ConvertToString(null, CultureInfo.InvariantCulture, value);

        public new object ConvertFromString(string text) => ConvertFromString(null, CultureInfo.InvariantCulture, text);
    }
}
