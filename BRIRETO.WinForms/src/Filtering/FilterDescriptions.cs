/*
 * Merges every stored filter description list for T into one list. Filters with no conditions are
 * dropped, and descriptions whose conditions match are deduplicated.
 */
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Classes;
using System.Linq;

namespace BRIRETO.WinForms.Filtering
{
    public static class FilterDescriptions
    {
        public static FilterDescriptionList<T> Get<T>()
        {
            // The conditions check runs before deduplication, so empty filters never take part in
            // the comparison.
            return new FilterDescriptionList<T>(
                UIGlobal.Storage.GetAll<FilterDescriptionList<T>>()

                    .SelectMany(list => list.Filters)

                    .Where(filter => filter.Conditions.Count > 0)

                    .Distinct((description1, description2) =>
                        AreFilterDescriptionsEqual(description1, description2))
                    
                    .ToList());
        }

        private static bool AreFilterDescriptionsEqual<T>(
            FilterDescription<T> description1,
            FilterDescription<T> description2)
        {
            // Two conditions count as the same when their ToString text matches, even if they are
            // different instances or types.
            return EnumerableTExtensions.SetsAreEqual(description1.Conditions, description2.Conditions,
                (condition1, condition2) => condition1.ToString() == condition2.ToString());
        }
    }
}
