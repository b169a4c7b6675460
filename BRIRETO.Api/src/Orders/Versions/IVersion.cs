using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Values.Orders;
using System;

namespace BRIRETO.Api.Orders.Versions
{
    public interface IVersion : IComparable
    {
        /// <summary>
        /// Gets the unique identifier of the current version.
        /// </summary>
        VersionID ID { get; }

        /// <summary>
        /// Gets the quantity of instruments to buy or sell.
        /// </summary>
        int Quantity { get; }

        /// <summary>
        /// Gets the type of the current order.
        /// </summary>
        OrderType Type { get; }

        /// <summary>
        /// Gets the primary price of the current version.
        /// </summary>
        double? Price { get; }

        /// <summary>
        /// Gets the secondary price of the current version.
        /// </summary>
        double? Price2 { get; }

        /// <summary>
        /// Gets the primary delta ticks of the current version.
        /// </summary>
        int? DeltaTicks { get; }

        /// <summary>
        /// Gets the secondary delta ticks of the current version.
        /// </summary>
        int? DeltaTicks2 { get; }

        /// <summary>
        /// Gets comments explaining the version change.
        /// </summary>
        string Comments { get; }

        /// <summary>
        /// Gets the flags set on the current version.
        /// Flags are used to set up advanced order characteristics.
        /// </summary>
        OrderFlags Flags { get; }

        /// <summary>
        /// Gets the exec inst that determines the kind of execution.
        /// </summary>
        ExecInst ExecInst { get; }

        /// <summary>
        /// Gets the command that created the current version.
        /// </summary>
        ICommand Command { get; }

        /// <summary>
        /// Gets the starting time of the version (for algorithms etc.).
        /// </summary>
        DateTime? Start { get; }

        /// <summary>
        /// Gets the ending time of the version (for algorithms etc.).
        /// </summary>
        DateTime? End { get; }
        
        /// <summary>
        /// Gets additional data for iceberg orders.
        /// </summary>
        IcebergData IcebergData { get; }

        /// <summary>
        /// Gets additional data for trailing stop orders.
        /// </summary>
        TrailingStopData TrailingStopData { get; }

        /// <summary>
        /// Gets the type and price of the current order as a formatted string.
        /// </summary>
        /// <returns>Formatted string representation</returns>
        string GetTypePriceString();
    }
}
