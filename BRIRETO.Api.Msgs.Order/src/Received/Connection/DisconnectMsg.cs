/*
 * Order-side disconnect notice carrying a failure reason and a list of logged-in user client
 * sessions.
 */
using BRIRETO.Api.Msgs.Connection;
using BRIRETO.Api.Values.Users;
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Connection
{

    [TopMsgTypeTag(TopMsgType.Disconnect)]
    public class DisconnectMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public FailReason Reason;

        [Tag(2)]
        public List<LoggedInUserSessionMsg> LoggedInUserClients;

    }
}
