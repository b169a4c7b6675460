/*
 * Declares conversions from API-side balance group interfaces to internal types, for a whole list,
 * a single group or a set of items.
 */
using System.Collections.Generic;
using BRIRETO.Api.Impl.Monitoring.BalanceGroups;
using BRIRETO.Api.Internal.Monitoring.BalanceGroups;

namespace BRIRETO.Api.Internal.Impl.Monitoring.BalanceGroups
{
    internal interface IBalanceGroupConverter
    {
        BalanceGroupList ToInternal(IEnumerable<IBalanceGroup> groups);
        BalanceGroup ToInternal(IBalanceGroup apiBalanceGroup);
        IEnumerable<BalanceGroupItem> ToInternal(IEnumerable<IBalanceGroupItem> items);
    }
}
