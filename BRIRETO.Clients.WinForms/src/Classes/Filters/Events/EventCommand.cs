/*
 * Base for actions offered on an event. Subclasses give the hint, the button text and Execute, and
 * the menu handler runs Execute on the event's AllSubjects, which is null unless the event
 * overrides it.
 */
using System;
using System.Collections;

namespace BRIRETO.Clients.WinForms.Classes.Filters.Events {
    public abstract class EventCommand {
        public abstract string Hint { get; }

        public abstract string ExecuteButton { get; }

        public Event Event { get; }

        protected EventCommand(Event @event) {
            Event = @event;
        }

        public override string ToString() {
            return Hint;
        }

        public void MenuHandler(object sender, EventArgs args) {
            Execute(Event.AllSubjects);
        }

        public abstract void Execute(IEnumerable subjects);
    }
}
