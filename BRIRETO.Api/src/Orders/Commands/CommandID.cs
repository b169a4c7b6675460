/*
 * Wraps an integer as a typed command identifier on the ID base, with factories that take a raw
 * int or an OrderID.
 */
using BRIRETO.Api.Utils;


namespace BRIRETO.Api.Orders.Commands
{
    /// <summary>
    /// Unique identifier of a command.
    /// </summary>
    public sealed class CommandID : ID<CommandID>
    {
        public CommandID(int id) :
            base(id) { }


        public static CommandID Create(int id)
        {
            return new CommandID(id);
        }


        /// <summary>
        /// Reuses the order's Value, so order 42 yields command 42.
        /// </summary>
        public static CommandID Create(OrderID id)
        {
            return Create(id.Value);
        }
    }
}
