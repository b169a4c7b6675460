using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.Filters;
using JetBrains.Annotations;

namespace BRIRETO.Filtering.Fields
{
    public interface IFieldWrapper<T>
    {
        string Title { get; }

        string FullTitle { get; }

        string TitleTooltip { get; }

        Type Type { get; }

        /// <summary>
        /// Creates a filter on a field whose value coincides with the value of the field on the passed object
        /// </summary>
        /// <param name="item"> Object from which field value would be obtained </param>
        Filter<T> GetFilter(T item);

        /// <summary>
        /// Creates a filter on a field whose value coincides with the value of the field on the passed object
        /// </summary>
        /// <param name="items"> Objects from which field value would be obtained </param>
        Filter<T> GetFilter(IEnumerable<T> items);

        /// <summary>
        /// Add parent field
        /// </summary>
        IFieldWrapper<TParent> GetComposite<TParent>(FieldWrapper<TParent, T> parent);

        Condition<T> CreateCondition(FilterDescriptions.FilterDescription<T> filterDescription);

        /// <summary>
        /// Returns field attached to that metadata
        /// </summary>
        Field<T, TValue> GetField<TValue>();

        /// <summary>
        /// Returns field value as string
        /// </summary>
        string GetString(T item);
    }

    /// <summary>
    /// This class is the wrapper to previously declared field
    /// It allows to initialize fields without supplying it's title and type explicitly
    /// </summary>
    /// <typeparam name="T">Parent type</typeparam>
    /// <typeparam name="TValue">Field's value type</typeparam>
    [PublicAPI]
    public class FieldWrapper<T, TValue> : Field<T, TValue>, IFieldWrapper<T>
    {
        protected readonly Field<T, TValue> Field;

        public FieldWrapper(string title, Field<T, TValue> field) : this(title, field, string.Empty) {
        }

        public FieldWrapper(string title, Func<T, TValue> field) : this(title, field, string.Empty) {
        }

        public FieldWrapper(string title, Func<T, TValue> field, string parent) :this(title, new DelegateField<T, TValue>(t => field(t)), parent) {
        }

        public FieldWrapper(string title, Field<T, TValue> field, string parent) : this(title, string.Empty, field, parent) {
        }

        public FieldWrapper(string title, string titleTooltip, Field<T, TValue> field, string parent) {
            Title = title ?? throw new ArgumentNullException("title");
            TitleTooltip = titleTooltip ?? String.Empty;
            Parent = parent ?? throw new ArgumentNullException("parent");
            Field = field ?? throw new ArgumentNullException("field");
        }

        public override TValue Get(T item) => Field.Get(item);

        /// <summary>
        /// Название
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// Подсказка к названию
        /// </summary>
        public string TitleTooltip { get; }

        /// <summary>
        /// Родитель
        /// </summary>
        public string Parent { get; }

        /// <summary>
        /// Полное название
        /// </summary>
        public string FullTitle => Parent + Title;

        public override string Name => FullTitle;

        [NotNull]
        public Type Type => typeof(TValue);

        /// <summary>
        /// Создает фильтр по полю, значение которого совпадает со значением у поля в переданном объекте
        /// </summary>
        /// <param name="item"> Объект у которого будет получено значение поля </param>
        public Filter<T> GetFilter(T item) => new FieldFilter<T, TValue>(this, (Filter<TValue>)Get(item));

        /// <summary>
        /// Создает фильтр по полю, значение которого совпадает со значением у полей в переданных объекта
        /// </summary>
        /// <param name="items"> Объект у которого будет получено значение поля </param>
        public Filter<T> GetFilter(IEnumerable<T> items) =>
            new FieldFilter<T, TValue>(this,
                new ListFilter<TValue>(
                    items
                        .NotNull()
                        .Select(Get)));

        public virtual IFieldWrapper<TParent> GetComposite<TParent>(
            FieldWrapper<TParent, T> parent) =>
            Field is ThisField<T> ?
                (IFieldWrapper<TParent>)new FieldWrapper<TParent, T>(Title, parent.Field, parent.Parent)
                :
                new CompositeFieldWrapper<TParent, T, TValue>(Title, parent.Field, this, parent.Title + "." + Parent);

        public virtual Condition<T> CreateCondition(FilterDescriptions.FilterDescription<T> filterDescription) => filterDescription.CreateCondition<TValue>(this);

        /// <summary>
        /// Метод для быстрого определения возможности записи выражения в одно поля,
        /// проверяет тип полей на равенство
        /// </summary>
        /// <typeparam name="TValue1"> Тип поля, которое необходимо вернуть </typeparam>
        public virtual Field<T, TValue1> GetField<TValue1>() => typeof(TValue1) == typeof(TValue) ? (Field<T, TValue1>)(object)this : null;

        /// <summary>
        /// Возвращает данные поля в строковом формате
        /// </summary>
        public virtual string GetString(T item) => Get(item)?.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Класс-обертка для составного поля, нужен для инициализации
    /// </summary>
    /// <typeparam name="TParent"> Предок </typeparam>
    /// <typeparam name="T"> В качестве параметра </typeparam>
    /// <typeparam name="TValue"> Тип поля </typeparam>
    [PublicAPI]
    public class CompositeFieldWrapper<TParent, T, TValue> : FieldWrapper<TParent, TValue>
    {
        protected readonly FieldWrapper<T, TValue> InnerFieldWrapper;

        protected readonly Field<TParent, T> ParentField;

        public CompositeFieldWrapper(
            string title,
            Field<TParent, T> parentField,
            FieldWrapper<T, TValue> inner,
            string parent
        ) : base(title, inner.Composite(parentField), parent) {
            InnerFieldWrapper = inner;
            ParentField = parentField;
        }

        public override TValue Get(TParent item) => InnerFieldWrapper.Get(ParentField.Get(item));
    }
}
