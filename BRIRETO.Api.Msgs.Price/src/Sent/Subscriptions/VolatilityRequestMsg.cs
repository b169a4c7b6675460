/*
 * Serializable price request message with numbered field tags, carrying a subscribe flag and a
 * list of contract IDs.
 */
using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Sent.Subscriptions
{
	[TopMsgTypeTag(18)]
	public class VolatilityRequestMsg: IPriceRequestMsg
	{
		[Tag(1)]
		public bool IsSubscribe;

		[Tag(2)]
		public List<int> ContractIDs;
	}
}
