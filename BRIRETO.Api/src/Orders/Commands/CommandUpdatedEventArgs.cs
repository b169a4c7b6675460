/*
 * Event payload pairing an order with a command, both set once at construction and exposed
 * read-only.
 */
using BRIRETO.Api.Utils;


namespace BRIRETO.Api.Orders.Commands
{
    /// <summary>
    /// Holds command updated information.
    /// </summary>
    public sealed class CommandUpdatedEventArgs : GFApiEventArgs
    {
        public CommandUpdatedEventArgs(IOrder order, ICommand command)
        {
            Order = order;
            Command = command;
        }

      
        public IOrder Order { get; }

     
        public ICommand Command { get; }
    }
}
