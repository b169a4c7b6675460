using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;
using System;

namespace BRIRETO.Api.Orders.Fills
{
    public interface IFill : IComparable
    {
        /// <summary>
        /// Gets the unique identifier of the current fill.
        /// </summary>
        FillID ID { get; }

        /// <summary>
        /// Gets a value that denotes whether this order is still active.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Gets the fill type.
        /// </summary>
        FillType Type { get; }

        /// <summary>
        /// Gets the fill price.
        /// </summary>
        double Price { get; }

        /// <summary>
        /// Gets the fill quantity.
        /// </summary>
        int Quantity { get; }

        /// <summary>
        /// Gets the order of the filled order leg.
        /// </summary>
        IOrder Order { get; }

        /// <summary>
        /// Gets the contract of the filled order leg.
        /// </summary>
        IContract Contract { get; }

        /// <summary>
        /// Gets the commission, the fill had cost.
        /// </summary>
        double Commission { get; }

        /// <summary>
        /// Gets default comments set by the exchange.
        /// Note: might differ per clearing house.
        /// </summary>
        string Comments { get; }

        /// <summary>
        /// Gets the time this fill has been executed.
        /// </summary>
        DateTime Timestamp { get; }
    }
}
