/*
 * Client-facing entry for subscriptions. It exposes the per-kind APIs it is given, lists stored
 * subscriptions converted to client objects, and forwards suspend and resume to the message
 * manager. Subscribe and unsubscribe requests made between SuspendUpdates and ResumeUpdates
 * therefore go out as one bulk message.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Subscriptions.Greeks;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Subscriptions.Price;
using BRIRETO.Api.Subscriptions.Ticks;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Subscriptions
{
	internal class SubscriptionsApi : ISubscriptionsApi
	{
		private readonly IMessageManager _messageManager;
		private readonly ISubscriptions _subscriptions;
		public ITicksSubscriptionApi Ticks { get; }
		public IBarSubscriptionApi Bars { get; }
		public IHistogramSubscriptionApi Histogram { get; }
		public IDomSubscriptionApi Dom { get; }
		public IPriceSubscriptionApi Price { get; }
		public IGreeksSubscriptionApi Greeks { get; }

		public SubscriptionsApi(IMessageManager messageManager, ISubscriptions subscriptions,
			ITicksSubscriptionApi ticksSubscriptionApi, IBarSubscriptionApi barSubscriptionApi, IDomSubscriptionApi domSubscriptionApi,
			IHistogramSubscriptionApi histogramSubscriptionApi, IPriceSubscriptionApi priceSubscriptionApi, IGreeksSubscriptionApi greeksApi)
		{
			Bars = barSubscriptionApi;
			_messageManager = messageManager;
			_subscriptions = subscriptions;
			Ticks = ticksSubscriptionApi;
			Dom = domSubscriptionApi;
			Histogram = histogramSubscriptionApi;
			Price = priceSubscriptionApi;
			Greeks = greeksApi;
		}

		public IReadOnlyList<ISubscription> Get()
		{
			// Returns a snapshot list, so later changes to the store do not alter it.
			return _subscriptions.Get().Select(DomainToClientTransforms.ToClient).ToList();
		}

		public ISubscription Get(SubscriptionID id)
		{
			// An unknown ID yields null, because ValueUnsafe returns the default value for None.
			return _subscriptions.Get(id).Map(DomainToClientTransforms.ToClient).ValueUnsafe();
		}

		public void SuspendUpdates()
		{
			// Throws if updates are already suspended; ResumeUpdates likewise throws if they are
			// not.
			_messageManager.Suspend();
		}

		public void ResumeUpdates()
		{
			_messageManager.Resume();
		}
	}
}
