/*
 * Turns error messages from both the order connection and the price connection into trader error
 * events, resolving each message's user ID to a client trader first.
 */
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Traders;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Users;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Messages
{
    internal class ProcessErrorMsg : IProcessErrorMsg
    {
        private readonly IRaiseTraderErrorEvent _raiseTraderErrorEvent;
        private readonly ITraders _traders;

        public ProcessErrorMsg(IRaiseTraderErrorEvent raiseTraderErrorEvent, ITraders traders)
        {
            _raiseTraderErrorEvent = raiseTraderErrorEvent;
            _traders = traders;
        }

        public void Process(ErrorMsg msg)
        {
            Raise(msg.UserID, msg.Message);
        }

        public void Process(Msgs.Price.Received.Connection.ErrorMsg msg)
        {
            Raise(msg.UserID, msg.Message);
        }

        private void Raise(int userID, string message)
        {
            _raiseTraderErrorEvent.Raise(GetTrader(userID), message);
        }

        /// <summary>
        /// If no trader is found for the user ID, ValueUnsafe yields null, and the error event is
        /// raised with a null trader rather than failing.
        /// </summary>
        private ITrader GetTrader(int userID)
        {
            return _traders.Get(UserID.Create(userID)).Map(x => x.ToClient()).ValueUnsafe();
        }
    }
}
