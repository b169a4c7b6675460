/*
 * Base for filter-driven events that holds the panel to show and a counter. UpdateCounter raises
 * the event through the shared EventManager while the count is positive, and clears it when the
 * count is zero or less.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.Filters.Events;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Classes.Filters {
    public abstract class EventOnFilterBase : Event {
        private readonly BasePanel _view;

        private int _counter;

        protected EventOnFilterBase(BasePanel view, Func<EventType, string> getTitle) : base(EventType.FilterBased, getTitle) {
            _view = view;
        }

        public override int Counter => _counter;
        public override Type ViewType => _view.GetType();

        public override void Clear() {
            _counter = 0;
        }

        public void UpdateCounter(int count, object subject) {
            // An unchanged count with no subject does nothing, so repeated list notifications do
            // not re-raise; a non-null subject always proceeds.
            if (count == _counter && subject == null) return;

            _counter = count;
            if (count > 0) {
                Singleton<EventManager>.Instance.RaiseEvent(this, subject);
            }
            else {
                Singleton<EventManager>.Instance.RaiseClearEvent(this, subject);
            }
        }

        public override BasePanel ActivateView() {
            ViewManager.Manager.Activate(_view);
            return _view;
        }
    }
}
