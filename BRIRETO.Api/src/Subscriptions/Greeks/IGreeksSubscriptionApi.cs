using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Subscriptions.Greeks
{
    /// <summary>
    /// Manages Greeks subscriptions.
    /// </summary>
    public interface IGreeksSubscriptionApi
    {
        /// <summary>
        /// Occurs when a new <c>Greeks</c> has been received.
        /// </summary>
        event GFApiEventHandler<GreeksChangedEventArgs> GreeksChanged;

        /// <summary>
        /// Subscribes for option greeks on the given option contract.
        /// </summary>
        /// <param name="contractID">The option contract to subscribe greeks for.</param>
        IGreeksSubscription Subscribe(ContractID contractID);
    }
}
