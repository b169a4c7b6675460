/*
 * Hypothetical net position range for one contract in a margin request. Nothing is validated, so a
 * null contract, or a MinHypoNet above MaxHypoNet, is stored as given.
 */
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Margin.Calculation
{
    public sealed class HypoPosition
    {
        public HypoPosition(
            ContractID contractID,
            int minHypoNet,
            int maxHypoNet)
        {
            ContractID = contractID;
            MinHypoNet = minHypoNet;
            MaxHypoNet = maxHypoNet;
        }

        public ContractID ContractID { get; }
        public int MinHypoNet { get; }
        public int MaxHypoNet { get; }
    }
}
