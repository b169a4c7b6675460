/*
 * A single create-order request that combines order, command, version, allocation block, extended
 * data and extra order fields in one message.
 */
using System;
using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.v1
{
    [TopMsgTypeTag(OrderMsgIDs.CreateOrderMsg_v1)]
    public class CreateOrderMsg_v1 : IOrderRequestMsg
    {
        [Tag(1)]
        public  Msgs.Orders.OrderMsg  Order;

        [Tag(2)]
        public Received.Orders.OrderCommandMsg Command;

        [Tag(3)]
        public Msgs.Orders.OrderVersionMsg Version;

        [Tag(4)]
        public  Received.Accounts.AllocationBlockMsg AllocBlock;

        [Tag(5)]
        public Received.Orders.OrderExtendedDataMsg OrderExtData;

        [Tag(6)]
        public ExtOrderType_v1 ExtOrderType;

        [Tag(7)]
        public Msgs.Orders.FakeOrderMsg FakeOrder;

        /// <summary>
        /// The type refers to itself: each entry is a CreateOrderMsg_v1 that can hold its own list,
        /// so this code places no limit on nesting depth.
        /// </summary>
        [Tag(8)]
        public List<CreateOrderMsg_v1> CreateOrderMsgs;
    }
}
