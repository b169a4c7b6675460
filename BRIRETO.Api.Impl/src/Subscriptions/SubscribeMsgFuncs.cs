/*
 * Builds the empty final reply for a subscription: a ticks message for Tick subscriptions and a
 * bars message for every other type, each with a null payload. SubscribeImpl uses it for requests
 * rejected by the price restraints.
 */
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions
{
	public static class SubscribeMsgFuncs
	{

		public static IPriceResponseMsg GetFinalPacket(SubscribeMsg subscribeMsg)
		{
			return GetFinalPacket(subscribeMsg.SubscriptionID, subscribeMsg.Type);
		}

		public static IPriceResponseMsg GetFinalPacket(int subscriptionID, SubscriptionType type)
		{
			if (type != SubscriptionType.Tick)
				return new BarsMsg { SubscriptionID = subscriptionID, Bars = null };

			return new TicksMsg { SubscriptionID = subscriptionID, Ticks = null };
		}
	}
}
