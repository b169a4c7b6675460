using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts.Lookup
{
    /// <summary>Marker interface for possible criterion messages that can be part of the symbol lookup expression tree.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.SymbolLookupExpressionNodeMsg)]
    public interface ISymbolLookupExpressionMsg
    {

    }
}
