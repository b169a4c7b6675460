/*
 * Requests for contract data. They load contracts by expression and grouping, look up symbols by
 * text or expression, fetch a product calendar, and change or remove continuous contract rules.
 * Each is an IOrderRequestMsg bound to an OrderMsgIDs entry, with Tag-numbered fields.
 */
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Criteria;

namespace BRIRETO.Api.Msgs.Order.Sent.Contracts
{
    [TopMsgTypeTag(OrderMsgIDs.ContractLoadRequestMsg)]
    public class ContractLoadRequestMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public int RequestID;
        [Tag(2)]
        public int ResultCount;
        [Tag(3)]
        public int SkipCount;
        /// <summary>
        /// Expression and GroupDescription are typed as interfaces, so any message type that
        /// implements them can be assigned.
        /// </summary>
        [Tag(4)]
        public Msgs.Contracts.Load.IContractLoadExpressionMsg Expression;
        [Tag(5)]
        public Msgs.Contracts.Load.IContractLoadGroupDescriptionMsg GroupDescription;
    }

    [TopMsgTypeTag(OrderMsgIDs.RemoveContinuousContractRuleMsg)]
    public class RemoveContinuousContractRuleMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public int BaseContractID;
    }

    [TopMsgTypeTag(OrderMsgIDs.SymbolLookupRequestMsg)]
    public class SymbolLookupRequestMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public int RequestID;

        [Tag(2)]
        public int MaxRecords;

        /// <summary>
        /// The three text criteria are separate TextSearchMsg values from the Criteria namespace
        /// imported above, and they sit beside the Expression field.
        /// </summary>
        [Tag(3)]
        public TextSearchMsg SymbolText;

        [Tag(4)]
        public TextSearchMsg DescriptionText;

        [Tag(5)]
        public TextSearchMsg BaseSymbolText;

        [Tag(6)]
        public Msgs.Contracts.Lookup.ISymbolLookupExpressionMsg Expression;
    }

    [TopMsgTypeTag(OrderMsgIDs.ProductCalendarInfoRequest)]
    public class ProductCalendarInfoRequest : IOrderRequestMsg
    {
        [Tag(1)]
        public int BaseContractID;
    }

    [TopMsgTypeTag(OrderMsgIDs.UpdateContinuousContractRuleMsg)]
    public class UpdateContinuousContractRuleMsg : IOrderRequestMsg
    { 
        [Tag(1)]
        public Msgs.Contracts.Continuous.ContinuousContractRuleMsg Rule;
    }
}
