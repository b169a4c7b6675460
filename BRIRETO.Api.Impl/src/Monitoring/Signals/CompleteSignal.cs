/*
 * Asks the server to mark a known signal as Completed. The local signal stays unchanged until
 * ProcessMonitoringMessage applies the resulting status change message.
 */
using System;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Internal.Monitoring.Signals;
using BRIRETO.Api.Msgs.Order.Sent.Risk;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Values.Monitoring;

namespace BRIRETO.Api.Impl.Monitoring.Signals
{
    internal class CompleteSignal : ICompleteSignal
    {
        private readonly ISendMsg _sendMsg;
        private readonly ISignals _signals;

        internal CompleteSignal(ISendMsg sendMsg, ISignals signals)
        {
            _sendMsg = sendMsg;
            _signals = signals;
        }

        public void Complete(SignalID signalID)
        {
            // An ID not in the local store throws before anything is sent.
            if (!_signals.Contains(signalID))
            {
                throw new ArgumentOutOfRangeException(nameof(signalID));
            }

            // Only the ID and new status are filled in the status change message.
            _sendMsg.Send(new SignalRequest
            {
                SignalStatusChange = new SignalStatusChangeMsg
                {
                    ID = signalID.Value,
                    Status = SignalStatus.Resolved
                }
            });
        }
    }
}
