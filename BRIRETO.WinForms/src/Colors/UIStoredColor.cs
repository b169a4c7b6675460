/*
 * Wraps a Color so it can be edited in a property grid and stored as XML by name plus a
 * transparency percentage. Name and Transparency are the serialized members and FullName joins
 * them for display; each setter rewrites the one Color value. A static table built once from the
 * non-system known colors maps ARGB values back to names, so colors created from ARGB can still
 * show a name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using BRIRETO.WinForms.Colors;

namespace BRIRETO.WinForms.Colors
{
    [TypeConverter(typeof(UIStoredColorConverter))]
    [Editor(typeof(UIStoredColorEditor), typeof(UITypeEditor))]
    public class UIStoredColor
    {
        #region Static constructors

        /// <summary>
        /// Known colors sharing an ARGB value overwrite each other, so such a value maps to
        /// whichever name the enum lists last, as with Aqua and Cyan.
        /// </summary>
        private static readonly Dictionary<int, string> _ColorsNames;

        static UIStoredColor()
        {
            _ColorsNames = new Dictionary<int, string>();

            foreach (KnownColor c in Enum.GetValues(typeof(KnownColor)))
            {
                try
                {
                    var color = Color.FromKnownColor(c);

                    if (!color.IsSystemColor)
                        _ColorsNames[color.ToArgb()] = color.Name;
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Constructor

        public UIStoredColor()
        {
            Color = Color.Black;
        }

        public UIStoredColor(Color color)
        {
            Color = color;
        }

        #endregion

        #region Public properties

        public Color Color { get; private set; }

        [XmlSerializable]
        [DefaultValue("Black")]
        [Browsable(false)]
        public string Name
        {
            get
            {
                if (Color.IsNamedColor)
                    return Color.Name;

                // Lookup ignores alpha, so a half-transparent color built from ARGB still reads as
                // its color name.
                int argb = OpaqueColor.ToArgb();

                if (_ColorsNames.ContainsKey(argb))
                    return _ColorsNames[argb];

                // Unnamed colors fall back to hex: "0x" followed by the ARGB digits of Color.Name.
                return "0x" + Color.Name;
            }

            set
            {
                try
                {
                    // Text such as "Red, 50%" sets the color from the first part, then
                    // Transparency from the number after the comma.
                    var parts = value.Split(',');
                    var c = parts[0];
                    Color = (Color)Singleton<ColorConverter>.Instance.ConvertFrom(c);

                    if (parts.Length > 1 && Int32.TryParse(parts[1].Replace("%", "").Trim(), out var a))
                        Transparency = a;
                }
                catch
                {
                    // The second attempt reads the whole text as hex after adding a 0x prefix; if
                    // it also throws, Color keeps its previous value.
                    try
                    {
                        Color = (Color)Singleton<ColorConverter>.Instance.ConvertFrom("0x" + value);
                    }
                    catch
                    {
                    }
                }
            }
        }

        [DefaultValue("Black")]
        [DisplayName("Name")]
        public string FullName
        {
            get
            {
                // The percentage is appended only to named colors, since hex names already include
                // the alpha digits.
                if (ShouldSerializeTransparency() && IsNamed)
                {
                    return Name + ", " + Transparency + "%";
                }

                return Name;
            }

            set { Name = value; }
        }

        [XmlSerializable]
        [DefaultValue(0)]

        public int Transparency
        {
            // Maps alpha 255..0 to 0..100 percent with truncation: A = 128 gives 100 - 50.2 =
            // 49.8, read as 49.
            get { return (int)(100 - Color.A / 2.55); }

            set
            {
                // Values outside 0..100 are ignored, and a transparent color keeps its alpha.
                if (value < 0 || value > 100 || IsTransparent())
                {
                    return;
                }

                // Example: 50 gives alpha (int)127.5 = 127, which reads back as 50.
                Color = Color.FromArgb((int)((100 - value) * 2.55), Color);
            }
        }

        public bool ShouldSerializeTransparency()
        {
            return !IsTransparent() && Transparency > 0;
        }

        private bool IsTransparent()
        {
            return IsTransparent(Color);
        }

        private bool IsTransparent(Color color)
        {
            return color.ToArgb() == 16777215 || color == Color.Transparent;
        }

        public Color OpaqueColor
        {
            // A full-alpha copy used for name lookups; transparent colors stay Color.Transparent.
            get { return IsTransparent() ? Color.Transparent : Color.FromArgb(0xFF, Color); }
        }

        public bool IsNamed
        {
            get { return Color.IsNamedColor || _ColorsNames.ContainsKey(OpaqueColor.ToArgb()); }
        }

        #endregion

        #region Public methods

        public override string ToString()
        {
            return FullName;
        }

        public override bool Equals(object obj)
        {
            var uiStoredColor = obj as UIStoredColor;
            if (uiStoredColor != null)
                return Color == uiStoredColor.Color;

            if (obj is Color)
            {
                var c = (Color)obj;
                return Color == c;
            }

            // Anything else falls back to reference equality.
            return base.Equals(obj);
        }

        /// <summary>
        /// The hash follows Color, so instances that Equals treats as equal hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Color.GetHashCode();
        }

        #endregion
    }
}
