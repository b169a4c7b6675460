/*
 * The list model behind every ExtListView: an ordered, unsorted list of items that tells its
 * listeners about each change (ListChanged) through a dispatcher. SortedExtList, FilteredExtList
 * and ExtList override the storage members; plain lists (BaseExtList<T> itself) keep insertion order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRIRETO.WinForms.ExtList.ListEventActions;

namespace BRIRETO.WinForms.ExtList.ListEventActions
{
    public enum ListActionType
    {
        Reset,
        Add,
        Remove,
        Change
    }

    public delegate void ListEventHandler<T>(BaseExtList<T> sender, ListEventArgs<T> args);
}

namespace BRIRETO.WinForms.ExtList
{
    /// <summary>Gives an item's parent in a tree list (default(T) for a root item).</summary>
    public delegate T GetParent<T>(T item);

    public class BaseExtList<T> : IList<T>, IDisposable
    {
        private readonly List<T> _items = new List<T>();
        private readonly ListEventActionDispatcher<T> _dispatcher;

        public BaseExtList() : this(ListEventActionDispatcher<T>.CreateDefault())
        {
        }

        public BaseExtList(ListEventActionDispatcher<T> listEventDispatcher)
        {
            _dispatcher = listEventDispatcher ?? ListEventActionDispatcher<T>.CreateDefault();
        }

        public event ListEventHandler<T> ListChanged;

        public virtual bool IsSorted => false;

        public bool IsReadOnly => false;

        public virtual int Count => _items.Count;

        public virtual T this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public virtual void Add(T item)
        {
            _items.Add(item);
            RaiseListChanged(ListActionType.Add, _items.Count - 1, item);
        }

        public virtual void AddRange(IEnumerable<T> col)
        {
            _items.AddRange(col);
            RaiseListChanged();
        }

        public virtual void Insert(int index, T item)
        {
            _items.Insert(index, item);
            RaiseListChanged(index);
        }

        public virtual bool Remove(T item)
        {
            var index = IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public virtual void RemoveAt(int index)
        {
            var item = _items[index];
            _items.RemoveAt(index);
            RaiseListChanged(ListActionType.Remove, index, item);
        }

        public virtual void Clear()
        {
            _items.Clear();
            RaiseListChanged();
        }

        /// <summary>Replaces the whole content and raises one list-wide notification.</summary>
        public virtual void Load(IEnumerable<T> list)
        {
            _items.Clear();
            AddRange(list);
        }

        public virtual int IndexOf(T item) => _items.IndexOf(item);

        public bool Contains(T item) => IndexOf(item) >= 0;

        public virtual void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        public virtual T Find(Predicate<T> predicate) => _items.Find(predicate);

        public virtual void Sort(IComparer<T> comparer)
        {
            _items.Sort(comparer);
            RaiseListChanged();
        }

        public virtual IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Tells the listeners that the item (found by Equals) has changed.</summary>
        public virtual void Changed(T item)
        {
            ChangedAt(IndexOf(item), item);
        }

        public void ChangedAt(int index)
        {
            if (index >= 0 && index < Count)
                ChangedAt(index, this[index]);
        }

        protected virtual void ChangedAt(int index, T item)
        {
            if (index >= 0)
                RaiseItemChanged(index, item);
        }

        public virtual void Dispose()
        {
            ListChanged = null;
        }

        public void RaiseListChanged() => RaiseListChanged(0);

        public void RaiseListChanged(int from) => RaiseListChanged(new ListEventArgs<T>(from));

        /// <summary>A list-wide notification; dispatch false hands it to the listeners at once,
        /// past the dispatcher's queue.</summary>
        public void RaiseListChanged(bool dispatch)
        {
            var args = new ListEventArgs<T>(0);
            if (dispatch) RaiseListChanged(args);
            else OnListChanged(args);
        }

        protected void RaiseListChanged(ListActionType action, int index, T item) =>
            RaiseListChanged(new ListEventArgs<T>(action, index, item));

        protected void RaiseListChanged(ListEventArgs<T> args) =>
            _dispatcher.DispatchListChangedEvent(OnListChanged, args);

        protected void RaiseItemChanged(int index, T item) => RaiseItemChanged(index, item, true);

        protected void RaiseItemChanged(int index, T item, bool dispatch)
        {
            var args = new ListEventArgs<T>(ListActionType.Change, index, item);
            if (dispatch) RaiseListChanged(args);
            else OnListChanged(args);
        }

        private void OnListChanged(ListEventArgs<T> args) => ListChanged?.Invoke(this, args);
    }
}
