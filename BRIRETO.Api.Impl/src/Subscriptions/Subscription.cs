/*
 * Represents one bar-data subscription built from a contract, a Duration and a BarDescription, and
 * passes most of its read-only properties straight through to those two objects. Unsubscribing is
 * left to a callback supplied by the creator, which receives this instance.
 */
using System;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Values.Subscriptions;
using LanguageExt;

namespace BRIRETO.Api.Impl.Subscriptions
{
	internal class Subscription
	{
		private readonly Action<Subscription> _unsubscribe;

		public global::BRIRETO.Api.Subscriptions.SubscriptionID ID { get; }
		public int? Amount => Duration.Amount;
		public Contract Contract { get; }
		/// <summary>
		/// Optional maps a null Duration.End to None, so callers get an Option instead of checking
		/// for null; Start works the same way.
		/// </summary>
		public Option<DateTime> End => Prelude.Optional(Duration.End);
		public bool IgnoreSessionBoundaries { get; }
		public int IntInterval => BarDescription.Interval;
		public Option<DateTime> Start => Prelude.Optional(Duration.Start);
		public SubscriptionType Type => BarDescription.Type;
		/// <summary>
		/// Only a Continuous duration counts as updatable.
		/// </summary>
		public bool Updatable => Duration.Continuity == Continuity.Continuous;

		/// <summary>
		/// DateTime.MinValue is earlier than any other DateTime, so any real update time compares
		/// as later; nothing in this class changes it.
		/// </summary>
		internal DateTime LastUpdate = DateTime.MinValue;
		public Duration Duration { get; }
		public BarDescription BarDescription { get; }

		internal Subscription(global::BRIRETO.Api.Subscriptions.SubscriptionID id, Contract contract, Duration duration, BarDescription description, 
			Action<Subscription> unsubscribe)
		{
			ID = id ?? throw new ArgumentNullException("id");
			Duration = duration ?? throw new ArgumentNullException("duration");
			BarDescription = description ?? throw new ArgumentNullException("description");
			_unsubscribe = unsubscribe ?? throw new ArgumentNullException("unsubscribe");
			Contract = contract ?? throw new ArgumentNullException(nameof(contract));
			// This value is copied once when the subscription is built, whereas Type and
			// IntInterval read BarDescription again on every access.
			IgnoreSessionBoundaries = description.IsIgnoreSessionBoundaries;
		}

		public void Unsubscribe()
		{
			// This class does no cleanup of its own; the callback gets this instance and decides
			// what to remove.
			_unsubscribe(this);
		}
	}
}
