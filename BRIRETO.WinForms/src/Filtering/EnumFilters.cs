/*
 * Keeps a per-enum-type list of the values allowed in filters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Filtering
{
    public static class EnumFilters
    {
        private static readonly SortedList<string, System.Collections.IEnumerable>
            _limitedEnums = new ();

        public static void RegisterLimitedEnums<TEnum>(IReadOnlyList<TEnum> enums)
        {
            // SortedList.Add throws on a duplicate key, so each enum type can be registered once,
            // through either method.
            _limitedEnums.Add(typeof(TEnum).FullName!, enums);
        }
        
        public static void RegisterExcludedEnums<TEnum>(IReadOnlyList<TEnum> excludedEnums)
        {
            // Registers every value of the enum except the excluded ones.
            RegisterLimitedEnums(GFEnum<TEnum>.GetValues().Except(excludedEnums).ToList());
        }
    }
}
