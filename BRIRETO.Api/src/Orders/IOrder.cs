using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Orders.States;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Values.Orders;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BRIRETO.Api.Orders
{
    public interface IOrder : IComparable
    {
        /// <summary>
        /// Gets the unique ID of the current order.
        /// </summary>
        OrderID ID { get; }

        /// <summary>
        /// Gets the account, this order is linked to.
        /// </summary>
        IAccount Account { get; }

        /// <summary>
        /// Gets the side of the current order.
        /// </summary>
        OrderSide Side { get; }

        /// <summary>
        /// Gets a value that denotes whether the current order is a buy order.
        /// </summary>
        bool IsBuySide { get; }

        /// <summary>
        /// Gets the contract, this order has been placed for.
        /// </summary>
        IContract Contract { get; }

        /// <summary>
        /// Gets the time this order has been created.
        /// </summary>
        DateTime Timestamp { get; }

        /// <summary>
        /// Gets comments set by the exchange. Also contains comments from Allocation/GiveUp info
        /// </summary>
        string Comments { get; }

        /// <summary>
        /// Gets the trader that created this order
        /// </summary>
        ITrader Trader { get; }

        /// <summary>
        /// Gets the children of this A-B-Order if this order is part of an A-B-Order pair.
        /// </summary>
        IReadOnlyList<IOrder> ABChildren { get; }

        /// <summary>
        /// Gets the parent of this A-B-Order if this order is part of an A-B-Order pair.
        /// </summary>
        IOrder ABParent { get; }

        /// <summary>
        /// If this order is based on a custom compound this property returns the custom compound
        /// otherwise it returns null.
        /// </summary>
        CustomCompound CustomCompound { get; }

        /// <summary>
        /// Gets the allocation block of this order written by the submitting trader.
        /// </summary>
        IAllocationBlock AllocationBlock { get; }

        /// <summary>
        /// Gets a value that denotes whether this order is read only.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Gets the current state of this order.
        /// </summary>
        OrderState CurrentState { get; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        Strategy Strategy { get; }

        /// <summary>
        /// Gets a value that denotes whether the current version is of type iceberg.
        /// </summary>
        bool IsIceberg { get; }

        /// <summary>
        /// Gets a value that denotes whether the current version is of type trailing stop.
        /// </summary>
        bool IsTrailingStop { get; }

        /// <summary>
        /// Gets the version identifier of this order.
        /// </summary>
        VersionID TicketNumber { get; }

        /// <summary>
        /// Gets the quantity of instruments to buy or sell.
        /// </summary>
        int Quantity { get; }

        /// <summary>
        /// Gets the type of the current order.
        /// </summary>
        OrderType Type { get; }

        /// <summary>
        /// Gets the primary price of the current order.
        /// </summary>
        double? Price { get; }

        /// <summary>
        /// Gets the secondary price of the current order.
        /// </summary>
        double? Price2 { get; }

        /// <summary>
        /// Gets the flags set on the current order that define certain advanced order characteristics.
        /// </summary>
        OrderFlags Flags { get; }

        /// <summary>
        /// Gets the type and price of the current order as a formatted string.
        /// </summary>
        string TypePriceString { get; }

        /// <summary>
        /// Gets the current fills of this order.
        /// </summary>
        IFillList Fills { get; }

        /// <summary>
        /// Gets the state history of this order.
        /// </summary>
        IOrderStateList States { get; }

        /// <summary>
        /// Gets the version history of this order.
        /// </summary>
        IVersionList Versions { get; }

        /// <summary>
        /// Gets the command history of this order.
        /// </summary>
        ICommandList Commands { get; }

        /// <summary>
        /// Gets a value that denotes whether this order is a market order.
        /// </summary>
        bool IsMarketOrder { get; }

        /// <summary>
        /// Gets a value that denotes whether this order is in a final state.
        /// </summary>
        bool IsFinalState { get; }

        /// <summary>
        /// Gets the order that forms an OCO-pair with this order.
        /// </summary>
        IOrder OCO { get; }

        /// <summary>
        /// Gets the peer order this order is linked to in comp or combo.
        /// </summary>
        IOrder Linked { get; }

        /// <summary>
        /// Gets a value that denotes whether this order has been filled.
        /// </summary>
        bool IsFilled { get; }

        /// <summary>
        /// Gets the same value as <c>ParentOrder</c>
        /// </summary>
        IOrder Parent { get; }

        /// <summary>
        /// Gets the parent of this order if it is a sub-order.
        /// </summary>
        IOrder ParentOrder { get; }

        /// <summary>
        /// the sub orders of this orders if it has any.
        /// </summary>
        IReadOnlyList<IOrder> SubOrders { get; }
    }
}
