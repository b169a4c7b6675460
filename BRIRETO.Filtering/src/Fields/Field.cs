using System;
using BRIRETO.Filtering.Filters;
using JetBrains.Annotations;

namespace BRIRETO.Filtering.Fields
{
    /// <summary>
    /// Base abstract field
    /// </summary>
    /// <typeparam name="T"> Parent type </typeparam>
    /// <typeparam name="TValue"> Field type </typeparam>
    [PublicAPI]
    public abstract class Field<T, TValue>
    {
        public delegate TValue ReadCallback(T item);

        public delegate void WriteCallback(T item, TValue value);

        /// <summary>
        /// Abstract filed get method
        /// </summary>
        /// <param name="item"> Item </param>
        public abstract TValue Get(T item);

        /// <summary>
        /// Field name
        /// </summary>
        public virtual string Name => GetType().Name;

        /// <summary>
        /// Field setter
        /// </summary>
        public virtual void Set(T item, TValue value) {
            throw new Exception("Assignment not supported");
        }

        public override string ToString() => Name;

        /// <summary>
        /// Create composite field
        /// </summary>
        public Field<TParent, TValue> Composite<TParent>(Field<TParent, T> parent) =>
            new CompositeField<TParent, T, TValue>(parent, this);

        /// <summary>
        /// Создает делегатное поле
        /// </summary>
        /// <param name="readCallback"> Ссылка на метод для чтения </param>
        public static Field<T, TValue> Create(ReadCallback readCallback) =>
            new DelegateField<T, TValue>(readCallback);

        /// <summary>
        /// Создает делегатное поле
        /// </summary>
        /// <param name="readCallback"> Ссылка на метод для чтения </param>
        /// <param name="writeCallback"> Ссылка на метод для записи </param>
        public static Field<T, TValue> Create(ReadCallback readCallback, WriteCallback writeCallback) =>
            new DelegateField<T, TValue>(readCallback, writeCallback);

        /// <summary>
        /// Cast to converter
        /// </summary>
        /// <param name="field"> Field </param>
        public static implicit operator Converter<T, TValue>(Field<T, TValue> field) => field.Get;

        /// <summary>
        /// Combine two fields
        /// </summary>
        /// <param name="outer"> External field </param>
        /// <param name="inner"> Inner field </param>
        public static Field<T, TValue> Compose<TConnection>(Field<T, TConnection> outer, Field<TConnection, TValue> inner) =>
            new CompositeField<T, TConnection, TValue>(outer, inner);
    }
}
