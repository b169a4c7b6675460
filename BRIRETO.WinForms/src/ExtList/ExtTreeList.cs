/*
 * Presents a flat sorted list as a collapsible tree. The GetParent delegate supplies each item's
 * parent. CollapsedFilter hides items that sit under a collapsed ancestor. CollapsedComparer
 * orders items so every ancestor comes before its descendants, and siblings follow the configured
 * comparer. Collapse state lives in a dictionary keyed by parent items and is filled as a side
 * effect of filtering, so HasChildren and IsCollapsed reflect only parents met during the last
 * reload. Every toggle or mode switch reloads the source through FilteredExtList, which re-runs
 * Test on each item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRIRETO.Filtering.Filters;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.WinForms.ExtList
{
    /// <summary>
    /// Supports coupling tree items with their parent objects
    /// </summary>
    /// <typeparam name="T">The type of objects</typeparam>
    public class ExtTreeList<T> : ExtList<T>
    {
        private readonly GetParent<T> _getParent;
        private readonly CollapsedFilter<T> _collapsedFilter;
        /// <summary>
        /// Flat-list comparer, captured on the first ShowAsSimpleList switch or built by the column
        /// Sort overload; it is used as-is in simple-list mode and wrapped in CollapsedComparer
        /// otherwise.
        /// </summary>
        private IComparer<T> _originalComparer;
        private bool _showAsSimpleList;

        public ExtTreeList(IComparer<T> comparer, GetParent<T> getParent, bool isDefaultCollapsed) : this(NoFilter, comparer, getParent, isDefaultCollapsed)
        {
        }

        public ExtTreeList(GetParent<T> getParent, bool isDefaultCollapsed) : this(NoFilter, Comparer<T>.Default, getParent, isDefaultCollapsed)
        {
        }

        public ExtTreeList(Filter<T> filter, IComparer<T> comparer, GetParent<T> getParent, bool isDefaultCollapsed) :
            base(filter, comparer)

        {
            _getParent = getParent;
            _collapsedFilter = new CollapsedFilter<T>(_getParent, isDefaultCollapsed);
        }

        public ExtTreeList(Filter<T> filter, IComparer<T> comparer, GetParent<T> getParent, bool isDefaultCollapsed, ListEventActions.ListEventActionDispatcher<T> listEventDispatcher) : base(filter, comparer, listEventDispatcher)
        {
            _getParent = getParent;
            _collapsedFilter = new CollapsedFilter<T>(_getParent, isDefaultCollapsed);
        }


        /// <summary>
        ///  Raise/show child items as a simple list without any kind of visibility filtering.
        /// </summary>
        public bool ShowAsSimpleList
        {
            get { return _showAsSimpleList; }
            set
            {
                _showAsSimpleList = value;
                // The first switch keeps the list's current comparer so that simple-list mode can
                // later restore it.
                if (_originalComparer == null)
                    _originalComparer = Comparer;
                // Reloading first lets Test re-run under the new mode, so the set of loaded items
                // is right before it is re-sorted.
                Reload();
                Sort(value ? _originalComparer : new CollapsedComparer(Comparer, _getParent, GetDepth));
            }
        }

        /// <summary>
        /// Drops every recorded parent without reloading. Until the next Reload, HasChildren
        /// returns false and IsCollapsed throws for every item. After that reload, parents are
        /// registered again with the default state.
        /// </summary>
        public void ForgetCollapsedStates()
        {
            _collapsedFilter.ItemToIsCollapsed.Clear();
        }

        /// <summary>
        /// toggle visibility of child
        /// </summary>
        public void ToggleItem(T item, bool collapsed)
        {
            // Items never met as a parent are ignored by the filter; the reload runs either way.
            _collapsedFilter.ToggleItem(item, collapsed);
            Reload();
        }

        public void ToggleAll(bool collapsed)
        {
            _collapsedFilter.ToggleAll(collapsed);
            Reload();
        }

        /// <summary>
        /// Valid only for items that HasChildren reports true; for any other item the dictionary
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public bool IsCollapsed(T item)
        {
            return _collapsedFilter.IsCollapsed(item);
        }

        /// <summary>
        /// True once the item has been met as some item's parent during filtering; it is not a live
        /// child count.
        /// </summary>
        public bool HasChildren(T item)
        {
            return _collapsedFilter.HasChildren(item);
        }

        protected override bool Test(T item)
        {
            var test = base.Test(item);
            // Raise all as simple list
            if (_showAsSimpleList)
                return test;
            var parent = _getParent(item);
            if (parent == null)
                return test;
            // When the parent passes the base filter, the item's own filter result is ignored and
            // only its ancestors' collapse states decide, so children of a matching parent stay
            // visible while it is expanded. Roots, items whose parent fails the filter and all
            // items in simple-list mode use the base result alone.
            if (!base.Test(parent))
                return test;
            return _collapsedFilter.Test(item);
        }

        public void Sort(Columns.IColumn<T> sortColumn, bool reverse, Columns.IColumn<T> defaultColumn)
        {
            // Builds the flat comparer from the sort column, the default column and the reverse
            // flag, and keeps it for later mode switches. Outside simple-list mode it is wrapped
            // so that parents still precede their children.
            _originalComparer = new Classes.Tools.InverseComparer<T>(
                new Classes.Tools.ChainComparer<T>(sortColumn, defaultColumn), reverse);
            if (ShowAsSimpleList)
                Sort(_originalComparer);
            else
                Sort(new CollapsedComparer(_originalComparer, _getParent, GetDepth));
        }

        /// <summary>
        /// Adds to level the number of x's ancestors that pass the base filter. For C under B under
        /// A with A and B passing, GetLevel(C, 0) is 2; if B fails the filter it is 1.
        /// </summary>
        public int GetLevel(T x, int level)
        {
            var parent = _getParent(x);
            if (parent == null)
                return level;
            var levelAdd = base.Test(parent) ? 1 : 0;
            return GetLevel(parent, level + levelAdd);
        }

        private int GetDepth(T x, int level)
        {
            var parent = _getParent(x);
            return parent == null ? level : GetDepth(parent, level + 1);
        }

        protected override void ChangedAtImpl(int index, T item)
        {
            //Need to override as sorted when item already added and need to update children
            if (_collapsedFilter != null && index >= 0 && _collapsedFilter.ItemToIsCollapsed.ContainsKey(item))
            {
                // For an item already known as a parent, the item and its direct children (matched
                // by the predicate) are repositioned together so the children stay next to it
                // after its sort key changes.
                ChangedAtImpl(index, child => ReferenceEquals(child, item) || _collapsedFilter.IsChildOf(item, child));
                return;
            }

            base.ChangedAtImpl(index, item);
        }

        /// <summary>
        /// Records, per parent item, whether its children are hidden; an entry is created lazily
        /// with the default state the first time an item is met as a parent.
        /// </summary>
        internal class CollapsedFilter<T1> : Filter<T1>
        {
            private readonly GetParent<T1> _getParent;
            private readonly bool _isDefaultCollapsed;

            public readonly IDictionary<T1, bool> ItemToIsCollapsed = new Dictionary<T1, bool>();

            public CollapsedFilter(GetParent<T1> getParent, bool isDefaultCollapsed)
            {
                _getParent = getParent;
                _isDefaultCollapsed = isDefaultCollapsed;
            }

            public override bool Test(T1 item)
            {
                // find theParent with collapsed
                var parent = _getParent(item);
                // Walks up from the parent and returns false at the first collapsed ancestor, so
                // higher ancestors are not registered in that call. Example: with
                // isDefaultCollapsed true, an item whose unseen parent P is met records P as
                // collapsed and is hidden.
                while (parent != null)
                {
                    var optionIsCollapsed = ItemToIsCollapsed.Lookup(parent);
                    if (optionIsCollapsed.IsSome)
                    {
                        if (optionIsCollapsed.ValueUnsafe())
                            return false;
                    }
                    else
                    {
                        ItemToIsCollapsed[parent] = _isDefaultCollapsed;
                        if (_isDefaultCollapsed)
                            return false;
                    }

                    parent = _getParent(parent);
                }

                return true;
            }

            public bool IsCollapsed(T1 item)
            {
                return ItemToIsCollapsed[item];
            }

            public bool HasChildren(T1 item)
            {
                return ItemToIsCollapsed.ContainsKey(item);
            }

            /// <summary>
            /// Checks only the direct parent, by Equals, so grandchildren do not match.
            /// </summary>
            public bool IsChildOf(T1 parent, T1 child)
            {
                var theParent = _getParent(child);
                return theParent != null && theParent.Equals(parent);
            }

            public void ToggleItem(T1 item, bool collapsed)
            {
                if (ItemToIsCollapsed.ContainsKey(item))
                    ItemToIsCollapsed[item] = collapsed;
            }

            public void ToggleAll(bool collapsed)
            {
                // The keys are copied first because assigning through the indexer while
                // enumerating Keys invalidates the enumerator on .NET Framework.
                var keyList = new List<T1>(ItemToIsCollapsed.Keys);
                foreach (var key in keyList)
                    ItemToIsCollapsed[key] = collapsed;
            }
        }

        /// <summary>
        /// Orders tree items so each ancestor precedes its descendants and siblings are ordered by
        /// the wrapped comparer; depth counts every ancestor, filtered or not.
        /// </summary>
        internal class CollapsedComparer : IComparer<T>
        {
            private readonly IComparer<T> _original;
            private readonly GetParent<T> _getParent;
            private readonly Func<T, int, int> _getLevel;

            public CollapsedComparer(IComparer<T> original, GetParent<T> getParent, Func<T, int, int> getLevel)
            {
                _original = original;
                _getParent = getParent;
                _getLevel = getLevel;
            }

            private T GetBack(T x, int stepsback)
            {
                return stepsback == 0 ? x : GetBack(_getParent(x), stepsback - 1);
            }

            /// <summary>
            /// Brings the deeper item up to the shallower one's level and puts an ancestor before
            /// its descendant. It then climbs both chains until they share a parent and compares
            /// those siblings with the original comparer. Example: x at level 2 against root y at
            /// level 0 compares x's root ancestor with y; if that ancestor is y, x sorts after y.
            /// </summary>
            public int Compare(T x, T y)
            {
                var xLevel = _getLevel(x, 0);
                var yLevel = _getLevel(y, 0);

                var commonLevel = Math.Min(xLevel, yLevel);

                var xparent = GetBack(x, xLevel - commonLevel);
                var yparent = GetBack(y, yLevel - commonLevel);

                if (xLevel != yLevel)
                {
                    // if one item is the ancestor of the other, the ancestor goes first
                    if (xparent.Equals(y))
                        return 1;
                    if (yparent.Equals(x))
                        return -1;
                }

                // Stops when the next parents are equal, which leaves xparent and yparent as
                // siblings; when commonLevel reaches 0 they are roots instead.
                while (commonLevel > 0)
                {
                    var xparentN = _getParent(xparent);
                    var yparentN = _getParent(yparent);
                    if (xparentN.Equals(yparentN))
                        break;
                    commonLevel--;
                    xparent = xparentN;
                    yparent = yparentN;
                }

                return _original.Compare(xparent, yparent);
            }
        }
    }
}
