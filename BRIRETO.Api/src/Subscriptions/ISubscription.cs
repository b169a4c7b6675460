using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions.Bars;
using System;

namespace BRIRETO.Api.Subscriptions
{
    /// <summary>
    /// Represents a subscription on the server.
    /// </summary>
    public interface ISubscription : IComparable
    {
        /// <summary>
        /// Gets the ID of the subscription
        /// </summary>
        SubscriptionID ID { get; }

        /// <summary>
        /// The contract, the subscription refers to.
        /// </summary>
        IContract Contract { get; }

        /// <summary>
        /// Gets the bar type, in case of <c>IBarSubscription</c>, otherwise <c>null</c>.
        /// </summary>
        BarDescription Description { get; }

        /// <summary>
        /// Gets the duration, the subscription describes.
        /// </summary>
        Duration Duration { get; }

        /// <summary>
        /// Unsubscribe from the server.
        /// </summary>
        void Unsubscribe();
    }
}
