/*
 * Gives access to the connection state machines for the order and price servers, to all of them
 * together, and to the one for a given server type.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection.Machine;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Connection
{
    internal interface IGetConnectionStateMachine
    {
        IConnectionStateMachine Order { get; }
        IConnectionStateMachine Price { get; }

        IEnumerable<IConnectionStateMachine> All { get; }
        IConnectionStateMachine Get(ServerType serverType);
    }
}
