/*
 * Reads a CategoryAttribute's category text after setting the attribute's non-public "localized"
 * field by reflection, and orders two attributes by that text under current-culture rules.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Reflection;

#endregion

namespace BRIRETO.WinForms.Classes
{
    public class CategoryAttributeExtensions
    {
        /// <summary>
        /// Looked up once; stays null if the field does not exist, in which case GetCategory just
        /// reads Category.
        /// </summary>
        private static readonly FieldInfo _LocalizedField = typeof(CategoryAttribute).GetField("localized", BindingFlags.Instance | BindingFlags.NonPublic);

        public static string GetCategory(CategoryAttribute attribute)
        {
            if (_LocalizedField != null)
            {
                _LocalizedField.SetValue(attribute, true);
            }

            return attribute.Category;
        }

        public static int Compare(CategoryAttribute x, CategoryAttribute y)
        {
            // Two nulls compare equal here, and a null attribute then sorts before any non-null
            // one.
            if (Object.Equals(x, y))
                return 0;

            if (x == null)
                return -1;

            if (y == null)
                return 1;

            return String.Compare(GetCategory(x), GetCategory(y), StringComparison.CurrentCulture);
        }
    }
}
