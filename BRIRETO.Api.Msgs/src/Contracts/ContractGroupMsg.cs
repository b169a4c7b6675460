using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts
{
    /// <summary>Represents contract group.</summary>
    public class ContractGroupMsg
    {
        /// <summary>ID of contract group.</summary>
        [Tag(1)]
        public int ID;

        /// <summary>Name of contract group.</summary>
        [Tag(2)]
        public string Name;
    }
}
