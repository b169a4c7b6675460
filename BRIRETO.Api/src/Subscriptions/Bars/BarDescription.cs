using System;
using System.ComponentModel;
using BRIRETO.Api.Values.Subscriptions;


namespace BRIRETO.Api.Subscriptions.Bars
{
    /// <summary>
    ///     Defines a bar type and the duration of a bar.
    /// </summary>
    public sealed class BarDescription
    {
        /// <summary>
        ///     Constructs an instance.
        /// </summary>
        /// <param name="subscriptionType">Type of bars.</param>
        /// <param name="interval">Duration of bar.</param>
        /// <param name="isIgnoreSessionBoundaries">If set will calculate for any type of session.</param>
        /// <param name="subDescription">Add any other derived subscriptions</param>
        public BarDescription(SubscriptionType subscriptionType, int interval, bool isIgnoreSessionBoundaries = false, BarDescription subDescription = default(BarDescription))
        {
            if (!GFEnum.IsDefined(subscriptionType))
            {
                throw new InvalidEnumArgumentException("subscriptionType", (int)subscriptionType, typeof(SubscriptionType));
            }

            if (interval < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(interval));
            }

            Interval = interval;
            Type = subscriptionType;
	        IsIgnoreSessionBoundaries = isIgnoreSessionBoundaries;
            SubDescription = subDescription;
        }

        
        public int Interval { get; }

        
        public SubscriptionType Type { get; }

        
        public bool IsIgnoreSessionBoundaries { get; }

	    
        public BarDescription SubDescription { get; }
    }
}
