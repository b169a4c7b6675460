/*
 * Batch form of CurrencyRateMsg, sent under its own top message type.
 */
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Contracts
{
    [TopMsgTypeTag(TopMsgType.CurrencyRates)]
    public class CurrencyRatesMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public List<CurrencyRateMsg> CurrencyRates;

    }
}
