/*
 * Received error with required Message text; UserID is optional and reads 0 on a new instance.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Received.Connection
{
    [TopMsgTypeTag(PriceMsgIDs.ErrorMsg)]
    public class ErrorMsg : IPriceResponseMsg
    {
        [Tag(1)]
        public string Message;

        [Tag(2, IsRequired = false)]
        public int UserID;
    }
}
