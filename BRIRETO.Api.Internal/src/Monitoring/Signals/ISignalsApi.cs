/*
 * Lists or fetches signals by ID and acts on one through Complete, Ignore or TakeOwnership, which
 * return nothing. SignalAdded and SignalChanged deliver the affected signal.
 */
using System.Collections.Generic;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Internal.Monitoring.Signals {

    public interface ISignalsApi {
        event GFApiEventHandler<SignalEventArgs> SignalAdded;
        event GFApiEventHandler<SignalEventArgs> SignalChanged;

        IReadOnlyList<ISignal> Get();
        ISignal Get(SignalID id);
        void Complete(SignalID id);
        void Ignore(SignalID id);
        void TakeOwnership(SignalID id);
    }
}
