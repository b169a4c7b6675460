using BRIRETO.Api.Values.Contracts;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts.Load
{
    /// <summary>Operator node for a contract load expression tree.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.ContractLoadExpressionNodeMsg)]
    public class ContractLoadExpressionNodeMsg : IContractLoadExpressionMsg
    {
        /// <summary>Message for the left branch of the tree, can be either an criterion or node message.</summary>
        [Tag(1)]
        public IContractLoadExpressionMsg Left;

        /// <summary>Operator to apply to left and right branches.</summary>
        [Tag(2)]
        public ContractLoadExpressionOperator Operator;

        /// <summary>Message for the right branch of the tree, can be either an criterion or node message.</summary>
        [Tag(3)]
        public IContractLoadExpressionMsg Right;
    }
}
