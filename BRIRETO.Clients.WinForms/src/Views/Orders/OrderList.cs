/*
 * Keeps a tree-shaped list of order items in step with the global client's order manager. A
 * dictionary keyed by order ID holds every tracked item. UpdateOrders reconciles it with the
 * manager on load and after login. Order, fill, command and post-allocation events go through
 * RefreshOrder, which creates missing items and marks the item, its visible parent and its
 * descendants as changed. Handlers attached in the constructor are detached in Dispose.
 */
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Orders.States;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.PostAlloc;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Domain.Liquidation.Values;
using BRIRETO.Domain.Strategies;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ExtList;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Views.Orders
{
    public class OrderList : ExtTreeList<AbstractOrderListItem>
    {
        /// <summary>
        /// Adapts CompareOrders to IComparer so the base list can sort by it.
        /// </summary>
        public class OrderComparer : IComparer<AbstractOrderListItem>
        {
            public int Compare(AbstractOrderListItem x, AbstractOrderListItem y)
            {
                return CompareOrders(x, y);
            }
        }

        readonly ITalriTia _client;

        public OrderList() : this(NoFilter) { }

        /// <summary>
        /// The base list gets the filter, the order comparer and a selector that returns an item's
        /// visible parent, or null when the item or its parent is missing.
        /// </summary>
        public OrderList(Filter<AbstractOrderListItem> filter) 
            : base(filter, new OrderComparer(), o => o?.GetVisibleParent().ValueUnsafe(), true) {
            _client = Global.Client;
            // Without a client nothing is subscribed or loaded, and Dispose skips the
            // unsubscribing for the same reason.
            if (_client == null) return;

            _client.Orders.OrderConfirmed     += TalriTia_OnOrderConfirmed;
            _client.Orders.OrderFilled        += TalriTia_OnOrderFilled;
            _client.Orders.OrderStateChanged  += TalriTia_OnOrderStateChanged;
            _client.Orders.CommandUpdated     += TalriTia_OnCommandUpdated;
            _client.PostAllocation.PostAllocationReceived += TalriTia_OnPostAllocationReceived;
            _client.Connection.Aggregate.LoginCompleted   += TalriTia_OnLoginCompleted;
            Global.GlobalConfig.AvgCustomPriceFormat.Changed += AvgCustomPriceFormat_Changed;
            this.Load(GetOrders());
        }

        /// <summary>
        /// Tracked items by order ID, including parent items registered when children attach; its
        /// values are what Load receives.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<OrderID, AbstractOrderListItem> _orders
            = new System.Collections.Generic.Dictionary<OrderID, AbstractOrderListItem>();

        private static ITalriTia Client => Global.Client;

        private IEnumerable<AbstractOrderListItem> GetOrders() {
            UpdateOrders(_orders);
            return _orders.Values;
        }

        private static void UpdateOrders(Dictionary<OrderID, AbstractOrderListItem> orderListItemDictionary) {
            if (Client == null)
                return;
            // Get all orders not in the dictionary
            foreach (var order in Client.Orders.Get().Where(order => !orderListItemDictionary.ContainsKey(order.ID))) {
                orderListItemDictionary.Add(order.ID, new OrderListItem(order));
            }

            // Remove the ones in the dictionary no longer in the order manager
            foreach (var o in orderListItemDictionary.Select(o => o.Value).OfType<OrderListItem>().ToList()) {
                // Entries are removed inside this loop, which is why it walks a copied list; only
                // OrderListItem entries are checked, so other item kinds are never dropped here.
                if (Client.Orders.Get(o.ID) == null) {
                    orderListItemDictionary.Remove(o.ID);
                    // Direct children are dropped by their keys as well.
                    o.ChildItems.ForEach(c => orderListItemDictionary.Remove(c.Key));
                    continue;
                }
                // If its NOT a child order, it will have a null parent order ID
                // Post-allocated orders are not child orders BUT become child orders AFTER the fact
                var op = o.ABParent ?? o.ParentOrder;
                // Only unattached items are linked, with ABParent taking precedence over
                // ParentOrder; if the parent has no entry, the item stays top-level until a later
                // pass.
                if (op != null && o.ParentItem == null){
                    orderListItemDictionary.TryGetValue(op.ID, out var parentListItem);
                    if (parentListItem != null) {
                        parentListItem.AddChild(o);
                        // If attaching gave the item a parent item that isn't tracked yet, that
                        // parent is registered under its own ID.
                        if (o.ParentItem != null && !orderListItemDictionary.ContainsKey(o.ParentItem.ID))
                            orderListItemDictionary.Add(o.ParentItem.ID, o.ParentItem);
                    }
                }
            }
        }

        public override void Reload()
        {
            this.Load(GetOrders());
        }

        /// <summary>
        /// Post-allocations whose validation result is not Success leave the list untouched.
        /// </summary>
        private void TalriTia_OnPostAllocationReceived(ITalriTia a, PostAllocationEventArgs e) {
            if (e.Result == PostAllocationValidationResult.Success)
                RefreshOrder(e.Order);
        }

        /// <summary>
        /// Positive IDs sort ascending ahead of the others, because any ID at or below zero is
        /// shifted by int.MaxValue: -3 becomes int.MaxValue - 3 and 0 becomes int.MaxValue, so -3
        /// comes after 4 and before 0.
        /// </summary>
        public static int CompareOrders(AbstractOrderListItem x, AbstractOrderListItem y) {
            // Test Cases: 
            // Orders:   -3, 1, 4
            // Expected: 1, 4, -3
            var xId = x.ID.Value;
            var yId = y.ID.Value;

            if (xId <= 0) xId = int.MaxValue + xId;
            if (yId <= 0) yId = int.MaxValue + yId;
            return xId.CompareTo(yId);
        }

        /// <summary>
        /// Signals a whole-list change so shown values are redrawn in the new average price format.
        /// </summary>
        private void AvgCustomPriceFormat_Changed(object sender, CustomPriceFormatEventArgs e) {
            RaiseListChanged();
        }

        public override void Dispose() {
            if (_client != null) {
                _client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
                _client.Orders.OrderConfirmed -= TalriTia_OnOrderConfirmed;
                _client.Orders.OrderFilled -= TalriTia_OnOrderFilled;
                _client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
                _client.PostAllocation.PostAllocationReceived -= TalriTia_OnPostAllocationReceived;
                _client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
                Global.GlobalConfig.AvgCustomPriceFormat.Changed -= AvgCustomPriceFormat_Changed;
            }
            base.Dispose();
        }

        /// <summary>
        /// Clearing first drops every item from the earlier session, so Reload rebuilds all items
        /// from the manager.
        /// </summary>
        private void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs __) {
            _orders.Clear();
            Reload();
        }

        private void TalriTia_OnOrderStateChanged(ITalriTia a, OrderStateChangedEventArgs e) {
            RefreshOrder(e.Order);
        }

        private void TalriTia_OnOrderFilled(ITalriTia a, OrderFilledEventArgs e) {
            RefreshOrder(e.Order);
        }

        /// <summary>
        /// The item filed under the original ID is removed from the dictionary and the list;
        /// RefreshOrder then creates or updates the item under the confirmed order's ID.
        /// </summary>
        private void TalriTia_OnOrderConfirmed(ITalriTia a, OrderConfirmedEventArgs e) {
            _orders.Lookup(e.OriginalOrderID).IfSome(item => {
                _orders.Remove(e.OriginalOrderID);
                Remove(item);
            });
            RefreshOrder(e.Order);
        }

        private void TalriTia_OnCommandUpdated(ITalriTia a, CommandUpdatedEventArgs e) {
            RefreshOrder(e.Order);
        }

        /// <summary>Adds an item to the <see cref="ExtList{T}" />.</summary>
        public override void Add(AbstractOrderListItem item) {
            // Ordinary items have all their descendants taken out of the list before being added;
            // group items keep theirs.
            if (!(item is OrderGroupListItem)) RemoveChildren(item);
            base.Add(item);
        }

        /// <summary>
        /// Callers must check for an existing entry first, since Dictionary.Add throws on a
        /// duplicate key; the item is attached only if its parent is already tracked.
        /// </summary>
        private OrderListItem CreateListItem(IOrder order)
        {
            var listItem = new OrderListItem(order);
            // At one time, a just parent check was done. However, in testing, occasionally we'd get a Fill before the Confirm
            // or a NonSplitCopy Fill (when overriding fill price). In those cases, we should now use the AB Parent, which is unchanging
            Optional(order.ABParent).OrElse(Optional(order.ParentOrder)).IfSome(parentOrder => 
                _orders.Lookup(parentOrder.ID).IfSome(parentListItem => {
                    parentListItem.AddChild(listItem);
                    if (listItem.ParentItem != null && !_orders.ContainsKey(listItem.ParentItem.ID))
                        _orders.Add(listItem.ParentItem.ID, listItem.ParentItem);
                })
            );
            _orders.Add(order.ID, listItem);
            return listItem;
        }

        private void RefreshOrder(IOrder order) {
            // An event for an order never seen before still produces an item here.
            var item = _orders.Lookup(order.ID).IfNone(() => CreateListItem(order));
            Changed(item);
           
            item.GetVisibleParent().IfSome(parent => Changed(parent));

            RefreshChildren(item.ChildItems.Values.NotNull());
        }

        /// <summary>
        /// Depth-first: each child is marked changed before its own children, and null entries are
        /// skipped.
        /// </summary>
        private void RefreshChildren(IEnumerable<AbstractOrderListItem> orders) {
            orders.ForEach(order => {
                Changed(order);
                RefreshChildren(order.ChildItems.Values.NotNull());
            });
        }

        /// <summary>
        /// Removes bottom-up, taking each child's subtree out before the child itself.
        /// </summary>
        private void RemoveChildren(AbstractOrderListItem order) {
            foreach (var child in order.ChildItems) {
                RemoveChildren(child.Value);
                Remove(child.Value);
            }
        }

        /// <summary>
        /// Returns None for a null order or an order with no tracked item.
        /// </summary>
        public Option<AbstractOrderListItem> GetOrderListItem(IOrder order) {
            var optionalOrder = Optional(order);
            return optionalOrder.Bind(o => _orders.Lookup(o.ID));
        }
    }
}
