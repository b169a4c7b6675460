/*
 * Stores a font as family name, size and style so designers and XML storage can edit it, and
 * builds the GDI+ Font only when it is read. Any setter that changes a value clears the cached
 * Font, so the next read rebuilds it. If building fails, it falls back to the generic sans-serif
 * family with a style that family supports. Implicit conversions and comparison against Font let
 * it stand in for a Font, while equality and hashing use the ToString text.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;

namespace BRIRETO.WinForms.Classes
{
    [TypeConverter(typeof(StoredFontConverter))]
    [Editor(typeof(StoredFontEditor), typeof(UITypeEditor))]
    public class UIStoredFont
    {
        #region Inits

        private Font _font;

        private FontStyle _style;

        public UIStoredFont() : this(FontFamily.GenericSansSerif.Name, 7) { }

        public UIStoredFont(string family, float emSize)
            : this(family, emSize, FontStyle.Regular) { }

        private string _family = string.Empty;
        private float _size = 7f;

        public UIStoredFont(string family, float emSize, FontStyle style)
        {
            _family = family;
            // The constructor skips the Size setter, so a negative size is made positive (-9
            // becomes 9), and sizes of 1 or less are kept here.
            _size = Math.Abs(emSize);
            this._style = style;
        }

        /// <summary>
        /// The values are copied through the setters. A source font of size 1 or less therefore
        /// leaves the field's initial size of 7.
        /// </summary>
        public UIStoredFont(Font font)
        {
            Font = font;
        }
        #endregion

        [Browsable(false)]
        public Font Font
        {
            get
            {
                if(_font == null)
                {
                    try
                    {
                        _font = new Font(Family, Size, Style);
                    }
                    catch(Exception)
                    {
                        _family = FontFamily.GenericSansSerif.Name;
                        if(!FontFamily.GenericSansSerif.IsStyleAvailable(_style))
                            _style = FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Regular) ?
                                FontStyle.Regular : FontStyle.Italic;
                        _font = new Font(Family, Size, Style);
                    }
                }
                return _font;
            }
            set
            {
                // The Font passed in is not kept; only its three values are, and a new Font is
                // built on the next read if any of them changed.
                Family = value.FontFamily.Name;
                Size = value.Size;
                Style = value.Style;
            }
        }

        [XmlSerializable]
        [Description("Family of font"),
        DisplayName("Family"),
        DefaultValue("Microsoft Sans Serif"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Editor(typeof(FontNameEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(FontFamilyConverter))]
        public string Family
        {
            get { return _family; }
            set
            {
                if(_family != value)
                {
                    _family = value;
                    _font = null;
                }
            }
        }

        [XmlSerializable]
        [Description("Size of font"),
        DisplayName("Size"),
        DefaultValue(7)]
        public float Size
        {
            get { return _size; }
            set
            {
                // Sizes of 1 or less are silently ignored, so 0.5 keeps the previous size.
                if(_size != value && value > 1f)
                {
                    _size = value;
                    _font = null;
                }
            }
        }

        [XmlSerializable]
        [Description("Extended styles of font"),
        DisplayName("Style"),
        DefaultValue(typeof(FontStyle), "Regular"),
        TypeConverter(typeof(LocalizedEnumConverter))]
        public FontStyle Style
        {
            get { return _style; }
            set
            {
                if(_style != value)
                {
                    _style = value;
                    _font = null;
                }
            }
        }

        public override string ToString()
        {
            // Produces text such as "Arial,9,Bold". The size is formatted in the current culture,
            // so a decimal size may add another comma.
            return String.Format("{0},{1},{2}", Family, Size, Style);
        }

        public static implicit operator UIStoredFont(Font Font)
        {
            return Font == null ? null : new UIStoredFont(Font);
        }

        public static implicit operator Font(UIStoredFont Font)
        {
            return ReferenceEquals(Font, null) ? null : Font.Font;
        }

        public static bool operator !=(UIStoredFont one, Font two)
        {
            return !(one == two);
        }

        public static bool operator ==(UIStoredFont one, Font two)
        {
            // A null Font never compares equal, so != returns true for it.
            return two == null ? false :
              one._family == two.FontFamily.Name && one._size == two.Size && one._style == two.Style;
        }

        public UIStoredFont Clone()
        {
            // Copying goes through the setters, so a size of 1 or less becomes the default 7 in
            // the clone.
            return new UIStoredFont { Family = Family, Size = Size, Style = Style };
        }

        public override bool Equals(object obj)
        {
            // Two objects compare equal whenever their ToString texts match, which also holds for
            // a non-font object that prints the same text.
            return ToString().Equals(obj.ToString());
        }
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
