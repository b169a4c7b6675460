/*
 * Alert event that collects the orders which triggered it, keyed by order ID. Its counter is the
 * number of collected orders and its view is the order list panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Panels;

namespace BRIRETO.Clients.WinForms.Classes.Filters.Events {
    public class OrdersEvent : Event {
        public SortedList<OrderID, IOrder> OrderList { get; }

        private IOrder _lastTriggeredOrder;

        public OrdersEvent(Alerts.EventType type) : base(type, EventText) {
            OrderList = new SortedList<OrderID, IOrder>();
        }

        public override string Source {
            get {
                if (OrderList.Count == 0)
                    return "";
                // Names the order ID only when exactly one order is collected; zero or several
                // orders give an empty string.
                return OrderList.Count > 1 ? "" : OrderList.Values[0].ID.ToString();
            }
        }

        public override int Counter => OrderList.Count;

        public override Type ViewType => typeof (OrderListPanel);

        public override IEnumerable AllSubjects => OrderList.Values;

        public override void Clear() {
            OrderList.Clear();
        }

        internal void AddOrder(IOrder order) {
            // A repeated ID keeps the first stored instance, yet that order still becomes the last
            // triggered one.
            if (!OrderList.ContainsKey(order.ID)) {
                OrderList.Add(order.ID, order);
            }
            _lastTriggeredOrder = order;
        }

        internal void RemoveOrder(IOrder order) {
            // Removing an ID that is not stored leaves the list unchanged.
            OrderList.Remove(order.ID);
        }

        public bool Contains(IOrder order) {
            return OrderList.ContainsKey(order.ID);
        }
    }
}
