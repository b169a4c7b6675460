using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Subscriptions.Doms
{
    /// <summary>
    /// Manages DOM subscriptions.
    /// </summary>
    public interface IDomSubscriptionApi
    {
        /// <summary>
        /// Occurs when a new <c>DOM</c> has been received.
        /// </summary>
        event GFApiEventHandler<DomChangedEventArgs> DomChanged;

        /// <summary>
        /// Subscribes for Level 2 market by depth data
        /// </summary>
        /// <param name="contractID">The contract to subscribe DOM for</param>
        IDomSubscription Subscribe(ContractID contractID);
    }
}
