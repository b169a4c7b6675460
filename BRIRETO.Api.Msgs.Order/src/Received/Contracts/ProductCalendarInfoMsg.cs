/*
 * Order-side message listing contract months for one base contract, held in a field named
 * ProductCalendar.
 */
using BRIRETO.Api.Msgs.Contracts.Continuous;
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Contracts
{
    [TopMsgTypeTag(TopMsgType.ProductCalendar)]
    public class ProductCalendarInfoMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public int BaseContractID;

        [Tag(2)]
        public List<ContractMonthMsg> ProductCalendar;

    }
}
