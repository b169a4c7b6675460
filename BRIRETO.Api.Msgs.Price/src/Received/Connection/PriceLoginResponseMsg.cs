/*
 * Holds the reply to a price logon as numbered tagged fields: whether the user is an admin, a user
 * record, and the password expiry date.
 */
using System;
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Users;

namespace BRIRETO.Api.Msgs.Price.Received.Connection
{
    [TopMsgTypeTag(PriceMsgIDs.PriceLogonResponseMsg)]
    public class PriceLoginResponseMsg : IPriceResponseMsg
    {
        [Tag(2)]
        public bool IsAdmin;
        
        [Tag(3)]
        public UserMsg Self;
        
        [Tag(4)]
        public DateTime PasswordExpirationDate;
    }
}
