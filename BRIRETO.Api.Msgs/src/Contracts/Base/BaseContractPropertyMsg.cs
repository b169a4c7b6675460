using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts.Base
{
    /// <summary>Optional property with additional information about a base contract</summary>
    public class BaseContractPropertyMsg
    {
        /// <summary>Unique ID of the property.</summary>
        [Tag(1)]
        public int ID;

        /// <summary>Name of the property.</summary>
        [Tag(2)]
        public string Name;

        /// <summary>Value of the property. This is never parsed, so it's possible to use any representation.</summary>
        [Tag(3)]
        public string Value;
    }
}
