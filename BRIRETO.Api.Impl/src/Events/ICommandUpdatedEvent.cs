/*
 * Exposes CommandUpdated, which carries CommandUpdatedEventArgs.
 */
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface ICommandUpdatedEvent
    {
        event GFApiEventHandler<CommandUpdatedEventArgs> CommandUpdated;
    }
}
