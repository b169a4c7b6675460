/*
 * Holds data feed entitlements in an in-memory list: Add appends, Clear empties it, and the
 * interface Get hands back that same list, not a copy.
 */
using System.Collections.Generic;
using BRIRETO.Api.Exchanges;

namespace BRIRETO.Api.Impl.Exchanges.Entitlement {
    internal class DataFeedEntitlementStore : IDataFeedEntitlements {
        private readonly IList<DataFeedEntitlement> _entitlements = new List<DataFeedEntitlement>();

        IEnumerable<DataFeedEntitlement> IDataFeedEntitlements.Get() => _entitlements;

        public void Add(DataFeedEntitlement entitlement) => _entitlements.Add(entitlement);

        public void Clear() => _entitlements.Clear();
    }
}
