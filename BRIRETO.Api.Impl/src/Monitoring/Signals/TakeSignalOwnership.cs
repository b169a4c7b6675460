/*
 * Sends a request to mark a known signal as owned, wrapping a status change with the signal's ID
 * and the Owned status in a SignalRequest.
 */
using System;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Internal.Monitoring;
using BRIRETO.Api.Internal.Monitoring.Signals;
using BRIRETO.Api.Msgs.Order.Sent.Risk;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Values.Monitoring;


namespace BRIRETO.Api.Impl.Monitoring.Signals
{
    internal class TakeSignalOwnership : ITakeSignalOwnership
    {
        private readonly ISendMsg _sendMsg;
        private readonly ISignals _signals;
       

        internal TakeSignalOwnership(ISendMsg sendMsg, ISignals signals)
        {
            _sendMsg = sendMsg;
            _signals = signals;
        }
       

        public void TakeOwnership(SignalID signalID)
        {
            // Unknown signal IDs throw before anything is sent, and the local signal set is not
            // changed here.
            if (!_signals.Contains(signalID))
            {
                throw new ArgumentOutOfRangeException("signalID");
            }

            var addRuleMsg = new SignalRequest
                {
                    SignalStatusChange = new SignalStatusChangeMsg {ID = signalID.Value, Status = SignalStatus.Owned}
                };

            _sendMsg.Send(addRuleMsg);
        }
    }
}
