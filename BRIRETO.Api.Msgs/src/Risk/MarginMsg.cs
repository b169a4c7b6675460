using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Risk
{
    /// <summary>
    /// Represents initial and maintanance margin values for a contract.
    /// </summary>
    public class MarginMsg
    {
        /// <summary>BaseContractID of the margin.</summary>
        [Tag(1)]
        public int BaseContractID;

        /// <summary>Initial margin.</summary>
        [Tag(2)]
        public double Initial;

        /// <summary>Maintenance margin.</summary>
        [Tag(3)]
        public double Maintenance;
    }
}
