/*
 * Order-side message giving one currency's rate on a date; it is also the element type of
 * CurrencyRatesMsg and of the login response's rates.
 */
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Contracts
{

    [TopMsgTypeTag(TopMsgType.CurrencyRate)]
    public class CurrencyRateMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public int CurrencyID;

        [Tag(2)]
        public DateTime Date;

        [Tag(3)]
        public double Rate;

    }
}
