/*
 * Received order-response message carrying one compound position group's identifiers, name,
 * compound type, two timestamps and its leg positions, each field marked with a numeric tag.
 */
using BRIRETO.Api.Msgs.Contracts.Compounds;
using BRIRETO.ProtoSharp.Tags;
using System;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Contracts
{
    [TopMsgTypeTag(59)]
    public class CompoundPositionGroupMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public int ID;

        [Tag(2)]
        public int AccountID;

        [Tag(3)]
        public string Name;

        [Tag(4)]
        public BRIRETO.Api.Values.Contracts.CompoundType Type;

        [Tag(5)]
        public DateTime Timestamp;

        [Tag(6)]
        public DateTime CloseTimestamp;

        /// <summary>
        /// The constructor leaves this list unset, so it stays null until assigned.
        /// </summary>
        [Tag(7)]
        public List<CompoundLegPositionMsg> Legs;

        public CompoundPositionGroupMsg() 
        {
        }
    }
}
