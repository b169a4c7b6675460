/*
 * Command that Event's constructor puts in each event's default command list; executing it asks
 * the event to activate its view for the given subjects and keeps the returned panel in View.
 */
using System.Collections;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Classes.Filters.Events {
    public class ActivateViewCommand : EventCommand {
        protected BasePanel View;

        public ActivateViewCommand(Event Event) : base(Event) {}

        public override string Hint => Resources.Localize("Activate view");

        public override string ExecuteButton => Resources.Localize("View");

        public override void Execute(IEnumerable subjects) {
            View = Event.ActivateView(subjects);
        }
    }
}
