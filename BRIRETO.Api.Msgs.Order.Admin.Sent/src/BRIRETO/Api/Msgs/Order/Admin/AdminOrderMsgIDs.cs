/*
 * Message type numbers for admin order requests; each number from 1002 to 1011 names one message
 * class through its TopMsgTypeTag.
 */
namespace BRIRETO.Api.Msgs.Order.Admin {


    public class AdminOrderMsgIDs : OrderMsgIDs {
       
        /// <summary>
        /// The new modifier hides the base class member of the same name, so
        /// AdminOrderMsgIDs.CreateNotificationPlanMsg reads 1001 whatever value the base class
        /// holds.
        /// </summary>
        public new const uint CreateNotificationPlanMsg = 1001;
        /// <summary>
        /// These are const, so code compiled against them keeps the old values until it is rebuilt.
        /// </summary>
        public const uint AcceptOrderMsg = 1002;
        public const uint RejectOrderMsg = 1003;
        public const uint CompleteOrderMsg = 1004;
        public const uint AcceptCommandMsg = 1005;
        public const uint RejectCommandMsg = 1006;
        public const uint AddFillMsg = 1007;
        public const uint CancelFillMsg = 1008;
        public const uint RiskAdminRequest = 1009;
        public const uint CashAdjustmentMsg = 1010;
        public const uint ServerCommandMsg = 1011;
    }
    
}
