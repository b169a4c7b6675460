/*
 * Admin risk request with lock, liquidation, final and compliance flags, a comment, a submitter
 * name and a list of risk-limit owners.
 */
using System.Collections.Generic;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Admin.Sent {
    [TopMsgTypeTag(AdminOrderMsgIDs.RiskAdminRequest)]
    public class RiskAdminRequest : IOrderRequestMsg {
        [Tag(1)]
        public bool IsLock;
        [Tag(2)]
        public bool IsLiq;
        [Tag(3)]
        public string Comment;
        [Tag(4)]
        public bool IsFinal;
        /// <summary>
        /// Starts as null, so readers must handle a missing list as well as an empty one.
        /// </summary>
        [Tag(5)]
        public List<RiskLimitOwner> RiskOwners = null;
        [Tag(6)]
        public string Submitter;
        [Tag(7)]
        public bool Compliance;
    }
}
