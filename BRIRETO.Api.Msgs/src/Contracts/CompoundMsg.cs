using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Values.Contracts;
using System;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Contracts
{
    /// <summary>Describes a compound contract.</summary>
    public class CompoundMsg
    {
        /// <summary>Type of link between the legs.</summary>
        [Tag(2)]
        public CompoundType CompoundType;

        /// <summary>Legs of a compound contract.</summary>
        [Tag(3)]
        public List<CompoundLegMsg> Legs;
    }
}
