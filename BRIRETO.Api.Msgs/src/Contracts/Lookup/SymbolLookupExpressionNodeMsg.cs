using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts.Lookup
{
    /// <summary>Operator node for a contract symbol lookup expression tree.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.SymbolLookupExpressionNodeMsg)]
    public class SymbolLookupExpressionNodeMsg : ISymbolLookupExpressionMsg
    {
        /// <summary>Message for the left branch of the tree, can be either an criterion or node message.</summary>
        [Tag(1)]
        public ISymbolLookupExpressionMsg Left;

        /// <summary>Operator to apply to left and right branches.</summary>
        [Tag(2)]
        public SymbolLookupExpressionOperator Operator;

        /// <summary>Message for the right branch of the tree, can be either an criterion or node message.</summary>
        [Tag(3)]
        public ISymbolLookupExpressionMsg Right;
    }
}
