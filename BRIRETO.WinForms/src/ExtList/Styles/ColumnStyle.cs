/*
 * Bundles the formatter, alignment, colorer, comparer and font styler used to show and sort one
 * column's values of type T. Every constructor and implicit conversion chains into the full
 * constructor, filling missing parts from per-type defaults. Those defaults are built once per T
 * in the static constructor and shared by all styles of that T. MoneyStyle and TimeStyle are
 * preset styles for money and time values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.WinForms.ExtList.Styles {
    public class ColumnStyle<T> {
        public ColumnStyle() : this(DefaultFormatter, DefaultAlign, DefaultColorer, DefaultComparer) { }

        public ColumnStyle(IComparer<T> comparer) : this(DefaultFormatter, DefaultAlign, DefaultColorer, comparer) { }

        public ColumnStyle(Formatter<T> formatter) : this(formatter, DefaultAlign, DefaultColorer, DefaultComparer) { }

        public ColumnStyle(Formatter<T> formatter, IComparer<T> comparer) : this(formatter, DefaultAlign, DefaultColorer, comparer) { }

        public ColumnStyle(HorizontalAlignment align) : this(DefaultFormatter, align, DefaultColorer, DefaultComparer) { }

        public ColumnStyle(Colorer<T> colorer) : this(DefaultFormatter, DefaultAlign, colorer, DefaultComparer) { }

        public ColumnStyle(Colorer<T> colorer, IComparer<T> comparer) : this(DefaultFormatter, DefaultAlign, colorer, comparer) { }

        public ColumnStyle(Formatter<T> formatter, Colorer<T> colorer) : this(formatter, DefaultAlign, colorer, DefaultComparer) { }

        public ColumnStyle(Colorer<T> colorer, IComparer<T> comparer, FontStyler<T> fontStyler) : this(DefaultFormatter, DefaultAlign, colorer, comparer, fontStyler) { }

        public ColumnStyle(Formatter<T> formatter, HorizontalAlignment align, Colorer<T> colorer, IComparer<T> comparer) : this(formatter, align, colorer, comparer, DefaultFontStyler) { }

        /// <summary>
        /// Every other constructor ends here.
        /// </summary>
        public ColumnStyle(Formatter<T> formatter, HorizontalAlignment align, Colorer<T> colorer, IComparer<T> comparer, FontStyler<T> fontStyler) {
            Formatter = formatter;
            Colorer = colorer;
            Align = align;
            Comparer = comparer;
            FontStyler = fontStyler;
        }

        /// <summary>
        /// These static defaults are single shared instances, so any change to one is seen by every
        /// style of the same T that uses it.
        /// </summary>
        public static readonly HorizontalAlignment DefaultAlign;
        public static readonly Colorer<T> DefaultColorer;
        public static readonly Formatter<T> DefaultFormatter;
        public static readonly IComparer<T> DefaultComparer;
        public static readonly FontStyler<T> DefaultFontStyler;

        public Formatter<T> Formatter { get; }
        /// <summary>
        /// Colorer, FontStyler and Comparer can be replaced after construction, while Formatter and
        /// Align are fixed.
        /// </summary>
        public Colorer<T> Colorer { get; set; }
        public FontStyler<T> FontStyler { get; set; }
        public IComparer<T> Comparer { get; set; }
        public HorizontalAlignment Align { get; }

        static ColumnStyle() {
            // Primitives such as int, double, bool and char, plus DateTime and TimeSpan, align
            // right. Others such as decimal, string or enums align left.
            DefaultAlign = typeof(T).IsPrimitive || typeof(T) == typeof(DateTime) || typeof(T) == typeof(TimeSpan) ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            DefaultColorer = new Colorer<T>();
            // The default formatter shows ToString, or an empty string for null.
            DefaultFormatter = new Formatter<T>();

            DefaultComparer = Comparer<T>.Default;
            DefaultFontStyler = new FontStyler<T>();
        }

        /// <summary>
        /// These conversions let a formatter, alignment or colorer be passed directly where a style
        /// is expected.
        /// </summary>
        public static implicit operator ColumnStyle<T>(Formatter<T> formatter) => new ColumnStyle<T>(formatter, DefaultAlign, DefaultColorer, DefaultComparer);

        public static implicit operator ColumnStyle<T>(HorizontalAlignment align) => new ColumnStyle<T>(DefaultFormatter, align, DefaultColorer, DefaultComparer);

        public static implicit operator ColumnStyle<T>(Colorer<T> colorer) => new ColumnStyle<T>(DefaultFormatter, DefaultAlign, colorer, DefaultComparer);
    }

    public class MoneyStyle : ColumnStyle<double> {
        public MoneyStyle() : this(System.Drawing.SystemColors.WindowText) { }

        /// <summary>
        /// "#,0.00" becomes a StringFormatter through Formatter's implicit string conversion, and
        /// the zero color goes to MoneyColorer.
        /// </summary>
        public MoneyStyle(System.Drawing.Color zero) : base("#,0.00", DefaultAlign, new MoneyColorer<double>(zero), DefaultComparer) { }
    }

    public class TimeStyle : ColumnStyle<DateTime> {
        /// <summary>
        /// Uses the shared ShortTimeFormatter singleton, so every TimeStyle formats through the
        /// same instance.
        /// </summary>
        public TimeStyle() : base(Singleton<ShortTimeFormatter>.Instance) { }
    }
}
