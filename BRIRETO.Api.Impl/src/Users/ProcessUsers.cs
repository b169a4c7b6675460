/*
 * Replaces the stored user relations with a list from the server. Every entry is validated first,
 * and only if all pass are they converted to domain users and the store is cleared and refilled.
 * Process, used for updates, also raises the relations-changed event on success. ProcessInit fills
 * the store without raising it.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order.Received.Users;
using BRIRETO.Api.Msgs.Users;
using BRIRETO.Api.Users;
using LanguageExt;
using static LanguageExt.Prelude;


namespace BRIRETO.Api.Impl.Users
{
    internal class ProcessUsers : IProcessUsers
    {
        private readonly IUserRelations _userRelations;
        private readonly IRaiseUserRelationsChangedEvent _raiseUserRelationsChangedEvent;

        public ProcessUsers(IUserRelations userRelations, IRaiseUserRelationsChangedEvent raiseUserRelationsChangedEvent)
        {
            _userRelations = userRelations;
            _raiseUserRelationsChangedEvent = raiseUserRelationsChangedEvent;
        }

        public Validation<string, Unit> Process(UsersMsg msg)
            => DoProcess(msg.Relations.NotNull().ToList())
                .Then(_ => { _raiseUserRelationsChangedEvent.Raise(); });

        public Validation<string, Unit> ProcessInit(IReadOnlyList<UserMsg> relations)
        {
            return DoProcess(relations);
        }

        public Validation<string, Unit> DoProcess(IReadOnlyList<UserMsg> relations)
        {
            // Sequence folds the per-entry results into one, so a single user with a null name
            // fails the whole batch and the store is left untouched. An empty list succeeds and
            // just clears the store.
            return relations.Map(Validate)
                .Sequence()
                .Map(userMsgs => userMsgs.Select(MessageToDomainTransforms.ToDomain))
                .Do(users => { _userRelations.Clear(); users.ForEach(_userRelations.Set); })
                .ToUnit();
        }

        private Validation<string, UserMsg> Validate(UserMsg userMsg)
        {
            return userMsg.Name == null
                ? Fail<string, UserMsg>($"User name is null: {userMsg.ID}")
                : Success<string, UserMsg>(userMsg);
        }
    }
}
