/*
 * Builds string keys for matching orders to a position's contract. A plain contract gives its ID.
 * A custom compound gives its compound type followed by each leg's side, quantity and contract ID.
 */
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using System.Text;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit
{
    static class PositionExitContractKey
    {
        public static string Create(IContract contract)
        {
            return contract.ID.ToString();
        }

        public static string Create(IOrder order)
        {
            if (order.CustomCompound == null)
                return Create(order.Contract);
            return Create(order.CustomCompound);
        }

        private static string Create(CustomCompound compound)
        {
            var sb = new StringBuilder();
            // With two legs the key looks like "[type][side,qty,id][side,qty,id]". Leg order
            // matters, so the same legs listed in another order give a different key.
            sb.AppendFormat("[{0}]", compound.CompoundType);
            foreach (var leg in compound.Legs)
            {
                sb.AppendFormat("[{0},{1},{2}]", leg.Side, leg.Quantity, leg.Contract.ID);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A position is keyed by its position contract's ID only.
        /// </summary>
        public static string Create(IPositionWrapper position)
        {
            return Create(position.PositionContract);
        }
    }
}
