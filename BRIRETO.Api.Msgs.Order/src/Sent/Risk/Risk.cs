/*
 * Risk and margin requests. They delete or add monitoring rules, ask for a margin calculation on
 * hypothetical positions and orders, submit risk limit details, and change a signal status. Each
 * is an IOrderRequestMsg bound to an OrderMsgIDs entry.
 */
using BRIRETO.Api.Values.Risk;
using BRIRETO.ProtoSharp.Tags;
using System;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Sent.Risk
{
    [TopMsgTypeTag(OrderMsgIDs.DeleteRuleRequest)]
    public class DeleteRuleRequest : IOrderRequestMsg
    {
        [Tag(1)]
        public int RuleID;
    }

    [TopMsgTypeTag(OrderMsgIDs.MarginCalculatorMsg)]
    public class MarginCalculatorMsg : IOrderRequestMsg
    {
        /// <summary>
        /// The received MarginCalculatorResultMsg also has a RequestID field.
        /// </summary>
        [Tag(1)]
        public int RequestID;

        [Tag(2)]
        public int AccountID;

        /// <summary>
        /// Both Positions and Orders are hypothetical inputs, HypoPositionMsg and HypoOrderMsg, for
        /// the account given by AccountID.
        /// </summary>
        [Tag(3)]
        public List<Msgs.Margins.HypoPositionMsg> Positions;

        [Tag(4)]
        public List<Msgs.Orders.HypoOrderMsg> Orders;
    }

    [TopMsgTypeTag(OrderMsgIDs.RiskDetailRequest)]
    public class RiskDetailRequest : IOrderRequestMsg
    {
        /// <summary>
        /// Type comes from the Values.Risk namespace imported above. Limit values and margin levels
        /// are passed as two separate lists.
        /// </summary>
        [Tag(1)]
        public RiskDetailRequestType Type;

        [Tag(2)]
        public string Comment;

        [Tag(3)]
        public List<Msgs.Risk.RiskLimitValueMsg> Values;

        [Tag(4)]
        public List<Msgs.Risk.RiskLimitMarginLevelMsg> MarginLevels;
    }

    [TopMsgTypeTag(OrderMsgIDs.AddOrModifyRuleRequest)]
    public class AddOrModifyRuleRequest : IOrderRequestMsg
    {
        [Tag(1)]
        public Msgs.Monitoring.MonitoringRuleMsg Rule;
    }

    [TopMsgTypeTag(OrderMsgIDs.SignalRequest)]
    public class SignalRequest : IOrderRequestMsg
    {
        [Tag(1)]
        public Msgs.Risk.SignalStatusChangeMsg SignalStatusChange;
    }
}
