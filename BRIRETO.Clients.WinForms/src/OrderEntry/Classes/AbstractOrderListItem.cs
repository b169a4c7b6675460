/*
 * Wraps an IOrder as a node in a tree of list items so that orders can be shown with their
 * children nested beneath them. Subclasses decide through AddChild where a child goes and through
 * IsVisible whether a node is shown, and GetVisibleParent climbs past hidden nodes. Links are kept
 * as a ParentItem reference plus a ChildItems dictionary keyed by OrderID. The property block
 * reads straight through to the wrapped order or to the client's post-allocation service.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Orders.States;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.PostAlloc;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Panels
{
    public abstract class AbstractOrderListItem : IEquatable<AbstractOrderListItem>
    {
        /// <summary>
        /// Created on first access through ChildItems and keyed by each child's ID, so two children
        /// with equal IDs cannot both be held.
        /// </summary>
        private Dictionary<OrderID, AbstractOrderListItem> _childItems;
        private AbstractOrderListItem _parentItem;
        private readonly ITalriTia _client;

        protected internal abstract void AddChild(AbstractOrderListItem child);

        protected AbstractOrderListItem(IOrder order)
        {
            Order = order;
            _client = Global.Client;
        }

        public IDictionary<OrderID, AbstractOrderListItem> ChildItems => _childItems ?? (_childItems = new Dictionary<OrderID, AbstractOrderListItem>());


        /// <summary>
        /// Equal means the same ID under parents with the same ID, or both without a parent, so one
        /// order placed under two different parents gives two unequal items.
        /// </summary>
        public bool Equals(AbstractOrderListItem other) => other != null && this.ID == other.ID && CompareParentItem(other);
        public override int GetHashCode() => Order.GetHashCode();

        public virtual bool IsVisible => true;

        public IOrder Order { get; }

        public AbstractOrderListItem ParentItem
        {
            get => _parentItem;
            // Moving an item removes it by ID from its old parent's ChildItems but does not add it
            // to the new parent, which AddChild does; assigning the same parent again leaves the
            // dictionary untouched.
            set
            {
                if (!ReferenceEquals(_parentItem, value))
                    _parentItem?.ChildItems.Remove(ID);
                _parentItem = value;
            }
        }

        /// <summary>
        /// Gives None when this item is hidden, otherwise the nearest visible ancestor; reaching
        /// the root leaves current null, which the conversion to Option turns into None. For order,
        /// hidden group, child, the child gets the order.
        /// </summary>
        public Option<AbstractOrderListItem> GetVisibleParent()
        {
            if (!IsVisible)
                return None;

            var current = ParentItem;
            while (current != null && !current.IsVisible)
                current = current.ParentItem;
            return current;
        }

        public virtual OrderID ID => Order.ID;

        #region STANDARD_ORDER_PROPERTIES

        // ReSharper disable MemberHidesStaticFromOuterClass
        // ReSharper disable RedundantNameQualifier


        public IAccount Account => Order.Account;
        public IAccountOrBlock AccountOrBlock => new AccountOrBlock(Order.Account);
        public OrderSide Side => Order.Side;
        public bool IsBuySide => Order.IsBuySide;
        public IContract Contract => Order.Contract;
        public DateTime Timestamp => Order.Timestamp;
        public string Comments => Order.Comments;
        public ITrader Trader => Order.Trader;
        public IOrder ABParent => Order.ABParent;
        public CustomCompound CustomCompound => Order.CustomCompound;
        public IAllocationBlock AllocationBlock => Order.AllocationBlock;
        public bool ReadOnly => Order.IsReadOnly;
        public OrderState CurrentState => Order.CurrentState;
        public Strategy Strategy => Order.Strategy;
        public VersionID TicketNumber => Order.TicketNumber;
        public int Quantity => Order.Quantity;
        public OrderType Type => Order.Type;

        public double? Price => Order.Price;
        public double? Price2 => Order.Price2;
        public OrderFlags Flags => Order.Flags;
        public string TypePriceString => Order.TypePriceString;
        /// <summary>
        /// Queried on every read, not cached, so it follows the current post-allocation data.
        /// </summary>
        public bool HasPostAllocation => _client.PostAllocation.GetAllocationBlock(ID, Contract.ID) != null;
        /// <summary>
        /// Also true for combination accounts with no allocation block, even before any
        /// post-allocation block exists.
        /// </summary>
        public bool IsPostAllocation => HasPostAllocation || (Account.Type == AccountType.Combination && AllocationBlock == null);
        public PostAllocationState PostAllocationState => _client.PostAllocation.GetState(ID);
        public IFillList Fills => Order.Fills;
        public IOrderStateList States => Order.States;
        public IVersionList Versions => Order.Versions;
        public ICommandList Commands => Order.Commands;
        public bool IsFinalState => Order.IsFinalState;
        public bool IsFilled => Order.IsFilled;
        public IOrder Parent => Order.Parent;
        public IOrder Linked => Order.Linked;
        public IOrder OCO => Order.OCO;
        public IOrder ParentOrder => Order.ParentOrder;
        // ReSharper enable MemberHidesStaticFromOuterClass
        // ReSharper enable RedundantNameQualifier

        #endregion

        private bool CompareParentItem(AbstractOrderListItem other)
        {
            // Only the parents' IDs are compared, not the parent items themselves.
            if (ParentItem == null && other.ParentItem == null)
                return true;
            if (ParentItem == null || other.ParentItem == null)
                return false;
            return this.ParentItem.ID == other.ParentItem.ID;
        }
    }
}
