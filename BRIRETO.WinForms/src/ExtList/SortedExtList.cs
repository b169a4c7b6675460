/*
 * Keeps items in a SortedTree ordered by a comparer, plus a dictionary from each item to its tree
 * node, so lookups, IndexOf and removal need no scan. Every mutation must run on the thread that
 * created the list. After each mutation a check throws if the dictionary and the tree hold
 * different counts. Items are dictionary keys, so they must be non-null and unique under Equals
 * and GetHashCode. Changes are reported with the affected positions, while bulk operations raise
 * one list-wide notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BRIRETO.Collections.Tree;
using BRIRETO.WinForms.ExtList.ListEventActions;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.WinForms.ExtList
{
    public class SortedExtList<T> : BaseExtList<T>
    {
        private readonly Thread _creationThread;
        private SortedTree<T> _tree;

        public SortedExtList() : this(Comparer<T>.Default)
        {
        }


        public SortedExtList(IComparer<T> comparer)
        {
            _creationThread = Thread.CurrentThread;
            _tree = new SortedTree<T>(comparer);
        }

        public SortedExtList(ListEventActionDispatcher<T> listEventDispatcher) : base(listEventDispatcher)
        {
            _creationThread = Thread.CurrentThread;
            _tree = new SortedTree<T>(Comparer<T>.Default);
        }


        public SortedExtList(IComparer<T> comparer, ListEventActionDispatcher<T> listEventDispatcher) : base(listEventDispatcher)
        {
            _creationThread = Thread.CurrentThread;
            _tree = new SortedTree<T>(comparer);
        }


        public override bool IsSorted => true;

        /// <summary>
        /// Item-to-node map; its Count must always equal the tree's Count.
        /// </summary>
        private Dictionary<T, SortedTree<T>.Node> _index = new Dictionary<T, SortedTree<T>.Node>();

        public IComparer<T> Comparer => _tree.Comparer;


        public override void Add(T item)
        {
            // A duplicate Add is silently ignored, even before the thread check, whereas AddRange
            // throws on duplicates.
            if (_index.ContainsKey(item))
                return;
            EnsureSameThread();
            var node = _tree.Add(item, out var index);
            _index.Add(item, node);
            CheckTree();
            RaiseListChanged(ListActionType.Add, index, item);
        }

        public override bool Remove(T item)
        {
            if (!_index.TryGetValue(item, out var node))
                return false;
            EnsureSameThread();
            // The position is read before removal because the remove notification reports where
            // the item was.
            var index = _tree.GetIndex(node);
            _tree.Remove(node);
            _index.Remove(item);
            CheckTree();
            RaiseListChanged(ListActionType.Remove, index, item);
            return true;
        }

        private void CheckTree()
        {
            if (_index.Count != _tree.Count)
                throw new Exception("index unsync");
        }

        public override int Count
        {
            get
            {
                CheckTree();
                return _index.Count;
            }
        }

        public override void CopyTo(T[] array, int arrayIndex)
        {
            var i = 0;
            foreach (var item in this)
            {
                array[arrayIndex + i] = item;
                i++;
            }
        }

        public override void RemoveAt(int ind)
        {
            Remove(_tree[ind]);
        }

        public override T this[int index]
        {
            get => _tree[index];
            set => throw new NotSupportedException();
        }

        public override void Insert(int index, T item)
        {
            // not logical to insert to tree
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds every item, then raises one list-wide notification instead of one per item.
        /// </summary>
        public override void AddRange(IEnumerable<T> col)
        {
            AddRangeInternal(col);
            RaiseListChanged();
        }

        private void AddRangeInternal(IEnumerable<T> col)
        {
            EnsureSameThread();
            foreach (var item in col)
            {
                var node = _tree.Add(item);
                // The tree returns null for an item equal to one it already stores.
                if (node == null)
                    throw new InvalidOperationException("Cannot add duplicate element");
                _index.Add(item, node);
            }

            CheckTree();
        }

        public override int IndexOf(T item)
        {
            // Null gets -1 because a dictionary key cannot be null.
            return
                item == null || !_index.TryGetValue(item, out var node)
                    ? -1
                    : _tree.GetIndex(node);
        }

        protected override void ChangedAt(int ind, T item)
        {
            ChangedAtImpl(ind, item);
        }

        protected virtual void ChangedAtImpl(int ind, T item)
        {
            if (ind < 0)return;

            EnsureSameThread();
            var node = _tree.GetNodeAt(ind);
            // The tree repositions the node after its sort key changed. A returned -1 means the
            // node kept its place, so only that row is refreshed. Otherwise everything from the
            // smaller of the returned value and ind is reported as changed.
            var shift = _tree.Changed(node);
            if (shift == -1)
                RaiseItemChanged(ind, item);
            else
                RaiseListChanged(Math.Min(shift, ind));
            CheckTree();
        }

        protected void ChangedAtImpl(int ind, Predicate<T> predicate)
        {
            if (ind < 0)return;

            EnsureSameThread();
            // The tree gets the predicate that picks the items moving with the one at ind, as
            // ExtTreeList does for a parent's children. An unchanged index gives a row refresh,
            // and a new index gives a list-wide notification from that index.
            var (index, item) = _tree.Changed(ind, predicate);
            if (index != ind)
                RaiseListChanged(index);
            else
                RaiseItemChanged(ind, item);

            CheckTree();
        }


        /// <summary>
        /// Replaces the content in one step: old nodes are dropped without remove notifications,
        /// and AddRange raises a single list-wide one.
        /// </summary>
        public override void Load(IEnumerable<T> list)
        {
            _tree.Clear();
            _index.Clear();
            AddRange(list);
        }

        public override void Clear()
        {
            _tree.Clear();
            _index.Clear();
            RaiseListChanged();
        }

        public override void Sort(IComparer<T> comparer)
        {
            EnsureSameThread();
            var list = new List<T>(_index.Keys);
            // A fresh tree and index are rebuilt from the current items, because the comparer is
            // handed to the SortedTree when it is constructed.
            _tree = new SortedTree<T>(comparer);
            _index = new Dictionary<T, SortedTree<T>.Node>();
            AddRangeInternal(list);
            RaiseListChanged();
        }


        public virtual void Sort()
        {
        }

        public override IEnumerator<T> GetEnumerator()
        {
            return _tree.GetEnumerator();
        }


        public override T Find(Predicate<T> predicate)
        {
            return this.OptionFind(item => predicate(item)).ValueUnsafe();
        }

        public IEnumerable<T> EnumerateFrom(int index)
        {
            return _tree.EnumerateFrom(index);
        }

        private void EnsureSameThread()
        {
            // Compares managed thread ids with the thread captured in the constructor.
            if (_creationThread?.ManagedThreadId != Thread.CurrentThread.ManagedThreadId)
                throw new InvalidOperationException("Cross-thread operation isn't allowed.");
        }
    }
}
