/*
 * Keeps one shared instance for each distinct alert event and forwards raise and clear
 * notifications to subscribers through the InvokeControl's BeginInvoke. GetEvent looks events up
 * by hash code, probes successive integer keys on collisions, and registers the prototype when no
 * equal event is found. RaiseEvent stamps the event time and notifies only when the presentation
 * level configured for the event's name is not NoPresentation. RaiseClearEvent notifies whenever
 * there is a subscriber.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.Filters.Events;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.Classes.Filters {
    [SuppressMessage("ReSharper", "DelegateSubtraction")]
    public class EventManager {
        public delegate void ClearEvent(Event et, object subject);

        public delegate void NewEvent(Event et, object subject, PresentationLevel level);

        private readonly InvokeControl _invokeControl = new InvokeControl();
        private readonly SortedList<OrderID, object>[] _clearedOrders;
        private readonly SortedList<int, Event> _events = new SortedList<int, Event>();

        public EventManager() {
            // Sized from the number of EventType values, with one sorted list created per slot.
            _clearedOrders = new SortedList<OrderID, object>[typeof(EventType).GetEnumValues().Length];
            for (int i = 0; i < _clearedOrders.Length;++i) {
                _clearedOrders[i] = new SortedList<OrderID, object>();
            }
        }

        public IList<Event> EventList => _events.Values;

        public event NewEvent NewEventReceived;

        public event ClearEvent EventCleared;

        public Event GetEvent(int key) {
            int index = _events.IndexOfKey(key);
            return index != -1 ? _events.Values[index] : null;
        }

        /// <summary>
        /// Probing example: a prototype hashing to 0x05000000 whose key holds an unequal event is
        /// tried at 0x05000001, and so on. An equal event found on the way is returned and the
        /// prototype dropped; otherwise the prototype is stored at the first free key. Callers must
        /// therefore use the returned instance.
        /// </summary>
        public Event GetEvent(Event prototype) {
            int prototypeHashCode = prototype.GetHashCode();
            Event result = GetEvent(prototypeHashCode);
            while (result != null && !result.Equals(prototype)) {
                result = GetEvent(++prototypeHashCode);
            }
            if (result == null) {
                result = prototype;
                _events.Add(prototypeHashCode, prototype);
            }
            return result;
        }

        public TEvent GetTypedEvent<TEvent>(TEvent prototype) where TEvent : Event {
            return GetEvent(prototype) as TEvent;
        }

        internal void RaiseClearEvent(Event _event, object subject) {
            // Both events are checked for subscribers first, because BeginInvoke is handed the
            // delegate itself.
            if (EventCleared != null) {
                _invokeControl.BeginInvoke(EventCleared, _event, subject);
            }
        }

        public void RaiseEvent(Event _event, object subject) {
            RaiseEvent(_event, subject, false);
        }

        public void RaiseEvent(Event _event, object subject, bool silent) {
            // The time is updated even when the configured level suppresses the notification.
            _event.LastTime = DateTime.UtcNow;
            var alertPresentation = Global.Global.GlobalConfig.AlertPresentations[_event.Name];
            if (NewEventReceived != null && alertPresentation.Level != PresentationLevel.NoPresentation) {
                _invokeControl.BeginInvoke(NewEventReceived, _event, subject, alertPresentation.Level);
            }
        }
    }
}
