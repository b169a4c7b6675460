/*
 * Server-error event identified by its message text, with no view and no commands. Its alert text
 * prefixes the trader's name when a trader is given, and its counter reads 1 until Clear sets it
 * to 0.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Traders;

namespace BRIRETO.Clients.WinForms.Classes.Filters.Events {
    public class ErrorEvent : Event {
        private readonly string _message;
        private readonly ITrader _trader;
        private bool _cleared;

        public ErrorEvent(string message, ITrader trader) : base(Alerts.EventType.ServerError, EventText) {
            _message = message;
            _trader = trader;
        }

        /// <summary>
        /// For message "Timeout" and a trader named "Desk" this gives "Desk:Timeout"; without a
        /// trader it is just "Timeout".
        /// </summary>
        public override string AlertMessage => (_trader == null ? "" : (_trader.Name + ":")) + _message;
        public override int Counter => _cleared ? 0 : 1;

        public override string Source => AlertMessage;

        public override Type ViewType => null;

        public override List<EventCommand> Commands => new List<EventCommand>();

        public override void Clear() {
            _cleared = true;
        }

        public override int GetHashCode() {
            // Hashes the message alone, without the base's EventType bits, so EventManager keys
            // for errors come straight from the text.
            return _message.GetHashCode();
        }

        public override bool Equals(object obj) {
            return base.Equals(obj) && _message.Equals((obj as ErrorEvent)._message);
        }
    }
}
