/*
 * Typed order identifier over the ID base, with a factory from a raw int.
 */
using BRIRETO.Api.Utils;


namespace BRIRETO.Api.Orders
{
    /// <summary>
    /// Unique identifier of an order.
    /// </summary>
    public sealed class OrderID: ID<OrderID>
    {
        public OrderID(int id) :
            base(id) { }


        /// <summary>
        /// True only for positive values: 7 counts, while 0 and -3 do not.
        /// </summary>
        public bool IsWorkingID => Value > 0;


        public static OrderID Create(int id)
        {
            return new OrderID(id);
        }
    }
}
