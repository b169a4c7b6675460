/*
 * Three read-only event payloads for order notifications. Each pairs the affected IOrder with one
 * extra value set in its constructor: an original OrderID on confirmation, the IFill on a fill, or
 * the previous OrderState on a state change. None of the constructors checks its arguments, so
 * null values reach handlers unchanged.
 */
using BRIRETO.Api.Utils;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Values.Orders;


namespace BRIRETO.Api.Orders
{
    /// <summary>
    /// Holds order confirmed information.
    /// </summary>
    public sealed class OrderConfirmedEventArgs : GFApiEventArgs
    {
        public OrderConfirmedEventArgs(IOrder order, OrderID originalOrderID)
        {
            Order = order;
            OriginalOrderID = originalOrderID;
        }

     
        public IOrder Order { get; }

        
        public OrderID OriginalOrderID { get; }
    }


    /// <summary>
    /// Holds order filled information.
    /// </summary>
    public sealed class OrderFilledEventArgs : GFApiEventArgs
    {
        public OrderFilledEventArgs(IOrder order, IFill fill)
        {
            Order = order;
            Fill = fill;
        }

     
        public IOrder Order { get; }

        
        public IFill Fill { get; }
    }


    /// <summary>
    /// Holds order state changed information.
    /// </summary>
    public sealed class OrderStateChangedEventArgs : GFApiEventArgs
    {
        public OrderStateChangedEventArgs(IOrder order, OrderState previousOrderState)
        {
            Order = order;
            PreviousOrderState = previousOrderState;
        }

        
        public IOrder Order { get; }

        
        public OrderState PreviousOrderState { get; }
    }
}
