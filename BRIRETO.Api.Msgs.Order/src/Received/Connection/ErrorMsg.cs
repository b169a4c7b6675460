/*
 * Order-side error report carrying a text message and a user ID.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Received.Connection
{

    [TopMsgTypeTag(TopMsgType.Error)]
    // Any server error report
    public class ErrorMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public string Message;

        [Tag(2)]
        public int UserID;

    }

}
