/*
 * A list of Timed items kept in ascending Time order. Add merges another ordered batch and reports
 * how it changed this list: appended at the end, last item updated, or inserted. The binary-search
 * helpers find the boundaries of the overlapping span. Every method assumes both lists are already
 * sorted by Time.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Utils {
    public class TimedList<T> : List<T> where T : Timed, IAssignable<T> {
        /// <summary>
        /// Cases are checked in this order: either list empty; a batch at or after our last time; a
        /// batch wholly before our first time; then an overlap. For the overlap, the items strictly
        /// inside the batch's time range are replaced by the batch.
        /// </summary>
        public DataChangedMode Add(TimedList<T> another) {
            if (another.Count == 0) {
                return DataChangedMode.None;
            }
            if (Count == 0) {
                base.AddRange(another);
                return DataChangedMode.Insert;
            }

            if (Last <= another.First) {
                // When the first incoming time equals our last time, that item's data is copied
                // into our last item. It is then removed from the batch, so the caller's list is
                // changed.
                if (Last == another.First) {
                    //update current item
                    this[Count - 1].Assign(another[0]);
                    if (another.Count == 1) return DataChangedMode.UpdateLast;
                    another.RemoveAt(0);
                }

                base.AddRange(another);
                return DataChangedMode.AddTrail;
            }

            if (another.Last < First) {
                base.InsertRange(0, another);
                return DataChangedMode.Insert;
            }

            // Example with our times [1,2,3,4,5] and a batch of [2,3]: start is 0 and stop is 3.
            // Items 2 and 3 are removed and the batch is inserted at index 1, giving
            // [1,2',3',4,5].
            int start = IndexOfLesser(another.First);
            int stop = IndexOfGreater(another.Last);
            RemoveRange(start + 1, stop - start - 1);
            InsertRange(start + 1, another);
            return DataChangedMode.Insert;
        }

        /// <summary>
        /// First and Last index the list directly, so they throw on an empty list. Add checks Count
        /// before using them.
        /// </summary>
        public DateTime First => this[0].Time;

        public DateTime Last => this[Count - 1].Time;

        /// <summary>
        /// A standard binary search on Time. It returns a matching index (any one of the
        /// duplicates) or the complement of the insertion point. Example with [1,3,5] and value 4:
        /// the search ends with low=2 and returns ~2.
        /// </summary>
        public int BinarySearch(DateTime value) {
            int start = 0;
            int count = base.Count;
            int low = start;
            int high = start + count - 1;
            while (low <= high) {
                int comparison;
                int index = low + ((high - low) >> 1);
                comparison = this[index].Time.CompareTo(value);
                if (comparison == 0) {
                    return index;
                }

                if (comparison < 0) {
                    low = index + 1;
                } else {
                    high = index - 1;
                }
            }

            return ~low;
        }

        /// <summary>
        /// Returns the first index whose Time is greater than dt, or Count if there is none. For
        /// [1,3,5] and dt 4 this is 2. For dt 3, the match at 1 steps forward to 2.
        /// </summary>
        public int IndexOfGreater(DateTime dt) {
            int binSearch = BinarySearch(dt);
            if (binSearch > -1) {
                while (binSearch < Count && dt == this[binSearch].Time) {
                    ++binSearch;
                }
                return binSearch;
            }
            return ~binSearch;
        }

        /// <summary>
        /// Returns the last index whose Time is less than dt, or -1 if there is none. For [1,3,5]
        /// and dt 4 this is 1. For dt 1, the match at 0 steps back to -1.
        /// </summary>
        public int IndexOfLesser(DateTime dt) {
            int binSearch = BinarySearch(dt);
            if (binSearch > -1) {
                while (binSearch >= 0 && dt == this[binSearch].Time) {
                    binSearch--;
                }
                return binSearch;
            }
            return ~binSearch - 1;
        }
    }
}
