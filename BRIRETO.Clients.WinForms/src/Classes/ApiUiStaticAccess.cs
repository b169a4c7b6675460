/*
 * Exposes a single snapshot event store through two static properties: one interface for
 * subscribing to contract snapshots and one for raising them.
 */
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Utils;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class ApiUiStaticAccess
    {
        public static ISnapshotEvent SnapshotEvent { get; }
        public static IRaiseSnapshotEvent RaiseSnapshotEvent { get; }

        static ApiUiStaticAccess()
        {
            // One instance backs both properties, so handlers added through SnapshotEvent receive
            // every Raise made through RaiseSnapshotEvent.
            var store = new SnapshotEventStore();
            SnapshotEvent = store;
            RaiseSnapshotEvent = store;
        }
    }

    public class SnapshotEventStore : ISnapshotEvent, IRaiseSnapshotEvent
    {
        public event SnapshotEvent Snapshot;

        public void Raise(Api.Contracts.IContract contract) => Snapshot?.Invoke(contract);
    }
}
