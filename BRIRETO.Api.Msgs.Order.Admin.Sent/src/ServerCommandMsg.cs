/*
 * Admin request carrying a free-text server command.
 */
using System;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Admin.Sent {
    [TopMsgTypeTag(AdminOrderMsgIDs.ServerCommandMsg)]
    public class ServerCommandMsg : IOrderRequestMsg {
        [Tag(1)]
        public string Command ;

	    /// <summary>
	    /// Defaults to the UTC time when the message is constructed unless it is set afterwards.
	    /// </summary>
	    [Tag(2)]
	    public DateTime Timestamp = DateTime.UtcNow;
    }
}
