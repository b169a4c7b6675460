/*
 * Command that, after activating the event's view, makes the first subject the selected order and
 * brings up the order details panel.
 */
using System.Collections;
using System.Collections.Generic;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Classes.Filters.Events {
    internal class ShowOrderDetailsCommand : ActivateViewCommand {
        public ShowOrderDetailsCommand(Event @event) : base(@event) {}

        public override string Hint => Resources.Localize("Order Details");

        public override void Execute(IEnumerable subjects) {
            base.Execute(subjects);

            // Only the first subject is used, and the `as` cast sets the selection to null when
            // that subject is not an IOrder.
            IEnumerator enumerator = subjects.GetEnumerator();
            enumerator.MoveNext();
            var order = enumerator.Current as IOrder;
            Hub.Orders.SelectedOrder.Value = order;
            ViewManager.Manager.Activate<OrderDetailsPanel>();
        }
    }
}
