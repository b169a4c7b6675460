/*
 * Holds one condition-creator delegate per pair of item type and column type. The delegates are
 * stored as object so that generic creators of different types can share one list. Create casts
 * them back.
 */
using System.Collections.Generic;
using BRIRETO.Filtering.Conditions;
using BRIRETO.WinForms.ExtList.Columns;

namespace BRIRETO.WinForms.Filtering
{
    public class CustomConditions
    {
        private static readonly SortedList<string, object> _customConditions = new ();
        public delegate ICondition<T>? CustomConditionCreator<T, TCol>(
            ColumnProvider<T>? columnProvider, Column<T, TCol> column);

        public static void Register<T, TCol>(CustomConditionCreator<T, TCol> creator)
        {
            // The key is the two full type names joined, so T = string and TCol = int give
            // "System.StringSystem.Int32". A later registration for the same pair replaces the
            // earlier one.
            _customConditions[typeof(T).FullName + typeof(TCol).FullName] = creator!;
        }
        
        internal static ICondition<T>? Create<T, TCol>(ColumnProvider<T>? columnProvider, Column<T, TCol> column)
        {
            _customConditions.TryGetValue(typeof(T).FullName + typeof(TCol).FullName, out var creatorObject);
            // With no entry the out value is null, the pattern fails, and null is returned.
            if (creatorObject is CustomConditionCreator<T, TCol> creator)
            {
                return creator(columnProvider, column);
            }

            return null;
        }
    }
}
