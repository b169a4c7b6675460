using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IContractsChangedEvent
    {
        /// <summary>
        /// Event for when a contract is updated.
        /// </summary>
        event GFApiEventHandler<ContractsChangedEventArgs> ContractsChanged;
    }
}
