/*
 * Describes one data feed entitlement for an exchange id, with its subscription type and
 * entitlement type taken from BRIRETO.Api.Values.Config.
 */
using BRIRETO.Api.Values.Config;

namespace BRIRETO.Api.Msgs.Subscriptions
{
	public class DataFeedEntitlementMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)]
		public int ID;
		[BRIRETO.ProtoSharp.Tags.Tag(2)]
		public DataFeedEntitlementSubscriptionType SubscriptionType;
		[BRIRETO.ProtoSharp.Tags.Tag(3)]
		public DataFeedEntitlementType EntitlementType;
		[BRIRETO.ProtoSharp.Tags.Tag(4)]
		public int ExchangeID;
	}
}
