using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Subscriptions.Price
{
    /// <summary>
    /// Manages Price subscriptions.
    /// </summary>
    public interface IPriceSubscriptionApi
    {
        /// <summary>
        /// Occurs when a price tick arrives.
        /// </summary>
        event GFApiEventHandler<PriceChangedEventArgs> PriceTick;
        
        /// <summary>
        /// Occurs when a a new <c>Price</c> book has been received.
        /// </summary>
        event GFApiEventHandler<PriceChangedEventArgs> PriceChanged;

        /// <summary>
        /// Subscribes for several prices plus high / low of session and 8 price levels.
        /// </summary>
        /// <param name="contractID">The contract to subscribe prices for</param>
        IPriceSubscription Subscribe(ContractID contractID);
    }
}
