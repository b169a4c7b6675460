/*
 * Event arguments holding one signal, stored as given by the constructor.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Internal.Monitoring.Signals {

    public class SignalEventArgs : GFApiEventArgs {

        public SignalEventArgs(ISignal signal) {
            Signal = signal;
        }

        public ISignal Signal { get; }

    }

}
