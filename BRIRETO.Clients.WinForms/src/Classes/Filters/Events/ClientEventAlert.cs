/*
 * User event carrying a client alert message; its source is the user's name and its alert text is
 * the stored message.
 */
using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;

namespace BRIRETO.Clients.WinForms.Classes.Filters.Events {
    public class ClientEventAlert : UserEvent {
        private readonly string _message;
        private readonly User _user;

        public ClientEventAlert(User user, string message) : base(Alerts.EventType.ClientAlert, user.ID, EventText) {
            _user = user;
            _message = message;
        }

        public override string Source => _user.Name;
        public override string AlertMessage => _message;

        public override bool Equals(object obj) {
            if (!base.Equals(obj)) {
                return false;
            }
            var other = (ClientEventAlert)obj;

            // Both IDs are cast to ID<UserID>, so the comparison uses that type's equality
            // operator; the base check has already ensured the cast of obj succeeds.
            return (ID<UserID>)other._user.ID == (ID<UserID>)_user.ID && other.GetType() == GetType();
        }

        public override int GetHashCode() {
            // The message hash is added to the user event's hash, so alerts from one user with
            // different messages usually land on different EventManager keys.
            return base.GetHashCode() + _message.GetHashCode();
        }
    }
}
