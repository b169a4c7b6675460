using System;
using System.Collections.ObjectModel;

namespace BRIRETO.WinForms.ExtList
{
    /// <summary>A list that tells about each added or removed entry and each clearing.</summary>
    public class SelectionList<T> : Collection<T>
    {
        public event EventHandler<SelectionListChangedEventArgs> ListChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            OnListChanged(SelectionListChangedEventArgs.ListChangeAction.Add, item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            OnListChanged(SelectionListChangedEventArgs.ListChangeAction.Remove, item);
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            OnListChanged(SelectionListChangedEventArgs.ListChangeAction.Remove, old);
            OnListChanged(SelectionListChangedEventArgs.ListChangeAction.Add, item);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnListChanged(SelectionListChangedEventArgs.ListChangeAction.Clear, default(T));
        }

        private void OnListChanged(SelectionListChangedEventArgs.ListChangeAction action, T parameter) =>
            ListChanged?.Invoke(this, new SelectionListChangedEventArgs(action, parameter));

        public class SelectionListChangedEventArgs : EventArgs
        {
            public enum ListChangeAction { Add, Remove, Clear }

            public SelectionListChangedEventArgs(ListChangeAction action, T parameter)
            {
                Action = action;
                Parameter = parameter;
            }

            public ListChangeAction Action { get; }
            public T Parameter { get; }
        }
    }
}
