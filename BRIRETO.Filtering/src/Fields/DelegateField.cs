/*
 * Turns a pair of read and write callbacks into a field.
 */
using System;

namespace BRIRETO.Filtering.Fields
{
    public class DelegateField<T, TValue> : Field<T, TValue>
    {
        /// <summary>
        /// Used when only a reader is supplied, so any write through such a field throws.
        /// </summary>
        private static readonly WriteCallback NoWriteCallback = (item, value) => throw new Exception("writing not supported");

        private readonly ReadCallback _readCallback;
        private readonly WriteCallback _writeCallback;

        public DelegateField(ReadCallback callback) : this(callback, NoWriteCallback)
        {
        }

        public DelegateField(ReadCallback callback, WriteCallback writecallback)
        {
            this._readCallback = callback;
            this._writeCallback = writecallback;
        }

        public override string Name => base.Name;

        public override TValue Get(T item)
        {
            // A null item reads as default(TValue) without calling the callback.
            if (item == null)
            {
                return default(TValue);
            }
            return this._readCallback(item);
        }

        public override void Set(T item, TValue value)
        {
            // Writes to a null item are skipped without error.
            if (item != null)
            {
                this._writeCallback(item, value);
            }
        }
    }
}
