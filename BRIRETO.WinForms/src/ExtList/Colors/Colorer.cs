/*
 * Supplies the text and background colors and font styles that list columns apply to a value.
 * Colorer<T> returns Color.Empty for both colors, and subclasses override Get: FieldColorer reads
 * the color through a wrapped field, while MoneyColorer picks one of three colors by the sign of
 * the value. ColorerFuncs holds the sign lookup that MoneyColorer shares, and FontStyler maps the
 * project's FontStyle flags to System.Drawing.FontStyle.
 */
namespace BRIRETO.WinForms.ExtList.Colors
{
    public static class ColorerFuncs
    {
        public static readonly System.Drawing.Color Default = System.Drawing.SystemColors.WindowText;

        /// <summary>
        /// Ordered negative, zero, positive, so the sign of a comparison plus one indexes it
        /// directly.
        /// </summary>
        static readonly System.Drawing.Color[] DefaultColors = { System.Drawing.Color.Red, System.Drawing.SystemColors.WindowText, System.Drawing.Color.Green };

        /// <summary>
        /// None yields Default; Some is colored by its value with DefaultColors through the
        /// single-argument overload.
        /// </summary>
        public static System.Drawing.Color GetMoneyColor<T>(LanguageExt.Option<T> item)
        {
            return item.Match(
                x2 => GetMoneyColor(x2),
                () => Default);
        }

        public static System.Drawing.Color GetMoneyColor<T>(T item)
        {
            return GetMoneyColor(item, DefaultColors);
        }

        /// <summary>
        /// Compares item with default(T) through Comparer&lt;T&gt;.Default and maps sign -1, 0, 1
        /// to index 0, 1, 2, so colors needs at least three entries. For int, -5 gives index 0,
        /// which is Red with DefaultColors.
        /// </summary>
        public static System.Drawing.Color GetMoneyColor<T>(T item, System.Drawing.Color[] colors)
        {
            return colors[System.Math.Sign(System.Collections.Generic.Comparer<T>.Default.Compare(item, default(T))) + 1];
        }
    }
    
    public class FieldColorer<T> : Colorer<T>
    {
        protected BRIRETO.Filtering.Fields.Field<T, System.Drawing.Color> Field;

        /// <summary>
        /// Wraps the callback in a DelegateField, so Get takes the same field path as the other
        /// constructor.
        /// </summary>
        public FieldColorer(BRIRETO.Filtering.Fields.Field<T, System.Drawing.Color>.ReadCallback callback) 
        { 
            Field = new BRIRETO.Filtering.Fields.DelegateField<T, System.Drawing.Color>(callback); 
        }

        public FieldColorer(BRIRETO.Filtering.Fields.Field<T, System.Drawing.Color> field)
        {
            Field = field;
        }

        public override System.Drawing.Color Get(T item) { return Field.Get(item); }
    }

    public class FontStyler<T> : BRIRETO.Filtering.Fields.Field<T, FontStyle>
    {
        public override FontStyle Get(T item) { return FontStyle.Default; }

        /// <summary>
        /// Tests each flag on its own, so Bold plus Italic sets both bits; Regular is the zero
        /// value in System.Drawing, so the result holds only the flags found.
        /// </summary>
        public static System.Drawing.FontStyle Convert(FontStyle fontStyle)
        {
            var result = System.Drawing.FontStyle.Regular;
            if (0 != (fontStyle & FontStyle.Bold)) result |= System.Drawing.FontStyle.Bold;
            if (0 != (fontStyle & FontStyle.Italic)) result |= System.Drawing.FontStyle.Italic;
            if (0 != (fontStyle & FontStyle.Regular)) result |= System.Drawing.FontStyle.Regular;
            if (0 != (fontStyle & FontStyle.Strikeout)) result |= System.Drawing.FontStyle.Strikeout;
            if (0 != (fontStyle & FontStyle.Underline)) result |= System.Drawing.FontStyle.Underline;
            return result;
        }
    }
    

    public class MoneyColorer<T> : Colorer<T>
    {
        private readonly System.Drawing.Color[] _colors;

        public MoneyColorer(System.Drawing.Color zero) : this(System.Drawing.Color.Green, System.Drawing.Color.Red, zero) { }
        public MoneyColorer() : this(ColorerFuncs.Default) { }
        
        public MoneyColorer(System.Drawing.Color positive, System.Drawing.Color negative, System.Drawing.Color zero)
        {
            // Same negative, zero, positive order that GetMoneyColor indexes by sign.
            _colors = new[] { negative, zero, positive };
        }

        public override System.Drawing.Color Get(T item)
        {
            return ColorerFuncs.GetMoneyColor(item, _colors);
        }
    }

    public class Colorer<T> : BRIRETO.Filtering.Fields.Field<T, System.Drawing.Color>
    {
        public override System.Drawing.Color Get(T item)
        {
            // Base colorer gives Color.Empty for every item; subclasses override Get to give a
            // real color.
            return System.Drawing.Color.Empty;
        }

        public virtual System.Drawing.Color GetBackColor(T item)
        {
            return System.Drawing.Color.Empty;
        }
    }
}
