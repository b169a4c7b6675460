using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.Filters.Events;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList;
using BRIRETO.Filtering.FilterDescriptions;
using ListEventActions = BRIRETO.WinForms.ExtList.ListEventActions;
using BRIRETO.WinForms.Filtering;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Classes.Filters {
    /// <summary>
    /// Filter-based alert fed by an ExtList: its counter follows the list's item count, and it
    /// remembers the last added item.
    /// </summary>
    public class EventOnFilter<T> : EventOnFilterBase, IDisposable where T : class {
        public delegate void SelectLastTriggeredDelegate(T item);

        private readonly FilterDescription<T> _filterDescription;

        private readonly ExtList<T> _list;

        private T _lastTriggered;

        public EventOnFilter(BasePanel view, ExtList<T> list, FilterDescription<T> filterDescription)
            : base(view, eventType => Singleton<CamelFormatter<EventType>>.Instance.Format(eventType)) {
            _list = list;
            _filterDescription = filterDescription;
            // The list holds a reference to this handler until Dispose removes it.
            list.ListChanged += List_ListChanged;
        }

        /// <summary>
        /// A copy made at call time, so later list changes do not alter the returned collection.
        /// </summary>
        public override IEnumerable AllSubjects => new List<T>(_list);

        public override string Source => _filterDescription.Name;

        public event SelectLastTriggeredDelegate SelectLastTriggered;

        /// <summary>
        /// Every list action pushes the current count with a null subject, so UpdateCounter ignores
        /// changes that leave the count the same; only Add actions replace the remembered item.
        /// </summary>
        private void List_ListChanged(BaseExtList<T> sender, ListEventActions.ListEventArgs<T> args) {
            if (args.ActionType == ListEventActions.ListActionType.Add) {
                _lastTriggered = args.Item;
            }

            UpdateCounter(_list.Count, null);
        }

        public override BasePanel ActivateView() {
            // Asks subscribers to select the last added item before the base activates the panel.
            if (_lastTriggered != null) {
                SelectLastTriggered?.Invoke(_lastTriggered);
            }

            return base.ActivateView();
        }

        [SuppressMessage("ReSharper", "BaseObjectEqualsIsObjectEquals")]
        public override bool Equals(object obj) {
            // The base check requires the same runtime type and EventType, and the filter
            // descriptions must then be equal as well.
            return base.Equals(obj) && _filterDescription.Equals((obj as EventOnFilter<T>)?._filterDescription);
        }

        public override int GetHashCode() {
            // In C# << binds tighter than &, so the middle term keeps the upper 16 bits of the
            // view type name's hash and the last term keeps the lower 16 bits of the filter name's
            // hash. Both are added to the base value, the event type shifted left by 24, and
            // overflow wraps in the default unchecked context.
            return base.GetHashCode() + (ViewType.Name.GetHashCode() & 0xffff << 16) + (_filterDescription.Name.GetHashCode() & 0xffff);
        }

        public void Dispose() {
            _list.ListChanged -= List_ListChanged;
        }
    }
}
