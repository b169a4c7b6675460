using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Values.Orders;
using System;

namespace BRIRETO.Api.Orders.Commands
{
    public interface ICommand
    {
        /// <summary>
        /// Gets the unique id of the current command.
        /// </summary>
        CommandID ID { get; }

        /// <summary>
        /// Gets the type this command has.
        /// </summary>
        CommandType Type { get; }

        /// <summary>
        /// Gets the state this command has.
        /// </summary>
        CommandState State { get; }

        /// <summary>
        /// Gets the version this command creates.
        /// </summary>
        IVersion Version { get; }

        /// <summary>
        /// Gets comments set by the exchange. 
        /// </summary>
        string ResultComments { get; }

        /// <summary>
        /// Gets the result timestamp.
        /// </summary>
        DateTime ResultTimestamp { get; }

        /// <summary>
        /// Gets the exchange order id.
        /// </summary>
        string ExchangeOrderID { get; }

        /// <summary>
        /// Gets the software that issued this command.
        /// </summary>
        string AppSoftware { get; }
        
        /// <summary>
        /// Gets the timestamp.
        /// </summary>
        DateTime Timestamp { get; }
        
        /// <summary>
        /// Gets the string representation of type and state.
        /// </summary>
        string TypeState { get; }

        /// <summary>
        /// Gets the order this command creates.
        /// </summary>
        IOrder Order { get; }

        /// <summary>
        /// The method used to submit an order to the given <c>ClearingHouse</c>.
        /// </summary>
        SubmissionType SubmissionType { get; }
    }
}
