/*
 * Order requests for creating a single order, an OCO pair or an OSO group, and for modifying or
 * cancelling an order. Every create message reuses CreateOrderMsg, which bundles order, command,
 * version and extended data, and adds an allocation block beside it. ModifyOrderMsg carries the
 * same parts without the order itself.
 */
using System;

using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Sent.Orders
{
    [TopMsgTypeTag(OrderMsgIDs.ModifyOrderMsg)]
    public class ModifyOrderMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public Received.Orders.OrderCommandMsg Command;

        [Tag(2)]
        public Msgs.Orders.OrderVersionMsg Version;

        [Tag(3)]
        public Received.Orders.OrderExtendedDataMsg OrderExtData;
    }

    /// <summary>
    /// Has no TopMsgTypeTag and no request interface. In these files it appears only as a field of
    /// the create messages, with its own tag numbering that starts at 1.
    /// </summary>
    public class CreateOrderMsg
    {
        [Tag(1)]
        public Msgs.Orders.OrderMsg Order;

        [Tag(2)]
        public Received.Orders.OrderCommandMsg Command;

        [Tag(3)]
        public Msgs.Orders.OrderVersionMsg Version;

        [Tag(4)]
        public Received.Orders.OrderExtendedDataMsg OrderExtData;
    }

    [TopMsgTypeTag(OrderMsgIDs.CreateSingleOrderMsg)]
    public class CreateSingleOrderMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public CreateOrderMsg Single;

        [Tag(2)]
        public Received.Accounts.AllocationBlockMsg AllocBlock;
    }

    [TopMsgTypeTag(OrderMsgIDs.CreateOsoOrderMsg)]
    public class CreateOsoOrderMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public CreateOrderMsg Main;

        [Tag(2)]
        public CreateOrderMsg Other;

        [Tag(3)]
        public CreateOrderMsg Oco;

        [Tag(4)]
        public Received.Accounts.AllocationBlockMsg AllocBlock;

        /// <summary>
        /// GroupingMethod is the only OSO-specific setting beyond the three CreateOrderMsg parts.
        /// </summary>
        [Tag(5)]
        public Values.Orders.OSOGroupingMethod GroupingMethod;
    }

    [TopMsgTypeTag(OrderMsgIDs.CreateOcoOrderMsg)]
    public class CreateOcoOrderMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public CreateOrderMsg Leg1;

        [Tag(2)]
        public CreateOrderMsg Leg2;

        [Tag(3)]
        public Received.Accounts.AllocationBlockMsg AllocBlock;
    }

    [TopMsgTypeTag(OrderMsgIDs.CancelOrderMsg)]
    public class CancelOrderMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public int ID;

        [Tag(2)]
        public int OrderID;

        [Tag(3)]
        public DateTime Timestamp;

        [Tag(4)]
        public Values.Orders.CommandState State;

        /// <summary>
        /// No field uses tag 5; the numbering goes from State at 4 to SenderLocation at 6.
        /// </summary>
        [Tag(6)]
        public string SenderLocation;

        [Tag(7)]
        public string Tag50;
    }
}
