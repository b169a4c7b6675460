/*
 * Wraps a System.Drawing.Color so that it can be written to and read back from text, and edited in
 * a property grid. The type initializer fills a static table that maps the ARGB of every
 * non-system known color to its name; after that the table is only read. Name and FullName turn
 * the color into text such as "Pink, 75%" or a hex value and parse such text back, while
 * Transparency maps the alpha byte to a 0–100 percent scale. Implicit conversions to and from
 * Color, int, uint and double let instances stand in for plain colors. StoredColorEditor shows a
 * modal color dialog and paints a swatch of the value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Color = System.Drawing.Color;
using BRIRETO;

namespace BRIRETO.Clients.Charts.Custom.Colors
{
    /// <summary>
    /// A Color that Can be Serialized
    /// almost (no pun intended) exactly so to System.Drawing.Color
    /// </summary>
    [TypeConverter(typeof(StoredColorConverter))]
    [Editor(typeof(StoredColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class StoredColor
    {
        /// <summary>
        /// Maps an opaque ARGB value to a known color name, so a color that was rebuilt from
        /// numbers can still be written out by name. When two known colors share one ARGB value,
        /// the later one in enum order overwrites the earlier, so only one name survives per value.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<int,string> _ColorsNames;

        /// <summary>
        /// The only instance state; every property, comparison and conversion reads or replaces
        /// this value.
        /// </summary>
        private Color _color;

        #region Constructors
        static StoredColor()
        {

            _ColorsNames = new System.Collections.Generic.Dictionary<int, string>();
            // System colors are skipped because their value depends on the desktop theme, so their
            // ARGB would not map to a stable name. The empty catch drops any entry that fails
            // instead of aborting type initialization.
            foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
            {
                try
                {
                    Color color = Color.FromKnownColor(known);
                    if (!color.IsSystemColor)
                    {
                        _ColorsNames[color.ToArgb()] = color.Name;
                    }
                }
                catch { }
            }
        }


        /// <summary>
        /// The same as the <see cref="System.Drawing.Color.Empty"/>
        /// Property
        /// </summary>
        public readonly Color Empty = Color.Empty;

        /// <summary>
        /// Creates an <see cref="Color"/> with a value
        /// of <see cref="Color.Black"/>
        /// </summary>
        public StoredColor()
        {
            // Matches the DefaultValue("Black") declared on Name and FullName, so a new instance
            // counts as unchanged for serialization.
            this._color = Color.Black;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StoredColor"/>
        /// class using the base Color and adding the possibility to 
        /// serialize it
        /// </summary>
        /// <param name="color"></param>
        public StoredColor(Color color)
        {
            this._color = color;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StoredColor"/>
        /// class using the numeric representation <paramref name="color">color</paramref>;
        /// a value without alpha is taken as opaque
        /// </summary>
        /// <param name="color"></param>
        public StoredColor(int color)
        {
            unchecked
            {
                // A value whose top byte is zero is taken as having no alpha and made opaque. For
                // example, 0x00336699 becomes 0xFF336699. As a result this constructor cannot
                // produce a fully transparent color.
                if ((color & 0xFF000000) == 0)
                {
                    color = ((int)0xff000000) | color;
                }
                this._color = Color.FromArgb(color);
            }            
        }
        #endregion

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [XmlSerializable,
        DefaultValue("Black"),
        Browsable(false)]
        public string Name
        {
            // Known-color instances return their own name. Other colors are looked up by their
            // opaque ARGB, so a red with alpha 128 still reads as "Red" and the alpha is carried
            // by Transparency. Colors with no name fall back to "0x" plus the hex text that
            // Color.Name gives for an unnamed color, and that text includes the alpha.
            get
            {
                if (_color.IsNamedColor)
                {
                    return _color.Name;
                }

                int color = OpaqueColor.ToArgb();
                if (_ColorsNames.ContainsKey(color))
                {
                    return _ColorsNames[color];
                }
                return "0x" + _color.Name;
            }
            set
            {
                try
                {
                    // Text such as "Pink, 75%" is split at the comma. The first part goes through
                    // ColorConverter, and the percent in the second part is applied afterwards, so
                    // it lands on the color that was just parsed. For "Pink, 75%" the alpha
                    // becomes (100-75)*2.55 = 63.75, truncated to 63.
                    var split = value.Split(',');
                    var colorStr = split[0];
                    this._color = (Color)Singleton<ColorConverter>.Instance.ConvertFrom(colorStr);
                    int temp;
                    if (split.Length > 1 &&
                        int.TryParse(split[1].Replace("%", "").Trim(), out temp))
                        this.Transparency = temp;

                }
                catch
                {
                    try
                    {
                        // Fallback for text that the converter rejects, such as bare hex digits:
                        // the whole string is retried with a "0x" prefix. If this attempt also
                        // throws, the exception is swallowed and the previous color stays.
                        this._color = (Color)Singleton<ColorConverter>.Instance.ConvertFrom("0x" + value);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// FullName it the serialized content
        /// that is shown.
        /// Could consist of: 'Pink, 75%' or 'Pink, 100%' or Pink
        /// </summary>
        [DefaultValue("Black"),
        DisplayName("Name")]
        public string FullName
        {
            // A percent suffix is added only to named colors that are partly transparent. Unnamed
            // colors already carry their alpha inside the hex text, so adding the suffix would
            // state the alpha twice. Pink at alpha 63 gives "Pink, 75%".
            get
            {
                if (ShouldSerializeTransparency() && IsNamed)
                    return Name + ", " + Transparency.ToString() + "%";
                else
                        return Name;
            }
            set
            {
                // Parsing is shared with Name, so a FullName string such as "Pink, 75%" restores
                // both the color and its transparency.
                Name = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the color would be painted transparent
        /// </summary>
        /// <value>The transparency number between 0 and 100</value>
        [XmlSerializable,
        DefaultValue(0)]
        public int Transparency
        {
            get 
            {
                unchecked
                {
                    // Alpha 255 gives 0, alpha 0 gives 100, and alpha 128 gives 100 - 50.2 = 49.8,
                    // truncated to 49. Because the result is truncated, a round trip from the
                    // setter holds: 75 becomes alpha 63, which reads back as 75.
                    return (int)(100 - (this._color.A / 2.55));
                }
            }
            set 
            {
                // Values outside 0–100 are ignored. Colors that IsTransparent reports as
                // transparent keep their value, so the Transparent marker is never rebuilt as some
                // other alpha-zero color.
                if (value < 0 || value > 100 || this.IsTransparent())
                    return;

                this._color = Color.FromArgb((int)((100-value) * 2.55), this._color);

            }
        }

        /// <summary>
        /// Follows the component-model ShouldSerialize&lt;Property&gt; pattern, so a zero
        /// transparency is not written out. FullName uses the same test to decide whether to add
        /// the percent suffix.
        /// </summary>
        public bool ShouldSerializeTransparency()
        {
            return !IsTransparent() && Transparency > 0;
        }

        bool IsTransparent()
        {
            return IsTransparent(this._color);
            
        }

        /// <summary>
        /// A color counts as transparent if it equals Color.Transparent or if its ARGB is exactly
        /// 0x00FFFFFF, which is white with alpha zero. Other colors with alpha zero do not count.
        /// </summary>
        bool IsTransparent(Color color)
        {
            return color.ToArgb() == 0xFFFFFF || color == Color.Transparent;
        }

        /// <summary>
        /// Forces alpha to 255 so that name lookups ignore transparency. Transparent colors map to
        /// Color.Transparent instead, so they are not reported as opaque white.
        /// </summary>
        public Color OpaqueColor
        {
            get
            {
                if (!IsTransparent())
                {
                    return Color.FromArgb(255, _color);
                }
                return Color.Transparent;
            }
        }


        /// <summary>
        /// True when the color is a known color or when its opaque ARGB is in the name table.
        /// FullName uses this to decide whether the output is a name that can take a percent
        /// suffix.
        /// </summary>
        public bool IsNamed
        {
            get
            {
                if (this._color.IsNamedColor)
                    return true;
                return _ColorsNames.ContainsKey(OpaqueColor.ToArgb());
            }
        }


        public override string ToString()
        {
            return this.FullName;
        }

        /// <summary>
        /// Updates the RGB.
        /// Which means you can mark it as <see cref="StoredColor.IsTransparent()"/>
        /// and still save it's RGB value.
        /// 
        /// </summary>
        /// <param name="color">The color.</param>
        public void UpdateRGB(Color color)
        {
            // An incoming color with alpha zero sets the stored alpha to zero while the RGB is
            // still replaced below, so the RGB is kept while the color is invisible. Transparency
            // reads 100 only at alpha 0, and in that case alpha 255 is restored before the new RGB
            // is applied, which makes a hidden color visible again.
            if (color.A == 0)
            {
                this.Transparency = 100;
            }
            else if (Transparency == 100)
            {
                this._color = Color.FromArgb(255, this._color);
            }

            // Keeps the current alpha and takes only the RGB from the argument, unless the
            // argument is itself transparent. For example, a stored alpha of 63 and an incoming
            // opaque blue give blue at alpha 63.
            _color = IsTransparent(color) ? 
                        color : 
                        Color.FromArgb(_color.A, color);
             

        }


        #region Implement concepts (Inheritance was trying to be avoided xD)
        /// <summary>
        /// Compares the wrapped Color with another instance or a plain Color. Color equality also
        /// compares name and known-color state, so Color.Red and FromArgb(255, 0, 0) are not equal
        /// here. Any other object falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            StoredColor stored = obj as StoredColor;
            if ((object)stored != null)
                return this._color == (stored)._color;

            if (obj is Color)
            {
                Color color = (Color)obj;
                return this._color == color;
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Uses the same Color as Equals, so equal instances hash alike.
            return this._color.GetHashCode();
        }

        public static implicit operator StoredColor(Color Color)
        {
            return new StoredColor(Color);
        }

        public static implicit operator Color(StoredColor Color)
        {
            // The source must not be null, because the field is read without a check.
            return Color._color;
        }

        /// <summary>
        /// Determines if two <see cref="StoredColor">Colors</see>
        /// are equal
        /// </summary>
        /// <param name="one">A <see cref="StoredColor"/></param>
        /// <param name="two">A <see cref="StoredColor"/></param>
        /// <returns></returns>
        public static bool operator ==(StoredColor one, StoredColor two)
        {
            // Returns true for the same reference, including two nulls. A null left operand with a
            // non-null right operand gives false.
            return ReferenceEquals(one, two) || ((object)one != null && one.Equals(two));
        }


        /// <summary>
        /// Determines if two <see cref="StoredColor">Colors</see>
        /// aren't equal
        /// </summary>
        /// <param name="one">A <see cref="StoredColor"/></param>
        /// <param name="two">A <see cref="StoredColor"/></param>
        /// <returns></returns>
        public static bool operator !=(StoredColor one, StoredColor two)
        {
            return !(one == two);
        }

        /// <summary>
        /// Compares a <see cref="StoredColor"/> with a
        /// <see cref="System.Drawing.Color"/> to see
        /// whether there's a diff between both
        /// </summary>
        /// <param name="one"></param>
        /// <param name="two"></param>
        /// <returns></returns>
        public static bool operator !=(StoredColor one, Color two)
        {
            // These overloads with a Color operand are picked ahead of the implicit conversions.
            // The left operand must not be null.
            return one._color != two;
        }


        /// <summary>
        /// Compares a <see cref="StoredColor"/> with a
        /// <see cref="System.Drawing.Color"/>
        /// to see if they're equal
        /// </summary>
        /// <param name="one"></param>
        /// <param name="two"></param>
        /// <returns></returns>
        public static bool operator ==(StoredColor one, Color two)
        {
            return one._color == two;
        }
        #endregion

        #region Static <<ACHTUNG>> <<BONUS TRACK>> !!! implicit casting
        public static implicit operator StoredColor(int color)
        {
            return new StoredColor(color);
        }

        public static implicit operator StoredColor(uint color)
        {
            // The uint is reinterpreted as int, so 0xFF336699 keeps its alpha byte and becomes
            // opaque through the int constructor.
            return new StoredColor((int) color);
        }

        public static implicit operator StoredColor(double color)
        {
            // The fraction is truncated before the int constructor applies its rule for missing
            // alpha.
            return new StoredColor((int)color);
        }

        public static implicit operator double(StoredColor color)
        {
            // Masks the value to the low 24 bits, so alpha is lost. For example, 0x80FF0000 gives
            // 16711680, and converting that back yields an opaque color.
            return color._color.ToArgb() & 0xFFFFFF;
        }

        public static implicit operator int(StoredColor color)
        {
            // Same 24-bit mask as the double conversion. A semi-transparent color that goes
            // through int and back therefore comes back opaque.
            return color._color.ToArgb() & 0xFFFFFF;
        }
        #endregion

        #region Same as System.Drawing.Color
        /// <summary>
        /// Instance counterparts of the static known colors on Color, so code holding an instance
        /// can reach them. Each call builds a new Color value.
        /// </summary>
        public Color Transparent => Color.FromKnownColor(KnownColor.Transparent);

        public Color AliceBlue => Color.FromKnownColor(KnownColor.AliceBlue);

        public Color AntiqueWhite => Color.FromKnownColor(KnownColor.AntiqueWhite);

        public Color Aqua => Color.FromKnownColor(KnownColor.Aqua);

        public Color Aquamarine => Color.FromKnownColor(KnownColor.Aquamarine);

        public Color Azure => Color.FromKnownColor(KnownColor.Azure);

        public Color Beige => Color.FromKnownColor(KnownColor.Beige);

        public Color Bisque => Color.FromKnownColor(KnownColor.Bisque);

        public Color Black => Color.FromKnownColor(KnownColor.Black);

        public Color BlanchedAlmond => Color.FromKnownColor(KnownColor.BlanchedAlmond);

        public Color Blue => Color.FromKnownColor(KnownColor.Blue);

        public Color BlueViolet => Color.FromKnownColor(KnownColor.BlueViolet);

        public Color Brown => Color.FromKnownColor(KnownColor.Brown);

        public Color BurlyWood => Color.FromKnownColor(KnownColor.BurlyWood);

        public Color CadetBlue => Color.FromKnownColor(KnownColor.CadetBlue);

        public Color Chartreuse => Color.FromKnownColor(KnownColor.Chartreuse);

        public Color Chocolate => Color.FromKnownColor(KnownColor.Chocolate);

        public Color Coral => Color.FromKnownColor(KnownColor.Coral);

        public Color CornflowerBlue => Color.FromKnownColor(KnownColor.CornflowerBlue);

        public Color Cornsilk => Color.FromKnownColor(KnownColor.Cornsilk);

        public Color Crimson => Color.FromKnownColor(KnownColor.Crimson);

        public Color Cyan => Color.FromKnownColor(KnownColor.Cyan);

        public Color DarkBlue => Color.FromKnownColor(KnownColor.DarkBlue);

        public Color DarkCyan => Color.FromKnownColor(KnownColor.DarkCyan);

        public Color DarkGoldenrod => Color.FromKnownColor(KnownColor.DarkGoldenrod);

        public Color DarkGray => Color.FromKnownColor(KnownColor.DarkGray);

        public Color DarkGreen => Color.FromKnownColor(KnownColor.DarkGreen);

        public Color DarkKhaki => Color.FromKnownColor(KnownColor.DarkKhaki);

        public Color DarkMagenta => Color.FromKnownColor(KnownColor.DarkMagenta);

        public Color DarkOliveGreen => Color.FromKnownColor(KnownColor.DarkOliveGreen);

        public Color DarkOrange => Color.FromKnownColor(KnownColor.DarkOrange);

        public Color DarkOrchid => Color.FromKnownColor(KnownColor.DarkOrchid);

        public Color DarkRed => Color.FromKnownColor(KnownColor.DarkRed);

        public Color DarkSalmon => Color.FromKnownColor(KnownColor.DarkSalmon);

        public Color DarkSeaGreen => Color.FromKnownColor(KnownColor.DarkSeaGreen);

        public Color DarkSlateBlue => Color.FromKnownColor(KnownColor.DarkSlateBlue);

        public Color DarkSlateGray => Color.FromKnownColor(KnownColor.DarkSlateGray);

        public Color DarkTurquoise => Color.FromKnownColor(KnownColor.DarkTurquoise);

        public Color DarkViolet => Color.FromKnownColor(KnownColor.DarkViolet);

        public Color DeepPink => Color.FromKnownColor(KnownColor.DeepPink);

        public Color DeepSkyBlue => Color.FromKnownColor(KnownColor.DeepSkyBlue);

        public Color DimGray => Color.FromKnownColor(KnownColor.DimGray);

        public Color DodgerBlue => Color.FromKnownColor(KnownColor.DodgerBlue);

        public Color Firebrick => Color.FromKnownColor(KnownColor.Firebrick);

        public Color FloralWhite => Color.FromKnownColor(KnownColor.FloralWhite);

        public Color ForestGreen => Color.FromKnownColor(KnownColor.ForestGreen);

        public Color Fuchsia => Color.FromKnownColor(KnownColor.Fuchsia);

        public Color Gainsboro => Color.FromKnownColor(KnownColor.Gainsboro);

        public Color GhostWhite => Color.FromKnownColor(KnownColor.GhostWhite);

        public Color Gold => Color.FromKnownColor(KnownColor.Gold);

        public Color Goldenrod => Color.FromKnownColor(KnownColor.Goldenrod);

        public Color Gray => Color.FromKnownColor(KnownColor.Gray);

        public Color Green => Color.FromKnownColor(KnownColor.Green);

        public Color GreenYellow => Color.FromKnownColor(KnownColor.GreenYellow);

        public Color Honeydew => Color.FromKnownColor(KnownColor.Honeydew);

        public Color HotPink => Color.FromKnownColor(KnownColor.HotPink);

        public Color IndianRed => Color.FromKnownColor(KnownColor.IndianRed);

        public Color Indigo => Color.FromKnownColor(KnownColor.Indigo);

        public Color Ivory => Color.FromKnownColor(KnownColor.Ivory);

        public Color Khaki => Color.FromKnownColor(KnownColor.Khaki);

        public Color Lavender => Color.FromKnownColor(KnownColor.Lavender);

        public Color LavenderBlush => Color.FromKnownColor(KnownColor.LavenderBlush);

        public Color LawnGreen => Color.FromKnownColor(KnownColor.LawnGreen);

        public Color LemonChiffon => Color.FromKnownColor(KnownColor.LemonChiffon);

        public Color LightBlue => Color.FromKnownColor(KnownColor.LightBlue);

        public Color LightCoral => Color.FromKnownColor(KnownColor.LightCoral);

        public Color LightCyan => Color.FromKnownColor(KnownColor.LightCyan);

        public Color LightGoldenrodYellow => Color.FromKnownColor(KnownColor.LightGoldenrodYellow);

        public Color LightGreen => Color.FromKnownColor(KnownColor.LightGreen);

        public Color LightGray => Color.FromKnownColor(KnownColor.LightGray);

        public Color LightPink => Color.FromKnownColor(KnownColor.LightPink);

        public Color LightSalmon => Color.FromKnownColor(KnownColor.LightSalmon);

        public Color LightSeaGreen => Color.FromKnownColor(KnownColor.LightSeaGreen);

        public Color LightSkyBlue => Color.FromKnownColor(KnownColor.LightSkyBlue);

        public Color LightSlateGray => Color.FromKnownColor(KnownColor.LightSlateGray);

        public Color LightSteelBlue => Color.FromKnownColor(KnownColor.LightSteelBlue);

        public Color LightYellow => Color.FromKnownColor(KnownColor.LightYellow);

        public Color Lime => Color.FromKnownColor(KnownColor.Lime);

        public Color LimeGreen => Color.FromKnownColor(KnownColor.LimeGreen);

        public Color Linen => Color.FromKnownColor(KnownColor.Linen);

        public Color Magenta => Color.FromKnownColor(KnownColor.Magenta);

        public Color Maroon => Color.FromKnownColor(KnownColor.Maroon);

        public Color MediumAquamarine => Color.FromKnownColor(KnownColor.MediumAquamarine);

        public Color MediumBlue => Color.FromKnownColor(KnownColor.MediumBlue);

        public Color MediumOrchid => Color.FromKnownColor(KnownColor.MediumOrchid);

        public Color MediumPurple => Color.FromKnownColor(KnownColor.MediumPurple);

        public Color MediumSeaGreen => Color.FromKnownColor(KnownColor.MediumSeaGreen);

        public Color MediumSlateBlue => Color.FromKnownColor(KnownColor.MediumSlateBlue);

        public Color MediumSpringGreen => Color.FromKnownColor(KnownColor.MediumSpringGreen);

        public Color MediumTurquoise => Color.FromKnownColor(KnownColor.MediumTurquoise);

        public Color MediumVioletRed => Color.FromKnownColor(KnownColor.MediumVioletRed);

        public Color MidnightBlue => Color.FromKnownColor(KnownColor.MidnightBlue);

        public Color MintCream => Color.FromKnownColor(KnownColor.MintCream);

        public Color MistyRose => Color.FromKnownColor(KnownColor.MistyRose);

        public Color Moccasin => Color.FromKnownColor(KnownColor.Moccasin);

        public Color NavajoWhite => Color.FromKnownColor(KnownColor.NavajoWhite);

        public Color Navy => Color.FromKnownColor(KnownColor.Navy);

        public Color OldLace => Color.FromKnownColor(KnownColor.OldLace);

        public Color Olive => Color.FromKnownColor(KnownColor.Olive);

        public Color OliveDrab => Color.FromKnownColor(KnownColor.OliveDrab);

        public Color Orange => Color.FromKnownColor(KnownColor.Orange);

        public Color OrangeRed => Color.FromKnownColor(KnownColor.OrangeRed);

        public Color Orchid => Color.FromKnownColor(KnownColor.Orchid);

        public Color PaleGoldenrod => Color.FromKnownColor(KnownColor.PaleGoldenrod);

        public Color PaleGreen => Color.FromKnownColor(KnownColor.PaleGreen);

        public Color PaleTurquoise => Color.FromKnownColor(KnownColor.PaleTurquoise);

        public Color PaleVioletRed => Color.FromKnownColor(KnownColor.PaleVioletRed);

        public Color PapayaWhip => Color.FromKnownColor(KnownColor.PapayaWhip);

        public Color PeachPuff => Color.FromKnownColor(KnownColor.PeachPuff);

        public Color Peru => Color.FromKnownColor(KnownColor.Peru);

        public Color Pink => Color.FromKnownColor(KnownColor.Pink);

        public Color Plum => Color.FromKnownColor(KnownColor.Plum);

        public Color PowderBlue => Color.FromKnownColor(KnownColor.PowderBlue);

        public Color Purple => Color.FromKnownColor(KnownColor.Purple);

        public Color Red => Color.FromKnownColor(KnownColor.Red);

        public Color RosyBrown => Color.FromKnownColor(KnownColor.RosyBrown);

        public Color RoyalBlue => Color.FromKnownColor(KnownColor.RoyalBlue);

        public Color SaddleBrown => Color.FromKnownColor(KnownColor.SaddleBrown);

        public Color Salmon => Color.FromKnownColor(KnownColor.Salmon);

        public Color SandyBrown => Color.FromKnownColor(KnownColor.SandyBrown);

        public Color SeaGreen => Color.FromKnownColor(KnownColor.SeaGreen);

        public Color SeaShell => Color.FromKnownColor(KnownColor.SeaShell);

        public Color Sienna => Color.FromKnownColor(KnownColor.Sienna);

        public Color Silver => Color.FromKnownColor(KnownColor.Silver);

        public Color SkyBlue => Color.FromKnownColor(KnownColor.SkyBlue);

        public Color SlateBlue => Color.FromKnownColor(KnownColor.SlateBlue);

        public Color SlateGray => Color.FromKnownColor(KnownColor.SlateGray);

        public Color Snow => Color.FromKnownColor(KnownColor.Snow);

        public Color SpringGreen => Color.FromKnownColor(KnownColor.SpringGreen);

        public Color SteelBlue => Color.FromKnownColor(KnownColor.SteelBlue);

        public Color Tan => Color.FromKnownColor(KnownColor.Tan);

        public Color Teal => Color.FromKnownColor(KnownColor.Teal);

        public Color Thistle => Color.FromKnownColor(KnownColor.Thistle);

        public Color Tomato => Color.FromKnownColor(KnownColor.Tomato);

        public Color Turquoise => Color.FromKnownColor(KnownColor.Turquoise);

        public Color Violet => Color.FromKnownColor(KnownColor.Violet);

        public Color Wheat => Color.FromKnownColor(KnownColor.Wheat);

        public Color White => Color.FromKnownColor(KnownColor.White);

        public Color WhiteSmoke => Color.FromKnownColor(KnownColor.WhiteSmoke);

        public Color Yellow => Color.FromKnownColor(KnownColor.Yellow);

        public Color YellowGreen => Color.FromKnownColor(KnownColor.YellowGreen);

        /// <summary>
        /// Each factory passes straight through to the matching static Color method and does not
        /// change this instance.
        /// </summary>
        public Color FromArgb(int argb)
        {
            return Color.FromArgb(argb);
        }
        public Color FromArgb(int alpha, int red, int green, int blue)
        {
            return Color.FromArgb(alpha, red, green, blue);
        }
        public Color FromArgb(int alpha, Color baseColor)
        {
            return Color.FromArgb(alpha, baseColor);
        }
        public Color FromArgb(int red, int green, int blue)
        {
            return Color.FromArgb(red, green, blue);
        }
        public Color FromKnownColor(KnownColor color)
        {
            return Color.FromKnownColor(color);
        }
        public Color FromName(string name)
        {
            return Color.FromName(name);
        }
        #endregion
 
    }



        /// <summary>
        /// Property-grid editor tied to StoredColor by the Editor attribute on that class.
        /// </summary>
        class StoredColorEditor : UITypeEditor
        {
            
            /// <summary>
            /// Container for a list of custom colors kept as ints. The array starts empty instead
            /// of null.
            /// </summary>
            [XmlSerializable]
            public class CustomColorConfig
            {
                public int[] Colors = new int[0];
            }
                
            /// <summary>
            /// A static field, so every editor instance shares the same configuration.
            /// </summary>
            public static CustomColorConfig CustomColors = new CustomColorConfig();

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {                
                // Modal style makes the property grid show a button that opens the dialog, in
                // place of a drop-down.
                return UITypeEditorEditStyle.Modal;
            }

            public override object EditValue(ITypeDescriptorContext context,
                IServiceProvider provider, object value)
            {
                // The dialog is disposed when EditValue returns, whether or not the user confirms.
                using (var dialog = new CustomColorDialog() { FullOpen = true })
                {
                    var color = value as StoredColor;
                    // The dialog starts from the current value, whether that value is a
                    // StoredColor or a plain Color. Any other value leaves the dialog's default
                    // color.
                    if ((object)color != null)
                    {
                        dialog.Color = (Color)color;
                    }
                    else if (value is Color)
                    {
                        Color color2 = (Color)value;
                        dialog.Color = color2;
                    }

                    // On OK a new StoredColor is returned, so the grid sees a changed value. On
                    // cancel the original object is returned unchanged.
                    return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK
                        ? new StoredColor(dialog.Color)
                        : value;
                }
            }

            public override bool GetPaintValueSupported(ITypeDescriptorContext context)
            {
                // Returning true makes the grid call PaintValue to draw a swatch beside the text.
                return true;
            }

            public override void PaintValue(PaintValueEventArgs e)
            {
                // Only StoredColor values are painted. A plain Color leaves the swatch empty.
                if (e.Value is StoredColor)
                {
                    var stored = e.Value as StoredColor;
                    new PaintValueEventArgs(e.Context, stored, e.Graphics, e.Bounds);
                    // The brush uses the full color including alpha, so a partly transparent color
                    // shows as a lighter swatch over the grid background.
                    using (System.Drawing.SolidBrush br = new System.Drawing.SolidBrush((Color)stored))
                        e.Graphics.FillRectangle(br, e.Bounds);
                }
            }
        }
}
