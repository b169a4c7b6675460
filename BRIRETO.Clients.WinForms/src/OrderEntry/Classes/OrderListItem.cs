/*
 * An order's own list node, which sorts incoming children into lazily created AB Children and Sub
 * Orders groups or keeps them as direct children.
 */
using BRIRETO.Api.Orders;

namespace BRIRETO.Clients.WinForms.Panels
{
    public class OrderListItem : AbstractOrderListItem
    {
        public OrderListItem(IOrder order) : base(order)
        {
        }

        public AbstractOrderListItem SubOrdersGroup => 
            _subOrdersGroup ?? (_subOrdersGroup = CreateGroup("Sub Orders"));
        
        public AbstractOrderListItem ABOrdersGroup => 
            _abOrdersGroup ?? (_abOrdersGroup = CreateGroup("AB Children"));

        private AbstractOrderListItem _subOrdersGroup;
        private AbstractOrderListItem _abOrdersGroup;

        private AbstractOrderListItem CreateGroup(string name)
        {
            // ParentItem is set here because the group's IsVisible reads its parent's children.
            var group = new OrderGroupListItem(Order, name) { ParentItem = this };
            ChildItems.Add(group.ID, group);
            return group;
        }
        protected internal override void AddChild(AbstractOrderListItem child)
        {
            // An order with an ABParent goes to the AB group even if it also has a ParentOrder;
            // only orders with neither link become direct children.
            if (child.ABParent != null)
            {
                ABOrdersGroup.AddChild(child);
                return;
            }

            if (child.ParentOrder != null)
            {
                SubOrdersGroup.AddChild(child);
                return;
            }

            ChildItems[child.ID] = child;
            child.ParentItem = this;
        }
    }
}
