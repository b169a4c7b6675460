/*
 * Event about one user, identified by UserID, with no view and no commands. Its counter reads 1
 * until Clear, and identity adds the user ID to the base type check and hash.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Users;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Classes.Filters.Events {
    public class UserEvent : Event {
        private readonly UserID _userID;
        private bool _cleared;

        public UserEvent(EventType type, UserID userID, Func<EventType, string> getTitle) : base(type, getTitle) {
            _userID = userID;
        }

        public override string Source {
            get {
                // The name is looked up on every read; when the client's user list returns null,
                // the source is a localized "Unknown".
                var user = Prelude.Optional(Global.Global.Client.Users.Get(_userID));
                return user.Map(u => u.Name).IfNone(Resources.Localize("Unknown"));
            }
        }
        public override int Counter => _cleared ? 0 : 1;

        public override Type ViewType => null;

        /// <summary>
        /// A new empty list on every read, so this event never offers the base's
        /// ActivateViewCommand, and anything added to the returned list is lost.
        /// </summary>
        public override List<EventCommand> Commands => new List<EventCommand>();

        public override void Clear() {
            _cleared = true;
        }

        public override bool Equals(object obj) {
            if (!base.Equals(obj)) {
                return false;
            }
            // This cast cannot fail here, because the base check has already required the same
            // runtime type.
            var other = (UserEvent)obj;
            return other._userID == _userID;
        }

        public override int GetHashCode() {
            return base.GetHashCode() + _userID.GetHashCode();
        }
    }
}
