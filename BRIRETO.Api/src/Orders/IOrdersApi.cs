using BRIRETO.Api.Accounts;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using System.Collections.Generic;

namespace BRIRETO.Api.Orders
{
    public interface IOrdersApi
    {
        /// <summary>
        /// Occurs when a command has been updated
        /// </summary>
        event GFApiEventHandler<CommandUpdatedEventArgs> CommandUpdated;

        /// <summary>
        /// Occurs when something concerning an order has happened
        /// </summary>
        event GFApiEventHandler<OrderConfirmedEventArgs> OrderConfirmed;

        /// <summary>
        /// Occurs when an order has been filled
        /// </summary>
        event GFApiEventHandler<OrderFilledEventArgs> OrderFilled;

        /// <summary>
        /// Occurs when an order's state has changed
        /// </summary>
        event GFApiEventHandler<OrderStateChangedEventArgs> OrderStateChanged;

        /// <summary>
        /// Gets the order drafts API.
        /// </summary>
        IOrderDraftsApi Drafts { get; }

        /// <summary>
        /// Modifies the order with the values of the specified order draft.
        /// </summary>
        /// <param name="draft">
        /// An <c>IModifyOrderDraft</c> object containing the updated values of an order to be modified.
        /// </param>
        /// <returns>
        /// The submitted order object.
        /// </returns>
        IOrder ModifyOrder(ModifyOrderDraft draft);

        /// <summary>
        /// Submits the specified order draft to the order API
        /// </summary>
        /// <param name="orderDraft">
        /// The order draft used to send out the order
        /// </param>
        /// <returns>
        /// The submitted order object
        /// </returns>
        IOrder SendOrder(OrderDraft orderDraft);

        /// <summary>
        /// Submits a order-second-triggers-one (OSO) and one-cancel-other (OCO) order combo.
        /// The <c>OrderGroupingMethod</c> can be used to specify whether the submit of the
        /// secondary order shall be triggered by the fill of the main order, or by the acknowledgement
        /// of the submission of the main order
        /// </summary>
        /// <param name="main">
        /// The main order which initiates the whole order cascade
        /// </param>
        /// <param name="other">
        /// The order which shall be submitted once the fill of the main order occurred
        /// </param>
        /// <param name="oco">
        /// The order which shall form an one-cancel-other order-pair with the other order
        /// </param>
        /// <param name="groupingMethod">
        /// The method that defines the trigger moment when the OCO shall be sent up.
        /// That trigger moment either means the Fill or the Sending of the main order.
        /// </param>
        /// <returns>
        /// A list of orders that have been submitted, including the OCO orders
        /// </returns>
        IReadOnlyList<IOrder> SendOSOOrders(OrderDraft main, OrderDraft other, OrderDraft oco,
            OSOGroupingMethod groupingMethod);

        /// <summary>
        /// Sends an OCO (abbrev. for "one-cancel-other") order-pair to the order API. That means,
        /// once one of the two orders has been filled, the other is automatically cancelled.
        /// </summary>
        /// <param name="leg1">
        /// The first leg of the OCO order-pair.
        /// </param>
        /// <param name="leg2">
        /// The second leg of the OCO order-pair
        /// </param>
        /// <returns>
        /// Reference to both sent orders
        /// </returns>
        IReadOnlyList<IOrder> SendOCOOrders(OrderDraft leg1, OrderDraft leg2);

        /// <summary>
        /// Cancels the active order for the specified order identifier.
        /// </summary>
        /// <param name="orderID">
        /// The order identifier of the order that shall be cancelled.
        /// </param>
        void CancelOrder(OrderID orderID, Location location = null, Tag50 tag50 = null);

        /// <summary>
        /// Gets a list of currently tracked orders.
        /// </summary>
        IReadOnlyList<IOrder> Get();

        /// <summary>
        /// Gets order information for the specified order identifier.
        /// </summary>
        IOrder Get(OrderID orderID);

        /// <summary>
        /// Gets a list of orders associated with the specified account identifier.
        /// </summary>
        IReadOnlyList<IOrder> Get(AccountID accountID);
    }
}
