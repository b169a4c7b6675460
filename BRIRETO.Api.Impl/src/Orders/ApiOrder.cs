/*
 * Read-only wrapper that exposes an internal Order through the client IOrder interface. Each
 * property reads the backing order on every access, so values follow later changes to it. Nested
 * objects are converted with ToClient. Optional links such as allocation block, trader, OCO,
 * parents, strategy and compound come out as null when absent, through ValueUnsafe. Equality and
 * hashing use the backing order's OriginalID, while CompareTo sorts by the current ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Impl.Traders;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Orders.States;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Values.Orders;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Orders
{
    internal class ApiOrder : IOrder, IComparable
    {
        private readonly Order _backing;

        #region Constructors

        public ApiOrder(Order backing)
        {
            // A wrapper without a backing order is rejected at construction, so no member needs a
            // null check.
            _backing = backing ?? throw new ArgumentNullException(nameof(backing));
        }

        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Sorting uses ID while Equals uses OriginalID, so the two need not agree. A
            // non-ApiOrder argument passes a null ID, and the result then depends on
            // OrderID.CompareTo.
            return ID.CompareTo((obj as ApiOrder)?.ID);
        }

        #endregion

        #region Public Methods

        public override bool Equals(object obj)
        {
            // True only for an ApiOrder whose backing OriginalID matches; null or any other type
            // gives false.
            return Optional(obj).Cast<object, ApiOrder>()
                .Where(o => o._backing.OriginalID == _backing.OriginalID)
                .IsSome;
        }

        public override int GetHashCode()
        {
            // Hashes the same key that Equals compares, so equal wrappers land in the same hash
            // bucket.
            return _backing.OriginalID.GetHashCode();
        }

        public override string ToString()
        {
            return _backing.ToString();
        }

        #endregion

        #region IOrder Members

        public OrderID ID => _backing.ID;
        public IContract Contract => _backing.Contract.ToClient();
        public bool IsBuySide => _backing.IsBuySide;
        public OrderSide Side => _backing.Side;
        public int Quantity => _backing.Quantity;
        public OrderType Type => _backing.Type;
        /// <summary>
        /// An absent price becomes null, and the same holds for Price2.
        /// </summary>
        public double? Price => _backing.Price.ToNullable();
        public double? Price2 => _backing.Price2.ToNullable();
        public OrderState CurrentState => _backing.CurrentState;
        public bool IsFinalState => _backing.IsFinalState;
        public IVersionList Versions => _backing.Versions.ToClient();
        public IOrderStateList States => _backing.States.ToClient();
        public ICommandList Commands => _backing.Commands.ToClient();
        public IFillList Fills => _backing.Fills.ToClient();
        public VersionID TicketNumber => _backing.TicketNumber;
        public IAccount Account => _backing.Account.ToClient();
        /// <summary>
        /// ValueUnsafe yields null when the option is None; the optional links below follow the
        /// same rule.
        /// </summary>
        public IAllocationBlock AllocationBlock => _backing.AllocationBlock.Map(o => o.ToClient()).ValueUnsafe();
        public ITrader Trader => _backing.Trader.Map(o => o.ToClient()).ValueUnsafe();
        public OrderFlags Flags => _backing.Flags;
        public bool IsReadOnly => _backing.IsReadOnly;

        public CustomCompound CustomCompound =>
            _backing.CustomCompound.Map(o => o.ToClient()).ValueUnsafe();

        public IOrder ABParent => _backing.ABParent.Map(o => o.ToClient()).ValueUnsafe();

        /// <summary>
        /// Converts each child in the dictionary's enumeration order, which is not sorted by ID.
        /// </summary>
        public IReadOnlyList<IOrder> ABChildren =>
            _backing.ABChildren.Bind<IDictionary<OrderID, Order>, IOrder>(
                children => children.Values.Select(o => o.ToClient()).ToReadOnlyList()).ToReadOnlyList();

        public IOrder OCO => _backing.OCO.Map(o => o.ToClient()).ValueUnsafe();
        public IOrder Linked => _backing.Linked.Map(o => o.ToClient()).ValueUnsafe();
        public Strategy Strategy => _backing.Strategy.Map(o => o.ToClient()).ValueUnsafe();
        public IOrder ParentOrder => _backing.ParentOrder.Map(o => o.ToClient()).ValueUnsafe();
        public IOrder Parent => _backing.Parent.Map(o => o.ToClient()).ValueUnsafe();
        public bool IsFilled => _backing.IsFilled;
        public string TypePriceString => _backing.TypePriceString;

        /// <summary>
        /// A new list is built on every access, so callers get a snapshot, not a live view.
        /// </summary>
        public IReadOnlyList<IOrder> SubOrders => _backing.SubOrders
            .Select(o => o.ToClient()).ToList();

        public bool IsIceberg => _backing.IsIceberg;
        public bool IsTrailingStop => _backing.IsTrailingStop;
        public bool IsMarketOrder => _backing.IsMarketOrder;
        public string Comments => _backing.Comments;
        public DateTime Timestamp => _backing.Timestamp;

        #endregion
    }
}
