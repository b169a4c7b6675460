/*
 * Order-side message carrying a list of interest rates; the login response also embeds this type.
 */
using BRIRETO.Api.Msgs.InterestRates;
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Contracts
{
    [TopMsgTypeTag(TopMsgType.InterestRatesChanged)]
    public class InterestRatesChangedMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public List<InterestRateMsg> InterestRates;

    }
}
