using BRIRETO.Api.Utils;


namespace BRIRETO.Api.Orders.States
{
    /// <summary>
    /// Unique identifier of an order's state.
    /// </summary>
    public sealed class OrderStateID : ID<OrderStateID>
    {
        public OrderStateID(int id) :
            base(id) { }


        public static OrderStateID Create(int id)
        {
            return new OrderStateID(id);
        }
    }
}
