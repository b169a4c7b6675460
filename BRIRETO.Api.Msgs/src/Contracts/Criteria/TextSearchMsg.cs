using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies a textual search for a name or description.</summary>
    public class TextSearchMsg : IContractLoadCriterionMsg
    {
        /// <summary>Search text.</summary>
        [Tag(1)]
        public string Text;

        /// <summary>Search mode, specifies how to parse the Text parameter</summary>
        [Tag(2)]
        public TextSearchMode Mode;
    }
}
