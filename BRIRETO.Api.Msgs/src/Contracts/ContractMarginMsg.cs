using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts
{
    /// <summary>
    /// Represents initial and maintanance margin values for a contract.
    /// </summary>
    public class ContractMarginMsg
    {
        /// <summary>ID of the contract the margin applies to.</summary>
        [Tag(1)]
        public int ContractID;

        /// <summary>Initial margin.</summary>
        [Tag(2)]
        public double Initial;

        /// <summary>Maintenance margin.</summary>
        [Tag(3)]
        public double Maintenance;
    }
}
