/*
 * Defines list columns that read a value of type TCol from each row of type T through a field,
 * then format, compare, color and filter that value according to a ColumnStyle. Every Column
 * constructor forwards to the last one, which fills the defaults (empty tooltip and parent,
 * visible by default, width percent 0) and rejects a null style. The style's formatter makes and
 * parses text, its colorer and font styler act on the extracted value, and its comparer orders
 * rows. ThisColumn uses the row itself as the value and sorts null rows last instead of first.
 */
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Styles;

namespace BRIRETO.WinForms.ExtList.Columns
{
    // Колонка для типов, сравнение которых осуществляется стандартными средствами

    public partial class ThisColumn<T> : Column<T, T>
    {
        /// <summary>
        /// Null rows sort after all others here, unlike the base Compare, which puts them first: x
        /// null with y non-null returns 1, and two nulls are equal.
        /// </summary>
        public override int Compare(T x, T y)
        {
            var nullX = x == null;
            var nullY = y == null;
            if (nullX || nullY)
            {
                if (nullX == nullY) return 0;
                else if (nullX) return 1;
                else return -1;
            }
            return base.Compare(x, y);
        }

        /// <summary>
        /// Lets a Colorer be passed where a ThisColumn is expected, building the column from that
        /// colorer.
        /// </summary>
        public static implicit operator ThisColumn<T>(Colorer<T> colorer)
        {
            return new ThisColumn<T>(colorer);
        }
    }


    // Основная колонка

    public class Column<T, TCol> : BRIRETO.Filtering.Fields.FieldWrapper<T, TCol>, IColumn<T>
    {
        public static readonly BRIRETO.Filtering.Fields.Field<T, TCol> NoField = Singleton<BRIRETO.Filtering.Fields.NoField<T, TCol>>.Instance;

        /// <summary>
        /// Constructors without a style argument pass this shared instance on.
        /// </summary>
        public static readonly ColumnStyle<TCol> DefaultStyle = Singleton<ColumnStyle<TCol>>.Instance;

        public readonly ColumnStyle<TCol> Style;

        /// <summary>
        /// Copies every setting, including tooltip, parent, visibility and width, and shares the
        /// same style and field objects.
        /// </summary>
        public Column(Column<T, TCol> copy) : this(copy.Title, copy.TitleTooltip, copy.Style, copy.Field, copy.Parent, copy.VisibleByDefault, copy.WidthPercent) { }

        public Column(string title, BRIRETO.Filtering.Fields.Field<T, TCol>.ReadCallback readCallback) : 
            this(title, BRIRETO.Filtering.Fields.Field<T, TCol>.Create(readCallback)) { }

        public Column(string title, BRIRETO.Filtering.Fields.Field<T, TCol> field) : this(title, DefaultStyle, field) { }

        public Column(string title, BRIRETO.Filtering.Fields.Field<T, TCol>.ReadCallback readCallback, int widthPercent) :
            this(title, DefaultStyle, BRIRETO.Filtering.Fields.Field<T, TCol>.Create(readCallback), widthPercent)
        { }

        public Column(string title, BRIRETO.Filtering.Fields.Field<T, TCol>.ReadCallback readCallback, bool visibleByDefault) :
            this(title, BRIRETO.Filtering.Fields.Field<T, TCol>.Create(readCallback), visibleByDefault)
        { }

        public Column(string title, BRIRETO.Filtering.Fields.Field<T, TCol> field, bool visibleByDefault) :
            this(title, DefaultStyle, field, visibleByDefault) 
        { }

        public Column(string title, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol>.ReadCallback readCallback) : 
            this(title, style, BRIRETO.Filtering.Fields.Field<T, TCol>.Create(readCallback), string.Empty) { }

        public Column(string title, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol> field) : this(title, style, field, string.Empty) { }

        public Column(string title, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol>.ReadCallback readCallback, int widthPercent) :
            this(title, style, BRIRETO.Filtering.Fields.Field<T, TCol>.Create(readCallback), widthPercent) 
        { }

        public Column(string title, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol> field, int widthPercent) :
            this(title, style, field, string.Empty, widthPercent) 
        { }

        public Column(string title, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol>.ReadCallback readCallback, bool visibleByDefault) :
            this(title, style, BRIRETO.Filtering.Fields.Field<T, TCol>.Create(readCallback), visibleByDefault)
        { }

        public Column(string title, string tooltip, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol>.ReadCallback readCallback, bool visibleByDefault) :
            this(title, tooltip, style, BRIRETO.Filtering.Fields.Field<T, TCol>.Create(readCallback), visibleByDefault)
        { }

        public Column(string title, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol> field, bool visibleByDefault) :
            this(title, style, field, string.Empty, visibleByDefault) 
        { }

        public Column(string title, string tooltip, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol> field, bool visibleByDefault) :
            this(title, tooltip, style, field, string.Empty, visibleByDefault) 
        { }

        public Column(string title, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol> field, string parent) : this(title, style, field, parent, true) { }

        public Column(string title, string tooltip, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol> field, string parent) : 
            this(title, tooltip, style, field, parent, true) 
        { }

        public Column(string title, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol> field, string parent, int widthPercent) :
            this(title, style, field, parent, true, widthPercent) 
        { }

        public Column(string title, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol> field, string parent, bool visibleByDefault) : 
            this(title, style, field, parent, visibleByDefault, 0) 
        { }

        public Column(string title, string tooltip, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol> field, string parent, bool visibleByDefault) :
            this(title, tooltip, style, field, parent, visibleByDefault, 0) 
        { }

        public Column(string title, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol> field, string parent, bool visibleByDefault, int widthPercent) : 
            this(title, string.Empty, style, field, parent, visibleByDefault, widthPercent) 
        { }

        /// <summary>
        /// Every other constructor ends here; a null style throws ArgumentNullException because
        /// formatting, coloring and comparing all read Style.
        /// </summary>
        public Column(string title, string tooltip, ColumnStyle<TCol> style, BRIRETO.Filtering.Fields.Field<T, TCol> field, string parent, bool visibleByDefault, int widthPercent) : 
            base(title, tooltip, field, parent)
        {
            VisibleByDefault = visibleByDefault;
            Style = style ?? throw new System.ArgumentNullException(nameof(style));
            WidthPercent = widthPercent;
        }


        /// <summary>
        /// Title and tooltip are trimmed before localization, so padded titles look up the same
        /// resource.
        /// </summary>
        public string LocalizedTitle { get { return Classes.Resources.Localize(Title.Trim()); } }
        public string LocalizedTooltip { get { return Classes.Resources.Localize(TitleTooltip.Trim()); } }



        public int WidthPercent { get; }

        public bool VisibleByDefault { get; }

        public virtual bool Accessible { get { return true; } }

        public override TCol Get(T item) { return Field.Get(item); }
        public override void Set(T item, TCol value) { Field.Set(item, value); }





        /// <summary>
        /// Hands this column to the filter description, which builds the condition for it.
        /// </summary>
        public override BRIRETO.Filtering.Conditions.Condition<T> CreateCondition(BRIRETO.Filtering.FilterDescriptions.FilterDescription<T> filterDescription)
        {
            return filterDescription.CreateCondition(this);
        }

        /// <summary>
        /// Wraps this column together with the predicate in a ConditionalColumn.
        /// </summary>
        public virtual IColumn<T> CreateConditional(System.Predicate<T> predicate)
        {
            return new ConditionalColumn<T, TCol>(this, predicate);
        }

        // Сравнение

        public virtual int Compare(T x, T y)
        {
            // Null rows sort first; otherwise the rows' column values, not the rows, are compared
            // with Style.Comparer, so sort order follows the style.
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            return Style.Comparer.Compare(Get(x), Get(y));
        }

        public bool IsSortable
        {
            get
            {
                // A custom comparer in the style makes any column sortable; with the default
                // comparer, Tools.IsSortableType decides for the value type.
                return Style.Comparer != System.Collections.Generic.Comparer<TCol>.Default
                    || Classes.Tools.IsSortableType<TCol>();
            }
        }

        // Форматирование

        public override string GetString(T item) { return Style.Formatter.Get(Get(item)); }
        /// <summary>
        /// Parses text through the style formatter and stores the result through the field's Set.
        /// </summary>
        public virtual void SetString(T item, string value) { Set(item, Style.Formatter.Parse(value)); }

        /// <summary>
        /// Colors are chosen from the column value, so a MoneyColorer in the style sees the number,
        /// not the row.
        /// </summary>
        public virtual System.Drawing.Color GetColor(T item) { return Style.Colorer.Get(Get(item)); }
        public virtual System.Drawing.Color GetBackColor(T item) { return Style.Colorer.GetBackColor(Get(item)); }

        public virtual FontStyle GetFontStyle(T item) { return Style.FontStyler.Get(Get(item)); }

        public System.Windows.Forms.HorizontalAlignment Align { get { return Style.Align; } }
        /// <summary>
        /// Lazy: each string is formatted only when the sequence is enumerated.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> GetStrings(System.Collections.Generic.IEnumerable<T> items)
        {
            foreach (var item in items) yield return GetString(item);
        }

        /// <summary>
        /// Applies a filter on column values to rows; GetFilter below builds one from a given row's
        /// own column value instead.
        /// </summary>
        public BRIRETO.Filtering.Filters.Filter<T> GetFieldFilter(BRIRETO.Filtering.Filters.Filter<TCol> filter)
        {
            return new BRIRETO.Filtering.Filters.FieldFilter<T, TCol>(this, filter);
        }

        public BRIRETO.Filtering.Filters.Filter<T> GetFilter(T item)
        {
            return new BRIRETO.Filtering.Filters.FieldFilter<T, TCol>(this, Get(item));
        }

        /// <summary>
        /// With a ThisField the value is the row itself, so the outer field already yields it and a
        /// plain Column is built. The style is cast through object to ColumnStyle&lt;T&gt;; if that
        /// cast fails, the null style makes the constructor throw. Otherwise a CompositeColumn
        /// chains the outer field with this column, with parent set to the outer title, a dot, then
        /// this parent: Client and Address give Client.Address.
        /// </summary>
        public IColumn<TOuter> GetComposite<TOuter>(Column<TOuter, T> outer)
        {
            if (Field is BRIRETO.Filtering.Fields.ThisField<T>)
                return new Column<TOuter, T>(Title, TitleTooltip, (object)Style as ColumnStyle<T>, outer.Field, outer.Parent);
            else
                return new CompositeColumn<TOuter, T, TCol>(Title, TitleTooltip, Style, outer.Field, this, outer.Title + "." + Parent);
        }

        /// <summary>
        /// The wrapper keeps tooltip, style, field, parent and visibility; WidthPercent is not
        /// passed on.
        /// </summary>
        public IColumn<T> Rename(string newTitle)
        {
            return new IndirectColumn<T, TCol>(newTitle, this.TitleTooltip, this.Style, this.Field, this, this.Parent, this.VisibleByDefault);
        }
    }
}
