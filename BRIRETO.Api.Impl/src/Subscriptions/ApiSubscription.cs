/*
 * Adapts a domain Subscription to every public subscription interface, so one wrapper serves
 * price, DOM, histogram, bar, tick and Greeks subscriptions, reading all values from the backing
 * object and identifying itself by its subscription ID.
 */
using System;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Subscriptions.Greeks;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Subscriptions.Ticks;
using BRIRETO.Api.Subscriptions.Price;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values;

namespace BRIRETO.Api.Impl.Subscriptions
{
	internal class ApiSubscription:IPriceSubscription, IDomSubscription, IHistogramSubscription, IBarSubscription, ITickSubscription, IGreeksSubscription
	{
		private readonly Subscription _backing;

		public SubscriptionID ID => _backing.ID;

		/// <summary>
		/// Converted to the client contract form on every read; no converted copy is kept here.
		/// </summary>
		public BRIRETO.Api.Contracts.IContract Contract => DomainToClientTransforms.ToClient(_backing.Contract);

		public BarDescription Description => _backing.BarDescription;

		public Duration Duration => _backing.Duration;


		public ApiSubscription(Subscription backing)
		{
			_backing = backing ?? throw new ArgumentNullException(nameof(backing));
		}

		public void Unsubscribe()
		{
			_backing.Unsubscribe();	
		}

		public int CompareTo(object obj)
		{
			return ID.CompareTo((obj as ApiSubscription)?.ID);
		}

		public override bool Equals(object obj)
		{
			// Any ISubscription with the same ID counts as equal, and GetHashCode hashes that same
			// ID so the two agree.
			return ((obj as ISubscription)?.ID == ID);
		}

		public override int GetHashCode()
		{
			return ID.GetHashCode();
		}
	}
}
