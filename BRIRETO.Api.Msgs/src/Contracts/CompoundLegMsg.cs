using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts
{
    /// <summary>Leg of a compound contract</summary>
    public class CompoundLegMsg
    {
        /// <summary>ID of the leg contract.</summary>
        [Tag(1)]
        public int ContractID;
        
        /// <summary>Quantity of contracts on the leg.</summary>
        [Tag(2)]
        public int Quantity;
        
        /// <summary>Weight of the leg when calculating compound price.</summary>
        [Tag(3)]
        public double Weight;
    }
}
