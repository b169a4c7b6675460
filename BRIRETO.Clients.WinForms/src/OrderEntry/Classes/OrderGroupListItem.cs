/*
 * A named grouping node that holds one kind of an order's children and is shown only when grouping
 * separates more than one kind.
 */
using System.Linq;
using BRIRETO.Api.Orders;

namespace BRIRETO.Clients.WinForms.Panels
{
    public class OrderGroupListItem : AbstractOrderListItem
    {
        public override OrderID ID { get; }
        public string GroupName { get; }

        public OrderGroupListItem(IOrder order, string groupName) : base(order)
        {
            GroupName = groupName;
            // The static counter starts at int.MinValue and rises by one per group, so each group
            // gets its own ID although it wraps its owner's order.
            ID = OrderID.Create(_lastId++);
        }

        protected internal override void AddChild(AbstractOrderListItem child)
        {
            ChildItems[child.ID] = child;
            child.ParentItem = this;
        }

        public override bool IsVisible
        {
            get
            {
                // Shown only if the parent has several child nodes and every one, this group
                // included, has children; a lone group is hidden.
                if (ParentItem.ChildItems.Count > 1)
                    return ParentItem.ChildItems.Values.All(o => o.ChildItems.Count > 0);
                return false;
            }
        }

        static int _lastId = int.MinValue;
    }
}
