using System;
using System.Collections.Generic;
using System.Collections;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
    /// <summary>
    /// Represents a list with two types of comparison.
    /// Base comparison compares all items. 
    /// Partial comparison compares items by their properties marked with <see cref="PartialCompareRequiredAttribute"/>.
    /// </summary>
    /// <typeparam name="T">Item type.</typeparam>
    [Serializable]
    public abstract class PartialComparableList<T> : List<T>, IPartialComparable, IComparable
        where T : class, IPartialComparable
    {
        #region Base functionality.
        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>A 32-bit signed integer that indicates the relative order of the comparands.</returns>
        public int CompareTo(object obj)
        {
            return InternalCompareTo(obj);
        }

        /// <summary>
        /// Compares only properties marked with <see cref="PartialCompareRequiredAttribute"/>
        /// with another object of the same type and returns an integer that indicates 
        /// whether the current instance precedes, follows, or occurs in the same position 
        /// in the sort order as the other object.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>A 32-bit signed integer that indicates the relative order of the comparands.</returns>
        public virtual int PartialCompareTo(object obj)
        {
            return InternalCompareTo(obj, true);
        }

        int InternalCompareTo(object obj, bool partialCompare = false)
        {
            if (obj == null) return 1;
            var other = obj as IList<T>;
            if (other == null)
                throw new ArgumentException("Invalid argument type");

            for (int i = 0; i < Math.Min(Count, other.Count); i++)
            {
                int result = partialCompare
                    ? this[i].PartialCompareTo(other[i])
                    : this[i].CompareTo(other[i]);

                if (result != 0)
                    return result;
            }

            return Count.CompareTo(other.Count);
        }
        #endregion
    }
}
