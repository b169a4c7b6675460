using System;
using System.Collections.Generic;
using System.Reflection;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
    /// <summary>
    /// Represents a class with two types of comparison.
    /// Base comparison checks all properties. 
    /// Partial comparison checks properties marked with <see cref="PartialCompareRequiredAttribute"/>.
    /// </summary>
    /// <typeparam name="T">Derived class.</typeparam>
    [Serializable]
    public abstract class PartialComparable<T> : IPartialComparable, IComparable, IPartialComparable<T>, IComparable<T>
        where T : class
    {
        const BindingFlags _BindingFlags
            = BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetField | BindingFlags.GetProperty;

        string[] _CompareRequired;
        /// <summary>
        /// Gets properties names for partial comparison.
        /// </summary>
        protected string[] CompareRequired
        {
            get
            {
                if (_CompareRequired == null)
                {
                    var list = new List<string>();
                    foreach (MemberInfo mi in GetType().GetMembers(_BindingFlags))
                    {
                        if (mi.GetCustomAttribute(typeof(PartialCompareRequiredAttribute)) != null)
                            list.Add(mi.Name);
                    }

                    _CompareRequired = list.ToArray();
                }

                return _CompareRequired;
            }
        }

        #region Base functionality.
        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="other">An object to compare with this instance.</param>
        /// <returns>A 32-bit signed integer that indicates the relative order of the comparands.</returns>
        public virtual int CompareTo(T other)
        {
            return InternalCompareTo(other);
        }

        /// <summary>
        /// Compares the current instance with another object that must be of the derived type.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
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
        /// <param name="other">An object to compare with this instance.</param>
        /// <returns>A 32-bit signed integer that indicates the relative order of the comparands.</returns>
        public virtual int PartialCompareTo(T other)
        {
            return InternalCompareTo(other, true);
        }

        /// <summary>
        /// Partial comparison with another object that must be of the derived type.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public virtual int PartialCompareTo(object obj)
        {
            return InternalCompareTo(obj, true);
        }

        int InternalCompareTo(object obj, bool partialCompare = false)
        {
            if (obj == null) return 1;
            var other = obj as T;
            if (other == null)
                throw new ArgumentException("Invalid argument type");

            return partialCompare ? PartialCompareTo(other) : CompareTo(other);
        }

        #region Reflection based comparison.
        int InternalCompareTo(T other, bool partialCompare = false)
        {
            if (other == null) return 1;

            if (partialCompare)
                if (CompareRequired == null || CompareRequired.Length == 0)
                    partialCompare = false;

            foreach (MemberInfo mi in GetType().GetMembers(_BindingFlags))
            {
                if (partialCompare)
                {
                    bool fieldRequired = Array.Exists(CompareRequired,
                        f => String.Compare(f, mi.Name, StringComparison.OrdinalIgnoreCase) == 0);

                    if (!fieldRequired)
                        continue;
                }

                Type t = GetMemberType(mi);
                int result = typeof(IComparable).IsAssignableFrom(t) && t != typeof(string)
                    ? GetValue<IComparable>(mi, this).CompareTo(
                        GetValue<IComparable>(mi, other))
                    : String.Compare(GetValue<string>(mi, this),
                        GetValue<string>(mi, other),
                        StringComparison.CurrentCulture);

                if (result != 0) return result;
            }

            return 0;        
        }

        /// <summary>
        /// Gets value from MemberInfo
        /// </summary>
        /// <typeparam name="TResult">Converts value to this type.</typeparam>
        /// <param name="mi">MemberInfo to get value from.</param>
        /// <param name="obj">Object to get the property or field value from.</param>
        /// <returns>TResult</returns>
        public static TResult GetValue<TResult>(MemberInfo mi, object obj)
            where TResult : class
        {
            if (obj != null) switch (mi.MemberType)
            {
                case MemberTypes.Field:
                    return (mi as FieldInfo).GetValue(obj) as TResult;
                case MemberTypes.Property:
                    return (mi as PropertyInfo).GetValue(obj, null) as TResult;
            }
            return default(TResult);
        }

        /// <summary>
        /// Gets the Type of the given MemberInfo
        /// </summary>
        /// <param name="mi">MemberInfo to get type for.</param>
        /// <returns>Type</returns>
        static Type GetMemberType(MemberInfo mi)
        {
            switch (mi.MemberType)
            {
                case MemberTypes.Field:
                    return (mi as FieldInfo).FieldType;
                case MemberTypes.Property:
                    return (mi as PropertyInfo).PropertyType;
                default:
                    return mi.GetType();
            }
        }
        #endregion

        #endregion
    }
}
