/*
 * Holds one leg of a custom compound as the UI sees it: the full contract object, a side and a
 * quantity. ToApi converts it to the API leg template, which carries only the contract ID.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Clients.WinForms.Classes.CustomCompounds {
    public class UICustomCompoundLegTemplate {
        public UICustomCompoundLegTemplate(IContract contract, OrderSide side, int quantity) {
            Contract = contract;
            Side = side;
            Quantity = quantity;
        }

        public IContract Contract { get; }

        /// <summary>
        /// Read through Contract on every access, so it follows whatever object was passed to the
        /// constructor.
        /// </summary>
        public ContractID ContractID => Contract.ID;

        public OrderSide Side { get; }

        public int Quantity { get; }

        public CustomCompoundLegTemplate ToApi() {
            return new CustomCompoundLegTemplate(ContractID, Side, Quantity);
        }
    }
}
