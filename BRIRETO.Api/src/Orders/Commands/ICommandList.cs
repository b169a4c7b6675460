using System.Collections.Generic;

namespace BRIRETO.Api.Orders.Commands
{
    public interface ICommandList : IReadOnlyList<ICommand>
    {
        /// <summary>
        /// Gets the pending command for this order.
        /// </summary>
        ICommand Pending { get; }

        /// <summary>
        /// Gets the creation command for this order.
        /// </summary>
        ICommand CreationCommand { get; }

        /// <summary>
        /// Gets the specified command.
        /// </summary>
        /// <param name="commandID">
        /// The identifier of the command to retrieve.
        /// </param>
        /// <returns>
        /// The specified command or null if no command could be found for the given identifier.
        /// </returns>
        ICommand Get(CommandID commandID);
    }
}
