using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;
using System.Collections.Generic;

namespace BRIRETO.Api.Subscriptions.Bars
{
    /// <summary>
    /// Manages bar subscriptions.
    /// </summary>
    public interface IBarSubscriptionApi
    {
        /// <summary>
        /// Occurs when one or multiple new <c>Bar</c> have arrived.
        /// </summary>
        event GFApiEventHandler<BarsReceivedEventArgs> BarsReceived;

        /// <summary>
        /// Occurs when a special day bar request has finished (not ongoing yet).
        /// </summary>
        event GFApiEventHandler<DayBarsReceivedEventArgs> DayBarsReceived;

        IBarDurationFactory Duration { get; }

        IBarDescriptionFactory Description { get; }

        /// <summary>
        /// Sends a bar request using <paramref name="description"> and <paramref name="duration">
        /// </summary>
        /// <param name="contractID">
        /// The contract to request bars for.
        /// </param>
        /// <param name="duration">
        /// The timespan or interval to request bars for.
        /// </param>
        /// <param name="description">
        /// The type of bars to receive.
        /// </param>
        IBarSubscription Subscribe(ContractID contractID, Duration duration, BarDescription description);

        /// <summary>
        /// Validates the given combination of parameters for <paramref name="duration">, <param name="description">, and <paramref name="contractID">,
        /// used for a bar subscription.
        /// </summary>
        /// <param name="contractID">contract</param>
        /// <param name="duration">interval or time span</param>
        /// <param name="description">bar type</param>
        /// <returns>A list of strings with possible validation errors.</returns>
        IReadOnlyList<string> Validate(ContractID contractID, Duration duration, BarDescription description);
    }
}
