/*
 * Wraps a BitArray so every read, write and SetAll takes a lock on that array, which keeps these
 * operations from interleaving across threads.
 */
using System.Collections;

// ReSharper disable InconsistentNaming

namespace BRIRETO.Collections {
    public class SafeBitArray {
        private readonly BitArray _array;

        public SafeBitArray(int length) { _array = new BitArray(length); }
        /// <summary>
        /// Copies the bits of another instance into a new BitArray, so the two never share storage.
        /// </summary>
        public SafeBitArray(SafeBitArray other) { _array = new BitArray(other._array); }
        public bool this[int index] {
            get { return Get(index); }
            set { Set(index, value); }
        }

        public int Count {
            get {
                lock (_array) {
                    return _array.Count;
                }
            }
        }
        
        public bool Get(int index)
        {
        	lock (_array)
			{
				return _array.Get(index);
			}
        }

        public void Set(int index, bool value)
        {
			lock (_array)
			{
				_array.Set(index, value);
			}
        }

        public void SetAll(bool value)
        {
        	lock(_array)
				_array.SetAll(value);
        }
    }
}
