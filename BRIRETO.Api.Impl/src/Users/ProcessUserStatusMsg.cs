/*
 * Applies an online/offline status message to the stored user relations. When the user is known,
 * its record is replaced by a copy carrying the new status and a status-changed event is raised.
 * Otherwise the message is only logged and nothing changes.
 */
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Msgs.Order.Received.Users;
using BRIRETO.Api.Users;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Users
{
    internal class ProcessUserStatusMsg : IProcessUserStatusMsg
    {
        private readonly IUserRelations _userRelations;
        private readonly IRaiseUserStatusChangedEvent _raiseUserStatusChangedEvent;
        private readonly IApiLog _log;

        public ProcessUserStatusMsg(IUserRelations userRelations, IRaiseUserStatusChangedEvent raiseUserStatusChangedEvent, IApiLog log)
        {
            _userRelations = userRelations;
            _raiseUserStatusChangedEvent = raiseUserStatusChangedEvent;
            _log = log;
        }

        public void Process(UserStatusMsg response)
        {
            _userRelations.Get(UserID.Create(response.UserID))
                .Match(
                    user =>
                    {
                        // A fresh User is built from the stored ID and name instead of changing
                        // the found one. The event is raised only after Set has stored it, so
                        // handlers that read the store see the new status.
                        var userstatus = new User(user.ID, user.Name, response.IsOnline);
                        _userRelations.Set(userstatus);
                        _raiseUserStatusChangedEvent.Raise(userstatus);
                    },
                    () =>
                    {
                        _log.LogCore($"User not found, Status {response.UserID}, {response.IsOnline}");
                    });
        }
    }
}
