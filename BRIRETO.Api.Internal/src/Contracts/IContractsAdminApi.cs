/*
 * Re-declares all three Get lookups with new, so callers holding this interface receive
 * IAdminContract values with PriceMetrics, while base-typed references still see the base members.
 */
using System.Collections.Generic;

using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Internal.Contracts {

    public interface IContractsAdminApi : BRIRETO.Api.Contracts.IContractsApi {

        new IReadOnlyList<IAdminContract> Get();
        new IAdminContract Get(string symbol);
        new IAdminContract Get(ContractID id);

    }

}
