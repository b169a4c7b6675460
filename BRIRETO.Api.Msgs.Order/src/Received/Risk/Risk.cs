/*
 * Response messages that carry margin and risk figures. PortfolioMarginMsg reports them per
 * account and MarginCalculatorResultMsg per calculation request, while RiskRequestMsg wraps a risk
 * response together with monitoring data. Each class is bound to an OrderMsgIDs entry through
 * TopMsgTypeTag and numbers its fields with Tag.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Received.Risk
{
    [TopMsgTypeTag(OrderMsgIDs.PortfolioMarginMsg)]
    public class PortfolioMarginMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public int AccountID;

        [Tag(2)]
        public double Initial;

        [Tag(3)]
        public double Maintenance;

        [Tag(4)]
        public double NetOptionValue;

        [Tag(5)]
        public bool Hypothetical;

        [Tag(6)]
        public double PreTradeCashReq;

        [Tag(7)]
        public double RiskValue;
    }

    /// <summary>
    /// Carries the same figures as PortfolioMarginMsg but has no Hypothetical field, so the later
    /// tag numbers differ: PreTradeCashReq is tag 5 here but 6 there, and RiskValue is 6 here but 7
    /// there.
    /// </summary>
    [TopMsgTypeTag(OrderMsgIDs.MarginCalculatorResultMsg)]
    public class MarginCalculatorResultMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public int RequestID;

        [Tag(2)]
        public double Initial;

        [Tag(3)]
        public double Maintenance;

        [Tag(4)]
        public double NetOptionValue;

        [Tag(5)]
        public double PreTradeCashReq;

        [Tag(6)]
        public double RiskValue;
    }

    [TopMsgTypeTag(OrderMsgIDs.RiskRequestMsg)]
    public class RiskRequestMsg : IOrderResponseMsg
    {
        /// <summary>
        /// Tags start at 2, and no field in this class carries tag 1.
        /// </summary>
        [Tag(2)]
        public Msgs.Risk.RiskResponse Response;

        [Tag(3)]
        public Msgs.Risk.RiskMonitoringDataMsg MonitoringData;
    }
}
