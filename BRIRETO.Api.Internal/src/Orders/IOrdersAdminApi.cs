/*
 * Extends the public orders API with admin operations. They accept, reject or complete orders and
 * accept or reject commands. They also add and cancel fills. SendExternalOrder is re-declared with
 * new.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Fills;
using System;

namespace BRIRETO.Api.Internal.Orders {

    public interface IOrdersAdminApi : BRIRETO.Api.Orders.IOrdersApi {
        new IOrder SendExternalOrder(OrderDraft orderDraft);
        void AcceptOrder(OrderID orderID);
        /// <summary>
        /// Reject and complete take a comments string, while AcceptOrder and AcceptCommand take
        /// only the ID.
        /// </summary>
        void RejectOrder(OrderID orderID, string comments);
        void CompleteOrder(OrderID orderID, string comments);
        void AcceptCommand(CommandID commandID);
        void RejectCommand(CommandID commandID, string comments);
        /// <summary>
        /// A fill is described by an int quantity, a double price, comments and its own createTime;
        /// CancelFill later addresses it by FillID.
        /// </summary>
        void AddFill(OrderID orderID, int quantity, double price, string comments, DateTime createTime);
        void CancelFill(FillID fillID);
    }

}
