using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Subscriptions.Ticks
{
    /// <summary>
    /// Manages tick subscriptions.
    /// </summary>
    public interface ITicksSubscriptionApi
    {
        /// <summary>
        /// Occurs when one or multiple new <c>Tick</c> have arrived.
        /// </summary>
        event GFApiEventHandler<TicksReceivedEventArgs> TicksReceived;

        ITickDurationFactory Duration { get; }

        /// <summary>
        /// Subscribes for ticks.
        /// </summary>
        /// <param name="contractID">The contract to create the tick subscription for.</param>
        /// <param name="duration">
        /// The duration this tick subscription refers to,
        /// This also determines whether the subscription will be executed once or for an infinite amount of times.
        /// </param>
        ITickSubscription Subscribe(ContractID contractID, Duration duration);
    }
}
