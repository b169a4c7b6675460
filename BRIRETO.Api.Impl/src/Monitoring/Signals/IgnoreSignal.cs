/*
 * Asks the server to mark a known signal as Ignored. The local status is not changed here; it
 * changes only when a status change message is later processed.
 */
using System;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Internal.Monitoring.Signals;
using BRIRETO.Api.Msgs.Order.Sent.Risk;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Values.Monitoring;

namespace BRIRETO.Api.Impl.Monitoring.Signals
{
    internal class IgnoreSignal : IIgnoreSignal
    {
        private readonly ISendMsg _sendMsg;
        private readonly ISignals _signals;

        internal IgnoreSignal(ISendMsg sendMsg, ISignals signals)
        {
            _sendMsg = sendMsg;
            _signals = signals;
        }

        public void Ignore(SignalID signalID)
        {
            // Unknown IDs throw ArgumentOutOfRangeException, and no request is sent.
            if(!_signals.Contains(signalID))
            {
                throw new ArgumentOutOfRangeException(nameof(signalID));
            }

            _sendMsg.Send(new SignalRequest
            {
                SignalStatusChange = new SignalStatusChangeMsg
                {
                    ID = signalID.Value,
                    Status = SignalStatus.Ignore
                }
            });
        }
    }
}
