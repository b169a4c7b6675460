using System;

namespace BRIRETO.Common.Objects
{
    /// <summary>
    /// GenericEventArgs is a generic class which can be subscribed to for event handling.
    /// </summary>
    public class GenericEventArgs<T> : EventArgs
    {
        #region Constructor
        /// <summary>
        /// GenericEventArgs initializes a value of the generic type T.
        /// </summary>
        /// <param name="value"></param>
        public GenericEventArgs(T value)
        {
            _value = default(T);
            _value = value;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Value returns the generic value of type T to the calling event.
        /// </summary>
        public T Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        #endregion
        #region Fields
        private T _value; // Used to store instance of generic object.
        #endregion
    }
}
