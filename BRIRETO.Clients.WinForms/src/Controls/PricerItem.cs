/*
 * Plain holder pairing a contract with an order side and integer quantity.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class PricerItem
    {
        public OrderSide Side { get; set; }
        public IContract Contract { get; set; }
        public int Qty { get; set; }
    }
}
