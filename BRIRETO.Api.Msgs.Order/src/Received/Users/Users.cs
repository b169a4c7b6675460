/*
 * Response messages about traders, users and sessions, each an IOrderResponseMsg tied to an
 * OrderMsgIDs entry. TraderUpdateMsg bundles a trader with its category and clearing houses. The
 * list messages carry session or user records, and UserStatusMsg reports one user's online flag by
 * ID.
 */
using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Received.Users
{
    [TopMsgTypeTag(OrderMsgIDs.TraderUpdateMsg)]
    public class TraderUpdateMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public Msgs.Traders.TraderMsg Trader;

        [Tag(2)]
        public Msgs.Traders.TraderCategoryMsg Category;

        [Tag(3)]
        public List<Msgs.ClearingHouses.ClearingHouseMsg> ClearingHouses;
    }

    [TopMsgTypeTag(OrderMsgIDs.LoggedInUserSessionsMsg)]
    public class LoggedInUserSessionsMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public List<Msgs.Connection.LoggedInUserSessionMsg> LoggedInUserClients;
    }

    [TopMsgTypeTag(OrderMsgIDs.UsersMsg)]
    public class UsersMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public List<Msgs.Users.UserMsg> Relations;
    }

    [TopMsgTypeTag(OrderMsgIDs.UserStatusMsg)]
    public class UserStatusMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public int UserID;

        [Tag(2)]
        public bool IsOnline;
    }
}
