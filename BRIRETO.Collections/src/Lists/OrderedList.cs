/*
 * Keeps the list sorted by sending every search and sort through its own Compare, which forwards
 * to the current comparer, so binary search finds insertion points and matches.
 */
using System.Collections.Generic;

namespace BRIRETO.Collections.Lists
{
    public class OrderedList<T> : List<T>, IComparer<T>
    {
        private IComparer<T> _comparer = Comparer<T>.Default;
        
        public OrderedList() {}

        public OrderedList(IEnumerable<T> list)
            : base(list) => Sort(this);

        public new int Add(T item)
        {
            // A miss returns the complement of the insertion point: adding 4 to [1,3,5] gives -3,
            // whose complement 2 yields [1,3,4,5].
            var indexToInsert = BinarySearch(item, this);

            if (indexToInsert < 0)
            {
                indexToInsert = ~indexToInsert;
            }

            Insert(indexToInsert, item);

            return indexToInsert;
        }

        public new bool Contains(T item) => BinarySearch(item, this) >= 0;

        public new int IndexOf(T item)
        {
            var index = BinarySearch(item, this);

            if (index < 0)
            {
                return index;
            }

            // Binary search may land on any of several equal items, so step back to the first.
            while (index > 0 && Compare(this[index - 1], item) == 0)
            {
                index--;
            }

            return index;
        }

        public new void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        public virtual int Compare(T x, T y) => _comparer.Compare(x, y);

        public void ApplyNewSorting(IComparer<T> comparer)
        {
            // Set before sorting so later searches use the same order as the sort.
            _comparer = comparer;
            Sort(_comparer);
        }
    }
}
